/*
 * Declares P/Invoke signatures and sequential-layout structs for the Windows CE print dialog and
 * for GDI text output; the class keeps no state. GDI printing follows the usual order. PrintDlg
 * fills in a printer device context, and CreateFontIndirect and SelectObject put a font on it.
 * Text is drawn between StartDoc/StartPage and EndPage/EndDoc. Finally the font goes back through
 * DeleteObject and the context through DeleteDC.
 */
using System;
using System.Runtime.InteropServices;
namespace CEPrinter
{
    /// <summary>
    /// The Windows CE print dialog and GDI printing calls (commdlg.dll, coredll.dll).
    /// </summary>
    public class PrintAPI
    {
        /// <summary>
        /// The field order left, top, right, bottom matches the native RECT, and sequential layout
        /// keeps that order when the struct is marshaled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// rcMargin is in thousandths of an inch.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PRINTDLG
        {
            /// <summary>
            /// The native dialog reads this as the structure size, so set it to
            /// Marshal.SizeOf(typeof(PRINTDLG)) before calling PrintDlg.
            /// </summary>
            public uint cbStruct;
            public IntPtr hwndOwner;
            /// <summary>
            /// When PrintDlg succeeds it returns the printer device context here; release it with
            /// DeleteDC once printing ends.
            /// </summary>
            public IntPtr hdc;
            public uint dwFlags;
            public RECT rcMinMargin;
            public RECT rcMargin;
            public IntPtr hinst;
            public IntPtr lCustData;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LOGFONT
        {
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            /// <summary>
            /// Takes GDI weights such as the 400 or 700 that TextFont.ReturnWeight gives.
            /// </summary>
            public int lfWeight;
            public byte lfItalic;
            public byte lfUnderline;
            public byte lfStrikeOut;
            public byte lfCharSet;
            public byte lfOutPrecision;
            public byte lfClipPrecision;
            public byte lfQuality;
            public byte lfPitchAndFamily;
            /// <summary>
            /// ByValTStr with SizeConst 32 marshals the face name inline as 32 UTF-16 characters,
            /// matching the native face-name field; longer names are truncated.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DOCINFOW
        {
            /// <summary>
            /// Set this to the marshaled size of DOCINFOW before calling StartDoc.
            /// </summary>
            public int cbSize;
            public string lpszDocName;
            public string lpszOutput;
            public string lpszDatatype;
            public uint fwType;
        }

        [DllImport("commdlg.dll")]
        public static extern bool PrintDlg(ref PRINTDLG lppd);

        /// <summary>
        /// Gives the reason PrintDlg returned false; zero means the user cancelled or closed the
        /// dialog rather than an error.
        /// </summary>
        [DllImport("commdlg.dll")]
        public static extern uint CommDlgExtendedError();

        [DllImport("coredll.dll")]
        public static extern uint GetLastError();

        [DllImport("coredll.dll")]
        public static extern IntPtr CreateFontIndirect(ref LOGFONT lplf);

        [DllImport("coredll.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        /// <summary>
        /// A positive return is the print job id; zero or less means the document was not started.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int StartDoc(IntPtr hdc, ref DOCINFOW lpdi);

        [DllImport("coredll.dll")]
        public static extern int StartPage(IntPtr hdc);

        [DllImport("coredll.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// cbCount counts characters of lpString, not bytes; passing 0 for lpDx gives the font's
        /// default character spacing.
        /// </summary>
        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        public static extern bool ExtTextOut(IntPtr hdc, int X, int Y, uint fuOptions, ref RECT lprc, string lpString, uint cbCount, int lpDx);

        [DllImport("coredll.dll")]
        public static extern int EndPage(IntPtr hdc);

        [DllImport("coredll.dll")]
        public static extern int EndDoc(IntPtr hdc);

        [DllImport("coredll.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("coredll.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
