/*
 * Adds a 20-pixel push button showing an ellipsis at the right edge of an ordinary extended cell,
 * and raises Click when the left button is pressed and released over it. The mouse handlers keep
 * two flags, hot and pressed, and every change passes through RedrawOnlyIfReallyNeeded, which
 * folds them into one draw state and requests a repaint only when that state or the button
 * rectangle has changed. Draw paints from that stored state, so the flags show on screen only
 * after that method has run. Presses on the button suppress the single-click edit the base cell
 * would otherwise start.
 */
using System;

using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;
using Divelements.SandGrid.Editor;

using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
	

namespace Vector.CANalyzer.ExtendedSandGrid
{
    public class GridEditWithSelectionCell : GridExtendedCell
    {
        #region constructors
        public GridEditWithSelectionCell()
            : base()
        {
        }

        public GridEditWithSelectionCell(string text)
            : base(text)
        {
        }

        public GridEditWithSelectionCell(string text, Image image)
            : base(text, image)
        {
        }

        public GridEditWithSelectionCell(string text, Image image, Font font)
            : base(text, image, font)
        {
        }

        #endregion

        #region events
        /// <summary>
        /// Raised on mouse up when a press that started on the button also ends on it; it carries
        /// empty event data.
        /// </summary>
        public event EventHandler Click;

        protected void FireClickEvent()
        {
            if (Click != null)
            {
                Click(this, new EventArgs());
            }
        }
        #endregion

        #region drawing button code
        /// <summary>
        /// Button rectangle and draw state from the last repaint request, compared with fresh
        /// values to skip redraws that would change nothing.
        /// </summary>
        private Rectangle mCurrentButtonRectangle = new Rectangle();

        private bool mSelectionButtonPressed = false;
        /// <summary>
        /// Hot means the pointer is over the button; pressed means a left press began on the button
        /// and has not been released yet.
        /// </summary>
        private bool mSelectionButtonHot = false;

        private enum DrawButtonState
        {
            ButtonNormal,
            ButtonPressed,
            ButtonHot
        }
        /// <summary>
        /// Starts as normal and is changed only by RedrawOnlyIfReallyNeeded.
        /// </summary>
        private DrawButtonState mCurrentDrawButtonState = DrawButtonState.ButtonNormal;


        protected override void Draw(RenderingContext context, Font rowFont, bool rowSelected, TextFormattingInformation textFormat)
        {
            if (this.mCellCore.CellInClipRectangle(base.Grid.SandGrid, context.Graphics, base.Bounds))
            {
                // The base paints the cell itself; GridExtendedCell adds no disabled overlay for
                // subclasses, so this method paints the overlay below the disabled button rather
                // than over it.
                base.Draw(context, rowFont, rowSelected, textFormat);

                Rectangle buttonRectangle = this.CalculateSelectionButtonRectangle();

                if (this.Enabled && base.Grid.SandGrid.Enabled)
                {
                    switch (this.mCurrentDrawButtonState)
                    {
                        case DrawButtonState.ButtonNormal:
                            {
                                this.DrawButtonNormal(buttonRectangle, context.Graphics);
                                break;
                            }
                        case DrawButtonState.ButtonHot:
                            {
                                this.DrawButtonHot(buttonRectangle, context.Graphics);
                                break;
                            }
                        case DrawButtonState.ButtonPressed:
                            {
                                this.DrawButtonPressed(buttonRectangle, context.Graphics);
                                break;
                            }
                    }
                }
                else
                {
                    this.mCellCore.DrawDisabledOverlayColor(context.Graphics);
                    this.DrawButtonDisabled(buttonRectangle, context.Graphics);
                }


                // The ellipsis is drawn last so it sits on top of whichever button face was drawn.
                this.DrawEllipsis(buttonRectangle, context.Graphics);
            }
        }


        protected override void OnMouseDown(MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && (this.mCellCore.CanUserEditCell) && (this.Grid.SandGrid != null))
            {
                // A press counts for the button only when the pointer was already over it, as
                // tracked by OnMouseMove.
                if (this.mSelectionButtonHot)
                {
                    // Set before base.OnMouseDown and cleared right after it, so the suppression
                    // covers only the handling of this one press.
                    this.mCellCore.SuppressSingleClickEdit = true;

                    this.mSelectionButtonPressed = true;
                    this.RedrawOnlyIfReallyNeeded();
                }
            }

            base.OnMouseDown(e);
            this.mCellCore.SuppressSingleClickEdit = false;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if ((this.Grid.SandGrid != null) && this.mCellCore.CanUserEditCell)
            {
                if (this.mSelectionButtonPressed)
                {
                    this.mSelectionButtonPressed = false;

                    // Releasing outside the button clears the press without raising Click, so the
                    // user can cancel by dragging off the button.
                    if (this.mSelectionButtonHot)
                    {
                        this.FireClickEvent();
                    }

                    this.RedrawOnlyIfReallyNeeded();
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if ((this.Grid.SandGrid != null) && this.mCellCore.CanUserEditCell)
            {
                Rectangle buttonRectangle = this.CalculateSelectionButtonRectangle();
                // The two checks are complementary and each acts only on a transition, so moving
                // within the button or outside it causes no repaint.
                if (buttonRectangle.Contains(e.Location))
                {
                    if (!this.mSelectionButtonHot)
                    {
                        this.mSelectionButtonHot = true;

                        this.RedrawOnlyIfReallyNeeded();
                    }
                }

                if (!buttonRectangle.Contains(e.Location))
                {
                    if (this.mSelectionButtonHot)
                    {
                        this.mSelectionButtonHot = false;

                        this.RedrawOnlyIfReallyNeeded();
                    }
                }
            }
        }

        protected override void OnHotChanged()
        {
            base.OnHotChanged();

            // When the whole cell stops being hot the pointer has left it, so the button's hover
            // highlight is cleared as well; a pending press is left as it is.
            if ((this.Grid.SandGrid != null) && !this.Hot)
            {
                if (this.mSelectionButtonHot)
                {
                    this.mSelectionButtonHot = false;

                    this.RedrawOnlyIfReallyNeeded();
                }
            }
        }


        private Rectangle CalculateSelectionButtonRectangle()
        {
            // The button takes the last 20 pixels of the cell's width at full height: Bounds at X
            // 100, Y 40, 120 wide and 18 high give 200, 40, 20, 18 before the rectangle is passed
            // to CalculateGlobalRectangle.
            Rectangle rect = new Rectangle(
                                this.Bounds.Location.X + this.Bounds.Size.Width - 20,
                                this.Bounds.Location.Y,
                                20,
                                this.Bounds.Size.Height);

            return this.mCellCore.CalculateGlobalRectangle(rect);
        }


        #region drawing button
        private void DrawButtonNormal(Rectangle rect, Graphics graphics)
        {
            // Uses the themed push button when visual styles are supported, enabled for the
            // application and define this element; in any other case it falls back to the classic
            // ControlPaint look.
            bool drawControlPaint = false;

            if (VisualStyleRenderer.IsSupported)
            {
                if (Application.RenderWithVisualStyles)
                {
                    if (VisualStyleRenderer.IsElementDefined(VisualStyleElement.Button.PushButton.Normal))
                    {
                        ButtonRenderer.DrawButton(graphics, rect, PushButtonState.Normal);
                    }
                    else
                    {
                        drawControlPaint = true;
                    }
                }
                else
                {
                    drawControlPaint = true;
                }
            }
            else
            {
                drawControlPaint = true;
            }

            if (drawControlPaint)
            {
                ControlPaint.DrawButton(graphics, rect, ButtonState.Normal);
            }
        }


        /// <summary>
        /// Same themed-or-classic choice as DrawButtonNormal, with the pushed state for the classic
        /// fallback.
        /// </summary>
        private void DrawButtonPressed(Rectangle rect, Graphics graphics)
        {
            bool drawControlPaint = false;
            if (VisualStyleRenderer.IsSupported)
            {
                if (Application.RenderWithVisualStyles)
                {
                    if (VisualStyleRenderer.IsElementDefined(VisualStyleElement.Button.PushButton.Pressed))
                    {
                        ButtonRenderer.DrawButton(graphics, rect, PushButtonState.Pressed);
                    }
                    else
                    {
                        drawControlPaint = true;
                    }
                }
                else
                {
                    drawControlPaint = true;
                }
            }
            else
            {
                drawControlPaint = true;
            }

            if (drawControlPaint)
            {
                ControlPaint.DrawButton(graphics, rect, ButtonState.Pushed);
            }
        }


        private void DrawButtonHot(Rectangle rect, Graphics graphics)
        {
            bool drawControlPaint = false;
            if (VisualStyleRenderer.IsSupported)
            {
                if (Application.RenderWithVisualStyles)
                {
                    if (VisualStyleRenderer.IsElementDefined(VisualStyleElement.Button.PushButton.Hot))
                    {
                        ButtonRenderer.DrawButton(graphics, rect, PushButtonState.Hot);
                    }
                    else
                    {
                        drawControlPaint = true;
                    }
                }
                else
                {
                    drawControlPaint = true;
                }
            }
            else
            {
                drawControlPaint = true;
            }

            if (drawControlPaint)
            {
                // ButtonState has no hover member, so the classic fallback draws a hot button
                // exactly like a normal one.
                ControlPaint.DrawButton(graphics, rect, ButtonState.Normal);
            }
        }


        private void DrawButtonDisabled(Rectangle rect, Graphics graphics)
        {
            bool drawControlPaint = false;

            if (VisualStyleRenderer.IsSupported)
            {
                if (Application.RenderWithVisualStyles)
                {
                    if (VisualStyleRenderer.IsElementDefined(VisualStyleElement.Button.PushButton.Disabled))
                    {
                        ButtonRenderer.DrawButton(graphics, rect, PushButtonState.Disabled);
                    }
                    else
                    {
                        drawControlPaint = true;
                    }
                }
                else
                {
                    drawControlPaint = true;
                }
            }
            else
            {
                drawControlPaint = true;
            }

            if (drawControlPaint)
            {
                // The classic inactive state is the fallback look for a disabled button.
                ControlPaint.DrawButton(graphics, rect, ButtonState.Inactive);
            }
        }


        protected void DrawEllipsis(Rectangle rect, Graphics graphics)
        {
            // Centering on both axes puts the middle of the text on loc, the button's center
            // point, so the ellipsis stays centered at any cell height.
            StringFormat fmt = new StringFormat();
            fmt.Alignment = StringAlignment.Center;
            fmt.LineAlignment = StringAlignment.Center;

            Point loc = new Point(
                            rect.Location.X + rect.Size.Width / 2,
                            rect.Location.Y + rect.Size.Height / 2);

            Font ellipsisFont = (base.ParentColumn.UseCellFont) ? base.Font : base.ParentColumn.Font;

            // A disabled cell or grid gets the system gray text brush, matching the disabled
            // button face.
            if (this.Enabled && base.Grid.SandGrid.Enabled)
            {
                graphics.DrawString("...", ellipsisFont, SystemBrushes.ControlText, loc, fmt);
            }
            else
            {
                graphics.DrawString("...", ellipsisFont, SystemBrushes.GrayText, loc, fmt);
            }
            fmt.Dispose();
        }
        #endregion

        private bool RedrawOnlyIfReallyNeeded()
        {
            Rectangle newRect = this.CalculateSelectionButtonRectangle();
            DrawButtonState newDrawButtonState = DrawButtonState.ButtonNormal;
            // Pressed wins over hot: while the button is held and the pointer is dragged off it,
            // the face stays pressed; hot alone gives the hot face, and neither gives the normal
            // face.
            if (this.mSelectionButtonHot)
            {
                if (this.mSelectionButtonPressed)
                {
                    newDrawButtonState = DrawButtonState.ButtonPressed;
                }
                else
                {
                    newDrawButtonState = DrawButtonState.ButtonHot;
                }
            }
            else
            {
                if (this.mSelectionButtonPressed)
                {
                    newDrawButtonState = DrawButtonState.ButtonPressed;
                }
                else
                {
                    newDrawButtonState = DrawButtonState.ButtonNormal;
                }
            }

            // Without a grid nothing is stored or redrawn and false is returned, so the stored
            // state keeps its old value until a later call.
            if (this.Grid != null)
            {
                // A changed rectangle also triggers a repaint, which covers a cell that moved or
                // resized while the button state stayed the same.
                if ((this.mCurrentDrawButtonState != newDrawButtonState) || (this.mCurrentButtonRectangle != newRect))
                {
                    this.mCurrentDrawButtonState = newDrawButtonState;
                    this.mCurrentButtonRectangle = newRect;

                    this.RedrawNeeded();

                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
