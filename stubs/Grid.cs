// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid
{
    /// <summary>
    /// The grid that columns, rows and cells belong to; SandGrid is the control that shows it.
    /// </summary>
    public class Grid
    {
        internal Grid(SandGridBase sandGrid)
        {
            SandGrid = sandGrid;
        }

        public SandGridBase SandGrid { get; }
    }
}
