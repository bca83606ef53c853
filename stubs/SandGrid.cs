// Stand-in for the commercial grid control, written from what src/ calls.
namespace Divelements.SandGrid
{
    /// <summary>
    /// The grid control that programs put on a form.
    /// </summary>
    public class SandGrid : SandGridBase
    {
    }
}
