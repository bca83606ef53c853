// Stand-in for the commercial grid control, written from what src/ calls.
using System.Collections.ObjectModel;

namespace Divelements.SandGrid
{
    /// <summary>
    /// The cells of a row, one per column and in column order. A cell put in the place of
    /// another takes over its row and column.
    /// </summary>
    public class GridCellCollection : Collection<GridCell>
    {
        private readonly GridRow mRow;

        internal GridCellCollection(GridRow row)
        {
            mRow = row;
        }

        protected override void InsertItem(int index, GridCell cell)
        {
            cell.ParentRow = mRow;
            cell.ParentColumn = mRow.Grid.SandGrid.Columns[index];
            base.InsertItem(index, cell);
        }

        protected override void SetItem(int index, GridCell cell)
        {
            cell.ParentRow = mRow;
            cell.ParentColumn = this[index].ParentColumn;
            base.SetItem(index, cell);
            cell.RedrawNeeded();
        }
    }
}
