/*
 * Declares the Win32 imports used elsewhere: SetWindowPos from user32, and SHGetFileInfo from
 * Shell32 with the SHFILEINFO structure it fills.
 */
using System.Runtime.InteropServices;

namespace SOLRATIA.dakota.Helper
{
    /// <summary>
    /// Interne Signaturen und Strukturen fuer die genutzten Win32-P/Invokes.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll", SetLastError = false)]
        internal static extern bool SetWindowPos(nint hWnd, nint hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

        [DllImport("Shell32", CharSet = CharSet.Unicode)]
        internal static extern int SHGetFileInfo(string pszPath, uint dwFileAttributes, out SHFILEINFO psfi, uint cbFileInfo, uint flags);

        /// <summary>
        /// The sequential Unicode layout must match the native structure field by field, because
        /// the caller passes its marshalled size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SHFILEINFO
        {
            readonly nint hIcon;
            readonly int iIcon;
            readonly uint dwAttributes;

            /// <summary>
            /// An inline buffer of 260 characters; only the display name is readable from outside.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public readonly string szDisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            readonly string szTypeName;
        }
    }
}
