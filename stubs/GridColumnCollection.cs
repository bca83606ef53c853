// Stand-in for the commercial grid control, written from what src/ calls.
using System.Collections.ObjectModel;

namespace Divelements.SandGrid
{
    /// <summary>
    /// The columns of a grid, left to right. A column added to a grid gives each row a cell.
    /// </summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly SandGridBase mSandGrid;

        internal GridColumnCollection(SandGridBase sandGrid)
        {
            mSandGrid = sandGrid;
        }

        protected override void InsertItem(int index, GridColumn column)
        {
            column.Grid = mSandGrid.Grid;
            base.InsertItem(index, column);
            mSandGrid.RowsOrColumnsChanged();
        }
    }
}
