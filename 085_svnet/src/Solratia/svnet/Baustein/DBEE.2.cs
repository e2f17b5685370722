/*
 * Parses one fixed-width DBE-E record into string properties. The constructor builds a CFeld table
 * of nine contiguous fields covering positions 1 to 71 and checks both the buffer length and that
 * the last field ends at Laenge. It then stores the table in CFeldHelper and calls each field's
 * setter delegate in table order. Each private setter reads its field's text back through
 * CFeldHelper into one property, and the loop stops as soon as KennungKorrekt is false after a
 * setter.
 */
using SOLRATIA.svnet.Feld;
using System;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// DBE-E (Entgeltangaben)
    /// </summary>
    public class DBEE : BausteinGemeinsam
    {
        /// <summary>
        /// Each property holds the raw field text returned by GetFieldValueToString and stays null
        /// if the setter loop stops before reaching its field.
        /// </summary>
        public string MeldemonatBeginn { get; private set; }
        public string MeldemonatEnde { get; private set; }
        public string TaetigkeitsSchluessel { get; private set; }
        public string SummeSteuerBruttoLaufend { get; private set; }
        public string SummeSteuerBruttoSonst { get; private set; }
        public string SvBruttoEinmal { get; private set; }
        public string ArtDesSteuerpflichtigenSonstigenBezuges { get; private set; }
        public string SteuerpflichtigerSonstigerBezug { get; private set; }
       
        public DBEE(string zeile, int offset)
        {
            // SteinTyp is set before any validation so that every error message below can name the
            // record type.
            SteinTyp = BauSteinTyp.DBEE;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }

            // Laenge must equal the StelleBis of the last field added below (62 to 71), otherwise
            // the constructor throws.
            Laenge = 71;
            OffSet = offset;
            MaxAnzahl = 99;
            Anzahl = 1;

            Zeile = zeile;

            CFeld cFeldHelper = new CFeld(Zeile, OffSet);

            // The first two arguments are the inclusive start and end positions and the third is
            // the width, so 5 to 12 gives 8.
            cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT BEGINN EU", new CFeld.Feld.SetValue(SetMeldemonatBeginn), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT ENDE EU", new CFeld.Feld.SetValue(SetMeldemonatEnde), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "TAETIGKEITS-SC", new CFeld.Feld.SetValue(SetTaetigkeitsSchluessel), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(30, 39, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME STEUERBRUTTO LFD  EU", new CFeld.Feld.SetValue(SetSummeSteuerBruttoLaufend), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(40, 49, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME STEUERBRUTTO SONST  EU", new CFeld.Feld.SetValue(SetSummeSteuerBruttoSonst), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(50, 51, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ART DES STEUERPFLICHTIGEN SONSTIGEN BEZUGES", new CFeld.Feld.SetValue(SetArtDesSteuerpflichtigenSonstigenBezuges), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(52, 61, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STEUERPFLICHTIGER SONSTIGER BEZUG", new CFeld.Feld.SetValue(SetSteuerpflichtigerSonstigerBezug), BauSteinTyp.Ohne));
            // This field takes the buffer's last ten positions even though its property is
            // declared before the two sonstiger-Bezug properties; setter order follows this list,
            // not the property order.
            cFeldHelper.Add(new CFeld.Feld(62, 71, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO EINMAL", new CFeld.Feld.SetValue(SetSvBruttoEinmal), BauSteinTyp.Ohne));

            // This runs after the table is built, so a shorter buffer throws before any field is
            // read.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            // CFeldHelper must be assigned before the loop because every setter reads through it,
            // not through the local variable.
            CFeldHelper = cFeldHelper;
            foreach (CFeld.Feld field in cFeldHelper.Felder)
            {
                field.Setter(field.Name, 0);
                // The flag is tested after every setter, so if it is false after the first (KE)
                // field, the other eight fields are never read and their properties stay null.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Each setter matches the SetValue delegate shape (name, index) and only copies the
        /// looked-up field text into its property.
        /// </summary>
        private void SetMeldemonatBeginn(string name, int index)
        {
            MeldemonatBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMeldemonatEnde(string name, int index)
        {
            MeldemonatEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTaetigkeitsSchluessel(string name, int index)
        {
            TaetigkeitsSchluessel = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSummeSteuerBruttoLaufend(string name, int index)
        {
            SummeSteuerBruttoLaufend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSummeSteuerBruttoSonst(string name, int index)
        {
            SummeSteuerBruttoSonst = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSvBruttoEinmal(string name, int index)
        {
            SvBruttoEinmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArtDesSteuerpflichtigenSonstigenBezuges(string name, int index)
        {
            ArtDesSteuerpflichtigenSonstigenBezuges = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSteuerpflichtigerSonstigerBezug(string name, int index)
        {
            SteuerpflichtigerSonstigerBezug = CFeldHelper.GetFieldValueToString(name, index);
        }


    }
}
