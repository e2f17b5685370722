/*
 * Parses and rebuilds one fixed-width text record: a header of fixed positions, then the optional
 * DBNA, DBGB and DBAN blocks in that order, and any remaining text for DBFE. SetFelder holds the
 * single field layout, and both the string constructor and ToString(string) use it, so parsing and
 * writing stay aligned. During parsing, each field's setter runs in table order against the
 * inherited Zeile and CFeldHelper. The three presence setters depend on the results of the ones
 * before them to find where each block starts. ToString(string) goes the other way: it derives the
 * presence flags from the block objects that are not null, writes every header field and then
 * appends the blocks in the same order.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Repraesentation des Datensatzes fuer die Versicherungsnummer
    /// <para />Deklaration und Initialisierung der zugehorigen Bausteine
    /// </summary>
    public class DSVV : DatensatzGemeinsam
    {
        #region DatensatzVariablen

        /// <summary>
        /// Baustein Fehlersatz
        /// </summary>
        public Baustein.DBFE DBFE = null;

        /// <summary>
        /// Nicht auswertbare Daten
        /// </summary>
        public Baustein.DBNA DBNA = null;

        /// <summary>
        /// Grenzbereich
        /// </summary>
        public Baustein.DBGB DBGB = null;

        /// <summary>
        /// Ansprechpartner
        /// </summary>
        public Baustein.DBAN DBAN = null;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Standardkonstruktor 
        /// </summary>
        public DSVV()
        {
            // Only the record type and the highest version are set here, so the header properties
            // and all four block fields keep their defaults until they are assigned or parsed.
            this.InitDatensatz();
        }


        /// <summary>
        /// Konstruktor mit Feldinhalt
        /// </summary>
        /// <param name="zeile">Datensatzinhalt</param>
        public DSVV(string zeile)
        {
            // Record type and maximum version are set before validation, so the exception message
            // below can already name this record type through GetSatzTyp(SatzTyp).
            this.InitDatensatz();

            // A null or empty line is rejected before Zeile is stored, because every later step
            // reads from Zeile by position.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }

            // Zeile must be set before SetFelder, which builds the CFeld from it, and before the
            // block constructors, which read their blocks out of it.
            this.Zeile = zeile;

            // The version is read first, from positions 40 to 41, the same range as the VERNR
            // field, because SetFelder needs it to choose MinSatzLaenge before any other field is
            // read.
            VersionsNr = GetVersionsNr(zeile, 40, 41);
            // The returned layout ends at position 200. The length check that follows therefore
            // requires at least as many characters as the last field's end position.
            var felder = this.SetFelder(VersionsNr);

            // Check of length
            this.AssertMinSatzLaenge(felder.Felder[felder.Felder.Count - 1].StelleBis);

            // CFeldHelper has to be assigned before the setter loop, because every Set… method
            // reads its value through CFeldHelper.
            this.CFeldHelper = felder;

            // The setters run in the order the fields were added, so MMNA is handled before MMGB,
            // and MMGB before MMAN. This order matters because SetHasDBGB and SetHasDBAN use the
            // HasDBNA and HasDBGB results and block lengths computed by the earlier setters.
            foreach (var feld in felder.Felder)
            {
                feld.Setter(feld.Name, 0);
            }

            // Text beyond the header is split into the optional blocks and the remainder. At
            // exactly MinSatzLaenge characters, DbfeContainer is not assigned here.
            if (zeile.Length > MinSatzLaenge)
            {
                // This sum covers only the blocks whose flag survived the identifier check in the
                // presence setters. Example: MinSatzLaenge 200, a DBNA of length 100 and a DBAN of
                // length 50 give 150, so DBFE text starts at index 350.
                var dbnaDbgbDbanLaenge = 0;
                if (HasDBNA)
                {
                    dbnaDbgbDbanLaenge += DBNA.Laenge;
                }

                if (HasDBGB)
                {
                    dbnaDbgbDbanLaenge += DBGB.Laenge;
                }

                if (HasDBAN)
                {
                    dbnaDbgbDbanLaenge += DBAN.Laenge;
                }

                // If the line is shorter than the header plus the announced blocks, no remainder
                // is taken and DbfeContainer keeps its previous value.
                if (Zeile.Length >= MinSatzLaenge + dbnaDbgbDbanLaenge)
                {
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + dbnaDbgbDbanLaenge);
                }
            }
        
            // DBFE is always constructed on this path, so after string parsing it is never null,
            // even when no text follows the blocks.
            this.SetDBFE(DbfeContainer);
        }
        #endregion Konstruktor

        #region Private Hilfsmethoden

        /// <summary>
        /// Beschreibung des Datensatztes.
        /// Definitionen festlegen für den Zugriff im Nutzdatensatz
        /// </summary>
        /// <param name="versionsNr"></param>
        /// <returns>CFeld</returns>
        private CFeld SetFelder(string versionsNr)
        {
            // Only versions "01" and "02" set the header length to 200. Any other value leaves the
            // inherited MinSatzLaenge unchanged.
            if (versionsNr != null)
            {
                if (versionsNr == "02" || versionsNr == "01")
                {
                    MinSatzLaenge = 200;
                }
            }

            // Each Feld entry gives start position, end position, length, data type, requirement
            // kind, name, setter, current value and block type. The length always equals end minus
            // start plus one; for example, 10 to 24 gives 15.
            var felder = new CFeld(Zeile, 0);

            // The current property values are passed into each Feld. This is why ToString(string)
            // sets Kennung, VersionsNr and the Has… flags before it calls this method.
            felder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger, BbnrEmpfaenger, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            // This range must match the positions passed to GetVersionsNr in the string
            // constructor.
            felder.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            // VSNR and BBNRVU are the only fields marked Pflichtangabe, and AZ-VU is the only one
            // marked Kannangabe. All other fields are Mussangabe.
            felder.Add(new CFeld.Feld(64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(76, 76, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRM", SetKennzeichenRueckmeldung, KennzeichenRueckmeldung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(77, 77, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(78, 92, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRVU", SetBbnrVerursacher, BbnrVerursacher, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(93, 112, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, AktenzeichenVerursacher, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(113, 144, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DS-ID", SetDatensatzId, DatensatzId, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(145, 146, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(147, 147, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMUEB", SetUebermittlungsWeg, UebermittlungsWeg, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(148, 171, 24, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, Reserve3, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            // The three one-character presence flags at positions 172 to 174 are the only entries
            // tied to a block type. Their setters also construct the matching block from the text
            // after the header.
            felder.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, Baustein.BausteinGemeinsam.BauSteinTyp.DBNA));
            felder.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGB", SetHasDBGB, HasDBGB, Baustein.BausteinGemeinsam.BauSteinTyp.DBGB));
            felder.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, Baustein.BausteinGemeinsam.BauSteinTyp.DBAN));
            // This entry ends at position 200, which the string constructor uses as the minimum
            // length check and which matches MinSatzLaenge for versions 01 and 02.
            felder.Add(new CFeld.Feld(175, 200, 26, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4, Reserve4, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // The caller decides how the layout is used: the constructor reads field values from
            // it, and ToString(string) writes them.
            return felder;
        }

        /// <summary>Initialisieren des Datensatzes. </summary>
        private void InitDatensatz()
        {
            // Both constructors and ToString(string) call this method, so the record type and
            // version limit are reset each time.
            SatzTyp = CDatensatz.DatenSatzTyp.DSVV;
            MaxVersionNr = "02";
        }

        private void SetDBFE(string dbfeZeile)
        {
            // DbfeZeile may be whatever DbfeContainer held if no remainder was cut off. DBFE's own
            // constructor decides how to treat that.
            DBFE = new Baustein.DBFE(dbfeZeile);
        }

        #region Datensatzbeschreibung

        private void SetFehlerKennzeichen(string name, int index)
        {
            // The value is read as an integer, so the header positions 62 and 63 are each
            // converted to a single-digit number.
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

        private void SetKennzeichenRueckmeldung(string name, int index)
        {
            KennzeichenRueckmeldung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrVerursacher(string name, int index)
        {
            BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHasDBNA(string name, int index)
        {
            // The text flag only starts the attempt. The final HasDBNA value is decided by whether
            // the block found at MinSatzLaenge has a correct identifier.
            HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNA)
            {
                // Baustein ist vorhanden
                DBNA = new Baustein.DBNA(Zeile, MinSatzLaenge);
                // If the identifier is wrong, the flag becomes false while DBNA stays assigned.
                // The later offsets and the DBFE remainder then ignore DBNA's length.
                HasDBNA = DBNA.KennungKorrekt;
            }
        }

        private void SetHasDBGB(string name, int index)
        {
            HasDBGB = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBGB)
            {
                // DBGB starts right after the header unless a valid DBNA comes first. Example: a
                // header of 200 and a DBNA of length 100 put DBGB at 300.
                var startWert = MinSatzLaenge;

                // Wenn DBNA vorhanden ist dann muessen wir die Position im Datensatz vom DBGB mit der Laenge von DBNA erweitern
                if (HasDBNA)
                {
                    startWert += DBNA.Laenge;
                }

                // The version is passed on so that DBGB can parse according to this record's
                // version. The two null arguments are forwarded unchanged.
                DBGB = new Baustein.DBGB(Zeile, startWert, null, null, VersionsNr);
                HasDBGB = DBGB.KennungKorrekt;
            }
        }

        private void SetHasDBAN(string name, int index)
        {
            // The start position is built the same way as for DBGB, adding the length of each
            // earlier block whose flag is still true.
            HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAN)
            {
                var startWert = MinSatzLaenge;

                // Wenn DBNA vorhanden ist dann muessen wir die Position im Datensatz vom DBAN mit der Laenge von DBNA erweitern
                if (HasDBNA)
                {
                    startWert += DBNA.Laenge;
                }

                // Wenn DBGB vorhanden ist dann muessen wir die Position im Datensatz vom DBAN um die Laenge von DBGB erweitern
                if (HasDBGB)
                {
                    // Example: 200 for the header, plus 100 for DBNA, plus 80 for DBGB, puts DBAN
                    // at 380.
                    startWert += DBGB.Laenge;
                }

                // As with the other blocks, only a correct identifier keeps HasDBAN true. That
                // value controls both the DBFE offset and the later serialization flag.
                DBAN = new Baustein.DBAN(Zeile, startWert);
                HasDBAN = DBAN.KennungKorrekt;
            }
        }

        private void SetUebermittlungsWeg(string name, int index)
        {
            // The one-character MMUEB field at position 147 is stored as a string without
            // conversion.
            UebermittlungsWeg = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatensatzId(string name, int index)
        {
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve4(string name, int index)
        {
            Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion setzen der Datenbeschreibung

        #endregion Private Hilfsmethoden

        #region Felder der Datenbeschreibung

        /// <summary>Fehlerkennzeichen. </summary>
        public int FehlerKennzeichen
        {
            // Filled from the one-character FEKZ field by SetFehlerKennzeichen.
            get;
            set;
        }

        /// <summary>Anzahl der Fehler. </summary>
        public int FehlerAnzahl
        {
            get;
            set;
        }

        /// <summary>Versicherungsnummer. </summary>
        public string Versicherungsnummer
        {
            get;
            set;
        }

        /// <summary>Kennzeichen Rueckmeldung. </summary>
        public string KennzeichenRueckmeldung
        {
            get;
            set;
        }

        /// <summary>Betriebsnummer des Verursachers. </summary>
        public string BbnrVerursacher
        {
            get;
            set;
        }

        /// <summary>Aktenzeichen des Verursachers. </summary>
        public string AktenzeichenVerursacher
        {
            get;
            set;
        }

        /// <summary>Baustein DBNA vorhanden. </summary>
        public bool HasDBNA
        {
            // Set from the header flag, then narrowed by DBNA.KennungKorrekt while parsing.
            // ToString(string) overwrites it with whether DBNA is not null.
            get;
            set;
        }

        /// <summary>Baustein DBGB vorhanden. </summary>
        public bool HasDBGB
        {
            get;
            set;
        }

        /// <summary>Baustein DBAN vorhanden. </summary>
        public bool HasDBAN
        {
            get;
            set;
        }

        /// <summary>Uebermittlungsweg. </summary>
        public string UebermittlungsWeg
        {
            get;
            set;
        }

        /// <summary>Reserve. </summary>
        public string Reserve1
        {
            get;
            set;
        }

        /// <summary>Datensatz-ID. </summary>
        public string DatensatzId
        {
            get;
            set;
        }

        /// <summary>Reserve. </summary>
        public string Reserve2
        {
            get;
            set;
        }

        /// <summary>Reserve. </summary>
        public string Reserve3
        {
            get;
            set;
        }

        /// <summary>Reserve. </summary>
        public string Reserve4
        {
            get;
            set;
        }

        #endregion

        #region Aufrufbare Funktionen

        /// <summary>
        /// Gibt den Datensatz als String zurueck
        /// </summary>
        /// <param name="versionsNr"></param>
        /// <returns></returns>
        public string ToString(string versionsNr)
        {
            // The identifier and version limit are reset, so the output identifier always comes
            // from this class's record type, whatever was parsed into Kennung.
            this.InitDatensatz();

            // Kennung and VersionsNr are assigned before SetFelder, so their new values are the
            // ones captured into the field table.
            Kennung = GetSatzTyp(SatzTyp);
            VersionsNr = versionsNr;

            // Setzen hier die flags fuer die Bausteine
            HasDBNA = this.DBNA != null;
            HasDBGB = this.DBGB != null;
            HasDBAN = this.DBAN != null;

            // The passed version controls both the layout length and the version written at
            // positions 40 to 41.
            var felder = this.SetFelder(versionsNr);
            var zeile = new StringBuilder(string.Empty);

            foreach (var feld in felder.Felder)
            {
                // Each field is formatted through the CFeld built above, in the order the fields
                // were added.
                zeile.Append(felder.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // DB anhaengen
            if (this.DBNA != null)
            {
                // Blocks are appended in the same order that the parser expects: DBNA, then DBGB,
                // then DBAN.
                zeile.Append(this.DBNA.ToString());
            }

            if (this.DBGB != null)
            {
                // The version is forwarded so that DBGB is written in the same version as the
                // header. Empty strings are passed for the two other parameters.
                zeile.Append(this.DBGB.ToString(string.Empty, string.Empty, versionsNr));
            }

            if (this.DBAN != null)
            {
                zeile.Append(this.DBAN.ToString());
            }

            // DBFE is null after the default constructor. The null-conditional passes null to
            // Append, which adds nothing.
            zeile.Append(this.DBFE?.ToString());

            // The result is the header, then the blocks that are present, then the DBFE text, all
            // in one string.
            return zeile.ToString();
        }

        #endregion    
    }
}
