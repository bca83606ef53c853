// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    /// <summary>
    /// A column of integer cells.
    /// </summary>
    public class GridIntegerColumn : GridColumn
    {
        public GridIntegerColumn()
        {
        }

        public GridIntegerColumn(string text, int width)
            : base(text, width)
        {
        }

        public override GridCell CreateCell()
        {
            return new GridIntegerCell();
        }
    }
}
