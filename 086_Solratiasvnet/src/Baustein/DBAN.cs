/*
 * Parses a fixed-width record of 133 characters into LaenderKennzeichen, Plz, Ort, Strasse, HausNr
 * and AdrZusatz, and turns these properties back into one string. Construction follows a set
 * order: reject an empty buffer, build the field table with SetFelder, check Laenge against the
 * table's last end position, store the table in CFeldHelper, then let each field's setter copy its
 * text into the matching property. ToString rebuilds the table from the current property values
 * and concatenates the fields in layout order.
 */
using System;
using System.Text;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{

    /// <summary>
    /// Vorgangsbausteinkennung
    /// </summary>
    public class DBAN : BausteinGemeinsam
    {
        #region Public Constructors

        /// <summary>
        /// Only SteinTyp is set, so the address properties stay null until assigned.
        /// </summary>
        public DBAN() { SteinTyp = BauSteinTyp.DBAN; }

        /// <summary>
        /// SteinTyp comes first so that each ArgumentException below can name the record type via
        /// GetSteinTyp.
        /// </summary>
        public DBAN(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBAN;
            // A null or empty buffer is rejected before any other state is set.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }
            Laenge = 133;
            OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            Zeile = zeile;
            // The table is built before the length checks because the consistency check reads its
            // last field.
            var tHelper = SetFelder();
            // This compares the full length of zeile with Laenge, independent of offset.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }
            // The positions 1–4, 5–7, 8–17, 18–51, 52–84, 85–93 and 94–133 add up as 4 + 3 + 10 +
            // 34 + 33 + 9 + 40 = 133. Only the last end position is compared with Laenge, so a
            // resized field must shift all later positions and Laenge together.
            if (Laenge != tHelper.Felder[tHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(
                    $"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }
            // This is assigned before the loop, since every setter reads through CFeldHelper.
            CFeldHelper = tHelper;
            // Each setter gets index 0, the one occurrence allowed by MaxAnzahl 1. Once
            // KennungKorrekt is false after a setter, the constructor returns and the remaining
            // properties stay null.
            foreach (var tFeld in CFeldHelper.Felder)
            {
                tFeld.Setter(tFeld.Name, 0);
                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Builds a new table over Zeile and OffSet with one Feld per property, in ascending
        /// position order. Each Feld also takes the property's value at the time of this call.
        /// </summary>
        private CFeld SetFelder()
        {
            var tHelper = new CFeld(Zeile, OffSet);
            // KE is filled through SetKennung, which this class does not define itself.
            tHelper.Add(new CFeld.Feld(
                1,
                4,
                4,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "KE",
                SetKennung,
                Kennung,
                BauSteinTyp.Ohne));
            // LDKZ, PLZ, STR, NR and ADRZU use MussangabeBedingungen, while KE and ORT use
            // Mussangabe. All seven fields are AlphaNumerisch, PLZ included.
            tHelper.Add(new CFeld.Feld(
                5,
                7,
                3,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "LDKZ",
                SetLaenderKennzeichen,
                LaenderKennzeichen,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                8,
                17,
                10,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "PLZ",
                SetPlz,
                Plz,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                18,
                51,
                34,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "ORT",
                SetOrt,
                Ort,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                52,
                84,
                33,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "STR",
                SetStrasse,
                Strasse,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                85,
                93,
                9,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "NR",
                SetHausNr,
                HausNr,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                94,
                133,
                40,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "ADRZU",
                SetAdrZusatz,
                AdrZusatz,
                BauSteinTyp.Ohne));
            return tHelper;
        }

        /// <summary>
        /// Each of these setters replaces its property with the helper's text for the given field
        /// name and index.
        /// </summary>
        private void SetLaenderKennzeichen(string name, int index)
        {
            LaenderKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlz(string name, int index)
        {
            Plz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasse(string name, int index)
        {
            Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHausNr(string name, int index)
        {
            HausNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAdrZusatz(string name, int index)
        {
            AdrZusatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// LDKZ  Länderkennzeichen
        /// Pattern : AAA
        /// MusssangabeBedingungen
        /// </summary>
        public string LaenderKennzeichen
        { get; set; }

        /// <summary>
        /// PLZ - Postleitzahl des Standorts
        /// im numerischen Format
        /// Pattern : XXXXXXXXXX
        /// MusssangabeBedingungen
        /// </summary>
        public string Plz
        { get; set; }

        /// <summary>
        /// Ort
        /// Pattern : X{034}
        /// Mussangabe
        /// </summary>
        public string Ort
        { get; set; }

        /// <summary>
        /// STR  Straße
        /// Pattern : X{033}
        /// MusssangabeBedingungen
        /// </summary>
        public string Strasse
        { get; set; }

        /// <summary>
        /// Hausnummer des Standorts    z.B. 10A, 11-13
        /// die angegebenen Sonderzeichen sind erlaubt :  .    -   und /
        /// Pattern : XXXXXXXXX
        /// MusssangabeBedingungen
        /// </summary>
        public string HausNr
        { get; set; }

        /// <summary>
        /// Adreßzusatz des
        /// Standorts (z.B. c/o,
        /// Anstalt, Stiftung, etc.)
        /// </summary>
        public string AdrZusatz
        { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// 	ToString -  erzeugt den String anhand der CFeld-Struktur
        ///                wichtig : setzt das Kennungsfeld anhand dem merker im BausteinTyp neu
        ///                Verhindert, dass die Kennung manuell falsch steht ...
        /// </summary>
        public override string ToString()
        {
            // Kennung is reset from SteinTyp first, so the output's first field follows SteinTyp
            // and not any value assigned to Kennung.
            Kennung = GetSteinTyp(SteinTyp);
            // A fresh table is needed because each Feld holds the value captured when its table
            // was built, not the property's current value.
            var tHelper = SetFelder();
            var tZeile = new StringBuilder(string.Empty);
            foreach (var Feld in tHelper.Felder)
            {
                // Fields are appended in table order, which gives positions 1 to 133 in sequence.
                tZeile.Append(tHelper.GetFieldValue(Feld.Name, Feld.FieldValue));
            }
            return tZeile.ToString();
        }

        #endregion Public Methods
    }
}
