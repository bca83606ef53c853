// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid
{
    public delegate void GridBeforeEditEventHandler(object sender, GridBeforeEditEventArgs e);
}
