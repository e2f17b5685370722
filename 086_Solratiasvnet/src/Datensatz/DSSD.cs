/*
 * Parses and builds the fixed-width "SD" record line for accident insurance: a 570-character head
 * of named fields, followed by a variable number of counterpart (GtSt) blocks and an optional
 * trailing raw data part. Both the parsing constructor and ToString get the field layout from
 * SetFelder. Each entry there ties a 1-based inclusive position range to a private setter and to
 * the property's current value. When parsing, every setter pulls its value out of the line by
 * field name through CFeldHelper. The count field read last then drives how many blocks are
 * parsed. ToString runs the same layout in reverse, writing the head fields in order and then
 * appending each block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Datensatz "SD" - Unfallversicherung
    /// </summary>
    public class DSSD : DatensatzGemeinsam
    {
        #region Eigenschaften

        /// <summary>Reserve 1, Länge 2 (1, 41 - 42)</summary>
        public string Reserve1 { get; set; }

        /// <summary>Reserve 2, Länge 2 (1, 43 - 44)</summary>
        public string Reserve2 { get; set; }

        /// <summary>Reserve 3, Länge 100 (1, 65 - 165)</summary>
        public string Reserve3 { get; set; }

        /// <summary>Datensatz-Id, Länge 32 (1, 165 - 197)</summary>
        public string DatensatzId { get; set; }

        /// <summary>Vorgangs-Id, Länge 32 (1, 197 - 229)</summary>
        public string VorgangsId { get; set; }

        /// <summary>Reserve 4.2, Länge 100 (1, 229 - 329)</summary>
        public string Reserve4 { get; set; }

        /// <summary>BBNRLB, Länge 15 (1, 329 - 344)</summary>
        public string BbnrLohnBetrieb { get; set; }

        /// <summary>BBNRAS, Länge 15 (1, 344 - 359)</summary>
        public string BbnrAbrechnungsStelle { get; set; }

        /// <summary>LFDNR, Länge 3 (1, 359 - 362)</summary>
        public string LfdNr { get; set; }

        /// <summary>BBNRUV, Länge 15 (1, 362 - 377)</summary>
        public string BbnrUvTraeger { get; set; }

        /// <summary>MNR, Länge 20 (1, 377 - 397)</summary>
        public string MitgliedsNr { get; set; }

        /// <summary>MNRGVON, Länge 8 (1, 397 - 405)</summary>
        public string MitgliedGueltigVon { get; set; }

        /// <summary>MNRGBIS, Länge 8 (1, 405 - 413)</summary>
        public string MitgliedGueltigBis { get; set; }

        /// <summary>Jahr, Länge 4 (1, 413 - 417)</summary>
        public string MeldeJahr { get; set; }

        /// <summary>Name 1, Länge 30 (1, 417 - 447)</summary>
        public string Name1 { get; set; }

        /// <summary>Name 2, Länge 30 (2, 447 - 477)</summary>
        public string Name2 { get; set; }

        /// <summary>Name 3, Länge 30 (3, 477 - 507)</summary>
        public string Name3 { get; set; }

        /// <summary>Name 4, Länge 30 (4, 507 - 537)</summary>
        public string Name4 { get; set; }

        /// <summary>Ort des UVT, oder Sitz der Berufsgenossenschaft, Länge 30 Be (1, 537 - 567)</summary>
        public string Ort { get; set; }

        /// <summary>Beitragsmassstab, Länge 1 (1, 567 - 568)</summary>
        public string BeitragsMassstab { get; set; }

        /// <summary>Anzahl GtSt-Bausteine, Länge 2 (1, 568 - 570)</summary>
        public int AnzahlGtSt { get; set; }

        /// <summary>Länge des GtSt-Bausteine</summary>
        public int LaengeGtSt { get; set; }

        /// <summary>Liste der GtSt-Bausteine</summary>
        public List<Baustein.UVDSSDGTST> GtStDaten;

        #endregion
        #region Konstruktoren

        /// <summary>
        /// Konstruktor 
        /// </summary>
        public DSSD()
        {
            // Does no parsing, so every property stays at its default. The empty list lets a
            // caller add counterpart blocks before calling ToString.
            InitDatensatz();
            GtStDaten = new List<Baustein.UVDSSDGTST>();
        }

        /// <param name="zeile"></param>
        public DSSD(string zeile)
        {
            // InitDatensatz must run before the empty check, because the exception message is
            // built from SatzTyp, which InitDatensatz sets.
            InitDatensatz();
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }
            GtStDaten = new List<Baustein.UVDSSDGTST>();

            // Zeile is stored before SetFelder, because SetFelder builds its CFeld from Zeile.
            Zeile = zeile;
            // Reads positions 40 to 41, the same range the VERNR field declares.
            VersionsNr = GetVersionsNr(zeile, 40, 41);

            // At this point the properties still hold their defaults, so the values captured into
            // each field entry here matter only when writing, not when reading.
            CFeld fh = SetFelder(VersionsNr);
            // The last field entry is ANZGTST, ending at position 570, so 570 is passed as the
            // minimum line length.
            AssertMinSatzLaenge(fh.Felder[fh.Felder.Count - 1].StelleBis);
            // CFeldHelper must be assigned before the setters run, because every setter reads
            // through it.
            CFeldHelper = fh;
            foreach (var feld in fh.Felder)
            {
                // Setters run in definition order with index 0. SetAnzahlGtSt comes last and fills
                // AnzahlGtSt, which the block loop below depends on.
                feld.Setter(feld.Name, 0);
            }

            // Datenteil
            var gtstOffset = 0;

            // Gegenstellen auslesen
            for (int gtstzaehler = 0; gtstzaehler < AnzahlGtSt; gtstzaehler++)
            {
                // Every counterpart block is given the same start offset (MinSatzLaenge + gtstOffset) plus
                // its index, so the block class itself must locate entry n from that index; the
                // running LaengeGtSt total does not advance that offset, it only marks where the
                // raw data part starts.
                var gtstInhalt = new Baustein.UVDSSDGTST(Zeile, (MinSatzLaenge + gtstOffset), gtstzaehler);
                // Blocks are kept in the order they were read, which is also the order ToString
                // writes them back.
                GtStDaten.Add(gtstInhalt);
                // Sums the lengths of all blocks, so the raw data part can be cut off just after
                // the last block.
                LaengeGtSt = LaengeGtSt + gtstInhalt.Laenge;
            }

            // Anything after the counterpart blocks is kept as the raw data part; for a line of
            // exactly 570 characters DbfeContainer stays unset.
            if (zeile.Length > MinSatzLaenge && Zeile.Length >= MinSatzLaenge + LaengeGtSt)
            {
                // Example: with two blocks of total length 60 and a line of 650 characters, this
                // takes the substring from index 630, which is 20 characters.
                DbfeContainer = Zeile.Substring(MinSatzLaenge + LaengeGtSt);
            }
        }

        #endregion
        #region Methoden

        /// <summary>
        /// Fields use 1-based inclusive positions, with length equal to end minus start plus one.
        /// For example, ED runs from 46 to 65, which is 20 characters. The ranges follow one
        /// another without gaps from 1 to 570.
        /// </summary>
        private CFeld SetFelder(string versionsNr)
        {
            // MinSatzLaenge is set here rather than in InitDatensatz, so it has a value only once
            // SetFelder has run. The constructor's block loop and its remainder check rely on
            // that.
            MinSatzLaenge = 570;
            #region Felddefinitionen für den Satz

            // The 0 passed with Zeile is kept as CFeld was given it. In ToString, Zeile may still
            // be unset when the default constructor was used.
            var fh = new CFeld(Zeile, 0);

            // Each entry stores a setter delegate, used when parsing, and the property's value at
            // this moment, used by ToString. So any property change made after this call is not
            // seen by the returned CFeld.
            fh.Add(new CFeld.Feld(1, 4, 4,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",
                SetKennung, Kennung));
            fh.Add(new CFeld.Feld(5, 9, 5,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF",
                SetVerfahrensmerkmal, Verfahrensmerkmal));
            fh.Add(new CFeld.Feld(10, 24, 15,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB",
                SetBbnrAbsender, BbnrAbsender));
            fh.Add(new CFeld.Feld(25, 39, 15,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP",
                SetBbnrEmpfaenger, BbnrEmpfaenger));
            // Uses the same positions as the version read in the constructor, so a written line
            // can be parsed back with the same version.
            fh.Add(new CFeld.Feld(40, 41, 2,
                CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR",
                SetVersionsNr, VersionsNr));
            fh.Add(new CFeld.Feld(42, 43, 2,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1",
                SetReserve1, Reserve1));
            fh.Add(new CFeld.Feld(44, 45, 2,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2",
                SetReserve2, Reserve2));
            fh.Add(new CFeld.Feld(46, 65, 20,
                CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED",
                SetDatumErstellung, ErstellDatum));
            fh.Add(new CFeld.Feld(66, 165, 100,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3",
                SetReserve3, Reserve3));
            fh.Add(new CFeld.Feld(166, 197, 32,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DATENSATZ-ID",
                SetDatensatzId, DatensatzId));
            fh.Add(new CFeld.Feld(198, 229, 32,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VO-ID",
                SetVorgangsId, VorgangsId));
            fh.Add(new CFeld.Feld(230, 329, 100,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4",
                SetReserve4, Reserve4));
            fh.Add(new CFeld.Feld(330, 344, 15,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRLB",
                SetBbnrLohnBetrieb, BbnrLohnBetrieb));
            fh.Add(new CFeld.Feld(345, 359, 15,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAS",
                SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle));
            fh.Add(new CFeld.Feld(360, 362, 3,
                CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDNR",
                SetLfdNr, LfdNr));
            fh.Add(new CFeld.Feld(363, 377, 15,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRUV",
                SetBbnrUvTraeger, BbnrUvTraeger));
            fh.Add(new CFeld.Feld(378, 397, 20,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MNR",
                SetMitgliedsNr, MitgliedsNr));
            fh.Add(new CFeld.Feld(398, 405, 8,
                CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MNRGVON",
                SetMitgliedGueltigVon, MitgliedGueltigVon));
            fh.Add(new CFeld.Feld(406, 413, 8,
                CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MNRGBIS",
                SetMitgliedGueltigBis, MitgliedGueltigBis));
            fh.Add(new CFeld.Feld(414, 417, 4,
                CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "JAHR",
                SetMeldeJahr, MeldeJahr));
            // The four name lines and UVORT are Pflichtangabe, while all earlier head fields are
            // Mussangabe. The CFeld methods called in this document do not pass on this
            // distinction.
            fh.Add(new CFeld.Feld(418, 447, 30,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "UVNAME1",
                SetName1, Name1));
            fh.Add(new CFeld.Feld(448, 477, 30,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "UVNAME2",
                SetName2, Name2));
            fh.Add(new CFeld.Feld(478, 507, 30,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "UVNAME3",
                SetName3, Name3));
            fh.Add(new CFeld.Feld(508, 537, 30,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "UVNAME4",
                SetName4, Name4));
            fh.Add(new CFeld.Feld(538, 567, 30,
                CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "UVORT",
                SetOrt, Ort));
            fh.Add(new CFeld.Feld(568, 568, 1,
                CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRAG",
                SetBeitragsMassstab, BeitragsMassstab));
            // ANZGTST is two numeric positions wide. This count decides how many blocks the
            // constructor reads after position 570.
            fh.Add(new CFeld.Feld(569, 570, 2,
                CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANZGTST",
                SetAnzahlGtSt, AnzahlGtSt));

            #endregion

            // The caller owns the returned CFeld. The constructor keeps it in CFeldHelper, but
            // ToString uses it only locally.
            return fh;
        }

        /// <summary>
        /// Called both on construction and at the start of ToString, so SatzTyp and MaxVersionNr
        /// are set again before Kennung is derived for output.
        /// </summary>
        private void InitDatensatz()
        {
            SatzTyp = CDatensatz.DatenSatzTyp.DSSD;
            MaxVersionNr = "01";
        }

        #region Setter-Funktionen

        /// <summary>
        /// All string setters follow one pattern: the constructor passes the field's name and index
        /// 0, and CFeldHelper returns the text from that field's range in the parsed line.
        /// </summary>
        private void SetReserve1(string name, int index = 0)
        {
            this.Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index = 0)
        {
            this.Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index = 0)
        {
            this.Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatensatzId(string name, int index = 0)
        {
            this.DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVorgangsId(string name, int index = 0)
        {
            this.VorgangsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve4(string name, int index = 0)
        {
            this.Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrLohnBetrieb(string name, int index = 0)
        {
            this.BbnrLohnBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsStelle(string name, int index = 0)
        {
            this.BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLfdNr(string name, int index = 0)
        {
            this.LfdNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrUvTraeger(string name, int index = 0)
        {
            this.BbnrUvTraeger = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMitgliedsNr(string name, int index = 0)
        {
            this.MitgliedsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMitgliedGueltigVon(string name, int index = 0)
        {
            this.MitgliedGueltigVon = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMitgliedGueltigBis(string name, int index = 0)
        {
            this.MitgliedGueltigBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMeldeJahr(string name, int index = 0)
        {
            this.MeldeJahr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName1(string name, int index = 0)
        {
            this.Name1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2(string name, int index = 0)
        {
            this.Name2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName3(string name, int index = 0)
        {
            this.Name3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName4(string name, int index = 0)
        {
            this.Name4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index = 0)
        {
            this.Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsMassstab(string name, int index = 0)
        {
            this.BeitragsMassstab = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAnzahlGtSt(string name, int index = 0)
        {
            // AnzahlGtSt is the only head field read as an int, because it is used as the loop
            // limit for the block parsing.
            this.AnzahlGtSt = CFeldHelper.GetFieldValueToInt(name, index);
        }
        #endregion //Setter-Funktionen

        ///<summary>
        ///Erzeugen einer kompletten Datenzeile
        ///</summary>
        ///<returns>Datenzeile als String</returns>
        public string ToString(string versionsNr)
        {
            // Resets the record type, so Kennung is always derived from DSSD, whatever was read
            // from or assigned to the object before.
            InitDatensatz();
            Kennung = GetSatzTyp(SatzTyp);
            VersionsNr = versionsNr;
            // Gives 0 both for a null list and for an empty list. For example, three blocks in
            // GtStDaten write 3 into ANZGTST, matching what the constructor would read back.
            AnzahlGtSt = ((GtStDaten?.Count > 0) ? GtStDaten?.Count : 0) ?? 0;
            // Has to come after the assignments above, because SetFelder captures the property
            // values at call time. Kennung, VersionsNr and AnzahlGtSt would otherwise be written
            // with their old values.
            CFeld fh = SetFelder(versionsNr);
            var sb = new StringBuilder(string.Empty);
            foreach (var feld in fh.Felder)
            {
                // Writes the head fields in definition order, each rendered by CFeld from the
                // value captured in SetFelder, in the layout the constructor parses.
                sb.Append(fh.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // GtStDaten is a public field and may have been set to null. In that case only the
            // head part is written.
            if (GtStDaten != null)
                foreach (var item in GtStDaten)
                    sb.Append(item.ToString());
            return sb.ToString();
        }
        #endregion
    }
}
