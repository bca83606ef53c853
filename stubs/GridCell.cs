// Stand-in for the commercial grid control, written from what src/ calls.
using System;
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandGrid.Rendering;

namespace Divelements.SandGrid
{
    /// <summary>
    /// A cell of a row. Its value is its Text; typed cells override GetValueCore and
    /// SetValueCore. Bounds and the mouse locations handed to it are grid coordinates: client
    /// coordinates plus the scroll offset.
    /// </summary>
    public class GridCell
    {
        private string mText;
        private Image mImage;
        private Font mFont;

        public GridCell()
            : this(string.Empty)
        {
        }

        public GridCell(string text)
            : this(text, null)
        {
        }

        public GridCell(string text, Image image)
            : this(text, image, null)
        {
        }

        public GridCell(string text, Image image, Font font)
        {
            mText = text;
            mImage = image;
            mFont = font;
            ForeColor = SystemColors.WindowText;
            BackColor = SystemColors.Window;
        }

        public GridRow ParentRow { get; internal set; }

        public GridColumn ParentColumn { get; internal set; }

        public Grid Grid
        {
            get { return ParentRow == null ? null : ParentRow.Grid; }
        }

        public string Text
        {
            get { return mText; }
            set { mText = value; RedrawNeeded(); }
        }

        public Image Image
        {
            get { return mImage; }
            set { mImage = value; RedrawNeeded(); }
        }

        /// <summary>
        /// The cell's own font, or the grid's where it has none.
        /// </summary>
        public Font Font
        {
            get { return mFont ?? (Grid != null ? Grid.SandGrid.Font : Control.DefaultFont); }
            set { mFont = value; RedrawNeeded(); }
        }

        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }

        /// <summary>
        /// True while the mouse pointer is over the cell.
        /// </summary>
        public bool Hot { get; private set; }

        public bool Selected
        {
            get { return Grid != null && Grid.SandGrid.SelectedElements.Contains(this); }
        }

        public Rectangle Bounds
        {
            get { return Grid == null ? Rectangle.Empty : Grid.SandGrid.GetCellBounds(this); }
        }

        public Rectangle ContentBounds
        {
            get { return Bounds; }
        }

        /// <summary>
        /// The cell without the grid lines on its right and bottom edges.
        /// </summary>
        public Rectangle SelectionBounds
        {
            get
            {
                Rectangle bounds = Bounds;
                return new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }
        }

        public object GetValue()
        {
            return GetValueCore();
        }

        public void SetValue(object value)
        {
            SetValueCore(value);
            RedrawNeeded();
        }

        public void RedrawNeeded()
        {
            if (Grid != null)
            {
                Grid.SandGrid.Invalidate();
            }
        }

        protected internal virtual object GetValueCore()
        {
            return Text;
        }

        protected internal virtual void SetValueCore(object value)
        {
            Text = Convert.ToString(value);
        }

        /// <summary>
        /// Paints the background, the selection, the image and the value as text, placed by the
        /// column's cell alignment.
        /// </summary>
        protected internal virtual void Draw(RenderingContext context, Font rowFont, bool rowSelected, TextFormattingInformation textFormat)
        {
            SandGridBase grid = Grid.SandGrid;
            bool selected = (Selected || rowSelected) && (grid.Focused || !grid.HideSelection);
            Rectangle bounds = ContentBounds;

            using (Brush back = new SolidBrush(selected ? SystemColors.Highlight : BackColor))
            {
                context.Graphics.FillRectangle(back, SelectionBounds);
            }

            Rectangle textBounds = Rectangle.Inflate(bounds, -2, 0);
            if (Image != null)
            {
                Size size = Image.Size;
                Point location = new Point(
                    Align(bounds.X, bounds.Width, size.Width, ParentColumn.CellHorizontalAlignment),
                    Align(bounds.Y, bounds.Height, size.Height, ParentColumn.CellVerticalAlignment));
                context.Graphics.DrawImage(Image, new Rectangle(location, size));
                if (ParentColumn.CellHorizontalAlignment == StringAlignment.Near)
                {
                    textBounds.X += size.Width;
                    textBounds.Width -= size.Width;
                }
            }

            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Brush fore = new SolidBrush(selected ? SystemColors.HighlightText : ForeColor))
            {
                format.Alignment = ParentColumn.CellHorizontalAlignment;
                format.LineAlignment = ParentColumn.CellVerticalAlignment;
                format.Trimming = StringTrimming.EllipsisCharacter;
                Font font = ParentColumn.UseCellFont ? Font : rowFont;
                context.Graphics.DrawString(Convert.ToString(GetValue()), font, fore, textBounds, format);
            }
        }

        protected internal virtual void OnEnter()
        {
        }

        protected internal virtual void OnLeave()
        {
        }

        protected internal virtual void OnMouseDown(MouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseLeave()
        {
        }

        protected internal virtual void OnHotChanged()
        {
        }

        internal void SetHot(bool hot)
        {
            Hot = hot;
            OnHotChanged();
        }

        private static int Align(int start, int room, int size, StringAlignment alignment)
        {
            if (alignment == StringAlignment.Center)
            {
                return start + (room - size) / 2;
            }
            return alignment == StringAlignment.Far ? start + room - size : start;
        }
    }
}
