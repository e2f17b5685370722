using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Unterstrukturen eines Bausteines ohne ein eigenes Kennung; hier: UVDSLNGTST
    /// Baustein UVDSLNGTST: Gefahrtarifstellendaten für Stellen, die nicht dem BBN-Paar zugeordnet sind.
    /// Diese Gefahrtarifstellendaten werden nur im Zweig 07 oder 57 ausgewertet. 
    /// Im Zweig 57 werden nur Daten ausgewertet, bei denen durch die Kombination mit dem Baustein UVDSLNSV5.1 klar ist, 
    /// dass hinter dieser BBN-Stelle stundungsfähige Beiträge stehen. 
    /// Wird dieser Baustein im Zweig 57 übermittelt und für diesen Berechnungszeitraum sind keine stundungsfähigen Beiträge 
    /// zu beauskunften, so gibt die Freigabekomponente eine Fehlermeldung aus.
    /// </summary>
    public class UVDSLNGTST : BausteinGemeinsam
    {
        /// <summary>
        /// Fills one entry of a repeated block that has no identifier of its own, so unlike the
        /// other segments it neither checks a buffer length nor registers a "KE" field. The caller
        /// passes the start offset and a zero-based index.
        /// </summary>
        public UVDSLNGTST(string zeile, int offset, int index)
        {
            OffSet = offset;
            // Index 0 gives MaxAnzahl 1 and index 4 gives 5, so MaxAnzahl counts the entries up to
            // and including this one.
            MaxAnzahl = index + 1;
            Anzahl = 1;
            Zeile = zeile;
            Laenge = 59;

            // Field positions are 1-based and inclusive and are counted from OffSet, so each
            // position range must match its stated width. For example, 24..38 is 15 characters.
            CFeld cFeld = new CFeld(Zeile, OffSet);
            cFeld.Add(new CFeld.Feld(1, 15, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "BBNRGTnn",
                SetBnrGtSt, BausteinGemeinsam.BauSteinTyp.Ohne));

            cFeld.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "GTSTnn",
                SetGefahrtarifStelle, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Declared numeric, but kept as the raw text of the field, so leading zeros and
            // padding survive. The caller parses the value.
            cFeld.Add(new CFeld.Feld(24, 38, 15, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "UVEGSUMMnn",
                SetSummeEntgelteGtSt, BausteinGemeinsam.BauSteinTyp.Ohne));

            cFeld.Add(new CFeld.Feld(39, 53, 15, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                "ARBSTDSUMMnn",
                SetSummeArbStdGtSt, BausteinGemeinsam.BauSteinTyp.Ohne));

            // The last field ends at 59, which equals Laenge. The segments with an identifier
            // check this match; here it is not checked.
            cFeld.Add(new CFeld.Feld(54, 59, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "ANZVERSGTSTnn",
                SetAnzahlVersicherteGtSt, BausteinGemeinsam.BauSteinTyp.Ohne));

            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                feld.Setter(feld.Name, index);
            }
        }

        /// <summary>
        /// Die BBN-Referenznummer eine der BBN-Knoten, bei denen auch die Ebene 30 oder 60 verlangt wird.
        /// </summary>
        private void SetBnrGtSt(string name, int index)
        {
            // Every setter reads through CFeldHelper, so it throws or misbehaves if CFeldHelper is
            // still unset when it is called.
            BnrGtSt = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string BnrGtSt { get; private set; }

        /// <summary>
        /// Gefahrtarifstelle oder Sicherheitsgruppe für bergmännische UV
        /// </summary>
        private void SetGefahrtarifStelle(string name, int index)
        {
            GefahrtarifStelle = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string GefahrtarifStelle { get; private set; }

        /// <summary>
        /// Es muss eine der BBN-Referenznummern der Ebene 60 auftreten.
        /// Der Summenwert der Entgelte je für BBN eingehender Gefahrtarifstelle muss ungleich Null sein.
        /// In T3-Meldungen müssen hier real vorhandene Entgelte angegeben werden. 
        /// Bei Nullmeldungen muss der Wert Null angegeben sein. 
        /// Liegen trotz Beschäftigung keine Entgelte vor, muss in T3-Meldungen die tatsächliche Anzahl geleisteter Arbeitsstunden angegeben werden. 
        /// In Nullmeldungen muss der Wert Null angegeben werden.
        /// </summary>
        private void SetSummeEntgelteGtSt(string name, int index)
        {
            SummeEntgelteGtSt = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string SummeEntgelteGtSt { get; private set; }

        /// <summary>
        /// Es muss ein Element "UVEGSUMMnn" auftreten. Wert 0-999.999.999.999 (ohne Vorzeichen).
        /// In T3-Meldungen müssen hier real vorhandene Zeiten angegeben werden. 
        /// Bei Nullmeldungen muss der Wert Null angegeben werden.
        /// </summary>
        private void SetSummeArbStdGtSt(string name, int index)
        {
            SummeArbStdGtSt = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string SummeArbStdGtSt { get; private set; }

        /// <summary>
        /// Anzahl der versicherten Personen
        /// </summary>
        private void SetAnzahlVersicherteGtSt(string name, int index)
        {
            AnzahlVersicherteGtSt = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string AnzahlVersicherteGtSt { get; private set; }
    }
}
