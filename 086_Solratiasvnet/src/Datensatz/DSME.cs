/*
 * Parses and writes one fixed-width text line of record type DSME whose field layout depends on
 * the two-digit version at positions 40 to 41. The parsing constructor reads that version, has
 * SetFelder build the matching field list, then runs the setter of every field in position order.
 * The flag setters build optional sub-blocks at offsets summed from the lengths of blocks already
 * found after the fixed part, and whatever follows all blocks becomes DBFE. ToString(versionsNr)
 * derives the flags from which block fields are set, rebuilds the list for the requested version
 * and concatenates fields, blocks and DBFE in that same order.
 */
using System;
using System.Linq;
using System.Text;

using Solratia.svnet.Baustein;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Beschreibt den Datensatz vom Typ 'ME'
    /// Meldung im Personengruppenverfahren
    /// </summary>
    public class DSME : DatensatzGemeinsam
    {
        #region #Bausteine#

        /// <summary>
        /// Der verpflichtende Baustein 'DBFE' für den Datensatz
        /// </summary>
        public DBFE DBFE = null;

        /// <summary>
        /// Der Baustein 'DBME' für den Datensatz
        /// </summary>
        public DBME DBME = null;

        /// <summary>
        /// Der Baustein 'DBNA' für den Datensatz
        /// </summary>
        public DBNA DBNA = null;

        /// <summary>
        /// Der Baustein 'DBGB' für den Datensatz
        /// </summary>
        public DBGB DBGB = null;

        /// <summary>
        /// Der Baustein 'DBAN' für den Datensatz
        /// </summary>
        public DBAN DBAN = null;

        /// <summary>
        /// Der Baustein 'DBEU' für den Datensatz
        /// </summary>
        public DBEU DBEU = null;

        /// <summary>
        /// Der Baustein 'DBUV' für den Datensatz
        /// </summary>
        public DBUV DBUV = null;

        /// <summary>
        /// Der Baustein 'DBKS' für den Datensatz
        /// </summary>
        public DBKS DBKS = null;

        /// <summary>
        /// Der Baustein 'DBSV' für den Datensatz
        /// </summary>
        public DBSV DBSV = null;

        /// <summary>
        /// Der Baustein 'DBVR' für den Datensatz
        /// </summary>
        public DBVR DBVR = null;

        /// <summary>
        /// Der Baustein 'DBRG' für den Datensatz
        /// </summary>
        public DBRG DBRG = null;

        /// <summary>
        /// Der Baustein 'DBSO' für den Datensatz
        /// </summary>
        public DBSO DBSO = null;

        /// <summary>
        /// Der Baustein 'DBKV' für den Datensatz
        /// </summary>
        public DBKV DBKV = null;

        /// <summary>
        /// Der Baustein 'DBST' für den Datensatz
        /// </summary>
        public DBST DBST = null;

        /// <summary>
        /// Der Baustein 'DBBF' für den Datensatz
        /// </summary>
        public DBBF DBBF = null;

        /// <summary>
        /// Der Baustein 'DBBM' für den Datensatz
        /// </summary>
        public DBBM DBBM = null;

        #endregion #Bausteine#


        #region #Konstruktoren#

        /// <summary>
        /// Konstruktor
        /// </summary>
        public DSME()
        {
            // Only the record type and the highest version are set here; no line is parsed, so
            // every property, flag and block field keeps its default until the caller assigns them
            // and serializes with ToString(versionsNr).
            InitDatensatz();
        }

        /// <summary>
        /// Liest alle Felder des Datensatz aus und initialisiert die lokalen Eigenschaften
        /// </summary>
        /// <param name="zeile"></param>
        public DSME(string zeile)
        {
            // InitDatensatz has to run before the argument check, because the exception message
            // below calls GetSatzTyp(this.SatzTyp) and SatzTyp is only assigned inside
            // InitDatensatz.
            this.InitDatensatz();

            // Null and empty input are rejected before anything reads the line; a non-empty line
            // that is shorter than the layout is left to the length check after SetFelder, because
            // the required length is only known once the version has been read.
            if (string.IsNullOrEmpty(zeile)) { throw new System.ArgumentException("Der Puffer für den \"" + this.GetSatzTyp(this.SatzTyp) + "\" darf nicht leer sein!"); }

            // Zeile has to be stored before SetFelder runs: SetFelder builds its CFeld over
            // this.Zeile, and every block setter cuts its block out of this.Zeile using offsets
            // past the fixed part.
            this.Zeile = zeile;

            // The version is read from positions 40 to 41, the same span the VERNR field covers,
            // because the rest of the layout is chosen from it; a value outside 03 to 08, null
            // included, yields the short 190-character layout.
            this.VersionsNr = this.GetVersionsNr(zeile, 40, 41);
            
            // Besides returning the field list, SetFelder sets MinSatzLaenge as a side effect (559
            // for versions 03 to 08, 190 otherwise). The block setters use MinSatzLaenge as the
            // start of the first block, and the DBFE slicing below uses it as well, so this call
            // must come before the setter loop.
            Feld.CFeld feldList = this.SetFelder(this.VersionsNr);

            // The last field added by every branch of SetFelder ends exactly at MinSatzLaenge, so
            // its StelleBis is the length the fixed part needs. For example, version 07 ends with
            // RESERVE5 at 559, and version 02 ends with RESERVE1 at 190.
            this.AssertMinSatzLaenge(feldList.Felder[feldList.Felder.Count - 1].StelleBis);

            // CFeldHelper must be assigned before the loop, because every setter reads its value
            // through this.CFeldHelper.GetFieldValueTo... by the field's short name; the list also
            // stays available on the object after construction.
            this.CFeldHelper = feldList;

            // Setters run in list order, which is ascending position order. The block flags depend
            // on this: each flag setter sums the lengths of blocks whose flags were handled
            // earlier (ME at 171 through RG at 180, then SO at 184, KV at 189, ST at 211, BM or BF
            // at 360), so reordering the list would shift the block offsets.
            foreach (Feld.CFeld.Feld field in feldList.Felder)
            {
                // Every setter receives index 0 together with the field's short name; the setters
                // pass both straight on to CFeldHelper to pick the value out of the line.
                field.Setter.Invoke(field.Name, 0);
            }

            // DBFE 
            if (zeile.Length > this.MinSatzLaenge)
            {
                // This branch runs only when the line is longer than the fixed part. dbIdLaenge
                // adds up the length of every block whose flag survived its identifier check, so
                // that DBFE starts right after the last block. Example with version 08: a DBME of
                // length 100 and a DBUV of Laenge 50 plus LaengeUv 20 give 170, so DBFE starts at
                // index 729.
                int dbIdLaenge = 0;
                // By this point HasDBME holds DBME.KennungKorrekt from SetHasDBME, so a block
                // whose identifier did not match adds no length here, just as it adds none to the
                // offsets of the later blocks.
                if (this.HasDBME) dbIdLaenge+=this.DBME.Laenge;
                if (this.HasDBNA) dbIdLaenge+=this.DBNA.Laenge;
                if (this.HasDBGB) dbIdLaenge+=this.DBGB.Laenge;
                if (this.HasDBAN) dbIdLaenge+=this.DBAN.Laenge;
                if (this.HasDBEU) dbIdLaenge+=this.DBEU.Laenge;
                // UV has a second, variable part whose length LaengeUv is kept separately, so both
                // parts are added. RG at 149 and BF at 154 follow the same pattern, in the same
                // way the block setters count them.
                if (this.HasDBUV) dbIdLaenge+=(this.DBUV.Laenge + this.DBUV.LaengeUv);
                if (this.HasDBKS) dbIdLaenge+=this.DBKS.Laenge;
                if (this.HasDBSV) dbIdLaenge+=this.DBSV.Laenge;
                if (this.HasDBVR) dbIdLaenge+=this.DBVR.Laenge;
                if (this.HasDBRG) dbIdLaenge+=(this.DBRG.Laenge + this.DBRG.LaengeRg);
                if (this.HasDBSO) dbIdLaenge+=this.DBSO.Laenge;
                if (this.HasDBKV) dbIdLaenge+=this.DBKV.Laenge;
                // ST is only flagged in versions 07 and 08 (field 211). In every other version its
                // setter never runs and HasDBST keeps the default false of a new object, so it
                // adds nothing here.
                if (this.HasDBST) dbIdLaenge+=this.DBST.Laenge;
                // BM is flagged at 360 in versions 04 to 08 and BF at 360 in version 03. At most
                // one of the two can therefore be set for a given version, and both are counted
                // after ST, in the same order that SetHasDBBM uses.
                if (this.HasDBBM) dbIdLaenge+=this.DBBM.Laenge;
                if (this.HasDBBF) dbIdLaenge+=(this.DBBF.Laenge + this.DBBF.LaengeBf);

                // When the line ends inside the blocks, DbfeContainer is left as it was. When the
                // line ends exactly after the last block, Substring returns an empty string.
                if (this.Zeile.Length >= (this.MinSatzLaenge + dbIdLaenge))
                    this.DbfeContainer = this.Zeile.Substring(this.MinSatzLaenge + dbIdLaenge);
            }

            // DBFE is built in every case, including when no text followed the blocks, from
            // whatever DbfeContainer holds at this point.
            this.SetDBFE(this.DbfeContainer);
        }

        /// <summary>
        /// Ermittelt die Felder zum Datensatz in Abhängigkeit der Versionsnummer
        /// </summary>
        /// <param name="versionsNr">Die Versionsnummer des Datensatzes</param>
        /// <returns>Eine Feldliste als CFeld</returns>
        private Feld.CFeld SetFelder(string versionsNr)
        {
            // Builds the layout for versionsNr as a contiguous list of fields in ascending
            // position order: each Feld gets its start, end and length (end minus start plus one,
            // e.g. 10..24 gives 15), data type, requirement kind, short name, setter, the property
            // value as it stands now, and the block type it flags. The values are captured while
            // each Feld is created, so ToString must set properties and flags before calling this.
            Feld.CFeld feldList = new Feld.CFeld(this.Zeile, 0);

            // Feldliste initialisieren und mit den notwendigen Feldern füllen
            /* Feld 1..4 KE */
            feldList.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 5..9 Verfahrensmerkmal */
            feldList.Add(new Feld.CFeld.Feld(5, 9, 5, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "VF", this.SetVerfahrensmerkmal, this.Verfahrensmerkmal, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 10..24 BBNR-Absender */
            feldList.Add(new Feld.CFeld.Feld(10, 24, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", this.SetBbnrAbsender, this.BbnrAbsender, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 25..39 BBNR-Empfänger */
            feldList.Add(new Feld.CFeld.Feld(25, 39, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", this.SetBbnrEmpfaenger, this.BbnrEmpfaenger, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 40..41 Versionsnummer (je Meldung) */
            feldList.Add(new Feld.CFeld.Feld(40, 41, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "VERNR", this.SetVersionsNr, this.VersionsNr, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            /* **** Start Versionsspezifischer Bereich *** */
            // min. Satzlaenge in Abhängigkeit von der Versionsnummer festlegen
            if (versionsNr != null
                    && (versionsNr == "08" || versionsNr == "07"
                        || versionsNr == "06"|| versionsNr == "05" || versionsNr == "04"
                        || versionsNr == "03"))
            {
                // 559 is the end position of the last field in the layouts for versions 03 to 08:
                // RESERVE5 for 04 to 08 and RESERVE4 for 03, both at 460..559. Blocks therefore
                // start right after character 559.
                this.MinSatzLaenge = 559;
            }
            else
            {
                // Any other version, null included, gets only the fields from 1 to 190, ending
                // with RESERVE1. The fixed part is then 190 characters; for example, a line with
                // version 02 has its first block at offset 190.
                this.MinSatzLaenge = 190;
            }
            /* **** Ende Versionsspezifischer Bereich *** */
            /* Feld 42..61 Datum der Erstellung */
            feldList.Add(new Feld.CFeld.Feld(42, 61, 20, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ED", this.SetDatumErstellung, this.ErstellDatum, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 62 Fehlerkennzeichen */
            feldList.Add(new Feld.CFeld.Feld(62, 62, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", this.SetFehlerKennzeichen, this.FehlerKennzeichen, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 63 Fehleranzahl */
            feldList.Add(new Feld.CFeld.Feld(63, 63, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "FEAN", this.SetFehlerAnzahl, this.FehlerAnzahl, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            /* **** Start Versionsspezifischer Bereich *** */
            // Für 08 und 07 ist die Versicherungsnummer eine Mussangabe unter Bedingungen
            if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
            {
                /* Feld 64..75 Versicherungsnummer */
                feldList.Add(new Feld.CFeld.Feld(64, 75, 12, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VSNR", this.SetVersicherungsnummer, this.Versicherungsnummer, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // Versions other than 07 and 08 mark the insurance number as Pflichtangabe instead
                // of MussangabeBedingungen. Position 64..75, length 12 and setter are the same, so
                // only the requirement kind differs between the branches.
                feldList.Add(new Feld.CFeld.Feld(64, 75, 12, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", this.SetVersicherungsnummer, this.Versicherungsnummer, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            /* **** Ende Versionsspezifischer Bereich *** */
            /* Feld 76..77 Versicherungstraeger */
            feldList.Add(new Feld.CFeld.Feld(76, 77, 2, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "VSTR", this.SetVersicherungstraeger, this.Versicherungstraeger, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 78..92 BBNR-Verursacher */
            feldList.Add(new Feld.CFeld.Feld(78, 92, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRVU", this.SetBbnrVerursacher, this.BbnrVerursacher, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* **** Start Versionsspezifischer Bereich *** */
            // Für 08 und 07 ist das Aktenzeichen des Verursachers eine Mussangabe unter Bedingungen
            if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
            {
                /* Feld 93..112 Aktenzeichen Verursacher */
                feldList.Add(new Feld.CFeld.Feld(93, 112, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-VU", this.SetAktenzeichenVerursacher, this.AktenzeichenVerursacher, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // Outside 07 and 08 the file number of the originator is only a Kannangabe. The
                // span 93..112 is the same, so the positions of all later fields do not change
                // with the version.
                feldList.Add(new Feld.CFeld.Feld(93, 112, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", this.SetAktenzeichenVerursacher, this.AktenzeichenVerursacher, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            /* **** Ende Versionsspezifischer Bereich *** */
            /* Feld 113..127 BBNR-Krankenkasse */
            feldList.Add(new Feld.CFeld.Feld(113, 127, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRKK", this.SetBbnrKrankenkasse, this.BbnrKrankenkasse, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* **** Start Versionsspezifischer Bereich *** */
            // Für 08 und 07 ist das Aktenzeichen der Krankenkasse eine Mussangabe unter Bedingungen
            if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
            {
                /* Feld 128..147 Aktenzeichen Krankenkasse */
                feldList.Add(new Feld.CFeld.Feld(128, 147, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-KK", this.SetAktenzeichenKrankenkasse, this.AktenzeichenKrankenkasse, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // As with the originator's file number, the health insurer's file number at
                // 128..147 is a Kannangabe outside 07 and 08; only the requirement kind changes.
                feldList.Add(new Feld.CFeld.Feld(128, 147, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AZ-KK", this.SetAktenzeichenKrankenkasse, this.AktenzeichenKrankenkasse, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            /* **** Ende Versionsspezifischer Bereich *** */

            /* **** Start Versionsspezifischer Bereich *** */
            // Für 08 und 07 ist die BBNR der Abrechnungsstelle eine Mussangabe unter Bedingungen
            if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
            {
                /* Feld 148..162 BBNR-Abrechnungsstelle */
                feldList.Add(new Feld.CFeld.Feld(148, 162, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRAS", this.SetBbnrAbrechnungsStelle, this.BbnrAbrechnungsStelle, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // Before 07 the settlement office number at 148..162 is a Pflichtangabe, and from
                // 07 on it is MussangabeBedingungen; both branches read it through the same
                // setter.
                feldList.Add(new Feld.CFeld.Feld(148, 162, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRAS", this.SetBbnrAbrechnungsStelle, this.BbnrAbrechnungsStelle, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            /* **** Ende Versionsspezifischer Bereich *** */
            /* Feld 163..165 Personengruppe */
            feldList.Add(new Feld.CFeld.Feld(163, 165, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "PERSGR", this.SetPersonenGruppe, this.PersonenGruppe, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 166..167 Abgabegrund */
            feldList.Add(new Feld.CFeld.Feld(166, 167, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "GD", this.SetAbgabegrund, this.Abgabegrund, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 168..170 Staatsangehoerigkeit */
            feldList.Add(new Feld.CFeld.Feld(168, 170, 3, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "SASC", this.SetStaatsAngehoerigkeit, this.StaatsAngehoerigkeit, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 171 DBME-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(171, 171, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMME", this.SetHasDBME, this.HasDBME, Baustein.BausteinGemeinsam.BauSteinTyp.DBME));
            /* Feld 172 DBNA-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(172, 172, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, this.HasDBNA, Baustein.BausteinGemeinsam.BauSteinTyp.DBNA));
            /* Feld 173 DBGB-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(173, 173, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMGB", this.SetHasDBGB, this.HasDBGB, Baustein.BausteinGemeinsam.BauSteinTyp.DBGB));
            /* Feld 174 DBAN-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(174, 174, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMAN", this.SetHasDBAN, this.HasDBAN, Baustein.BausteinGemeinsam.BauSteinTyp.DBAN));
            /* **** Start Versionsspezifischer Bereich *** */
            if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
            {
                // versionsspezifischer Bereich
                feldList.Add(new Feld.CFeld.Feld(175, 175, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", this.SetReserve6, this.Reserve6, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // Feld 175 DBEU-Vorhanden - nicht in den Versionen 07 und 08
                feldList.Add(new Feld.CFeld.Feld(175, 175, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMEU", this.SetHasDBEU, this.HasDBEU, Baustein.BausteinGemeinsam.BauSteinTyp.DBEU));
            }
            /* **** Ende Versionsspezifischer Bereich *** */
            /* Feld 176 DBUV-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(176, 176, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMUV", this.SetHasDBUV, this.HasDBUV, Baustein.BausteinGemeinsam.BauSteinTyp.DBUV));
            /* Feld 177 DBKS-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(177, 177, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMKS", this.SetHasDBKS, this.HasDBKS, Baustein.BausteinGemeinsam.BauSteinTyp.DBKS));
            /* Feld 178 DBSV-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(178, 178, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMSV", this.SetHasDBSV, this.HasDBSV, Baustein.BausteinGemeinsam.BauSteinTyp.DBSV));
            /* Feld 179 DBVR-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(179, 179, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMVR", this.SetHasDBVR, this.HasDBVR, Baustein.BausteinGemeinsam.BauSteinTyp.DBVR));
            /* Feld 180..180 DBRG-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(180, 180, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMRG", this.SetHasDBRG, this.HasDBRG, Baustein.BausteinGemeinsam.BauSteinTyp.DBRG));
            /* Feld 181..181 Kennzeichen-Uebergang */
            feldList.Add(new Feld.CFeld.Feld(181, 181, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "KENNZUE", this.SetKennzUebergang, this.KennzUebergang, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* Feld 182..182 Übermittlungsweg */
            feldList.Add(new Feld.CFeld.Feld(182, 182, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "MMUEB", this.SetUebermittlungsWeg, this.UebermittlungsWeg, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* **** Start Versionsspezifischer Bereich *** */
            if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
            {
                /* Feld 183..183 Unipostgeprüft */
                feldList.Add(new Feld.CFeld.Feld(183, 183, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "KENNZUP", this.SetKennzUnipostGeprueft, this.KennzUnipostGeprueft, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                /* Feld 183..183 Unipostgeprüft */
                feldList.Add(new Feld.CFeld.Feld(183, 183, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "KENNZUP", this.SetKennzUnipostGeprueft, this.KennzUnipostGeprueft, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            /* **** Ende Versionsspezifischer Bereich *** */
            /* Feld 184..184 DBSO-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(184, 184, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMSO", this.SetHasDBSO, this.HasDBSO, Baustein.BausteinGemeinsam.BauSteinTyp.DBSO));
            /* Feld 185..185 KENNZEICHEN-STATUS */
            feldList.Add(new Feld.CFeld.Feld(185, 185, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "KENNZSTA", this.SetKennzStatus, this.KennzStatus, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            /* **** Start Versionsspezifischer Bereich *** */
            if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
            {
                // versionsspezifischer Bereich
                feldList.Add(new Feld.CFeld.Feld(186, 186, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", this.SetReserve7, this.Reserve7, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // Feld 186..186 DBUE-Vorhanden - nicht in den Versionen 07 und 08
                feldList.Add(new Feld.CFeld.Feld(186, 186, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMUE", this.SetHasDBUE, this.HasDBUE, Baustein.BausteinGemeinsam.BauSteinTyp.DBUE));
            }
            /* **** Ende Versionsspezifischer Bereich *** */
            /* Feld 187..188 Versions-Nummer-Kern-Pruefprogramm */
            if (versionsNr != null && versionsNr == "08")
            {
                // versionsspezifischer Bereich
                feldList.Add(new Feld.CFeld.Feld(187, 188, 2, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE9", this.SetReserve9, this.Reserve9, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // Every version except 08 reads positions 187..188 into VersionsNrKernPruefProgr.
                // In 08 the same two characters go to RESERVE9 instead, so
                // VersionsNrKernPruefProgr is neither read nor written for version 08.
                feldList.Add(new Feld.CFeld.Feld(187, 188, 2, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "VERNRKP", this.SetVersionsNrKernPruefProgr, this.VersionsNrKernPruefProgr, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            /* Feld 189..189 DBKV-Vorhanden */
            feldList.Add(new Feld.CFeld.Feld(189, 189, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMKV", this.SetHasDBKV, this.HasDBKV, Baustein.BausteinGemeinsam.BauSteinTyp.DBKV));
            /* Feld 190..190 Reserve1 */
            feldList.Add(new Feld.CFeld.Feld(190, 190, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", this.SetReserve1, this.Reserve1, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            /* **** Start Versionsspezifischer Bereich *** */
            if (versionsNr != null
                && (versionsNr == "08" || versionsNr == "07"
                    || versionsNr == "06" || versionsNr == "05" || versionsNr == "04"))
            {
                /* Feld 191..210 Datum-Verarbeitung */
                if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
                { 
                    // For 07 and 08, positions 191 to 212 hold the processing date, the ST flag at
                    // 211 and a one-character RESERVE2 at 212. Because the ST flag only exists
                    // here, DBST can only be parsed or laid out in these two versions.
                    feldList.Add(new Feld.CFeld.Feld(191, 210, 20, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATUM-VERARBEITUNG", this.SetDatumVerarbeitung, this.DatumVerarbeitung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                    /* Feld 211..211: DBST_Vorhanden */
                    feldList.Add(new Feld.CFeld.Feld(211, 211, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMST", this.SetHasDBST, this.HasDBST, Baustein.BausteinGemeinsam.BauSteinTyp.DBST));
                    /* Feld 212..212 Reserve2 */
                    feldList.Add(new Feld.CFeld.Feld(212, 212, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", this.SetReserve2, this.Reserve2, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                }
                else
                {
                    // For 04 to 06 the date is a Pflichtangabe, and RESERVE2 covers both 211 and
                    // 212. This keeps the span at 22 characters (20 plus 2), the same as 20 plus 1
                    // plus 1 in 07 and 08, so PROD-ID still starts at 213.
                    feldList.Add(new Feld.CFeld.Feld(191, 210, 20, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "DATUM-VERARBEITUNG", this.SetDatumVerarbeitung, this.DatumVerarbeitung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                    /* Feld 211..212 Reserve2 */
                    feldList.Add(new Feld.CFeld.Feld(211, 212, 2, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", this.SetReserve2, this.Reserve2, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                }

                /* Feld 213..219 Produkt-ID */
                feldList.Add(new Feld.CFeld.Feld(213, 219, 7, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", this.SetProduktId, this.ProduktId, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                /* Feld 220..227 Modifikations-ID */
                feldList.Add(new Feld.CFeld.Feld(220, 227, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", this.SetModifikationsId, this.ModifikationsId, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                /* Feld 228..259 Datensatz-ID */
                feldList.Add(new Feld.CFeld.Feld(228, 259, 32, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", this.SetDatensatzId, this.DatensatzId, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                /* Feld 260..274 Absendender Rentenversicherungsträger */
                feldList.Add(new Feld.CFeld.Feld(260, 274, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "ABSENDERNUMMER-RV", this.SetAbsenderRv, this.AbsenderRv, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

                /* **** Start Versionsspezifischer Bereich *** */
                if (versionsNr != null)
                {
                    // Each case fills exactly positions 275 to 359, which is 85 characters. For 08
                    // that is 32 plus 32 plus 15 plus 6; for 06 and 07, 32 plus 32 plus 21; for 04
                    // and 05, one reserve of 85. The switch has no default, but the enclosing
                    // condition only admits 04 to 08, and every one of those is covered.
                    switch (versionsNr)
                    {
                        // Versions 06 to 08 share the origin record ID and the slot at 307..338.
                        // They differ in the requirement kind and in whether positions 339 onward
                        // hold the main establishment number.
                        case "08":
                        case "07":
                        case "06":
                            {
                                /* Feld 275..306 Datensatz-ID-Ursprung */
                                if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
                                {
                                    // In 07 and 08 the origin record ID is MussangabeBedingungen;
                                    // in 06 it is a Pflichtangabe. The 32-character span 275..306
                                    // is the same for all three.
                                    feldList.Add(new Feld.CFeld.Feld(275, 306, 32, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "DSID-UR", this.SetDatensatzIdUrsprung, this.DatensatzIdUrsprung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                                }
                                else
                                {
                                    // Only version 06 reaches this branch inside the case, so the
                                    // origin record ID is mandatory there.
                                    feldList.Add(new Feld.CFeld.Feld(275, 306, 32, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "DSID-UR", this.SetDatensatzIdUrsprung, this.DatensatzIdUrsprung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                                }

                                /* Feld 307..338 Vorgangs-ID */
                                if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
                                {
                                    // In 07 and 08 the 32 characters at 307..338 are RESERVE8, so
                                    // VorgangsId is neither filled when parsing nor written by
                                    // ToString for those versions.
                                    feldList.Add(new Feld.CFeld.Feld(307, 338, 32, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE8", this.SetReserve8, this.Reserve8, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                                }
                                else
                                {
                                    // Version 06 is the only version whose layout includes the
                                    // process ID VO-ID; for every other version VorgangsId stays
                                    // untouched.
                                    feldList.Add(new Feld.CFeld.Feld(307, 338, 32, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "VO-ID", this.SetVorgangsId, this.VorgangsId, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                                }

                                /* **** Start Versionsspezifischer Bereich *** */
                                if (versionsNr != null && versionsNr == "08")
                                {
                                    // versionsspezifischer Bereich
                                    feldList.Add(new Feld.CFeld.Feld(339, 353, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "HABBNR", this.SetHauptBetriebsNummer, this.HauptBetriebsNummer, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                                    /* Feld 354..359 Reserve3 */
                                    feldList.Add(new Feld.CFeld.Feld(354, 359, 6, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", this.SetReserve3, this.Reserve3, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                                }
                                else
                                {
                                    /* Feld 339..359 Reserve3 */
                                    feldList.Add(new Feld.CFeld.Feld(339, 359, 21, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", this.SetReserve3, this.Reserve3, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                                }
                                /* **** Ende Versionsspezifischer Bereich *** */
                            }
                            // Without this break, C# would not compile the fall into the 05/04
                            // case; the break also ends the version's middle section here.
                            break;

                        // Versions 04 and 05 have nothing in the middle section, so one
                        // 85-character RESERVE3 keeps the DBBM flag at position 360.
                        case "05":
                        case "04":
                            {
                                /* Feld 275..359 Reserve3 */
                                feldList.Add(new Feld.CFeld.Feld(275, 359, 85, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", this.SetReserve3, this.Reserve3, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                            }
                            // After either case, the DBBM flag and the reserves up to 559 are
                            // appended by the block below, which applies to all of 04 to 08.
                            break;
                    }
                }
                /* **** Ende Versionsspezifischer Bereich *** */


                if (versionsNr != null
                && (versionsNr == "08" || versionsNr == "07"
                    || versionsNr == "06" || versionsNr == "05" || versionsNr == "04"))
                {

                    /* Feld 360..360: DBBM_Vorhanden */
                    feldList.Add(new Feld.CFeld.Feld(360, 360, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMBM", this.SetHasDBBM, this.HasDBBM, Baustein.BausteinGemeinsam.BauSteinTyp.DBBM));
                    // The BM flag at 360 is common to 04 to 08. After it, 07 and 08 split 361..459
                    // into the one-digit KENNZKV and a 98-character RESERVE4, while 04 to 06 use a
                    // single 99-character RESERVE4, so RESERVE5 starts at 460 in both cases.
                    if (versionsNr != null && (versionsNr == "08" || versionsNr == "07"))
                    {
                        // KENNZKV is declared numeric, but SetKennzKv reads it through
                        // GetFieldValueToString and stores it in a string property.
                        feldList.Add(new Feld.CFeld.Feld(361, 361, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KENNZKV", this.SetKennzKv, this.KennzKv, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                        /* Feld 362..459: Reserve4 */
                        feldList.Add(new Feld.CFeld.Feld(362, 459, 98, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", this.SetReserve4, this.Reserve4, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                    }
                    else
                    {
                        /* Feld 361..459: Reserve4 */
                        feldList.Add(new Feld.CFeld.Feld(361, 459, 99, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", this.SetReserve4, this.Reserve4, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                    }
                    /* Feld 460..559: Reserve5 */
                    feldList.Add(new Feld.CFeld.Feld(460, 559, 100, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", this.SetReserve5, this.Reserve5, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                }
            }
            /* **** Ende Versionsspezifischer Bereich *** */
            if (versionsNr != null && (versionsNr == "03"))
            {
                /* Feld 191..210 Datum-Verarbeitung */
                feldList.Add(new Feld.CFeld.Feld(191, 210, 20, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "DATUM-VERARBEITUNG", this.SetDatumVerarbeitung, this.DatumVerarbeitung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                /* Feld 211..212 NEB-Versionsnummer */
                feldList.Add(new Feld.CFeld.Feld(211, 212, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "NEVERNR", this.SetNebenversionsNr, this.NebenversionsNr, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                /* Feld 213..219 Produkt-ID */
                feldList.Add(new Feld.CFeld.Feld(213, 219, 7, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", this.SetProduktId, this.ProduktId, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                /* Feld 220..227 Modifikations-ID */
                feldList.Add(new Feld.CFeld.Feld(220, 227, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", this.SetModifikationsId, this.ModifikationsId, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                /* Feld 228..259 Datensatz-ID */
                feldList.Add(new Feld.CFeld.Feld(228, 259, 32, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", this.SetDatensatzId, this.DatensatzId, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                /* Feld 260..359 Reserve2 */
                feldList.Add(new Feld.CFeld.Feld(260, 359, 100, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", this.SetReserve2, this.Reserve2, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

                /* Feld 360..360: DBBF_Vorhanden */
                feldList.Add(new Feld.CFeld.Feld(360, 360, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMBF", this.SetHasDBBF, this.HasDBBF, Baustein.BausteinGemeinsam.BauSteinTyp.DBBF));
                /* Feld 361..459: Reserve3 */
                feldList.Add(new Feld.CFeld.Feld(361, 459, 99, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", this.SetReserve3, this.Reserve3, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
                /* Feld 460..559: Reserve4 */
                feldList.Add(new Feld.CFeld.Feld(460, 559, 100, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", this.SetReserve4, this.Reserve4, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }

            /* **** Ende Versionsspezifischer Bereich *** */
            return feldList;
        }

        /// <summary>
        /// Initialisiert den Datensatz
        /// </summary>
        private void InitDatensatz()
        {
            // Both constructors call this, and so does ToString, so that GetSatzTyp(this.SatzTyp)
            // always gives this record's identifier. Nothing else is reset here, so properties and
            // blocks keep their values.
            this.SatzTyp = Datensatz.CDatensatz.DatenSatzTyp.DSME;
            // "08" matches the newest version that SetFelder lays out: its two-character
            // comparisons cover "03" to "08".
            this.MaxVersionNr = "08";
        }

        /// <summary>
        /// Setzt intern die einzelnen DB-Elemente am Datensatz
        /// </summary>
        /// <param name="dbfeZeile">Der DB-Inhalt als 80-Zeichen Zeile</param>
        private void SetDBFE(string dbfeZeile)
        {
            // Replaces any earlier DBFE with a new one built from the given text; the constructor
            // passes whatever remains of the line after the fixed part and all present blocks.
            this.DBFE = new Solratia.svnet.Baustein.DBFE(dbfeZeile);
        }

        #endregion #Konstruktoren#


        #region #Felder#

        /// <summary>
        /// Feld 62: Fehlerkennzeichen
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetFehlerKennzeichen(string name, int index)
        {
            // The value is read as an integer through CFeldHelper from a one-character numeric
            // field. A successful read can therefore only give a single digit.
            this.FehlerKennzeichen = this.CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Feld 63: Fehleranzahl
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetFehlerAnzahl(string name, int index)
        {
            // Like the error flag, the error count is a single numeric character that is read
            // through GetFieldValueToInt.
            this.FehlerAnzahl = this.CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Feld 64: Versicherungsnummer
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVersicherungsnummer(string name, int index)
        {
            // This setter is used in every version; only the requirement kind registered in
            // SetFelder changes between 07/08 and the older versions.
            this.Versicherungsnummer = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 76: Versicherungstraeger
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVersicherungstraeger(string name, int index)
        {
            this.Versicherungstraeger = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 78: BBNR des Verursachers
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBbnrVerursacher(string name, int index)
        {
            this.BbnrVerursacher = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 93: Aktenzeichen Verursacher
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAktenzeichenVerursacher(string name, int index)
        {
            // The value is read in every version; whether it is required depends on the version
            // (MussangabeBedingungen in 07 and 08, Kannangabe otherwise).
            this.AktenzeichenVerursacher = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 113: BBNR der Krankenkasse
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBbnrKrankenkasse(string name, int index)
        {
            this.BbnrKrankenkasse = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 128: Aktenzeichen Krankenkasse
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            this.AktenzeichenKrankenkasse = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 148: BBNR der Abrechnungsstelle
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            // The same setter serves both requirement kinds; in every version the value comes from
            // the 15 characters at 148..162.
            this.BbnrAbrechnungsStelle = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 163: Personengruppe
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetPersonenGruppe(string name, int index)
        {
            // The field is declared numeric in SetFelder but is read as a string through
            // GetFieldValueToString rather than converted to a number.
            this.PersonenGruppe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 166: Abgabegrund
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAbgabegrund(string name, int index)
        {
            this.Abgabegrund = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 168: Staatsangehoerigkeit
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetStaatsAngehoerigkeit(string name, int index)
        {
            this.StaatsAngehoerigkeit = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 171: Vorhandensein vom DB-Kürzel ME
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBME(string name, int index)
        {
            // The flag is read as a bool first. When it is set, DBME is built starting at
            // MinSatzLaenge, since ME is always the first block, and the flag is then replaced by
            // KennungKorrekt. A block whose identifier does not match then counts as absent for
            // every later offset, although DBME itself stays assigned.
            this.HasDBME = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBME)
            {
                this.DBME = new DBME(this.Zeile, this.MinSatzLaenge, this.VersionsNr);
                this.HasDBME = this.DBME.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 172: Vorhandensein vom DB-Kürzel NA
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBNA(string name, int index)
        {
            // NA starts after ME. Its start is the end of the fixed part plus DBME.Laenge if ME
            // was accepted; for example, with version 08 and a DBME of length 100 it is 659, and
            // without ME it is 559.
            this.HasDBNA = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBNA)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos+=this.DBME.Laenge;

                this.DBNA = new DBNA(this.Zeile, defStartpos);
                this.HasDBNA = this.DBNA.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 173: Vorhandensein vom DB-Kürzel GB
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBGB(string name, int index)
        {
            this.HasDBGB = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBGB)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos+=this.DBME.Laenge;
                if (this.HasDBNA) defStartpos+=this.DBNA.Laenge;

                // GB is the first block after ME that is given the version; the two trailing
                // arguments are passed as null when parsing, whereas ToString passes empty strings
                // for the matching arguments.
                this.DBGB = new DBGB(this.Zeile, defStartpos, this.VersionsNr, null, null);
                this.HasDBGB = this.DBGB.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 174: Vorhandensein vom DB-Kürzel AN
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBAN(string name, int index)
        {
            // AN follows ME, NA and GB, and its offset adds the lengths of whichever of those
            // three passed their identifier check.
            this.HasDBAN = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBAN)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos+=this.DBME.Laenge;
                if (this.HasDBNA) defStartpos+=this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos+=this.DBGB.Laenge;

                this.DBAN = new DBAN(this.Zeile, defStartpos);
                this.HasDBAN = this.DBAN.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 175: Vorhandensein vom DB-Kürzel EU
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBEU(string name, int index)
        {
            // The EU flag exists only outside versions 07 and 08, where position 175 is RESERVE6
            // instead. For 07 and 08 this setter never runs and HasDBEU stays false, so EU adds
            // nothing to any later offset.
            this.HasDBEU = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBEU)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos+=this.DBME.Laenge;
                if (this.HasDBNA) defStartpos+=this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos+=this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos+=this.DBAN.Laenge;

                this.DBEU = new DBEU(this.Zeile, defStartpos);
                this.HasDBEU = this.DBEU.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 176: Vorhandensein vom DB-Kürzel UV
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBUV(string name, int index)
        {
            // UV is handed the version and starts after ME, NA, GB, AN and EU. Its size has two
            // parts, Laenge and LaengeUv, and every later offset adds both.
            this.HasDBUV = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBUV)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos+=this.DBME.Laenge;
                if (this.HasDBNA) defStartpos+=this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos+=this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos+=this.DBAN.Laenge;
                if (this.HasDBEU) defStartpos+=this.DBEU.Laenge;

                this.DBUV = new DBUV(this.Zeile, defStartpos, this.VersionsNr);
                this.HasDBUV = this.DBUV.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 177: Vorhandensein vom DB-Kürzel KS
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBKS(string name, int index)
        {
            this.HasDBKS = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBKS)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos += this.DBME.Laenge;
                if (this.HasDBNA) defStartpos += this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos += this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos += this.DBAN.Laenge;
                if (this.HasDBEU) defStartpos += this.DBEU.Laenge;
                // UV is the first block counted with two lengths. For example, Laenge 50 and
                // LaengeUv 20 move KS 70 characters further than the UV header alone would.
                if (this.HasDBUV) defStartpos += (this.DBUV.Laenge + this.DBUV.LaengeUv);

                this.DBKS = new DBKS(this.Zeile, defStartpos);
                this.HasDBKS = this.DBKS.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 178: Vorhandensein vom DB-Kürzel SV
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBSV(string name, int index)
        {
            // SV starts after every block from ME to KS. KS adds its single Laenge, while UV adds
            // Laenge plus LaengeUv.
            this.HasDBSV = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBSV)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos+=this.DBME.Laenge;
                if (this.HasDBNA) defStartpos+=this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos+=this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos+=this.DBAN.Laenge;
                if (this.HasDBEU) defStartpos+=this.DBEU.Laenge;
                if (this.HasDBUV) defStartpos+=(this.DBUV.Laenge + this.DBUV.LaengeUv);
                if (this.HasDBKS) defStartpos+=this.DBKS.Laenge;

                this.DBSV = new DBSV(this.Zeile, defStartpos);
                this.HasDBSV = this.DBSV.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 179: Vorhandensein vom DB-Kürzel VR
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBVR(string name, int index)
        {
            // VR starts after ME to SV; the offset is summed in the same fixed block order that
            // ToString uses when it writes the blocks.
            this.HasDBVR = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBVR)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos+=this.DBME.Laenge;
                if (this.HasDBNA) defStartpos+=this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos+=this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos+=this.DBAN.Laenge;
                if (this.HasDBEU) defStartpos+=this.DBEU.Laenge;
                if (this.HasDBUV) defStartpos+=(this.DBUV.Laenge + this.DBUV.LaengeUv);
                if (this.HasDBKS) defStartpos+=this.DBKS.Laenge;
                if (this.HasDBSV) defStartpos+=this.DBSV.Laenge;

                this.DBVR = new DBVR(this.Zeile, defStartpos);
                this.HasDBVR = this.DBVR.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 180: Vorhandensein vom DB-Kürzel RG
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBRG(string name, int index)
        {
            // RG starts after ME to VR. Later blocks add RG's own Laenge plus LaengeRg for its
            // second part.
            this.HasDBRG = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBRG)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos+=this.DBME.Laenge;
                if (this.HasDBNA) defStartpos+=this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos+=this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos+=this.DBAN.Laenge;
                if (this.HasDBEU) defStartpos+=this.DBEU.Laenge;
                if (this.HasDBUV) defStartpos+=(this.DBUV.Laenge + this.DBUV.LaengeUv);
                if (this.HasDBKS) defStartpos+=this.DBKS.Laenge;
                if (this.HasDBSV) defStartpos+=this.DBSV.Laenge;
                if (this.HasDBVR) defStartpos+=this.DBVR.Laenge;
                this.DBRG = new DBRG(this.Zeile, defStartpos);
                this.HasDBRG = this.DBRG.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 181: Kennzeichen Übergang
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetKennzUebergang(string name, int index)
        {
            this.KennzUebergang = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 182: Übermittlungsweg
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetUebermittlungsWeg(string name, int index)
        {
            this.UebermittlungsWeg = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 183: unipost geprueft
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetKennzUnipostGeprueft(string name, int index)
        {
            this.KennzUnipostGeprueft = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 184: Vorhandensein vom DB-Kürzel SO
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBSO(string name, int index)
        {
            // The SO flag sits at 184, after three non-block fields, but it is still handled after
            // RG, so its offset adds every block from ME to RG, with RG counted as Laenge plus
            // LaengeRg.
            this.HasDBSO = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBSO)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos += this.DBME.Laenge;
                if (this.HasDBNA) defStartpos += this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos += this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos += this.DBAN.Laenge;
                if (this.HasDBEU) defStartpos += this.DBEU.Laenge;
                if (this.HasDBUV) defStartpos += (this.DBUV.Laenge + this.DBUV.LaengeUv);
                if (this.HasDBKS) defStartpos += this.DBKS.Laenge;
                if (this.HasDBSV) defStartpos += this.DBSV.Laenge;
                if (this.HasDBVR) defStartpos += this.DBVR.Laenge;
                if (this.HasDBRG) defStartpos += (this.DBRG.Laenge + this.DBRG.LaengeRg);

                this.DBSO = new DBSO(this.Zeile, defStartpos);
                this.HasDBSO = this.DBSO.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 185: Kennzeichen Status
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetKennzStatus(string name, int index)
        {
            this.KennzStatus = this.CFeldHelper.GetFieldValueToString(name, index);
        }


        /// <summary>
        /// Feld 186: Vorhandensein vom DB-Kürzel UE
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBUE(string name, int index)
        {
            // Only the flag is read for UE. No block object is built, and the later setters add 0
            // for it, so UE never moves any offset; in 07 and 08 position 186 is RESERVE7 and this
            // setter does not run.
            this.HasDBUE = this.CFeldHelper.GetFieldValueToBool(name, index);
        }

        /// <summary>
        /// Feld 187: Versionsnummer des Kernprüfprogramms
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVersionsNrKernPruefProgr(string name, int index)
        {
            this.VersionsNrKernPruefProgr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 189: Vorhandensein vom DB-Kürzel KV
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBKV(string name, int index)
        {
            // KV is flagged at 189 and starts after every earlier block up to SO. The line for UE
            // below adds nothing, so the offset is the same whether UE is flagged or not.
            this.HasDBKV = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBKV)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos += this.DBME.Laenge;
                if (this.HasDBNA) defStartpos += this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos += this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos += this.DBAN.Laenge;
                if (this.HasDBEU) defStartpos += this.DBEU.Laenge;
                if (this.HasDBUV) defStartpos += (this.DBUV.Laenge + this.DBUV.LaengeUv);
                if (this.HasDBKS) defStartpos += this.DBKS.Laenge;
                if (this.HasDBSV) defStartpos += this.DBSV.Laenge;
                if (this.HasDBVR) defStartpos += this.DBVR.Laenge;
                if (this.HasDBRG) defStartpos += (this.DBRG.Laenge + this.DBRG.LaengeRg);
                if (this.HasDBSO) defStartpos += this.DBSO.Laenge;
                if (this.HasDBUE) defStartpos += 0;

                this.DBKV = new DBKV(this.Zeile, defStartpos);
                this.HasDBKV = this.DBKV.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 211: Vorhandensein vom DB-Kürzel ST
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBST(string name, int index)
        {
            // ST is flagged at 211, only in 07 and 08. This setter runs after the KV flag at 189,
            // so DBKV.Laenge is already known and is included in the offset.
            this.HasDBST = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBST)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos += this.DBME.Laenge;
                if (this.HasDBNA) defStartpos += this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos += this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos += this.DBAN.Laenge;
                if (this.HasDBEU) defStartpos += this.DBEU.Laenge;
                if (this.HasDBUV) defStartpos += (this.DBUV.Laenge + this.DBUV.LaengeUv);
                if (this.HasDBKS) defStartpos += this.DBKS.Laenge;
                if (this.HasDBSV) defStartpos += this.DBSV.Laenge;
                if (this.HasDBVR) defStartpos += this.DBVR.Laenge;
                if (this.HasDBRG) defStartpos += (this.DBRG.Laenge + this.DBRG.LaengeRg);
                if (this.HasDBSO) defStartpos += this.DBSO.Laenge;
                if (this.HasDBUE) defStartpos += 0;
                if (this.HasDBKV) defStartpos += this.DBKV.Laenge;

                this.DBST = new DBST(this.Zeile, defStartpos);
                this.HasDBST = this.DBST.KennungKorrekt;
            }
        }

        /// <summary>
        /// Feld 360: Vorhandensein vom DB-Kürzel BF
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBBF(string name, int index)
        {
            // BF is flagged at 360 only in version 03, which has no ST or BM flag, so the sum
            // stops at KV. Later code counts BF as Laenge plus LaengeBf.
            this.HasDBBF = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBBF)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos += this.DBME.Laenge;
                if (this.HasDBNA) defStartpos += this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos += this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos += this.DBAN.Laenge;
                if (this.HasDBEU) defStartpos += this.DBEU.Laenge;
                if (this.HasDBUV) defStartpos += (this.DBUV.Laenge + this.DBUV.LaengeUv);
                if (this.HasDBKS) defStartpos += this.DBKS.Laenge;
                if (this.HasDBSV) defStartpos += this.DBSV.Laenge;
                if (this.HasDBVR) defStartpos += this.DBVR.Laenge;
                if (this.HasDBRG) defStartpos += (this.DBRG.Laenge + this.DBRG.LaengeRg);
                if (this.HasDBSO) defStartpos += this.DBSO.Laenge;
                if (this.HasDBUE) defStartpos += 0;
                if (this.HasDBKV) defStartpos += this.DBKV.Laenge;
                this.DBBF = new DBBF(this.Zeile, defStartpos);
                this.HasDBBF = this.DBBF.KennungKorrekt;
            }

        }

        /// <summary>
        /// Feld 360: Vorhandensein vom DB-Kürzel BM
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHasDBBM(string name, int index)
        {
            // BM is flagged at 360 in versions 04 to 08 and comes last, so its offset includes ST
            // when 07 or 08 set it. Like ME, UV and GB, BM is handed the version.
            this.HasDBBM = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBBM)
            {
                int defStartpos = this.MinSatzLaenge;
                if (this.HasDBME) defStartpos += this.DBME.Laenge;
                if (this.HasDBNA) defStartpos += this.DBNA.Laenge;
                if (this.HasDBGB) defStartpos += this.DBGB.Laenge;
                if (this.HasDBAN) defStartpos += this.DBAN.Laenge;
                if (this.HasDBEU) defStartpos += this.DBEU.Laenge;
                if (this.HasDBUV) defStartpos += (this.DBUV.Laenge + this.DBUV.LaengeUv);
                if (this.HasDBKS) defStartpos += this.DBKS.Laenge;
                if (this.HasDBSV) defStartpos += this.DBSV.Laenge;
                if (this.HasDBVR) defStartpos += this.DBVR.Laenge;
                if (this.HasDBRG) defStartpos += (this.DBRG.Laenge + this.DBRG.LaengeRg);
                if (this.HasDBSO) defStartpos += this.DBSO.Laenge;
                if (this.HasDBUE) defStartpos += 0;
                if (this.HasDBKV) defStartpos += this.DBKV.Laenge;
                if (this.HasDBST) defStartpos += this.DBST.Laenge;

                this.DBBM = new DBBM(this.Zeile, defStartpos,this.VersionsNr);
                this.HasDBBM = this.DBBM.KennungKorrekt;
            }

        }

        #region #Listenende#

        /// <summary>
        /// Feld 190: Reserve1
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve1(string name, int index)
        {
            // RESERVE1 at 190 is the last field of the short layout used for versions outside 03
            // to 08, and it is read in every version.
            this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 191: Datum der Verarbeitung
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetDatumVerarbeitung(string name, int index)
        {
            // The processing date at 191..210 is declared numeric but stored as text. It is read
            // for 03 to 08, as Mussangabe in 03, Pflichtangabe in 04 to 06 and
            // MussangabeBedingungen in 07 and 08.
            this.DatumVerarbeitung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 211: Nebenversionsnummer
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetNebenversionsNr(string name, int index)
        {
            // The minor version number exists only in version 03, at 211..212, where later
            // versions have RESERVE2 or the ST flag.
            this.NebenversionsNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 213: Produkt-ID
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetProduktId(string name, int index)
        {
            // The product ID at 213..219 is read for every version from 03 to 08, always as
            // MussangabeBedingungen.
            this.ProduktId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 220: Modifikations-ID
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetModifikationsId(string name, int index)
        {
            this.ModifikationsId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 228: Datensatz-ID
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetDatensatzId(string name, int index)
        {
            // The record ID at 228..259 is a Kannangabe in every version from 03 to 08.
            this.DatensatzId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 275: Datensatz-ID-Ursprung
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetDatensatzIdUrsprung(string name, int index)
        {
            // The origin record ID at 275..306 is only part of the layout for 06 to 08; for 03 to
            // 05 those positions are reserves.
            this.DatensatzIdUrsprung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 307: Vorgangs-ID
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVorgangsId(string name, int index)
        {
            // Only version 06 registers this setter, for positions 307..338.
            this.VorgangsId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 339: Hauptbetriebsnummer
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHauptBetriebsNummer(string name, int index)
        {
            // The main establishment number at 339..353 exists only in version 08; 06 and 07 use
            // RESERVE3 over the whole of 339..359.
            this.HauptBetriebsNummer = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 361: Kennzeichen Kv
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetKennzKv(string name, int index)
        {
            // KENNZKV at 361 is read only for 07 and 08; the other versions put those positions
            // into RESERVE4.
            this.KennzKv = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion #Listenende#



        /// <summary>
        /// Feld Absendender Rentenversicherungsträger: AbsenderRv
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAbsenderRv(string name, int index)
        {
            // The sending pension insurer at 260..274 is part of the layout for versions 04 to 08
            // and is a Pflichtangabe; version 03 has RESERVE2 there.
            this.AbsenderRv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 211/212/260: Reserve
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve2(string name, int index)
        {
            // RESERVE2 covers different spans by version: 212 alone in 07 and 08, 211..212 in 04
            // to 06, and 260..359 in 03. The single property holds whichever span the current
            // layout assigns.
            this.Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 275/339/354/361: Reserve
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve3(string name, int index)
        {
            // RESERVE3 spans 354..359 in 08, 339..359 in 06 and 07, 275..359 in 04 and 05, and
            // 361..459 in 03.
            this.Reserve3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 361/362/460: Reserve
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve4(string name, int index)
        {
            // RESERVE4 spans 362..459 in 07 and 08, 361..459 in 04 to 06, and 460..559 in 03,
            // where it is the last field of the layout.
            this.Reserve4 = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Feld 460: Reserve
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve5(string name, int index)
        {
            // RESERVE5 at 460..559 exists only for 04 to 08 and ends their layout, which matches
            // MinSatzLaenge 559.
            this.Reserve5 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 175: Reserve
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve6(string name, int index)
        {
            // In 07 and 08 position 175 is RESERVE6, which takes the place of the EU flag.
            this.Reserve6 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 186: Reserve
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve7(string name, int index)
        {
            // In 07 and 08 position 186 is RESERVE7, which takes the place of the UE flag.
            this.Reserve7 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 307: Reserve
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve8(string name, int index)
        {
            // RESERVE8 fills 307..338 in 07 and 08, the span that holds VO-ID in 06.
            this.Reserve8 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld 187: Reserve
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve9(string name, int index)
        {
            // RESERVE9 fills 187..188 only in version 08, where the other versions read
            // VersionsNrKernPruefProgr.
            this.Reserve9 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// FeldFEKZ #62
        /// Fehlerkennzeichen
        /// </summary>
        public int FehlerKennzeichen { get; set; }

        /// <summary>
        /// FeldFEAN #63
        /// Fehleranzahl
        /// </summary>
        public int FehlerAnzahl { get; set; }

        /// <summary>
        /// FeldVSNR #64
        /// Versicherungsnummer
        /// </summary>
        public string Versicherungsnummer { get; set; }

        /// <summary>
        /// FeldVSTR #76
        /// Versicherungstraeger
        /// </summary>
        public string Versicherungstraeger { get; set; }

        /// <summary>
        /// FeldBBNRVU #78
        /// BBNR des Verursachers
        /// </summary>
        public string BbnrVerursacher { get; set; }

        /// <summary>
        /// FeldAZ-VU #93
        /// Aktenzeichen Verursacher
        /// </summary>
        public string AktenzeichenVerursacher { get; set; }

        /// <summary>
        /// FeldBBNRKK #113
        /// BBNR der Krankenkasse
        /// </summary>
        public string BbnrKrankenkasse { get; set; }

        /// <summary>
        /// FeldAZ-KK #128
        /// Aktenzeichen Krankenkasse
        /// </summary>
        public string AktenzeichenKrankenkasse { get; set; }

        /// <summary>
        /// FeldBBNRAS #148
        /// BBNR der Abrechnungsstelle
        /// </summary>
        public string BbnrAbrechnungsStelle { get; set; }

        /// <summary>
        /// FeldPERSGR #163
        /// Personengruppe
        /// </summary>
        public string PersonenGruppe { get; set; }

        /// <summary>
        /// FeldGD #166
        /// Abgabegrund
        /// </summary>
        public string Abgabegrund { get; set; }

        /// <summary>
        /// FeldSASC #168
        /// Staatsangehoerigkeit
        /// </summary>
        public string StaatsAngehoerigkeit { get; set; }

        /// <summary>
        /// FeldMMME #171
        /// Vorhandensein vom DB-Kürzel ME
        /// </summary>
        public bool HasDBME { get; set; }

        /// <summary>
        /// FeldMMNA #172
        /// Vorhandensein vom DB-Kürzel NA
        /// </summary>
        public bool HasDBNA { get; set; }

        /// <summary>
        /// FeldMMGB #173
        /// Vorhandensein vom DB-Kürzel GB
        /// </summary>
        public bool HasDBGB { get; set; }

        /// <summary>
        /// FeldMMAN #174
        /// Vorhandensein vom DB-Kürzel AN
        /// </summary>
        public bool HasDBAN { get; set; }

        /// <summary>
        /// FeldMMEU #175
        /// Vorhandensein vom DB-Kürzel EU
        /// </summary>
        public bool HasDBEU { get; set; }

        /// <summary>
        /// FeldMMUV #176
        /// Vorhandensein vom DB-Kürzel UV
        /// </summary>
        public bool HasDBUV { get; set; }

        /// <summary>
        /// FeldMMKS #177
        /// Vorhandensein vom DB-Kürzel KS
        /// </summary>
        public bool HasDBKS { get; set; }

        /// <summary>
        /// FeldMMSV #178
        /// Vorhandensein vom DB-Kürzel SV
        /// </summary>
        public bool HasDBSV { get; set; }

        /// <summary>
        /// FeldMMVR #179
        /// Vorhandensein vom DB-Kürzel VR
        /// </summary>
        public bool HasDBVR { get; set; }

        /// <summary>
        /// FeldMMRG #180
        /// Vorhandensein vom DB-Kürzel RG
        /// </summary>
        public bool HasDBRG { get; set; }
        
        /// <summary>
        /// FeldKENNZUE #181
        /// Kennzeichen Übergang
        /// </summary>
        public string KennzUebergang { get; set; }

        /// <summary>
        /// FeldMMUEB #182
        /// Übermittlungsweg
        /// </summary>
        public string UebermittlungsWeg { get; set; }

        /// <summary>
        /// FeldKENNZUP #183
        /// unipost geprueft
        /// </summary>
        public string KennzUnipostGeprueft { get; set; }

        /// <summary>
        /// FeldMMSO #184
        /// Vorhandensein vom DB-Kürzel SO
        /// </summary>
        public bool HasDBSO { get; set; }

        /// <summary>
        /// FeldKENNZSTA #185
        /// Kennzeichen-Status
        /// </summary>
        public string KennzStatus { get; set; }

        /// <summary>
        /// FeldMMUE #186
        /// Vorhandensein vom DB-Kürzel UE
        /// </summary>
        public bool HasDBUE { get; set; }

        /// <summary>
        /// Feld 187-188: VersionsNrKernPruefProgr
        /// </summary>
        public string VersionsNrKernPruefProgr { get; set; }

        /// <summary>
        /// FeldMMKV #189
        /// Vorhandensein vom DB-Kürzel KV
        /// </summary>
        public bool HasDBKV { get; set; }

        /// <summary>
        /// FeldMMST #211
        /// Vorhandensein vom DB-Kürzel ST
        /// </summary>
        public bool HasDBST { get; set; }

        /// <summary>
        /// FeldMMBF #360
        /// Vorhandensein vom DB-Kürzel BF
        /// </summary>
        public bool HasDBBF { get; set; }

        /// <summary>
        /// FeldMMBM #360
        /// Vorhandensein vom DB-Kürzel BM
        /// </summary>
        public bool HasDBBM { get; set; }

        /// <summary>
        /// FeldDATUM-VERARBEITUNG #191
        /// Datum der Verarbeitung
        /// </summary>
        public string DatumVerarbeitung { get; set; }

        /// <summary>
        /// FeldNEVERNR #211
        /// Nebenversionsnummer
        /// </summary>
        public string NebenversionsNr { get; set; }

        /// <summary>
        /// FeldPROD-ID #213
        /// Produkt-ID
        /// </summary>
        public string ProduktId { get; set; }

        /// <summary>
        /// FeldMOD-ID #220
        /// Modifikations-ID
        /// </summary>
        public string ModifikationsId { get; set; }

        /// <summary>
        /// FeldDATENSATZ-ID #228
        /// Datensatz-ID
        /// </summary>
        public string DatensatzId { get; set; }

        /// <summary>
        /// FeldDSID-UR #275
        /// Datensatz-ID-Ursprung
        /// </summary>
        public string DatensatzIdUrsprung { get; set; }

        /// <summary>
        /// FeldVO-ID #307
        /// Vorgangs-ID
        /// </summary>
        public string VorgangsId { get; set; }

        /// <summary>
        /// FeldHABBNR #339
        /// Hauptbetriebsnummer
        /// </summary>
        public string HauptBetriebsNummer { get; set; }

        /// <summary>
        /// FeldKENNZKV #361
        /// Kennzeichen Kv
        /// </summary>
        public string KennzKv { get; set; }

        /// <summary>
        /// FeldABSENDERNUMMER-RV #260
        /// Absendender Rentenversicherungsträger
        /// </summary>
        public string AbsenderRv { get; set; }

        /// <summary>
        /// FeldRESERVE1 #190
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// FeldRESERVE2
        /// </summary>
        public string Reserve2 { get; set; }

        /// <summary>
        /// FeldRESERVE3
        /// </summary>
        public string Reserve3 { get; set; }

        /// <summary>
        /// FeldRESERVE4
        /// </summary>
        public string Reserve4 { get; set; }

        /// <summary>
        /// FeldRESERVE5 #460
        /// </summary>
        public string Reserve5 { get; set; }

        /// <summary>
        /// FeldRESERVE6 #175
        /// </summary>
        public string Reserve6 { get; set; }

        /// <summary>
        /// FeldRESERVE7 #186
        /// </summary>
        public string Reserve7 { get; set; }

        /// <summary>
        /// FeldRESERVE8 #307
        /// </summary>
        public string Reserve8 { get; set; }

        /// <summary>
        /// FeldRESERVE9 #187
        /// </summary>
        public string Reserve9 { get; set; }


        #endregion #Felder#

        #region #Methoden#

        /// <summary>
        /// Gibt den Datensatz in der angegebenen Version als Zeichenkette zurück.
        /// 
        /// Unterstützte Varianten sind: 03, 04, 05, 06, 07, 08
        /// </summary>
        /// <param name="versionsNr">Die Versionsnummer des Datensatzes</param>
        public string ToString(string versionsNr)
        {
            // The output follows versionsNr rather than the version a parsed line had, so a record
            // read as one version can be written in another. InitDatensatz runs first so that
            // Kennung below gets this record's identifier.
            this.InitDatensatz();

            this.Kennung = this.GetSatzTyp(this.SatzTyp);
            // VersionsNr must be set before SetFelder, because the VERNR field captures the
            // current property value when its Feld is created.
            this.VersionsNr = versionsNr;

            // Each flag is derived from whether its block field is set, not from the parsed flag,
            // so assigning or clearing a block field decides what is written. This must happen
            // before SetFelder, because the bool values are copied into the Feld objects when they
            // are created.
            this.HasDBME = (this.DBME != null);
            this.HasDBNA = (this.DBNA != null);
            this.HasDBGB = (this.DBGB != null);
            this.HasDBAN = (this.DBAN != null);
            this.HasDBEU = (this.DBEU != null);
            this.HasDBUV = (this.DBUV != null);
            this.HasDBKS = (this.DBKS != null);
            this.HasDBSV = (this.DBSV != null);
            this.HasDBVR = (this.DBVR != null);
            this.HasDBRG = (this.DBRG != null);
            this.HasDBSO = (this.DBSO != null);
            this.HasDBKV = (this.DBKV != null);
            this.HasDBST = (this.DBST != null);
            this.HasDBBM = (this.DBBM != null);
            this.HasDBBF = (this.DBBF != null);
            // Rebuilding the list also sets MinSatzLaenge for the requested version as a side
            // effect, and it takes the current property values as the field values to write.
            Feld.CFeld feldList = this.SetFelder(versionsNr);

            // Fields are appended first, then the blocks, then DBFE, so the fixed part always
            // precedes the blocks as the parsing constructor expects.
            StringBuilder result = new StringBuilder(string.Empty);

            // The list is contiguous and in ascending position order, so appending each field's
            // text in list order places every field at its layout position; GetFieldValue produces
            // that text from the field's name and value.
            foreach (Feld.CFeld.Feld field in feldList.Felder)
            {
                result.Append(feldList.GetFieldValue(field.Name, field.FieldValue));
            }

            // Blocks are appended in the same order whose lengths the parsing constructor and the
            // flag setters sum: ME, NA, GB, AN, EU, UV, KS, SV, VR, RG, SO, KV, ST, BM, BF.
            // Changing this order would break that match.
            if (this.DBME != null)
            {
                // As when parsing, ME, GB, UV and BM are the blocks that receive the version when
                // written; the others are written without it.
                result.Append(this.DBME.ToString(versionsNr));
            }
            if (this.DBNA != null)
            {
                result.Append(this.DBNA.ToString());
            }
            if (this.DBGB != null)
            {
                // GB is written with the version and two empty strings in the positions where the
                // parsing constructor passed null.
                result.Append(this.DBGB.ToString(versionsNr,String.Empty,String.Empty));
            }
            if (this.DBAN != null)
            {
                result.Append(this.DBAN.ToString());
            }
            if (this.DBEU != null)
            {
                result.Append(this.DBEU.ToString());
            }
            if (this.DBUV != null)
            {
                result.Append(this.DBUV.ToString(versionsNr));
            }
            if (this.DBKS != null)
            {
                result.Append(this.DBKS.ToString());
            }
            if (this.DBSV != null)
            {
                result.Append(this.DBSV.ToString());
            }
            if (this.DBVR != null)
            {
                result.Append(this.DBVR.ToString());
            }
            if (this.DBRG != null)
            {
                result.Append(this.DBRG.ToString());
            }
            if (this.DBSO != null)
            {
                result.Append(this.DBSO.ToString());
            }
            if (this.DBKV != null)
            {
                result.Append(this.DBKV.ToString());
            }
            if (this.DBST != null)
            {
                result.Append(this.DBST.ToString());
            }
            if (this.DBBM != null)
            {
                result.Append(this.DBBM.ToString(versionsNr));
            }
            if (this.DBBF != null)
            {
                result.Append(this.DBBF.ToString());
            }

            // The null-conditional yields a null string when DBFE is not set, and
            // StringBuilder.Append appends nothing for a null string, so the output then ends with
            // the last block.
            result.Append(this.DBFE?.ToString());

            // The result is fixed part, blocks and DBFE in one string, with no separator between
            // the parts.
            return result.ToString();
        }
        #endregion #Methoden#
    }
}
