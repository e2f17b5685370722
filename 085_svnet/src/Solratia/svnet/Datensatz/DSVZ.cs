/*
 * Parses one fixed-width DSVZ record line into typed properties and into the optional data blocks
 * that follow the fixed part. The constructor registers field definitions with a CFeld helper, and
 * each definition names a private setter that copies its slice of the line into a property. The
 * version number is read first because it decides the rest of the layout: versions 02 to 04 have a
 * 237-character fixed part and any other version has 190. All setters then run in registration
 * order. The block setters compute each block's start from the blocks already found, so they
 * depend on that order. Whatever follows the recognised blocks is handed to a DBFE block.
 */
using System;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Zeile, VersionsNr, MinSatzLaenge, CFeldHelper and DbfeContainer are not declared here, so
    /// they come from DatensatzGemeinsam. This constructor fills all of them.
    /// </summary>
    public class DSVZ : DatensatzGemeinsam
    {
        /// <summary>
        /// The steps must run in this order: read the version, choose the version layout, check the
        /// length and layout, run every setter, then split off the trailing DBFE content. Each step
        /// uses state set by the one before it.
        /// </summary>
        public DSVZ(string zeile)
        {
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSVZ;
            // "04" is the highest version that the switch below handles with its own case.
            this.MaxVersionNr = "04";

            // A null or empty line is rejected before any field is read, so the setters never run
            // on an empty buffer.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(this.SatzTyp) + "\" darf nicht leer sein!");
            }
            this.Zeile = zeile;

            // Each field span is inclusive, so the end position minus the start position plus one
            // equals the length (for example 10–24 is 15 characters). The last end position is the
            // length of the fixed part.
            Solratia.svnet.Feld.CFeld tmpCFeldHelper = new Solratia.svnet.Feld.CFeld(this.Zeile, 0);
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 9, 5, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "VF", this.SetVerfahrensmerkmal));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(10, 24, 15, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", this.SetBbnrAbsender));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(25, 39, 15, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", this.SetBbnrEmpfaenger));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(40, 41, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "VERNR", this.SetVersionsNr));
            this.CFeldHelper = tmpCFeldHelper;
            // CFeldHelper has to be assigned before this call, because the setter reads through
            // it. Running only the VERNR setter here fills VersionsNr, which the switch below
            // needs before the remaining layout can be chosen.
            tmpCFeldHelper.Felder[tmpCFeldHelper.Felder.Count - 1].Setter("VERNR", 0);
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(42, 61, 20, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "ED", this.SetDatumErstellung));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(62, 62, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", this.SetFehlerKennzeichen));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(63, 63, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "FEAN", this.SetFehlerAnzahl));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(64, 77, 14, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KVNR", this.SetKrankenversichertennummer));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(78, 92, 15, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRVU", this.SetBbnrZahlstelle));
            // AZVU is the only field in the common part marked as Pflichtangabe rather than
            // Mussangabe.
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(93, 112, 20, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "AZVU", this.SetAktenzeichenVerursacher));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(113, 127, 15, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRKK", this.SetBbnrKrankenkasse));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(128, 147, 20, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "AZKK", this.SetAktenzeichenKrankenkasse));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(148, 162, 15, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRAS", this.SetBbnrAbrechnungsstelle));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(163, 165, 3, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", this.SetReserve1));
            tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(166, 167, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "GD", this.SetAbgabegrund));

            // The version chooses the tail layout. "04" and "03" share one case, "02" has its own,
            // and every other value, including unexpected ones, falls to the 190-character layout.
            switch (this.VersionsNr)
            {
                case "04":
                case "03":
                    this.MinSatzLaenge = 237;
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(168, 174, 7, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", this.SetProduktId));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(175, 182, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", this.SetModifikationsId));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(183, 214, 32, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", this.SetDatensatzId));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(215, 217, 3, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", this.SetReserve2));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(218, 218, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMZK", this.SetHasDBZK, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBZK));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(219, 219, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBNA));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(220, 220, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMGA", this.SetHasDBGA, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBGA));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(221, 221, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMKZ", this.SetHasDBKZ, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBKZ));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(222, 222, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMAN", this.SetHasDBAN, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBAN));
                    // In versions 03 and 04, position 223 is read into Reserve4 through
                    // SetReserve4, not through SetHasDBBF. HasDBBF is therefore not set from the
                    // line in these versions, even though the field carries the DBBF block type.
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(223, 223, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", this.SetReserve4, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBBF));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(224, 235, 12, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", this.SetVersicherungsnummer));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(236, 237, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", this.SetReserve3));
                    break;
                case "02":
                    this.MinSatzLaenge = 237;
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(168, 174, 7, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", this.SetProduktId));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(175, 182, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", this.SetModifikationsId));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(183, 214, 32, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", this.SetDatensatzId));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(215, 217, 3, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", this.SetReserve2));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(218, 218, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMZK", this.SetHasDBZK, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBZK));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(219, 219, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBNA));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(220, 220, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMGA", this.SetHasDBGA, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBGA));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(221, 221, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMKZ", this.SetHasDBKZ, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBKZ));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(222, 222, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMAN", this.SetHasDBAN, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBAN));
                    // Only in version 02 is position 223 read as the DBBF presence marker, so only
                    // this layout can construct a DBBF block.
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(223, 223, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMBF", this.SetHasDBBF, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBBF));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(224, 235, 12, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", this.SetVersicherungsnummer));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(236, 237, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", this.SetReserve3));
                    break;
                // The fallback layout has no PROD-ID, MOD-ID or DATENSATZ-ID. It moves the markers
                // to positions 171–176 and ends at 190.
                default:
                    this.MinSatzLaenge = 190;
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(168, 170, 3, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", this.SetReserve2));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(171, 171, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMZK", this.SetHasDBZK, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBZK));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(172, 172, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBNA));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(173, 173, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMGA", this.SetHasDBGA, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBGA));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(174, 174, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMKZ", this.SetHasDBKZ, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBKZ));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(175, 175, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMAN", this.SetHasDBAN, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBAN));
                    // MMPS appears only in this fallback layout. No layout here registers both
                    // MMBF and MMPS, so DBBF and DBPS are never both read from a line.
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(176, 176, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMPS", this.SetHasDBPS, Solratia.svnet.Baustein.BausteinGemeinsam.BauSteinTyp.DBPS));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(177, 188, 12, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", this.SetVersicherungsnummer));
                    tmpCFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(189, 190, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", this.SetReserve3));
                    break;
            }

            // The length check comes after the switch because MinSatzLaenge is known only once the
            // version layout has been chosen. A longer line is allowed, because the extra
            // characters hold the optional blocks.
            if (this.Zeile.Length < this.MinSatzLaenge)
            {
                throw new ArgumentException(string.Format(
                    "Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", 
                    GetSatzTyp(this.SatzTyp),
                    this.MinSatzLaenge));
            }

            // This checks the layout, not the input. The last registered field must end exactly at
            // MinSatzLaenge. For example, RESERVE3 ends at 237 for versions 02–04 and at 190 for
            // the fallback. Adding a field without updating MinSatzLaenge fails here.
            if (this.MinSatzLaenge != tmpCFeldHelper.Felder[tmpCFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format(
                    "Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})",
                    GetSatzTyp(this.SatzTyp),
                    this.MinSatzLaenge,
                    tmpCFeldHelper.Felder[tmpCFeldHelper.Felder.Count - 1].StelleBis));
            }

            this.CFeldHelper = tmpCFeldHelper;
            // This runs every setter in registration order, including VERNR a second time. The
            // block markers come in the order ZK, NA, GA, KZ, AN, then BF or PS, so each block
            // setter sees the flags and lengths of the blocks that come before it.
            foreach (var feld in tmpCFeldHelper.Felder)
            {
                feld.Setter(feld.Name, 0);
            }

            // Check whether there is additional content and then create the additional content, if it exists.
            // (Every single DB is checked, because e.g. only DBZK and DBPS has been provided.)
            if (zeile.Length > this.MinSatzLaenge)
            {
                // This sums the lengths of the blocks whose flags are still true after their
                // identifiers were checked. It follows the same order and the same rule as the
                // offsets used in the block setters.
                var length = 0;
                if (this.HasDBZK) { length += this.DBZK.Laenge; }               // DBZK
                if (this.HasDBNA) { length += this.DBNA.Laenge; }               // DBNA
                if (this.HasDBGA) { length += this.DBGA.Laenge; }               // DBGA
                if (this.HasDBKZ) { length += this.DBKZ.Laenge; }               // DBKZ
                if (this.HasDBAN) { length += this.DBAN.Laenge; }               // DBAN
                // DBBF is the only block that counts a second length, LaengeBf. The block setters
                // do not add it, because no block is read after DBBF.
                if (this.HasDBBF) { length += this.DBBF.Laenge + this.DBBF.LaengeBf; }               // DBBF + DBBF-BF
                if (this.HasDBPS) { length += this.DBPS.Laenge; }               // DBPS

                //zu wenig Zeichen für erzeugen eines DBFE oder DBVZ
                if (Zeile.Length >= MinSatzLaenge + length)
                {
                    // This takes everything after the fixed part and the recognised blocks. For
                    // example, with MinSatzLaenge 237 and blocks totalling 100, the content starts
                    // at index 337. If the line is exactly 337 characters long, the result is an
                    // empty string. If the line is shorter, DbfeContainer keeps its previous
                    // value.
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + length);
                }
            }

            // A DBFE block is always built, even when the line has no trailing content. In that
            // case it receives the current DbfeContainer value.
            this.SetDBFE(this.DbfeContainer);
        }

        /// <summary>
        /// This wraps the trailing content in a DBFE block and replaces any earlier DBFE instance.
        /// </summary>
        private void SetDBFE(string dbfeZeile)
        {
            this.DBFE = new Solratia.svnet.Baustein.DBFE(dbfeZeile);
        }

        /// <summary>
        /// This reads the one-position numeric field at 62 as an integer. Like the other setters,
        /// it receives the field name and an index from the CFeld helper and needs CFeldHelper to
        /// be assigned already.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            this.FehlerKennzeichen = this.CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// This reads the one-position numeric field at 63 as an integer, so the field holds at
        /// most one digit.
        /// </summary>
        private void SetFehlerAnzahl(string name, int index)
        {
            this.FehlerAnzahl = this.CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// The string setters from here to Reserve4 copy their field's text unchanged through
        /// GetFieldValueToString. They only depend on CFeldHelper being set.
        /// </summary>
        private void SetKrankenversichertennummer(string name, int index)
        {
            this.Krankenversichertennummer = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrZahlstelle(string name, int index)
        {
            this.BbnrZahlstelle = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            this.AktenzeichenVerursacher = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrKrankenkasse(string name, int index)
        {
            this.BbnrKrankenkasse = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            this.AktenzeichenKrankenkasse = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsstelle(string name, int index)
        {
            this.BbnrAbrechnungsstelle = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbgabegrund(string name, int index)
        {
            this.Abgabegrund = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// PROD-ID, MOD-ID and DATENSATZ-ID are registered only for versions 02–04. For other
        /// versions these properties are not set by this class.
        /// </summary>
        private void SetProduktId(string name, int index)
        {
            this.ProduktId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetModifikationsId(string name, int index)
        {
            this.ModifikationsId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatensatzId(string name, int index)
        {
            this.DatensatzId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVersicherungsnummer(string name, int index)
        {
            this.Versicherungsnummer = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            this.Reserve3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// This is reached only in versions 03 and 04, where position 223 is registered with this
        /// setter.
        /// </summary>
        private void SetReserve4(string name, int index)
        {
            this.Reserve4 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// DBZK is the first block, so it always starts right after the fixed part, at index
        /// MinSatzLaenge. For version 02 that is index 237.
        /// </summary>
        private void SetHasDBZK(string name, int index)
        {
            this.HasDBZK = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (!this.HasDBZK) { return; }

            var start = this.MinSatzLaenge;

            // DBZK and DBKZ are the only blocks that receive VersionsNr.
            this.DBZK = new Solratia.svnet.Baustein.DBZK(this.Zeile, start, this.VersionsNr);
            // The marker is trusted only if the block's identifier matches. Otherwise HasDBZK
            // becomes false and later blocks do not move past DBZK's length.
            this.HasDBZK = this.DBZK.KennungKorrekt;
        }

        /// <summary>
        /// This block starts after the fixed part, plus DBZK's length when that block was found.
        /// For example, with MinSatzLaenge 237 and a DBZK of length 50, DBNA starts at index 287.
        /// </summary>
        private void SetHasDBNA(string name, int index)
        {
            this.HasDBNA = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (!this.HasDBNA) { return; }

            var start = this.MinSatzLaenge;
            if (this.HasDBZK) start += this.DBZK.Laenge;

            this.DBNA = new Solratia.svnet.Baustein.DBNA(this.Zeile, start);
            this.HasDBNA = this.DBNA.KennungKorrekt;
        }

        /// <summary>
        /// The offset adds up only the blocks that come earlier and whose flags are still true. A
        /// block marked but rejected on its identifier takes no space.
        /// </summary>
        private void SetHasDBGA(string name, int index)
        {
            this.HasDBGA = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (!this.HasDBGA) { return; }

            var start = this.MinSatzLaenge;
            if (this.HasDBZK) start += this.DBZK.Laenge;
            if (this.HasDBNA) start += this.DBNA.Laenge;

            this.DBGA = new Solratia.svnet.Baustein.DBGA(this.Zeile, start);
            this.HasDBGA = this.DBGA.KennungKorrekt;
        }

        /// <summary>
        /// This follows the same offset rule as the other blocks. DBKZ is also passed VersionsNr.
        /// </summary>
        private void SetHasDBKZ(string name, int index)
        {
            this.HasDBKZ = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (!this.HasDBKZ) { return; }

            var start = this.MinSatzLaenge;
            if (this.HasDBZK) start += this.DBZK.Laenge;
            if (this.HasDBNA) start += this.DBNA.Laenge;
            if (this.HasDBGA) start += this.DBGA.Laenge;

            this.DBKZ = new Solratia.svnet.Baustein.DBKZ(this.Zeile, start, this.VersionsNr);
            this.HasDBKZ = this.DBKZ.KennungKorrekt;
        }

        /// <summary>
        /// DBAN starts after every block from ZK through KZ that was found.
        /// </summary>
        private void SetHasDBAN(string name, int index)
        {
            this.HasDBAN = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (!this.HasDBAN) { return; }

            var start = this.MinSatzLaenge;
            if (this.HasDBZK) start += this.DBZK.Laenge;
            if (this.HasDBNA) start += this.DBNA.Laenge;
            if (this.HasDBGA) start += this.DBGA.Laenge;
            if (this.HasDBKZ) start += this.DBKZ.Laenge;

            this.DBAN = new Solratia.svnet.Baustein.DBAN(this.Zeile, start);
            this.HasDBAN = this.DBAN.KennungKorrekt;
        }

        /// <summary>
        /// This is only reached in version 02, the one layout that registers this setter. The start
        /// skips ZK through AN. DBBF's extra LaengeBf matters only for the trailing DBFE content
        /// computed in the constructor.
        /// </summary>
        private void SetHasDBBF(string name, int index)
        {
            this.HasDBBF = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (!this.HasDBBF) { return; }

            var start = this.MinSatzLaenge;
            if (this.HasDBZK) start += this.DBZK.Laenge;
            if (this.HasDBNA) start += this.DBNA.Laenge;
            if (this.HasDBGA) start += this.DBGA.Laenge;
            if (this.HasDBKZ) start += this.DBKZ.Laenge;
            if (this.HasDBAN) start += this.DBAN.Laenge;

            this.DBBF = new Solratia.svnet.Baustein.DBBF(this.Zeile, start);
            this.HasDBBF = this.DBBF.KennungKorrekt;
        }

        /// <summary>
        /// This is only reached in the fallback layout. The offset does not add DBBF, because that
        /// layout never reads a DBBF marker.
        /// </summary>
        private void SetHasDBPS(string name, int index)
        {
            this.HasDBPS = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (!this.HasDBPS) { return; }

            var start = this.MinSatzLaenge;
            if (this.HasDBZK) start += this.DBZK.Laenge;
            if (this.HasDBNA) start += this.DBNA.Laenge;
            if (this.HasDBGA) start += this.DBGA.Laenge;
            if (this.HasDBKZ) start += this.DBKZ.Laenge;
            if (this.HasDBAN) start += this.DBAN.Laenge;

            this.DBPS = new Solratia.svnet.Baustein.DBPS(this.Zeile, start);
            this.HasDBPS = this.DBPS.KennungKorrekt;
        }

        #region Properties
        /// <summary>
        /// These values are set only during construction by the field setters, so they reflect the
        /// line passed in.
        /// </summary>
        public int FehlerKennzeichen { get; private set; }
        public int FehlerAnzahl { get; private set; }
        public string Krankenversichertennummer { get; private set; }
        public string BbnrZahlstelle { get; private set; }
        public string AktenzeichenVerursacher { get; private set; }
        public string BbnrKrankenkasse { get; private set; }
        public string AktenzeichenKrankenkasse { get; private set; }
        public string BbnrAbrechnungsstelle { get; private set; }
        public string Reserve1 { get; private set; }
        public string Abgabegrund { get; private set; }
        public string ProduktId { get; private set; }
        public string ModifikationsId { get; private set; }
        public string DatensatzId { get; private set; }
        public string Reserve2 { get; private set; }
        /// <summary>
        /// Each flag is true only if its marker was set and the constructed block's identifier was
        /// correct. A false flag can still leave its block field holding a rejected instance.
        /// </summary>
        public bool HasDBZK { get; private set; }
        public bool HasDBNA { get; private set; }
        public bool HasDBGA { get; private set; }
        public bool HasDBKZ { get; private set; }
        public bool HasDBAN { get; private set; }
        public bool HasDBBF { get; private set; }
        public bool HasDBPS { get; private set; }
        public string Versicherungsnummer { get; private set; }
        public string Reserve3 { get; private set; }
        public string Reserve4 { get; private set; }

        /// <summary>
        /// DBFE is always assigned by the constructor.
        /// </summary>
        public Solratia.svnet.Baustein.DBFE DBFE;
        /// <summary>
        /// A block field stays null unless its marker was set, and then it holds the block even if
        /// HasDB… was later reset because the identifier did not match.
        /// </summary>
        public Solratia.svnet.Baustein.DBZK DBZK;
        public Solratia.svnet.Baustein.DBNA DBNA;
        public Solratia.svnet.Baustein.DBGA DBGA;
        public Solratia.svnet.Baustein.DBKZ DBKZ;
        public Solratia.svnet.Baustein.DBAN DBAN;
        public Solratia.svnet.Baustein.DBBF DBBF;
        public Solratia.svnet.Baustein.DBPS DBPS;
        #endregion
    }
}
