// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    public class GridBooleanCell : GridTypedCell<bool>
    {
        public GridBooleanCell()
            : this(false)
        {
        }

        public GridBooleanCell(bool value)
            : base(value)
        {
        }
    }
}
