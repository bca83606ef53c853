using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Divelements.SandGrid;
using Divelements.SandGrid.Specialized;
using Divelements.SandGrid.Rendering;


namespace Vector.CANalyzer.ExtendedSandGrid
{

    /// <summary>
    /// ExtendedBooleanColumn supporting spanning columns
    /// </summary>
    public class GridExtendedBooleanColumn : GridBooleanColumn, IExtendedGridColumn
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
        public GridExtendedBooleanColumn() : base()
        {
            InitColumn();
        }

        /// <summary>
        /// Initializes a new instance of the ExtendedColumn class with the specified text and width.
        /// </summary>
        /// <param name="text">Text that the GridColumn should have</param>
        /// <param name="width">Width that the GridColumn should have</param>
        public GridExtendedBooleanColumn(string text, int width) : base(text, width)
        {
            InitColumn();
        }

        private void InitColumn()
        {
            mColumnCore = new GridExtendedColumnCore(this);
            // Cells of this column start read-only; switch AllowEditing back on after construction
            // if the checkbox should toggle.
            AllowEditing = false;
        }

        protected override Size MeasureCore(
            Graphics graphics,
            TextFormattingInformation textFormat,
            bool rtl)
        {
            // The base size is measured first and handed to the shared core, which adjusts it for
            // the column's span.
            return mColumnCore.MeasureCore(graphics, textFormat, rtl,
                base.MeasureCore(graphics, textFormat, rtl));
        }


        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The base handler runs first, then the core raises this column's own MouseDown event
            // to its listeners.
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
            return new GridExtendedBooleanCell();
        }

        protected override object ParseValue(GridRow row, object formattedValue, Type desiredType)
        {
            try
            {
                // When the base parse succeeds, its result is returned and none of the fallback
                // below runs.
                return base.ParseValue(row, formattedValue, desiredType);
            }
            catch (Exception ex)
            {
                // A parse failure is shown to the user in a message box and is not rethrown, so
                // editing carries on.
                MessageBox.Show(ex.Message);
            }

            // Fallback: try converting the value already held in the cell to the desired type.
            if (row.Cells[Index].GetValue() != null && TypeDescriptor.GetConverter(desiredType).CanConvertFrom(
                    row.Cells[Index].GetValue().GetType()))
            {
                object obj = TypeDescriptor.GetConverter(desiredType).ConvertFrom(row.Cells[Index].GetValue());
                // A converted value is accepted only when it is a desiredType (a nullable type
                // takes its underlying type); anything else falls through.
                if(desiredType.IsInstanceOfType(obj))
                    return obj;
            }
            // When nothing converts, the cell keeps the value it holds.
            return row.Cells[Index].GetValue();
        }
    }
}
