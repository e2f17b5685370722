/*
 * Reads and writes one fixed-width DSLN record line. The string constructor parses the header
 * through a field table built by SetFelder, which differs between versions "01" and "02". It then
 * walks the variable tail in this order: the UV entries, an optional DBAP block, an optional DBFU
 * block, and whatever remains as DBFE content. Each table entry pairs a position range with a
 * setter used when reading and a current property value used when writing. ToString(versionsNr)
 * rebuilds the table from the properties and appends the tail blocks in the same order. Add
 * appends UV entries built in code and keeps AnzahlUv in step with UvDaten.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// <para>Klasse für den Satztyp "DSLN".</para>
    /// <para>Hier werden Eigenschaften wie Kennung, Versionsnummer, Absender-BBNR, Empfänger-BBNR definiert</para>
    /// </summary>
    public class DSLN : DatensatzGemeinsam
    {
        #region Felder

        /// <summary>
        /// Höchstwert, den DSLN.AnzahlUv haben darf.
        /// </summary>
        private const int MAX_ANZAHL_UVDATEN = 99;

        #endregion //Felder

        #region Assoziationen

        /// <summary>
        /// Dateianlagenbaustein
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// UV-Daten
        /// </summary>
        public List<UVDSLNGTST> UvDaten;

        /// <summary>
        /// Fehlerbaustein
        /// </summary>
        public DBFU DBFU;

        /// <summary>
        /// Arbeitsentgeltbaustein
        /// </summary>
        public DBAP DBAP;

        #endregion //Assoziationen

        #region Konstruktoren

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DSLN"/> Klasse.
        /// </summary>
        public DSLN()
        {
            InitDatensatz();
            // The default constructor is for records assembled in code. DBAP, DBFU and DBFE stay
            // null, and ToString then derives both presence flags as false.
            UvDaten = new List<UVDSLNGTST>();
        }

        /// <summary>
        /// <para>Initialisiert eine neue Instanz der <see cref="DSLN"/> Klasse.</para>
        /// <para>Löst die Eigenschaften anhand des per Parameter mitgegebenen DSLN auf.</para>
        /// </summary>
        /// <param name="zeile">DSLN als string</param>
        public DSLN(string zeile)
        {
            // InitDatensatz runs before the empty check because the exception message below is
            // built from SatzTyp.
            InitDatensatz();
            if (string.IsNullOrEmpty(zeile))
            {
                // Both null and "" are rejected with an ArgumentException, so every later step can
                // assume a non-empty line.
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }

            // The list must exist before the UV loop below adds the parsed entries to it.
            UvDaten = new List<UVDSLNGTST>();

            // Zeile must be assigned before SetFelder, because SetFelder builds its CFeld over
            // Zeile starting at offset 0.
            Zeile = zeile;
            // The version at positions 40–41 is read directly, before any other field, because it
            // decides which layout SetFelder builds. For a version other than "01" or "02", none
            // of the switch cases in SetFelder adds its fields.
            VersionsNr = GetVersionsNr(zeile, 40, 41);
            // Besides returning the table, SetFelder sets MinSatzLaenge to 494.
            CFeld cFeld = SetFelder(VersionsNr);
            // The last field's StelleBis is the end of the fixed part. ANUV ends at 494 in both
            // layouts, so the line is checked against that length before any field is read.
            AssertMinSatzLaenge(cFeld.Felder[cFeld.Felder.Count - 1].StelleBis);
            // Every Set... method reads through CFeldHelper, so it has to be assigned here, before
            // the setter loop runs.
            CFeldHelper = cFeld;

            //Eigenschaften aus dem string auslesen
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Each setter is called with its field name and index 0, and it fills the matching
                // property. After this loop HasDBAP, HasDBFU and AnzahlUv are known, and the tail
                // parsing below depends on all three.
                feld.Setter(feld.Name, 0);
            }
           
            // der DSLN kann mehrere UVs enthalten
            var pos = 0;
            // The bound comes from the two-digit ANUV field, so it lies between 0 and 99. With
            // zero the loop is skipped and LaengeUv stays 0.
            for (var i = 0; i < AnzahlUv; i++)
            {
                // Each entry receives the whole line, the start of the UV area (MinSatzLaenge +
                // pos), its index i and the version. The entry's own Laenge is what moves the tail
                // start forward.
                var uvDaten = new UVDSLNGTST(Zeile, MinSatzLaenge + pos, i, VersionsNr);
                UvDaten.Add(uvDaten);
                // LaengeUv sums the entry lengths. For example, two entries of length n each give
                // 2n, and the optional blocks then start at 494 + 2n.
                LaengeUv = LaengeUv + uvDaten.Laenge;
            }

            // The trailing blocks are parsed only when the line extends beyond the fixed part plus
            // the UV area. A line that ends exactly there leaves DbfeContainer unassigned by this
            // constructor.
            if (zeile.Length > MinSatzLaenge + LaengeUv)
            {
                // HasDBAP came from the one-character MMDBAP flag at position 479. The DBAP block
                // is read first because it sits directly after the UV area.
                if (HasDBAP)
                {
                    // pos is still 0 here, so the DBAP block starts exactly at 494 + LaengeUv.
                    DBAP = new DBAP(Zeile, MinSatzLaenge + LaengeUv + pos);
                    // The flag is replaced by whether the block's identifier matched. A line
                    // flagged for DBAP whose block does not match therefore ends with HasDBAP
                    // false.
                    HasDBAP = DBAP.KennungKorrekt;
                    // Advancing pos by the DBAP length places the DBFU block, if any, right after
                    // it.
                    pos = pos + DBAP.Laenge;
                }
                if (HasDBFU)
                {
                    // The DBFU block starts after the DBAP block when one was read, and otherwise
                    // directly after the UV area.
                    DBFU = new DBFU(Zeile, MinSatzLaenge + LaengeUv + pos);
                    HasDBFU = DBFU.KennungKorrekt;
                    // The DBFU block spans two lengths, its Laenge plus LaengeFu. With DBAP length
                    // a and DBFU lengths b and c, the DBFE content starts at 494 + LaengeUv + a +
                    // b + c.
                    pos = pos + DBFU.Laenge + DBFU.LaengeFu;
                }
                // The comparison uses >=, so a line ending exactly at the computed position gives
                // an empty DbfeContainer. Substring at index Length returns "" and does not throw.
                if (Zeile.Length >= MinSatzLaenge + LaengeUv + pos)
                {
                    // Everything after the fixed part, the UV area and any DBAP/DBFU blocks is
                    // handed over as DBFE content.
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + LaengeUv + pos);
                }
            }
            // SetDBFE is reached on every path through the constructor, including when
            // DbfeContainer was not assigned above.
            SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// Baut die Felder des DSLN entsprechend der abgebildeten Datensatzbeschreibung auf.
        /// </summary>
        /// <param name="versionsNr">Versionsnummer des Datensatzes</param>
        /// <returns>Feldbeschreibung des DSLN</returns>
        private CFeld SetFelder(string versionsNr)
        {
            // The value 494 is the same for both versions and equals the end position of the last
            // field, ANUV. The constructor and its length check depend on this value.
            MinSatzLaenge = 494;

            // The table is built over Zeile from offset 0. Each field's own start and end
            // positions locate its value within that line.
            CFeld felder = new CFeld(Zeile, 0);

            // DSLN-01 Kennung
            felder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "KE", SetKennung, Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-02 Verfahrensmerkmal
            felder.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "VF", SetVerfahrensmerkmal, Verfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-03 Absender-Informationen
            felder.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "BBNRAB", SetBbnrAbsender, BbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-04 Empfaenger-Informationen
            felder.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "BBNREP", SetBbnrEmpfaenger, BbnrEmpfaenger, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-05 Versionsnummer des Datensatzes
            felder.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "VERNR", SetVersionsNr, VersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Positions 42–45 hold NEVERNR and VERNRDSLN in both versions. For "02" they are
            // Mussangabe and for "01" Pflichtangabe, so only the kind of requirement changes, not
            // the layout.
            switch (versionsNr)
            {
                case "02":
                    {
                        // DSLN-06 Nebenversionsnummer des Datensatzes
                        felder.Add(new CFeld.Feld(42, 43, 2, CFeld.Feld.DatenTyp.Numerisch
                            , CFeld.Feld.ArtTyp.Mussangabe
                            , "NEVERNR", SetNebenVersionsNr, NebenVersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));

                        // DSLN-07 Versionsnummer des Datensatzrumpfes
                        felder.Add(new CFeld.Feld(44, 45, 2, CFeld.Feld.DatenTyp.Numerisch
                            , CFeld.Feld.ArtTyp.Mussangabe
                            , "VERNRDSLN", SetVersionKernPr, VersionKernPr, BausteinGemeinsam.BauSteinTyp.Ohne));

                        break;
                    }
                case "01":
                    {
                        // DSLN-06 Nebenversionsnummer des Datensatzes
                        felder.Add(new CFeld.Feld(42, 43, 2, CFeld.Feld.DatenTyp.Numerisch
                            , CFeld.Feld.ArtTyp.Pflichtangabe
                            , "NEVERNR", SetNebenVersionsNr, NebenVersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));

                        // DSLN-07 Versionsnummer des Datensatzrumpfes
                        felder.Add(new CFeld.Feld(44, 45, 2, CFeld.Feld.DatenTyp.Numerisch
                            , CFeld.Feld.ArtTyp.Pflichtangabe
                            , "VERNRDSLN", SetVersionKernPr, VersionKernPr, BausteinGemeinsam.BauSteinTyp.Ohne));

                        break;
                    }
            }

            // DSLN-08 Erstellungsdatum und –uhrzeit der Datei
            felder.Add(new CFeld.Feld(46, 65, 20, CFeld.Feld.DatenTyp.Numerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "ED", SetDatumErstellung, ErstellDatum, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-09 Interner Bereich
            felder.Add(new CFeld.Feld(66, 85, 20, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "INTERN", SetIntern, Intern, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-10 Kennzeichnung Fehlerbaustein
            felder.Add(new CFeld.Feld(86, 86, 1, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "MMFU", SetHasDBFU, HasDBFU, BausteinGemeinsam.BauSteinTyp.DBFU));

            // DSLN-11 Fehlerkennzeichen
            felder.Add(new CFeld.Feld(87, 87, 1, CFeld.Feld.DatenTyp.Numerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-12 Anzahl der Fehler
            felder.Add(new CFeld.Feld(88, 88, 1, CFeld.Feld.DatenTyp.Numerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "FEAN", SetFehlerAnzahl, FehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-13 Reserve1
            felder.Add(new CFeld.Feld(89, 188, 100, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Pflichtangabe
                , "RESERVE1", SetReserve1, Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne));

            // PROD-ID (189–195) and MOD-ID (196–203) keep their positions in both versions. Only
            // the ArtTyp differs: Mussangabe for "02", MussangabeBedingungen for "01".
            switch (versionsNr)
            {
                case "02":
                    {
                        // DSLN-14 Hersteller-ID
                        felder.Add(new CFeld.Feld(189, 195, 7, CFeld.Feld.DatenTyp.AlphaNumerisch
                            , CFeld.Feld.ArtTyp.Mussangabe
                            , "PROD-ID", SetProduktId, ProduktId, BausteinGemeinsam.BauSteinTyp.Ohne));

                        // DSLN-15 Modifikations-ID
                        felder.Add(new CFeld.Feld(196, 203, 8, CFeld.Feld.DatenTyp.AlphaNumerisch
                            , CFeld.Feld.ArtTyp.Mussangabe
                            , "MOD-ID", SetModifikationsId, ModifikationsId, BausteinGemeinsam.BauSteinTyp.Ohne));

                        break;
                    }
                case "01":
                    {
                        // DSLN-14 Hersteller-ID
                        felder.Add(new CFeld.Feld(189, 195, 7, CFeld.Feld.DatenTyp.AlphaNumerisch
                            , CFeld.Feld.ArtTyp.MussangabeBedingungen
                            , "PROD-ID", SetProduktId, ProduktId, BausteinGemeinsam.BauSteinTyp.Ohne));

                        // DSLN-15 Modifikations-ID
                        felder.Add(new CFeld.Feld(196, 203, 8, CFeld.Feld.DatenTyp.AlphaNumerisch
                            , CFeld.Feld.ArtTyp.MussangabeBedingungen
                            , "MOD-ID", SetModifikationsId, ModifikationsId, BausteinGemeinsam.BauSteinTyp.Ohne));

                        break;
                    }
            }

            // DSLN-16 Datensatz-ID
            felder.Add(new CFeld.Feld(204, 235, 32, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "DATENSATZ-ID", SetDatensatzId, DatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-17 Vorgang-ID
            felder.Add(new CFeld.Feld(236, 267, 32, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "VO-ID", SetVorgangsId, VorgangsId, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-18 Kennzeichen Stornierung
            felder.Add(new CFeld.Feld(268, 268, 1, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "KENNZST", SetStornierung, Stornierung, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-19 Reserve2
            felder.Add(new CFeld.Feld(269, 300, 32, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "RESERVE2", SetReserve2, Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-20 Meldeübermittlung
            felder.Add(new CFeld.Feld(301, 301, 1, CFeld.Feld.DatenTyp.Numerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "MMUEB", SetUebermittlung, Uebermittlung, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Here the layouts really diverge. Version "01" has one 100-character Reserve3 over
            // 302–401. Version "02" shrinks Reserve3 to 69 characters (302–370) and fills the rest
            // with UNRS 15 + ZRVON 8 + ZRBIS 8 = 31, since 69 + 31 = 100. As a result BBNRUV
            // starts at 402 in both versions.
            switch (versionsNr)
            {
                case "02":
                    {
                        // DSLN-21 Reserve3
                        felder.Add(new CFeld.Feld(302, 370, 69, CFeld.Feld.DatenTyp.AlphaNumerisch
                            , CFeld.Feld.ArtTyp.Mussangabe
                            , "RESERVE3", SetReserve3, Reserve3, BausteinGemeinsam.BauSteinTyp.Ohne));

                        // DSLN-??.RP Unternehmensnummer
                        felder.Add(new CFeld.Feld(371, 385, 15, CFeld.Feld.DatenTyp.Numerisch
                            , CFeld.Feld.ArtTyp.MussangabeBedingungen
                            , "UNRS", SetUnternehmensNummer, UnternehmensNummer, BausteinGemeinsam.BauSteinTyp.Ohne));

                        // DSLN-??.RP Beginn des Zeitraums
                        felder.Add(new CFeld.Feld(386, 393, 8, CFeld.Feld.DatenTyp.Numerisch
                            , CFeld.Feld.ArtTyp.Mussangabe
                            , "ZRVON", SetZeitraumVon, ZeitraumVon, BausteinGemeinsam.BauSteinTyp.Ohne));

                        // DSLN-??.RP Ende des Zeitraums
                        felder.Add(new CFeld.Feld(394, 401, 8, CFeld.Feld.DatenTyp.Numerisch
                            , CFeld.Feld.ArtTyp.Mussangabe
                            , "ZRBIS", SetZeitraumBis, ZeitraumBis, BausteinGemeinsam.BauSteinTyp.Ohne));

                        break;
                    }
                case "01":
                    {
                        // DSLN-21 Reserve3
                        felder.Add(new CFeld.Feld(302, 401, 100, CFeld.Feld.DatenTyp.AlphaNumerisch
                            , CFeld.Feld.ArtTyp.Mussangabe
                            , "RESERVE3", SetReserve3, Reserve3, BausteinGemeinsam.BauSteinTyp.Ohne));

                        break;
                    }
            }

            // DSLN-22 Betriebsnummer des zuständigen UV-Trägers
            felder.Add(new CFeld.Feld(402, 416, 15, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "BBNRUV", SetBbnrUvTraeger, BbnrUvTraeger, BausteinGemeinsam.BauSteinTyp.Ohne));

            // MNR occupies 417–436 in both versions. "02" marks it MussangabeBedingungen and "01"
            // Mussangabe.
            switch (versionsNr)
            {
                case "02":
                    {
                        // DSLN-23 Mitgliedsnummer
                        felder.Add(new CFeld.Feld(417, 436, 20, CFeld.Feld.DatenTyp.AlphaNumerisch
                            , CFeld.Feld.ArtTyp.MussangabeBedingungen
                            , "MNR", SetMitgliedsNr, MitgliedsNr, BausteinGemeinsam.BauSteinTyp.Ohne));

                        break;
                    }
                case "01":
                    {
                        // DSLN-23 Mitgliedsnummer
                        felder.Add(new CFeld.Feld(417, 436, 20, CFeld.Feld.DatenTyp.AlphaNumerisch
                            , CFeld.Feld.ArtTyp.Mussangabe
                            , "MNR", SetMitgliedsNr, MitgliedsNr, BausteinGemeinsam.BauSteinTyp.Ohne));

                        break;
                    }
            }

            // DSLN-24 PIN
            felder.Add(new CFeld.Feld(437, 441, 5, CFeld.Feld.DatenTyp.Numerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "PIN", SetPin, Pin, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-25 Ifd. Meldungsnummer
            felder.Add(new CFeld.Feld(442, 444, 3, CFeld.Feld.DatenTyp.Numerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "LFDNR", SetLfdNr, LfdNr, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-26 Jahr der Meldung
            felder.Add(new CFeld.Feld(445, 448, 4, CFeld.Feld.DatenTyp.Numerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "JAHR", SetMeldeJahr, MeldeJahr, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-27 Betriebsnummer des Lohnzahlenden Betriebes (im Meldejahr)
            felder.Add(new CFeld.Feld(449, 463, 15, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "BBNRLB", SetBbnrLohnBetrieb, BbnrLohnBetrieb, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-28 Betriebsnummer der Abrechnungsstelle
            felder.Add(new CFeld.Feld(464, 478, 15, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-29 Kennzeichnung Arbeitsentgeltbaustein
            felder.Add(new CFeld.Feld(479, 479, 1, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "MMDBAP", SetHasDBAP, HasDBAP, BausteinGemeinsam.BauSteinTyp.DBAP));

            // DSLN-30 Meldegrund
            felder.Add(new CFeld.Feld(480, 483, 4, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "MDGRUND", SetMeldegrund, Meldegrund, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-31 Grund für Beitragspflicht in der gesetzlichen Unfallversicherung)
            felder.Add(new CFeld.Feld(484, 486, 3, CFeld.Feld.DatenTyp.AlphaNumerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "UVGRUND", SetUvBeitragsgrundlage, UvBeitragsgrundlage, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-32 Anzahl Versicherte im Meldezeitraum
            felder.Add(new CFeld.Feld(487, 492, 6, CFeld.Feld.DatenTyp.Numerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "ANZVERS", SetAnzahlVersicherte, AnzahlVersicherte, BausteinGemeinsam.BauSteinTyp.Ohne));

            // DSLN-33 Anzahl UV-Daten
            felder.Add(new CFeld.Feld(493, 494, 2, CFeld.Feld.DatenTyp.Numerisch
                , CFeld.Feld.ArtTyp.Mussangabe
                , "ANUV", SetAnzahlUv, AnzahlUv, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Fields are added in ascending position order. ToString relies on this order when it
            // concatenates the field values into the line.
            return felder;
        }

        /// <summary>
        /// Datensatzspezifische Initialisierungen(z.B. DatensatzTyp) werden hier vorgenommen.
        /// </summary>
        private void InitDatensatz()
        {
            // Both constructors and ToString call this method. "02" is the highest version for
            // which SetFelder has a layout.
            SatzTyp = CDatensatz.DatenSatzTyp.DSLN;
            MaxVersionNr = "02";
        }

        /// <summary>
        /// Setzt den DSLN.DBFE
        /// </summary>
        /// <param name="dbfeZeile"></param>
        private void SetDBFE(string dbfeZeile)
        {
            // A DBFE is always created from the given content, whether that content is a string,
            // empty or unassigned. How it treats empty input is decided inside DBFE.
            DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// Every Set... method has the (name, index) signature the field table expects. Each reads
        /// the named field through CFeldHelper and converts it to the type of its target property:
        /// string, int or bool.
        /// </summary>
        private void SetNebenVersionsNr(string name, int index)
        {
            NebenVersionsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVersionKernPr(string name, int index)
        {
            VersionKernPr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The one-character MMFU flag becomes a bool here. The constructor may later overwrite it
        /// with the DBFU identifier check.
        /// </summary>
        private void SetHasDBFU(string name, int index)
        {
            HasDBFU = CFeldHelper.GetFieldValueToBool(name, index);
        }

        private void SetIntern(string name, int index)
        {
            Intern = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// FEKZ is a one-digit numeric field, so the int read here stays in the range 0–9.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetFehlerAnzahl(string name, int index)
        {
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetProduktId(string name, int index)
        {
            ProduktId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetModifikationsId(string name, int index)
        {
            ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatensatzId(string name, int index)
        {
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVorgangsId(string name, int index)
        {
            VorgangsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUebermittlung(string name, int index)
        {
            Uebermittlung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUnternehmensNummer(string name, int index)
        {
            UnternehmensNummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumVon(string name, int index)
        {
            ZeitraumVon = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumBis(string name, int index)
        {
            ZeitraumBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrUvTraeger(string name, int index)
        {
            BbnrUvTraeger = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMitgliedsNr(string name, int index)
        {
            MitgliedsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPin(string name, int index)
        {
            Pin = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLfdNr(string name, int index)
        {
            LfdNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMeldeJahr(string name, int index)
        {
            MeldeJahr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrLohnBetrieb(string name, int index)
        {
            BbnrLohnBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The one-character MMDBAP flag becomes a bool here. The constructor may later overwrite
        /// it with the DBAP identifier check.
        /// </summary>
        private void SetHasDBAP(string name, int index)
        {
            HasDBAP = CFeldHelper.GetFieldValueToBool(name, index);
        }

        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMeldegrund(string name, int index)
        {
            Meldegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUvBeitragsgrundlage(string name, int index)
        {
            UvBeitragsgrundlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAnzahlVersicherte(string name, int index)
        {
            AnzahlVersicherte = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// This value is the loop bound for the UV entries in the constructor. ANUV has two digits,
        /// which matches MAX_ANZAHL_UVDATEN of 99.
        /// </summary>
        private void SetAnzahlUv(string name, int index)
        {
            AnzahlUv = CFeldHelper.GetFieldValueToInt(name, index);
        }

        #endregion //Konstruktoren

        #region Eigenschaften

        /// <summary>
        /// Fehlerkennzeichen
        /// </summary>
        public int FehlerKennzeichen { get; set; }

        /// <summary>
        /// Anzahl der Fehler
        /// </summary>
        public int FehlerAnzahl { get; set; }

        /// <summary>
        /// Nebenversionsnummer des Datensatzes
        /// </summary>
        public string NebenVersionsNr { get; set; }

        /// <summary>
        /// Versionsnummer des Datensatzrumpfes
        /// </summary>
        public string VersionKernPr { get; set; }

        /// <summary>
        /// Interner Bereich
        /// </summary>
        public string Intern { get; set; }

        /// <summary>
        /// Fehlerbaustein wird geändert/übermittelt)
        /// </summary>
        public bool HasDBFU { get; set; }

        /// <summary>
        /// Reserve 1
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// Hersteller-ID
        /// </summary>
        public string ProduktId { get; set; }

        /// <summary>
        /// Modifikations-ID
        /// </summary>
        public string ModifikationsId { get; set; }

        /// <summary>
        /// Datensatz-ID
        /// </summary>
        public string DatensatzId { get; set; }

        /// <summary>
        /// Vorgang-ID
        /// </summary>
        public string VorgangsId { get; set; }

        /// <summary>
        /// Kennzeichen Stornierung
        /// </summary>
        public string Stornierung { get; set; }

        /// <summary>
        /// Reserve 2
        /// </summary>
        public string Reserve2 { get; set; }

        /// <summary>
        /// Meldeübermittlung
        /// </summary>
        public string Uebermittlung { get; set; }

        /// <summary>
        /// Reserve 3
        /// </summary>
        public string Reserve3 { get; set; }

        /// <summary>
        /// Unternehmensnummer
        /// </summary>
        public string UnternehmensNummer { get; set; }

        /// <summary>
        /// Beginn des Zeitraums
        /// </summary>
        public string ZeitraumVon { get; set; }

        /// <summary>
        /// Ende des Zeitraums
        /// </summary>
        public string ZeitraumBis { get; set; }

        /// <summary>
        /// Betriebsnummer des zuständigen UV-Trägers
        /// </summary>
        public string BbnrUvTraeger { get; set; }

        /// <summary>
        /// Mitgliedsnummer
        /// </summary>
        public string MitgliedsNr { get; set; }

        /// <summary>
        /// PIN
        /// </summary>
        public string Pin { get; set; }

        /// <summary>
        /// Ifd. Meldungsnummer
        /// </summary>
        public string LfdNr { get; set; }

        /// <summary>
        /// Jahr der Meldung
        /// </summary>
        public string MeldeJahr { get; set; }

        /// <summary>
        /// Betriebsnummer des Lohnzahlenden Betriebes (im Meldejahr)
        /// </summary>
        public string BbnrLohnBetrieb { get; set; }

        /// <summary>
        /// Arbeitsentgeltbaustein wird geändert/übermittelt)
        /// </summary>
        public bool HasDBAP { get; set; }

        /// <summary>
        /// Betriebsnummer der Abrechnungsstelle
        /// </summary>
        public string BbnrAbrechnungsStelle { get; set; }

        /// <summary>
        /// Meldegrund
        /// </summary>
        public string Meldegrund { get; set; }

        /// <summary>
        /// Grund für Beitragspflicht in der gesetzlichen Unfallversicherung
        /// </summary>
        public string UvBeitragsgrundlage { get; set; }

        /// <summary>
        /// Anzahl Versicherte im Meldezeitraum
        /// </summary>
        public string AnzahlVersicherte { get; set; }

        /// <summary>
        /// Anzahl UvDaten(Bereiche für BBNRGefStelle, Entgelt, AnzVersGefStelle, ...)
        /// </summary>
        public int AnzahlUv { get; set; }

        /// <summary>
        /// Länge der UV-Tarifstellen
        /// </summary>
        public int LaengeUv { get; set; }

        #endregion //Eigenschaften

        #region Methoden

        /// <summary>
        /// Eine UVDSLNGTST Zeile wird dem DSLN hinzugefügt. AnzahlUv wird hier erhöht.
        /// </summary>
        /// <param name="bnr">Betriebsnummer der Gefahrtarifstelle</param>
        /// <param name="gtst">Gefahrtarifstelle</param>
        /// <param name="summeEntgelteGtSt">Summe der an die Gefahrtarifstelle zu meldenden Entgelte</param>
        /// <param name="summeArbStdGtSt">Summe der an die Gefahrtarifstelle zu meldenden Arbeistunden</param>
        /// <param name="anzahlVersicherteGtSt">Anzahl der zu der Gefahrtarifstelle zu meldenden Versicherte</param>
        public void Add(string bnr, string gtst, string summeEntgelteGtSt, string summeArbStdGtSt, string anzahlVersicherteGtSt)
        {
            // The check comes before the append. At AnzahlUv 98 one more call succeeds and gives
            // 99; at 99 the call throws. A rejected call leaves both UvDaten and AnzahlUv
            // unchanged.
            if (this.AnzahlUv >= MAX_ANZAHL_UVDATEN)
            {
                throw new ArgumentOutOfRangeException(string.Format("Es dürfen maximal {0} Fehlerbausteine angehängt werden.", MAX_ANZAHL_UVDATEN));
            }

            // The entry is filled through its properties rather than parsed from a line. When the
            // record is written, its own ToString produces the text.
            UvDaten.Add(
                new UVDSLNGTST 
                { 
                    BnrGtSt = bnr, 
                    GefahrtarifStelle = gtst, 
                    SummeEntgelteGtSt = summeEntgelteGtSt, 
                    SummeArbStdGtSt = summeArbStdGtSt, 
                    AnzahlVersicherteGtSt = anzahlVersicherteGtSt 
                });

            // Incrementing together with the append keeps AnzahlUv equal to the number of entries
            // added. The ANUV value written by ToString then matches the entries appended after
            // the fixed part.
            this.AnzahlUv++;
        }

        /// <summary>
        /// Der DSLN wird vollständig als string mit der angegebenen Datensatzbeschreibungsversionsnummer aufgebaut.
        /// </summary>
        /// <param name="versionsNr">Datensatzbeschreibungsversionsnummer</param>
        /// <returns>string mit dem DSLN</returns>
        public string ToString(string versionsNr)
        {
            // SatzTyp is set again so that the Kennung derived from it in the next line is the
            // DSLN identifier.
            InitDatensatz();
            Kennung = GetSatzTyp(SatzTyp);
            // The requested version replaces VersionsNr, so a record parsed as "01" can be written
            // as "02". The same value selects the layout and fills the VERNR field.
            VersionsNr = versionsNr;
            // The presence flags are taken from the attached blocks rather than from any parsed
            // flag. This way the written MMDBAP and MMFU characters match what is actually
            // appended below.
            HasDBAP = DBAP != null;
            HasDBFU = DBFU != null;

            // This call must come after the assignments above, because each Feld receives the
            // property values as they are at this moment. It also resets MinSatzLaenge to 494.
            CFeld felder = SetFelder(versionsNr);

            StringBuilder dslnString = new StringBuilder(string.Empty);

            foreach (CFeld.Feld feld in felder.Felder)
            {
                // Values are appended in table order, which is ascending by position, so the
                // string follows the layout from position 1 through 494.
                dslnString.Append(felder.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // 0 - n UV-Tarifstellen
            foreach (UVDSLNGTST uv in UvDaten)
            {
                // Every UV entry is written with the requested version. The number written equals
                // UvDaten.Count, while the ANUV field above carries AnzahlUv.
                dslnString.Append(uv.ToString(versionsNr));
            }

            // ist der Arbeitsentgeltbaustein vorhanden?
            if (DBAP != null)
            {
                // The order DBAP, then DBFU, then DBFE matches the order in which the string
                // constructor reads the blocks after the UV area.
                dslnString.Append(DBAP.ToString());
            }

            // ist der Fehlerbaustein vorhanden?
            if (DBFU != null)
            {
                // DBFU comes after DBAP, just as the constructor expects when it advances pos past
                // DBAP before reading DBFU.
                dslnString.Append(DBFU.ToString());
            }

            // ist ein Dateianhang vorhanden?
            dslnString.Append(DBFE?.ToString());

            // With no blocks attached the result is the fixed part plus the UV entries. A null
            // DBFE yields null from the null-conditional call, and StringBuilder.Append adds
            // nothing for a null string.
            return dslnString.ToString();
        }
        #endregion //Methoden
    }
}
