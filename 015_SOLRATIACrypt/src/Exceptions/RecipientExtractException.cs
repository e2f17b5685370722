using System.Collections.Generic;

namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Für keinen der Empfänger war ein passender Schlüssel vorhanden.
    /// </summary>
    public class RecipientExtractException : CryptException
    {
        /// <summary>
        /// A null list means no recipient could be read at all. An empty list still takes the
        /// second message, with no serials shown.
        /// </summary>
        public RecipientExtractException(List<string> serials) : base((serials == null) ? "Ungültige Daten - der Empfänger konnte nicht erkannt werden." : $"Ungültige Daten - für keinen der Empfänger (Serials: {string.Join(",", serials)}) war der private Schlüssel vorhanden.")
        {
        }
    }
}
