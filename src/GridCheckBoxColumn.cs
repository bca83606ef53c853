using System.Windows.Forms;

using Divelements.SandGrid;
using Divelements.SandGrid.Specialized;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    /// <summary>
    /// The GridCheckBoxColumn
    /// </summary>
    public class GridCheckBoxColumn : GridExtendedBooleanColumn
    {
        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public GridCheckBoxColumn()
            : base()
        {
            // Both constructors route through InitColumn, so the column starts out editable.
            this.InitColumn();
        }

        /// <summary>
        /// Creates a new GridCheckBoxColumn with the specified header text and width
        /// </summary>
        /// <param name="text">The text to place in the column header</param>
        /// <param name="width">The width of the column</param>
        public GridCheckBoxColumn(string text, int width)
            : base(text, width)
        {
            this.InitColumn();
        }

		/// <summary>
		/// Set the checkbox column to allow editing by default
		/// </summary>
		private void InitColumn()
		{
			this.AllowEditing = true;
		}
		#endregion

		/// <summary>
		/// Creates a new instance of a GridCheckBoxCell datatype
		/// </summary>
		/// <returns>GridCheckBoxCell</returns>
		public override GridCell CreateCell()
        {
            // Each cell in this column is a GridCheckBoxCell.
            return new GridCheckBoxCell();
        }
    }
}
