using System;
using System.Collections.Generic;
using Divelements.SandGrid;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Divelements.SandGrid.Rendering;


namespace Vector.CANalyzer.ExtendedSandGrid
{
  /// <summary>
  /// Extended SandGrid provides special controls to separate the behaviour of the base-grid.
  /// </summary>
  public class ExtendedSandGrid: SandGrid
  {
    /// <summary>
    /// Member to store mouse edit mode.
    /// </summary>
    private ExtendedMouseEditMode _ExtendedMouseEditMode = ExtendedMouseEditMode.None;

    /// <summary>
    /// Is band header enabled
    /// </summary>
    private Boolean _EnableBands = false;

    /// <summary>
    /// Calls form on grid scroll events.
    /// </summary>
    public event GridScrollingHandler GridScrolling;

    /// <summary>
    /// Member with band list.
    /// </summary>
    private List<GridBand> _GridBands = new List<GridBand>();

    /// <summary>
    /// Is spanning header enabled.
    /// </summary>
    private Boolean _EnableSpanningHeader = false;

    /// <summary>
    /// Constructor.
    /// </summary>
    public ExtendedSandGrid()
    {
      Renderer = new GridExtendedRenderer();
    }

    /// <summary>
    /// Set Renderer
    /// </summary>
    public new ISandGridRenderer Renderer 
    { 
      get
      {
        return base.Renderer;
      }
      set
      {
        // Any renderer that is not a GridExtendedRenderer, null included, is replaced by a new
        // GridExtendedRenderer, so the grid always keeps an extended renderer.
        if (value is GridExtendedRenderer)
        {
          base.Renderer = value;
        }
        else
        {
          base.Renderer = new GridExtendedRenderer();
        }
      }
    }

    /// <summary>
    /// Gets or sets the extended mouse edit mode.
    /// </summary>
    public ExtendedMouseEditMode ExtendedMouseEditMode
    {
      get { return this._ExtendedMouseEditMode; }
      set { this._ExtendedMouseEditMode = value; }
    }

    /// <summary>
    /// Getter and setter for the bands to 
    /// </summary>
    public Boolean EnableBands
    {
      get { return _EnableBands; }
      set { _EnableBands = value; }
    }

    /// <summary>
    /// Getter for band list
    /// </summary>
    public List<GridBand> GridBands
    {
      get { return _GridBands; }
    }

    /// <summary>
    /// Getter and setter for the spanning header
    /// </summary>
    public Boolean EnableSpanningHeader
    {
      get { return _EnableSpanningHeader; }
      set { _EnableSpanningHeader = value; }
    }

    /// <summary>
    /// Handle messages for the sand grid.
    /// </summary>
    /// <param name="m">Message receveived from the OS.</param>
    protected override void WndProc(ref Message m)
    {
      // Dialog code request: the grid wants arrow keys,
      // tab and character input.
      if (m.Msg == Constants.WM_GETDLGCODE)
      {
        // The message is answered without calling the base handler, so the grid keeps arrow, tab
        // and character keys.
        m.Result = new IntPtr(Constants.DLGC_WANTARROWS | Constants.DLGC_WANTTAB | Constants.DLGC_WANTCHARS);
      }
      else
      {

        // The base handles the scroll message first, so the event reports the scroll state after
        // the scroll.
        base.WndProc(ref m);

        if (m.Msg == Constants.WM_HSCROLL)
        {
          if (GridScrolling != null)
          {
            // The scroll state reported is the parent's, not the grid's; a parent that is not a
            // ScrollableControl gets no event.
            if (Parent is ScrollableControl)
            {
              ScrollableControl control = Parent as ScrollableControl;
              GridScrolling(this, new GridScrollArgs(ScrollOrientation.HorizontalScroll, control.HorizontalScroll));
            }
          }
        }
        else if (m.Msg == Constants.WM_VSCROLL)
        {
          if (GridScrolling != null)
          {
            if (Parent is ScrollableControl)
            {
              ScrollableControl control = Parent as ScrollableControl;
              GridScrolling(this, new GridScrollArgs(ScrollOrientation.VerticalScroll, control.VerticalScroll));
            }

          }
        }
      }
    }
  }
}
