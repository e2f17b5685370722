/*
 * Parses a 28-character DBBE record from a text line into three string properties that follow the
 * four-character KE column. The constructor registers the columns with a CFeld helper and checks
 * the line length and that the last column ends at Laenge. It then invokes each column's setter in
 * order and stops as soon as KennungKorrekt is false.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// Beitragspflichtiges Bruttoarbeitsentgelt
    /// </summary>
    public class DBBE : BausteinGemeinsam
    {
        #region Consturctor
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset"></param>
        public DBBE(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBBE;

            // A null or empty line is rejected here, before Laenge, OffSet or Zeile is set.
            if (String.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

            // 4 (KE) + 8 (ZABG) + 8 (BEBR) + 8 (BENE) = 28, the end position of BENE that is
            // checked below.
            Laenge = 28;

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;

            // Felder initialisieren
            var cFeldHelper = new CFeld(Zeile, OffSet);

            cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZABG", new CFeld.Feld.SetValue(SetZahlBeginn), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEBR", new CFeld.Feld.SetValue(SetBeitrPflBrutto), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BENE", new CFeld.Feld.SetValue(SetBeitrPflNetto), BauSteinTyp.Ohne));

            // A line shorter than 28 characters throws here, after the columns are registered but
            // before any value is read.
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            // Only the end of the last entry in Felder is compared with Laenge.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // Feld für die "CField" - Test Methoden etc. (nachträglich) setzen
            CFeldHelper = cFeldHelper;

            // The assignment to CFeldHelper above must stay before this loop, since every setter
            // reads through it; after each setter, a false KennungKorrekt ends the loop and leaves
            // the later properties null.
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                feld.Setter.Invoke(feld.Name, 0);
                if (!KennungKorrekt) break;
            }
        }

        /// <summary>
        /// Each setter copies the column with the given name and index, which is 0 from the
        /// constructor, out of CFeldHelper into the matching property.
        /// </summary>
        private void SetZahlBeginn(string name, int index)
        {
            ZahlBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitrPflBrutto(string name, int index)
        {
            BeitrPflBrutto = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitrPflNetto(string name, int index)
        {
            BeitrPflNetto = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Values are the strings from GetFieldValueToString; none of them is converted to a number
        /// here.
        /// </summary>
        public string ZahlBeginn { get; private set; }
        public string BeitrPflBrutto { get; private set; }
        public string BeitrPflNetto { get; private set; }
        #endregion
    }
}
