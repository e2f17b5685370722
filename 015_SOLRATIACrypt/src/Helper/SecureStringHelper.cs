using System;
using System.Runtime.InteropServices;
using System.Security;

namespace SOLRATIA.Crypt.Helper
{
    /// <summary>
    /// Converts to a managed string, which cannot be wiped afterwards, so the secret stays in
    /// managed memory.
    /// </summary>
    internal static class SecureStringHelper
    {
        internal static string GetString(SecureString secString)
        {
            //Allocates a global memory buffer and then copies the contents of the System.Security.SecureString to it. 
            //The memory buffer allocated by this method (by calling the LocalAlloc() method in the Win32 API with the LMEM_FIXED flag set) must be freed by calling Marshal.ZeroFreeGlobalAllocUnicode.
            //It returns an IntPtr structure that represents memory in the unmanaged heap.

            var valuePtr = IntPtr.Zero;
            try
            {
                // The finally block runs even if allocation throws. In that case valuePtr is still
                // zero when it is freed.
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(secString);

                return Marshal.PtrToStringUni(valuePtr); //This is used to convert an IntPtr to a String
            }
            finally
            {
                //This method frees all the resources in the buffer.
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }
    }
}
