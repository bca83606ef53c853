// Stand-in for the commercial grid control, written from what src/ calls.
using System;
using System.Windows.Forms;

namespace Divelements.SandGrid.Editor
{
    /// <summary>
    /// The grid's editor where a column sets no EditorType: a text box that edits the cell's
    /// value as text.
    /// </summary>
    public class GridTextBoxEditor : TextBox, IGridCellEditor
    {
        private SandGridBase mSandGrid;

        public GridTextBoxEditor()
        {
            BorderStyle = BorderStyle.None;
            AutoSize = false;
            TextChanged += delegate
            {
                if (mSandGrid != null && mSandGrid.EditorActive)
                {
                    mSandGrid.EditorDirty = true;
                }
            };
        }

        public Type DesiredType
        {
            get { return typeof(string); }
        }

        public object EditorValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        public int FixedHeight
        {
            get { return 0; }
        }

        public BorderStyle HostBorderStyle
        {
            get { return BorderStyle.FixedSingle; }
        }

        public void InitializeContext(SandGridBase grid, GridRow row, GridColumn column)
        {
            mSandGrid = grid;
        }

        public void StartEdit(bool selectAll)
        {
            if (selectAll)
            {
                SelectAll();
            }
        }
    }
}
