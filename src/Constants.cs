/*
 * Win32 window message and dialog-code values, kept as named integers for message handling such as
 * answering WM_GETDLGCODE or reacting to scroll notifications.
 */
namespace Vector.CANalyzer.ExtendedSandGrid
{
    internal class Constants
    {
        public const int WM_GETDLGCODE = 0x0087;
        public const int DLGC_WANTARROWS = 0x0001;
        public const int DLGC_WANTTAB = 0x0002;
        /// <summary>
        /// DLGC_WANTALLKEYS and DLGC_WANTMESSAGE carry the same value, so a test for either one
        /// also matches the other.
        /// </summary>
        public const int DLGC_WANTALLKEYS = 0x0004;
        public const int DLGC_WANTMESSAGE = 0x0004;
        public const int DLGC_HASSETSEL = 0x0008;
        public const int DLGC_DEFPUSHBUTTON = 0x0010;
        public const int DLGC_UNDEFPUSHBUTTON = 0x0020;
        public const int DLGC_RADIOBUTTON = 0x0040;
        public const int DLGC_WANTCHARS = 0x0080;
        public const int DLGC_STATIC = 0x0100;
        public const int DLGC_BUTTON = 0x2000;

        public const int WM_HSCROLL = 0x0114;
        public const int WM_VSCROLL = 0x0115;
    }
}
