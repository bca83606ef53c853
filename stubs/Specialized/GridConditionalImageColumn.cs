// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid.Specialized
{
    /// <summary>
    /// A column whose cells show an image chosen by the program.
    /// </summary>
    public class GridConditionalImageColumn : GridColumn
    {
    }
}
