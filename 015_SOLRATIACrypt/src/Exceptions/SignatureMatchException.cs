/*
 * Reports a signature made by someone other than the expected sender. The actual signer
 * identifiers are kept in SignerIdentifiers, so callers can read them without parsing the message.
 */
using System.Collections.Generic;

namespace SOLRATIA.Crypt.Exceptions
{
    public class SignatureMatchException : CryptException
    {
        public List<string> SignerIdentifiers { get; }

        public SignatureMatchException(string expectedIdentifier, List<string> actualIdentifiers) : base($"Die Signatur stammt nicht vom erwarteten Absender {expectedIdentifier} sondern von {string.Join(",", actualIdentifiers)}")
        {
            SignerIdentifiers = actualIdentifiers;
        }
    }
}
