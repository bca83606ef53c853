using System;
using System.Windows.Forms;
using Divelements.SandGrid;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    /// <summary>
    /// Implementation of the IGridCellEditor interface as single-line TextBox.
    /// </summary>
    /// <remarks>
    /// Implement IGridCellEditor interface to use different editors for GridCell editing.
    /// </remarks>
    internal class GridAutoCompleteTextBoxEditor : TextBox, IGridCellEditor
    {
        private SandGridBase mSandGrid;
        private GridRow mGridRow;
        private GridColumn mGridColumn;

        #region Editor Interface implementation

        // Property Implementations
        Type IGridCellEditor.DesiredType
        {
            get { return typeof(string); }
        }

        object IGridCellEditor.EditorValue
        {
            get { return this.Text; }
            // A null value throws here, because ToString is called without a null test.
            set { this.Text = value.ToString(); }
        }

        int IGridCellEditor.FixedHeight
        {
            get
            {
                if (mGridRow != null)
                {
                    // The editor height follows the first cell's content height less one pixel, so
                    // the borderless text box fits inside the cell.
                    return mGridRow.Cells[0].ContentBounds.Height - 1;
                }
                else
                {
                    // The fallback height applies before InitializeContext has supplied a row.
                    return 18;
                }
            }
        }

        BorderStyle IGridCellEditor.HostBorderStyle
        {
            get { return BorderStyle.None; }
        }

        /// <summary>
        /// Initializes editor - called prior to putting the editor to edit mode.
        /// </summary>
        /// <param name="grid">the SandGrid instance</param>
        /// <param name="row">the row being edited</param>
        /// <param name="column">the column of the cell being edited</param>
        void IGridCellEditor.InitializeContext(SandGridBase grid, GridRow row, GridColumn column)
        {
            mSandGrid = grid;
            mGridRow = row;
            mGridColumn = column;
        }

        void IGridCellEditor.StartEdit(bool selectAll)
        {
            // When selectAll is false, the caret and selection are left as the text box already
            // had them.
            if(selectAll)
                this.SelectAll();
        }

        #endregion

        public GridAutoCompleteTextBoxEditor()
            : base()
        {
            mGridRow = null;
            mGridColumn = null;
            mSandGrid = null;
            
            // AutoSize is off so the grid can set the height from FixedHeight rather than from the
            // font.
            this.AutoSize = false;
            this.WordWrap = false;
            this.Multiline = false;
            this.TextAlign = HorizontalAlignment.Left;
            // Register Events
            this.TextChanged += new EventHandler(GridAutoCompleteTextBoxEditor_TextChanged);
        }

        void GridAutoCompleteTextBoxEditor_TextChanged(object sender, EventArgs e)
        {
            // The grid is marked dirty only while its editor is active, so setting Text through
            // EditorValue before editing starts does not count as a user change.
            SandGrid sg = mSandGrid as SandGrid;
            if ((sg != null) && (sg.EditorActive))
                sg.EditorDirty = true;
        }
    }
}
