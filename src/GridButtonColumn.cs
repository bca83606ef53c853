using System.Windows.Forms;

using Divelements.SandGrid;
using Divelements.SandGrid.Specialized;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    /// <summary>
    /// The GridButtonColumn
    /// </summary>
    public class GridButtonColumn : GridExtendedColumn
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public GridButtonColumn()
            : base()
        {
            // Every constructor routes through InitColumn, so each button column starts out
            // editable.
            this.InitColumn();
        }

		/// <summary>
		/// Creates a new GridButtonColumn with the specified header text
		/// </summary>
        /// <param name="text">The text to place in the column header</param>
        public GridButtonColumn(string text)
            : base(text)
        {
            this.InitColumn();
        }

        /// <summary>
        /// Creates a new GridButtonColumn with the specified header text and width
        /// </summary>
        /// <param name="text">The text to place in the column header</param>
        /// <param name="width">The width of the column</param>
        public GridButtonColumn(string text, int width)
            : base(text, width)
        {
            this.InitColumn();
        }

		/// <summary>
		/// Set the button column to allow editing by default
		/// </summary>
		private void InitColumn()
		{
			this.AllowEditing = true;
		}



        /// <summary>
        /// Creates a new instance of a GridButtonCell datatype
        /// </summary>
        /// <returns></returns>
		public override GridCell CreateCell()
        {
            // Each cell in this column is a GridButtonCell.
            return new GridButtonCell();
        }
    }
}
