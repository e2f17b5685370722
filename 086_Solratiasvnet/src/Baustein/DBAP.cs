using System;
using System.Text;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{

    /// <summary>
    /// Ansprechpartner
    /// </summary>
    public class DBAP : BausteinGemeinsam
    {
        #region Public Constructors

        /// <summary>
        /// The parameterless constructor only sets the block type. Contact and company fields are
        /// filled through the properties before ToString is called.
        /// </summary>
        public DBAP() { SteinTyp = BauSteinTyp.DBAP; }

        public DBAP(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBAP;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }
            // The block is 321 characters long: 4 + 1 + 30 + 20 + 20 + 70 + 30 + 30 + 30 + 10 + 34
            // + 33 + 9. This total must match StelleBis of NR, the last field.
            Laenge = 321;
            OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            // Zeile and OffSet are set before SetFelder, because the CFeld is built from them.
            Zeile = zeile;
            var tHelper = SetFelder();
            // The line must contain at least 321 characters. The offset is not included in this
            // check.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }
            // This catches a field table whose last end position differs from Laenge, for example
            // after a width was changed without moving the following start positions.
            if (Laenge != tHelper.Felder[tHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(
                    $"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }
            // CFeldHelper is set before the loop, because every Set* method reads from it.
            CFeldHelper = tHelper;
            foreach (var tFeld in CFeldHelper.Felder)
            {
                // KE comes first in the table, so the identifier is read before the contact and
                // company fields. Index 0 is used because the block occurs only once.
                tFeld.Setter(tFeld.Name, 0);
                // Reading stops once KennungKorrekt is false, and the later properties keep their
                // prior values.
                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Each field is given as start, end and width, 1-based and inclusive. The fields follow
        /// each other without gaps, for example ANR-AP 5..5 (width 1), then NAME-AP from 6.
        /// Inserting a field means shifting every later position and updating Laenge.
        /// </summary>
        private CFeld SetFelder()
        {
            var tHelper = new CFeld(Zeile, OffSet);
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
            // This is the only field in the shown blocks marked Pflichtangabe. It is one character
            // wide and holds a single code letter as listed in the property description.
            tHelper.Add(new CFeld.Feld(
                5,
                5,
                1,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Pflichtangabe,
                "ANR-AP",
                SetGeschlechtAnsprechPartner,
                GeschlechtAnsprechPartner,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                6,
                35,
                30,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "NAME-AP",
                SetNameAnsprechPartner,
                NameAnsprechPartner,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                36,
                55,
                20,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "TEL-AP",
                SetTelefonAnsprechPartner,
                TelefonAnsprechPartner,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                56,
                75,
                20,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "FAX-AP",
                SetFaxAnsprechPartner,
                FaxAnsprechPartner,
                BauSteinTyp.Ohne));
            // EMAIL-AP is the widest field at 70 characters: 76..145.
            tHelper.Add(new CFeld.Feld(
                76,
                145,
                70,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "EMAIL-AP",
                SetEmailAnsprechPartner,
                EmailAnsprechPartner,
                BauSteinTyp.Ohne));
            // The company address starts at position 146. NAME1 is required, while NAME2 and NAME3
            // are conditional.
            tHelper.Add(new CFeld.Feld(
                146,
                175,
                30,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "NAME1",
                SetName1,
                Name1,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                176,
                205,
                30,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "NAME2",
                SetName2,
                Name2,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                206,
                235,
                30,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "NAME3",
                SetName3,
                Name3,
                BauSteinTyp.Ohne));
            // In this block PLZ is Mussangabe. In DBAN the same field is MussangabeBedingungen and
            // sits at 8..17 instead.
            tHelper.Add(new CFeld.Feld(
                236,
                245,
                10,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "PLZ",
                SetPlz,
                Plz,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                246,
                279,
                34,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "ORT",
                SetOrt,
                Ort,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                280,
                312,
                33,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "STR",
                SetStrasse,
                Strasse,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                313,
                321,
                9,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "NR",
                SetHausNr,
                HausNr,
                BauSteinTyp.Ohne));
            return tHelper;
        }

        /// <summary>
        /// Each setter stores the text of its field. They are called only from the constructor
        /// loop, with index 0.
        /// </summary>
        private void SetGeschlechtAnsprechPartner(string name, int index)
        {
            GeschlechtAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNameAnsprechPartner(string name, int index)
        {
            NameAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTelefonAnsprechPartner(string name, int index)
        {
            TelefonAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFaxAnsprechPartner(string name, int index)
        {
            FaxAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEmailAnsprechPartner(string name, int index)
        {
            EmailAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName1(string name, int index)
        {
            Name1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2(string name, int index)
        {
            Name2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName3(string name, int index)
        {
            Name3 = CFeldHelper.GetFieldValueToString(name, index);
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

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Enthaelt das Geschlecht des Ansprechpartner wie beim Emaphaenger.
        /// <para>M: männlich</para>
        /// <para>F: weiblich</para>
        /// <para>A: Anstalt</para>
        /// <para>U: Unternehmen</para>
        /// Pattern : X{001}
        /// Pflichtangabe
        /// </summary>
        public string GeschlechtAnsprechPartner
        { get; set; }

        /// <summary>
        /// Familienname, Vorname des Ansprechpartners
        /// Pattern : X{030}
        /// Mussangabe
        /// </summary>
        public string NameAnsprechPartner
        { get; set; }

        /// <summary>
        /// Telefon-Nr. des Ansprechpartners
        /// Pattern : X{020}
        /// Mussangabe
        /// </summary>
        public string TelefonAnsprechPartner
        { get; set; }

        /// <summary>
        /// Fax des Ansprechpartners
        /// Pattern : X{020}
        /// MusssangabeBedingungen
        /// </summary>
        public string FaxAnsprechPartner
        { get; set; }

        /// <summary>
        /// EMail-Adresse des Ansprechpartners
        /// Pattern : X{070}
        /// Mussangabe
        /// </summary>
        public string EmailAnsprechPartner
        { get; set; }

        /// <summary>
        /// Name des Unternehmens
        /// Pattern : X{030}
        /// Mussangabe
        /// </summary>
        public string Name1
        { get; set; }

        /// <summary>
        /// Name des Unternehmens
        /// Pattern : X{030}
        /// MusssangabeBedingungen
        /// </summary>
        public string Name2
        { get; set; }

        /// <summary>
        /// Name des Unternehmens
        /// Pattern : X{030}
        /// MusssangabeBedingungen
        /// </summary>
        public string Name3
        { get; set; }

        /// <summary>
        /// Enthaelt die Postleitzahl des Nachweisführenden.
        /// <para>Zulaessige Postleitzahlen</para>
        /// <para>-&gt;  Numerisch max 10-stellig</para>
        /// Pattern : X{010}
        /// Mussangabe
        /// </summary>
        public string Plz
        { get; set; }

        /// <summary>
        /// Enthaelt den Ort des Nachweisführenden. Zulaessige
        /// Ortsangaben sind insbesondere dem Ortungsverzeichnis
        /// der Bundesagentur für Arbeit zu entnehmen.
        /// <para>IKNA07 bemerkt zur Ortsangabe:</para>
        /// <para>    - Alphanumerisch, Groß- und Kleinbuchstaben</para>
        /// <para>      &amp; Sonderzeichen erlaubt, max. 34-stellig</para>
        /// Pattern : X{034}
        /// Mussangabe
        /// </summary>
        public string Ort
        { get; set; }

        /// <summary>
        /// Enthält die Anschrift STRASSE des Nachweisführenden. Zulaessige
        /// Ortsangaben sind insbesondere dem Ortungsverzeichnis
        /// der Bundesagentur für Arbeit zu entnehmen.
        /// <para>IKNA07 bemerkt zur Ortsangabe:</para>
        /// <para>    - Alphanumerisch, Groß- und Kleinbuchstaben</para>
        /// <para>      &amp; Sonderzeichen erlaubt, max. 33-stellig</para>
        /// Pattern : X{033}
        /// MusssangabeBedingungen (kann entfallen:)
        /// </summary>
        public string Strasse
        { get; set; }

        /// <summary>
        /// Enthält die Anschrift-Hausnummer des Nachweisführenden. Zulaessige
        /// Ortsangaben sind insbesondere dem Ortungsverzeichnis
        /// der Bundesagentur für Arbeit zu entnehmen.
        /// <para>IKNA07 bemerkt zur Ortsangabe:</para>
        /// <para>    - Alphanumerisch, Groß- und Kleinbuchstaben</para>
        /// <para>      &amp; Sonderzeichen erlaubt, max. 9-stellig</para>
        /// Pattern : X{009}
        /// MusssangabeBedingungen (kann entfallen:)
        /// </summary>
        public string HausNr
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
            // Kennung is set from SteinTyp before SetFelder, because SetFelder captures the value
            // into the KE field.
            Kennung = GetSteinTyp(SteinTyp);
            // A new table is built from the current property values. The constructor's CFeldHelper
            // still holds the values read from the line.
            var tHelper = SetFelder();
            var tZeile = new StringBuilder(string.Empty);
            foreach (var Feld in tHelper.Felder)
            {
                // The pieces are concatenated in table order without separators. The positions in
                // SetFelder therefore determine where each value lands in the 321-character line.
                tZeile.Append(tHelper.GetFieldValue(Feld.Name, Feld.FieldValue));
            }
            return tZeile.ToString();
        }

        #endregion Public Methods
    }
}
