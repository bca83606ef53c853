// Stand-in for the commercial grid control, written from what src/ calls.
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandGrid.Rendering
{
    /// <summary>
    /// The grid's plain renderer: a flat header face with a border and the column's caption.
    /// </summary>
    public class WindowsXPRenderer : ISandGridRenderer
    {
        public virtual void DrawColumnHeader(Graphics graphics, GridColumn column, Rectangle bounds, TextFormattingInformation textFormat, DrawItemState state)
        {
            graphics.FillRectangle(SystemBrushes.Control, bounds);
            graphics.DrawLine(SystemPens.ControlDark, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            graphics.DrawLine(SystemPens.ControlDark, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            TextRenderer.DrawText(graphics, column.HeaderText, column.Font, Rectangle.Inflate(bounds, -3, 0), column.ForeColor,
                textFormat.TextFormatFlags | TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.PreserveGraphicsClipping);
        }

        public virtual void DrawSelectionRectangle(Graphics graphics, Rectangle bounds, bool selected, bool active, bool focusRectangle)
        {
            if (selected)
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(active ? 128 : 64, SystemColors.Highlight)))
                {
                    graphics.FillRectangle(brush, bounds);
                }
            }
            if (focusRectangle)
            {
                ControlPaint.DrawFocusRectangle(graphics, bounds);
            }
        }
    }
}
