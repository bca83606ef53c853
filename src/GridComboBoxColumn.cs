using System.Windows.Forms;

using Divelements.SandGrid;
using Divelements.SandGrid.Specialized;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    /// <summary>
    /// ComboBox column including spanning columns.
    /// </summary>
    public class GridComboBoxColumn : GridExtendedColumn
    {
        #region cell factory
        /// <summary>
        /// Initializes a new instance of the GridComboBoxColumn with no text
        /// and default width.
        /// </summary>
        public GridComboBoxColumn() : base()
        {
           
        }

        /// <summary>
        /// Initializes a new instance of the GridComboBoxColumn with the specified text
        /// and default width.
        /// </summary>
        /// <param name="text">Text used for the cell.</param>
        public GridComboBoxColumn(string text) : base(text)
        {
           
        }

        /// <summary>
        /// Initializes a new instance of the GridComboBoxColumn with the specified text
        /// and width.
        /// </summary>
        /// <param name="text">Text used for the cell.</param>
        /// <param name="width">The width of cells from this column in pixels.</param>
        public GridComboBoxColumn(string text, int width) : base (text, width)
        {
            
        }

        /// <summary>
        /// Creates cell for use in this column.
        /// </summary>
        public override GridCell CreateCell()
        {
            // Every cell in this column is a GridComboBoxCell; combo behaviour comes from that
            // cell type, not from the column.
            return new GridComboBoxCell();
        }
        #endregion
    }
}
