using System;

namespace Vector.CANalyzer.ExtendedSandGrid
{
  /// <summary>
  /// Class for the creation of the bands, if the band header shall be enabled.
  /// </summary>
  public class GridBand
  {
    /// <summary>
    /// Member to store the start column
    /// </summary>
    private IExtendedGridColumn _StartColumn;

    /// <summary>
    /// Member to store the band width
    /// </summary>
    private int _BandWidth;

    /// <summary>
    /// Member to store the band name
    /// </summary>
    private String _Name = "";

    /// <summary>
    /// Constructor for the class
    /// </summary>
    public GridBand()
    {
    }

    /// <summary>
    /// Getter and setter for the name of the Band
    /// </summary>
    public String Name
    {
      // Defaults to an empty string rather than null.
      get { return _Name; }
      set { _Name = value; }
    }

    /// <summary>
    /// Getter and setter for the start column of the Band
    /// </summary>
    public IExtendedGridColumn StartColumn
    {
      // The band starts at this column and spans Witdh; nothing here checks that the column
      // belongs to the grid.
      get { return _StartColumn; }
      set { _StartColumn = value; }
    }

    /// <summary>
    /// Getter and setter for the width of the Band
    /// </summary>
    public int Witdh
    {
      get { return _BandWidth; }
      set { _BandWidth = value; }
    }
  }
}
