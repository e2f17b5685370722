/*
 * Turns one fixed-width DSER record line into typed properties and optional sub-blocks, and writes
 * them back out as a line. The string constructor reads the version from positions 40–41 and has
 * SetFelder build the field layout for that version, which also sets MinSatzLaenge. It then calls
 * each field's setter in list order. The flag setters build the optional blocks at offsets given
 * by MinSatzLaenge plus the lengths of the blocks already found, and any text after the record and
 * its blocks goes to DBFE. ToString(versionsNr) sets the flags from which blocks are non-null,
 * rebuilds the layout and joins field values, blocks and DBFE.
 */
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;
using System;
using System.Text;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// A record type on top of DatensatzGemeinsam. Zeile, CFeldHelper, MinSatzLaenge and the Has
    /// flags are state shared by the constructor, the field setters and ToString.
    /// </summary>
    public class DSER : DatensatzGemeinsam
    {
        /// <summary>
        /// Always built by the string constructor, from whatever DbfeContainer holds, even when no
        /// tail text was cut off.
        /// </summary>
        public DBFE DBFE;
        /// <summary>
        /// Each optional block stays null unless its flag character was set and the block was built
        /// while parsing. ToString writes out every block that is non-null.
        /// </summary>
        public DBAU DBAU;
        public DBBT DBBT;
        public DBZU DBZU;
        public DBBV DBBV;
        public DBNA DBNA;
        public DBAN DBAN;
        public DBBF DBBF;
        public DBAA DBAA;

        /// <summary>
        /// Fehlerkennzeichen
        /// </summary>
        public int FehlerKennzeichen { get; set; }

        /// <summary>
        /// Fehleranzahl
        /// </summary>
        public int FehlerAnzahl { get; set; }


        /// <summary>
        /// Versicherungsnummer/Pers.-Kennzeichen/vorläufige Versicherungsnummer
        /// </summary>
        public string Versicherungsnummer { get; set; }

        /// <summary>
        /// Geburtsdatum
        /// </summary>
        public string Geburtsdatum { get; set; }

        /// <summary>
        /// BBNR Abgabe von (des Verursachers)
        /// </summary>
        public string BbnrVerursacher { get; set; }

        /// <summary>
        /// Aktenzeichen beim Verursacher
        /// </summary>
        public string AktenzeichenVerursacher { get; set; }

        /// <summary>
        /// Read from positions 119–138 for versions other than 04–06, and from 217–248 for versions
        /// 04–06.
        /// </summary>
        public string DatensatzId { get; set; }

        /// <summary>
        /// Only in the 04–06 layout, at positions 119–138, where older layouts keep DatensatzId.
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// BBNR Zuständige Krankenkasse
        /// </summary>
        public string BbnrKrankenkasse { get; set; }

        /// <summary>
        /// Aktenzeichen bei der Krankenkasse 
        /// </summary>
        public string AktenzeichenKrankenkasse { get; set; }

        /// <summary>
        /// BBNR Abrechnungsstelle (Kannangabe) 
        /// </summary>
        public string BbnrAbrechnungsStelle { get; set; }

        /// <summary>
        /// Abgabegrund
        /// </summary>
        public string Abgabegrund { get; set; }

        /// <summary>
        /// Beschäftigt seit
        /// </summary>
        public string BeschaeftigtSeit { get; set; }

        /// <summary>
        /// Art der Versicherung
        /// </summary>
        public string ArtDerVersicherung { get; set; }

        /// <summary>
        /// Geschlecht
        /// </summary>
        public string Geschlecht { get; set; }

        /// <summary>
        /// Abrechnungsprogramm
        /// </summary>
        public string AbrechnugsProgramm { get; set; }

        /// <summary>
        /// Produkt-ID   
        /// </summary>
        public string ProduktId { get; set; }

        /// <summary>
        /// Modifikations-ID
        /// </summary>
        public string ModifikationsId { get; set; }

        /// <summary>
        /// Datensatz-ID Ursprung
        /// </summary>
        public string DatensatzIdUrsprung { get; set; }

        /// <summary>
        /// Positions 202–217 in older layouts, 249–348 for versions 04 and 05, and 281–348 for
        /// version 06.
        /// </summary>
        public string Reserve2 { get; set; }

        /// <summary>
        /// While parsing, set from the flag character and then replaced by the block's
        /// KennungKorrekt. In ToString it is recomputed from DBAU != null.
        /// </summary>
        public bool HasDBAU { get; set; }

        public bool HasDBBT { get; set; }

        public bool HasDBZU { get; set; }

        public bool HasDBBV { get; set; }

        public bool HasDBNA { get; set; }

        /// <summary>
        /// Only the version 01 layout has a flag field for this. In every other version it keeps
        /// its default of false while parsing.
        /// </summary>
        public bool HasDBAN { get; set; }

        public bool HasDBAA { get; set; }

        /// <summary>
        /// Only the 04–06 layouts have a flag field for this, at position 355.
        /// </summary>
        public bool HasDBBF { get; set; }

        public string Reserve3 { get; set; }

        /// <summary>
        /// Filled only in versions 04–06, from positions 356–455, the last field of that layout.
        /// </summary>
        public string Reserve4 { get; set; }

        

        /// <summary>
        /// Initialisiert den Datensatz
        /// </summary>
        public DSER()
        {
            // Sets SatzTyp and MaxVersionNr so that an empty record has its type before any fields
            // are assigned.
            InitDatensatz();
        }

        /// <summary>
        /// Initialisiert den Datensatz mit der übergebenen Zeile und Bausteine
        /// </summary>
        /// <param name="zeile">Zeile des Datensatzes</param>
        public DSER(string zeile)
        {
            // Must run before the empty check, because the error message builds its text from
            // SatzTyp.
            InitDatensatz();

            // Null and empty lines are rejected with an ArgumentException before any parsing.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
            }

            // Zeile must be set before SetFelder, because the layout is built over Zeile and the
            // block constructors read from it.
            this.Zeile = zeile;

            // The version is read first because it picks the layout. Positions 40–41 match the
            // VERNR field.
            VersionsNr = GetVersionsNr(zeile,40, 41);

            // Besides returning the layout, this sets MinSatzLaenge to 455 for versions 04–06 and
            // 223 otherwise.
            CFeld f = SetFelder(VersionsNr);

            // The end position of the last field is 455 in the 04–06 layouts and 223 in all
            // others, so the line is checked against the same length as MinSatzLaenge.
            AssertMinSatzLaenge(f.Felder[f.Felder.Count - 1].StelleBis);

            // Needs to happen before the setter loop, because every setter reads its value through
            // CFeldHelper.
            this.CFeldHelper = f;

            // Order matters. The flag fields come AU, BT, ZU, BV, NA, then AN or AA and BF, so
            // when each block's offset is worked out, the flags of the blocks before it are
            // already final.
            foreach (CFeld.Feld feld in f.Felder)
            {
                feld.Setter(feld.Name, 0);
            }

            // A tail is searched for only when the line is longer than the base record.
            if (zeile.Length > MinSatzLaenge)
            {
                // The sum covers only blocks whose flag survived the KennungKorrekt check,
                // matching the offsets the setters used.
                int lgBausteine = 0;

                if (HasDBAU) { lgBausteine += DBAU.Laenge; }
                if (HasDBBT) { lgBausteine += DBBT.Laenge; }
                if (HasDBZU) { lgBausteine += DBZU.Laenge; }
                if (HasDBBV) { lgBausteine += DBBV.Laenge; }
                if (HasDBNA) { lgBausteine += DBNA.Laenge; }
                if (HasDBAN) { lgBausteine += DBAN.Laenge; }
                if (HasDBAA) { lgBausteine += DBAA.Laenge; }
                // DBBF is counted with its extra LaengeBf part. For example, version 06 with only
                // DBBF present, Laenge 40 and LaengeBf 10 gives a tail starting at index 505.
                if (HasDBBF) { lgBausteine += DBBF.Laenge + DBBF.LaengeBf; }

                // Keeps Substring in range. A line that ends exactly after the blocks yields an
                // empty tail.
                if (Zeile.Length >= MinSatzLaenge + lgBausteine)
                {
                    // Index MinSatzLaenge + lgBausteine is zero-based, so with MinSatzLaenge 223
                    // the tail starts at the 224th character.
                    this.DbfeContainer = Zeile.Substring(MinSatzLaenge + lgBausteine);
                }
            }

            // Runs even when the length checks above were not met. DBFE then gets DbfeContainer as
            // it already stood.
            SetDBFE(DbfeContainer);
        }
        /// <summary>
        /// Init des Datensatz mit Stellen und Feldwerte
        /// </summary>
        private void InitDatensatz()
        {
            // Also called from ToString, so the type and maximum version are reset before writing.
            this.SatzTyp =  CDatensatz.DatenSatzTyp.DSER;
            MaxVersionNr = "06";
        }

        /// <summary>
        /// Setzt die Felder
        /// </summary>
        /// <param name="versionsNr"></param>
        private CFeld SetFelder(string versionsNr)
        {
            // A provisional value. Both version branches below overwrite it.
            MinSatzLaenge = 223;

            // The layout is built over Zeile. In ToString no setter is called, so the layout is
            // used there only to format values.
            CFeld f = new CFeld(Zeile);
            // The arguments are from-position, to-position (1-based, inclusive), width, data type,
            // obligation, field name, setter and the property's current value, which is read at
            // the moment the layout is built.
            f.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(this.SetKennung), Kennung));
            f.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", new CFeld.Feld.SetValue(this.SetVerfahrensmerkmal), Verfahrensmerkmal));
            f.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", new CFeld.Feld.SetValue(this.SetBbnrAbsender), BbnrAbsender));
            f.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", new CFeld.Feld.SetValue(this.SetBbnrEmpfaenger), BbnrEmpfaenger));
            // The same positions that the constructor reads the version from.
            f.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", new CFeld.Feld.SetValue(this.SetVersionsNr), VersionsNr));
            f.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", new CFeld.Feld.SetValue(this.SetDatumErstellung), ErstellDatum));
            // One-digit numeric fields, converted to int by their setters.
            f.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", new CFeld.Feld.SetValue(this.SetFehlerKennzeichen), FehlerKennzeichen));
            f.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", new CFeld.Feld.SetValue(this.SetFehlerAnzahl), FehlerAnzahl));
            f.Add(new CFeld.Feld(64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", new CFeld.Feld.SetValue(this.SetVersicherungsnummer), Versicherungsnummer));
            f.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "GEBDA", new CFeld.Feld.SetValue(this.SetGeburtsdatum), Geburtsdatum));
            f.Add(new CFeld.Feld(84, 98, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRVU", new CFeld.Feld.SetValue(this.SetBbnrVerursacher), BbnrVerursacher));
            f.Add(new CFeld.Feld(99, 118, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", new CFeld.Feld.SetValue(this.SetAktenzeichenVerursacher), AktenzeichenVerursacher));

            // Bei  VERNR = 04 - 06 gelten andere Stellenangaben:           
            if ((versionsNr == "06") || (versionsNr == "05") || (versionsNr == "04"))
            {
                // 455 is the end of RESERVE4 at 356–455, the last field in the 04–06 layouts.
                MinSatzLaenge = 455;
                // In these versions positions 119–138 are reserve, and DatensatzId moves to
                // 217–248.
                f.Add(new CFeld.Feld(119, 138, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE1", new CFeld.Feld.SetValue(this.SetReserve1), Reserve1));
            }
            else
            {
                // Set again explicitly. The older layouts end at position 223 with the MMDBAN or
                // MMDBAA flag.
                MinSatzLaenge = 223;
                f.Add(new CFeld.Feld(119, 138, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DS-ID", new CFeld.Feld.SetValue(this.SetDatensatzId), DatensatzId));
            }

            // Positions 139–201 are the same in every version.
            f.Add(new CFeld.Feld(139, 153, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BbnrKrankenkasse", new CFeld.Feld.SetValue(this.SetBbnrKrankenkasse), BbnrKrankenkasse));
            f.Add(new CFeld.Feld(154, 173, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-KK", new CFeld.Feld.SetValue(this.SetAktenzeichenKrankenkasse), AktenzeichenKrankenkasse));
            f.Add(new CFeld.Feld(174, 188, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", new CFeld.Feld.SetValue(this.SetBbnrAbrechnungsStelle), BbnrAbrechnungsStelle));

            f.Add(new CFeld.Feld(189, 190, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", new CFeld.Feld.SetValue(this.SetAbgabegrund), Abgabegrund));
            f.Add(new CFeld.Feld(191, 198, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BESCH-SEIT", new CFeld.Feld.SetValue(this.SetBeschaeftigtSeit), BeschaeftigtSeit));
            f.Add(new CFeld.Feld(199, 199, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ART-VERS", new CFeld.Feld.SetValue(this.SetArtDerVersicherung), ArtDerVersicherung));
            f.Add(new CFeld.Feld(200, 200, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GE", new CFeld.Feld.SetValue(this.SetGeschlecht), Geschlecht));
            f.Add(new CFeld.Feld(201, 201, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "APRO", new CFeld.Feld.SetValue(this.SetAbrechnugsProgramm), AbrechnugsProgramm));

            // bei  VERNR = 04 - 06 gelten andere Stellenangaben
            if ((versionsNr == "06") || (versionsNr == "05") || (versionsNr == "04"))
            {

                // The product and modification IDs exist only in the 04–06 layouts.
                f.Add(new CFeld.Feld(202, 208, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", new CFeld.Feld.SetValue(this.SetProduktId), ProduktId));
                f.Add(new CFeld.Feld(209, 216, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", new CFeld.Feld.SetValue(this.SetModifikationsId), ModifikationsId));

                f.Add(new CFeld.Feld(217, 248, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", new CFeld.Feld.SetValue(this.SetDatensatzId), DatensatzId));
                // Version 06 splits positions 249–348 into DSID_UR (32) and RESERVE2 (68). Since
                // 32 + 68 = 100, every later field keeps the same position as in versions 04 and
                // 05.
                switch (versionsNr)
                {

                    case "06":
                        f.Add(new CFeld.Feld(249, 280, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DSID_UR", new CFeld.Feld.SetValue(this.SetDatensatzIdUrsprung), DatensatzIdUrsprung));
                        f.Add(new CFeld.Feld(281, 348, 68, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", new CFeld.Feld.SetValue(this.SetReserve2), Reserve2));
                        break;

                    case "05":
                    case "04":
                        f.Add(new CFeld.Feld(249, 348, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", new CFeld.Feld.SetValue(this.SetReserve2), Reserve2));
                        break;

                    // The outer condition already limits versionsNr to 04, 05 or 06, so nothing is
                    // added here.
                    default:
                        break;
                }
                // In the 04–06 layouts the flag characters sit at 349–353. Each carries its block
                // type next to the setter.
                f.Add(new CFeld.Feld(349, 349, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBAU", new CFeld.Feld.SetValue(this.SetHasDBAU), HasDBAU, Baustein.BausteinGemeinsam.BauSteinTyp.DBAU));
                f.Add(new CFeld.Feld(350, 350, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBBT", new CFeld.Feld.SetValue(this.SetHasDBBT), HasDBBT, Baustein.BausteinGemeinsam.BauSteinTyp.DBBT));
                f.Add(new CFeld.Feld(351, 351, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBZU", new CFeld.Feld.SetValue(this.SetHasDBZU), HasDBZU, Baustein.BausteinGemeinsam.BauSteinTyp.DBZU));
                f.Add(new CFeld.Feld(352, 352, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBBV", new CFeld.Feld.SetValue(this.SetHasDBBV), HasDBBV, Baustein.BausteinGemeinsam.BauSteinTyp.DBBV));
                f.Add(new CFeld.Feld(353, 353, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBNA", new CFeld.Feld.SetValue(this.SetHasDBNA), HasDBNA, Baustein.BausteinGemeinsam.BauSteinTyp.DBNA));

            }
            else
            {
                // The older layout keeps a 16-character reserve at 202–217, followed by flags at
                // 218–222.
                f.Add(new CFeld.Feld(202, 217, 16, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", new CFeld.Feld.SetValue(this.SetReserve2), Reserve2));

                f.Add(new CFeld.Feld(218, 218, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBAU", new CFeld.Feld.SetValue(this.SetHasDBAU), HasDBAU, Baustein.BausteinGemeinsam.BauSteinTyp.DBAU));
                f.Add(new CFeld.Feld(219, 219, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBBT", new CFeld.Feld.SetValue(this.SetHasDBBT), HasDBBT, Baustein.BausteinGemeinsam.BauSteinTyp.DBBT));
                f.Add(new CFeld.Feld(220, 220, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBZU", new CFeld.Feld.SetValue(this.SetHasDBZU), HasDBZU, Baustein.BausteinGemeinsam.BauSteinTyp.DBZU));
                f.Add(new CFeld.Feld(221, 221, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBBV", new CFeld.Feld.SetValue(this.SetHasDBBV), HasDBBV, Baustein.BausteinGemeinsam.BauSteinTyp.DBBV));
                f.Add(new CFeld.Feld(222, 222, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBNA", new CFeld.Feld.SetValue(this.SetHasDBNA), HasDBNA, Baustein.BausteinGemeinsam.BauSteinTyp.DBNA));

            }
            
            // bei  VERNR = 04 - 06 gelten andere Stellenangaben

            switch (versionsNr)
            {

                // Only version 01 puts MMDBAN at position 223. Other older versions use that
                // position for MMDBAA instead.
                case "01":
                    f.Add(new CFeld.Feld(223, 223, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBAN", new CFeld.Feld.SetValue(this.SetHasDBAN), HasDBAN, Baustein.BausteinGemeinsam.BauSteinTyp.DBAN));

                    break;

                case "06":
                case "05":
                case "04":
                    // The 04–06 layouts have no MMDBAN field, so DBAN is never parsed for them.
                    f.Add(new CFeld.Feld(354, 354, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBAA", new CFeld.Feld.SetValue(this.SetHasDBAA), HasDBAA, Baustein.BausteinGemeinsam.BauSteinTyp.DBAA));
                    f.Add(new CFeld.Feld(355, 355, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBBF", new CFeld.Feld.SetValue(this.SetHasDBBF), HasDBBF, Baustein.BausteinGemeinsam.BauSteinTyp.DBBF));
                    // This 100-character reserve brings the record to its 455-character minimum.
                    f.Add(new CFeld.Feld(356, 455, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", new CFeld.Feld.SetValue(this.SetReserve4), Reserve4));

                    break;

                default:
                    f.Add(new CFeld.Feld(223, 223, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBAA", new CFeld.Feld.SetValue(this.SetHasDBAA), HasDBAA, Baustein.BausteinGemeinsam.BauSteinTyp.DBAA));

                    break;
            }

            // The constructor stores this as CFeldHelper. ToString uses it only locally.
            return f;
        }

        private void SetDBFE(string dbfeZeile)
        {
            // The tail, or whatever DbfeContainer held, is parsed as DBFE.
            DBFE = new DBFE(dbfeZeile);
        }

        private void SetFehlerKennzeichen(string name, int index)
        {
            // Converted to int by the helper.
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

        private void SetDatensatzId(string name, int index)
        {
            // Shared by the DS-ID field of older layouts and the DATENSATZ-ID field of the 04–06
            // layouts.
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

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

        private void SetDatensatzIdUrsprung(string name, int index)
        {
            DatensatzIdUrsprung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            // Shared by the three RESERVE2 fields of different widths.
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHasDBAU(string name, int index)
        {
            // The flag character is turned into a bool by the helper. The block is parsed only
            // when this is true.
            HasDBAU = CFeldHelper.GetFieldValueToBool(name, index);
            if(HasDBAU)
            {
                // DBAU is always the first block, so it starts right at offset MinSatzLaenge.
                DBAU = new DBAU(Zeile, MinSatzLaenge, VersionsNr);
                // A block whose identifier does not check out counts as absent for later offsets
                // and the tail. The object still stays in DBAU, and ToString decides presence by
                // non-null.
                HasDBAU = DBAU.KennungKorrekt;

            }         
        }

        private void SetHasDBBT(string name, int index)
        {
            HasDBBT = CFeldHelper.GetFieldValueToBool(name, index);
            if(HasDBBT)
            {
                // The offset is the base record plus each earlier block found. For example,
                // version 06 with DBAU present and DBAU.Laenge 100 puts DBBT at 555.
                int pos = MinSatzLaenge;
                if (HasDBAU) { pos += DBAU.Laenge; }
                DBBT = new DBBT(Zeile, pos, VersionsNr);
                HasDBBT = DBBT.KennungKorrekt;
            }
        }

        private void SetHasDBZU(string name, int index)
        {
            HasDBZU = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBZU)
            {
                int pos = MinSatzLaenge;
                if (HasDBAU) { pos += DBAU.Laenge; }
                if (HasDBBT) { pos += DBBT.Laenge; }
                // DBAU, DBBT and DBZU receive the version number. The blocks after them are built
                // without it.
                DBZU = new DBZU(Zeile, pos, VersionsNr);
                HasDBZU = DBZU.KennungKorrekt;
            }
        }

        private void SetHasDBBV(string name, int index)
        {
            HasDBBV = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBBV)
            {
                int pos = MinSatzLaenge;
                if (HasDBAU) { pos += DBAU.Laenge; }
                if (HasDBBT) { pos += DBBT.Laenge; }
                if (HasDBZU) { pos += DBZU.Laenge; }
                // Offsets add only the blocks whose flags are still true after their own
                // identifier check.
                DBBV = new DBBV(Zeile, pos);
                HasDBBV = DBBV.KennungKorrekt;
            }
        }

        private void SetHasDBNA(string name, int index)
        {
            HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNA)
            {
                int pos = MinSatzLaenge;
                if (HasDBAU) { pos += DBAU.Laenge; }
                if (HasDBBT) { pos += DBBT.Laenge; }
                if (HasDBZU) { pos += DBZU.Laenge; }
                if (HasDBBV) { pos += DBBV.Laenge; }
                DBNA = new DBNA(Zeile, pos);
                HasDBNA = DBNA.KennungKorrekt;
            }
        }

        private void SetHasDBAN(string name, int index)
        {
            HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAN)
            {
                int pos = MinSatzLaenge;
                if (HasDBAU) { pos += DBAU.Laenge; }
                if (HasDBBT) { pos += DBBT.Laenge; }
                if (HasDBZU) { pos += DBZU.Laenge; }
                if (HasDBBV) { pos += DBBV.Laenge; }
                if (HasDBNA) { pos += DBNA.Laenge; }
                // Reached only in version 01, the sole layout with an MMDBAN field.
                DBAN = new DBAN(Zeile, pos);
                HasDBAN = DBAN.KennungKorrekt;
            }
        }

        private void SetHasDBAA(string name, int index)
        {
            HasDBAA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAA)
            {
                // DBAN's length is not added. No layout carries both the MMDBAN and MMDBAA flags,
                // so both blocks never occur together.
                int pos = MinSatzLaenge;
                if (HasDBAU) { pos += DBAU.Laenge; }
                if (HasDBBT) { pos += DBBT.Laenge; }
                if (HasDBZU) { pos += DBZU.Laenge; }
                if (HasDBBV) { pos += DBBV.Laenge; }
                if (HasDBNA) { pos += DBNA.Laenge; }
                DBAA = new DBAA(Zeile, pos);
                HasDBAA = DBAA.KennungKorrekt;
            }
        }

        private void SetHasDBBF(string name, int index)
        {
            HasDBBF = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBBF)
            {
                // Reached only in versions 04–06, where DBAN is absent, so the order AU, BT, ZU,
                // BV, NA, AA covers every block before DBBF.
                int pos = MinSatzLaenge;
                if (HasDBAU) { pos += DBAU.Laenge; }
                if (HasDBBT) { pos += DBBT.Laenge; }
                if (HasDBZU) { pos += DBZU.Laenge; }
                if (HasDBBV) { pos += DBBV.Laenge; }
                if (HasDBNA) { pos += DBNA.Laenge; }
                if (HasDBAA) { pos += DBAA.Laenge; }
                DBBF = new DBBF(Zeile, pos);
                HasDBBF = DBBF.KennungKorrekt;
            }
        }

        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve4(string name, int index)
        {
            // Filled from positions 356–455 in versions 04–06.
            Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
        }

     

        /// <summary>
        /// Konvertiert den Datensatz in einen String
        /// </summary>
        /// <param name="versionsNr">VersionsNr muss mitgegeben werden!</param>
        /// <returns></returns>
        public string ToString(string versionsNr)
        {
            // Resets SatzTyp so that Kennung below is derived from the record type.
            InitDatensatz();

            this.Kennung = GetSatzTyp(SatzTyp);

            // The caller's version picks the layout and is the value written to the VERNR field.
            this.VersionsNr = versionsNr;

            // Flags must be set before SetFelder, because the layout reads flag values when it is
            // built and writes them to the flag positions.
            HasDBAU = DBAU != null;
            HasDBBT = DBBT != null;
            HasDBZU = DBZU != null;
            HasDBBV = DBBV != null;
            HasDBNA = DBNA != null;
            HasDBAN = DBAN != null;
            HasDBAA = DBAA != null;
            HasDBBF = DBBF != null;

            // Also resets MinSatzLaenge. No setters run here, so nothing is parsed back from
            // Zeile.
            CFeld f = SetFelder(versionsNr);

            StringBuilder sb = new StringBuilder(string.Empty);
            foreach (CFeld.Feld feld in f.Felder)
            {
                // Each field's value is formatted by the layout according to its definition, in
                // position order.
                sb.Append(f.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // Blocks are appended in the same order the parser expects them: AU, BT, ZU, BV, NA,
            // AN, AA, BF. Only the first three receive the version.
            if(DBAU != null)
            {
                sb.Append(this.DBAU.ToString(versionsNr));
            }

            if (DBBT != null)
            {
                sb.Append(this.DBBT.ToString(versionsNr));
            }

            if (DBZU != null)
            {
                sb.Append(this.DBZU.ToString(versionsNr));
            }

            if (DBBV != null)
            {
                sb.Append(this.DBBV.ToString());
            }

            if (DBNA != null)
            {
                sb.Append(this.DBNA.ToString());
            }

            if (DBAN != null)
            {
                sb.Append(this.DBAN.ToString());
            }

            if (DBAA != null)
            {
                sb.Append(this.DBAA.ToString());
            }

            if (DBBF != null)
            {
                sb.Append(this.DBBF.ToString());
            }

            // A null DBFE yields a null string, which StringBuilder.Append skips, so nothing is
            // written for it.
            sb.Append(DBFE?.ToString());

            return sb.ToString();
        }
    }
}
