// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    /// <summary>
    /// A column whose cells show a value that the program looks up elsewhere.
    /// </summary>
    public class GridForeignKeyColumn : GridColumn
    {
        public GridForeignKeyColumn()
        {
        }

        public GridForeignKeyColumn(string text, int width)
            : base(text, width)
        {
        }
    }
}
