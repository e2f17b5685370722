/*
 * Parses and builds one fixed-width DSVZ record line: a header of positioned fields whose layout
 * depends on the two-character version at positions 40 to 41, then optional blocks (DBZK, DBNA,
 * DBGA, DBKZ, DBAN, DBBF, DBPS), then a trailing DBFE part. The string constructor reads the
 * version and has SetFelder build the field table for it, which also fixes MinSatzLaenge. It then
 * calls each field's setter in table order. The marker setters parse each present block at
 * MinSatzLaenge plus the lengths of the blocks already accepted, so they depend on running after
 * the earlier markers. ToString(versionsNr) rebuilds the table from the current property values
 * and appends the present blocks and DBFE in a fixed order.
 */
using System;
using System.Text;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    ///<summary>
    /// Klasse DSVZ
    /// </summary>
    public class DSVZ : DatensatzGemeinsam
    {
        /// <summary>
        /// Trailing block built from whatever follows the fixed header and all present blocks;
        /// ToString appends it last when it is not null.
        /// </summary>
        public Solratia.svnet.Baustein.DBFE DBFE;

        /// <summary>
        /// Assigned by SetHasDBZK only when the MMZK marker is set; it starts directly after the
        /// fixed header and is given the version number both when parsing and when writing.
        /// </summary>
        public Solratia.svnet.Baustein.DBZK DBZK;

        /// <summary>
        /// Parsed at MinSatzLaenge plus the DBZK length when that block was accepted.
        /// </summary>
        public Solratia.svnet.Baustein.DBNA DBNA;

        public Solratia.svnet.Baustein.DBGA DBGA;

        /// <summary>
        /// Like DBZK, this block receives the version number when parsed and when written.
        /// </summary>
        public Solratia.svnet.Baustein.DBKZ DBKZ;

        public Solratia.svnet.Baustein.DBAN DBAN;

        /// <summary>
        /// Only the version 02 layout has the MMBF marker that leads SetHasDBBF to assign this
        /// block from the line.
        /// </summary>
        public Solratia.svnet.Baustein.DBBF DBBF;

        /// <summary>
        /// Only the default layout has the MMPS marker that leads SetHasDBPS to assign this block
        /// from the line.
        /// </summary>
        public Solratia.svnet.Baustein.DBPS DBPS;

        /// <summary>Konstruktor DSVZ</summary>
        public DSVZ()
        {
            // Sets only the record type and the highest version; every block stays null until
            // assigned, so ToString writes none of them for a fresh object.
            InitDatensatz();
        }

        /// <summary>Konstruktor DSVZ</summary>
        /// <param name="zeile">als String für den Datensatz</param>
        public DSVZ(string zeile)
        {
            // Runs before the empty check, so GetSatzTyp(SatzTyp) in the error message already
            // names this record type.
            InitDatensatz();
            // Both null and an empty string are rejected.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }

            Zeile = zeile;
            // Positions 40 to 41 are the same span the VERNR field uses; the result selects the
            // layout in SetFelder, so it must be read before the table is built.
            VersionsNr = GetVersionsNr(zeile, 40, 41);
            // Besides building the table, SetFelder sets MinSatzLaenge (237 for versions 02 to 04,
            // 190 otherwise), which the block setters use as their starting offset.
            CFeld feldDefinition = SetFelder(VersionsNr);
            // The last table entry is RESERVE3, ending at 237 or 190, so that end position is the
            // minimum length handed to AssertMinSatzLaenge.
            AssertMinSatzLaenge(feldDefinition.Felder[feldDefinition.Felder.Count - 1].StelleBis);
            // Must be assigned before the setter loop, because every Set method reads its value
            // through CFeldHelper.
            CFeldHelper = feldDefinition;
            // Pflege die Informationen aus dem String in die einzelnen Felder
            foreach (var n in feldDefinition.Felder)
            {
                // Order matters: the table lists MMZK, MMNA, MMGA, MMKZ, MMAN and then MMBF or
                // MMPS, and each marker setter adds up the lengths of the blocks whose flags are
                // already true to find where its own block begins. Every field is read at index 0.
                n.Setter(n.Name, 0);
            }
            // Only a line longer than the fixed part can hold blocks or a DBFE tail; otherwise
            // DbfeContainer is not assigned here.
            if (zeile.Length > MinSatzLaenge)
            {
                // Sums the lengths of the blocks whose flags survived parsing, in the order they
                // follow the header, to locate the start of the DBFE tail.
                int laengen = 0;
                if (HasDBZK)
                {
                    laengen += DBZK.Laenge;
                }
                if (HasDBNA)
                {
                    laengen += DBNA.Laenge;
                }
                if (HasDBGA)
                {
                    laengen += DBGA.Laenge;
                }
                if (HasDBKZ)
                {
                    laengen += DBKZ.Laenge;
                }
                if (HasDBAN)
                {
                    laengen += DBAN.Laenge;
                }
                if (HasDBBF)
                {
                    // Here DBBF contributes LaengeBf on top of Laenge; the marker setters never
                    // add a DBBF length when computing the offsets of later blocks.
                    laengen += DBBF.Laenge + DBBF.LaengeBf;
                }
                if (HasDBPS)
                {
                    laengen += DBPS.Laenge;
                }

                // Example: version 02, line length 300, only DBZK accepted with a length of 40:
                // the tail starts at offset 277 and holds 23 characters. An exact fit gives an
                // empty tail; a shorter line leaves DbfeContainer unchanged.
                if (Zeile.Length >= MinSatzLaenge + laengen)
                {
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + laengen);
                }
            }
            // Called on every path, so DBFE is always rebuilt from whatever DbfeContainer holds at
            // this point.
            SetDBFE(DbfeContainer);
        }

        /// <summary>setzt die Felder neu in Abhängigkeit von der Versionsnummer</summary>
        /// <param name="versionsNr">Version in String, bzw. in Stringeingelesen 2Stelliges Longformat, bestimmt Felder welche überprüft werden</param>
        /// <returns>CFeld mit den Felddefinitionen</returns>
        private CFeld SetFelder(string versionsNr)
        {
            // Builds the table over the current Zeile. Each entry gets start and end position
            // (width is end minus start plus one, e.g. 10 to 24 is 15), data type, requirement
            // kind, name, setter, the property's current value and the block type a marker refers
            // to. Values are passed when Add is called, so later property changes are not seen by
            // this table.
            CFeld cFeld = new CFeld(this.Zeile, 0);
            // Entries from 1 to 167 are shared by every version.
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger, BbnrEmpfaenger, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(64, 77, 14, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVNR", SetKrankenversichertennummer, Krankenversichertennummer, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(78, 92, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRVU", SetBbnrZahlstelle, BbnrZahlstelle, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(93, 112, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AZVU", SetAktenzeichenVerursacher, AktenzeichenVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(113, 127, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRKK", SetBbnrKrankenkasse, BbnrKrankenkasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(128, 147, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AZKK", SetAktenzeichenKrankenkasse, AktenzeichenKrankenkasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(148, 162, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAS", SetBbnrAbrechnungsstelle, BbnrAbrechnungsstelle, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(163, 165, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(166, 167, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", SetAbgabegrund, Abgabegrund, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Exact string match: any value other than "04", "03" or "02", including one with
            // spaces, falls to the 190-character layout.
            switch (versionsNr)
            {
                // Versions 04 and 03 share one layout. It differs from 02 only at position 223,
                // which is read into Reserve4 rather than as the MMBF marker, so HasDBBF is not
                // set from the line in these versions.
                case "04":
                case "03":
                    // Equals the end of RESERVE3 at 237, the last entry of this layout.
                    MinSatzLaenge = 237;
                    cFeld.Add(new CFeld.Feld(168, 174, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId, ProduktId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(175, 182, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId, ModifikationsId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(183, 214, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, DatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(215, 217, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(218, 218, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMZK", SetHasDBZK, HasDBZK, BausteinGemeinsam.BauSteinTyp.DBZK));
                    cFeld.Add(new CFeld.Feld(219, 219, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
                    cFeld.Add(new CFeld.Feld(220, 220, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGA", SetHasDBGA, HasDBGA, BausteinGemeinsam.BauSteinTyp.DBGA));
                    cFeld.Add(new CFeld.Feld(221, 221, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKZ", SetHasDBKZ, HasDBKZ, BausteinGemeinsam.BauSteinTyp.DBKZ));
                    cFeld.Add(new CFeld.Feld(222, 222, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
                    cFeld.Add(new CFeld.Feld(223, 223, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve4, Reserve4, BausteinGemeinsam.BauSteinTyp.DBBF));
                    cFeld.Add(new CFeld.Feld(224, 235, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(236, 237, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, Reserve3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                // Adds product, modification and record ids at 168 to 214 ahead of the markers,
                // which moves the markers to 218 to 223 and VSNR to 224 to 235.
                case "02":
                    MinSatzLaenge = 237;
                    cFeld.Add(new CFeld.Feld(168, 174, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId, ProduktId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(175, 182, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId, ModifikationsId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(183, 214, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, DatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(215, 217, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(218, 218, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMZK", SetHasDBZK, HasDBZK, BausteinGemeinsam.BauSteinTyp.DBZK));
                    cFeld.Add(new CFeld.Feld(219, 219, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
                    cFeld.Add(new CFeld.Feld(220, 220, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGA", SetHasDBGA, HasDBGA, BausteinGemeinsam.BauSteinTyp.DBGA));
                    cFeld.Add(new CFeld.Feld(221, 221, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKZ", SetHasDBKZ, HasDBKZ, BausteinGemeinsam.BauSteinTyp.DBKZ));
                    cFeld.Add(new CFeld.Feld(222, 222, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
                    cFeld.Add(new CFeld.Feld(223, 223, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMBF", SetHasDBBF, HasDBBF, BausteinGemeinsam.BauSteinTyp.DBBF));
                    cFeld.Add(new CFeld.Feld(224, 235, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(236, 237, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, Reserve3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                // This layout has no ids; the markers sit at 171 to 176, with MMPS in place of
                // MMBF, so only here can HasDBPS be read from the line.
                default:
                    // entspricht "01"
                    MinSatzLaenge = 190;
                    cFeld.Add(new CFeld.Feld(168, 170, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(171, 171, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMZK", SetHasDBZK, HasDBZK, BausteinGemeinsam.BauSteinTyp.DBZK));
                    cFeld.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
                    cFeld.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGA", SetHasDBGA, HasDBGA, BausteinGemeinsam.BauSteinTyp.DBGA));
                    cFeld.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKZ", SetHasDBKZ, HasDBKZ, BausteinGemeinsam.BauSteinTyp.DBKZ));
                    cFeld.Add(new CFeld.Feld(175, 175, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
                    cFeld.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMPS", SetHasDBPS, HasDBPS, BausteinGemeinsam.BauSteinTyp.DBPS));
                    cFeld.Add(new CFeld.Feld(177, 188, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(189, 190, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, Reserve3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
            }
            return cFeld;
        }

        private void InitDatensatz()
        {
            // SatzTyp feeds Kennung in ToString and the constructor's error message; "04" matches
            // the highest case SetFelder distinguishes.
            SatzTyp = CDatensatz.DatenSatzTyp.DSVZ;
            MaxVersionNr = "04";
        }

        private void SetDBFE(string dbfeZeile)
        {
            // Replaces any previous DBFE and passes the tail text to its constructor unchanged.
            DBFE = new Solratia.svnet.Baustein.DBFE(dbfeZeile);
        }

        private void SetFehlerKennzeichen(string name, int index)
        {
            // The plain setters share one pattern: CFeldHelper fetches the named field at the
            // given index and converts it to int, string or bool for the matching property.
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetFehlerAnzahl(string name, int index)
        {
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetKrankenversichertennummer(string name, int index)
        {
            Krankenversichertennummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrZahlstelle(string name, int index)
        {
            BbnrZahlstelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrKrankenkasse(string name, int index)
        {
            BbnrKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            AktenzeichenKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsstelle(string name, int index)
        {
            BbnrAbrechnungsstelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbgabegrund(string name, int index)
        {
            Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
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

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVersicherungsnummer(string name, int index)
        {
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve4(string name, int index)
        {
            Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHasDBZK(string name, int index)
        {
            // Converts the MMZK character to a bool; when set, DBZK is parsed at MinSatzLaenge,
            // the first position after the header.
            HasDBZK = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBZK)
            {
                int laengen = MinSatzLaenge;
                DBZK = new DBZK(Zeile, laengen, VersionsNr);
                // The flag stays true only when the block reports a correct identifier; the DBZK
                // object itself remains assigned either way.
                HasDBZK = DBZK.KennungKorrekt;
            }
        }

        private void SetHasDBNA(string name, int index)
        {
            HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNA)
            {
                int laengen = MinSatzLaenge;
                // DBZK.Laenge is added only when HasDBZK survived its own check, so a rejected
                // DBZK block counts as zero length for every later offset.
                if (HasDBZK)
                {
                    laengen += DBZK.Laenge;
                }
                DBNA = new DBNA(Zeile, laengen);
                HasDBNA = DBNA.KennungKorrekt;
            }
        }

        private void SetHasDBGA(string name, int index)
        {
            HasDBGA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBGA)
            {
                // Example for version 02: DBZK accepted with length 40 and DBNA absent, so DBGA is
                // parsed from offset 277.
                int laengen = MinSatzLaenge;
                if (HasDBZK)
                {
                    laengen += DBZK.Laenge;
                }
                if (HasDBNA)
                {
                    laengen += DBNA.Laenge;
                }
                DBGA = new DBGA(Zeile, laengen);
                HasDBGA = DBGA.KennungKorrekt;
            }
        }

        private void SetHasDBKZ(string name, int index)
        {
            HasDBKZ = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBKZ)
            {
                int laengen = MinSatzLaenge;
                if (HasDBZK)
                {
                    laengen += DBZK.Laenge;
                }
                if (HasDBNA)
                {
                    laengen += DBNA.Laenge;
                }
                if (HasDBGA)
                {
                    laengen += DBGA.Laenge;
                }
                // Offset is MinSatzLaenge plus the accepted ZK, NA and GA lengths; like DBZK, this
                // block also receives the version number.
                DBKZ = new DBKZ(Zeile, laengen, VersionsNr);
                HasDBKZ = DBKZ.KennungKorrekt;
            }
        }

        private void SetHasDBAN(string name, int index)
        {
            HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAN)
            {
                int laengen = MinSatzLaenge;
                if (HasDBZK)
                {
                    laengen += DBZK.Laenge;
                }
                if (HasDBNA)
                {
                    laengen += DBNA.Laenge;
                }
                if (HasDBGA)
                {
                    laengen += DBGA.Laenge;
                }
                if (HasDBKZ)
                {
                    laengen += DBKZ.Laenge;
                }

                // Offset is MinSatzLaenge plus the accepted ZK, NA, GA and KZ lengths.
                DBAN = new DBAN(Zeile, laengen);
                HasDBAN = DBAN.KennungKorrekt;
            }
        }

        private void SetHasDBBF(string name, int index)
        {
            HasDBBF = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBBF)
            {
                // Reached from the line only in version 02, where MMBF is in the table; the offset
                // sums the five blocks that precede it.
                int laengen = MinSatzLaenge;
                if (HasDBZK)
                {
                    laengen += DBZK.Laenge;
                }
                if (HasDBNA)
                {
                    laengen += DBNA.Laenge;
                }
                if (HasDBGA)
                {
                    laengen += DBGA.Laenge;
                }
                if (HasDBKZ)
                {
                    laengen += DBKZ.Laenge;
                }
                if (HasDBAN)
                {
                    laengen += DBAN.Laenge;
                }

                DBBF = new DBBF(Zeile, laengen);
                HasDBBF = DBBF.KennungKorrekt;
            }
        }

        private void SetHasDBPS(string name, int index)
        {
            HasDBPS = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBPS)
            {
                // Reached from the line only in the default layout; the offset sums ZK to AN and
                // adds no DBBF length.
                int laengen = MinSatzLaenge;
                if (HasDBZK)
                {
                    laengen += DBZK.Laenge;
                }
                if (HasDBNA)
                {
                    laengen += DBNA.Laenge;
                }
                if (HasDBGA)
                {
                    laengen += DBGA.Laenge;
                }
                if (HasDBKZ)
                {
                    laengen += DBKZ.Laenge;
                }
                if (HasDBAN)
                {
                    laengen += DBAN.Laenge;
                }

                DBPS = new DBPS(Zeile, laengen);
                HasDBPS = DBPS.KennungKorrekt;
            }
        }

        /// <summary>
        /// aThe attribute <c>FehlerKennzeichen</c>
        /// </summary>
        public int FehlerKennzeichen { get; set; }

        /// <summary>
        /// aThe attribute <c>FehlerAnzahl</c>
        /// </summary>
        public int FehlerAnzahl { get; set; }

        /// <summary>
        /// aThe attribute <c>Krankenversichertennummer</c>
        /// </summary>
        public string Krankenversichertennummer { get; set; }

        /// <summary>
        /// aThe attribute <c>BbnrZahlstelle</c>
        /// </summary>
        public string BbnrZahlstelle { get; set; }

        /// <summary>
        /// aThe attribute <c>AktenzeichenVerursacher</c>
        /// </summary>
        public string AktenzeichenVerursacher { get; set; }

        /// <summary>
        /// aThe attribute <c>BbnrKrankenkasse</c>
        /// </summary>
        public string BbnrKrankenkasse { get; set; }

        /// <summary>
        /// aThe attribute <c>AktenzeichenKrankenkasse</c>
        /// </summary>
        public string AktenzeichenKrankenkasse { get; set; }

        /// <summary>
        /// aThe attribute <c>BbnrAbrechnungsstelle</c>
        /// </summary>
        public string BbnrAbrechnungsstelle { get; set; }

        /// <summary>
        /// aThe attribute <c>Reserve1</c>
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// aThe attribute <c>Abgabegrund</c>
        /// </summary>
        public string Abgabegrund { get; set; }

        /// <summary>
        /// aThe attribute <c>ProduktId</c>
        /// </summary>
        public string ProduktId { get; set; }

        /// <summary>
        /// aThe attribute <c>ModifikationsId</c>
        /// </summary>
        public string ModifikationsId { get; set; }

        /// <summary>
        /// aThe attribute <c>DatensatzId</c>
        /// </summary>
        public string DatensatzId { get; set; }

        /// <summary>
        /// aThe attribute <c>Reserve2</c>
        /// </summary>
        public string Reserve2 { get; set; }

        /// <summary>
        /// aThe attribute <c>HasDBZK</c>
        /// </summary>
        public bool HasDBZK { get; set; }

        /// <summary>
        /// aThe attribute <c>HasDBNA</c>
        /// </summary>
        public bool HasDBNA { get; set; }

        /// <summary>
        /// aThe attribute <c>HasDBGA</c>
        /// </summary>
        public bool HasDBGA { get; set; }

        /// <summary>
        /// aThe attribute <c>HasDBKZ</c>
        /// </summary>
        public bool HasDBKZ { get; set; }

        /// <summary>
        /// aThe attribute <c>HasDBAN</c>
        /// </summary>
        public bool HasDBAN { get; set; }

        /// <summary>
        /// aThe attribute <c>HasDBBF</c>
        /// </summary>
        public bool HasDBBF { get; set; }

        /// <summary>
        /// aThe attribute <c>HasDBPS</c>
        /// </summary>
        public bool HasDBPS { get; set; }

        /// <summary>
        /// aThe attribute <c>Versicherungsnummer</c>
        /// </summary>
        public string Versicherungsnummer { get; set; }

        /// <summary>
        /// aThe attribute <c>Reserve3</c>
        /// </summary>
        public string Reserve3 { get; set; }

        /// <summary>
        /// aThe attribute <c>Reserve4</c>
        /// </summary>
        public string Reserve4 { get; set; }

        /// <summary>
        /// Diese Methode gibt den String auf Basis der als Parameter übergenenen
        /// Versionsnummer wieder. Tritt die Situation auf, dass die Objektvariable
        /// noch mit Default-Einstellungen belegt ist, kann ggf. bei den Bausteinen
        /// eine Exception geworfen werden, da nur Baussteine ab einer bestimmten
        /// Versionsnummer initialisiert werden.
        /// </summary>
        /// <param name="versionsNr">Zeichenkette für die Versionsnummer</param>
        /// <returns>Aufbereiteten Satz</returns>
        public string ToString(string versionsNr)
        {
            // Resets SatzTyp so that Kennung below comes from this record type, even on an object
            // made with the default constructor.
            InitDatensatz();
            Kennung = GetSatzTyp(SatzTyp);
            // Stores the requested version so that the VERNR value written matches the layout
            // chosen below.
            VersionsNr = versionsNr;
            // The flags follow the block objects rather than the parsed markers, and they must be
            // set before SetFelder, which captures their values for the marker entries.
            HasDBZK = (DBZK != null);
            HasDBNA = (DBNA != null);
            HasDBGA = (DBGA != null);
            HasDBKZ = (DBKZ != null);
            HasDBAN = (DBAN != null);
            HasDBBF = (DBBF != null);
            HasDBPS = (DBPS != null);

            // Also resets MinSatzLaenge to the requested version's header length.
            CFeld feldDefinition = SetFelder(versionsNr);
            var sb = new StringBuilder(string.Empty);
            foreach (var n in feldDefinition.Felder)
            {
                // Writes the fields in table order; GetFieldValue turns each captured value into
                // the text for its entry.
                sb.Append(feldDefinition.GetFieldValue(n.Name, n.FieldValue));
            }

            // Blocks follow in the order the parser expects: ZK, NA, GA, KZ, AN, BF, PS. Only DBZK
            // and DBKZ receive the version. A block is written whenever its object exists, even if
            // the chosen layout has no marker for it, such as DBPS with version 02.
            if (DBZK != null)
            {
                sb.Append(DBZK.ToString(versionsNr));
            }

            if (DBNA != null)
            {
                sb.Append(DBNA.ToString());
            }

            if (DBGA != null)
            {
                sb.Append(DBGA.ToString());
            }

            if (DBKZ != null)
            {
                sb.Append(DBKZ.ToString(versionsNr));
            }

            if (DBAN != null)
            {
                sb.Append(DBAN.ToString());
            }

            if (DBBF != null)
            {
                sb.Append(DBBF.ToString());
            }

            if (DBPS != null)
            {
                sb.Append(DBPS.ToString());
            }

            // The null-conditional yields null when DBFE is missing, and StringBuilder.Append with
            // a null string adds nothing.
            sb.Append(DBFE?.ToString());
            return sb.ToString();
        }
    }
}
