// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid
{
    /// <summary>
    /// A row of the grid. When it is added to a grid it gets one cell from each column's
    /// CreateCell().
    /// </summary>
    public class GridRow
    {
        public GridRow()
        {
            Cells = new GridCellCollection(this);
            AllowEditing = true;
        }

        public GridCellCollection Cells { get; }

        public bool AllowEditing { get; set; }

        public Grid Grid { get; internal set; }

        public int Index
        {
            get { return Grid == null ? -1 : Grid.SandGrid.Rows.IndexOf(this); }
        }

        /// <summary>
        /// Opens the editor of the cell in this row and the given column, where the column and
        /// the row allow editing.
        /// </summary>
        public void BeginEdit(GridColumn column)
        {
            if (Grid != null && AllowEditing && column.AllowEditing)
            {
                Grid.SandGrid.BeginEdit(this, column);
            }
        }
    }
}
