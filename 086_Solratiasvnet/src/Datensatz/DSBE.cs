/*
 * Parses one fixed-width DSBE record line into typed properties and rebuilds such a line from
 * them. The line constructor picks a field table by version, calls each field's setter delegate to
 * read its slice through CFeldHelper, and lets the flag setters parse the optional DBBF, DBMI and
 * DBHB blocks that follow the fixed part at running offsets; the text after them goes to DBFE.
 * ToString(string) reuses the same table, filled with the current property values, and appends the
 * blocks it holds in the same order. Zeile, CFeldHelper, MinSatzLaenge and the Has flags are
 * shared between these steps, so the order in which they are assigned matters.
 */
namespace Solratia.svnet.Datensatz
{
    using System;
    using System.Text;
    using Solratia.svnet.Baustein;
    using Solratia.svnet.Feld;

    /// <summary>
    /// Repräsentiert ein DSBE Datensatz.
    /// </summary>
    public class DSBE : Datensatz.DatensatzGemeinsam
    {
        #region Felder

        #region Fehlersatz Beschreibung

        /// <summary>
        /// Nebenversionsnummer (neue/geänderte Fehlerbeschreibungsfelder)
        /// </summary>
        public string NebenversionsNr { get; set; }

        /// <summary>
        /// Versionsnummer des Kernprüfprogramms
        /// </summary>
        public string VersionsNrKernPruefProgr { get; set; }

        /// <summary>
        /// Wert: 0 - im DSBE ist in Bytre 10, FEAN "00"
        /// Wert: 1 - im DSBE ist in Bytre 10, FEAN > "00"
        /// Wert: 2 - im DSBE ist in Bytre 10, FEAN "00" und DBBF vorhanden
        /// Wert: 3 - im DSBE ist in Bytre 10, FEAN > "00" und DBBF vorhanden
        /// </summary>
        public int FehlerKennzeichen { get; set; }

        /// <summary>
        /// Anzahl der aufgetretenen Fehler 
        /// </summary>
        public int FehlerAnzahl { get; set; }

        #endregion

        #region Absender

        /// <summary>
        /// Name 1 des Arbeitgebers oder der Abrechnungsstelle
        /// </summary>
        public string Name1Arbeitgeber { get; set; }

        /// <summary>
        /// Name 2 des Arbeitgebers oder der Abrechnungsstelle
        /// </summary>
        public string Name2Arbeitgeber { get; set; }

        #endregion

        #region Sozialversicherungsdaten

        /// <summary>
        /// Name 3 des Arbeitgebers oder der Abrechnungsstelle
        /// </summary>
        public string Name3Arbeitgeber { get; set; }

        #endregion

        #region Annahmestelle Zusatzdaten

        /// <summary>
        /// Postleitzahl des Arbeitgebers oder der Abrechnungsstelle
        /// </summary>
        public string PlzBetrieb { get; set; }

        /// <summary>
        /// Ort des Arbeitgebers oder der Abrechnungsstelle
        /// </summary>
        public string OrtBetrieb { get; set; }

        /// <summary>
        /// Aktenzeichen des Verursachers
        /// </summary>
        public string AktenzeichenVerursacher { get; set; }
        #endregion

        #region Bausteinanfang

        /// <summary>
        /// BBNR des Verursachers
        /// </summary>
        public string BbnrVerursacher { get; set; }

        /// <summary>
        /// Straße des Arbeitgebers oder der Abrechnungsstelle
        /// </summary>
        public string StrasseBetrieb { get; set; }

        /// <summary>
        /// Hausnummer des Arbeitgebers oder der Abrechnungsstelle
        /// Ist Pflicht im NachrichtenIn
        /// ist KANN im NachrichtenOut;
        /// </summary>
        public string HausNrBetrieb { get; set; }

        #endregion
        #region Headerblockl

        /// <summary>
        /// Betriebsnummer der Abrechnungsstelle
        /// </summary>
        public string BbnrAbrechnungsStelle { get; set; }

        /// <summary>
        /// BBNR der Versorgungseinrichtung
        /// </summary>
        public string BbnrVersorgungsEinrichtung { get; set; }

        /// <summary>
        /// Mitgliedsnummer bei der Versorgungseinrichtung
        /// </summary>
        public string Mitgliedsnummer { get; set; }

        /// <summary>
        /// Abgerechneter Monat
        /// </summary>
        public string AbgerechnungsMonat { get; set; }

        #endregion

        #region Mitgliedsdaten

        /// <summary>
        /// verarbeiteter Monat
        /// </summary>
        public string VerarbeitungsMonat { get; set; }

        /// <summary>
        /// Meldevorgang
        /// </summary>
        public string Meldevorgang { get; set; }

        /// <summary>
        /// Vorzeichen Sozialversicherungstage
        /// </summary>
        public string VorzSozialversTage { get; set; }

        /// <summary>
        /// Sozialversicherungstage
        /// </summary>
        public string SozialversTage { get; set; }

        /// <summary>
        /// Vorzeichen laufendes Arbeits entgelt
        /// </summary>
        public string VorzLfdEntgelt { get; set; }

        /// <summary>
        /// Laufendes Arbeitsentgelt
        /// </summary>
        public string LfdEntgelt { get; set; }

        /// <summary>
        /// Internkennung Werte 0 - 4 
        /// </summary>
        public string Internkennung { get; set; }

        /// <summary>
        /// Vorzeichen Einmalzahlung
        /// </summary>
        public string VorzEinmalzahlung { get; set; }

        /// <summary>
        /// Einmalzahlung im Abrechnungszeitraum
        /// </summary>
        public string Einmalzahlung { get; set; }

        /// <summary>
        /// Vorzeichen Einmalzahlung außerhalb des Abrechnungszeitraum
        /// </summary>
        public string VorzBemGrLageEinmalzahlung { get; set; }
        /// <summary>
        /// Einmalzahlung außerhalb des Abrechnungszeitraum
        /// </summary>
        public string BemGrLageEinmalzahlung { get; set; }

        /// <summary>
        /// Kennzeichen Beitragszahlung Werte 1 - 3
        /// </summary>
        public string KennzBeitragsZahlung { get; set; }

        /// <summary>
        /// Vorzeichen Pflichtbeitrag
        /// </summary>
        public string VorzPflichtBeitrag { get; set; }

        /// <summary>
        /// Pflichtbeitrag
        /// </summary>
        public string PflichtBeitrag { get; set; }
        #endregion

        #region Bausteine Flags

        /// <summary>
        /// Gibt an ob der Datensatz ein DBBF enthält.
        /// </summary>
        public bool HasDBBF { get; set; }

        #endregion

        #region Bausteinende
        /// <summary>
        /// Bei der Übertragung auf Datenträgern mit mehreren Datensätzen
        /// wird der Datensatz des Produkts, das einen Datenträger erstellt, mit 'LBS'
        /// aufgefüllt. Zum Beispiel beim Java-Client werden die Datensätze auf 'LBSJC' aufgefüllt.
        /// </summary>
        public string ProduktId { get; set; }

        /// <summary>
        /// In einem Produkt (Datensatzersteller) können Modifikationen auftreten,
        /// die nicht unter einer neuen Versionsnummer geführt werden (Betaversion).
        /// </summary>
        public string ModifikationsId { get; set; }

        /// <summary>
        /// Identifikationsmerkmal des Datensatzes.
        /// </summary>
        public string DatensatzId { get; set; }

        #endregion

        /// <summary>
        /// Gibt an ob der Datensatz ein DBMI enthält.
        /// </summary>
        public bool HasDBMI { get; set; }

        /// <summary>
        /// Gibt an ob der Datensatz ein DBHB enthält.
        /// </summary>
        public bool HasDBHB { get; set; }

        /// <summary>
        /// Reserve 1
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// Reserve 2
        /// </summary>
        public string Reserve2 { get; set; }

        /// <summary>
        /// Reserve 3
        /// </summary>
        public string Reserve3 { get; set; }

        #region Bausteine

        /// <summary>
        /// DBFE
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// DBBF
        /// </summary>
        public DBBF DBBF;

        /// <summary>
        /// DBMI
        /// </summary>
        public DBMI DBMI;

        /// <summary>
        /// DBHB
        /// </summary>
        public DBHB DBHB;

        #endregion

        #endregion

        /// <summary>
        /// Konstruiert ein DSBE Objekt.
        /// </summary>
        public DSBE()
        {
            // Only the record type and the version limit are set here; no line is parsed, so every
            // field and block keeps its default until a caller assigns it or calls
            // ToString(string).
            this.InitDatensatz();
        }

        /// <summary>
        /// Initialisiert den Satz
        /// </summary>
        private void InitDatensatz()
        {
            // Called from both constructors and again at the start of ToString(string), so SatzTyp
            // is DSBE whenever a line is parsed or built, and GetSatzTyp can be used for messages
            // and for the KE field.
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSBE;
            // "04" is the highest of the versions that SetFelder maps to the 447-character layout;
            // versions "02" and "03" share that layout.
            this.MaxVersionNr = "04";
        }

        /// <summary>
        /// Konstruiert ein DSBE Objekt.
        /// </summary>
        /// <param name="zeile">Rohdatenzeile</param>
        public DSBE(string zeile)
        {
            // Init
            this.InitDatensatz();

            // Prüfe Zeile
            if (string.IsNullOrEmpty(zeile))
            {
                // A null or empty line is rejected before any field is read. The message can name
                // the record type through GetSatzTyp only because InitDatensatz has already set
                // SatzTyp one step earlier.
                throw new ArgumentException("Der Puffer für den \"" + this.GetSatzTyp(this.SatzTyp) + "\" darf nicht leer sein!");
            }

            int nr;
            if (!string.IsNullOrEmpty(zeile) && (zeile.Length > 6))
            {
                if (int.TryParse(zeile.Substring(4, 2), out nr))
                {
                    this.VersionsNr = zeile.Substring(4, 2);
                }
            }

            // Zeile must hold the raw line before SetFelder runs: the field table is built over
            // it, and the DBBF, DBMI and DBHB setters hand it to their block constructors together
            // with a start position.
            this.Zeile = zeile;

            // A line whose first nine characters are "DSBE" followed by "BVBEI" matches the older
            // layout, where KE fills positions 1-4 and VF 5-9, so its version sits at 40-41. Any
            // other line is read with the version at 5-6, as in the 447-character layout; for
            // example a line starting "DSBE03" gets version "03".
            if (this.Zeile.StartsWith("DSBEBVBEI"))
            {
                this.VersionsNr = this.GetVersionsNr(zeile, 40, 41);
            }
            else
            {
                // The positions passed to GetVersionsNr are the 1-based VERNR bounds that the two
                // field tables in SetFelder declare.
                this.VersionsNr = this.GetVersionsNr(zeile, 5, 6);
            }

            // Set Felder
            CFeld h = this.SetFelder(this.VersionsNr);
            // The last entry of either table is RESERVE2, so StelleBis here is 447 for versions 02
            // to 04 and 377 for the rest, the same value SetFelder has just stored in
            // MinSatzLaenge.
            this.AssertMinSatzLaenge(h.Felder[h.Felder.Count - 1].StelleBis);
            // CFeldHelper has to be assigned before the loop below, because every setter delegate
            // reads its value through this.CFeldHelper and not through the local h.
            this.CFeldHelper = h;

            // Setze Werte
            foreach (CFeld.Feld f in h.Felder)
            {
                // Fields run in table order, which is ascending position. That order matters:
                // where the table has MMBF (position 68), its setter builds DBBF before the MMMI
                // setter computes the DBMI start from it, and both run before the MMHB setter,
                // which adds the lengths of both. The 0 passed as index is handed on to the
                // getters unchanged.
                f.Setter(f.Name, 0);
            }

            // Only a line longer than the fixed part can carry trailing blocks or DBFE text; a
            // line of exactly MinSatzLaenge characters skips this and keeps DbfeContainer as it
            // was before.
            if (zeile.Length > this.MinSatzLaenge)
            {
                // The offset repeats the sums used by SetHasDBMI and SetHasDBHB, so it ends just
                // past the last accepted block. Example: 447 layout, a DBBF reporting Laenge 20
                // and LaengeBf 30, no DBMI and no DBHB, gives offset 50 and a DBFE start of 447 +
                // 50 = 497.
                int offset = 0;
                // The flags read here are the values the setters left behind, which are false when
                // a block's identifier check failed, so a rejected block adds nothing to the
                // offset and its characters become part of the DBFE text.
                if (this.HasDBBF)
                {
                    // A DBBF takes its own Laenge plus LaengeBf characters, the same two terms
                    // SetHasDBMI and SetHasDBHB add when they place the following blocks.
                    offset += this.DBBF.Laenge + this.DBBF.LaengeBf;
                }

                if (this.HasDBMI)
                {
                    offset += this.DBMI.Laenge;
                }

                // The DBHB is added last, matching its position after DBBF and DBMI in the line
                // and in ToString(string).
                if (this.HasDBHB)
                {
                    offset += this.DBHB.Laenge;
                }

                // Substring counts from 0, so index MinSatzLaenge is the first character after the
                // 1-based fixed fields; for example index 447 follows RESERVE2 at positions
                // 446-447.
                int start = this.MinSatzLaenge + offset;
                // Greater-or-equal means a line ending exactly at start yields an empty DBFE text,
                // while a line shorter than the blocks claim leaves DbfeContainer unchanged
                // instead of letting Substring throw.
                if (this.Zeile.Length >= start)
                {
                    // Bis zu diesem Zeitpunkt sind nur die Felder des eigentlichen DSBE gesetzt.
                    // DBBF/MI/HB sind noch wie im Rohdatenstring....
                    this.DbfeContainer = this.Zeile.Substring(this.MinSatzLaenge + offset);
                }
            }

            // DBFE is created in every case, from the remainder found above or from whatever
            // DbfeContainer already held when the line had no trailing text.
            this.SetDBFE(this.DbfeContainer);
        }

        /// <summary>
        /// Setzt die Felder des DSBE
        /// </summary>
        /// <param name="versionsNr">Versionsnummer des DSBE</param>
        /// <returns>Liste der Felder in Abhängigkeit der Versionsnummer</returns>
        private CFeld SetFelder(string versionsNr)
        {
            // The table is built over this.Zeile, so the constructor sets Zeile first. Each entry
            // also receives the current property value as its FieldValue; during parsing these are
            // still defaults apart from VersionsNr, while ToString(string) relies on them being
            // the values to write.
            CFeld feld = new CFeld(this.Zeile, 0);

            // Versions "02", "03" and "04" select the 447-character layout; null and any other
            // value, such as "01", fall into the 377-character layout below. Positions are 1-based
            // and inclusive, and each length equals StelleBis - StelleVon + 1, for example 16 to
            // 30 gives 15.
            if (versionsNr != null && (versionsNr == "04" || versionsNr == "03" || versionsNr == "02"))
            {
                // MinSatzLaenge is set before the loop calls any setter because SetHasDBBF uses it
                // as the start of the first trailing block; 447 is the end of RESERVE2, the last
                // field added in this branch.
                this.MinSatzLaenge = 447;
                feld.Add(new CFeld.Feld(
                    1,
                    4,
                    4,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "KE",
                    this.SetKennung,
                    this.Kennung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // In this layout VERNR follows KE directly at 5-6, the positions the constructor
                // reads for any line that does not start with "DSBEBVBEI".
                feld.Add(new CFeld.Feld(
                    5,
                    6,
                    2,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VERNR",
                    this.SetVersionsNr,
                    this.VersionsNr,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // Positions 7-8 depend on the version: "02" maps them to NebenversionsNr as a
                // numeric field, "03" and "04" to Reserve1 as free text. Both variants keep a
                // width of two, so every later position is identical for the three versions.
                if (versionsNr != null && versionsNr == "02")
                {
                    feld.Add(new CFeld.Feld(
                        7,
                        8,
                        2,
                        CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "NEVERNR",
                        this.SetNebenversionsNr,
                        this.NebenversionsNr,
                        BausteinGemeinsam.BauSteinTyp.Ohne
                    ));
                }
                else
                {
                    feld.Add(new CFeld.Feld(
                        7,
                        8,
                        2,
                        CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "RESERVE1",
                        this.SetReserve1,
                        this.Reserve1,
                        BausteinGemeinsam.BauSteinTyp.Ohne
                    ));
                }

                // The version of the checking program follows at 9-10 and is declared
                // alphanumeric, so its setter stores it as text.
                feld.Add(new CFeld.Feld(
                    9,
                    10,
                    2,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VERNRKP",
                    this.SetVersionsNrKernPruefProgr,
                    this.VersionsNrKernPruefProgr,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // VF sits at 11-15 here, after the version fields, whereas the older layout places
                // it at 5-9 directly after KE.
                feld.Add(new CFeld.Feld(
                    11,
                    15,
                    5,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VF",
                    this.SetVerfahrensmerkmal,
                    this.Verfahrensmerkmal,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // Sender and receiver numbers are 15 characters each and adjacent, 16-45 here and
                // 10-39 in the older layout.
                feld.Add(new CFeld.Feld(
                    16,
                    30,
                    15,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "BBNRAB",
                    this.SetBbnrAbsender,
                    this.BbnrAbsender,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    31,
                    45,
                    15,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "BBNREP",
                    this.SetBbnrEmpfaenger,
                    this.BbnrEmpfaenger,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // The creation date uses 20 numeric characters in both layouts, 46-65 here and
                // 44-63 in the older one.
                feld.Add(new CFeld.Feld(
                    46,
                    65,
                    20,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "ED",
                    this.SetDatumErstellung,
                    this.ErstellDatum,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // FEKZ and FEAN are one-character numeric fields whose setters use the int getter,
                // so each of FehlerKennzeichen and FehlerAnzahl comes from a single digit
                // position.
                feld.Add(new CFeld.Feld(
                    66,
                    66,
                    1,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "FEKZ",
                    this.SetFehlerKennzeichen,
                    this.FehlerKennzeichen,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    67,
                    67,
                    1,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "FEAN",
                    this.SetFehlerAnzahl,
                    this.FehlerAnzahl,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // Position 68 holds Reserve3 in version "04" but the MMBF flag in "02" and "03".
                // Only the MMBF entry carries BauSteinTyp.DBBF and calls SetHasDBBF, so the
                // constructor never parses a DBBF from a version "04" line and HasDBBF stays false
                // there, which puts the DBMI start at 447.
                if (versionsNr != null && versionsNr == "04")
                {
                    feld.Add(new CFeld.Feld(
                        68,
                        68,
                        1,
                        CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "RESERVE3",
                        this.SetReserve3,
                        this.Reserve3,
                        BausteinGemeinsam.BauSteinTyp.Ohne
                        ));
                }
                else
                {
                    feld.Add(new CFeld.Feld(
                        68,
                        68,
                        1,
                        CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "MMBF",
                        this.SetHasDBBF,
                        this.HasDBBF,
                        BausteinGemeinsam.BauSteinTyp.DBBF
                        ));
                }

                // PROD-ID, MOD-ID, DATENSATZ-ID and DATUM-VERARBEITUNG appear only in this layout;
                // for a line in the older layout their properties are not set from the line at
                // all.
                feld.Add(new CFeld.Feld(
                    69,
                    75,
                    7,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "PROD-ID",
                    this.SetProduktId,
                    this.ProduktId,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // PROD-ID and MOD-ID are both marked MussangabeBedingungen, while DATENSATZ-ID
                // that follows is a Kannangabe of 32 characters.
                feld.Add(new CFeld.Feld(
                    76,
                    83,
                    8,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "MOD-ID",
                    this.SetModifikationsId,
                    this.ModifikationsId,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    84,
                    115,
                    32,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "DATENSATZ-ID",
                    this.SetDatensatzId,
                    this.DatensatzId,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // The processing date is numeric and 20 characters wide, like the creation date
                // ED, and is stored as text by its setter.
                feld.Add(new CFeld.Feld(
                    116,
                    135,
                    20,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "DATUM-VERARBEITUNG",
                    this.SetDatumVerarbeitung,
                    this.DatumVerarbeitung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // From NAME1 on, every position equals the older layout's position plus 70, the
                // extra 2 + 1 + 7 + 8 + 32 + 20 characters taken by positions 7-8, 68 and 69-135.
                // For example NAME1 is 136-165 here and 66-95 there, and RESERVE2 ends at 447
                // instead of 377.
                feld.Add(new CFeld.Feld(
                    136,
                    165,
                    30,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "NAME1",
                    this.SetName1Arbeitgeber,
                    this.Name1Arbeitgeber,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // NAME2, NAME3, STR, NR and BBNRAS are declared Pflichtangabe, while NAME1, PLZ
                // and ORT are Mussangabe; the setters read them the same way either way.
                feld.Add(new CFeld.Feld(
                    166,
                    195,
                    30,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Pflichtangabe,
                    "NAME2",
                    this.SetName2Arbeitgeber,
                    this.Name2Arbeitgeber,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    196,
                    225,
                    30,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Pflichtangabe,
                    "NAME3",
                    this.SetName3Arbeitgeber,
                    this.Name3Arbeitgeber,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    226,
                    258,
                    33,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Pflichtangabe,
                    "STR",
                    this.SetStrasseBetrieb,
                    this.StrasseBetrieb,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    259,
                    267,
                    9,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Pflichtangabe,
                    "NR",
                    this.SetHausNrBetrieb,
                    this.HausNrBetrieb,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    268,
                    272,
                    5,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "PLZ",
                    this.SetPlzBetrieb,
                    this.PlzBetrieb,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    273,
                    306,
                    34,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "ORT",
                    this.SetOrtBetrieb,
                    this.OrtBetrieb,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // AZ-VU is one of the two Kannangabe fields in this table, the other being
                // DATENSATZ-ID.
                feld.Add(new CFeld.Feld(
                    307,
                    326,
                    20,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "AZ-VU",
                    this.SetAktenzeichenVerursacher,
                    this.AktenzeichenVerursacher,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // BBNRVU, BBNRAS and BBNRBV are consecutive 15-character blocks at 327-371, each
                // read as text.
                feld.Add(new CFeld.Feld(
                    327,
                    341,
                    15,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "BBNRVU",
                    this.SetBbnrVerursacher,
                    this.BbnrVerursacher,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    342,
                    356,
                    15,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Pflichtangabe,
                    "BBNRAS",
                    this.SetBbnrAbrechnungsStelle,
                    this.BbnrAbrechnungsStelle,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    357,
                    371,
                    15,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "BBNRBV",
                    this.SetBbnrVersorgungsEinrichtung,
                    this.BbnrVersorgungsEinrichtung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // MNRBV is 17 characters wide, the only field of that width in either table.
                feld.Add(new CFeld.Feld(
                    372,
                    388,
                    17,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "MNRBV",
                    this.SetMitgliedsnummer,
                    this.Mitgliedsnummer,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // ABMO and VEMO are six numeric characters each and are kept as strings, unlike
                // FEKZ and FEAN, which their setters convert to int.
                feld.Add(new CFeld.Feld(
                    389,
                    394,
                    6,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "ABMO",
                    this.SetAbgerechnungsMonat,
                    this.AbgerechnungsMonat,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    395,
                    400,
                    6,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VEMO",
                    this.SetVerarbeitungsMonat,
                    this.VerarbeitungsMonat,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    401,
                    401,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "MEVO",
                    this.SetMeldevorgang,
                    this.Meldevorgang,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // Each amount or count that follows has its own one-character sign field before it
                // (VZSVTG, VZLGA, VZEGA, VZEGAB, VZPB); sign and value are stored as separate
                // strings and are not combined in this code.
                feld.Add(new CFeld.Feld(
                    402,
                    402,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VZSVTG",
                    this.SetVorzSozialversTage,
                    this.VorzSozialversTage,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    403,
                    404,
                    2,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "SVTG",
                    this.SetSozialversTage,
                    this.SozialversTage,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // The sign and amount fields for the running wage and both one-off payments are
                // marked MussangabeBedingungen, while the day count and the mandatory contribution
                // are Mussangabe.
                feld.Add(new CFeld.Feld(
                    405,
                    405,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "VZLGA",
                    this.SetVorzLfdEntgelt,
                    this.VorzLfdEntgelt,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    406,
                    413,
                    8,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "LGA",
                    this.SetLfdEntgelt,
                    this.LfdEntgelt,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // IK is a one-character numeric field, but its setter stores the text rather than
                // an int.
                feld.Add(new CFeld.Feld(
                    414,
                    414,
                    1,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "IK",
                    this.SetInternkennung,
                    this.Internkennung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    415,
                    415,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "VZEGA",
                    this.SetVorzEinmalzahlung,
                    this.VorzEinmalzahlung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    416,
                    424,
                    9,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "EGA",
                    this.SetEinmalzahlung,
                    this.Einmalzahlung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    425,
                    425,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "VZEGAB",
                    this.SetVorzBemGrLageEinmalzahlung,
                    this.VorzBemGrLageEinmalzahlung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    426,
                    433,
                    8,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "EGAB",
                    this.SetBemGrLageEinmalzahlung,
                    this.BemGrLageEinmalzahlung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // BZ is likewise a single numeric character stored as text by
                // SetKennzBeitragsZahlung.
                feld.Add(new CFeld.Feld(
                    434,
                    434,
                    1,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "BZ",
                    this.SetKennzBeitragsZahlung,
                    this.KennzBeitragsZahlung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    435,
                    435,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VZPB",
                    this.SetVorzPflichtBeitrag,
                    this.VorzPflichtBeitrag,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    436,
                    443,
                    8,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "PB",
                    this.SetPflichtBeitrag,
                    this.PflichtBeitrag,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // MMMI and MMHB are the last flags of the fixed part. Their setters parse blocks
                // beyond position 447 and therefore depend on the DBBF having been handled at
                // position 68 earlier in the same loop.
                feld.Add(new CFeld.Feld(
                    444,
                    444,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "MMMI",
                    this.SetHasDBMI,
                    this.HasDBMI,
                    BausteinGemeinsam.BauSteinTyp.DBMI
                    ));

                feld.Add(new CFeld.Feld(
                    445,
                    445,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "MMHB",
                    this.SetHasDBHB,
                    this.HasDBHB,
                    BausteinGemeinsam.BauSteinTyp.DBHB
                    ));

                // RESERVE2 has to remain the last entry, because the constructor takes the last
                // field's StelleBis as the minimum record length.
                feld.Add(new CFeld.Feld(
                    446,
                    447,
                    2,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "RESERVE2",
                    this.SetReserve2,
                    this.Reserve2,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));
            }
            else
            {
                // Layout for every version other than "02" to "04", 377 characters long. It has no
                // MMBF flag, so no DBBF is read from such a line and the DBMI, if announced,
                // starts right at 377.
                this.MinSatzLaenge = 377;
                feld.Add(new CFeld.Feld(
                    1,
                    4,
                    4,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "KE",
                    this.SetKennung,
                    this.Kennung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // VF takes positions 5-9 here, which is why the constructor recognises this layout
                // by the text after KE and not by a version at 5-6.
                feld.Add(new CFeld.Feld(
                    5,
                    9,
                    5,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VF",
                    this.SetVerfahrensmerkmal,
                    this.Verfahrensmerkmal,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    10,
                    24,
                    15,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "BBNRAB",
                    this.SetBbnrAbsender,
                    this.BbnrAbsender,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    25,
                    39,
                    15,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "BBNREP",
                    this.SetBbnrEmpfaenger,
                    this.BbnrEmpfaenger,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // VERNR sits at 40-41 in this layout, the positions the constructor reads for
                // lines starting "DSBEBVBEI".
                feld.Add(new CFeld.Feld(
                    40,
                    41,
                    2,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VERNR",
                    this.SetVersionsNr,
                    this.VersionsNr,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // VERNRKP follows at 42-43, again directly after VERNR as in the newer layout.
                feld.Add(new CFeld.Feld(
                    42,
                    43,
                    2,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VERNRKP",
                    this.SetVersionsNrKernPruefProgr,
                    this.VersionsNrKernPruefProgr,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // ED keeps its 20 numeric characters but starts two positions earlier than in the
                // newer layout, at 44.
                feld.Add(new CFeld.Feld(
                    44,
                    63,
                    20,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "ED",
                    this.SetDatumErstellung,
                    this.ErstellDatum,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    64,
                    64,
                    1,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "FEKZ",
                    this.SetFehlerKennzeichen,
                    this.FehlerKennzeichen,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    65,
                    65,
                    1,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "FEAN",
                    this.SetFehlerAnzahl,
                    this.FehlerAnzahl,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // NAME1 starts at 66, directly after FEAN, because this layout has neither
                // positions 7-8 nor anything corresponding to positions 68-135 of the newer one.
                feld.Add(new CFeld.Feld(
                    66,
                    95,
                    30,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "NAME1",
                    this.SetName1Arbeitgeber,
                    this.Name1Arbeitgeber,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    96,
                    125,
                    30,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Pflichtangabe,
                    "NAME2",
                    this.SetName2Arbeitgeber,
                    this.Name2Arbeitgeber,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    126,
                    155,
                    30,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Pflichtangabe,
                    "NAME3",
                    this.SetName3Arbeitgeber,
                    this.Name3Arbeitgeber,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    156,
                    188,
                    33,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Pflichtangabe,
                    "STR",
                    this.SetStrasseBetrieb,
                    this.StrasseBetrieb,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    189,
                    197,
                    9,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Pflichtangabe,
                    "NR",
                    this.SetHausNrBetrieb,
                    this.HausNrBetrieb,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    198,
                    202,
                    5,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "PLZ",
                    this.SetPlzBetrieb,
                    this.PlzBetrieb,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    203,
                    236,
                    34,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "ORT",
                    this.SetOrtBetrieb,
                    this.OrtBetrieb,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // AZ-VU is the only Kannangabe in this table, at 237-256.
                feld.Add(new CFeld.Feld(
                    237,
                    256,
                    20,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "AZ-VU",
                    this.SetAktenzeichenVerursacher,
                    this.AktenzeichenVerursacher,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    257,
                    271,
                    15,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "BBNRVU",
                    this.SetBbnrVerursacher,
                    this.BbnrVerursacher,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    272,
                    286,
                    15,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Pflichtangabe,
                    "BBNRAS",
                    this.SetBbnrAbrechnungsStelle,
                    this.BbnrAbrechnungsStelle,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    287,
                    301,
                    15,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "BBNRBV",
                    this.SetBbnrVersorgungsEinrichtung,
                    this.BbnrVersorgungsEinrichtung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    302,
                    318,
                    17,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "MNRBV",
                    this.SetMitgliedsnummer,
                    this.Mitgliedsnummer,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // From ABMO on, the sequence of fields and widths is the same as in the newer
                // layout, only 70 positions earlier.
                feld.Add(new CFeld.Feld(
                    319,
                    324,
                    6,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "ABMO",
                    this.SetAbgerechnungsMonat,
                    this.AbgerechnungsMonat,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    325,
                    330,
                    6,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VEMO",
                    this.SetVerarbeitungsMonat,
                    this.VerarbeitungsMonat,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    331,
                    331,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "MEVO",
                    this.SetMeldevorgang,
                    this.Meldevorgang,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    332,
                    332,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VZSVTG",
                    this.SetVorzSozialversTage,
                    this.VorzSozialversTage,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    333,
                    334,
                    2,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "SVTG",
                    this.SetSozialversTage,
                    this.SozialversTage,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    335,
                    335,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "VZLGA",
                    this.SetVorzLfdEntgelt,
                    this.VorzLfdEntgelt,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    336,
                    343,
                    8,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "LGA",
                    this.SetLfdEntgelt,
                    this.LfdEntgelt,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    344,
                    344,
                    1,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "IK",
                    this.SetInternkennung,
                    this.Internkennung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    345,
                    345,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "VZEGA",
                    this.SetVorzEinmalzahlung,
                    this.VorzEinmalzahlung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    346,
                    354,
                    9,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "EGA",
                    this.SetEinmalzahlung,
                    this.Einmalzahlung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    355,
                    355,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "VZEGAB",
                    this.SetVorzBemGrLageEinmalzahlung,
                    this.VorzBemGrLageEinmalzahlung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    356,
                    363,
                    8,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "EGAB",
                    this.SetBemGrLageEinmalzahlung,
                    this.BemGrLageEinmalzahlung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    364,
                    364,
                    1,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "BZ",
                    this.SetKennzBeitragsZahlung,
                    this.KennzBeitragsZahlung,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    365,
                    365,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "VZPB",
                    this.SetVorzPflichtBeitrag,
                    this.VorzPflichtBeitrag,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                feld.Add(new CFeld.Feld(
                    366,
                    373,
                    8,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "PB",
                    this.SetPflichtBeitrag,
                    this.PflichtBeitrag,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));

                // MMMI and MMHB at 374 and 375 play the same role as 444 and 445 in the newer
                // layout; the block setters use MinSatzLaenge 377 as their base here.
                feld.Add(new CFeld.Feld(
                    374,
                    374,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "MMMI",
                    this.SetHasDBMI,
                    this.HasDBMI,
                    BausteinGemeinsam.BauSteinTyp.DBMI
                    ));

                feld.Add(new CFeld.Feld(
                    375,
                    375,
                    1,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "MMHB",
                    this.SetHasDBHB,
                    this.HasDBHB,
                    BausteinGemeinsam.BauSteinTyp.DBHB
                    ));

                // RESERVE2 ends at 377, matching the MinSatzLaenge set at the start of this
                // branch.
                feld.Add(new CFeld.Feld(
                    376,
                    377,
                    2,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Mussangabe,
                    "RESERVE2",
                    this.SetReserve2,
                    this.Reserve2,
                    BausteinGemeinsam.BauSteinTyp.Ohne
                    ));
            }

            // The constructor keeps the returned table in CFeldHelper for the setters, while
            // ToString(string) uses it only locally to format the fields.
            return feld;
        }

        /// <summary>
        /// Set DBFE
        /// </summary>
        /// <param name="dbfeZeile">zeile</param>
        private void SetDBFE(string dbfeZeile)
        {
            // Replaces any earlier DBFE object; the text passed in may be empty when the line ends
            // exactly after the last accepted block.
            this.DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// Set NebenversionsNr
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetNebenversionsNr(string name, int index)
        {
            // Reached only through the version "02" table, which wires positions 7-8 to this
            // setter; versions "03" and "04" send the same positions to Reserve1 instead.
            this.NebenversionsNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set VersionsNrKernPruefProgr
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetVersionsNrKernPruefProgr(string name, int index)
        {
            // Stored as a string because the field is declared alphanumeric in both layouts.
            this.VersionsNrKernPruefProgr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set FehlerKennzeichen
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetFehlerKennzeichen(string name, int index)
        {
            // Uses the int getter, unlike most setters here, which store strings; the value comes
            // from position 66 or 64 depending on the layout.
            this.FehlerKennzeichen = this.CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Set FehlerAnzahl
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetFehlerAnzahl(string name, int index)
        {
            // Same single-character int conversion as FehlerKennzeichen, from position 67 in the
            // newer layout or 65 in the older one.
            this.FehlerAnzahl = this.CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// SetHasDBBF
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetHasDBBF(string name, int index)
        {
            // The raw flag only announces a DBBF; the block is then parsed from the character
            // right after the fixed part.
            this.HasDBBF = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBBF)
            {
                // The DBBF starts at MinSatzLaenge, so SetFelder must have set that value before
                // the loop reaches this setter, which it does before adding any field.
                this.DBBF = new DBBF(this.Zeile, this.MinSatzLaenge);
                // The flag is replaced by the block's own identifier check, so a mismatching DBBF
                // leaves HasDBBF false and adds nothing to the DBMI, DBHB and DBFE offsets; the
                // DBBF object itself stays assigned.
                this.HasDBBF = this.DBBF.KennungKorrekt;
            }
        }

        /// <summary>
        /// Set ProduktId
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetProduktId(string name, int index)
        {
            // Filled only by the 447-character layout at 69-75; for a line in the older layout
            // ProduktId stays null.
            this.ProduktId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set ModifikationsId
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetModifikationsId(string name, int index)
        {
            // Positions 76-83, present only in the 447-character layout.
            this.ModifikationsId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set DatensatzId
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetDatensatzId(string name, int index)
        {
            // The 32 characters at 84-115, read only in the 447-character layout.
            this.DatensatzId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Datum der Verarbeitung des Datensatzes.
        /// </summary>
        public string DatumVerarbeitung { get; set; }

        /// <summary>
        /// Set DatumVerarbeitung
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetDatumVerarbeitung(string name, int index)
        {
            // Positions 116-135 of the 447-character layout, stored as text and not converted to a
            // date.
            this.DatumVerarbeitung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set Name1Arbeitgeber
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetName1Arbeitgeber(string name, int index)
        {
            // Positions 136-165 in the newer layout and 66-95 in the older one; the other name and
            // address setters follow the same pattern, shifted by 70 between the layouts.
            this.Name1Arbeitgeber = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set Name2Arbeitgeber
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetName2Arbeitgeber(string name, int index)
        {
            // The second name line at 166-195, or 96-125 in the older layout.
            this.Name2Arbeitgeber = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set Name3Arbeitgeber
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetName3Arbeitgeber(string name, int index)
        {
            // The third name line at 196-225, or 126-155 in the older layout.
            this.Name3Arbeitgeber = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set StrasseBetrieb
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetStrasseBetrieb(string name, int index)
        {
            // The street uses 33 characters, 226-258 or 156-188.
            this.StrasseBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set HausNrBetrieb
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetHausNrBetrieb(string name, int index)
        {
            // Read the same way for every version; this setter checks nothing about whether the
            // field is filled.
            this.HausNrBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set PlzBetrieb
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetPlzBetrieb(string name, int index)
        {
            // Five characters, 268-272 or 198-202, kept as text.
            this.PlzBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set OrtBetrieb
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetOrtBetrieb(string name, int index)
        {
            // The place name uses 34 characters, 273-306 or 203-236.
            this.OrtBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set AktenzeichenVerursacher
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetAktenzeichenVerursacher(string name, int index)
        {
            // A Kannangabe in both tables, so the value read may be blank.
            this.AktenzeichenVerursacher = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set BbnrVerursacher
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetBbnrVerursacher(string name, int index)
        {
            // 15 characters at 327-341 or 257-271.
            this.BbnrVerursacher = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set BbnrAbrechnungsStelle
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            // 15 characters at 342-356 or 272-286.
            this.BbnrAbrechnungsStelle = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set BbnrVersorgungsEinrichtung 
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetBbnrVersorgungsEinrichtung(string name, int index)
        {
            // 15 characters at 357-371 or 287-301.
            this.BbnrVersorgungsEinrichtung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set Mitgliedsnummer
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetMitgliedsnummer(string name, int index)
        {
            // 17 characters at 372-388 or 302-318, stored as text.
            this.Mitgliedsnummer = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set AbgerechnungsMonat
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetAbgerechnungsMonat(string name, int index)
        {
            // Six numeric characters at 389-394 or 319-324, kept as a string.
            this.AbgerechnungsMonat = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set VerarbeitungsMonat 
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetVerarbeitungsMonat(string name, int index)
        {
            // Six numeric characters at 395-400 or 325-330, directly after the billed month.
            this.VerarbeitungsMonat = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set Meldevorgang
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetMeldevorgang(string name, int index)
        {
            // One character at 401 or 331.
            this.Meldevorgang = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set VorzSozialversTage
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetVorzSozialversTage(string name, int index)
        {
            // The sign belonging to SozialversTage, one character at 402 or 332.
            this.VorzSozialversTage = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set SozialversTage 
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetSozialversTage(string name, int index)
        {
            // The two-digit count at 403-404 or 333-334 is kept as a string; its sign lives
            // separately in VorzSozialversTage.
            this.SozialversTage = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set VorzLfdEntgelt
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetVorzLfdEntgelt(string name, int index)
        {
            // The sign belonging to LfdEntgelt, at 405 or 335.
            this.VorzLfdEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set LfdEntgelt 
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetLfdEntgelt(string name, int index)
        {
            // Eight numeric characters at 406-413 or 336-343, stored without the sign from VZLGA.
            this.LfdEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set Internkennung
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetInternkennung(string name, int index)
        {
            // Numeric in the table but stored as a string, unlike FEKZ and FEAN, which go through
            // the int getter.
            this.Internkennung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set VorzEinmalzahlung
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetVorzEinmalzahlung(string name, int index)
        {
            // The sign belonging to Einmalzahlung, at 415 or 345.
            this.VorzEinmalzahlung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set Einmalzahlung 
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetEinmalzahlung(string name, int index)
        {
            // Nine characters at 416-424 or 346-354, one more than LfdEntgelt and
            // BemGrLageEinmalzahlung.
            this.Einmalzahlung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set VorzBemGrLageEinmalzahlung
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetVorzBemGrLageEinmalzahlung(string name, int index)
        {
            // The sign belonging to BemGrLageEinmalzahlung, at 425 or 355.
            this.VorzBemGrLageEinmalzahlung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set BemGrLageEinmalzahlung 
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetBemGrLageEinmalzahlung(string name, int index)
        {
            // Eight numeric characters at 426-433 or 356-363, stored as text.
            this.BemGrLageEinmalzahlung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set KennzBeitragsZahlung
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetKennzBeitragsZahlung(string name, int index)
        {
            // One numeric character at 434 or 364, kept as a string.
            this.KennzBeitragsZahlung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set VorzPflichtBeitrag
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetVorzPflichtBeitrag(string name, int index)
        {
            // The sign belonging to PflichtBeitrag, at 435 or 365.
            this.VorzPflichtBeitrag = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set PflichtBeitrag 
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetPflichtBeitrag(string name, int index)
        {
            // Eight numeric characters at 436-443 or 366-373, the last value field before the
            // block flags.
            this.PflichtBeitrag = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// SetHasDBMI
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetHasDBMI(string name, int index)
        {
            // The DBMI start depends on whether a DBBF was accepted, which is why this setter has
            // to run after the MMBF setter in the constructor loop.
            this.HasDBMI = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBMI)
            {
                // Example: in the 447 layout without an accepted DBBF the DBMI starts at 447; in
                // the older layout it starts at 377 because no DBBF is read there.
                int startDBMI = this.MinSatzLaenge;
                if (this.HasDBBF)
                {
                    // Uses the HasDBBF value already corrected by the DBBF identifier check, so a
                    // rejected DBBF does not shift the DBMI.
                    startDBMI += this.DBBF.Laenge + this.DBBF.LaengeBf;
                }

                this.DBMI = new DBMI(this.Zeile, startDBMI);
                // As with DBBF, a failed identifier check clears the flag, so the DBHB start and
                // the DBFE offset ignore this block.
                this.HasDBMI = this.DBMI.KennungKorrekt;
            }
        }

        /// <summary>
        /// SetHasDBHB
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetHasDBHB(string name, int index)
        {
            // The DBHB is the last of the three blocks, so its start sums every block accepted
            // before it.
            this.HasDBHB = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBHB)
            {
                // Example: 447 layout with no DBBF and an accepted DBMI reporting Laenge 60 gives
                // a DBHB start of 447 + 60 = 507.
                int startDBHB = this.MinSatzLaenge;
                if (this.HasDBBF)
                {
                    startDBHB += this.DBBF.Laenge + this.DBBF.LaengeBf;
                }

                if (this.HasDBMI)
                {
                    startDBHB += this.DBMI.Laenge;
                }

                this.DBHB = new DBHB(this.Zeile, startDBHB);
                // Only a DBHB that passes its identifier check keeps the flag true, and only then
                // does the constructor add DBHB.Laenge to the DBFE offset.
                this.HasDBHB = this.DBHB.KennungKorrekt;
            }
        }

        /// <summary>
        /// Set Reserve1 
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetReserve1(string name, int index)
        {
            // Mapped only in versions "03" and "04", positions 7-8.
            this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set Reserve2
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetReserve2(string name, int index)
        {
            // The final two characters in both layouts, 446-447 or 376-377.
            this.Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set Reserve3 
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes --> wird nicht verwendet</param>
        private void SetReserve3(string name, int index)
        {
            // Only version "04" maps position 68 here instead of to the MMBF flag.
            this.Reserve3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gibt einen String mit der Feldkonfiguration und den Daten zurück
        /// </summary>
        /// <param name="versionsNr">Die Versionnummer für die der DSBE rekonstruiert werden soll.</param>
        /// <returns>Rohdatenzeile mit den Sonderzeichen @, ), etc.</returns>
        public string ToString(string versionsNr)
        {
            // Restores the record type and version limit; SetFelder below also resets
            // MinSatzLaenge, and the lines after this change Kennung, VersionsNr and the Has
            // flags, so a call changes the object's state. This overload does not replace
            // object.ToString().
            this.InitDatensatz();
            // KE is derived from SatzTyp rather than taken from a parsed line, so the written
            // record is identified by the class's type.
            this.Kennung = this.GetSatzTyp(this.SatzTyp); // KE
            // The requested version both fills VERNR and selects the layout; any value other than
            // "02", "03" or "04" yields the 377-character layout.
            this.VersionsNr = versionsNr;
            // The flags must be set before SetFelder, because the table takes the current property
            // values as each field's FieldValue. They follow whether the block objects exist, not
            // the flags left by parsing.
            this.HasDBBF = this.DBBF != null;
            this.HasDBMI = this.DBMI != null;
            this.HasDBHB = this.DBHB != null;

            // 1. Schritt
            // Setze Felder
            CFeld allFields = this.SetFelder(versionsNr);
            StringBuilder imString = new StringBuilder(string.Empty);
            foreach (CFeld.Feld f in allFields.Felder)
            {
                // GetFieldValue turns each field's captured value into its text, in ascending
                // position order, so the fixed part is built left to right up to RESERVE2.
                imString.Append(allFields.GetFieldValue(f.Name, f.FieldValue));
            }

            // 2. Schritt
            // Wenn DBBF vorhanden dann geht es jetzt weiter
            if (this.DBBF != null)
            {
                // Blocks follow in the order the constructor reads them: DBBF, DBMI, DBHB and then
                // DBFE; a different order would shift every later offset when the line is parsed
                // again.
                imString.Append(this.DBBF.ToString());
            }

            // 3. Schritt
            // wenn DBMI vorhanden dann geht es jetzt weiter
            if (this.DBMI != null)
            {
                // The DBMI comes after any DBBF, matching the start SetHasDBMI computes.
                imString.Append(this.DBMI.ToString());
            }

            // 4. Schritt
            // wenn DBHB vorhanden dann geht es jetzt weiter
            if (this.DBHB != null)
            {
                // The DBHB comes after DBBF and DBMI, matching the start SetHasDBHB computes.
                imString.Append(this.DBHB.ToString());
            }

            // 5. Schritt
            // wenn DBFE vorhanden dann geht es jetzt weiter
            imString.Append(this.DBFE?.ToString());

            // When DBFE is null the null-conditional call yields null and StringBuilder.Append
            // adds nothing, so the result then ends with the last block present.
            return imString.ToString();
        }
    }
}
