// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    /// <summary>
    /// A column whose cells show their Image.
    /// </summary>
    public class GridImageColumn : GridColumn
    {
        public GridImageColumn()
        {
        }

        public GridImageColumn(string text, int width)
            : base(text, width)
        {
        }
    }
}
