/*
 * Parses a tax-data block from a text line into four string properties: tax class, factor, child
 * allowance and the start date of a change. The layout depends on versionsNrAlg. The values "02"
 * and "03" select a 20-character layout with a 3-character child allowance, and any other value,
 * including null, selects a 19-character layout with a 2-character one. After the layout is
 * chosen, the length checks and the setter loop work as in the other blocks, with each setter
 * reading through CFeldHelper.
 */
using Solratia.svnet.Feld;
using static Solratia.svnet.Feld.CFeld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Beschreibung siehe DEÜV-Satzbeschreibung am Ende der jeweiligen Ifd Nr. Datei
    /// </summary>
    public class DBSE : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor zum Erstellen des DBSE-Steins
        /// </summary>
        public DBSE(string zeile, int offset, string versionsNrAlg)
        {
            #region Grunddaten-Arbeitgeber

            SteinTyp = BauSteinTyp.DBSE;

            // mit prüfen, wenn null übergeben wird.
            if (string.IsNullOrEmpty(zeile))
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            OffSet = offset;
            // MaxAnzahl is 99 here. The constructor itself still parses only index 0.
            MaxAnzahl = 99;
            Anzahl = 1;

            Zeile = zeile;

            CFeld feldBeschreibung = new CFeld(Zeile, OffSet);

            // The comparisons are exact string matches. "2" or "04" fall to the 19-character
            // layout.
            if (versionsNrAlg != null && (versionsNrAlg == "02" || versionsNrAlg == "03"))
            {
                // 20 is the StelleBis of the last field in this branch (13 to 20). Laenge is set
                // inside each branch because the layout check compares it with whichever list was
                // built.
                Laenge = 20;
                feldBeschreibung.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
                feldBeschreibung.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STEUERKLASSE", SetSteuerklasse, BauSteinTyp.Ohne));
                feldBeschreibung.Add(new CFeld.Feld(6, 9, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "FAKTOR", SetFaktor, BauSteinTyp.Ohne));
                // The child allowance is three characters (10 to 12), which moves the 8-character
                // date to 13 to 20.
                feldBeschreibung.Add(new CFeld.Feld(10, 12, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KINDER-FREIBETRAG", SetKinderFreibetrag, BauSteinTyp.Ohne));
                feldBeschreibung.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AENDERUNGEN STEUERECKDATEN BEGINN", SetBeginnAenderungSteuereckdaten, BauSteinTyp.Ohne));
            }
            else
            {
                // 19 is the end of the last field in this branch (12 to 19), one less than the
                // other layout because the child allowance is two characters.
                Laenge = 19;
                feldBeschreibung.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
                feldBeschreibung.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STEUERKLASSE", SetSteuerklasse, BauSteinTyp.Ohne));
                feldBeschreibung.Add(new CFeld.Feld(6, 9, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "FAKTOR", SetFaktor, BauSteinTyp.Ohne));
                // The child allowance takes positions 10 to 11, so the date starts at 12.
                feldBeschreibung.Add(new CFeld.Feld(10, 11, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KINDER-FREIBETRAG", SetKinderFreibetrag, BauSteinTyp.Ohne));
                feldBeschreibung.Add(new CFeld.Feld(12, 19, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AENDERUNGEN STEUERECKDATEN BEGINN", SetBeginnAenderungSteuereckdaten, BauSteinTyp.Ohne));
            }

            #region Prüfungen

            // The minimum length depends on the branch: 20 for versions "02" and "03", otherwise
            // 19.
            if (Zeile.Length < Laenge)
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");

            if (Laenge != feldBeschreibung.Felder[feldBeschreibung.Felder.Count - 1].StelleBis)
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            CFeldHelper = feldBeschreibung;

            // The fields are set in layout order, starting with KE. If KennungKorrekt turns false,
            // the constructor returns and the later properties remain null.
            foreach (CFeld.Feld klasse in feldBeschreibung.Felder)
            {
                klasse.Setter(klasse.Name, 0);

                if (!KennungKorrekt)
                    return;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// STEUERKLASSE is declared Numerisch, but it is read with GetFieldValueToString and kept
        /// as a string.
        /// </summary>
        private void SetSteuerklasse(string name, int index)
        {
            Steuerklasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFaktor(string name, int index)
        {
            Faktor = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKinderFreibetrag(string name, int index)
        {
            KinderFreibetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginnAenderungSteuereckdaten(string name, int index)
        {
            BeginnAenderungSteuereckdaten = CFeldHelper.GetFieldValueToString(name, index);
        }

        public string Steuerklasse { get; private set; }

        public string Faktor { get; private set; }

        public string KinderFreibetrag { get; private set; }

        public string BeginnAenderungSteuereckdaten { get; private set; }
    }
}
