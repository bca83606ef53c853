// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    /// <summary>
    /// A column of boolean cells.
    /// </summary>
    public class GridBooleanColumn : GridColumn
    {
        public GridBooleanColumn()
        {
        }

        public GridBooleanColumn(string text, int width)
            : base(text, width)
        {
        }

        public override GridCell CreateCell()
        {
            return new GridBooleanCell();
        }
    }
}
