using Solratia.svnet.Feld;
using System;
using System.Text;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Datenbaustein des Beginns
    /// </summary>
    public class DBSA : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public DBSA()
        {
            SteinTyp = BauSteinTyp.DBSA;
        }

        /// <summary>
        /// Konstruktor, der den Daten-Substring erzeugt.
        /// </summary>
        /// <param name="zeile">string, der den NB gefolgt von den DB's (in Form eines Strings) enthält</param>
        public DBSA(string zeile, int offset)
        {
            // The type is set first so that the error messages below can name the module.
            SteinTyp = BauSteinTyp.DBSA;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // Matches StelleBis of the last field, the activity code ending at column 29.
            Laenge = 29;                    // fix
            OffSet = offset;                // Beginn des Bausteins 
            MaxAnzahl = 1;                  // wird immer nur einmal verwendet
            Anzahl = 1;                     // darf immer stehen

            Zeile = zeile;

            // Felder definieren
            CFeld cFeld = SetFelder();

            // Only the buffer length is compared, without the offset, in the same way as in the
            // other modules.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Die ermittelte Länge muß mit der definierten Länge übereinstimmen
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Ist zum Rückrechnen der Feldlängen etc.
            CFeldHelper = cFeld;

            // Aufruf der Setter (Bezeichnung, Index)
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Fields are read in definition order, with index 0 because the module occurs
                // once.
                feld.Setter(feld.Name, 0);

                // Here the constructor returns instead of breaking, which is equivalent because no
                // code follows the loop.
                if (!KennungKorrekt)
                {
                    // Kennung stimmt nicht, mehr brauchen wir hier nicht machen
                    return;
                }
            }
        }

        /// <summary>
        /// Die Felder werden gefüllt
        /// </summary>
        private CFeld SetFelder()
        {
            // Feld-Collection erstellen
            CFeld cFeld = new CFeld(Zeile, OffSet);

            // Beitragsdaten A
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
            // The four single-character group fields for KV, RV, ALV and PV fill columns 5 to 8,
            // one character each, in that order.
            cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KV A", SetBeitrGrpKv, BeitrGrpKv, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RV A", SetBeitrGrpRv, BeitrGrpRv, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(7, 7, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ALV A", SetBeitrGrpAv, BeitrGrpAv, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(8, 8, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "PV A", SetBeitrGrpPv, BeitrGrpPv, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(9, 11, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Personengruppe A", SetPersonenGruppe, PersonenGruppe, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(12, 12, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Knappschaftliche RV", SetKnappRv, KnappRv, BauSteinTyp.Ohne));
            // Although this holds a start date, it is declared alphanumeric rather than numeric
            // like the other dates.
            cFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Knappschaftliche RV Beginn", SetKnappBeginn, KnappBeginn, BauSteinTyp.Ohne));
            // This last field ends at column 29, which must equal Laenge or the constructor
            // throws.
            cFeld.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "Tätigkeits-SC", SetTaetigkeitsschluessel, Taetigkeitsschluessel, BauSteinTyp.Ohne));

            return cFeld;
        }

        #region Setter    

        private void SetBeitrGrpKv(string name, int index)
        {
            BeitrGrpKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitrGrpRv(string name, int index)
        {
            BeitrGrpRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitrGrpAv(string name, int index)
        {
            BeitrGrpAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitrGrpPv(string name, int index)
        {
            BeitrGrpPv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPersonenGruppe(string name, int index)
        {
            PersonenGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKnappRv(string name, int index)
        {
            KnappRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKnappBeginn(string name, int index)
        {
            KnappBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTaetigkeitsschluessel(string name, int index)
        {
            Taetigkeitsschluessel = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        /// <summary>
        /// BEitragsgruppe Krankenversicherung
        /// </summary>
        public string BeitrGrpKv { get; set; }

        /// <summary>
        /// BEitragsgruppe Rentenversicherung
        /// </summary>
        public string BeitrGrpRv { get; set; }

        /// <summary>
        /// Beitragsgruppe ALV
        /// </summary>
        public string BeitrGrpAv { get; set; }

        /// <summary>
        /// BEitragsgruppe Pflegeversicherung
        /// </summary>
        public string BeitrGrpPv { get; set; }

        /// <summary>
        /// Personengruppe
        /// </summary>
        public string PersonenGruppe { get; set; }

        /// <summary>
        /// Knappschaftliche RV
        /// </summary>
        public string KnappRv { get; set; }

        /// <summary>
        /// Knappschaftliche RV Datum
        /// </summary>
        public string KnappBeginn { get; set; }

        /// <summary>
        /// Tätigkeitsschlüssel
        /// </summary>
        public string Taetigkeitsschluessel { get; set; }

        /// <summary>
        /// Ausgabe des Bausteins als String
        /// </summary>
        /// <returns>ausgabepuffer</returns>
        public override string ToString()
        {
            // Baustein-Kennung wird gefüllt
            Kennung = GetSteinTyp(SteinTyp);

            // Der Baustein wird anhand der Felder gefüllt (umgekehrte Richtung)
            CFeld cFeld = SetFelder();

            // The output has one segment per field in SetFelder order; this module has no repeated
            // sub-entries.
            StringBuilder ausgabePuffer = new StringBuilder(string.Empty);

            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                ausgabePuffer.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return ausgabePuffer.ToString();
        }
    }
}
