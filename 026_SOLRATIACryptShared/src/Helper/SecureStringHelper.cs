/*
 * Copies each character of a plain string into a new SecureString, which is returned still
 * writable.
 */
using System.Security;

namespace SOLRATIA.Crypt.Shared.Helper
{
    public class SecureStringHelper
    {
        public static SecureString GetSecureString(string input)
        {
            SecureString secureString = new SecureString();
            
            // Null input throws here; an empty string yields an empty SecureString.
            foreach (char ch in input.ToCharArray())
            {
                secureString.AppendChar(ch);
            }
            return secureString;
        }
    }
}
