using Solratia.svnet.Feld;
using System;
using System.Text;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Datenbaustein der Änderung
    /// </summary>
    public class DBSB : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public DBSB()
        {
            SteinTyp = BauSteinTyp.DBSB;
        }

        /// <summary>
        /// Konstruktor, der den Daten-Substring erzeugt.
        /// </summary>
        /// <param name="zeile">string, der den NB gefolgt von den DB's (in Form eines Strings) enthält</param>
        public DBSB(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBSB;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // The fixed 19 characters match StelleBis of the last field, Personengruppe B at
            // columns 17 to 19.
            Laenge = 19;                    // fix
            OffSet = offset;                // Beginn des Bausteins 
            // Up to 99 occurrences are allowed, yet this instance always reads its fields with
            // index 0, so each occurrence needs its own offset.
            MaxAnzahl = 99;                 // wird 99 mal 
            Anzahl = 1;                     // darf immer stehen

            Zeile = zeile;

            // Felder definieren
            CFeld cFeld = SetFelder();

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
                // Index 0 is passed even though the module can repeat, because the offset already
                // points at this occurrence.
                feld.Setter(feld.Name, 0);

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

            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));

            // Beitragsdaten B
            cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PERSBYGRBEG", SetAenderungBeginn, AenderungBeginn, BauSteinTyp.Ohne));
            // The group characters occupy columns 13 to 16 in the order KV, RV, ALV, PV, which is
            // the same order as in DBSA but shifted past the 8-digit change date.
            cFeld.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KV B", SetBeitrGrpKv, BeitrGrpKv, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(14, 14, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RV B", SetBeitrGrpRv, BeitrGrpRv, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(15, 15, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ALV B", SetBeitrGrpAv, BeitrGrpAv, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(16, 16, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "PV B", SetBeitrGrpPv, BeitrGrpPv, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(17, 19, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Personengruppe B", SetPersonenGruppe, PersonenGruppe, BauSteinTyp.Ohne));

            return cFeld;
        }

        #region Setter   

        private void SetAenderungBeginn(string name, int index)
        {
            AenderungBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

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


        #endregion

        /// <summary>
        /// Datum des Änderungsbeginn der Personengruppe/BEitragsgruppe
        /// </summary>
        public string AenderungBeginn { get; set; }

        /// <summary>
        /// Beitragsgruppe/Krankenversicherung
        /// </summary>
        public string BeitrGrpKv { get; set; }

        /// <summary>
        /// Beitragsgruppe/Rentenversicherung
        /// </summary>
        public string BeitrGrpRv { get; set; }

        /// <summary>
        /// Beitragsgruppe/Arbeitslosenversicherung
        /// </summary>
        public string BeitrGrpAv { get; set; }

        /// <summary>
        /// Beitragsgruppe/Pflegeversicherung
        /// </summary>
        public string BeitrGrpPv { get; set; }

        /// <summary>
        /// Personengruppe B
        /// </summary>
        public string PersonenGruppe { get; set; }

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

            StringBuilder ausgabePuffer = new StringBuilder(string.Empty);

            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // The output is rebuilt from the current property values through a fresh field
                // list, so changes made after parsing are written out.
                ausgabePuffer.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return ausgabePuffer.ToString();
        }
    }
}
