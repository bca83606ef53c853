/*
 * Grid column whose CreateCell produces GridEditWithSelectionCell objects, so each row gets the
 * ellipsis-button cell; the constructors pass their arguments straight to GridExtendedColumn.
 */
using Divelements.SandGrid;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    public class GridEditWithSelectionColumn : GridExtendedColumn
    {
        #region constructors
        public GridEditWithSelectionColumn()
            : base()
        {
        }

        public GridEditWithSelectionColumn(string text)
            : base(text)
        {
        }

        public GridEditWithSelectionColumn(string text, int width)
            : base(text, width)
        {
        }
        #endregion

        public override GridCell CreateCell()
        {
            return new GridEditWithSelectionCell();
        }
    }
}
