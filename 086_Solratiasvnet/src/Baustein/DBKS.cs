/*
 * Handles a 220-character block made of an identifier, a one-digit numeric flag and a
 * 215-character free data section. It follows the same cycle as the other blocks: the constructor
 * checks the buffer and builds the layout in SetFelder. It then assigns CFeldHelper and runs each
 * field's setter to fill the properties. ToString rebuilds the layout from the current values and
 * joins the formatted fields in order.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    public class DBKS : BausteinGemeinsam
    {
        public DBKS()
        {
            SteinTyp = BauSteinTyp.DBKS;
        }

        public DBKS(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBKS;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            // The value 220 must match the end column of DATEN, the last field, or the constructor
            // throws.
            Laenge = 220;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            CFeld cFeld = SetFelder();
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                feld.Setter(feld.Name, 0);
                // Parsing stops at the first setter call after which KennungKorrekt is false.
                if (!KennungKorrekt) break;
            }
        }

        private CFeld SetFelder()
        {
            CFeld cFeld = new CFeld(Zeile, OffSet);

            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",
                SetKennung, Kennung, BauSteinTyp.Ohne));
            // This single numeric character occupies column 5 only, which is why start, end and
            // length are 5, 5 and 1.
            cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZKS",
                SetKennzeichenDaten, KennzeichenDaten, BauSteinTyp.Ohne));
            // DATEN runs from column 6 to column 220, so 220 minus 6 plus 1 gives 215 characters.
            // It takes the whole rest of the block as one field.
            cFeld.Add(new CFeld.Feld(6, 220, 215, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "DATEN",
                SetDaten, Daten, BauSteinTyp.Ohne));
            return cFeld;
        }

        /// <summary>
        /// Like SetDaten, this reads the named field at the given index through CFeldHelper, so
        /// CFeldHelper has to be assigned before it is called.
        /// </summary>
        private void SetKennzeichenDaten(string name, int index)
        {
            KennzeichenDaten = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDaten(string name, int index)
        {
            Daten = CFeldHelper.GetFieldValueToString(name, index);
        }

        public string KennzeichenDaten { get; set; }

        public string Daten { get; set; }

        public override string ToString()
        {
            // The type name is used as the identifier, so the output always carries this block's
            // identifier.
            Kennung = GetSteinTyp(SteinTyp);
            CFeld cFeld = SetFelder();
            StringBuilder nutzdaten = new StringBuilder(string.Empty);
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                nutzdaten.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return nutzdaten.ToString();
        }
    }
}
