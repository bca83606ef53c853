using System;
using System.Windows.Forms;
using System.Drawing;
using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;
using Divelements.SandGrid.Specialized;

namespace Vector.CANalyzer.ExtendedSandGrid
{
  /// <summary>
  /// GridExtendedBooleanCell derived from Divelements Sand GridBooleanCell.
  /// </summary>
  /// <seealso cref="IExtendedGridCell">IExtendedGridCell</seealso>
  public class GridExtendedBooleanCell : GridBooleanCell, IExtendedGridCell
  {
    /// <summary>
    /// Attribute with reference to the Cell-Core.
    /// </summary>
    protected GridExtendedCellCore mCellCore;

    /// <summary>
    /// Raised when a mouse button is pressed on the cell.
    /// </summary>
    public event MouseEventHandler MouseDown;

    /// <summary>
    /// Raised when a mouse button is released on the cell.
    /// </summary>
    public event MouseEventHandler MouseUp;

    /// <summary>
    /// Constructor.
    /// </summary>
    public GridExtendedBooleanCell()
    {
      mCellCore = new GridExtendedCellCore(this);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="value">Boolean value to set.</param>
    public GridExtendedBooleanCell(Boolean value)
      : base(value)
    {
      mCellCore = new GridExtendedCellCore(this);
    }

    /// <summary>
    /// true if editing should be enabled.
    /// </summary>
    /// <seealso cref="IExtendedGridCell">IExtendedGridCell</seealso>
    public bool AllowEditing
    {
      get { return mCellCore.AllowEditing; }
      set { mCellCore.AllowEditing = value; }
    }

    /// <summary>
    /// true if grid cell is enabled, I.e not greyed out.
    /// </summary>
    public bool Enabled
    {
      get { return mCellCore.Enabled; }
      // The redraw makes the grey overlay appear or vanish at once.
      set { mCellCore.Enabled = value; RedrawNeeded(); }
    }

    /// <summary>
    /// Get an information whether the cell is editable (i.e. may the user edit it).
    /// </summary>
    public virtual Boolean IsCellEditable
    {
      get { return mCellCore.CanUserEditCell; }
    }

    /// <summary>
    /// This method will be called, when a grid cell gets the focus.
    /// </summary>
    protected override void OnEnter()
    {
      base.OnEnter();
      mCellCore.OnEnter();
    }

    /// <summary>
    /// This method will be called, when a grid cell looses the focus.
    /// </summary>
    protected override void OnLeave()
    {
      base.OnLeave();
      mCellCore.OnLeave();
    }

    /// <summary>
    /// Mouse down handler to trigger single click edit if set.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      // The core receives the MouseDown delegate itself and decides whether subscribers are
      // raised.
      mCellCore.OnMouseDown(e, MouseDown);
    }

   /// <summary>
   /// MouseUp handler calls mouse up delegates.
   /// </summary>
   /// <param name="e">Event arguments.</param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      mCellCore.OnMouseUp(e, MouseUp);
    }

    /// <summary>
    /// This method will be called, when a grid cell shall be redrawn.
    /// </summary>
    /// <param name="context"></param>
    /// <param name="rowFont"></param>
    /// <param name="rowSelected"></param>
    /// <param name="textFormat"></param>
    protected override void Draw(RenderingContext context, Font rowFont, Boolean rowSelected, TextFormattingInformation textFormat)
    {
      // Cells outside the clip rectangle are skipped, so neither the base drawing nor the overlay
      // runs.
      if (mCellCore.CellInClipRectangle(Grid.SandGrid, context.Graphics, Bounds))
      {
        base.Draw(context, rowFont, rowSelected, textFormat);
        if (!Enabled || !(Grid.SandGrid.Enabled))
        {
          // The exact type check keeps a subclass from getting the grey overlay twice, once here
          // and once in its own Draw.
          if (GetType() == typeof(GridExtendedBooleanCell))
          {
            mCellCore.DrawDisabledOverlayColor(context.Graphics);
          }
        }
      }
    }
  }
}
