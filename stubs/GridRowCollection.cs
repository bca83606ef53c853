// Stand-in for the commercial grid control, written from what src/ calls.
using System.Collections.ObjectModel;

namespace Divelements.SandGrid
{
    /// <summary>
    /// The rows of a grid, top to bottom.
    /// </summary>
    public class GridRowCollection : Collection<GridRow>
    {
        private readonly SandGridBase mSandGrid;

        internal GridRowCollection(SandGridBase sandGrid)
        {
            mSandGrid = sandGrid;
        }

        protected override void InsertItem(int index, GridRow row)
        {
            row.Grid = mSandGrid.Grid;
            base.InsertItem(index, row);
            mSandGrid.RowsOrColumnsChanged();
        }
    }
}
