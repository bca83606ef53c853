// Stand-in for the commercial grid control, written from what src/ calls.
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandGrid.Rendering
{
    /// <summary>
    /// How header text is laid out, as TextRenderer flags and as a StringFormat. The grid hands
    /// one to every header of a paint.
    /// </summary>
    public class TextFormattingInformation
    {
        public TextFormattingInformation()
        {
            TextFormatFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            StringFormat = new StringFormat(StringFormatFlags.NoWrap);
            StringFormat.LineAlignment = StringAlignment.Center;
            StringFormat.Trimming = StringTrimming.EllipsisCharacter;
        }

        public TextFormatFlags TextFormatFlags { get; set; }

        public StringFormat StringFormat { get; }
    }
}
