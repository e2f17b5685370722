/*
 * Reports an identifier whose length or prefix is not accepted. The null-conditional Length lets
 * the message be built even when the identifier is null.
 */
namespace SOLRATIA.Crypt.Exceptions
{
    public class IdentifierTypeUnkownException : CryptException
    {
        public IdentifierTypeUnkownException(string identifier) : base($"Die Länge ({identifier?.Length}) des Identifikators ist ungültig. Unterstützt werden nur Betriebsnummern (8 Stellen) und Institutionskennzeichen (9 Stellen). Identifikator war {identifier}")
        {
        }
    }
}
