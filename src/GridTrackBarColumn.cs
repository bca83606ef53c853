/*
 * Integer column whose cells are GridTrackBarCell objects; every constructor turns on AllowEditing
 * through InitColumn, so the column allows editing from construction onward.
 */
namespace Vector.CANalyzer.ExtendedSandGrid
{
    public class GridTrackBarColumn : GridExtendedIntegerColumn
    {
        #region constructors
        public GridTrackBarColumn()
            : base()
        {
            this.InitColumn();
        }

        public GridTrackBarColumn(string text, int width)
            : base(text, width)
        {
            this.InitColumn();
        }
        #endregion

        #region methods
        private void InitColumn()
        {
            base.AllowEditing = true;
        }
        #endregion


        public override Divelements.SandGrid.GridCell CreateCell()
        {
            return new GridTrackBarCell();
        }
    }
}
