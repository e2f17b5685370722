/*
 * Parses one fixed-width text record into typed properties. The constructor checks the input and
 * builds a table of CFeld.Feld descriptors, each with a 1-based start and end position and a
 * setter callback. Each setter reads its slice through CFeldHelper and stores it in a property, so
 * CFeldHelper must hold the field table before any setter runs. The count read from positions
 * 569–570 decides how many UVDSSDGTST entries are built into GtStDaten. Text after the
 * 570-character fixed part and those entries goes into DbfeContainer.
 */
using System;
using System.Collections.Generic;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Datensatz: Arbeitgeber-Stammdaten (DSSD)
    /// </summary>
    public class DSSD : DatensatzGemeinsam
    {
        /// <summary>
        /// Liste mit der Gefährdungstarifstelle-Daten
        /// </summary>
        public List<UVDSSDGTST> GtStDaten;

        /// <summary>
        /// Konstruktor vom Datensatz DSSD (Arbeitgeber-Stammdaten)
        /// </summary>
        /// <param name="zeile">mit den Werten</param>
        public DSSD(string zeile)
        {
            // SatzTyp is set first because every error message below formats it through
            // GetSatzTyp(this.SatzTyp).
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSSD;
            this.MaxVersionNr = "01";
            // Null or empty input throws here, before the length test, so zeile.Length below is
            // never read on null.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(@"Der Puffer für den """ + GetSatzTyp(this.SatzTyp) + @""" darf nicht leer sein!");
            }
            // 570 is the end position of the last fixed field, ANZGTST (569–570); the guard after
            // the field table requires the two to match.
            this.MinSatzLaenge = 570;
            // The list is created before parsing, so GtStDaten is empty rather than null when the
            // entry count is 0.
            this.GtStDaten     = new List<UVDSSDGTST>();

            // A 569-character input throws here; exactly 570 passes, and so does any longer input.
            if (zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException(string.Format(@"Der Puffer für den ""{0}"" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(this.SatzTyp), this.MinSatzLaenge));
            }
            this.Zeile = zeile;
            // The start value 0 is passed as given. Positions in the table below are 1-based and
            // inclusive, so 10 to 24 covers 15 characters, which matches the length argument.
            CFeld felder = new CFeld(this.Zeile, 0);
            // The descriptors are contiguous: each start is the previous end plus one (4→5, 9→10,
            // … 568→569). Inserting or resizing a field means shifting every later position and
            // the minimum length.
            felder.Add(new CFeld.Feld(1,   4,   4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",              this.SetKennung,                BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(5,   9,   5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF",              this.SetVerfahrensmerkmal,      BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(10,  24,  15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB",          this.SetBbnrAbsender,           BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(25,  39,  15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP",          this.SetBbnrEmpfaenger,         BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(40,  41,   2, CFeld.Feld.DatenTyp.Numerisch,      CFeld.Feld.ArtTyp.Mussangabe, "VERNR",           this.SetVersionsNr,             BausteinGemeinsam.BauSteinTyp.Ohne));
            // CFeldHelper gets the partial table now so the VERNR setter can read its value before
            // the remaining fields are added.
            this.CFeldHelper = felder;
            // At this point VERNR is the last descriptor in the list, so Count - 1 selects it. Its
            // setter runs with index 0, and it runs again in the loop further down.
            felder.Felder[felder.Felder.Count - 1].Setter("VERNR", 0);

            felder.Add(new CFeld.Feld(42,  43,   2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1",       this.SetReserve1,               BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(44,  45,   2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2",       this.SetReserve2,               BausteinGemeinsam.BauSteinTyp.Ohne));
            // ED spans positions 46 to 65, 20 numeric characters; its setter is not declared in
            // this class.
            felder.Add(new CFeld.Feld(46,  65,  20, CFeld.Feld.DatenTyp.Numerisch,      CFeld.Feld.ArtTyp.Mussangabe, "ED",              this.SetDatumErstellung,        BausteinGemeinsam.BauSteinTyp.Ohne));
            // The RESERVE fields are read and stored like data fields, so their text is still
            // exposed through the Reserve properties.
            felder.Add(new CFeld.Feld(66, 165, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3",       this.SetReserve3,               BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(166, 197,  32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DATENSATZ-ID",   this.SetDatensatzId,            BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(198, 229,  32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VO-ID",           this.SetVorgangsId,             BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(230, 329, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4",       this.SetReserve4,               BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(330, 344,  15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRLB",          this.SetBbnrLohnBetrieb,        BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(345, 359,  15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAS",          this.SetBbnrAbrechnungsStelle,  BausteinGemeinsam.BauSteinTyp.Ohne));
            // LFDNR is numeric on the record (three digits) but is stored as a string by SetLfdNr.
            felder.Add(new CFeld.Feld(360, 362,   3, CFeld.Feld.DatenTyp.Numerisch,      CFeld.Feld.ArtTyp.Mussangabe, "LFDNR",           this.SetLfdNr,                  BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(363, 377,  15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRUV",           this.SetBbnrUvTraeger,          BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(378, 397,  20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MNR",             this.SetMitgliedsNr,            BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(398, 405,   8, CFeld.Feld.DatenTyp.Numerisch,      CFeld.Feld.ArtTyp.Mussangabe, "MNRGVON",         this.SetMitgliedGueltigVon,     BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(406, 413,   8, CFeld.Feld.DatenTyp.Numerisch,      CFeld.Feld.ArtTyp.Mussangabe, "MNRGBIS",         this.SetMitgliedGueltigBis,     BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(414, 417,   4, CFeld.Feld.DatenTyp.Numerisch,      CFeld.Feld.ArtTyp.Mussangabe, "JAHR",            this.SetMeldeJahr,              BausteinGemeinsam.BauSteinTyp.Ohne));
            // The four name lines and UVORT are registered as Pflichtangabe; every other field in
            // this record is Mussangabe.
            felder.Add(new CFeld.Feld(418, 447,  30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "UVNAME1",         this.SetName1,                  BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(448, 477,  30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "UVNAME2",         this.SetName2,                  BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(478, 507,  30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "UVNAME3",         this.SetName3,                  BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(508, 537,  30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "UVNAME4",         this.SetName4,                  BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(538, 567,  30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "UVORT",          this.SetOrt,                    BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(568, 568,   1, CFeld.Feld.DatenTyp.Numerisch,      CFeld.Feld.ArtTyp.Mussangabe, "BEITRAG",         this.SetBeitragsMassstab,       BausteinGemeinsam.BauSteinTyp.Ohne));
            // ANZGTST has two numeric digits, so the entry count read from it is at most 99.
            felder.Add(new CFeld.Feld(569, 570,   2, CFeld.Feld.DatenTyp.Numerisch,      CFeld.Feld.ArtTyp.Mussangabe, "ANZGTST",         this.SetAnzahlGtSt,             BausteinGemeinsam.BauSteinTyp.Ohne));

            // This guards against an edited table: if the last field no longer ends at
            // MinSatzLaenge, construction throws instead of parsing with a wrong layout.
            if (this.MinSatzLaenge != felder.Felder[felder.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format(@"Die Mindestsatzlänge des ""{0}"" ist falsch definiert ({1} statt {2})", GetSatzTyp(this.SatzTyp), this.MinSatzLaenge, felder.Felder[felder.Felder.Count - 1].StelleBis));
            }

            // This assigns the same CFeld object as before, now holding the complete table. It
            // must happen before the setters below, because they all read through CFeldHelper.
            this.CFeldHelper = felder;
            foreach (var feld in felder.Felder)
            {
                // The setters run in registration order. SetAnzahlGtSt runs last, so AnzahlGtSt is
                // known before the entry loop starts.
                feld.Setter(feld.Name, 0);
            }

            int offset = 0;
            // With AnzahlGtSt 0 the loop is skipped, GtStDaten stays empty and LaengeGtSt stays 0.
            for (int i = 0; i < this.AnzahlGtSt; i++)
            {
                // Each entry receives the whole record, the start position MinSatzLaenge + offset
                // and its ordinal i.
                var gtstDaten = new UVDSSDGTST(this.Zeile, this.MinSatzLaenge + offset, i);
                this.GtStDaten.Add(gtstDaten);
                // LaengeGtSt adds up the length each entry reports. For example, two entries of 40
                // characters give 80.
                this.LaengeGtSt += gtstDaten.Laenge;
            }
            // offset becomes the total entry length, so the container check below measures from
            // the end of the last entry. With 0 entries it stays 0 and the container starts at
            // index 570.
            offset = this.LaengeGtSt;
            // Everything after the hazard tariff entries is kept as the container text. A record
            // of exactly 570 characters leaves DbfeContainer unassigned by this constructor.
            if (zeile.Length > MinSatzLaenge &&
                Zeile.Length >= MinSatzLaenge + offset)
            {
                // Substring at index MinSatzLaenge + offset starts right after the last hazard
                // tariff entry.
                this.DbfeContainer = Zeile.Substring(MinSatzLaenge + offset);
            }
        }

                #region setter

        /// <summary>
        /// Every setter matches the Feld callback signature (name, index) and reads its value from
        /// CFeldHelper by field name. All calls in this constructor pass index 0.
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            this.Reserve3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// DatensatzId comes from positions 166 to 197, 32 characters taken as text.
        /// </summary>
        private void SetDatensatzId(string name, int index)
        {
            this.DatensatzId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVorgangsId(string name, int index)
        {
            this.VorgangsId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve4(string name, int index)
        {
            this.Reserve4 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The BBNR setters all copy 15 alphanumeric characters as text, without any numeric
        /// conversion.
        /// </summary>
        private void SetBbnrLohnBetrieb(string name, int index)
        {
            this.BbnrLohnBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            this.BbnrAbrechnungsStelle = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLfdNr(string name, int index)
        {
            this.LfdNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrUvTraeger(string name, int index)
        {
            this.BbnrUvTraeger = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMitgliedsNr(string name, int index)
        {
            this.MitgliedsNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMitgliedGueltigVon(string name, int index)
        {
            // MNRGVON is an 8-digit numeric field but is kept as a string, so leading zeros are
            // preserved.
            this.MitgliedGueltigVon = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMitgliedGueltigBis(string name, int index)
        {
            this.MitgliedGueltigBis = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMeldeJahr(string name, int index)
        {
            this.MeldeJahr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName1(string name, int index)
        {
            this.Name1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2(string name, int index)
        {
            this.Name2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName3(string name, int index)
        {
            this.Name3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName4(string name, int index)
        {
            this.Name4 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            this.Ort = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsMassstab(string name, int index)
        {
            // BEITRAG is a single numeric character kept as a string.
            this.BeitragsMassstab = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// This is the only setter here that converts to int, using GetFieldValueToInt. The loop
        /// above uses the result as its iteration count, so a failed conversion affects how many
        /// entries are parsed.
        /// </summary>
        private void SetAnzahlGtSt(string name, int index)
        {
            this.AnzahlGtSt = this.CFeldHelper.GetFieldValueToInt(name, index);
        }

        #endregion

        #region Accessoren

        /// <summary>
        /// These properties have private setters, so only the setter callbacks run by the
        /// constructor assign them.
        /// </summary>
        public string Reserve1 { get; private set; }

        public string Reserve2 { get; private set; }

        public string Reserve3 { get; private set; }

        public string DatensatzId { get; private set; }

        public string VorgangsId { get; private set; }

        public string Reserve4 { get; private set; }

        public string BbnrLohnBetrieb { get; private set; }

        public string BbnrAbrechnungsStelle { get; private set; }

        /// <summary>
        /// LfdNr is stored as text even though its field is declared numeric.
        /// </summary>
        public string LfdNr { get; private set; }

        public string BbnrUvTraeger { get; private set; }

        public string MitgliedsNr { get; private set; }

        public string MitgliedGueltigVon { get; private set; }

        public string MitgliedGueltigBis { get; private set; }

        /// <summary>
        /// MeldeJahr holds the four characters from positions 414 to 417 as text.
        /// </summary>
        public string MeldeJahr { get; private set; }

        /// <summary>
        /// Name1 through Name4 and Ort each hold a 30-character slice, from positions 418 to 567.
        /// </summary>
        public string Name1 { get; private set; }

        public string Name2 { get; private set; }

        public string Name3 { get; private set; }

        public string Name4 { get; private set; }

        public string Ort { get; private set; }

        public string BeitragsMassstab { get; private set; }

        /// <summary>
        /// AnzahlGtSt holds the value parsed from positions 569 to 570, and the constructor's entry
        /// loop runs that many times.
        /// </summary>
        public int AnzahlGtSt { get; private set; }

        /// <summary>
        /// LaengeGtSt starts at the int default of 0, and only the constructor's entry loop adds to
        /// it. The constructor uses it to find where DbfeContainer begins.
        /// </summary>
        public int LaengeGtSt { get; private set; }

        #endregion
    }
}
