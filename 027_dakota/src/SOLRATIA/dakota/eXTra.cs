/*
 * Plain data holders for eXTra communication settings: Url describes one endpoint,
 * VerfahrensEinstellung one procedure setting with a comparer for sorting, and eXTraKommunikation
 * groups three Url endpoints for a server.
 */
using System;

namespace SOLRATIA.dakota
{
    public class Url
    {
        public string URI { get; set; }
        public int Port { get; set; }
        public bool HandShake { get; set; }
        public bool SSL { get; set; }
        public string IdVerschluesselung { get; set; }
        public bool RequestVerschluesseln { get; set; }
    }

    public class VerfahrensEinstellung
    {
        public string VerfahrensKuerzel { get; set; }
        public string Id { get; set; }
        public Konstanten.eXTra.eXTraServerTyp eXTraServer { get; set; }
        public bool Senden { get; set; }
        public bool Statusabfrage { get; set; }
        public bool Quittung { get; set; }

        /// <summary>
        /// Orders null before any instance, then by VerfahrensKuerzel and, when those match, by Id,
        /// both ordinal and case-insensitive.
        /// </summary>
        internal class VerfahrensComparer : System.Collections.Generic.IComparer<VerfahrensEinstellung>
        {
            public int Compare(VerfahrensEinstellung a, VerfahrensEinstellung b)
            {
                if (a == null && b == null)
                {
                    return 0;
                }

                if (a == null)
                {
                    return -1;
                }

                if (b == null)
                {
                    return 1;
                }
                if (String.Compare(a.VerfahrensKuerzel, b.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Ids compare as text, not numbers: for equal abbreviations, Id "10" sorts
                    // before "2" because '1' precedes '2'.
                    return String.Compare(a.Id, b.Id, StringComparison.OrdinalIgnoreCase);
                }
                return String.Compare(a.VerfahrensKuerzel, b.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    public class eXTraKommunikation
    {
        public Konstanten.eXTra.eXTraServerTyp eXTraServer { get; set; }
        public string Id { get; set; }

        public Url Meldung { get; private set; }
        public Url Statusabfrage { get; private set; }
        public Url Quittung { get; private set; }

        /// <summary>
        /// All three endpoints are created here and their setters are private, so callers fill in
        /// the existing Url objects rather than replacing them.
        /// </summary>
        public eXTraKommunikation()
        {
            Meldung = new Url();
            Statusabfrage = new Url();
            Quittung = new Url();
        }
    }
}
