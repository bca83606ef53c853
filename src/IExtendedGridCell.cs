using System;
using System.Windows.Forms;

namespace Vector.CANalyzer.ExtendedSandGrid
{
  /// <summary>
  /// Interface for the extend grid cells that enables the extended behaviour.
  /// </summary>
  public interface IExtendedGridCell
  {
    /// <summary>
    /// true if editing should be enabled.
    /// </summary>
    Boolean AllowEditing
    {
      get;
      set;
    }

    /// <summary>
    /// true if grid cell is enabled, I.e not greyed out.
    /// </summary>
    Boolean Enabled
    {
      get;
      set;
    }

    /// <summary>
    /// True only when the user may edit the cell now; it is read-only and derived, not set.
    /// </summary>
    Boolean IsCellEditable
    {
      get;
    }

    event MouseEventHandler MouseDown;
    event MouseEventHandler MouseUp;
  }
}
