using System.Runtime.InteropServices;

namespace SOLRATIA.dakota.Helper
{
    /// <summary>
    /// Hilfsmethoden fuer den Zugriff auf native Win32-Shell-Funktionen.
    /// </summary>
    public static class Win32
    {
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;
        private const uint SHGFI_DISPLAYNAME = 0x000000200;

        /// <summary>
        /// Liefert den Anzeigenamen einer Datei laut Windows-Shell.
        /// </summary>
        public static string GetDisplayName(string path)
        {
            NativeMethods.SHFILEINFO shfi = new();
            // cbFileInfo must be the marshalled struct size so the shell writes no more than the
            // struct holds. SHGetFileInfo returns zero on failure.
            var ptr = NativeMethods.SHGetFileInfo(path, FILE_ATTRIBUTE_NORMAL, out shfi, (uint)Marshal.SizeOf(typeof(NativeMethods.SHFILEINFO)), SHGFI_DISPLAYNAME);
            if (ptr == 0)
            {
                // Failure yields an empty name rather than an exception.
                return string.Empty;
            }

            return shfi.szDisplayName;
        }
    }
}
