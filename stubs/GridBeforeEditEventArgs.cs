// Stand-in for the commercial grid control, written from what src/ calls.
using System.ComponentModel;

namespace Divelements.SandGrid
{
    /// <summary>
    /// Raised before an editor is shown over a cell; Cancel drops the edit.
    /// </summary>
    public class GridBeforeEditEventArgs : CancelEventArgs
    {
        public GridBeforeEditEventArgs(GridRow row, GridColumn column, IGridCellEditor editor)
        {
            Row = row;
            Column = column;
            Editor = editor;
        }

        public GridRow Row { get; }

        public GridColumn Column { get; }

        public IGridCellEditor Editor { get; }
    }
}
