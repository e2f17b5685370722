/*
 * Parses and rebuilds a fixed-width DSRA record line. The constructor reads the version from
 * columns 40–41 and builds a version-specific field table with SetFelder. It then invokes each
 * field's setter in table order; the three presence-flag setters also parse the optional DBRA,
 * DBAP and DBNA blocks that follow the 351-character base record. Whatever is left after those
 * blocks becomes the DBFE block. ToString(versionsNr) runs the same field table in reverse,
 * formatting the current property values and appending the present blocks and DBFE in the same
 * order.
 */
namespace Solratia.svnet.Datensatz {
    using System;
    using System.Text;

    using Solratia.svnet.Baustein;
    using Solratia.svnet.Feld;

    /// <summary>
    /// Abgabedatensatz DSRA - Datensatzbeschreibung siehe CH3.4.9.
    /// </summary>
    public class DSRA : DatensatzGemeinsam {
        #region Felder
        /// <summary>
        /// Built from the text left after the base record and any valid DBRA, DBAP and DBNA blocks;
        /// ToString appends it last.
        /// </summary>
        public DBFE DBFE;
        /// <summary>
        /// Only assigned when the MMRA flag is set, so it stays null otherwise; ToString uses a
        /// non-null value to mean the block is present.
        /// </summary>
        public DBRA DBRA;
        public DBAP DBAP;
        public DBNA DBNA;
        #endregion

        #region Konstruktoren

        /// <summary>
        /// hängt an einen leeren Buffer die Member FelderListe und DatenzeileFelder an.
        /// </summary>
        public DSRA() {
            // Only sets the record type and maximum version; no fields are read, so every property
            // keeps its default until set by the caller.
            this.InitDatensatz();
        }

        /// <summary>
        /// Konstrukter mit dem Eingabepuffer. Es wird versucht den Datensatz zu lesen sowie die Version zu setzen.
        /// </summary>
        /// <param name="zeile">Eingabepuffer</param>
        public DSRA( string zeile ) {
            this.InitDatensatz();
            if ( String.IsNullOrEmpty( zeile ) ) {
                // The record type is already set by InitDatensatz, so the message can name it even
                // though nothing has been parsed yet.
                throw new ArgumentException( "Der Puffer für den \"" + GetSatzTyp( this.SatzTyp ) + "\" darf nicht leer sein!" );
            }
            this.Zeile = zeile;

            // Versionsnummer wird aus entsprechender Datensatzzeile ermittelt
            this.VersionsNr = GetVersionsNr( zeile, 40, 41 );
            // The version must be known before the field table is built, because version "02"
            // splits columns 149–248 into DS-ID and RESERVE1 while other versions keep a single
            // 100-character RESERVE1.
            var feld = SetFelder( this.VersionsNr );

            // The last field in the table is RESERVE2 ending at column 351, so a line shorter than
            // the base record is rejected before any setter runs.
            this.AssertMinSatzLaenge( feld.Felder[feld.Felder.Count - 1].StelleBis );
            this.CFeldHelper = feld;

            // Order matters: the table lists MMRA before MMAP before MMNA, so each block setter
            // can rely on the earlier flags to compute its start offset.
            foreach ( var f in feld.Felder ) {
                //Aufruf je nach Struktur
                f.Setter.Invoke( f.Name, 0 );
            }

            //DatensatzArten lesen
            if ( zeile.Length > this.MinSatzLaenge ) {
                // Recomputes the total length of the valid optional blocks, using the flags as
                // corrected by the block setters, to find where the DBFE text starts.
                var laengeBausteine = 0;
                if ( this.HasDBRA ) { laengeBausteine += this.DBRA.Laenge; }
                if ( this.HasDBAP ) { laengeBausteine += this.DBAP.Laenge; }
                if ( this.HasDBNA ) { laengeBausteine += this.DBNA.Laenge; }
                // If the line ends inside the announced blocks, DbfeContainer is left unchanged
                // and DBFE is built from that value instead.
                if ( this.Zeile.Length >= this.MinSatzLaenge + laengeBausteine ) {
                    this.DbfeContainer = this.Zeile.Substring( this.MinSatzLaenge + laengeBausteine );
                }
            }

            this.SetDBFE( this.DbfeContainer );
        }

        #endregion

        /// <summary>
        /// Filled from the single digit in column 62 via an integer conversion; FehlerAnzahl
        /// likewise reads column 63, so each holds 0–9.
        /// </summary>
        public Int32 FehlerKennzeichen { get; set; }
        public Int32 FehlerAnzahl { get; set; }
        public String Versicherungsnummer { get; set; }
        public String AktenzeichenKk { get; set; }
        public String BbnrAg { get; set; }
        public String AktenzeichenAg { get; set; }
        public String BbnrAbrechnungsStelle { get; set; }
        public String Abgabegrund { get; set; }
        public String Stornierung { get; set; }
        public String DatensatzId { get; set; }
        public String Reserve1 { get; set; }
        /// <summary>
        /// After parsing, true only if the flag column was set and the block at the computed offset
        /// passed its own identifier check.
        /// </summary>
        public Boolean HasDBRA { get; set; }
        public Boolean HasDBAP { get; set; }
        public Boolean HasDBNA { get; set; }
        public String Reserve2 { get; set; }

        /// <summary>
        /// Called again by ToString so a record built with the parameterless constructor still
        /// carries the right type and version limit.
        /// </summary>
        private void InitDatensatz() {
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSRA;
            this.MaxVersionNr = "02";
        }

        private void SetDBFE( String dbfeZeile ) {
            this.DBFE = new DBFE( dbfeZeile );
        }

        /// <summary>
        /// Each Set* method is the callback for one table entry: it reads that field by name from
        /// CFeldHelper and converts it to the property's type.
        /// </summary>
        private void SetFehlerKennzeichen( String name, int index ) {
            this.FehlerKennzeichen = this.CFeldHelper.GetFieldValueToInt( name, index );
        }

        private void SetFehlerAnzahl( String name, int index ) {
            this.FehlerAnzahl = this.CFeldHelper.GetFieldValueToInt( name, index );
        }

        private void SetVersicherungsnummer( String name, int index ) {
            this.Versicherungsnummer = this.CFeldHelper.GetFieldValueToString( name, index );
        }

        private void SetAktenzeichenKk( String name, int index ) {
            this.AktenzeichenKk = this.CFeldHelper.GetFieldValueToString( name, index );
        }

        private void SetBbnrAg( String name, int index ) {
            this.BbnrAg = this.CFeldHelper.GetFieldValueToString( name, index );
        }

        private void SetAktenzeichenAg( String name, int index ) {
            this.AktenzeichenAg = this.CFeldHelper.GetFieldValueToString( name, index );
        }

        private void SetBbnrAbrechnungsStelle( String name, int index ) {
            this.BbnrAbrechnungsStelle = this.CFeldHelper.GetFieldValueToString( name, index );
        }

        private void SetAbgabegrund( String name, int index ) {
            this.Abgabegrund = this.CFeldHelper.GetFieldValueToString( name, index );
        }

        private void SetStornierung( String name, int index ) {
            this.Stornierung = this.CFeldHelper.GetFieldValueToString( name, index );
        }

        private void SetDatensatzId( String name, int index ) {
            this.DatensatzId = this.CFeldHelper.GetFieldValueToString( name, index );
        }

        private void SetReserve1( String name, int index ) {
            this.Reserve1 = this.CFeldHelper.GetFieldValueToString( name, index );
        }

        /// <summary>
        /// The DBRA block always starts right after the base record (column 352). The flag is
        /// overwritten with the block's identifier check, so a wrongly labelled block counts as
        /// absent for the following offsets.
        /// </summary>
        private void SetHasDBRA( String name, int index ) {
            this.HasDBRA = this.CFeldHelper.GetFieldValueToBool( name, index );
            if ( this.HasDBRA ) {
                this.DBRA = new DBRA( this.Zeile, this.MinSatzLaenge, this.VersionsNr );
                this.HasDBRA = this.DBRA.KennungKorrekt;
            }
        }

        private void SetHasDBAP( String name, int index ) {
            this.HasDBAP = this.CFeldHelper.GetFieldValueToBool( name, index );
            if ( this.HasDBAP ) {
                // DBAP starts after the base record plus DBRA if that was valid; for example, if
                // DBRA were 100 characters long, DBAP would start at offset 451.
                var laenge = this.MinSatzLaenge;
                if ( this.HasDBRA ) { laenge += this.DBRA.Laenge; }

                this.DBAP = new DBAP( this.Zeile, laenge );            //Mussangabe
                this.HasDBAP = this.DBAP.KennungKorrekt;
            }
        }

        private void SetHasDBNA( String name, int index ) {
            this.HasDBNA = this.CFeldHelper.GetFieldValueToBool( name, index );
            if ( this.HasDBNA ) {
                // DBNA follows whichever earlier blocks were found valid, so the offset sums the
                // base length and the lengths of those blocks.
                var laenge = this.MinSatzLaenge;
                if ( this.HasDBRA ) { laenge += this.DBRA.Laenge; }
                if ( this.HasDBAP ) { laenge += this.DBAP.Laenge; }

                this.DBNA = new DBNA( this.Zeile, laenge );            //Mussangabe
                this.HasDBNA = this.DBNA.KennungKorrekt;
            }
        }

        private void SetReserve2( String name, int index ) {
            this.Reserve2 = this.CFeldHelper.GetFieldValueToString( name, index );
        }

        /// <summary>
        /// Setzt die Felder anhand der Versionsnummer
        /// </summary>
        /// <param name="versionsNr">Versionsnummer</param>
        /// <returns>CFeld mit den DSRA Feldern</returns>
        private CFeld SetFelder( String versionsNr ) {
            // The base record length is fixed for both versions, because both layouts end column
            // 148 and then fill up to column 248.
            this.MinSatzLaenge = 351;

            // Positions are 1-based and inclusive: start, end, length. For example, "KE" spans 1–4
            // with length 4.
            CFeld cF = new CFeld( this.Zeile, 0 );
            // Each entry stores the current property value at the moment the table is built, which
            // is why ToString sets VersionsNr and the flags before calling this method.
            cF.Add( new CFeld.Feld( 1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue( this.SetKennung ), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", new CFeld.Feld.SetValue( this.SetVerfahrensmerkmal ), this.Verfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", new CFeld.Feld.SetValue( this.SetBbnrAbsender ), this.BbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", new CFeld.Feld.SetValue( this.SetBbnrEmpfaenger ), this.BbnrEmpfaenger, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", new CFeld.Feld.SetValue( this.SetVersionsNr ), this.VersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", new CFeld.Feld.SetValue( this.SetDatumErstellung ), this.ErstellDatum, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", new CFeld.Feld.SetValue( this.SetFehlerKennzeichen ), this.FehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", new CFeld.Feld.SetValue( this.SetFehlerAnzahl ), this.FehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", new CFeld.Feld.SetValue( this.SetVersicherungsnummer ), this.Versicherungsnummer, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-KK", new CFeld.Feld.SetValue( this.SetAktenzeichenKk ), this.AktenzeichenKk, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAG", new CFeld.Feld.SetValue( this.SetBbnrAg ), this.BbnrAg, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 111, 130, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-AG", new CFeld.Feld.SetValue( this.SetAktenzeichenAg ), this.AktenzeichenAg, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 131, 145, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", new CFeld.Feld.SetValue( this.SetBbnrAbrechnungsStelle ), this.BbnrAbrechnungsStelle, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 146, 147, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", new CFeld.Feld.SetValue( this.SetAbgabegrund ), this.Abgabegrund, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            cF.Add( new CFeld.Feld( 148, 148, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", new CFeld.Feld.SetValue( this.SetStornierung ), this.Stornierung, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            // Only the exact string "02" selects the layout with DS-ID; null or any other version
            // falls into the 100-character RESERVE1.
            if ( versionsNr != null && versionsNr == "02" ) {
                cF.Add( new CFeld.Feld( 149, 180, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DS-ID", new CFeld.Feld.SetValue( this.SetDatensatzId ), this.DatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne ) );
                cF.Add( new CFeld.Feld( 181, 248, 68, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", new CFeld.Feld.SetValue( this.SetReserve1 ), this.Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            } else {
                cF.Add( new CFeld.Feld( 149, 248, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", new CFeld.Feld.SetValue( this.SetReserve1 ), this.Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            }
            // These three one-character flags mark whether the DBRA, DBAP and DBNA blocks follow,
            // in that fixed order; their setters parse the blocks, so they must stay in this
            // order.
            cF.Add( new CFeld.Feld( 249, 249, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMRA", new CFeld.Feld.SetValue( this.SetHasDBRA ), this.HasDBRA, BausteinGemeinsam.BauSteinTyp.DBRA ) );  //1 = vorhanden, 0 fehlt
            cF.Add( new CFeld.Feld( 250, 250, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAP", new CFeld.Feld.SetValue( this.SetHasDBAP ), this.HasDBAP, BausteinGemeinsam.BauSteinTyp.DBAP ) );  //1 = vorhanden, 0 fehlt
            cF.Add( new CFeld.Feld( 251, 251, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", new CFeld.Feld.SetValue( this.SetHasDBNA ), this.HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA ) );  //1 = vorhanden, 0 fehlt
            // RESERVE2 is the last entry, and its end column (351) is what the constructor uses as
            // the minimum line length.
            cF.Add( new CFeld.Feld( 252, 351, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", new CFeld.Feld.SetValue( this.SetReserve2 ), this.Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne ) );
            return cF;
        }

        /// <summary>
        /// Builds the line from the current property values for the requested version, independent
        /// of the version the record was read with.
        /// </summary>
        public String ToString( String versionsNr ) {
            this.InitDatensatz();
            this.Kennung = GetSatzTyp( this.SatzTyp );
            this.VersionsNr = versionsNr;

            // The flags are derived from which blocks are set rather than from parsed values, so
            // assigning or clearing DBRA, DBAP or DBNA is enough to switch them in the output.
            this.HasDBRA = !( this.DBRA == null );
            this.HasDBAP = !( this.DBAP == null );
            this.HasDBNA = !( this.DBNA == null );

            // The table must be rebuilt here so that it picks up the values set just above; a
            // table built earlier would still hold the old flags and version.
            CFeld cf = this.SetFelder( versionsNr );
            StringBuilder sb = new StringBuilder( String.Empty );
            // Fields are formatted in table order, so the base record is written column by column
            // in the same layout the constructor reads.
            foreach ( CFeld.Feld f in cf.Felder ) {
                sb.Append( cf.GetFieldValue( f.Name, f.FieldValue ) );
            }

            if ( this.DBRA != null ) {
                // Only DBRA receives the version, so its output layout can follow the same version
                // as the base record.
                sb.Append( this.DBRA.ToString(versionsNr) );
            }
            if ( this.DBAP != null ) {
                sb.Append( this.DBAP.ToString() );
            }
            if ( this.DBNA != null ) {
                sb.Append( this.DBNA.ToString() );
            }
            // DBFE is always last; if it is null the null-conditional yields null, and appending
            // null adds nothing.
            sb.Append( this.DBFE?.ToString() );

            return sb.ToString();
        }
    }
}
