using System.Windows.Forms;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    /// <summary>
    /// Interface which exposes what extended grids need to know about a column.
    /// </summary>
    public interface IExtendedGridColumn
    {
        /// <summary>
        /// Width the grid uses when a cell in this column spans into neighbouring columns.
        /// </summary>
        int SpanningWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Position of the column in the grid; GridColumn supplies it.
        /// </summary>
        int Index
        {
            get;
        }

        void RedrawColumn();

        /// <summary>
        /// Mouse presses on the column, so the grid can react.
        /// </summary>
        event MouseEventHandler MouseDown;
        event MouseEventHandler MouseUp;
    }
}
