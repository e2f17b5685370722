/*
 * Maps the fixed 13-character DBAV block onto two string properties and back. SetFelder lays out
 * KE at 1-4, GRAV at 5 and AUAB at 6-13. The parsing constructor checks the line against that
 * layout and fills the properties through the setters, and ToString writes the current values back
 * in the same order.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Datenbaustein DBAV
    /// </summary>
    public class DBAV : BausteinGemeinsam
    {
        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        public DBAV()
        {
            SteinTyp = BauSteinTyp.DBAV;
        }

        /// <summary>
        /// Konstruktor für den DBAV
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset"></param>
        public DBAV(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBAV;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // Laenge is fixed at 13, matching the end of AUAB, so the check against the last
            // field's StelleBis below passes as long as the layout keeps that end position.
            Laenge = 13;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // Zeile and OffSet are assigned above because the CFeld is built from them.
            CFeld fh = SetFelder();

            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSteinTyp(SteinTyp), Laenge));
            }

            if (Laenge != fh.Felder[fh.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Assigned before the loop because both setters read through CFeldHelper.
            CFeldHelper = fh;

            // Fields run in layout order with index 0, and a false KennungKorrekt after any setter
            // ends parsing early.
            foreach (var feld in fh.Felder)
            {
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) return;
            }
        }

        /// <summary>
        /// Übergabe der einzelnen Felder
        /// </summary>
        /// <returns></returns>
        private CFeld SetFelder()
        {
            CFeld fh = new CFeld(Zeile, OffSet);
            fh.Add(new CFeld.Feld(01, 04, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(05, 05, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GRAV", SetGrundAnforderung, GrundAnforderung, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(06, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUAB", SetBeginnAu, BeginnAu, BauSteinTyp.Ohne));
            return fh;
        }

        #region Setter

        private void SetGrundAnforderung(string name, int index)
        {
            GrundAnforderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginnAu(string name, int index)
        {
            BeginnAu = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region Properties
        /// <summary>
        /// Kennzeichen der Grund der Anforderung
        /// </summary>
        public string GrundAnforderung { get; set; }

        /// <summary>
        /// Datum des Beginnes der Arbeitsunfähigkeit
        /// </summary>
        public string BeginnAu { get; set; }

        #endregion

        /// <summary>
        /// ToString-Methode
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The layout is fixed, so this overrides the parameterless ToString, unlike DBAU. The
            // KE value is forced to this block's type, and the layout is rebuilt so it carries the
            // current property values.
            Kennung = GetSteinTyp(SteinTyp);

            CFeld fh = SetFelder();
            StringBuilder ausgabe = new StringBuilder(string.Empty);
            foreach (var feld in fh.Felder)
            {
                ausgabe.Append(fh.GetFieldValue(feld.Name, feld.FieldValue));
            }
            return ausgabe.ToString();
        }
    }
}
