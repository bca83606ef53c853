// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    public class GridDoubleCell : GridTypedCell<double>
    {
        public GridDoubleCell()
            : this(0.0)
        {
        }

        public GridDoubleCell(double value)
            : base(value)
        {
        }
    }
}
