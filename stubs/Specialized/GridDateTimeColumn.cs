// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    /// <summary>
    /// A column of date cells.
    /// </summary>
    public class GridDateTimeColumn : GridColumn
    {
        public GridDateTimeColumn()
        {
        }

        public GridDateTimeColumn(string text, int width)
            : base(text, width)
        {
        }

        public override GridCell CreateCell()
        {
            return new GridDateTimeCell();
        }
    }
}
