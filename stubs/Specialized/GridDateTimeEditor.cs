// Stand-in for the commercial grid control, written from what src/ calls.
using System;
using System.Windows.Forms;

namespace Divelements.SandGrid.Specialized
{
    /// <summary>
    /// Edits a cell with a date picker. It takes a date or text that converts to one.
    /// </summary>
    public class GridDateTimeEditor : DateTimePicker, IGridCellEditor
    {
        private SandGridBase mSandGrid;

        public GridDateTimeEditor()
        {
            Format = DateTimePickerFormat.Short;
            ValueChanged += delegate
            {
                if (mSandGrid != null && mSandGrid.EditorActive)
                {
                    mSandGrid.EditorDirty = true;
                }
            };
        }

        public Type DesiredType
        {
            get { return typeof(DateTime); }
        }

        public object EditorValue
        {
            get { return Value; }
            set { Value = Convert.ToDateTime(value); }
        }

        public int FixedHeight
        {
            get { return 0; }
        }

        public BorderStyle HostBorderStyle
        {
            get { return BorderStyle.None; }
        }

        public void InitializeContext(SandGridBase grid, GridRow row, GridColumn column)
        {
            mSandGrid = grid;
        }

        public void StartEdit(bool selectAll)
        {
        }
    }
}
