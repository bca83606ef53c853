// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    public class GridIntegerCell : GridTypedCell<int>
    {
        public GridIntegerCell()
            : this(0)
        {
        }

        public GridIntegerCell(int value)
            : base(value)
        {
        }
    }
}
