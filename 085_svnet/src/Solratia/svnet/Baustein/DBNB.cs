/*
 * Reads a 28-character fixed-width line into a four-character KE entry followed by six hour
 * values, ArbeitsStunden1 to ArbeitsStunden6. The constructor registers one entry per field on a
 * CFeld, each with a private setter. It then checks the line length and where the layout ends,
 * stores the CFeld in CFeldHelper, and calls the setters in layout order. Each setter reads its
 * field back through CFeldHelper.GetFieldValueToString, so the values stay strings.
 */
using Solratia.svnet.Feld;
using System;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBNB - Nachweis der zu verbeitragenden Entgeltmeldungen: Nutzdatensatz für beitragsrechtliche Besonderheiten
    /// </summary>
    public class DBNB : BausteinGemeinsam
    {
        #region Constructors

        /// <summary>
        /// Throws ArgumentException when zeile is null or empty, when it is shorter than 28
        /// characters, or when the last entry does not end at Laenge. A longer line passes the
        /// length check.
        /// </summary>
        public DBNB(string zeile, int offset)
        {
            // This is set before the empty check because the error message names the block through
            // GetSteinTyp(SteinTyp).
            SteinTyp = BauSteinTyp.DBNB;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            Laenge = 28;
            //
            OffSet = offset;
            MaxAnzahl = 1;  // DBNB darf maximal 1-mal vorkommen!
            Anzahl = 1;
            //
            Zeile = zeile;

            CFeld feld = new CFeld(Zeile, OffSet);
            // In each entry the third argument equals the second minus the first plus one, and
            // each entry starts right after the previous one ends. So KE (1-4) and the six 4-wide
            // hour entries (5-8 up to 25-28) cover positions 1 to 28 with no gap.
            feld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU1KW", SetArbeitsStunden1, BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(9, 12, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU2KW", SetArbeitsStunden2, BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(13, 16, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU3KW", SetArbeitsStunden3, BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(17, 20, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU4KW", SetArbeitsStunden4, BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(21, 24, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU5KW", SetArbeitsStunden5, BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(25, 28, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU6KW", SetArbeitsStunden6, BauSteinTyp.Ohne));
            //
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            // Keeps Laenge and the layout in step: if an entry is resized so the last one no
            // longer ends at 28, construction fails here.
            if (Laenge != feld.Felder[feld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }
            // Must be assigned before the loop below, because every setter reads through
            // CFeldHelper.
            CFeldHelper = feld;

            // Defaultwerte setzen händisch!
            foreach (CFeld.Feld elem in feld.Felder)
            {
                // KE is the first entry, so if KennungKorrekt is false right after its setter, the
                // constructor returns and all six hour properties stay null.
                elem.Setter(elem.Name, 0);
                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }

        #endregion Constructors

        #region Methods

        private void SetArbeitsStunden1(string name, int index) { ArbeitsStunden1 = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetArbeitsStunden2(string name, int index) { ArbeitsStunden2 = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetArbeitsStunden3(string name, int index) { ArbeitsStunden3 = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetArbeitsStunden4(string name, int index) { ArbeitsStunden4 = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetArbeitsStunden5(string name, int index) { ArbeitsStunden5 = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetArbeitsStunden6(string name, int index) { ArbeitsStunden6 = CFeldHelper.GetFieldValueToString(name, index); }
        #endregion Methods

        #region Public

        public string ArbeitsStunden1 { get; private set; }

        public string ArbeitsStunden2 { get; private set; }

        public string ArbeitsStunden3 { get; private set; }

        public string ArbeitsStunden4 { get; private set; }

        public string ArbeitsStunden5 { get; private set; }

        public string ArbeitsStunden6 { get; private set; }

        #endregion Public
    }
}
