// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    /// <summary>
    /// A column of double cells.
    /// </summary>
    public class GridDoubleColumn : GridColumn
    {
        public GridDoubleColumn()
        {
        }

        public GridDoubleColumn(string text, int width)
            : base(text, width)
        {
        }

        public override GridCell CreateCell()
        {
            return new GridDoubleCell();
        }
    }
}
