// Stand-in for the commercial grid control, written from what src/ calls.
using System;
using System.Windows.Forms;

namespace Divelements.SandGrid
{
    /// <summary>
    /// A control that edits one cell. The grid creates it from the column's EditorType, calls
    /// InitializeContext, raises BeforeEdit, sets EditorValue, hosts it over the cell and calls
    /// StartEdit.
    /// </summary>
    public interface IGridCellEditor
    {
        Type DesiredType { get; }

        object EditorValue { get; set; }

        /// <summary>
        /// Height of the editor inside its host, or 0 to fill the cell.
        /// </summary>
        int FixedHeight { get; }

        BorderStyle HostBorderStyle { get; }

        void InitializeContext(SandGridBase grid, GridRow row, GridColumn column);

        void StartEdit(bool selectAll);
    }
}
