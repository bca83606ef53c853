/*
 * A grid cell that looks and acts like a push button and raises Click when released by the left
 * mouse button or the Space key. OnEnter attaches grid-wide key and edit handlers, and OnLeave
 * detaches them, so keyboard activation works only while the cell is entered. The mouse and key
 * handlers update two flags, pressed and hover, and request a redraw, and only an editable cell
 * changes either flag. Draw reads these flags together with focus and selection to choose a
 * ButtonRenderer state. It then lays out the text through GetStringFormat and the image through
 * GetImageRectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;
using System.Windows.Forms.VisualStyles;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    public class GridButtonCell : GridExtendedCell
    {
        /// <summary>
        /// Set by a left mouse down, by a Space key down, or by dragging inside the bounds with the
        /// left button held. Cleared on release, when the drag leaves the bounds, or on OnLeave.
        /// Draw gives this flag priority over hover and focus.
        /// </summary>
        private bool mButtonPressed;
        /// <summary>
        /// Set on the first mouse move over an editable cell and cleared by OnMouseLeave, so hover
        /// redraws happen once per entry rather than on every move.
        /// </summary>
        private bool mMouseOver;
        private ContentAlignment mAlignImage;
        private ContentAlignment mAlignText;

        /// <summary>
        /// Raised by FireEventClicked with this cell as sender, after Space key up or a left mouse
        /// up inside the bounds; never on press.
        /// </summary>
        public event EventHandler Click;

        public ContentAlignment ImageAlign
        {
            get { return mAlignImage; }
            set { mAlignImage = value; RedrawNeeded(); }
        }

        public ContentAlignment TextAlign
        {
            get { return mAlignText; }
            set { mAlignText = value; RedrawNeeded(); }
        }

        /// <summary>
        /// Defaults place the image middle-left and the text centred; each alignment setter also
        /// requests a redraw.
        /// </summary>
        public GridButtonCell()
            : base()
        {
            Image = null;
            ImageAlign = ContentAlignment.MiddleLeft;
            TextAlign = ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Handles key presses for the whole grid, so the handler first checks that this cell is
        /// selected, is the focused element and is editable. Space only shows the button as pressed
        /// here, and the Click waits for the key to be released.
        /// </summary>
        private void SandGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (Selected && Grid.SandGrid.FocusedElement == this)
            {
                if (IsCellEditable)
                {
                    if (e.KeyCode == Keys.Space)
                    {
                        mButtonPressed = true;
                        RedrawNeeded();
                    }
                }
            }
        }

        /// <summary>
        /// Releasing Space under the same conditions clears the pressed look and then raises Click,
        /// so holding the key keeps the button drawn down.
        /// </summary>
        private void SandGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (Selected && Grid.SandGrid.FocusedElement == this)
            {
                if (IsCellEditable)
                {
                    if (e.KeyCode == Keys.Space)
                    {
                        mButtonPressed = false;
                        RedrawNeeded();
                        FireEventClicked();
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the in-place edit only for this cell's own row and column, so activating a
        /// button cell never opens a text editor, while other cells in the grid still edit
        /// normally.
        /// </summary>
        private void SandGrid_BeforeEdit(object sender, GridBeforeEditEventArgs e)
        {
            if (e.Column == this.ParentColumn && e.Row == this.ParentRow)
            {
                e.Cancel = true;
            }
        }

        private void FireEventClicked()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The grid-level handlers are attached only while this cell is entered, so several button
        /// cells do not all react to the same key.
        /// </summary>
        protected override void OnEnter()
        {
            base.OnEnter();
            Grid.SandGrid.PreviewKeyDown += new PreviewKeyDownEventHandler(SandGrid_PreviewKeyDown);
            Grid.SandGrid.KeyUp += new KeyEventHandler(SandGrid_KeyUp);
            Grid.SandGrid.BeforeEdit += new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
        }

        protected override void OnLeave()
        {
            base.OnLeave();
            // Removal works with new delegate instances because delegate equality compares target
            // and method.
            Grid.SandGrid.PreviewKeyDown -= new PreviewKeyDownEventHandler(SandGrid_PreviewKeyDown);
            Grid.SandGrid.KeyUp -= new KeyEventHandler(SandGrid_KeyUp);
            Grid.SandGrid.BeforeEdit -= new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
        
            // If focus leaves mid-press, the pressed look is dropped without raising Click.
            if (mButtonPressed)
            {
                mButtonPressed = false;
                RedrawNeeded();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only the left button presses the button; other buttons pass through to the base
            // handling alone.
            if (e.Button == MouseButtons.Left && IsCellEditable)
            {
                mButtonPressed = true;
                RedrawNeeded();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (IsCellEditable)
            {
                // The static Control.MouseButtons state is checked, so the button stays drawn as
                // pressed until every mouse button is up, even if the released one was not the
                // left.
                if (Control.MouseButtons == MouseButtons.None)
                {
                    mButtonPressed = false;
                    RedrawNeeded();
                }
                if (e.Button == MouseButtons.Left)
                {
                    // Click fires only if the release point lies inside the rectangle derived from
                    // Bounds, so pressing, dragging off the cell and releasing there raises no
                    // Click.
                    if (Grid.SandGrid.RectangleToScreen(Grid.SandGrid.RectangleToClient(Bounds)).Contains(e.X, e.Y))
                    {
                        FireEventClicked();
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsCellEditable)
            {
                // For the focused, selected cell, dragging with the left button held toggles the
                // pressed look as the pointer crosses the bounds. Every such move requests a
                // redraw, even when the flag keeps its value.
                if (Selected && Grid.SandGrid.FocusedElement == this)
                {
                    bool redrawNeeded = false;
                    if (Control.MouseButtons == MouseButtons.Left)
                    {
                        if (Grid.SandGrid.RectangleToScreen(Grid.SandGrid.RectangleToClient(Bounds)).Contains(e.X, e.Y))
                        {
                            mButtonPressed = true;
                        }
                        else
                        {
                            mButtonPressed = false;
                        }
                        redrawNeeded = true;
                    }
                    if (!mMouseOver)
                    {
                        mMouseOver = true;
                        redrawNeeded = true;
                    }
                    if (redrawNeeded)
                    {
                        RedrawNeeded();
                    }
                }
                else
                {
                    // A cell that is not focused or not selected only tracks hover.
                    if (!mMouseOver)
                    {
                        mMouseOver = true;
                        RedrawNeeded();
                    }
                }
            }
        }

        /// <summary>
        /// Only the hover flag is cleared here, and the pressed flag is left as it is.
        /// </summary>
        protected override void OnMouseLeave()
        {
            base.OnMouseLeave();
            if (IsCellEditable)
            {
                mMouseOver = false;
                RedrawNeeded();
            }
        }

        protected override void Draw(RenderingContext context, Font rowFont, bool rowSelected, TextFormattingInformation textFormat)
        {
            if (mCellCore.CellInClipRectangle(this.Grid.SandGrid, context.Graphics, Bounds))
            {
                // Nothing is painted unless the cell intersects the clip area and its content is
                // at least 3 by 3 pixels, which keeps the inset rectangles below from getting
                // negative sizes.
                if ((this.ContentBounds.Width > 2) && (this.ContentBounds.Height > 2))
                {
                    Point location = this.ContentBounds.Location;
                    // The button is 1 pixel smaller on the right and bottom, and the text area is
                    // inset by 2 pixels. For example, content of 100x20 at (0,0) gives a button of
                    // 99x19 and a text area at (2,2) sized 94x14.
                    Rectangle buttonRect = new Rectangle(location.X, location.Y, this.ContentBounds.Width - 1, this.ContentBounds.Height - 1);

                    Rectangle contentRect = new Rectangle(location.X + 2, location.Y + 2, buttonRect.Width - 5, buttonRect.Height - 5);

                    // The cell's own font is used when the column asks for it; otherwise the row
                    // font is used.
                    Font font = this.ParentColumn.UseCellFont ? this.Font : rowFont;

                    Color foreColor;
                    // An unrecognised colour source falls back to the system control-text colour.
                    switch (this.ParentColumn.ForeColorSource)
                    {
                        case CellForeColorSource.Column:
                            foreColor = this.ParentColumn.ForeColor;
                            break;

                        case CellForeColorSource.Control:
                            foreColor = Grid.SandGrid.ForeColor;
                            break;

                        case CellForeColorSource.Element:
                            foreColor = this.ForeColor;
                            break;

                        default:
                            foreColor = SystemColors.ControlText;
                            break;
                    }

                    StringFormat stringFormat = GetStringFormat();

                    mCellCore.DrawBackground(context.Graphics, BackColor);

                    if (Grid.SandGrid.Enabled && Enabled)
                    {
                        // The states are checked in priority order: pressed, then hover, then
                        // focused, then part of a multi-selection, then normal. The second
                        // DrawButton argument asks for a focus cue.
                        if (mButtonPressed)
                        {
                            ButtonRenderer.DrawButton(context.Graphics, buttonRect, true, PushButtonState.Pressed);
                        }
                        else if (mMouseOver)
                        {
                            // A hovered button shows the focus cue only if it holds focus, focus
                            // rectangles are enabled and at most one element is selected.
                            if (context.CellWithFocus == this && context.FocusRectanglesEnabled && Grid.SandGrid.SelectedElementCount <= 1)
                            {
                                ButtonRenderer.DrawButton(context.Graphics, buttonRect, true, PushButtonState.Hot);
                            }
                            else
                            {
                                ButtonRenderer.DrawButton(context.Graphics, buttonRect, false, PushButtonState.Hot);
                            }
                        }
                        else if (context.CellWithFocus == this && context.FocusRectanglesEnabled && Grid.SandGrid.SelectedElementCount <= 1)
                        {
                            // When the grid has lost keyboard focus and HideSelection is set, a
                            // selected focused cell draws no button face at all, only its
                            // background and the text and image drawn below.
                            if (Selected || rowSelected)
                            {
                                if (Grid.SandGrid.Focused)
                                {
                                    ButtonRenderer.DrawButton(context.Graphics, buttonRect, true, PushButtonState.Default);
                                }
                                else
                                {
                                    if (!Grid.SandGrid.HideSelection)
                                    {
                                        ButtonRenderer.DrawButton(context.Graphics, buttonRect, false, PushButtonState.Default);
                                    }
                                }
                            }
                            else
                            {
                                ButtonRenderer.DrawButton(context.Graphics, buttonRect, false, PushButtonState.Default);
                            }
                        }
                        else if (Grid.SandGrid.SelectedElementCount > 1 && Grid.SandGrid.SelectedElements.Contains(this))
                        {
                            ButtonRenderer.DrawButton(context.Graphics, buttonRect, false, PushButtonState.Default);
                        }
                        else
                        {
                            ButtonRenderer.DrawButton(context.Graphics, buttonRect, false, PushButtonState.Normal);
                        }

                        // The text is drawn after the button face so it sits on top, and the image
                        // is drawn after the text, overlaying it where they overlap.
                        using (SolidBrush brush = new SolidBrush(foreColor))
                        {
                            context.Graphics.DrawString(this.Text, font, brush, contentRect, stringFormat);
                        }
                        if (this.Image != null)
                        {
                            Rectangle rectImage = GetImageRectangle(contentRect);
                            context.Graphics.DrawImage(this.Image, rectImage);
                        }
                    }
                    else
                    {
                        // The disabled path applies when either the grid or the cell is disabled.
                        // It draws the overlay, the disabled face, grey text and a greyed copy of
                        // the image.
                        mCellCore.DrawDisabledOverlayColor(context.Graphics);
                        ButtonRenderer.DrawButton(context.Graphics, buttonRect, PushButtonState.Disabled);
                        context.Graphics.DrawString(this.Text, font, SystemBrushes.GrayText, contentRect, stringFormat);
                        if (this.Image != null)
                        {
                            Rectangle rectImage = GetImageRectangle(contentRect);
                            ControlPaint.DrawImageDisabled(context.Graphics, this.Image, rectImage.X, rectImage.Y, Color.Transparent);
                        }
                    }
                    // Releases the StringFormat that GetStringFormat created for this pass.
                    stringFormat.Dispose();
                }
            }
        }

        private StringFormat GetStringFormat()
        {
            // A new StringFormat is created on every Draw, and the caller disposes it after
            // drawing.
            StringFormat stringFormat = new StringFormat();
            // Text stays on one line and ends with an ellipsis when it is too long for the text
            // area.
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            // Maps the horizontal part to Alignment and the vertical part to LineAlignment, so
            // Left or Top becomes Near, Center or Middle becomes Center, and Right or Bottom
            // becomes Far. Any unlisted value is centred both ways.
            switch (mAlignText)
            {
                case ContentAlignment.BottomCenter:
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomLeft:
                    stringFormat.Alignment = StringAlignment.Near;
                    stringFormat.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomRight:
                    stringFormat.Alignment = StringAlignment.Far;
                    stringFormat.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.MiddleCenter:
                default:
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleLeft:
                    stringFormat.Alignment = StringAlignment.Near;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleRight:
                    stringFormat.Alignment = StringAlignment.Far;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopCenter:
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopLeft:
                    stringFormat.Alignment = StringAlignment.Near;
                    stringFormat.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                    stringFormat.Alignment = StringAlignment.Far;
                    stringFormat.LineAlignment = StringAlignment.Near;
                    break;
            }
            return stringFormat;
        }

        private Rectangle GetImageRectangle(Rectangle rectButton)
        {
            Rectangle rectImage = new Rectangle(0, 0, 0, 0);
            // Returns an empty rectangle at (0,0) when there is no image or when the image is not
            // strictly smaller than the area in both directions. Images are never scaled to fit.
            if ((this.Image != null) && (this.Image.Width < rectButton.Width) && (this.Image.Height < rectButton.Height))
            {
                int xCenter = rectButton.Width / 2;
                int yCenter = rectButton.Height / 2;
                int yOffsetCenter = this.Image.Height / 2;
                int xOffsetCenter = this.Image.Width / 2;

                // Starts 1 pixel inside the top-left corner and then offsets by alignment, using
                // integer halves. For example, a 10x10 image in a 94x14 area at (2,2) with
                // MiddleCenter gives (3,3) offset by (47-5, 7-5), which places it at (45,5). With
                // MiddleRight, x becomes 3+83=86, so its right edge meets the area's edge at 96.
                rectImage.X = rectButton.X + 1;
                rectImage.Y = rectButton.Y + 1;
                rectImage.Width = this.Image.Width;
                rectImage.Height = this.Image.Height;

                switch (mAlignImage)
                {
                    case ContentAlignment.BottomCenter:
                        rectImage.Offset(xCenter - xOffsetCenter, rectButton.Height - this.Image.Height - 1);
                        break;
                    case ContentAlignment.BottomLeft:
                        rectImage.Offset(0, rectButton.Height - this.Image.Height - 1);
                        break;
                    case ContentAlignment.BottomRight:
                        rectImage.Offset(rectButton.Width - this.Image.Width - 1, rectButton.Height - this.Image.Height - 1);
                        break;
                    case ContentAlignment.MiddleCenter:
                        rectImage.Offset(xCenter - xOffsetCenter, yCenter - yOffsetCenter);
                        break;
                    case ContentAlignment.MiddleRight:
                        rectImage.Offset(rectButton.Width - this.Image.Width - 1, yCenter - yOffsetCenter);
                        break;
                    case ContentAlignment.TopCenter:
                        rectImage.Offset(xCenter - xOffsetCenter, 0);
                        break;
                    case ContentAlignment.TopLeft:
                        rectImage.Offset(0, 0);
                        break;
                    case ContentAlignment.TopRight:
                        rectImage.Offset(rectButton.Width - this.Image.Width - 1, 0);
                        break;
                    // Because default shares the MiddleLeft branch, any unrecognised alignment is
                    // placed middle-left.
                    default:
                    case ContentAlignment.MiddleLeft:
                        rectImage.Offset(0, yCenter - yOffsetCenter);
                        break;
                }
            }
            return rectImage;
        }
    }
}
