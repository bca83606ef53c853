// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    public class GridDecimalCell : GridTypedCell<decimal>
    {
        public GridDecimalCell()
            : this(0m)
        {
        }

        public GridDecimalCell(decimal value)
            : base(value)
        {
        }
    }
}
