using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Divelements.SandGrid;
using Divelements.SandGrid.Specialized;
using Divelements.SandGrid.Rendering;


namespace Vector.CANalyzer.ExtendedSandGrid
{
    /// <summary>
    /// ExtendedConditionalImageColumn supporting spanning columns
    /// </summary>
    public class GridExtendedConditionalImageColumn : GridConditionalImageColumn, IExtendedGridColumn
    {
        #region members

        // Events
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;

        private GridExtendedColumnCore mColumnCore;
        private int _SpanningWidth = 1;

        #endregion members

        #region properties

        /// <summary>
        /// If greater than 1, determines the width of the column, in terms of the number of
        /// columns it spans. Determines the range within which cell editors can be used.
        /// </summary>
        [Description("If greater than 1, determines the width of the column, in terms of the number of columns it spans. Determines the range within which cell editors can be used.")]
        [DefaultValue(1)]
        [Category("Column")]
        public int SpanningWidth
        {
            get
            {
                return _SpanningWidth;
            }
            set
            {
                _SpanningWidth = value;
            }
        }

        #endregion properties

        #region methods

        public void RedrawColumn()
        {
            RedrawNeeded(true);
        }

        #endregion methods

        /// <summary>
        /// Initializes a new instance of the ExtendedColumn class.
        /// </summary>
        public GridExtendedConditionalImageColumn() : base()
        {
            mColumnCore = new GridExtendedColumnCore(this);
            // This column is display-only, so editing is switched off in both constructors.
            AllowEditing = false;
        }

        /// <summary>
        /// Initializes a new instance of the ExtendedColumn class with the specified text and width.
        /// </summary>
        /// <param name="text">Text that the GridColumn should have</param>
        /// <param name="width">Width that the GridColumn should have</param>
        public GridExtendedConditionalImageColumn(string text, int width)
        {
            mColumnCore = new GridExtendedColumnCore(this);
            
            AllowEditing = false;
            HeaderText = text;
            Width = width;
        }

        protected override Size MeasureCore(
            Graphics graphics,
            TextFormattingInformation textFormat,
            bool rtl)
        {
            // The base measurement is passed to the core, which adjusts it for the column's span.
            return mColumnCore.MeasureCore(graphics, textFormat, rtl,
                base.MeasureCore(graphics, textFormat, rtl));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The base handler runs first, and only then is MouseDown raised to this column's
            // listeners.
            mColumnCore.OnMouseDown(e, MouseDown);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mColumnCore.OnMouseUp(e, MouseUp);
        }

        /// <summary>
        /// Creates cell specific for the grid extension by this column.
        /// </summary>
        public override GridCell CreateCell()
        {
            // Cells of this column are created as a plain GridExtendedCell.
            return new GridExtendedCell();
        }
    }
}
