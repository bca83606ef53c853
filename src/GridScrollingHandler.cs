using System;
using System.Windows.Forms;

namespace Vector.CANalyzer.ExtendedSandGrid
{
  /// <summary>
  /// Delegate to the triggers the forms to reset scrolling values.
  /// </summary>
  /// <param name="sender">Sender Control</param>
  /// <param name="e">Event arguments.</param>
  public delegate void GridScrollingHandler( object sender, GridScrollArgs e);
}
