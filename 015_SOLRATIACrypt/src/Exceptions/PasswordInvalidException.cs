namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Das angegebene Passwort war ungültig!
    /// </summary>
    public class PasswordInvalidException : CryptException
    {
        /// <summary>
        /// Raised when the given password is rejected.
        /// </summary>
        public PasswordInvalidException() : base("Das angegebene Passwort war ungültig!")
        {
        }
    }
}
