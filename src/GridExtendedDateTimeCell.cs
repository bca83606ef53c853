using System;
using System.Windows.Forms;
using System.Drawing;
using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;
using Divelements.SandGrid.Specialized;

namespace Vector.CANalyzer.ExtendedSandGrid
{
  /// <summary>
  /// GridExtendedDateTimeCell derived from Divelements GridDateTimecell
  /// </summary>
  /// <seealso cref="IExtendedGridCell">IExtendedGridCell</seealso>
  public class GridExtendedDateTimeCell : GridDateTimeCell, IExtendedGridCell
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
    public GridExtendedDateTimeCell()
    {
      // Every cell owns one core from construction on; the other members call into it without a
      // null check.
      mCellCore = new GridExtendedCellCore(this);
    }

    /// <summary>
    /// Constructor to show a Datetime type at an Cell.
    /// </summary>
    /// <param name="value"></param>
    public GridExtendedDateTimeCell(DateTime value)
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
      // The redraw makes the grey overlay appear or vanish at once instead of on the next repaint.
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
      // The base runs first so the core sees the cell already focused.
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
      // The core receives the MouseDown delegate itself, so it decides whether subscribers are
      // raised; a null delegate means no subscribers.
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
      // Cells outside the clip rectangle are skipped entirely, so neither the base drawing nor the
      // overlay runs for them.
      if (mCellCore.CellInClipRectangle(Grid.SandGrid, context.Graphics, Bounds))
      {
        base.Draw(context, rowFont, rowSelected, textFormat);
        // The overlay is drawn when either the cell or the whole grid is disabled.
        if (!Enabled || !Grid.SandGrid.Enabled)
        {
          // The exact type check keeps a subclass from getting the grey overlay twice, once here
          // and once in its own Draw.
          if (GetType() == typeof(GridExtendedDateTimeCell))
          {
            mCellCore.DrawDisabledOverlayColor(context.Graphics);
          }
        }
      }
    }

    /// <summary>
    /// Determines the cell value, a date is returned as short date string.
    /// </summary>
    /// <returns>Formatted string.</returns>
    protected override object GetValueCore()
    {
      object baseObject = base.GetValueCore();
      if (baseObject is DateTime)
      {
        // Only a DateTime is shortened to the current culture's short date; null or any other
        // value passes through unchanged.
        return ((DateTime)baseObject).ToShortDateString();
      }
      else
      {
        return baseObject;
      }
    }
  }
}
