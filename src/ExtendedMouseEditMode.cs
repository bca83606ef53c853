namespace Vector.CANalyzer.ExtendedSandGrid
{
  /// <summary>
  /// Enumeration type storing the grid's edit modes.
  /// </summary>
  public enum ExtendedMouseEditMode
  {
    /// <summary>
    /// Cell data edited on double click.
    /// </summary>
    None,

    /// <summary>
    /// Cell edited on single click.
    /// </summary>
    SingleClick,
  }
}
