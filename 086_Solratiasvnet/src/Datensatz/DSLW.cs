/*
 * Parses and rebuilds one fixed-width DSLW record line: a table of fixed fields that depends on
 * the version, then a chain of optional building blocks, then a trailing DBFE part. The parsing
 * constructor reads the version from positions 40-41 and lets SetFelder build the matching field
 * table, which also sets MinSatzLaenge. It then runs each field's setter in table order. Each
 * HasDBxx setter reads a presence flag and, if it is set, constructs its block at MinSatzLaenge
 * plus the lengths of all earlier blocks already accepted, so the table order and the order of the
 * sums in the setters must agree. ToString(versionsNr) goes the other way: it derives the flags
 * from which block objects are non-null, rebuilds the table with the current values and joins the
 * fields, the blocks and DBFE.
 */
namespace Solratia.svnet.Datensatz
{
    using System;
    using System.Text;
    using Solratia.svnet.Baustein;
    using Solratia.svnet.Feld;
    using static Solratia.svnet.Baustein.BausteinGemeinsam;
    using static Solratia.svnet.Feld.CFeld.Feld;

    /// <summary>
    /// Datensatz DSLW
    /// https://www.datenaustausch.de/svnet/fachl_konzepte/abrskk/Aktuelle_Version/1.1/pruefung/nds/konzeption/konzeption.htm#_Toc71202004
    /// </summary>
    public class DSLW : DatensatzGemeinsam
    {
        #region Properties
        /// <summary>
        /// Parsed from the single position 62 as an integer, so a digit there yields 0 through 9.
        /// ToString writes it back through the same one-character field definition.
        /// </summary>
        public int FehlerKennzeichen { get; set; }
        /// <summary>
        /// Read from the single position 63 the same way as FehlerKennzeichen, so the one-character
        /// field can only carry a count up to 9.
        /// </summary>
        public int FehlerAnzahl { get; set; }
        /// <summary>
        /// Twelve characters at positions 64-75 in every layout. Only the ArtTyp of the field
        /// differs: MussangabeBedingungen for version "11" and Pflichtangabe for every other value.
        /// </summary>
        public string Versicherungsnummer { get; set; }
        /// <summary>
        /// Kept as the raw eight-character text of positions 76-83. It is not converted to a date
        /// here, so a check on its content has to happen wherever the field's DatenTyp is
        /// evaluated.
        /// </summary>
        public string Geburtsdatum { get; set; }
        /// <summary>
        /// Fifteen characters at positions 84-98, the last field shared by every layout before
        /// SetFelder branches on the version.
        /// </summary>
        public string BbnrVerursacher { get; set; }
        /// <summary>
        /// Only the default layout reads this property (positions 99-118). In the numbered
        /// versions, positions 99 onwards start with DatensatzId instead.
        /// </summary>
        public string AktenzeichenVerursacher { get; set; }
        /// <summary>
        /// Read in every layout but with different widths: 32 characters for versions 11, 10, 09
        /// and 08, 55 characters for version 07, and 20 characters in the default layout.
        /// </summary>
        public string DatensatzId { get; set; }
        /// <summary>
        /// Filled only by the layouts for versions 11, 10, 09 and 08 (positions 131-137). Version
        /// 07 and the default layout leave it at its initial value.
        /// </summary>
        public string ProduktId { get; set; }
        /// <summary>
        /// Read from positions 138-145 by the same versions as ProduktId.
        /// </summary>
        public string ModifikationsId { get; set; }
        /// <summary>
        /// Twenty numeric positions 146-165, kept as text. The field is Kannangabe in versions 10,
        /// 09 and 08 and MussangabeBedingungen in version 11.
        /// </summary>
        public string DatumVerarbeitung { get; set; }
        /// <summary>
        /// Only the version 08 layout reads positions 166-167 into this property. Versions 11, 10
        /// and 09 read the same two positions into Reserve1 instead.
        /// </summary>
        public string NebenversionsNr { get; set; }
        /// <summary>
        /// Fifteen characters read in every layout, at positions 168-182 for versions 11 to 08,
        /// 154-168 for version 07 and 139-153 in the default layout.
        /// </summary>
        public string BbnrKrankenkasse { get; set; }
        /// <summary>
        /// Only the default layout reads this property, from positions 154-173.
        /// </summary>
        public string AktenzeichenKrankenkasse { get; set; }
        /// <summary>
        /// Fifteen characters in every layout. It is Pflichtangabe everywhere except version 11,
        /// which marks it MussangabeBedingungen.
        /// </summary>
        public string BbnrAbrechnungsStelle { get; set; }
        /// <summary>
        /// Two characters (166-167) in versions 11, 10 and 09, and eleven characters (189-199) in
        /// the default layout. Versions 08 and 07 have no Reserve1 field.
        /// </summary>
        public string Reserve1 { get; set; }
        /// <summary>
        /// This property and the name, telephone and fax properties below are read only by the
        /// default layout, from positions 200-270. Every numbered version skips them.
        /// </summary>
        public string GeschlechtAnsprechPartner { get; set; }
        public string NameAnsprechPartner { get; set; }
        public string TelefonAnsprechPartner { get; set; }
        public string FaxAnsprechPartner { get; set; }
        /// <summary>
        /// One character in every layout, at position 198 for versions 11 to 08, 184 for version 07
        /// and 271 in the default layout.
        /// </summary>
        public string Rueckmeldung { get; set; }
        /// <summary>
        /// Read only by the default layout, from the single position 272.
        /// </summary>
        public string Reserve2 { get; set; }
        /// <summary>
        /// Two numeric positions in every layout. The field name passed to the table is
        /// "ABGABEGRUND" in version 11 and "GD" in all other layouts.
        /// </summary>
        public string Abgabegrund { get; set; }
        /// <summary>
        /// Only version 11 has KorrAbgabegrund (201-202) and Abrechnungsprogramm (203). This is why
        /// its Stornierung sits at 204 and its flags start three positions later than in versions
        /// 10, 09 and 08.
        /// </summary>
        public string KorrAbgabegrund { get; set; }
        public string Abrechnungsprogramm { get; set; }
        /// <summary>
        /// One character in every layout, directly before the first presence flag.
        /// </summary>
        public string Stornierung { get; set; }
        /// <summary>
        /// Each HasDBxx starts as the one-character indicator in the record. Its setter then
        /// replaces it with the parsed block's KennungKorrekt, so after parsing it is true only
        /// when the block was both announced and recognised. The offsets of all later blocks depend
        /// on that final value.
        /// </summary>
        public bool HasDBNA { get; set; }
        public bool HasDBAN { get; set; }
        public bool HasDBAL { get; set; }
        public bool HasDBAE { get; set; }
        public bool HasDBZA { get; set; }
        /// <summary>
        /// Only versions 11, 10, 09 and 08 register the MMEE flag. Version 07 and the default
        /// layout put MMZE in that slot, so HasDBEE stays false when parsing them.
        /// </summary>
        public bool HasDBEE { get; set; }
        /// <summary>
        /// Registered only by version 07 and the default layout. The other layouts have MMEE in
        /// that slot, so this stays false when parsing them.
        /// </summary>
        public bool HasDBZE { get; set; }
        public bool HasDBAW { get; set; }
        public bool HasDBFR { get; set; }
        public bool HasDBUN { get; set; }
        public bool HasDBMU { get; set; }
        /// <summary>
        /// Only the default layout registers the MMAV flag (position 286). In every numbered
        /// version this stays false during parsing.
        /// </summary>
        public bool HasDBAV { get; set; }
        public bool HasDBVO { get; set; }
        public bool HasDBHE { get; set; }
        public bool HasDBBE { get; set; }
        public bool HasDBLT { get; set; }
        public bool HasDBSF { get; set; }
        public bool HasDBTK { get; set; }
        /// <summary>
        /// Versions 11 to 07 register MMAP; the default layout ends at MMTK and never sets this
        /// flag while parsing.
        /// </summary>
        public bool HasDBAP { get; set; }
        /// <summary>
        /// Registered by every numbered version through the field named "MMIP". The default layout
        /// has no such flag, so DBID is never parsed there.
        /// </summary>
        public bool HasDBID { get; set; }

        #endregion

        #region Felder
        /// <summary>
        /// The parsing constructor assigns this on every parse that gets past the empty-line check.
        /// ToString appends it only when it is non-null.
        /// </summary>
        public DBFE DBFE;
        /// <summary>
        /// Each block field stays null until its HasDBxx setter sees the flag set. A block whose
        /// identifier is not accepted is still assigned here, while its flag turns false; ToString
        /// decides presence by the null check on these fields, not by the flags.
        /// </summary>
        public DBNA DBNA;
        public DBAN DBAN;
        public DBAL DBAL;
        public DBAE DBAE;
        public DBZA DBZA;
        /// <summary>
        /// Declared with the DBEEDSLW type, matching the BauSteinTyp.DBEEDSLW that the MMEE flag
        /// carries in the field table.
        /// </summary>
        public DBEEDSLW DBEE;
        public DBZE DBZE;
        public DBAW DBAW;
        public DBFR DBFR;
        public DBUN DBUN;
        public DBMU DBMU;
        public DBAV DBAV;
        public DBVO DBVO;
        public DBHE DBHE;
        public DBBE DBBE;
        public DBLT DBLT;
        public DBSF DBSF;
        public DBTK DBTK;
        public DBAP DBAP;
        public DBID DBID;

        #endregion
        #region Konstruktor(en)

        /// <summary>
        /// Initiiert ein Object des Types DSLW zum befüllen der einzelnen Felder
        /// </summary>
        public DSLW()
        {
            // Only sets the record type and the highest known version. All fields and blocks keep
            // their defaults, so the object is meant to be filled by the caller and serialised
            // with ToString.
            this.InitDatensatz();
        }

        /// <summary>
        /// Initiiert ein Object des Types DSLW
        /// </summary>
        /// <param name="zeile">Die Zeile des zu verarbeitenden Datensatzes</param>
        /// <exception cref="ArgumentException">Der Puffer für den Satzart darf nicht leer sein!</exception>
        public DSLW(string zeile)
        {
            // SatzTyp must be set before the empty-line check, because the exception message is
            // built from GetSatzTyp(SatzTyp). After the check, Zeile and VersionsNr are stored
            // before SetFelder runs, because SetFelder builds its table on Zeile and picks the
            // layout from the version read at positions 40-41.
            this.InitDatensatz();

            // Überprüfen ob die Zeile Daten enthält
            if (string.IsNullOrEmpty(zeile))
            {
                // A null or empty line stops construction here, before Zeile, the field table or
                // any block is touched.
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }

            // Zeile im gesamten verfügbar machen
            Zeile = zeile;

            // Versionsnummer ermitteln anhand der Beschreibung aus der XML
            VersionsNr = GetVersionsNr(zeile, 40, 41);

            // Felder setzten anhand der XML
            CFeld cFeld = this.SetFelder(VersionsNr);

            // Satzlänge überprüfen
            AssertMinSatzLaenge(cFeld.Felder[cFeld.Felder.Count - 1].StelleBis);

            // CFeldhelper setzen
            CFeldHelper = cFeld;

            // Werte setzen laut Beschreibung aus der XML
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Each setter receives its field's name and index 0. CFeldHelper, assigned just
                // before this loop, is what every setter reads through. Because the HasDBxx
                // setters build blocks, running the loop in table order is what makes earlier
                // flags and block lengths available to the setters that follow.
                feld.Setter.Invoke(feld.Name, 0);
            }

            // Bausteine prüfen
            if (zeile.Length > MinSatzLaenge)
            {
                // DBFE text is looked for only when the line is longer than the fixed part. A line
                // exactly MinSatzLaenge long leaves DbfeContainer with whatever value it already
                // had.
                var startOfSet = 0;
                // Adds up the lengths of every block that was accepted, in the same order the
                // setters use, to find where the trailing DBFE part begins. Any change to the
                // block order or to how a block's length is counted must be made here and in every
                // later setter alike.
                if (this.HasDBNA)
                {
                    // Uses the final HasDBNA, which is KennungKorrekt after parsing, so a rejected
                    // block adds no length.
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                // HasDBEE and HasDBZE are summed separately; during parsing at most one of them
                // can be true, because no layout registers both flags.
                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                // DBFR takes up its Laenge plus LaengeFr, the same sum the setters of all later
                // blocks add for it.
                if (this.HasDBFR)
                {
                    startOfSet += (this.DBFR.Laenge + this.DBFR.LaengeFr);
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                if (this.HasDBMU)
                {
                    startOfSet += this.DBMU.Laenge;
                }

                // HasDBAV can only be true when the default layout was parsed, since only that
                // layout registers MMAV.
                if (this.HasDBAV)
                {
                    startOfSet += this.DBAV.Laenge;
                }

                // DBVO takes up its Laenge plus LaengeAu, the same sum the setters of DBHE and
                // later blocks use.
                if (this.HasDBVO)
                {
                    startOfSet += this.DBVO.Laenge + this.DBVO.LaengeAu;
                }

                if (this.HasDBHE)
                {
                    startOfSet += this.DBHE.Laenge;
                }

                if (this.HasDBBE)
                {
                    startOfSet += this.DBBE.Laenge;
                }

                if (this.HasDBLT)
                {
                    startOfSet += this.DBLT.Laenge;
                }

                if (this.HasDBSF)
                {
                    startOfSet += this.DBSF.Laenge;
                }

                if (this.HasDBTK)
                {
                    startOfSet += this.DBTK.Laenge;
                }

                if (this.HasDBAP)
                {
                    startOfSet += this.DBAP.Laenge;
                }

                // DBID is the last block. The default layout never sets HasDBID, so there this
                // adds nothing.
                if (this.HasDBID)
                {
                    startOfSet += this.DBID.Laenge;
                }

                // The comparison is strict, so a line that ends exactly after the last block
                // yields no DBFE text. Example: MinSatzLaenge 222 and blocks of 300 characters
                // give 522; a line of length 530 yields the 8 characters from zero-based index
                // 522, while a line of length 522 yields nothing.
                if (Zeile.Length > (MinSatzLaenge + startOfSet))
                {
                    // MinSatzLaenge is the last fixed position counted from 1, so used as a
                    // zero-based index it points at the first character after the fixed part.
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + startOfSet);
                }
            }

            // Called on every parse, whether or not text was found, so DBFE is constructed from
            // whatever DbfeContainer holds at this point.
            this.SetDBFE(this.DbfeContainer);

        }

        /// <summary>
        /// Setzt die Felder für den DSLW dynamisch laut den Vorgaben vom SVNet XML, je nach Versionsnr.
        /// </summary>
        /// <param name="versionsNr">Versionsnummer des DSLW</param>
        /// <returns>Ein aufgebautes CFeld oject</returns>
        private CFeld SetFelder(string versionsNr)
        {
            // Binds the table to the current Zeile. The order of the Add calls below is both the
            // order in which the parsing constructor runs the setters and the order in which
            // ToString writes the fields. Each Feld also stores the property value read at the
            // moment it is added.
            var cFeld = new CFeld(Zeile);

            // Kennung-SNRO-Nutzdaten (Stelle 1-4)
            cFeld.Add(new CFeld.Feld(1, 4, 4, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung));

            // Verfahrensmerkmal-SNRO-Nutzdaten (Stelle 5-9)
            cFeld.Add(new CFeld.Feld(5, 9, 5, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "VF", this.SetVerfahrensmerkmal, this.Verfahrensmerkmal));

            // BBNR-Absender-SNRO-Nutzdaten (Stelle 10-24)
            cFeld.Add(new CFeld.Feld(10, 24, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRAB", this.SetBbnrAbsender, this.BbnrAbsender));

            // BBNR-Empfaenger-SNRO-Nutzdaten (Stelle 25-39)
            cFeld.Add(new CFeld.Feld(25, 39, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNREP", this.SetBbnrEmpfaenger, this.BbnrEmpfaenger));

            // Versionsnummer-SNRO-Nutzdaten (Stelle 40-41)
            cFeld.Add(new CFeld.Feld(40, 41, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "VERNR", this.SetVersionsNr, this.VersionsNr));

            // Datum-Erstellung-SNRO-Nutzdaten (Stelle 42-61)
            cFeld.Add(new CFeld.Feld(42, 61, 20, DatenTyp.Numerisch, ArtTyp.Mussangabe, "ED", this.SetDatumErstellung, this.ErstellDatum));

            // Fehlerkennzeichen-SNRO-Nutzdaten (Stelle 62)
            cFeld.Add(new CFeld.Feld(62, 62, 1, DatenTyp.Numerisch, ArtTyp.Mussangabe, "FEKZ", this.SetFehlerKennzeichen, this.FehlerKennzeichen));

            // Fehleranzahl-SNRO-Nutzdaten (Stelle 63)
            cFeld.Add(new CFeld.Feld(63, 63, 1, DatenTyp.Numerisch, ArtTyp.Mussangabe, "FEAN", this.SetFehlerAnzahl, this.FehlerAnzahl));

            // Only the exact version "11" marks VSNR as MussangabeBedingungen. Any other value,
            // including null, gets Pflichtangabe; start, end and width stay 64-75 and 12 either
            // way.
            if (versionsNr != null && versionsNr == "11")
            {
                // VSNR-SNRO-Nutzdaten (Stelle 64-75)
                cFeld.Add(new CFeld.Feld(64, 75, 12, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "VSNR", this.SetVersicherungsnummer, this.Versicherungsnummer));
            }
            else
            {
                // VSNR-SNRO-Nutzdaten (Stelle 64-75)
                cFeld.Add(new CFeld.Feld(64, 75, 12, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "VSNR", this.SetVersicherungsnummer, this.Versicherungsnummer));
            }

            // Gebortsdatum-SNRO-Nutzdaten (Stelle 76-83)
            cFeld.Add(new CFeld.Feld(76, 83, 8, DatenTyp.Numerisch, ArtTyp.Mussangabe, "GBDT", this.SetGeburtsdatum, this.Geburtsdatum));

            // BBNR_Verursacher-SNRO-Nutzdaten (Stelle 84-98)
            cFeld.Add(new CFeld.Feld(84, 98, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRVU", this.SetBbnrVerursacher, this.BbnrVerursacher));

            // A switch on a string sends null and any unlisted value, for example "06" or "12", to
            // the default layout. That layout needs MinSatzLaenge 292 and differs from the
            // numbered ones from position 99 on.
            switch (versionsNr)
            {
                // Version 11 adds KorrAbgabegrund and Abrechnungsprogramm after Abgabegrund, moves
                // Stornierung to 204 and places 18 one-character flags at 205-222, from MMNA to
                // MMIP. Several of its fields use MussangabeBedingungen where older versions use
                // Mussangabe or Pflichtangabe.
                case "11":
                    {
                        // 222 equals the end position of the last flag, MMIP at 222, so the first
                        // block starts at zero-based index 222.
                        this.MinSatzLaenge = 222;

                        // Datensatz-Id-SNRO-Nutzdaten (Stelle 99-130)
                        cFeld.Add(new CFeld.Feld(99, 130, 32, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "DATENSATZ-ID", this.SetDatensatzId, this.DatensatzId));

                        // Prod-Id-SNRO-Nutzdaten (Stelle 131-137)
                        cFeld.Add(new CFeld.Feld(131, 137, 7, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "PROD-ID", this.SetProduktId, this.ProduktId));

                        // Mod-Id-SNRO-Nutzdaten (Stelle 138-145)
                        cFeld.Add(new CFeld.Feld(138, 145, 8, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "MOD-ID", this.SetModifikationsId, this.ModifikationsId));

                        // Datum-Verarbeitung-SNRO-Nutzdaten (Stelle 146-165)
                        cFeld.Add(new CFeld.Feld(146, 165, 20, DatenTyp.Numerisch, ArtTyp.MussangabeBedingungen, "DATUM-VERARBEITUNG", this.SetDatumVerarbeitung, this.DatumVerarbeitung));

                        // Reserve1-SNRO-Nutzdaten (Stelle 166-167)
                        cFeld.Add(new CFeld.Feld(166, 167, 2, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RESERVE1", this.SetReserve1, this.Reserve1));

                        // BBNR-Krankenkasse-SNRO-Nutzdaten (Stelle 168-182)
                        cFeld.Add(new CFeld.Feld(168, 182, 15, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "BBNRKK", this.SetBbnrKrankenkasse, this.BbnrKrankenkasse));

                        // BBNR-Abrechnungsstelle-SNRO-Nutzdaten (Stelle 183-197)
                        cFeld.Add(new CFeld.Feld(183, 197, 15, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "BBNRAS", this.SetBbnrAbrechnungsStelle, this.BbnrAbrechnungsStelle));

                        // Rueckmeldung-SNRO-Nutzdaten (Stelle 198)
                        cFeld.Add(new CFeld.Feld(198, 198, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RM", this.SetRueckmeldung, this.Rueckmeldung));

                        // Abgabegrund-SNRO-Nutzdaten (Stelle 199-200)
                        cFeld.Add(new CFeld.Feld(199, 200, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "ABGABEGRUND", this.SetAbgabegrund, this.Abgabegrund));

                        // Korr-Abgabegrund-SNRO-Nutzdaten (Stelle 201-202)
                        cFeld.Add(new CFeld.Feld(201, 202, 2, DatenTyp.Numerisch, ArtTyp.MussangabeBedingungen, "KORR_ABGABEGRUND", this.SetKorrAbgabegrund, this.KorrAbgabegrund));

                        // Abrechnungsprogramm-SNRO-Nutzdaten (Stelle 203)
                        cFeld.Add(new CFeld.Feld(203, 203, 1, DatenTyp.Numerisch, ArtTyp.MussangabeBedingungen, "ABRECHNUNGSPROGRAMM", this.SetAbrechnungsprogramm, this.Abrechnungsprogramm));

                        // Stornierung-SNRO-Nutzdaten (Stelle 204)
                        cFeld.Add(new CFeld.Feld(204, 204, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, this.Stornierung));

                        // HasDBNA?-SNRO-Nutzdaten (Stelle 205)
                        cFeld.Add(new CFeld.Feld(205, 205, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, this.HasDBNA, BauSteinTyp.DBNA));

                        // HasDBAN?-SNRO-Nutzdaten (Stelle 206)
                        cFeld.Add(new CFeld.Feld(206, 206, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAN", this.SetHasDBAN, this.HasDBAN, BauSteinTyp.DBAN));

                        // HasDBAL?-SNRO-Nutzdaten (Stelle 207)
                        cFeld.Add(new CFeld.Feld(207, 207, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAL", this.SetHasDBAL, this.HasDBAL, BauSteinTyp.DBAL));

                        // HasDBAE?-SNRO-Nutzdaten (Stelle 208)
                        cFeld.Add(new CFeld.Feld(208, 208, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAE", this.SetHasDBAE, this.HasDBAE, BauSteinTyp.DBAE));

                        // HasDBZA?-SNRO-Nutzdaten (Stelle 209)
                        cFeld.Add(new CFeld.Feld(209, 209, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZA", this.SetHasDBZA, this.HasDBZA, BauSteinTyp.DBZA));

                        // HasDBEE?-SNRO-Nutzdaten (Stelle 210)
                        cFeld.Add(new CFeld.Feld(210, 210, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMEE", this.SetHasDBEE, this.HasDBEE, BauSteinTyp.DBEEDSLW));

                        // HasDBAW?-SNRO-Nutzdaten (Stelle 211)
                        cFeld.Add(new CFeld.Feld(211, 211, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAW", this.SetHasDBAW, this.HasDBAW, BauSteinTyp.DBAW));

                        // HasDBFR?-SNRO-Nutzdaten (Stelle 212)
                        cFeld.Add(new CFeld.Feld(212, 212, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMFR", this.SetHasDBFR, this.HasDBFR, BauSteinTyp.DBFR));

                        // HasDBUN?-SNRO-Nutzdaten (Stelle 213)
                        cFeld.Add(new CFeld.Feld(213, 213, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMUN", this.SetHasDBUN, this.HasDBUN, BauSteinTyp.DBUN));

                        // HasDBMU?-SNRO-Nutzdaten (Stelle 214)
                        cFeld.Add(new CFeld.Feld(214, 214, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMMU", this.SetHasDBMU, this.HasDBMU, BauSteinTyp.DBMU));

                        // HasDBVO?-SNRO-Nutzdaten (Stelle 215)
                        cFeld.Add(new CFeld.Feld(215, 215, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMVO", this.SetHasDBVO, this.HasDBVO, BauSteinTyp.DBVO));

                        // HasDBHE?-SNRO-Nutzdaten (Stelle 216)
                        cFeld.Add(new CFeld.Feld(216, 216, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMHE", this.SetHasDBHE, this.HasDBHE, BauSteinTyp.DBHE));

                        // HasDBBE?-SNRO-Nutzdaten (Stelle 217)
                        cFeld.Add(new CFeld.Feld(217, 217, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMBE", this.SetHasDBBE, this.HasDBBE, BauSteinTyp.DBBE));

                        // HasDBLT?-SNRO-Nutzdaten (Stelle 218)
                        cFeld.Add(new CFeld.Feld(218, 218, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMLT", this.SetHasDBLT, this.HasDBLT, BauSteinTyp.DBLT));

                        // HasDBSF?-SNRO-Nutzdaten (Stelle 219)
                        cFeld.Add(new CFeld.Feld(219, 219, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMSF", this.SetHasDBSF, this.HasDBSF, BauSteinTyp.DBSF));

                        // HasDBTK?-SNRO-Nutzdaten (Stelle 220)
                        cFeld.Add(new CFeld.Feld(220, 220, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMTK", this.SetHasDBTK, this.HasDBTK, BauSteinTyp.DBTK));

                        // HasDBAP?-SNRO-Nutzdaten (Stelle 221)
                        cFeld.Add(new CFeld.Feld(221, 221, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAP", this.SetHasDBAP, this.HasDBAP, BauSteinTyp.DBAP));

                        // HasDBID?-SNRO-Nutzdaten (Stelle 222)
                        cFeld.Add(new CFeld.Feld(222, 222, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMIP", this.SetHasDBID, this.HasDBID, BauSteinTyp.DBID));
                        break;
                    }

                // Versions 10 and 09 share one layout: the same fields as version 11 up to
                // Abgabegrund, but without KorrAbgabegrund and Abrechnungsprogramm. Stornierung
                // therefore sits at 201 and the 18 flags at 202-219.
                case "10":
                case "09":
                    {
                        // 219 is three positions short of version 11's 222, matching the three
                        // missing characters of KorrAbgabegrund (2) and Abrechnungsprogramm (1).
                        this.MinSatzLaenge = 219;

                        // Datensatz-Id-SNRO-Nutzdaten (Stelle 99-130)
                        cFeld.Add(new CFeld.Feld(99, 130, 32, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "DATENSATZ-ID", this.SetDatensatzId, this.DatensatzId));

                        // Prod-Id-SNRO-Nutzdaten (Stelle 131-137)
                        cFeld.Add(new CFeld.Feld(131, 137, 7, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "PROD-ID", this.SetProduktId, this.ProduktId));

                        // Mod-Id-SNRO-Nutzdaten (Stelle 138-145)
                        cFeld.Add(new CFeld.Feld(138, 145, 8, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "MOD-ID", this.SetModifikationsId, this.ModifikationsId));

                        // Datum-Verarbeitung-SNRO-Nutzdaten (Stelle 146-165)
                        cFeld.Add(new CFeld.Feld(146, 165, 20, DatenTyp.Numerisch, ArtTyp.Kannangabe, "DATUM-VERARBEITUNG", this.SetDatumVerarbeitung, this.DatumVerarbeitung));

                        // Reserve1-SNRO-Nutzdaten (Stelle 166-167)
                        cFeld.Add(new CFeld.Feld(166, 167, 2, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RESERVE1", this.SetReserve1, this.Reserve1));

                        // BBNR-Krankenkasse-SNRO-Nutzdaten (Stelle 168-182)
                        cFeld.Add(new CFeld.Feld(168, 182, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRKK", this.SetBbnrKrankenkasse, this.BbnrKrankenkasse));

                        // BBNR-Abrechnungsstelle-SNRO-Nutzdaten (Stelle 183-197)
                        cFeld.Add(new CFeld.Feld(183, 197, 15, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "BBNRAS", this.SetBbnrAbrechnungsStelle, this.BbnrAbrechnungsStelle));

                        // Rueckmeldung-SNRO-Nutzdaten (Stelle 198)
                        cFeld.Add(new CFeld.Feld(198, 198, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RM", this.SetRueckmeldung, this.Rueckmeldung));

                        // Abgabegrund-SNRO-Nutzdaten (Stelle 199-200)
                        cFeld.Add(new CFeld.Feld(199, 200, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "GD", this.SetAbgabegrund, this.Abgabegrund));

                        // Stornierung-SNRO-Nutzdaten (Stelle 201)
                        cFeld.Add(new CFeld.Feld(201, 201, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, this.Stornierung));

                        // HasDBNA?-SNRO-Nutzdaten (Stelle 202)
                        cFeld.Add(new CFeld.Feld(202, 202, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, this.HasDBNA, BauSteinTyp.DBNA));

                        // HasDBAN?-SNRO-Nutzdaten (Stelle 203)
                        cFeld.Add(new CFeld.Feld(203, 203, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAN", this.SetHasDBAN, this.HasDBAN, BauSteinTyp.DBAN));

                        // HasDBAL?-SNRO-Nutzdaten (Stelle 204)
                        cFeld.Add(new CFeld.Feld(204, 204, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAL", this.SetHasDBAL, this.HasDBAL, BauSteinTyp.DBAL));

                        // HasDBAE?-SNRO-Nutzdaten (Stelle 205)
                        cFeld.Add(new CFeld.Feld(205, 205, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAE", this.SetHasDBAE, this.HasDBAE, BauSteinTyp.DBAE));

                        // HasDBZA?-SNRO-Nutzdaten (Stelle 206)
                        cFeld.Add(new CFeld.Feld(206, 206, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZA", this.SetHasDBZA, this.HasDBZA, BauSteinTyp.DBZA));

                        // HasDBEE?-SNRO-Nutzdaten (Stelle 207)
                        cFeld.Add(new CFeld.Feld(207, 207, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMEE", this.SetHasDBEE, this.HasDBEE, BauSteinTyp.DBEEDSLW));

                        // HasDBAW?-SNRO-Nutzdaten (Stelle 208)
                        cFeld.Add(new CFeld.Feld(208, 208, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAW", this.SetHasDBAW, this.HasDBAW, BauSteinTyp.DBAW));

                        // HasDBFR?-SNRO-Nutzdaten (Stelle 209)
                        cFeld.Add(new CFeld.Feld(209, 209, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMFR", this.SetHasDBFR, this.HasDBFR, BauSteinTyp.DBFR));

                        // HasDBUN?-SNRO-Nutzdaten (Stelle 210)
                        cFeld.Add(new CFeld.Feld(210, 210, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMUN", this.SetHasDBUN, this.HasDBUN, BauSteinTyp.DBUN));

                        // HasDBMU?-SNRO-Nutzdaten (Stelle 211)
                        cFeld.Add(new CFeld.Feld(211, 211, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMMU", this.SetHasDBMU, this.HasDBMU, BauSteinTyp.DBMU));

                        // HasDBVO?-SNRO-Nutzdaten (Stelle 212)
                        cFeld.Add(new CFeld.Feld(212, 212, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMVO", this.SetHasDBVO, this.HasDBVO, BauSteinTyp.DBVO));

                        // HasDBHE?-SNRO-Nutzdaten (Stelle 213)
                        cFeld.Add(new CFeld.Feld(213, 213, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMHE", this.SetHasDBHE, this.HasDBHE, BauSteinTyp.DBHE));

                        // HasDBBE?-SNRO-Nutzdaten (Stelle 214)
                        cFeld.Add(new CFeld.Feld(214, 214, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMBE", this.SetHasDBBE, this.HasDBBE, BauSteinTyp.DBBE));

                        // HasDBLT?-SNRO-Nutzdaten (Stelle 215)
                        cFeld.Add(new CFeld.Feld(215, 215, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMLT", this.SetHasDBLT, this.HasDBLT, BauSteinTyp.DBLT));

                        // HasDBSF?-SNRO-Nutzdaten (Stelle 216)
                        cFeld.Add(new CFeld.Feld(216, 216, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMSF", this.SetHasDBSF, this.HasDBSF, BauSteinTyp.DBSF));

                        // HasDBTK?-SNRO-Nutzdaten (Stelle 217)
                        cFeld.Add(new CFeld.Feld(217, 217, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMTK", this.SetHasDBTK, this.HasDBTK, BauSteinTyp.DBTK));

                        // HasDBAP?-SNRO-Nutzdaten (Stelle 218)
                        cFeld.Add(new CFeld.Feld(218, 218, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAP", this.SetHasDBAP, this.HasDBAP, BauSteinTyp.DBAP));

                        // HasDBID?-SNRO-Nutzdaten (Stelle 219)
                        cFeld.Add(new CFeld.Feld(219, 219, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMIP", this.SetHasDBID, this.HasDBID, BauSteinTyp.DBID));
                        break;
                    }

                // Version 08 matches versions 10 and 09 except that positions 166-167 are read as
                // the numeric NEBENVERSIONS-NR instead of the alphanumeric RESERVE1.
                case "08":
                    {
                        // Same 219 as versions 10 and 09, because only the meaning of positions
                        // 166-167 changed, not the widths.
                        this.MinSatzLaenge = 219;

                        // Datensatz-Id-SNRO-Nutzdaten (Stelle 99-130)
                        cFeld.Add(new CFeld.Feld(99, 130, 32, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "DATENSATZ-ID", this.SetDatensatzId, this.DatensatzId));

                        // Prod-Id-SNRO-Nutzdaten (Stelle 131-137)
                        cFeld.Add(new CFeld.Feld(131, 137, 7, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "PROD-ID", this.SetProduktId, this.ProduktId));

                        // Mod-Id-SNRO-Nutzdaten (Stelle 138-145)
                        cFeld.Add(new CFeld.Feld(138, 145, 8, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "MOD-ID", this.SetModifikationsId, this.ModifikationsId));

                        // Datum-Verarbeitung-SNRO-Nutzdaten (Stelle 146-165)
                        cFeld.Add(new CFeld.Feld(146, 165, 20, DatenTyp.Numerisch, ArtTyp.Kannangabe, "DATUM-VERARBEITUNG", this.SetDatumVerarbeitung, this.DatumVerarbeitung));

                        // Nebenversion-SNRO-Nutzdaten (Stelle 166-167)
                        cFeld.Add(new CFeld.Feld(166, 167, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "NEBENVERSIONS-NR", this.SetNebenversionsNr, this.NebenversionsNr));

                        // BBNR-Krankenkasse-SNRO-Nutzdaten (Stelle 168-182)
                        cFeld.Add(new CFeld.Feld(168, 182, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRKK", this.SetBbnrKrankenkasse, this.BbnrKrankenkasse));

                        // BBNR-Abrechnungsstelle-SNRO-Nutzdaten (Stelle 183-197)
                        cFeld.Add(new CFeld.Feld(183, 197, 15, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "BBNRAS", this.SetBbnrAbrechnungsStelle, this.BbnrAbrechnungsStelle));

                        // Rueckmeldung-SNRO-Nutzdaten (Stelle 198)
                        cFeld.Add(new CFeld.Feld(198, 198, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RM", this.SetRueckmeldung, this.Rueckmeldung));

                        // Abgabegrund-SNRO-Nutzdaten (Stelle 199-200)
                        cFeld.Add(new CFeld.Feld(199, 200, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "GD", this.SetAbgabegrund, this.Abgabegrund));

                        // Stornierung-SNRO-Nutzdaten (Stelle 201)
                        cFeld.Add(new CFeld.Feld(201, 201, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, this.Stornierung));

                        // HasDBNA?-SNRO-Nutzdaten (Stelle 202)
                        cFeld.Add(new CFeld.Feld(202, 202, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, this.HasDBNA, BauSteinTyp.DBNA));

                        // HasDBAN?-SNRO-Nutzdaten (Stelle 203)
                        cFeld.Add(new CFeld.Feld(203, 203, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAN", this.SetHasDBAN, this.HasDBAN, BauSteinTyp.DBAN));

                        // HasDBAL?-SNRO-Nutzdaten (Stelle 204)
                        cFeld.Add(new CFeld.Feld(204, 204, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAL", this.SetHasDBAL, this.HasDBAL, BauSteinTyp.DBAL));

                        // HasDBAE?-SNRO-Nutzdaten (Stelle 205)
                        cFeld.Add(new CFeld.Feld(205, 205, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAE", this.SetHasDBAE, this.HasDBAE, BauSteinTyp.DBAE));

                        // HasDBZA?-SNRO-Nutzdaten (Stelle 206)
                        cFeld.Add(new CFeld.Feld(206, 206, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZA", this.SetHasDBZA, this.HasDBZA, BauSteinTyp.DBZA));

                        // HasDBEE?-SNRO-Nutzdaten (Stelle 207)
                        cFeld.Add(new CFeld.Feld(207, 207, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMEE", this.SetHasDBEE, this.HasDBEE, BauSteinTyp.DBEEDSLW));

                        // HasDBAW?-SNRO-Nutzdaten (Stelle 208)
                        cFeld.Add(new CFeld.Feld(208, 208, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAW", this.SetHasDBAW, this.HasDBAW, BauSteinTyp.DBAW));

                        // HasDBFR?-SNRO-Nutzdaten (Stelle 209)
                        cFeld.Add(new CFeld.Feld(209, 209, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMFR", this.SetHasDBFR, this.HasDBFR, BauSteinTyp.DBFR));

                        // HasDBUN?-SNRO-Nutzdaten (Stelle 210)
                        cFeld.Add(new CFeld.Feld(210, 210, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMUN", this.SetHasDBUN, this.HasDBUN, BauSteinTyp.DBUN));

                        // HasDBMU?-SNRO-Nutzdaten (Stelle 211)
                        cFeld.Add(new CFeld.Feld(211, 211, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMMU", this.SetHasDBMU, this.HasDBMU, BauSteinTyp.DBMU));

                        // HasDBVO?-SNRO-Nutzdaten (Stelle 212)
                        cFeld.Add(new CFeld.Feld(212, 212, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMVO", this.SetHasDBVO, this.HasDBVO, BauSteinTyp.DBVO));

                        // HasDBHE?-SNRO-Nutzdaten (Stelle 213)
                        cFeld.Add(new CFeld.Feld(213, 213, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMHE", this.SetHasDBHE, this.HasDBHE, BauSteinTyp.DBHE));

                        // HasDBBE?-SNRO-Nutzdaten (Stelle 214)
                        cFeld.Add(new CFeld.Feld(214, 214, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMBE", this.SetHasDBBE, this.HasDBBE, BauSteinTyp.DBBE));

                        // HasDBLT?-SNRO-Nutzdaten (Stelle 215)
                        cFeld.Add(new CFeld.Feld(215, 215, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMLT", this.SetHasDBLT, this.HasDBLT, BauSteinTyp.DBLT));

                        // HasDBSF?-SNRO-Nutzdaten (Stelle 216)
                        cFeld.Add(new CFeld.Feld(216, 216, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMSF", this.SetHasDBSF, this.HasDBSF, BauSteinTyp.DBSF));

                        // HasDBTK?-SNRO-Nutzdaten (Stelle 217)
                        cFeld.Add(new CFeld.Feld(217, 217, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMTK", this.SetHasDBTK, this.HasDBTK, BauSteinTyp.DBTK));

                        // HasDBAP?-SNRO-Nutzdaten (Stelle 218)
                        cFeld.Add(new CFeld.Feld(218, 218, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAP", this.SetHasDBAP, this.HasDBAP, BauSteinTyp.DBAP));

                        // HasDBID?-SNRO-Nutzdaten (Stelle 219)
                        cFeld.Add(new CFeld.Feld(219, 219, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMIP", this.SetHasDBID, this.HasDBID, BauSteinTyp.DBID));
                        break;
                    }

                // Version 07 has a 55-character DATENSATZ-ID (99-153) and no product, modification
                // or processing-date fields. Everything after it therefore moves up, with
                // Stornierung at 187 and 18 flags at 188-205 that use MMZE where newer versions
                // use MMEE.
                case "07":
                    {
                        // 205 is the end position of MMIP in this layout. Example: 99 + 55 - 1 =
                        // 153 ends DATENSATZ-ID, and the flags from 188 to 205 end the fixed part.
                        this.MinSatzLaenge = 205;

                        // DatensatzId-SNRO-Nutzdaten (Stelle 99-153)
                        cFeld.Add(new CFeld.Feld(99, 153, 55, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "DATENSATZ-ID", this.SetDatensatzId, this.DatensatzId));

                        // BBNR-Krankenkasse-SNRO-Nutzdaten (Stelle 154-168)
                        cFeld.Add(new CFeld.Feld(154, 168, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRKK", this.SetBbnrKrankenkasse, this.BbnrKrankenkasse));

                        // BBNR-Abrechnungsstelle-SNRO-Nutzdaten (Stelle 169-183)
                        cFeld.Add(new CFeld.Feld(169, 183, 15, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "BBNRAS", this.SetBbnrAbrechnungsStelle, this.BbnrAbrechnungsStelle));

                        // Rueckmeldung-SNRO-Nutzdaten (Stelle 184)
                        cFeld.Add(new CFeld.Feld(184, 184, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RM", this.SetRueckmeldung, this.Rueckmeldung));

                        // Abgabegrund-SNRO-Nutzdaten (Stelle 185-186)
                        cFeld.Add(new CFeld.Feld(185, 186, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "GD", this.SetAbgabegrund, this.Abgabegrund));

                        // Stornierung-SNRO-Nutzdaten (Stelle 187)
                        cFeld.Add(new CFeld.Feld(187, 187, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, this.Stornierung));

                        // HasDBNA?-SNRO-Nutzdaten (Stelle 188)
                        cFeld.Add(new CFeld.Feld(188, 188, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, this.HasDBNA, BauSteinTyp.DBNA));

                        // HasDBAN?-SNRO-Nutzdaten (Stelle 189)
                        cFeld.Add(new CFeld.Feld(189, 189, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAN", this.SetHasDBAN, this.HasDBAN, BauSteinTyp.DBAN));

                        // HasDBAL?-SNRO-Nutzdaten (Stelle 190)
                        cFeld.Add(new CFeld.Feld(190, 190, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAL", this.SetHasDBAL, this.HasDBAL, BauSteinTyp.DBAL));

                        // HasDBAE?-SNRO-Nutzdaten (Stelle 191)
                        cFeld.Add(new CFeld.Feld(191, 191, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAE", this.SetHasDBAE, this.HasDBAE, BauSteinTyp.DBAE));

                        // HasDBZA?-SNRO-Nutzdaten (Stelle 192)
                        cFeld.Add(new CFeld.Feld(192, 192, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZA", this.SetHasDBZA, this.HasDBZA, BauSteinTyp.DBZA));

                        // HasDBZE?-SNRO-Nutzdaten (Stelle 193)
                        cFeld.Add(new CFeld.Feld(193, 193, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZE", this.SetHasDBZE, this.HasDBZE, BauSteinTyp.DBZE));

                        // HasDBAW?-SNRO-Nutzdaten (Stelle 194)
                        cFeld.Add(new CFeld.Feld(194, 194, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAW", this.SetHasDBAW, this.HasDBAW, BauSteinTyp.DBAW));

                        // HasDBFR?-SNRO-Nutzdaten (Stelle 195)
                        cFeld.Add(new CFeld.Feld(195, 195, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMFR", this.SetHasDBFR, this.HasDBFR, BauSteinTyp.DBFR));

                        // HasDBUN?-SNRO-Nutzdaten (Stelle 196)
                        cFeld.Add(new CFeld.Feld(196, 196, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMUN", this.SetHasDBUN, this.HasDBUN, BauSteinTyp.DBUN));

                        // HasDBMU?-SNRO-Nutzdaten (Stelle 197)
                        cFeld.Add(new CFeld.Feld(197, 197, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMMU", this.SetHasDBMU, this.HasDBMU, BauSteinTyp.DBMU));

                        // HasDBVO?-SNRO-Nutzdaten (Stelle 198)
                        cFeld.Add(new CFeld.Feld(198, 198, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMVO", this.SetHasDBVO, this.HasDBVO, BauSteinTyp.DBVO));

                        // HasDBHE?-SNRO-Nutzdaten (Stelle 199)
                        cFeld.Add(new CFeld.Feld(199, 199, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMHE", this.SetHasDBHE, this.HasDBHE, BauSteinTyp.DBHE));

                        // HasDBBE?-SNRO-Nutzdaten (Stelle 200)
                        cFeld.Add(new CFeld.Feld(200, 200, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMBE", this.SetHasDBBE, this.HasDBBE, BauSteinTyp.DBBE));

                        // HasDBLT?-SNRO-Nutzdaten (Stelle 201)
                        cFeld.Add(new CFeld.Feld(201, 201, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMLT", this.SetHasDBLT, this.HasDBLT, BauSteinTyp.DBLT));

                        // HasDBSF?-SNRO-Nutzdaten (Stelle 202)
                        cFeld.Add(new CFeld.Feld(202, 202, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMSF", this.SetHasDBSF, this.HasDBSF, BauSteinTyp.DBSF));

                        // HasDBTK?-SNRO-Nutzdaten (Stelle 203)
                        cFeld.Add(new CFeld.Feld(203, 203, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMTK", this.SetHasDBTK, this.HasDBTK, BauSteinTyp.DBTK));

                        // HasDBAP?-SNRO-Nutzdaten (Stelle 204)
                        cFeld.Add(new CFeld.Feld(204, 204, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAP", this.SetHasDBAP, this.HasDBAP, BauSteinTyp.DBAP));

                        // HasDBID?-SNRO-Nutzdaten (Stelle 205)
                        cFeld.Add(new CFeld.Feld(205, 205, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMIP", this.SetHasDBID, this.HasDBID, BauSteinTyp.DBID));
                        break;
                    }

                // The default layout carries file references, a 20-character DATENSATZ-ID,
                // contact-person fields and Reserve2. Its 17 flags at 276-292 include MMZE and
                // MMAV but not MMEE, MMAP or MMIP.
                default:
                    {
                        // 292 is the position of the last flag, MMTK, so blocks start at
                        // zero-based index 292.
                        this.MinSatzLaenge = 292;

                        // Aktenzeichen-Verursacher-SNRO-Nutzdaten (Stelle 99-118)
                        cFeld.Add(new CFeld.Feld(99, 118, 20, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "AZ-VU", this.SetAktenzeichenVerursacher, this.AktenzeichenVerursacher));

                        // DatensatzId-SNRO-Nutzdaten (Stelle 119-138)
                        cFeld.Add(new CFeld.Feld(119, 138, 20, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "DATENSATZ-ID", this.SetDatensatzId, this.DatensatzId));

                        // BBNR-Krankenkasse-SNRO-Nutzdaten (Stelle 139-153)
                        cFeld.Add(new CFeld.Feld(139, 153, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRKK", this.SetBbnrKrankenkasse, this.BbnrKrankenkasse));

                        // Aktenzeichen-Krankenkasse-SNRO-Nutzdaten (Stelle 154-173)
                        cFeld.Add(new CFeld.Feld(154, 173, 20, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "AZ-KK", this.SetAktenzeichenKrankenkasse, this.AktenzeichenKrankenkasse));

                        // BBNR-Abrechnungsstelle-SNRO-Nutzdaten (Stelle 174-188)
                        cFeld.Add(new CFeld.Feld(174, 188, 15, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "BBNRAS", this.SetBbnrAbrechnungsStelle, this.BbnrAbrechnungsStelle));

                        // Reserve1-SNRO-Nutzdaten (Stelle 189-199)
                        cFeld.Add(new CFeld.Feld(189, 199, 11, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RESERVE1", this.SetReserve1, this.Reserve1));

                        // Anrede-AP-SNRO-Nutzdaten (Stelle 200)
                        cFeld.Add(new CFeld.Feld(200, 200, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "ANR-AP", this.SetGeschlechtAnsprechPartner, this.GeschlechtAnsprechPartner));

                        // Name-AP-SNRO-Nutzdaten (Stelle 201-230)
                        cFeld.Add(new CFeld.Feld(201, 230, 30, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "NAME-AP", this.SetNameAnsprechPartner, this.NameAnsprechPartner));

                        // Telefon-Ap-SNRO-Nutzdaten (Stelle 231-250)
                        cFeld.Add(new CFeld.Feld(231, 250, 20, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "TEL-AP", this.SetTelefonAnsprechPartner, this.TelefonAnsprechPartner));

                        // Fax-AP-SNRO-Nutzdaten (Stelle 251-270)
                        cFeld.Add(new CFeld.Feld(251, 270, 20, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "FAX-AP", this.SetFaxAnsprechPartner, this.FaxAnsprechPartner));

                        // Rueckmeldung-SNRO-Nutzdaten (Stelle 271)
                        cFeld.Add(new CFeld.Feld(271, 271, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RM", this.SetRueckmeldung, this.Rueckmeldung));

                        // Reserve2-SNRO-Nutzdaten (Stelle 272)
                        cFeld.Add(new CFeld.Feld(272, 272, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RESERVE2", this.SetReserve2, this.Reserve2));

                        // Abgabegrund-SNRO-Nutzdaten (Stelle 273-274)
                        cFeld.Add(new CFeld.Feld(273, 274, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "GD", this.SetAbgabegrund, this.Abgabegrund));

                        // Stornierung-SNRO-Nutzdaten (Stelle 275)
                        cFeld.Add(new CFeld.Feld(275, 275, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, this.Stornierung));

                        // HasDBNA?-SNRO-Nutzdaten (Stelle 276)
                        cFeld.Add(new CFeld.Feld(276, 276, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, this.HasDBNA, BauSteinTyp.DBNA));

                        // HasDBAN?-SNRO-Nutzdaten (Stelle 277)
                        cFeld.Add(new CFeld.Feld(277, 277, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAN", this.SetHasDBAN, this.HasDBAN, BauSteinTyp.DBAN));

                        // HasDBAL?-SNRO-Nutzdaten (Stelle 278)
                        cFeld.Add(new CFeld.Feld(278, 278, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAL", this.SetHasDBAL, this.HasDBAL, BauSteinTyp.DBAL));

                        // HasDBAE?-SNRO-Nutzdaten (Stelle 279)
                        cFeld.Add(new CFeld.Feld(279, 279, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAE", this.SetHasDBAE, this.HasDBAE, BauSteinTyp.DBAE));

                        // HasDBZA?-SNRO-Nutzdaten (Stelle 280)
                        cFeld.Add(new CFeld.Feld(280, 280, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZA", this.SetHasDBZA, this.HasDBZA, BauSteinTyp.DBZA));

                        // HasDBZE?-SNRO-Nutzdaten (Stelle 281)
                        cFeld.Add(new CFeld.Feld(281, 281, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZE", this.SetHasDBZE, this.HasDBZE, BauSteinTyp.DBZE));

                        // HasDBAW?-SNRO-Nutzdaten (Stelle 282)
                        cFeld.Add(new CFeld.Feld(282, 282, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAW", this.SetHasDBAW, this.HasDBAW, BauSteinTyp.DBAW));

                        // HasDBFR?-SNRO-Nutzdaten (Stelle 283)
                        cFeld.Add(new CFeld.Feld(283, 283, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMFR", this.SetHasDBFR, this.HasDBFR, BauSteinTyp.DBFR));

                        // HasDBUN?-SNRO-Nutzdaten (Stelle 284)
                        cFeld.Add(new CFeld.Feld(284, 284, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMUN", this.SetHasDBUN, this.HasDBUN, BauSteinTyp.DBUN));

                        // HasDBMU?-SNRO-Nutzdaten (Stelle 285)
                        cFeld.Add(new CFeld.Feld(285, 285, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMMU", this.SetHasDBMU, this.HasDBMU, BauSteinTyp.DBMU));

                        // HasDBAV?-SNRO-Nutzdaten (Stelle 286)
                        cFeld.Add(new CFeld.Feld(286, 286, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAV", this.SetHasDBAV, this.HasDBAV, BauSteinTyp.DBAV));

                        // HasDBVO?-SNRO-Nutzdaten (Stelle 287)
                        cFeld.Add(new CFeld.Feld(287, 287, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMVO", this.SetHasDBVO, this.HasDBVO, BauSteinTyp.DBVO));

                        // HasDBHE?-SNRO-Nutzdaten (Stelle 288)
                        cFeld.Add(new CFeld.Feld(288, 288, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMHE", this.SetHasDBHE, this.HasDBHE, BauSteinTyp.DBHE));

                        // HasDBBE?-SNRO-Nutzdaten (Stelle 289)
                        cFeld.Add(new CFeld.Feld(289, 289, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMBE", this.SetHasDBBE, this.HasDBBE, BauSteinTyp.DBBE));

                        // HasDBLT?-SNRO-Nutzdaten (Stelle 290)
                        cFeld.Add(new CFeld.Feld(290, 290, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMLT", this.SetHasDBLT, this.HasDBLT, BauSteinTyp.DBLT));

                        // HasDBSF?-SNRO-Nutzdaten (Stelle 291)
                        cFeld.Add(new CFeld.Feld(291, 291, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMSF", this.SetHasDBSF, this.HasDBSF, BauSteinTyp.DBSF));

                        // HasDBTK?-SNRO-Nutzdaten (Stelle 292)
                        cFeld.Add(new CFeld.Feld(292, 292, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMTK", this.SetHasDBTK, this.HasDBTK, BauSteinTyp.DBTK));

                        // The default layout ends with the MMTK flag. DBAP and DBID are therefore
                        // never parsed for such a line, though ToString still appends them if they
                        // are set.
                        break;
                    }
            }

            // Apart from the returned table, the method leaves MinSatzLaenge set for the chosen
            // version, which the constructor and every HasDBxx setter rely on.
            return cFeld;
        }

        /// <summary>
        /// Füllt den DSLW
        /// </summary>
        private void InitDatensatz()
        {
            // Fixes the record type that ToString writes into Kennung and that the exception
            // message in the parsing constructor uses.
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSLW;
            // "11" is the newest layout that SetFelder handles explicitly.
            this.MaxVersionNr = "11";
        }

        #endregion

        /// <summary>
        /// Füllt den DBFE aus dem dbfeContainer
        /// </summary>
        private void SetDBFE(string dbfeZeile)
        {
            // Hands the DBFE constructor whatever text the constructor found after the last block.
            // The constructor calls this even when no such text was found.
            this.DBFE = new DBFE(dbfeZeile);
            return;
        }

        /// <summary>
        /// Setzt den Value im Feld Fehlerkennzeichen
        /// </summary>
        /// <param name="name">Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetFehlerKennzeichen(string name, int index)
        {
            // Uses the integer conversion of CFeldHelper, unlike most setters here, which keep the
            // text; the value is limited to one character.
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld FehlerAnzahl
        /// </summary>
        /// <param name="name">Satzart-Jahr Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetFehlerAnzahl(string name, int index)
        {
            // Same conversion as FehlerKennzeichen, on the single position 63.
            this.FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Versicherungsnummer
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetVersicherungsnummer(string name, int index)
        {
            // Like every setter here, this reads through CFeldHelper, so it may only run after the
            // constructor has assigned CFeldHelper to the current table.
            this.Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Geburtsdatum
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetGeburtsdatum(string name, int index)
        {
            // Keeps the eight positions as text, so values with leading zeros are kept as they
            // are.
            this.Geburtsdatum = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld BBNR-Verursacher
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetBbnrVerursacher(string name, int index)
        {
            this.BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Aktenzeichen-Verursacher
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetAktenzeichenVerursacher(string name, int index)
        {
            // Only registered in the default layout, so for numbered versions this setter never
            // runs and the property keeps its previous value.
            this.AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Datensatz-Id
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetDatensatzId(string name, int index)
        {
            // Registered in every layout, but with a different width per version, so the length of
            // the resulting string varies by layout.
            this.DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Prod-Id
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetProduktId(string name, int index)
        {
            this.ProduktId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Mod-Id
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetModifikationsId(string name, int index)
        {
            this.ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Datum-Verarbeitung
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetDatumVerarbeitung(string name, int index)
        {
            this.DatumVerarbeitung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Nebenversions-Nr
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetNebenversionsNr(string name, int index)
        {
            // Only the version 08 layout registers this setter.
            this.NebenversionsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld BBNR-Krankenkasse
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetBbnrKrankenkasse(string name, int index)
        {
            this.BbnrKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Aktenzeichen-Krankenkasse
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            this.AktenzeichenKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld BBNR-Abrechnungsstelle
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            this.BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Reserve1
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetReserve1(string name, int index)
        {
            // Registered by versions 11, 10, 09 and the default layout, with two characters in the
            // first three and eleven in the last.
            this.Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Anrede Ansprechpartner
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetGeschlechtAnsprechPartner(string name, int index)
        {
            // Registered only by the default layout, like the name, telephone and fax setters that
            // follow.
            this.GeschlechtAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld NameAnsprechpartner
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetNameAnsprechPartner(string name, int index)
        {
            this.NameAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Telefon-Ansprechpartner
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetTelefonAnsprechPartner(string name, int index)
        {
            this.TelefonAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Fax-Ansprechpartner
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetFaxAnsprechPartner(string name, int index)
        {
            this.FaxAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Rueckmeldung
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetRueckmeldung(string name, int index)
        {
            this.Rueckmeldung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Reserve2
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Abgabegrund
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetAbgabegrund(string name, int index)
        {
            this.Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Korr-Abgabegrund
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetKorrAbgabegrund(string name, int index)
        {
            // Registered only in version 11, together with SetAbrechnungsprogramm.
            this.KorrAbgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Abrechnungsprogramm
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetAbrechnungsprogramm(string name, int index)
        {
            this.Abrechnungsprogramm = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Value im Feld Stornierung
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetStornierung(string name, int index)
        {
            this.Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt ob der DBNA vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBNA(string name, int index)
        {
            // The flag is converted by CFeldHelper.GetFieldValueToBool from its one-character
            // field. If it is false, DBNA stays null and no length is added for it anywhere.
            this.HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBNA)
            {
                // DBNA is the first block in every layout, so it starts directly after the fixed
                // part. Example: with version 11 the start passed is 222.
                this.DBNA = new DBNA(Zeile, MinSatzLaenge);
                // Replaces the record's flag with the block's own check, so an announced block
                // whose identifier is not accepted counts as absent for all later offsets.
                this.HasDBNA = this.DBNA.KennungKorrekt;
            }

            return;
        }

        /// <summary>
        /// Setzt ob der DBAN vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBAN(string name, int index)
        {
            // MMAN follows MMNA in every layout, so HasDBNA has already been finalised when this
            // setter runs.
            this.HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBAN)
            {
                // Every block setter starts at the end of the fixed part and adds the length of
                // each earlier block whose flag is true.
                int startOfSet = MinSatzLaenge;

                // Without this, DBAN would be read from the same start as DBNA. Example: with
                // MinSatzLaenge 222 and a DBNA of length 100, DBAN starts at 322.
                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                // DBAN gets no version, unlike DBAL and most later blocks.
                this.DBAN = new DBAN(Zeile, startOfSet);
                // As with DBNA, the final flag is the block's KennungKorrekt, which the offsets of
                // DBAL and later blocks depend on.
                this.HasDBAN = this.DBAN.KennungKorrekt;
            }

            return;
        }

        /// <summary>
        /// Setzt ob der DBAL vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBAL(string name, int index)
        {
            // Runs after MMNA and MMAN in every layout, so both earlier flags are final here.
            this.HasDBAL = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBAL)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                // The version is passed on, so DBAL can choose its own field layout. Example: DBNA
                // 100 and DBAN 50 in version 11 give 222 + 100 + 50 = 372.
                this.DBAL = new DBAL(Zeile, startOfSet, this.VersionsNr);
                // A false KennungKorrekt drops DBAL from every later offset, although the DBAL
                // field keeps the object.
                this.HasDBAL = this.DBAL.KennungKorrekt;
            }

            return;
        }

        /// <summary>
        /// Setzt ob der DBAE vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBAE(string name, int index)
        {
            // Runs after the DBNA, DBAN and DBAL flags, which all count towards its start.
            this.HasDBAE = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBAE)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                // Receives the version like DBAL. The start is MinSatzLaenge plus the lengths of
                // any accepted DBNA, DBAN and DBAL.
                this.DBAE = new DBAE(Zeile, startOfSet, this.VersionsNr);
                this.HasDBAE = this.DBAE.KennungKorrekt;
            }

            return;
        }

        /// <summary>
        /// Setzt ob der DBZA vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBZA(string name, int index)
        {
            // Fifth block in every layout; its start adds the four blocks before it.
            this.HasDBZA = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBZA)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                // Receives the version. If none of the four earlier blocks is present, this starts
                // right at MinSatzLaenge.
                this.DBZA = new DBZA(Zeile, startOfSet, this.VersionsNr);
                this.HasDBZA = this.DBZA.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBEE vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBEE(string name, int index)
        {
            // Only versions 11, 10, 09 and 08 register this setter (MMEE), always directly after
            // MMZA.
            this.HasDBEE = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBEE)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                // Builds the DBEEDSLW variant, which receives no version number.
                this.DBEE = new DBEEDSLW(Zeile, startOfSet);
                // The later setters add DBEE's length only when this final flag is true.
                this.HasDBEE = this.DBEE.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBZE vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBZE(string name, int index)
        {
            // Only version 07 and the default layout register this setter (MMZE), in the slot
            // other layouts use for MMEE.
            this.HasDBZE = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBZE)
            {
                // The sum stops at DBZA. Those two layouts have no MMEE flag, so HasDBEE is false
                // there and leaving it out changes nothing during parsing.
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                // Receives the version, so DBZE can follow the layout of version 07 or of the
                // default record.
                this.DBZE = new DBZE(Zeile, startOfSet, this.VersionsNr);
                this.HasDBZE = this.DBZE.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBAW vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBAW(string name, int index)
        {
            // MMAW follows MMEE or MMZE in every layout, so whichever of those two applies is
            // already final.
            this.HasDBAW = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBAW)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                // During parsing at most one of HasDBEE and HasDBZE can be true, so only one of
                // these two additions takes effect.
                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                // Receives the version. The start covers up to seven earlier blocks, from DBNA to
                // DBZE.
                this.DBAW = new DBAW(Zeile, startOfSet, this.VersionsNr);
                this.HasDBAW = this.DBAW.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBFR vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBFR(string name, int index)
        {
            // MMFR comes after MMAW in every layout.
            this.HasDBFR = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBFR)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                // DBFR receives the version and reports both a Laenge and a LaengeFr; later
                // setters add both.
                this.DBFR = new DBFR(Zeile, startOfSet, this.VersionsNr);
                this.HasDBFR = this.DBFR.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBUN vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBUN(string name, int index)
        {
            // MMUN follows MMFR in every layout, so DBFR's final state is known here.
            this.HasDBUN = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBUN)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    // DBFR takes up Laenge plus LaengeFr rather than Laenge alone. Example: Laenge
                    // 30 and LaengeFr 120 move DBUN 150 positions further.
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                // Receives the version; the start covers every accepted block from DBNA to DBFR.
                this.DBUN = new DBUN(Zeile, startOfSet, this.VersionsNr);
                this.HasDBUN = this.DBUN.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBMU vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBMU(string name, int index)
        {
            // MMMU follows MMUN in every layout.
            this.HasDBMU = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBMU)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                // Receives the version; DBFR again counts with both of its lengths.
                this.DBMU = new DBMU(Zeile, startOfSet, this.VersionsNr);
                this.HasDBMU = this.DBMU.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBAV vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBAV(string name, int index)
        {
            // Only the default layout registers MMAV, directly after MMMU, so this setter never
            // runs for a numbered version.
            this.HasDBAV = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBAV)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                if (this.HasDBMU)
                {
                    startOfSet += this.DBMU.Laenge;
                }

                // DBAV receives no version number, unlike its neighbours DBMU and DBVO.
                this.DBAV = new DBAV(Zeile, startOfSet);
                this.HasDBAV = this.DBAV.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBVO vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBVO(string name, int index)
        {
            // MMVO follows MMMU in the numbered versions and MMAV in the default layout.
            this.HasDBVO = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBVO)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                if (this.HasDBMU)
                {
                    startOfSet += this.DBMU.Laenge;
                }

                // HasDBAV can be true only for the default layout, so for numbered versions this
                // addition is skipped.
                if (this.HasDBAV)
                {
                    startOfSet += this.DBAV.Laenge;
                }

                // DBVO reports both a Laenge and a LaengeAu; every later setter and the
                // constructor add both.
                this.DBVO = new DBVO(Zeile, startOfSet, this.VersionsNr);
                this.HasDBVO = this.DBVO.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBHE vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBHE(string name, int index)
        {
            // MMHE follows MMVO in every layout.
            this.HasDBHE = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBHE)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                if (this.HasDBMU)
                {
                    startOfSet += this.DBMU.Laenge;
                }

                if (this.HasDBAV)
                {
                    startOfSet += this.DBAV.Laenge;
                }

                if (this.HasDBVO)
                {
                    // DBVO takes up Laenge plus LaengeAu. Example: Laenge 40 and LaengeAu 60 move
                    // DBHE 100 positions further.
                    startOfSet += this.DBVO.Laenge + this.DBVO.LaengeAu;
                }

                // Receives the version; the start covers every accepted block from DBNA to DBVO.
                this.DBHE = new DBHE(Zeile, startOfSet, this.VersionsNr);
                this.HasDBHE = this.DBHE.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBBE vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBBE(string name, int index)
        {
            // MMBE follows MMHE in every layout.
            this.HasDBBE = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBBE)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                if (this.HasDBMU)
                {
                    startOfSet += this.DBMU.Laenge;
                }

                if (this.HasDBAV)
                {
                    startOfSet += this.DBAV.Laenge;
                }

                if (this.HasDBVO)
                {
                    startOfSet += this.DBVO.Laenge + this.DBVO.LaengeAu;
                }

                if (this.HasDBHE)
                {
                    startOfSet += this.DBHE.Laenge;
                }

                // DBBE is built without a version number.
                this.DBBE = new DBBE(Zeile, startOfSet);
                this.HasDBBE = this.DBBE.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBLT vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBLT(string name, int index)
        {
            // MMLT follows MMBE in every layout.
            this.HasDBLT = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBLT)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                if (this.HasDBMU)
                {
                    startOfSet += this.DBMU.Laenge;
                }

                if (this.HasDBAV)
                {
                    startOfSet += this.DBAV.Laenge;
                }

                if (this.HasDBVO)
                {
                    startOfSet += this.DBVO.Laenge + this.DBVO.LaengeAu;
                }

                if (this.HasDBHE)
                {
                    startOfSet += this.DBHE.Laenge;
                }

                if (this.HasDBBE)
                {
                    startOfSet += this.DBBE.Laenge;
                }

                // Receives the version. If no earlier block is present, this starts right at
                // MinSatzLaenge.
                this.DBLT = new DBLT(Zeile, startOfSet, this.VersionsNr);
                this.HasDBLT = this.DBLT.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBSF vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBSF(string name, int index)
        {
            // MMSF follows MMLT in every layout.
            this.HasDBSF = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBSF)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                if (this.HasDBMU)
                {
                    startOfSet += this.DBMU.Laenge;
                }

                if (this.HasDBAV)
                {
                    startOfSet += this.DBAV.Laenge;
                }

                if (this.HasDBVO)
                {
                    startOfSet += this.DBVO.Laenge + this.DBVO.LaengeAu;
                }

                if (this.HasDBHE)
                {
                    startOfSet += this.DBHE.Laenge;
                }

                if (this.HasDBBE)
                {
                    startOfSet += this.DBBE.Laenge;
                }

                if (this.HasDBLT)
                {
                    startOfSet += this.DBLT.Laenge;
                }

                // Receives the version; the start covers the accepted blocks from DBNA to DBLT.
                this.DBSF = new DBSF(Zeile, startOfSet, this.VersionsNr);
                this.HasDBSF = this.DBSF.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBTK vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBTK(string name, int index)
        {
            // MMTK follows MMSF in every layout and is the last flag of the default layout.
            this.HasDBTK = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBTK)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                if (this.HasDBMU)
                {
                    startOfSet += this.DBMU.Laenge;
                }

                if (this.HasDBAV)
                {
                    startOfSet += this.DBAV.Laenge;
                }

                if (this.HasDBVO)
                {
                    startOfSet += this.DBVO.Laenge + this.DBVO.LaengeAu;
                }

                if (this.HasDBHE)
                {
                    startOfSet += this.DBHE.Laenge;
                }

                if (this.HasDBBE)
                {
                    startOfSet += this.DBBE.Laenge;
                }

                if (this.HasDBLT)
                {
                    startOfSet += this.DBLT.Laenge;
                }

                if (this.HasDBSF)
                {
                    startOfSet += this.DBSF.Laenge;
                }

                // Receives the version; in the default layout this is the last block that can be
                // parsed.
                this.DBTK = new DBTK(Zeile, startOfSet, this.VersionsNr);
                this.HasDBTK = this.DBTK.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBAP vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBAP(string name, int index)
        {
            // Registered by versions 11 to 07 only. The default layout ends at MMTK, so there this
            // setter never runs.
            this.HasDBAP = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBAP)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                if (this.HasDBMU)
                {
                    startOfSet += this.DBMU.Laenge;
                }

                if (this.HasDBAV)
                {
                    startOfSet += this.DBAV.Laenge;
                }

                if (this.HasDBVO)
                {
                    startOfSet += this.DBVO.Laenge + this.DBVO.LaengeAu;
                }

                if (this.HasDBHE)
                {
                    startOfSet += this.DBHE.Laenge;
                }

                if (this.HasDBBE)
                {
                    startOfSet += this.DBBE.Laenge;
                }

                if (this.HasDBLT)
                {
                    startOfSet += this.DBLT.Laenge;
                }

                if (this.HasDBSF)
                {
                    startOfSet += this.DBSF.Laenge;
                }

                // HasDBTK is final here, because MMTK comes directly before MMAP in every layout
                // that registers MMAP.
                if (this.HasDBTK)
                {
                    startOfSet += this.DBTK.Laenge;
                }

                // DBAP is built without a version number.
                this.DBAP = new DBAP(Zeile, startOfSet);
                this.HasDBAP = this.DBAP.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setzt ob der DBID vorhanden ist
        /// </summary>
        /// <param name="name">Name des Satzart Name laut XML</param>
        /// <param name="index">Feld-Index im CFeld</param>
        private void SetHasDBID(string name, int index)
        {
            // Registered by versions 11 to 07 as the last flag (field name "MMIP"), so every other
            // block flag is final when this runs.
            this.HasDBID = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBID)
            {
                int startOfSet = MinSatzLaenge;

                if (this.HasDBNA)
                {
                    startOfSet += this.DBNA.Laenge;
                }

                if (this.HasDBAN)
                {
                    startOfSet += this.DBAN.Laenge;
                }

                if (this.HasDBAL)
                {
                    startOfSet += this.DBAL.Laenge;
                }

                if (this.HasDBAE)
                {
                    startOfSet += this.DBAE.Laenge;
                }

                if (this.HasDBZA)
                {
                    startOfSet += this.DBZA.Laenge;
                }

                if (this.HasDBEE)
                {
                    startOfSet += this.DBEE.Laenge;
                }

                if (this.HasDBZE)
                {
                    startOfSet += this.DBZE.Laenge;
                }

                if (this.HasDBAW)
                {
                    startOfSet += this.DBAW.Laenge;
                }

                if (this.HasDBFR)
                {
                    startOfSet += this.DBFR.Laenge + this.DBFR.LaengeFr;
                }

                if (this.HasDBUN)
                {
                    startOfSet += this.DBUN.Laenge;
                }

                if (this.HasDBMU)
                {
                    startOfSet += this.DBMU.Laenge;
                }

                if (this.HasDBAV)
                {
                    startOfSet += this.DBAV.Laenge;
                }

                if (this.HasDBVO)
                {
                    startOfSet += this.DBVO.Laenge + this.DBVO.LaengeAu;
                }

                if (this.HasDBHE)
                {
                    startOfSet += this.DBHE.Laenge;
                }

                if (this.HasDBBE)
                {
                    startOfSet += this.DBBE.Laenge;
                }

                if (this.HasDBLT)
                {
                    startOfSet += this.DBLT.Laenge;
                }

                if (this.HasDBSF)
                {
                    startOfSet += this.DBSF.Laenge;
                }

                if (this.HasDBTK)
                {
                    startOfSet += this.DBTK.Laenge;
                }

                // DBAP is the last block before DBID, so its length completes the sum.
                if (this.HasDBAP)
                {
                    startOfSet += this.DBAP.Laenge;
                }

                // DBID is built without a version number; the constructor then adds its length
                // when looking for the DBFE text.
                this.DBID = new DBID(Zeile, startOfSet);
                this.HasDBID = this.DBID.KennungKorrekt;
            }
        }

        /// <summary>
        /// Aufbau des gesamten Objectes, zum syntaktischen Prüfen
        /// </summary>
        public string ToString(string versionsNr)
        {
            // Resets SatzTyp and MaxVersionNr, so serialising a parsed object writes the DSLW
            // record type regardless of the Kennung read from the line.
            this.InitDatensatz();

            // Versions-Nr. setzen
            this.Kennung = GetSatzTyp(this.SatzTyp);
            // The caller's version, not the parsed one, picks the layout in SetFelder below, so a
            // parsed record can be written in another version's layout.
            this.VersionsNr = versionsNr;

            // HasDB-Felder füllen
            this.HasDBNA = this.DBNA != null;
            // The flags must be set from the block objects before SetFelder runs, because each
            // Feld stores the flag value at the moment it is added. Setting them afterwards would
            // write the old flags into the flag positions.
            this.HasDBAN = this.DBAN != null;
            this.HasDBAL = this.DBAL != null;
            this.HasDBAE = this.DBAE != null;
            this.HasDBZA = this.DBZA != null;
            this.HasDBEE = this.DBEE != null;
            this.HasDBZE = this.DBZE != null;
            this.HasDBAW = this.DBAW != null;
            this.HasDBFR = this.DBFR != null;
            this.HasDBUN = this.DBUN != null;
            this.HasDBMU = this.DBMU != null;
            this.HasDBAV = this.DBAV != null;
            this.HasDBVO = this.DBVO != null;
            this.HasDBHE = this.DBHE != null;
            this.HasDBBE = this.DBBE != null;
            this.HasDBLT = this.DBLT != null;
            this.HasDBSF = this.DBSF != null;
            this.HasDBTK = this.DBTK != null;
            this.HasDBAP = this.DBAP != null;
            this.HasDBID = this.DBID != null;

            // Felder setzten anhand der XML
            CFeld cFeld = this.SetFelder(versionsNr);

            // Prüfen ob vorhanden, wenn ja und Inhalt vorhanden ist diesen hinzufügen zum StringBuilder, ansonsten nichts hinzufügen
            var dsli = new StringBuilder(string.Empty);
            // Writes the fixed fields in table order, each from the value stored when SetFelder
            // added it. Properties changed after that call are not seen.
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                dsli.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // Prüfen ob vorhanden, wenn ja und Inhalt vorhanden ist diesen hinzufügen zum StringBuilder, ansonsten nichts hinzufügen
            if (this.DBNA != null)
            {
                // Blocks are appended in the same order the parsing setters use to compute
                // offsets, so a line written here can be parsed back with matching starts.
                dsli.Append(this.DBNA.ToString());
            }

            if (this.DBAN != null)
            {
                dsli.Append(this.DBAN.ToString());
            }

            if (this.DBAL != null)
            {
                // DBAL and most later blocks take the version so their text matches the chosen
                // layout. DBNA, DBAN, DBEE, DBAV, DBBE, DBAP and DBID are written without it.
                dsli.Append(this.DBAL.ToString(versionsNr));
            }

            if (this.DBAE != null)
            {
                dsli.Append(this.DBAE.ToString(versionsNr));
            }

            if (this.DBZA != null)
            {
                dsli.Append(this.DBZA.ToString(versionsNr));
            }

            if (this.DBEE != null)
            {
                // DBEE is the DBEEDSLW variant, so its parameterless ToString is used.
                dsli.Append(this.DBEE.ToString());
            }

            if (this.DBZE != null)
            {
                dsli.Append(this.DBZE.ToString(versionsNr));
            }

            if (this.DBAW != null)
            {
                dsli.Append(this.DBAW.ToString(versionsNr));
            }

            if (this.DBFR != null)
            {
                dsli.Append(this.DBFR.ToString(versionsNr));
            }

            if (this.DBUN != null)
            {
                dsli.Append(this.DBUN.ToString(versionsNr));
            }

            if (this.DBMU != null)
            {
                dsli.Append(this.DBMU.ToString(versionsNr));
            }

            // Appended whenever DBAV is set, even though only the default layout has a flag
            // position for it.
            if (this.DBAV != null)
            {
                dsli.Append(this.DBAV.ToString());
            }

            if (this.DBVO != null)
            {
                dsli.Append(this.DBVO.ToString(versionsNr));
            }

            if (this.DBHE != null)
            {
                dsli.Append(this.DBHE.ToString(versionsNr));
            }

            if (this.DBBE != null)
            {
                dsli.Append(this.DBBE.ToString());
            }

            if (this.DBLT != null)
            {
                dsli.Append(this.DBLT.ToString(versionsNr));
            }

            if (this.DBSF != null)
            {
                dsli.Append(this.DBSF.ToString(versionsNr));
            }

            if (this.DBTK != null)
            {
                dsli.Append(this.DBTK.ToString(versionsNr));
            }

            if (this.DBAP != null)
            {
                dsli.Append(this.DBAP.ToString());
            }

            // Appended whenever DBID is set, even for the default layout, which has no flag
            // position for it.
            if (this.DBID != null)
            {
                dsli.Append(this.DBID.ToString());
            }

            // The null-conditional call yields null when DBFE is unset, and StringBuilder.Append
            // of a null string adds nothing, so an object built without DBFE simply ends after its
            // last block.
            dsli.Append(this.DBFE?.ToString());
            // The result is fixed part, blocks and DBFE joined without separators.
            return dsli.ToString();
        }
    }
}
