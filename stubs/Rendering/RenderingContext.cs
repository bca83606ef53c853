// Stand-in for the commercial grid control, written from what src/ calls.
using System.Drawing;

namespace Divelements.SandGrid.Rendering
{
    /// <summary>
    /// What a cell needs to paint itself: the Graphics (shifted by the scroll offset, so cells
    /// paint at their grid coordinates), the grid's renderer and the focused cell.
    /// </summary>
    public class RenderingContext
    {
        public RenderingContext(Graphics graphics, ISandGridRenderer renderer, GridCell cellWithFocus, bool focusRectanglesEnabled)
        {
            Graphics = graphics;
            Renderer = renderer;
            CellWithFocus = cellWithFocus;
            FocusRectanglesEnabled = focusRectanglesEnabled;
        }

        public Graphics Graphics { get; }

        public ISandGridRenderer Renderer { get; }

        public GridCell CellWithFocus { get; }

        public bool FocusRectanglesEnabled { get; }
    }
}
