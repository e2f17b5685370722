/*
 * Signals a missing secure path and appends the path unchanged to the message.
 */
namespace SOLRATIA.Crypt.Exceptions
{
    public class SecurePathNotExistsException : CryptException
    {
        public SecurePathNotExistsException(string path) : base("The secure path does not exist: " + path)
        {
        }
    }
}
