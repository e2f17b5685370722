/*
 * Holds one telecommunication number as a serializable, unvalidated string.
 */
using System;

namespace SOLRATIA.dakota.Kommunikation
{
    [Serializable()]
    public class TeleKommNr
    {
        public string Nummer { get; set; }
    }
}
