/*
 * Reads and writes one fixed-width DSAS record. The record is a 463-character field section,
 * followed by an optional DBAP block, an optional DBFU block and a trailing DBFE part. The parsing
 * constructor stores the line, builds the field layout in SetFelder and checks the minimum length.
 * It then runs every field's setter callback, each of which copies its slice into a property
 * through CFeldHelper. The DBAP callback reads its block during that loop, while DBFU and DBFE are
 * read afterwards at offsets that depend on the blocks before them. ToString goes the other way
 * with the same layout, appending the blocks in the same order they are parsed.
 */
namespace Solratia.svnet.Datensatz
{
    using Solratia.svnet.Baustein;
    using Solratia.svnet.Feld;
    using System.Text;

    /// <summary>
    /// Uses the record state held by DatensatzGemeinsam (Zeile, VersionsNr, MinSatzLaenge,
    /// CFeldHelper, DbfeContainer, Kennung), so the order in which those members are set below
    /// matters.
    /// </summary>
    public class DSAS : DatensatzGemeinsam
    {
        #region Attribute

        /// <summary>
        /// Filled by GetFieldValueToInt from the one-character numeric field at position 67;
        /// FehlerAnzahl below comes the same way from position 68.
        /// </summary>
        public int FehlerKennzeichen { get; set; }
        public int FehlerAnzahl { get; set; }
        public string NebenVersionsNr { get; set; }
        public string VersionKernPr { get; set; }
        /// <summary>
        /// First set from the one-character field at position 66; the constructor then replaces it
        /// with DBFU.KennungKorrekt when the DBFU block is read, and ToString recomputes it from
        /// whether DBFU is set.
        /// </summary>
        public bool HasDBFU { get; set; }
        public string Reserve1 { get; set; }
        public string ProduktId { get; set; }
        public string ModifikationsId { get; set; }
        public string DatensatzId { get; set; }
        public string VorgangsId { get; set; }
        public string Stornierung { get; set; }
        public string Reserve2 { get; set; }
        public string Uebermittlung { get; set; }
        public string Reserve3 { get; set; }
        public string BbnrUvTraeger { get; set; }
        public string MitgliedsNr { get; set; }
        public string Pin { get; set; }
        public string LfdNr { get; set; }
        public string MeldeJahr { get; set; }
        public string BbnrLohnBetrieb { get; set; }
        public string BbnrAbrechnungsStelle { get; set; }
        /// <summary>
        /// First set from the field at position 459 and then replaced by DBAP.KennungKorrekt inside
        /// SetHasDBAP; ToString recomputes it from whether DBAP is set.
        /// </summary>
        public bool HasDBAP { get; set; }
        public string Abfragegrund { get; set; }

        /// <summary>
        /// Built by the parsing constructor from whatever follows the field section and the
        /// optional blocks; ToString appends it last.
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// Read after the field loop, starting right after the field section plus the DBAP length
        /// when DBAP is flagged.
        /// </summary>
        public DBFU DBFU;

        /// <summary>
        /// Built inside the SetHasDBAP callback while the fields are being filled, so it exists
        /// before the DBFU offset is computed.
        /// </summary>
        public DBAP DBAP;
        #endregion

        #region Konstruktur
        /// <summary>
        /// Konstruktur
        /// </summary>
        public DSAS()
        {
            // SatzTyp and MaxVersionNr come from here; nothing else in this constructor needs
            // them.
            InitDatensatz();
        }

        /// <summary> 
        /// Reading from datensatz
        /// </summary>
        /// <param name="zeile">The zeile.</param>
        public DSAS(string zeile)
        {
            // Must run first, because the error message below builds the record type name from
            // SatzTyp.
            InitDatensatz();

            // A null or empty line throws ArgumentException before any field is read.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + this.GetSatzTyp(this.SatzTyp) + "\" darf nicht leer sein!");
            }

            // Zeile must be set before SetFelder, because the CFeld instance created there is
            // built over this.Zeile.
            this.Zeile = zeile;

            // Vernr feststellen
            this.VersionsNr = this.GetVersionsNr(zeile, 40, 41);

            // Also sets MinSatzLaenge to 463, which the length check and the DBAP callback both
            // rely on.
            CFeld cFeld = this.SetFelder(this.VersionsNr);

            // Pruefen ob Zeile die minimale Laenge hat
            this.AssertMinSatzLaenge(cFeld.Felder[cFeld.Felder.Count - 1].StelleBis);

            // Felder mit Inhalten füllen
            this.CFeldHelper = cFeld;
            // Each callback reads its value through CFeldHelper, so the helper must be assigned
            // first; the callbacks run in the order the fields were added, always with index 0.
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                feld.Setter(feld.Name, 0);
            }
            // Read Dbau
            int dbSize = 0;
            // A line of exactly 463 characters holds only the field section, so no DBFU is read
            // and DbfeContainer is not assigned here.
            if (zeile.Length > this.MinSatzLaenge)
            {
                // DBAP was already read at offset 463 by its callback; here only its length is
                // added, so that DBFU starts after it.
                if (this.HasDBAP)
                {
                    dbSize += this.DBAP.Laenge;
                }

                // Tested after the DBAP branch, so HasDBAP may already have been cleared by
                // SetHasDBAP when the DBAP kennung did not match.
                if (this.HasDBFU)
                {
                    // Offset is 463 plus any DBAP length; for example, a DBAP of length 50 puts
                    // the DBFU start at 0-based index 513.
                    this.DBFU = new DBFU(this.Zeile, this.MinSatzLaenge + dbSize);
                    this.HasDBFU = this.DBFU.KennungKorrekt;
                    // DBFU occupies Laenge plus LaengeFu characters, and both count toward where
                    // DBFE begins.
                    dbSize += this.DBFU.Laenge + this.DBFU.LaengeFu;
                }

                // Read Dbfe
                if (this.Zeile.Length >= this.MinSatzLaenge + dbSize)
                {
                    // The 0-based Substring index equals the number of characters consumed, so
                    // DBFE starts right after the last block; with no blocks it starts at index
                    // 463, the 464th character.
                    this.DbfeContainer = this.Zeile.Substring(this.MinSatzLaenge + dbSize);
                }
            }

            // Always creates a DBFE, passing whatever DbfeContainer holds, even when nothing was
            // cut out above.
            this.SetDBFE(this.DbfeContainer);

        }
        #endregion

        /// <summary>
        /// Each Feld takes a 1-based start, an inclusive end, a length, a data type, a requirement
        /// kind, a name, a setter callback, the current property value and a linked block type. The
        /// end always equals start plus length minus 1, for example 46 to 65 with length 20. The
        /// list order is both the parse order and the output order in ToString.
        /// </summary>
        private CFeld SetFelder(string versionsNr)
        {
            // Equals the end position of the last field (AFGRUND ends at 463); SetHasDBAP also
            // uses this value as the DBAP start offset.
            this.MinSatzLaenge = 463;

            //// Felder anlegen
            CFeld cFeld = new CFeld(this.Zeile, 0);
            // Each Feld captures the property's value at the time SetFelder runs, which is why
            // ToString sets the version and block flags before calling it.
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", new CFeld.Feld.SetValue(SetVerfahrensmerkmal), this.Verfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", new CFeld.Feld.SetValue(SetBbnrAbsender), this.BbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", new CFeld.Feld.SetValue(SetBbnrEmpfaenger), this.BbnrEmpfaenger, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", new CFeld.Feld.SetValue(SetVersionsNr), this.VersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(42, 43, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NEVERNR", new CFeld.Feld.SetValue(SetNebenVersionsNr), this.NebenVersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(44, 45, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VERNRAS", new CFeld.Feld.SetValue(SetVersionKernPr), this.VersionKernPr, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(46, 65, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", new CFeld.Feld.SetValue(SetDatumErstellung), this.ErstellDatum, BausteinGemeinsam.BauSteinTyp.Ohne));
            // This and MMDBAP are the only fields linked to a block type; the flag is read here,
            // but the DBFU block itself is read only after the field loop.
            cFeld.Add(new CFeld.Feld(66, 66, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMFU", new CFeld.Feld.SetValue(SetHasDBFU), this.HasDBFU, BausteinGemeinsam.BauSteinTyp.DBFU));
            cFeld.Add(new CFeld.Feld(67, 67, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", new CFeld.Feld.SetValue(SetFehlerKennzeichen), this.FehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(68, 68, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", new CFeld.Feld.SetValue(SetFehlerAnzahl), this.FehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(69, 168, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE1", new CFeld.Feld.SetValue(SetReserve1), this.Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(169, 175, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", new CFeld.Feld.SetValue(SetProduktId), this.ProduktId, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(176, 183, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", new CFeld.Feld.SetValue(SetModifikationsId), this.ModifikationsId, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(184, 215, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DATENSATZ-ID", new CFeld.Feld.SetValue(SetDatensatzId), this.DatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(216, 247, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VO-ID", new CFeld.Feld.SetValue(SetVorgangsId), this.VorgangsId, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(248, 248, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", new CFeld.Feld.SetValue(SetStornierung), this.Stornierung, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(249, 280, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", new CFeld.Feld.SetValue(SetReserve2), this.Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(281, 281, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMUEB", new CFeld.Feld.SetValue(SetUebermittlung), this.Uebermittlung, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(282, 381, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", new CFeld.Feld.SetValue(SetReserve3), this.Reserve3, BausteinGemeinsam.BauSteinTyp.Ohne));
            ////Felder AS
            cFeld.Add(new CFeld.Feld(382, 396, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRUV", new CFeld.Feld.SetValue(SetBbnrUvTraeger), this.BbnrUvTraeger, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(397, 416, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MNR", new CFeld.Feld.SetValue(SetMitgliedsNr), this.MitgliedsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(417, 421, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PIN", new CFeld.Feld.SetValue(SetPin), this.Pin, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(422, 424, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDNR", new CFeld.Feld.SetValue(SetLfdNr), this.LfdNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(425, 428, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "JAHR", new CFeld.Feld.SetValue(SetMeldeJahr), this.MeldeJahr, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(429, 443, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRLB", new CFeld.Feld.SetValue(SetBbnrLohnBetrieb), this.BbnrLohnBetrieb, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(444, 458, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAS", new CFeld.Feld.SetValue(SetBbnrAbrechnungsStelle), this.BbnrAbrechnungsStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(459, 459, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBAP", new CFeld.Feld.SetValue(SetHasDBAP), this.HasDBAP, BausteinGemeinsam.BauSteinTyp.DBAP));
            cFeld.Add(new CFeld.Feld(460, 463, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AFGRUND", new CFeld.Feld.SetValue(SetAbfragegrund), this.Abfragegrund, BausteinGemeinsam.BauSteinTyp.Ohne));

            // The constructor stores the returned layout in CFeldHelper, while ToString uses it
            // only locally to write the fields.
            return cFeld;
        }
        /// <summary>
        /// Called by both constructors and by ToString, so the record type is fixed to DSAS and
        /// MaxVersionNr to "01" before any type-dependent call.
        /// </summary>
        private void InitDatensatz()
        {
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSAS;
            this.MaxVersionNr = "01";
        }

        /// <summary> 
        /// Call the Dbfe Creation
        /// </summary>
        /// <param name="dbfeZeile">The DBFE line.</param>
        private void SetDBFE(string dbfeZeile)
        {
            // Replaces any earlier DBFE instance.
            this.DBFE = new DBFE(dbfeZeile);
        }

        #region Callback Funktionen

        /// <summary>
        /// Setter for NebenVersionsNr
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetNebenVersionsNr(string name, int index)
        {
            // Like every callback in this region, it is called once by the constructor's field
            // loop with the field name and index 0, and reads the matching slice of Zeile through
            // CFeldHelper.
            this.NebenVersionsNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for VersionKernPr
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetVersionKernPr(string name, int index)
        {
            this.VersionKernPr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for HasDBFU
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetHasDBFU(string name, int index)
        {
            // The conversion of the one-character flag to bool is done by CFeldHelper; the
            // constructor may later override the result with the DBFU kennung check.
            this.HasDBFU = this.CFeldHelper.GetFieldValueToBool(name, index);
        }

        /// <summary>
        /// Setter for FehlerKennzeichen
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetFehlerKennzeichen(string name, int index)
        {
            // Converted to int by CFeldHelper, unlike the other numeric fields here such as Pin or
            // MeldeJahr, which are kept as strings.
            this.FehlerKennzeichen = this.CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setter for FehlerAnzahl
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetFehlerAnzahl(string name, int index)
        {
            this.FehlerAnzahl = this.CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setter for Reserve1
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for ProduktId
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetProduktId(string name, int index)
        {
            this.ProduktId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for ModifikationsId
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetModifikationsId(string name, int index)
        {
            this.ModifikationsId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for DatensatzId
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetDatensatzId(string name, int index)
        {
            this.DatensatzId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for VorgangsId
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetVorgangsId(string name, int index)
        {
            this.VorgangsId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for Stornierung
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetStornierung(string name, int index)
        {
            this.Stornierung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for Reserve2
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for Uebermittlung
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetUebermittlung(string name, int index)
        {
            this.Uebermittlung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for Reserve3
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetReserve3(string name, int index)
        {
            this.Reserve3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for BbnrUvTraeger
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetBbnrUvTraeger(string name, int index)
        {
            this.BbnrUvTraeger = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for MitgliedsNr
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetMitgliedsNr(string name, int index)
        {
            this.MitgliedsNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for Pin
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetPin(string name, int index)
        {
            this.Pin = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for LfdNr
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetLfdNr(string name, int index)
        {
            this.LfdNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for MeldeJahr
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetMeldeJahr(string name, int index)
        {
            this.MeldeJahr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for BbnrLohnBetrieb
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetBbnrLohnBetrieb(string name, int index)
        {
            this.BbnrLohnBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for BbnrAbrechnungsStelle
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            this.BbnrAbrechnungsStelle = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter for HasDBAP
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetHasDBAP(string name, int index)
        {
            // Runs in the field loop before the DBFU block is read, so when DBAP is flagged its
            // block is taken from the start of the area after the field section.
            this.HasDBAP = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAP)
            {
                // MinSatzLaenge was set by SetFelder before the loop started, so pos is 463, the
                // 0-based index right after the last field.
                int pos = this.MinSatzLaenge;
                this.DBAP = new DBAP(this.Zeile, pos);
                // A DBAP whose kennung does not match clears the flag, so the constructor then
                // adds no DBAP length and reads DBFU directly at offset 463.
                this.HasDBAP = this.DBAP.KennungKorrekt;
            }
        }

        /// <summary>
        /// Setter for Abfragegrund
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetAbfragegrund(string name, int index)
        {
            // The last field of the section; its setter completes the field loop before any block
            // offsets are computed.
            this.Abfragegrund = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region ToStringFaktory
        /// <summary>
        /// Datensatz to string
        /// </summary>
        /// <param name="versionsNr">The Version number.</param>
        /// <returns>Datensatz as string</returns>
        public string ToString(string versionsNr)
        {
            // Resets SatzTyp so that the Kennung below is derived from the DSAS type, whatever was
            // parsed before.
            this.InitDatensatz();

            // Fallback to dafaut values
            this.Kennung = this.GetSatzTyp(this.SatzTyp);

            // Set version and the Baustein flags
            this.VersionsNr = versionsNr;
            // Both flags follow block presence rather than parsed values, and they are set before
            // SetFelder so that the MMDBAP and MMFU fields capture them.
            this.HasDBAP = this.DBAP != null;
            this.HasDBFU = this.DBFU != null;

            // Builds a fresh layout over the current property values; CFeldHelper is not changed
            // by ToString.
            CFeld cFeld = this.SetFelder(versionsNr);

            // Create Datensatz string
            StringBuilder sb = new StringBuilder(string.Empty);
            // Fields are written in list order, each formatted by CFeld according to its own
            // definition, giving the 463-character section.
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                sb.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // Add Baustein Daten 
            if (DBAP != null)
            {
                // DBAP comes before DBFU, matching the order in which the constructor reads them.
                sb.Append(this.DBAP.ToString());
            }

            if (this.DBFU != null)
            {
                sb.Append(this.DBFU.ToString());
            }

            // When DBFE is null, the null string adds nothing to the output.
            sb.Append(this.DBFE?.ToString());

            return sb.ToString();
        }
        #endregion
    }
}
