/*
 * Parses one fixed-width DSER line into typed properties and into the optional blocks that follow
 * the fixed part. The constructor checks the buffer and builds a table of field positions in a
 * CFeld helper. It reads the version field early, because versions 04 and 05 use a 455-character
 * fixed part while the other versions use 223 characters with different field positions. Each
 * field's setter then runs in table order. The flag setters build block objects at offsets equal
 * to MinSatzLaenge plus the lengths of the blocks already found, so they rely on that order and on
 * MinSatzLaenge being final. Any text left after the fixed part and the blocks goes into DBFE,
 * which is always created.
 */
using System;

using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Record type whose state is filled entirely by its constructor: every property has a private
    /// setter and is assigned only through the setter callbacks registered in the field table.
    /// </summary>
    public class DSER : DatensatzGemeinsam
    {
        #region Eigenschaften

        /// <summary>
        /// Block objects. DBAU through DBAA stay null unless their flag character asks for them and
        /// the flag setter runs. DBFE is assigned at the end of every successful constructor call.
        /// </summary>
        public DBFE DBFE;
        public DBAU DBAU;
        public DBBT DBBT;
        public DBZU DBZU;
        public DBBV DBBV;
        public DBNA DBNA;
        public DBAN DBAN;
        public DBBF DBBF;
        public DBAA DBAA;

        /// <summary>
        /// Both error values are read with GetFieldValueToInt from one-character numeric fields, so
        /// each comes from a single digit.
        /// </summary>
        public int FehlerKennzeichen { get; private set; }
        public int FehlerAnzahl { get; private set; }
        public string Versicherungsnummer { get; private set; }
        public string Geburtsdatum { get; private set; }
        public string BbnrVerursacher { get; private set; }
        public string AktenzeichenVerursacher { get; private set; }
        /// <summary>
        /// Filled from positions 119–138 in the default layout, but from 217–248 in versions 04 and
        /// 05, where 119–138 holds Reserve1 instead.
        /// </summary>
        public string DatensatzId { get; private set; }
        public string Reserve1 { get; private set; }
        public string BbnrKrankenkasse { get; private set; }
        public string AktenzeichenKrankenkasse { get; private set; }
        public string BbnrAbrechnungsStelle { get; private set; }
        public string Abgabegrund { get; private set; }
        public string BeschaeftigtSeit { get; private set; }
        public string ArtDerVersicherung { get; private set; }
        public string Geschlecht { get; private set; }
        public string AbrechnugsProgramm { get; private set; }
        public string ProduktId { get; private set; }
        public string ModifikationsId { get; private set; }
        public string Reserve2 { get; private set; }
        /// <summary>
        /// Each flag is first read from its one-character field. If the flag is set and a block is
        /// built, it is overwritten with that block's KennungKorrekt. A false value therefore also
        /// covers a flagged block whose identifier did not match, and later offsets leave that
        /// block's length out.
        /// </summary>
        public bool HasDBAU { get; private set; }
        public bool HasDBBT { get; private set; }
        public bool HasDBZU { get; private set; }
        public bool HasDBBV { get; private set; }
        public bool HasDBNA { get; private set; }
        public bool HasDBAN { get; private set; }
        public bool HasDBAA { get; private set; }
        public bool HasDBBF { get; private set; }
        public string Reserve3 { get; private set; }
        public string Reserve4 { get; private set; }

        #endregion Eigenschaften

        #region Methoden

        /// <summary>
        /// Throws ArgumentException for a null or empty line, for a line shorter than 223
        /// characters, or when the last field in the table does not end at MinSatzLaenge.
        /// </summary>
        public DSER(string zeile)
        {
            // SatzTyp is set before the checks because the error messages call
            // GetSatzTyp(SatzTyp).
            SatzTyp = DatenSatzTyp.DSER;
            MaxVersionNr = "05";

            #region Prüfungen

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) +
                                            "\" darf nicht leer sein!");
            }

            // This first length check uses the shorter 223-character layout, because the version
            // is not known yet. MinSatzLaenge is set again once VersionsNr has been read.
            MinSatzLaenge = 223; //Datensätze
            if (zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException(string.Format(
                    "Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp),
                    MinSatzLaenge));
            }

            #endregion Prüfungen

            // Zeile is stored before any setter runs, because the block constructors in the flag
            // setters receive Zeile.
            Zeile = zeile;

            CFeld fe = new CFeld(Zeile, 0);

            #region Datensatz

            // Positions appear to be 1-based and inclusive, with the length as a third value: 1..4
            // is four characters, and 40..41 is the two-character version field.
            fe.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "KE",
                                  SetKennung));
            fe.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "VF",
                                  SetVerfahrensmerkmal));
            fe.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "BBNRAB",
                                  SetBbnrAbsender));
            fe.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "BBNREP",
                                  SetBbnrEmpfaenger));
            fe.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "VERNR",
                                  SetVersionsNr));
            // The helper is assigned here, before the table is complete, so that the version
            // setter below can read its value through CFeldHelper.
            CFeldHelper = fe;

            // Only the last field added so far, the version field, has its setter run at this
            // point. The three version switches below branch on VersionsNr, so this must happen
            // before them.
            fe.Felder[fe.Felder.Count - 1].Setter.Invoke("VERNR", 0);
            // Default auf die zum Zeitpunkt der Versionserzeugung aktuelle Versionsnummer

            fe.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "ED",
                                  SetDatumErstellung));
            fe.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "FEKZ",
                                  SetFehlerKennzeichen));
            fe.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "FEAN",
                                  SetFehlerAnzahl));
            fe.Add(new CFeld.Feld(64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                                  "VSNR",
                                  SetVersicherungsnummer));
            fe.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                                  "GEBDA",
                                  SetGeburtsdatum));
            fe.Add(new CFeld.Feld(84, 98, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "BBNRVU",
                                  SetBbnrVerursacher));
            fe.Add(new CFeld.Feld(99, 118, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                                  "AZ-VU",
                                  SetAktenzeichenVerursacher));

            // Versions 04 and 05 put Reserve1 at 119–138 and use the long 455-character layout.
            // Every other version puts the record id there and keeps 223 characters.
            switch (VersionsNr)
            {
                case "04":
                case "05":
                    // This value must match the end of the last field added for the version
                    // (RESERVE3 or RESERVE4 at 455), or the check after the table throws.
                    MinSatzLaenge = 455; //Datensatz
                    fe.Add(new CFeld.Feld(119, 138, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                                          "RESERVE1",
                                          SetReserve1));
                    break;

                default:
                    // For any version other than 04 and 05, the fixed part ends at 223, where the
                    // final flag is placed.
                    MinSatzLaenge = 223; //Datensatz
                    fe.Add(new CFeld.Feld(119, 138, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                                          "DS-ID",
                                          SetDatensatzId));
                    break;
            }

            fe.Add(new CFeld.Feld(139, 153, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                                  "BbnrKrankenkasse",
                                  SetBbnrKrankenkasse));
            fe.Add(new CFeld.Feld(154, 173, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                                  "AZ-KK",
                                  SetAktenzeichenKrankenkasse));
            fe.Add(new CFeld.Feld(174, 188, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                                  "BBNRAS",
                                  SetBbnrAbrechnungsStelle));
            fe.Add(new CFeld.Feld(189, 190, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "GD",
                                  SetAbgabegrund));
            fe.Add(new CFeld.Feld(191, 198, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "BESCH-SEIT",
                                  SetBeschaeftigtSeit));
            fe.Add(new CFeld.Feld(199, 199, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "ART-VERS",
                                  SetArtDerVersicherung));
            fe.Add(new CFeld.Feld(200, 200, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "GE",
                                  SetGeschlecht));
            fe.Add(new CFeld.Feld(201, 201, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                  "APRO",
                                  SetAbrechnugsProgramm));

            // Both branches continue directly after APRO at 201. 04/05 use 202–208 for PROD-ID,
            // 209–216 for MOD-ID, 217–248 for the record id and 249–348 for reserve, which puts
            // the flags at 349–353. The default branch uses 16 reserve characters (202–217), which
            // puts the flags at 218–222.
            switch (VersionsNr)
            {
                case "04":
                case "05":
                    fe.Add(new CFeld.Feld(202, 208, 7, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                          CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID",
                                          SetProduktId));
                    fe.Add(new CFeld.Feld(209, 216, 8, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                          CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID",
                                          SetModifikationsId));
                    fe.Add(new CFeld.Feld(217, 248, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                                          "DATENSATZ-ID",
                                          SetDatensatzId));
                    fe.Add(new CFeld.Feld(249, 348, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "RESERVE2",
                                          SetReserve2));
                    // Fields that carry a block type are the flag fields. Their setters also build
                    // the block, which is why these rows must stay in the same order as the blocks
                    // appear in the line.
                    fe.Add(new CFeld.Feld(349, 349, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBAU", SetHasDBAU,
                                          BausteinGemeinsam.BauSteinTyp.DBAU));
                    fe.Add(new CFeld.Feld(350, 350, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBBT", SetHasDBBT,
                                          BausteinGemeinsam.BauSteinTyp.DBBT));
                    fe.Add(new CFeld.Feld(351, 351, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBZU", SetHasDBZU,
                                          BausteinGemeinsam.BauSteinTyp.DBZU));
                    fe.Add(new CFeld.Feld(352, 352, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBBV", SetHasDBBV,
                                          BausteinGemeinsam.BauSteinTyp.DBBV));
                    fe.Add(new CFeld.Feld(353, 353, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBNA", SetHasDBNA,
                                          BausteinGemeinsam.BauSteinTyp.DBNA));
                    break;

                default:
                    // In the default layout, 202 + 16 − 1 = 217, so the five flags take positions
                    // 218 through 222 and leave 223 for the last flag.
                    fe.Add(new CFeld.Feld(202, 217, 16, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "RESERVE2",
                                          SetReserve2));
                    fe.Add(new CFeld.Feld(218, 218, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBAU", SetHasDBAU,
                                          BausteinGemeinsam.BauSteinTyp.DBAU));
                    fe.Add(new CFeld.Feld(219, 219, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBBT", SetHasDBBT,
                                          BausteinGemeinsam.BauSteinTyp.DBBT));
                    fe.Add(new CFeld.Feld(220, 220, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBZU", SetHasDBZU,
                                          BausteinGemeinsam.BauSteinTyp.DBZU));
                    fe.Add(new CFeld.Feld(221, 221, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBBV", SetHasDBBV,
                                          BausteinGemeinsam.BauSteinTyp.DBBV));
                    fe.Add(new CFeld.Feld(222, 222, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBNA", SetHasDBNA,
                                          BausteinGemeinsam.BauSteinTyp.DBNA));
                    break;
            }

            // The tail of the fixed part depends on the version. Version 01 announces DBAN at
            // position 223, 04 and 05 announce DBAA and DBBF, and all other
            // versions announce DBAA at 223.
            switch (VersionsNr)
            {
                case "01":
                    // Version 01 is the only layout that adds a DBAN flag. Because no DBAA or DBBF
                    // flag is added for it, those two stay false.
                    fe.Add(new CFeld.Feld(223, 223, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBAN", SetHasDBAN,
                                          BausteinGemeinsam.BauSteinTyp.DBAN));
                    break;

                case "04":
                    // In 04/05 the flags at 354 and 355 follow the five flags at 349–353. They
                    // come after DBNA in the table, so their setters run after the earlier blocks
                    // have been placed.
                    fe.Add(new CFeld.Feld(354, 354, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBAA", SetHasDBAA,
                                          BausteinGemeinsam.BauSteinTyp.DBAA));
                    fe.Add(new CFeld.Feld(355, 355, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMBF", SetHasDBBF,
                                          BausteinGemeinsam.BauSteinTyp.DBBF));
                    // 356 + 100 − 1 = 455, which matches the MinSatzLaenge set for this version.
                    fe.Add(new CFeld.Feld(356, 455, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "RESERVE3", SetReserve3,
                                          BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;

                case "05":
                    fe.Add(new CFeld.Feld(354, 354, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBAA", SetHasDBAA,
                                          BausteinGemeinsam.BauSteinTyp.DBAA));
                    fe.Add(new CFeld.Feld(355, 355, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMBF", SetHasDBBF,
                                          BausteinGemeinsam.BauSteinTyp.DBBF));
                    // Same positions as in version 04, but the value is stored in Reserve4 instead
                    // of Reserve3.
                    fe.Add(new CFeld.Feld(356, 455, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "RESERVE4", SetReserve4,
                                          BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;

                default:
                    // Reached by every version other than 01, 04 and 05. The flag ends at 223,
                    // which matches the default MinSatzLaenge.
                    fe.Add(new CFeld.Feld(223, 223, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                          "MMDBAA", SetHasDBAA,
                                          BausteinGemeinsam.BauSteinTyp.DBAA));
                    break;
            }

            #endregion

            // Checks the table against the length chosen for the version. For example, version 05
            // ends with RESERVE4 at 455 and MinSatzLaenge is 455, so no exception is thrown. A
            // field added or moved without updating the length makes this throw.
            if (MinSatzLaenge != fe.Felder[fe.Felder.Count - 1].StelleBis) //Datensatz
            {
                throw new ArgumentException(string.Format(
                    "Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", GetSatzTyp(SatzTyp),
                    MinSatzLaenge,
                    fe.Felder[fe.Felder.Count - 1].StelleBis));
            }

            // The same CFeld instance that was assigned earlier is assigned again, now holding the
            // complete table.
            CFeldHelper = fe;

            #region Setzen der Eigenschaften auf ihren Default-Wert

            // Runs every setter in the order the fields were added, the version field included, so
            // properties and blocks are filled from the line. Each flag setter reads the Has flags
            // and Laenge values set by the flag setters that ran before it.
            foreach (CFeld.Feld iFeld in fe.Felder)
            {
                // Every field is read with index 0.
                iFeld.Setter.Invoke(iFeld.Name, 0);
            }

            #endregion

            #region Bausteine

            // Blocks and error data can only follow the fixed part. With no extra characters,
            // nothing is cut off here and DbfeContainer keeps the value it already holds.
            if (zeile.Length > MinSatzLaenge)
            {
                // Prüfungen
                int gesBausteinLaenge = 0;
                // The total is summed in the same order the blocks are laid out. It skips any
                // block whose flag was reset because its identifier did not match.
                if (HasDBAU)
                {
                    gesBausteinLaenge += DBAU.Laenge;
                }
                if (HasDBBT)
                {
                    gesBausteinLaenge += DBBT.Laenge;
                }
                if (HasDBZU)
                {
                    gesBausteinLaenge += DBZU.Laenge;
                }
                if (HasDBBV)
                {
                    gesBausteinLaenge += DBBV.Laenge;
                }
                if (HasDBNA)
                {
                    gesBausteinLaenge += DBNA.Laenge;
                }
                if (HasDBAN)
                {
                    gesBausteinLaenge += DBAN.Laenge;
                }
                if (HasDBAA)
                {
                    gesBausteinLaenge += DBAA.Laenge;
                }
                if (HasDBBF)
                {
                    // DBBF is the only block that contributes two lengths, Laenge plus LaengeBf.
                    // Everything after it begins only after both.
                    gesBausteinLaenge += DBBF.Laenge + DBBF.LaengeBf;
                }

                // DBFE wird immer gesetzt
                if (Zeile.Length >= MinSatzLaenge + gesBausteinLaenge)
                {
                    // For example, a version 05 line whose only block is a DBAU with a Laenge of
                    // 100 would hand everything from index 555 onward to DBFE. Substring treats
                    // the sum as a 0-based start index, which matches the 1-based StelleBis used
                    // for MinSatzLaenge.
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + gesBausteinLaenge);
                }
            }
            // Runs whether or not any text was left for it, so DBFE always exists after
            // construction.
            SetDBFE(DbfeContainer);

            #endregion Bausteine
        }

        #region Setter

        /// <summary>
        /// Wraps the remaining text in a new DBFE and replaces any earlier instance.
        /// </summary>
        private void SetDBFE(string dbfeZeile)
        {
            DBFE = new DBFE(dbfeZeile);
        }


        /// <summary>
        /// Like the other plain setters, this uses the (name, index) callback signature that the
        /// field table expects and reads the value through CFeldHelper, which must already hold the
        /// table.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetFehlerAnzahl(string name, int index)
        {
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetVersicherungsnummer(string name, int index)
        {
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGeburtsdatum(string name, int index)
        {
            Geburtsdatum = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrVerursacher(string name, int index)
        {
            BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Used by both the DS-ID and the DATENSATZ-ID fields. Only one of them is in the table for
        /// a given version, so the property comes from the position used by that version.
        /// </summary>
        private void SetDatensatzId(string name, int index)
        {
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Registered only for versions 04 and 05, so it stays at its default for all other
        /// versions.
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrKrankenkasse(string name, int index)
        {
            BbnrKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            AktenzeichenKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbgabegrund(string name, int index)
        {
            Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeschaeftigtSeit(string name, int index)
        {
            BeschaeftigtSeit = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArtDerVersicherung(string name, int index)
        {
            ArtDerVersicherung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGeschlecht(string name, int index)
        {
            Geschlecht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbrechnugsProgramm(string name, int index)
        {
            AbrechnugsProgramm = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetProduktId(string name, int index)
        {
            ProduktId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetModifikationsId(string name, int index)
        {
            ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// DBAU is the first block, so it starts directly at MinSatzLaenge and is the only flag
        /// setter that needs no running total.
        /// </summary>
        private void SetHasDBAU(string name, int index)
        {
            HasDBAU = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAU)
            {
                // Along with DBBT and DBZU, this block is the only one whose constructor also
                // receives VersionsNr. The other block constructors receive only the line and the
                // offset.
                DBAU = new DBAU(Zeile, MinSatzLaenge, VersionsNr);
                HasDBAU = DBAU.KennungKorrekt;
            }
        }

        /// <summary>
        /// DBBT starts after the fixed part and, if present, DBAU. For example, with MinSatzLaenge
        /// 455 and a DBAU.Laenge of 100, it would be built at offset 555.
        /// </summary>
        private void SetHasDBBT(string name, int index)
        {
            HasDBBT = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBBT)
            {
                int gesBausteinLaenge = MinSatzLaenge;
                if (HasDBAU)
                {
                    gesBausteinLaenge += DBAU.Laenge;
                }
                DBBT = new DBBT(Zeile, gesBausteinLaenge, VersionsNr);
                HasDBBT = DBBT.KennungKorrekt;
            }
        }

        /// <summary>
        /// The offset adds the lengths of DBAU and DBBT, counting each only while its Has flag is
        /// still true.
        /// </summary>
        private void SetHasDBZU(string name, int index)
        {
            HasDBZU = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBZU)
            {
                int gesBausteinLaenge = MinSatzLaenge;
                if (HasDBAU)
                {
                    gesBausteinLaenge += DBAU.Laenge;
                }
                if (HasDBBT)
                {
                    gesBausteinLaenge += DBBT.Laenge;
                }
                DBZU = new DBZU(Zeile, gesBausteinLaenge, VersionsNr);
                HasDBZU = DBZU.KennungKorrekt;
            }
        }

        /// <summary>
        /// Runs after the DBAU, DBBT and DBZU setters in the table, so their Has flags and Laenge
        /// values are final when the offset is summed.
        /// </summary>
        private void SetHasDBBV(string name, int index)
        {
            HasDBBV = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBBV)
            {
                int gesBausteinLaenge = MinSatzLaenge;
                if (HasDBAU)
                {
                    gesBausteinLaenge += DBAU.Laenge;
                }
                if (HasDBBT)
                {
                    gesBausteinLaenge += DBBT.Laenge;
                }
                if (HasDBZU)
                {
                    gesBausteinLaenge += DBZU.Laenge;
                }
                DBBV = new DBBV(Zeile, gesBausteinLaenge);
                HasDBBV = DBBV.KennungKorrekt;
            }
        }

        /// <summary>
        /// The offset covers every block from DBAU to DBBV that was found.
        /// </summary>
        private void SetHasDBNA(string name, int index)
        {
            HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNA)
            {
                int gesBausteinLaenge = MinSatzLaenge;
                if (HasDBAU)
                {
                    gesBausteinLaenge += DBAU.Laenge;
                }
                if (HasDBBT)
                {
                    gesBausteinLaenge += DBBT.Laenge;
                }
                if (HasDBZU)
                {
                    gesBausteinLaenge += DBZU.Laenge;
                }
                if (HasDBBV)
                {
                    gesBausteinLaenge += DBBV.Laenge;
                }
                DBNA = new DBNA(Zeile, gesBausteinLaenge);
                HasDBNA = DBNA.KennungKorrekt;
            }
        }

        /// <summary>
        /// Only registered for version 01, where DBAN follows the five earlier blocks. Its offset
        /// therefore adds their lengths, up to and including DBNA.
        /// </summary>
        private void SetHasDBAN(string name, int index)
        {
            HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAN)
            {
                int gesBausteinLaenge = MinSatzLaenge;
                if (HasDBAU)
                {
                    gesBausteinLaenge += DBAU.Laenge;
                }
                if (HasDBBT)
                {
                    gesBausteinLaenge += DBBT.Laenge;
                }
                if (HasDBZU)
                {
                    gesBausteinLaenge += DBZU.Laenge;
                }
                if (HasDBBV)
                {
                    gesBausteinLaenge += DBBV.Laenge;
                }
                if (HasDBNA)
                {
                    gesBausteinLaenge += DBNA.Laenge;
                }
                DBAN = new DBAN(Zeile, gesBausteinLaenge);
                HasDBAN = DBAN.KennungKorrekt;
            }
        }

        /// <summary>
        /// The offset covers DBAU through DBNA but not DBAN. No table registers both the DBAN flag
        /// and the DBAA flag, so DBAN is always false when this runs.
        /// </summary>
        private void SetHasDBAA(string name, int index)
        {
            HasDBAA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAA)
            {
                int gesBausteinLaenge = MinSatzLaenge;
                if (HasDBAU)
                {
                    gesBausteinLaenge += DBAU.Laenge;
                }
                if (HasDBBT)
                {
                    gesBausteinLaenge += DBBT.Laenge;
                }
                if (HasDBZU)
                {
                    gesBausteinLaenge += DBZU.Laenge;
                }
                if (HasDBBV)
                {
                    gesBausteinLaenge += DBBV.Laenge;
                }
                if (HasDBNA)
                {
                    gesBausteinLaenge += DBNA.Laenge;
                }
                DBAA = new DBAA(Zeile, gesBausteinLaenge);
                HasDBAA = DBAA.KennungKorrekt;
            }
        }

        /// <summary>
        /// The last block setter. Its offset adds every earlier block, DBAA included. DBBF's own
        /// LaengeBf is counted only when the constructor later works out where DBFE starts.
        /// </summary>
        private void SetHasDBBF(string name, int index)
        {
            HasDBBF = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBBF)
            {
                int gesBausteinLaenge = MinSatzLaenge;
                if (HasDBAU)
                {
                    gesBausteinLaenge += DBAU.Laenge;
                }
                if (HasDBBT)
                {
                    gesBausteinLaenge += DBBT.Laenge;
                }
                if (HasDBZU)
                {
                    gesBausteinLaenge += DBZU.Laenge;
                }
                if (HasDBBV)
                {
                    gesBausteinLaenge += DBBV.Laenge;
                }
                if (HasDBNA)
                {
                    gesBausteinLaenge += DBNA.Laenge;
                }
                if (HasDBAA)
                {
                    gesBausteinLaenge += DBAA.Laenge;
                }
                DBBF = new DBBF(Zeile, gesBausteinLaenge);
                HasDBBF = DBBF.KennungKorrekt;
            }
        }

        /// <summary>
        /// Only the version 04 table registers this setter. Version 05 uses the same positions for
        /// Reserve4.
        /// </summary>
        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve4(string name, int index)
        {
            Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion Setter

        #endregion Methoden
    }
}
