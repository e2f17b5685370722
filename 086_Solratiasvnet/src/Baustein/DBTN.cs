using Solratia.svnet.Feld;
using System;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// <see cref="BausteinGemeinsam"/>
    /// Baustein "Datenbaustein Turnusnachweis (Meldebestätigung)".
    /// Kennung des BS "DBTN".
    /// </summary>
    public class DBTN : BausteinGemeinsam
    {
        /// <summary>
        /// Standardkonstruktor der Klasse <see cref="DBTN"/>.
        /// </summary>
        public DBTN()
        {
            // Only the type is set here. Laenge, Zeile and the field values stay unset until they
            // are assigned or ToString builds them.
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBTN;
        }

        /// <summary>
        /// Konstruktor des Klasse <see cref="DBTN(string, int)"/>. 
        /// </summary>
        /// <param name="zeile">Die Datenzeile in einem Original IKS_SOLRATIA Format.</param>
        /// <param name="offset">Das Startwert für die Prüfung, ggf. die Startwert in eine Datei.</param>
        /// <exception cref="ArgumentException">Baustein <see cref="BausteinGemeinsam.Kennung"/> darf nicht leer sein.</exception>
        /// <exception cref="ArgumentException">Das <see cref="BausteinGemeinsam.Zeile"/> muss mindestens Zeilenlänge der Bausteindefinition <see cref="BausteinGemeinsam.Laenge"/> Zeichen enthalten </exception>
        /// <exception cref="ArgumentException">Die Länge des Bausteines <see cref="BausteinGemeinsam.Laenge"/> ist falsch definiert.</exception>
        public DBTN(string zeile, int offset) : base()
        {
            // SteinTyp is set first because the error messages below use GetSteinTyp(SteinTyp).
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBTN;

            // A null or empty line is rejected before any state is assigned. A line that is too
            // short is only rejected after the field table is built.
            if (string.IsNullOrEmpty(zeile)) { throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!"); }
            // This length has to match the end position of the last entry in SetFelder, because
            // the check below compares the two.
            Laenge = 108;
            // OffSet is the start position handed to CFeld, which reads the fields relative to it.
            OffSet = offset;
            // This record occurs once, so every field is accessed with index 0.
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // The field table is built before the length check because the definition check on the
            // next lines needs its last entry. Zeile and OffSet must already be set at this point,
            // since SetFelder passes them into CFeld.
            CFeld felder = SetFelder();

            // Prüfung, ob die Zeile lang genug ist
            if (Zeile.Length < Laenge) { throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge)); }
            // The last field must end exactly at Laenge. Reserve ends at 108, so adding a field
            // after it or changing Laenge without moving Reserve throws here.
            if (Laenge != felder.Felder[(felder.Felder.Count - 1)].StelleBis) { throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert"); }
            // Ende Prüfung

            // Übertragung zum Feldhelper
            CFeldHelper = felder;

            // Each setter reads through CFeldHelper, so CFeldHelper must be assigned before this
            // loop. If the loop runs first, the setters have no helper to read from.
            foreach (CFeld.Feld item in felder.Felder)
            {
                // Index 0 is always used because this record holds each field once, as MaxAnzahl
                // and Anzahl are both 1.
                item.Setter(item.Name, 0);
                // Parsing stops as soon as KennungKorrekt is false. Fields after that point keep
                // their current value, which is null on a new instance. Because KE is the first
                // field, it is the one checked before any data field is set.
                if (!KennungKorrekt) { return; }
            }
        }

        /// <summary>
        /// Methode zum Eintragen der einzelnen Felder des BS DBTN. 
        /// Implementiert wird damit die Feldzuteilung aus der Meldedokumentation.
        /// </summary>
        /// <returns><see cref="CFeld"/>-Liste mit allen Feldern. Die Kennung ist vorausgefüllt mit "DBTN".</returns>
        private CFeld SetFelder()
        {
            // The helper reads from Zeile starting at OffSet, so both values are taken as they
            // stand when this method is called.
            var f = new CFeld(Zeile, OffSet);

            // Positions are 1-based and inclusive, and the third number is the width. For example,
            // 22..36 gives 36 - 22 + 1 = 15. The fields follow each other without gaps, so the
            // widths 4+1+8+8+15+1+8+8+15+1+8+8+15+8 add up to 108. The order here is also the
            // order used for reading and for ToString output.
            f.Add(new CFeld.Feld( 1,  4,  4, CFeld.Feld.DatenTyp.AlphaNumerisch		, CFeld.Feld.ArtTyp.Mussangabe			, "KE"			, new CFeld.Feld.SetValue(SetKennung), Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));	// Kennung fix DBTN
            // The three duty flags at positions 5, 37 and 69 are each one character wide and are
            // always required. Each flag is followed by its decision date, its effective date and
            // the number of the deciding insurer.
            f.Add(new CFeld.Feld( 5,  5,  1, CFeld.Feld.DatenTyp.AlphaNumerisch		, CFeld.Feld.ArtTyp.Mussangabe			, "SOFOPFL"		, new CFeld.Feld.SetValue(SetSofortMeldepflicht), SofortMeldepflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// Sofortmeldepflicht
            // The date fields are numeric and 8 characters wide. Like the insurer number fields
            // they are MussangabeBedingungen, so whether they must be filled depends on conditions
            // rather than being always required.
            f.Add(new CFeld.Feld( 6, 13,  8, CFeld.Feld.DatenTyp.Numerisch			, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATENTSO"	, new CFeld.Feld.SetValue(SetDatumEntscheidungSofortMeldepflicht), DatumEntscheidungSofortMeldepflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// Datum Entscheidung Sofortmeldepflicht
            f.Add(new CFeld.Feld(14, 21,  8, CFeld.Feld.DatenTyp.Numerisch			, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GUELTSO"	, new CFeld.Feld.SetValue(SetDatumSofortMeldepflicht), DatumSofortMeldepflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// Datum des Inkrafttretens der Sofortmeldepflicht
            f.Add(new CFeld.Feld(22, 36, 15, CFeld.Feld.DatenTyp.AlphaNumerisch		, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRENTSO"	, new CFeld.Feld.SetValue(SetBbnrKrankenkasseSofortMeldepflicht), BbnrKrankenkasseSofortMeldepflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// BBNR entscheidende Krankenkasse
            f.Add(new CFeld.Feld(37, 37,  1, CFeld.Feld.DatenTyp.AlphaNumerisch		, CFeld.Feld.ArtTyp.Mussangabe			, "INSOLVUPFL"	, new CFeld.Feld.SetValue(SetInsolvenzgeldumlagePflicht), InsolvenzgeldumlagePflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// Insolvenzgeldumlagepflicht
            f.Add(new CFeld.Feld(38, 45,  8, CFeld.Feld.DatenTyp.Numerisch			, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATENTIU"	, new CFeld.Feld.SetValue(SetDatumEntscheidungInsolvenzgeldumlagePflicht), DatumEntscheidungInsolvenzgeldumlagePflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// Datum Entscheidung Insolvenzgeldumlagepflicht
            f.Add(new CFeld.Feld(46, 53,  8, CFeld.Feld.DatenTyp.Numerisch			, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GUELTIU"	, new CFeld.Feld.SetValue(SetDatumInsolvenzgeldumlagePflicht), DatumInsolvenzgeldumlagePflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// Gültigkeit der Insolvenzgeldumlagepflicht
            f.Add(new CFeld.Feld(54, 68, 15, CFeld.Feld.DatenTyp.AlphaNumerisch		, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRENTIU"	, new CFeld.Feld.SetValue(SetBbnrKrankenkasseInsolvenzgeldumlagePflicht), BbnrKrankenkasseInsolvenzgeldumlagePflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// BBNR entscheidende Krankenkasse
            f.Add(new CFeld.Feld(69, 69,  1, CFeld.Feld.DatenTyp.AlphaNumerisch		, CFeld.Feld.ArtTyp.Mussangabe			, "U1PFL"		, new CFeld.Feld.SetValue(SetU1Pflicht), U1Pflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// U1-Teilnahmepflicht
            f.Add(new CFeld.Feld(70, 77,  8, CFeld.Feld.DatenTyp.Numerisch			, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATENTU1"	, new CFeld.Feld.SetValue(SetDatumEntscheidungU1Pflicht), DatumEntscheidungU1Pflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// Datum Entscheidung U1-Teilnahmepflicht
            f.Add(new CFeld.Feld(78, 85,  8, CFeld.Feld.DatenTyp.Numerisch			, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GUELTU1"	, new CFeld.Feld.SetValue(SetDatumU1Pflicht), DatumU1Pflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// Gültigkeit der U1-Teilnahmepflicht
            f.Add(new CFeld.Feld(86, 100, 15, CFeld.Feld.DatenTyp.AlphaNumerisch	, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRENTU1"	, new CFeld.Feld.SetValue(SetBbnrKrankenkasseU1Pflicht), BbnrKrankenkasseU1Pflicht, BausteinGemeinsam.BauSteinTyp.Ohne));	// BBNR entscheidende Krankenkasse
            // Reserve is declared as a required field and fills positions 101..108, which closes
            // the record at 108.
            f.Add(new CFeld.Feld(101,108,  8, CFeld.Feld.DatenTyp.AlphaNumerisch	, CFeld.Feld.ArtTyp.Mussangabe			, "RESERVE"		, new CFeld.Feld.SetValue(SetReserve), Reserve, BausteinGemeinsam.BauSteinTyp.Ohne));	// Reserve

            return f;
        }

        #region Wert Setter-Liste-Methoden
        #region Sofortmeldepflicht
        /// <summary>Setter für den <see cref="SofortMeldepflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "SOFOPFL".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetSofortMeldepflicht(string name, int index)
        {
            // Every setter copies the text of its field as a string and does not parse it. Dates
            // and flags therefore keep their raw record form, including any padding.
            SofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region Datum Entscheidung Sofortmeldepflicht
        /// <summary>Setter für den <see cref="DatumEntscheidungSofortMeldepflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "DATENTSO".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetDatumEntscheidungSofortMeldepflicht(string name, int index)
        {
            // The date is kept as text, so no date validation happens at this point.
            DatumEntscheidungSofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region Datum des Inkrafttretens der Sofortmeldepflicht
        /// <summary>Setter für den <see cref="DatumSofortMeldepflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "GUELTSO".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetDatumSofortMeldepflicht(string name, int index)
        {
            DatumSofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region BBNR entscheidende Krankenkasse
        /// <summary>Setter für den <see cref="BbnrKrankenkasseSofortMeldepflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "BBNRENTSO".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetBbnrKrankenkasseSofortMeldepflicht(string name, int index)
        {
            BbnrKrankenkasseSofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region Insolvenzgeldumlagepflicht
        /// <summary>Setter für den <see cref="InsolvenzgeldumlagePflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "INSOLVUPFL".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetInsolvenzgeldumlagePflicht(string name, int index)
        {
            // Besides "0" and "1", this flag may also be a space, so callers should not assume it
            // is a digit.
            InsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion
        #region DatumEntscheidungInsolvenzgeldumlagePflicht
        /// <summary>Setter für die <see cref="DatumEntscheidungInsolvenzgeldumlagePflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "DATENTIU".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetDatumEntscheidungInsolvenzgeldumlagePflicht(string name, int index)
        {
            DatumEntscheidungInsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region Gültigkeit der Insolvenzgeldumlagepflicht
        /// <summary>Setter für den <see cref="DatumInsolvenzgeldumlagePflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "GUELTIU".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetDatumInsolvenzgeldumlagePflicht(string name, int index)
        {
            DatumInsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region BBNR entscheidende Krankenkasse
        /// <summary>Setter für den <see cref="BbnrKrankenkasseInsolvenzgeldumlagePflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "BBNRENTIU".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetBbnrKrankenkasseInsolvenzgeldumlagePflicht(string name, int index)
        {
            BbnrKrankenkasseInsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region U1-Teilnahmepflicht
        /// <summary>Setter für den <see cref="U1Pflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "U1PFL".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetU1Pflicht(string name, int index)
        {
            // When this flag is empty, other records may still require a value, so an empty string
            // here is not rejected on reading.
            U1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region Datum Entscheidung U1-Teilnahmepflicht
        /// <summary>Setter für den <see cref="DatumEntscheidungU1Pflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "DATENTU1".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetDatumEntscheidungU1Pflicht(string name, int index)
        {
            DatumEntscheidungU1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion
        #region Gültigkeit der U1-Teilnahmepflicht
        /// <summary>Setter für den <see cref="DatumU1Pflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "GUELTU1".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetDatumU1Pflicht(string name, int index)
        {
            DatumU1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion
        #region BBNR entscheidende Krankenkasse
        /// <summary>Setter für den <see cref="BbnrKrankenkasseU1Pflicht"/></summary>
        /// <param name="name">Name des Feldes, hier: "BBNRENTU1".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetBbnrKrankenkasseU1Pflicht(string name, int index)
        {
            BbnrKrankenkasseU1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion
        #region Reserve
        /// <summary>Setter für den <see cref="Reserve"/></summary>
        /// <param name="name">Name des Feldes, hier: "RESERVE".</param>
        /// <param name="index">Der Index bei Mehrfachfeldern.</param>
        private void SetReserve(string name, int index)
        {
            // Reserve is read and written back as it stands, so its content survives a read and
            // write round trip.
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion
        #endregion

        #region Felderinhalt
        /// <summary>Sofortmeldepflicht gemäß der SOLRATIA-Richtlinie (DEÜV 1.2, Anlage 1, SpaltenNr. 6), <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "SOFOPFL". </summary>
        /// <value><para>„0" = nicht sofortmeldepflichtig</para><para>„1" = sofortmeldepflichtig</para></value>
        public string SofortMeldepflicht { get; set; }

        /// <summary>Datum der Entscheidung über Sofortmeldepflicht, <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "DATENTSO".</summary>
        public string DatumEntscheidungSofortMeldepflicht { get; set; }

        /// <summary>Datum des Inkrafttretens der Sofortmeldepflicht, <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "GUELTSO".</summary>
        public string DatumSofortMeldepflicht { get; set; }

        /// <summary>BBNR der entscheidenden Krankenkasse der Sofortmeldepflicht, <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "BBNRENTSO".</summary>
        public string BbnrKrankenkasseSofortMeldepflicht { get; set; }

        /// <summary>Insolvenzgeldumlagepflichtgemäß der SOLRATIA-Richtlinie (DEÜV 3.0, Anlage 1, SpaltenNr. 6), <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "INSOLVUPFL". </summary>
        /// <value>
        /// <para>„0" = Kassenangabe für IUmlPfl fehlt (alt)</para>
        /// <para>„1" = Arbeitnehmer unterliegen der Insolvenzumlagepflicht (neu)</para>
        /// <para>space</para>
        /// </value>
        public string InsolvenzgeldumlagePflicht { get; set; }

        /// <summary>Entscheidung Insolvenzgeldumlagepflicht, <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "DATENTIU".</summary>
        public string DatumEntscheidungInsolvenzgeldumlagePflicht { get; set; }

        /// <summary>Gültigkeit der Insolvenzgeldumlagepflicht, <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "GUELTIU".</summary>
        public string DatumInsolvenzgeldumlagePflicht { get; set; }

        /// <summary>BBNR der entscheidenden Krankenkasse der Insolvenzgeldumlagepflicht, <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "BBNRENTIU".</summary>
        public string BbnrKrankenkasseInsolvenzgeldumlagePflicht { get; set; }

        /// <summary>U1-Teilnahmepflichtgemäß der SOLRATIA-Richtlinie (DEÜV 3.0, Anlage 1, SpaltenNr. 7), <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "U1PFL". </summary>
        /// <value>
        /// <para>„0" (Teilnahmepflicht wurde verneint)</para>
        /// <para>„1" (Teilnahmepflicht wurde bejaht)</para>
        /// <para>bei fehlender Angabe: Poolkennzeichen W im BSlg Arbeitgeber oder W in den Bsg ASV, ASV_MA, KPQ_Sofort,  KPQ_B*  muss eine Angabe gemacht werden.</para>
        /// </value>
        public string U1Pflicht { get; set; }

        /// <summary>Entscheidung U1-Teilnahmepflicht, <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "DATENTU1".</summary>
        public string DatumEntscheidungU1Pflicht { get; set; }

        /// <summary>Gültigkeit der U1-Teilnahmepflicht, <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "GUELTU1".</summary>
        public string DatumU1Pflicht { get; set; }

        /// <summary>BBNR der entscheidenden Krankenkasse der U1-Teilnahmepflicht, <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "BBNRENTU1".</summary>
        public string BbnrKrankenkasseU1Pflicht { get; set; }

        /// <summary>Reserve, <br /> Datenbausteintyp "DBTN", <br /> Feldbezeichner "RESERVE"</summary>
        public string Reserve { get; set; }
        #endregion

        /// <summary>Der Inhalt der gesamte Baustein als standardisierter bzw. Aktueller Puffer.
        /// Es wird der Aktuelle Inhalt der Klasse zurückgegeben, d. h. auch mögliche Änderungen aus den Felder werden überprüft und übergeben.
        /// </summary>
        public override string ToString()
        {
            // Kennung is reset from SteinTyp so that the written record always starts with this
            // type's identifier, even if Kennung was changed or never read.
            Kennung = GetSteinTyp(SteinTyp);
            // The field list is rebuilt so that it captures the current property values instead of
            // the ones read by the constructor. Changes made to the properties after parsing
            // therefore appear in the output.
            CFeld felder = SetFelder();
            // The buffer starts empty and grows only through the field values appended below. Its
            // final length comes from the field widths, not from Laenge.
            var buffer = new System.Text.StringBuilder(string.Empty);

            // Feldhelper versorgen und Rückgabewerte zur Übergabe sammeln
            foreach (CFeld.Feld item in felder.Felder)
            {
                // Fields are appended in table order, one value per field, so the result has the
                // same layout as the input record.
                buffer.Append(felder.GetFieldValue(item.Name, item.FieldValue));
            }

            // The result is the whole record as one string. Any offset is not included, because
            // only the field values are appended.
            return buffer.ToString();
        }
    }
}
