// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid
{
    /// <summary>
    /// Where a cell takes its text colour from.
    /// </summary>
    public enum CellForeColorSource
    {
        Column,
        Control,
        Element
    }
}
