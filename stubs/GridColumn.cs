// Stand-in for the commercial grid control, written from what src/ calls.
using System;
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandGrid.Rendering;

namespace Divelements.SandGrid
{
    /// <summary>
    /// A column of the grid: its header, its width, how its cells are edited and the factory of
    /// its cells.
    /// </summary>
    public class GridColumn
    {
        private string mHeaderText;
        private int mWidth;
        private Font mFont;

        public GridColumn()
            : this(string.Empty)
        {
        }

        public GridColumn(string text)
            : this(text, 100)
        {
        }

        public GridColumn(string text, int width)
        {
            mHeaderText = text;
            mWidth = width;
            ForeColor = SystemColors.ControlText;
            ForeColorSource = CellForeColorSource.Element;
            UseCellFont = true;
            AllowEditing = true;
            CellHorizontalAlignment = StringAlignment.Near;
            CellVerticalAlignment = StringAlignment.Center;
        }

        public Grid Grid { get; internal set; }

        public int Index
        {
            get { return Grid == null ? -1 : Grid.SandGrid.Columns.IndexOf(this); }
        }

        public string HeaderText
        {
            get { return mHeaderText; }
            set { mHeaderText = value; RedrawNeeded(false); }
        }

        public int Width
        {
            get { return mWidth; }
            set
            {
                mWidth = value;
                if (Grid != null)
                {
                    Grid.SandGrid.RowsOrColumnsChanged();
                }
            }
        }

        /// <summary>
        /// The header font; the grid's font unless one is set.
        /// </summary>
        public Font Font
        {
            get { return mFont ?? (Grid != null ? Grid.SandGrid.Font : Control.DefaultFont); }
            set { mFont = value; RedrawNeeded(false); }
        }

        public Color ForeColor { get; set; }

        public CellForeColorSource ForeColorSource { get; set; }

        /// <summary>
        /// True when cells draw with their own font rather than the row's.
        /// </summary>
        public bool UseCellFont { get; set; }

        public bool AllowEditing { get; set; }

        /// <summary>
        /// The IGridCellEditor control that edits this column's cells; null for the grid's text
        /// box.
        /// </summary>
        public Type EditorType { get; set; }

        public StringAlignment CellHorizontalAlignment { get; set; }

        public StringAlignment CellVerticalAlignment { get; set; }

        public virtual GridCell CreateCell()
        {
            return new GridCell();
        }

        public void RedrawNeeded(bool cells)
        {
            if (Grid != null)
            {
                Grid.SandGrid.Invalidate();
            }
        }

        /// <summary>
        /// The size of the header; the grid's header is as tall as the tallest column needs.
        /// </summary>
        protected internal virtual Size MeasureCore(Graphics graphics, TextFormattingInformation textFormat, bool rtl)
        {
            return new Size(Width, Font.Height + 7);
        }

        protected internal virtual void OnMouseDown(MouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Turns an editor's value into a cell value of the desired type; throws where it does not
        /// convert.
        /// </summary>
        protected internal virtual object ParseValue(GridRow row, object formattedValue, Type desiredType)
        {
            return Convert.ChangeType(formattedValue, desiredType);
        }
    }
}
