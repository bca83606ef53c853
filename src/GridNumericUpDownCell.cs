using System;
using Divelements.SandGrid;
using System.Windows.Forms;
using System.Drawing;

namespace Vector.CANalyzer.ExtendedSandGrid
{
  /// <summary>
  /// GridNumericUpDownCell derived from a GridExtended cell.
  /// </summary>
  public class GridNumericUpDownCell : GridExtendedCell
  {
    /// <summary>
    /// Constant for time to begin user action.
    /// </summary>
    private const int BEGIN_TIMER_INTERVAL = 600;

    /// <summary>
    /// Attribute indicating whether the spin up button is pressed.
    /// </summary>
    private Boolean mSpinUpPressed = false;

    /// <summary>
    /// Attribute indicating whether the spin up button is hot (i.e. mouse button moves over it).
    /// </summary>
    private Boolean mSpinUpHot = false;


    /// <summary>
    /// Attribute indicating whether the spin down button is pressed.
    /// </summary>
    private Boolean mSpinDownPressed = false;

    /// <summary>
    /// Attribute indicating whether the spin down button is hot (i.e. mouse button moves over it).
    /// </summary>
    private Boolean mSpinDownHot = false;
    /// <summary>
    /// Represents the current drawing state ist used to indicated if the spin buttons should be redrawn.
    /// </summary>
    private DrawSpinState mCurrentDrawSpinState = DrawSpinState.SpinNormal;

    /// <summary>
    /// Attribute with the current spin rectangle.
    /// </summary>
    private Rectangle mCurrentSpinRectangle = new Rectangle();

    /// <summary>
    /// Attribute with the cell value.
    /// </summary>
    private int mnValue;

    /// <summary>
    /// Attribute with the maximum value.
    /// </summary>
    private int mnMaximum = 100;

    /// <summary>
    /// Attribute with the minimum value.
    /// </summary>
    private int mnMinimum;

    /// <summary>
    /// A timer for events (when mouse button is just pressed and waits some time).
    /// </summary>
    private Timer mPressTimer;

    /// <summary>
    /// Constructor.
    /// </summary>
    public GridNumericUpDownCell()
    {
      // Value starts at 0, so setting it to 0 returns early; Text is set here because the setter
      // would not set it.
      Value = 0;
      Text = "0";
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="value">Start value to be shown.</param>
    public GridNumericUpDownCell( int value)
    {
      // A value outside 0..100 is clamped by the setter, and Text shows the clamped value; for
      // 150, Value is 100 and Text is "100". Text is set here because the setter returns early
      // for 0.
      Value = value;
      Text = Value.ToString();
    }

    /// <summary>
    /// Public read/write accessor of minimum value.
    /// </summary>
    public int Minimum
    {
      get { return mnMinimum; }
      set { mnMinimum = value; }
    }

    /// <summary>
    /// Public read/write accessor of maximum value.
    /// </summary>
    public int Maximum
    {
      get { return mnMaximum; }
      set { mnMaximum = value; }
    }

    /// <summary>
    /// Public read/write accessor of cell value.
    /// </summary>
    public int Value
    {
      get
      {
        return mnValue;
      }

      set
      {
        // Assigning the current value does nothing and raises no ValueChanged.
        if (mnValue == value)
        {
          return;
        }
        int nOldValue = mnValue;
        mnValue = value;
        // Clamping runs against the limits current at assignment time; changing Minimum or Maximum
        // later does not re-clamp the stored value.
        if (mnValue > mnMaximum)
        {
          mnValue = Maximum;
        }
        // The minimum is checked last, so if Minimum is above Maximum the result is Minimum.
        if (mnValue < Minimum)
        {
          mnValue = Minimum;
        }
        // A value that clamps back to the current one changes nothing and raises no event.
        if (mnValue == nOldValue)
        {
          return;
        }
        Text = mnValue.ToString();
        // Raised only after clamping and updating Text, so handlers see the final value.
        FireValueChangedEvent();
      }
    }

    /// <summary>
    /// SValueChanged handler or delegate to trigger extenal components on changes.
    /// </summary>
    public event EventHandler ValueChanged;

    /// <summary>
    /// On Value Changed.
    /// </summary>
    protected void FireValueChangedEvent()
    {
      if (ValueChanged != null)
      {
        ValueChanged(this, new EventArgs());
      }
    }

    /// <summary>
    /// Draw method for the grid.
    /// </summary>
    /// <param name="context">Rendering context.</param>
    /// <param name="rowFont">Row font to be used.</param>
    /// <param name="rowSelected">True, if row shall be drawn as selected.</param>
    /// <param name="textFormat">Text formatting.</param>
    protected override void Draw(Divelements.SandGrid.Rendering.RenderingContext context, Font rowFont, bool rowSelected, Divelements.SandGrid.Rendering.TextFormattingInformation textFormat)
    {
      if (mCellCore.CellInClipRectangle(Grid.SandGrid, context.Graphics, Bounds))
      {
        base.Draw(context, rowFont, rowSelected, textFormat);
        Rectangle spinsRect = CalculateSpinButtonsRectangle();
        // The spin state only sets which buttons look hot or pressed; a disabled cell or grid
        // always gets the overlay and disabled buttons.
        if (Grid.SandGrid.Enabled && Enabled)
        {
          switch (mCurrentDrawSpinState)
          {
            case DrawSpinState.SpinNormal:
              {
                DrawSpinNormal(spinsRect, context.Graphics);
                break;
              }
            case DrawSpinState.SpinUpHot:
              {
                DrawSpinUpHot(spinsRect, context.Graphics);
                break;
              }
            case DrawSpinState.SpinUpPressed:
              {
                DrawSpinUpPressed(spinsRect, context.Graphics);
                break;
              }
            case DrawSpinState.SpinDownHot:
              {
                DrawSpinDownHot(spinsRect, context.Graphics);
                break;
              }
            case DrawSpinState.SpinDownPressed:
              {
                DrawSpinDownPressed(spinsRect, context.Graphics);
                break;
              }
            default:
              {
                break;
              }
          }
        }
        else
        {
          mCellCore.DrawDisabledOverlayColor(context.Graphics);

          DrawSpinDisabled(spinsRect, context.Graphics);
        }
      }
    }

    /// <summary>
    /// Mouse down event handler for the grid.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      Boolean needRedraw = false;
      if (e.Button == MouseButtons.Left &&
         mCellCore.CanUserEditCell)
      {
        // The hot flags come from the last mouse move, so a click does nothing on a button until
        // the pointer has moved over it.
        if (mSpinUpHot)
        {
          // The flag keeps the base mouse-down from starting a single-click edit when a spin half
          // was hit; it is cleared again at the end of this method.
          mCellCore.SuppressSingleClickEdit = true;
          Value += 1;
          mSpinUpPressed = true;
          needRedraw = true;
        }
        if (mSpinDownHot)
        {
          mCellCore.SuppressSingleClickEdit = true;
          Value -= 1;
          mSpinDownPressed = true;
          needRedraw = true;
        }

        if (mSpinUpPressed || mSpinDownPressed)
        {
          // Each press makes a new timer; one still held from an earlier press, whose release
          // did not reach this cell, is disposed first so that it stops ticking.
          if (mPressTimer != null)
          {
            mPressTimer.Dispose();
          }
          mPressTimer = new Timer();
          mPressTimer.Tick += new EventHandler(mPressTimer_Tick);
          // The first repeat comes after 600 ms; each tick then halves the interval.
          mPressTimer.Interval = BEGIN_TIMER_INTERVAL;
          mPressTimer.Enabled = true;
          mPressTimer.Start();
        }
      }
      if (needRedraw)
      {
        RedrawOnlyIfReallyNeeded();
      }
      // The base runs after the spin handling, and the flag is reset after it so later clicks can
      // start edits again.
      base.OnMouseDown(e);
      mCellCore.SuppressSingleClickEdit = false;
    }

    /// <summary>
    /// MouseUp handler.
    /// </summary>
    /// <param name="e">Event arguments</param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      // When editing is not allowed, the pressed flags and the timer are left as they are.
      if (mCellCore.CanUserEditCell)
      {
        Boolean needRedraw = false;
        if (mSpinUpPressed)
        {
          mSpinUpPressed = false;
          needRedraw = true;
        }
        if (mSpinDownPressed)
        {
          mSpinDownPressed = false;
          needRedraw = true;
        }

        // Removing the handler before disposal keeps a tick already queued from changing the value
        // after release.
        if (mPressTimer != null)
        {
          mPressTimer.Tick -= mPressTimer_Tick;
          mPressTimer.Enabled = false;
          mPressTimer.Stop();
          mPressTimer.Dispose();
          mPressTimer = null;
        }

        if(needRedraw)
        {
          RedrawOnlyIfReallyNeeded();
        }
      }
    }

    /// <summary>
    /// Mouse move event handler for the grid.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (Grid.SandGrid != null && mCellCore.CanUserEditCell)
      {
        Rectangle spinRect = CalculateSpinButtonsRectangle();
        Rectangle spinUpRect = CalculateSpinUpRectangle(spinRect);
        Rectangle spinDownRect = CalculateSpinDownRectangle(spinRect);

        Boolean needRedraw = false;
        // Both hot flags are recomputed on every move, so at most one half is hot; needRedraw is
        // always true, but RedrawOnlyIfReallyNeeded repaints only when the state or rectangle
        // changed.
        if (spinUpRect.Contains(e.Location))
        {
          mSpinUpHot = true;
          needRedraw = true;
        }
        else
        {
          mSpinUpHot = false;
          needRedraw = true;
        }
        if (spinDownRect.Contains(e.Location))
        {
          mSpinDownHot = true;
          needRedraw = true;
        }
        else
        {
          mSpinDownHot = false;
          needRedraw = true;
        }
        if (needRedraw)
        {
          RedrawOnlyIfReallyNeeded();
        }
      }
    }

    /// <summary>
    /// This method will be called, when Hot state changes. Hot indicates that mouse button is moved over the element.
    /// </summary>
    protected override void OnHotChanged()
    {
      base.OnHotChanged();
      if (Grid.SandGrid != null)
      {
        // On leaving the cell, hot flags are cleared so no button stays lit; the pressed flags are
        // kept.
        if(!Hot)
        { 
          if (mSpinDownHot)
          {
            mSpinDownHot = false;
            RedrawOnlyIfReallyNeeded();
          }
          if (mSpinUpHot)
          {
            mSpinUpHot = false;
            RedrawOnlyIfReallyNeeded();
          }
        }
      }
    }

    /// <summary>
    /// Conversion method from object to cell data type.
    /// </summary>
    /// <returns>Data type conversion.</returns>
    protected override Object GetValueCore()
    {
      // Convert.ToInt32 turns null into 0 and throws on text that is not a number.
      return Convert.ToInt32(base.GetValueCore());
    }

    /// <summary>
    /// Setter method for extened grid. Used for copy/paste operations to insert 
    /// cell data to the grid.
    /// </summary>
    /// <param name="value">Value to be edited.</param>
    protected override void SetValueCore(object value)
    {
      // Show the value in the Cell
      Value = (int)value;
      // Sets the value to the cell. 
      base.SetValueCore(Value);
    }

    /// <summary>
    /// Trigger to increase/decrease value if button is pressed.
    /// </summary>
    /// <param name="sender">Sender timer.</param>
    /// <param name="e">Event arguments.</param>
    void mPressTimer_Tick(object sender, EventArgs e)
    {
      // Each tick moves the value by one in the pressed direction; clamping in the Value setter
      // stops it at the limits, with no further ValueChanged, while the timer keeps running.
      if (mSpinUpPressed)
      {
        Value += 1;
      }
      if (mSpinDownPressed)
      {
        Value -= 1;
      }
      if (mPressTimer != null && mPressTimer.Interval > 1)
      {
        // Intervals run 600, 300, 150, 75, 37, 18, 9, 4, 2, 1 ms, so the repeat speeds up until
        // the button is released.
        mPressTimer.Interval = mPressTimer.Interval / 2;
      }
    }

    /// <summary>
    /// Calculates the spin button rectangle.
    /// </summary>
    /// <returns></returns>
    private Rectangle CalculateSpinButtonsRectangle()
    {
      // The buttons take a 16 pixel strip at the right edge of the cell, full height; a cell
      // narrower than 16 pixels puts the strip partly left of the cell.
      Rectangle spinsRect = new Rectangle(Bounds.Location.X + Bounds.Size.Width - 16, Bounds.Location.Y, 16, Bounds.Size.Height);
      return CalculateGlobalRectangle(spinsRect);
    }

    /// <summary>
    /// Calculates global rectangle from local one.
    /// </summary>
    /// <param name="localRectangle">Rectangle local to SandGrid Control.</param>
    /// <returns>Global rectangle relative to screen coordinates.</returns>
    protected Rectangle CalculateGlobalRectangle(Rectangle localRectangle)
    {
      // The two conversions run back to back on the same control, so the rectangle ends up in the
      // same coordinates as Bounds.
      return Grid.SandGrid.RectangleToScreen(Grid.SandGrid.RectangleToClient(localRectangle));
    }

    /// <summary>
    /// Calculates the rectangle for the up spin button.
    /// </summary>
    /// <param name="spinsRect">Spin rectangle</param>
    /// <returns>Spin up rectangle.</returns>
    private Rectangle CalculateSpinUpRectangle (Rectangle spinsRect)
    {
      return new Rectangle (
        spinsRect.X, 
        spinsRect.Y,
        spinsRect.Width,
        spinsRect.Height / 2
        );
    }

    /// <summary>
    /// Calculates the rectangle for the spin down rectangle.
    /// </summary>
    /// <param name="spinsRect">Spin rectangle.</param>
    /// <returns>Spin down rectangle.</returns>
    private Rectangle CalculateSpinDownRectangle (Rectangle spinsRect)
    {
      return new Rectangle(
        spinsRect.X, 
        spinsRect.Y + spinsRect.Height / 2, 
        spinsRect.Width, 
        spinsRect.Height / 2
        );
    }

    /// <summary>
    /// Draw the spin buttons in normal state.
    /// </summary>
    /// <param name="rect">Rectangle of spin buttons</param>
    /// <param name="graphics">Graphics to draw.</param>
    private void DrawSpinNormal (Rectangle rect, Graphics graphics)
    {
      DrawSpinButtons(rect, graphics, 
        ButtonState.Normal, 
        ButtonState.Normal, 
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Up.Normal, 
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Down.Normal);
    }

    /// <summary>
    /// Draw spin buttons if they are hot.
    /// </summary>
    /// <param name="rect">Rectangle of spin buttons.</param>
    /// <param name="graphics">Graphics to draw.</param>
    private void DrawSpinUpHot (Rectangle rect, Graphics graphics)
    {
      DrawSpinButtons(rect, graphics,
        ButtonState.Normal,
        ButtonState.Normal,
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Up.Hot,
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Down.Normal);
    }

    /// <summary>
    /// Draw spin up button if it is pressed.
    /// </summary>
    /// <param name="rect">Rectangle of spin buttons.</param>
    /// <param name="graphics">Graphics to draw.</param>
    private void DrawSpinUpPressed (Rectangle rect, Graphics graphics)
    {
      DrawSpinButtons(rect, graphics,
        ButtonState.Pushed,
        ButtonState.Normal,
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Up.Pressed,
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Down.Normal);
    }

    /// <summary>
    /// Draw spin down button if it is hot.
    /// </summary>
    /// <param name="rect">Rectangle of spin buttons.</param>
    /// <param name="graphics">Graphics to draw.</param>
    private void DrawSpinDownHot (Rectangle rect, Graphics graphics)
    {
      DrawSpinButtons(rect, graphics,
        ButtonState.Normal,
        ButtonState.Normal,
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Up.Normal,
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Down.Hot);
    }

    /// <summary>
    /// Draw spin down button if it is pressed.
    /// </summary>
    /// <param name="rect">Rectangle of spin buttons.</param>
    /// <param name="graphics">Graphics to draw.</param>
    private void DrawSpinDownPressed (Rectangle rect, Graphics graphics)
    {
      DrawSpinButtons(rect, graphics,
        ButtonState.Normal,
        ButtonState.Pushed,
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Up.Normal,
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Down.Pressed);
    }

    /// <summary>
    /// Draw spin buttons if cell is disabled.
    /// </summary>
    /// <param name="rect">Rectangle of spin buttons.</param>
    /// <param name="graphics">Graphics to draw.</param>
    private void DrawSpinDisabled (Rectangle rect, Graphics graphics)
    {
      DrawSpinButtons(rect, graphics,
        ButtonState.Inactive,
        ButtonState.Inactive,
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Up.Disabled,
        System.Windows.Forms.VisualStyles.VisualStyleElement.Spin.Down.Disabled);
    }

    /// <summary>
    /// Draws the spin buttons.
    /// </summary>
    /// <param name="rect">Draw rectangle.</param>
    /// <param name="graphics">Graphics to draw.</param>
    /// <param name="upState">Appearance of up button.</param>
    /// <param name="downState">Appearance of down button.</param>
    /// <param name="upStyle">Visual style of up button.</param>
    /// <param name="downStyle">Visual style of down button.</param>
    private void DrawSpinButtons(Rectangle rect, Graphics graphics, ButtonState upState, ButtonState downState, System.Windows.Forms.VisualStyles.VisualStyleElement upStyle, System.Windows.Forms.VisualStyles.VisualStyleElement downStyle)
    {

      Rectangle spinsRectUp = CalculateSpinUpRectangle(rect);
      Rectangle spinsRectDown = CalculateSpinDownRectangle(rect);

      Boolean useUpArrow = false;
      Boolean useDownArrow = false;
      // Without visual styles, or for a theme part that is not defined, the classic scroll button
      // is drawn instead, so each half is always painted.
      if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported &&
         Application.RenderWithVisualStyles)
      {
        if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(upStyle))
        {
          System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(upStyle);
          renderer.DrawBackground(graphics, spinsRectUp);
        }
        else
        {
          useUpArrow = true;
        }
        if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(downStyle))
        {
          System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(downStyle);
          renderer.DrawBackground(graphics, spinsRectDown);
        }
        else
        {
          useDownArrow = true;
        }
      }
      else
      {
        useUpArrow = true;
        useDownArrow = true;
      }
      if (useUpArrow)
      {
        ControlPaint.DrawScrollButton(graphics, spinsRectUp, ScrollButton.Up, upState);
      }
      if (useDownArrow)
      {
        ControlPaint.DrawScrollButton(graphics, spinsRectDown, ScrollButton.Down, downState);
      }
    }

    /// <summary>
    /// Invokes redraw if necessary.
    /// </summary>
    /// <returns>True if redraw was necessary.</returns>
    private Boolean RedrawOnlyIfReallyNeeded()
    {
      Rectangle newSpinRectangle = CalculateSpinButtonsRectangle();
      DrawSpinState newDrawSpinState = DrawSpinState.SpinNormal;

      // The two blocks overlap when neither half is hot; the second then decides, so a pressed up
      // button wins over a pressed down one.
      if (!mSpinUpHot)
      {
        if (mSpinDownHot)
        {
          if (mSpinDownPressed)
          {
            newDrawSpinState = DrawSpinState.SpinDownPressed;
          }
          else
          {
            newDrawSpinState = DrawSpinState.SpinDownHot;
          }
        }
        else
        {
          if (mSpinDownPressed)
          {
            newDrawSpinState = DrawSpinState.SpinDownPressed;
          }
          else
          {
            newDrawSpinState = DrawSpinState.SpinNormal;
          }
        }
      }

      if (!mSpinDownHot)
      {
        if (mSpinUpHot)
        {
          if (mSpinUpPressed)
          {
            newDrawSpinState = DrawSpinState.SpinUpPressed;
          }
          else
          {
            newDrawSpinState = DrawSpinState.SpinUpHot;
          }
        }
        else
        {
          if (mSpinUpPressed)
          {
            newDrawSpinState = DrawSpinState.SpinUpPressed;
          }
          else
          {
            newDrawSpinState = DrawSpinState.SpinNormal;
          }
        }
      }
      if (Grid != null)
      {
        // The repaint is asked for only when the state or the rectangle changed, so mouse moves
        // within one half do not repaint the cell.
        if (mCurrentSpinRectangle != newSpinRectangle || mCurrentDrawSpinState != newDrawSpinState)
        {
          // The new state is stored before the repaint so that Draw already uses it.
          mCurrentDrawSpinState = newDrawSpinState;
          mCurrentSpinRectangle = newSpinRectangle;
          RedrawNeeded();
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Describes an enumeration to thedraw rectangle and actual mouse position.
    /// </summary>
    private enum DrawSpinState
    {
      SpinNormal,
      SpinUpPressed,
      SpinUpHot,
      SpinDownHot,
      SpinDownPressed
    }
  }
}
