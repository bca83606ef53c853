// Stand-in for the commercial grid control, written from what src/ calls.
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandGrid.Rendering
{
    /// <summary>
    /// Paints the parts of the grid that are not cells.
    /// </summary>
    public interface ISandGridRenderer
    {
        void DrawColumnHeader(Graphics graphics, GridColumn column, Rectangle bounds, TextFormattingInformation textFormat, DrawItemState state);

        /// <summary>
        /// Paints a selected cell (lighter where the grid is not active) and a focus rectangle.
        /// </summary>
        void DrawSelectionRectangle(Graphics graphics, Rectangle bounds, bool selected, bool active, bool focusRectangle);
    }
}
