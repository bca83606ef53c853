// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    /// <summary>
    /// A column of decimal cells.
    /// </summary>
    public class GridDecimalColumn : GridColumn
    {
        public GridDecimalColumn()
        {
        }

        public GridDecimalColumn(string text, int width)
            : base(text, width)
        {
        }

        public override GridCell CreateCell()
        {
            return new GridDecimalCell();
        }
    }
}
