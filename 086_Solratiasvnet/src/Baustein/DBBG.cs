/*
 * Parses a fixed-width text block of 95 characters into 18 string properties, and writes those
 * properties back out as text. A single field table built by SetFelder drives both directions: the
 * parsing constructor walks the table and calls each field's setter, which reads its slice out of
 * the buffer through CFeldHelper, while ToString rebuilds the table from the current property
 * values and joins the formatted fields. The table must be rebuilt for output because each field
 * entry captures a property's value at the time it is built.
 */
namespace Solratia.svnet.Baustein {
    using System.Text;
    using Feld;

    /// <summary>
    /// A block whose 18 fields lie end to end, for example KENNZST at position 5, GAEGKV at 6 to
    /// 12, and RESERVE at 73 to 95. The widths add up to 4+1+6·7+2·8+1+2+6·1+23 = 95.
    /// </summary>
    public class DBBG : BausteinGemeinsam {
        public string Stornierung { get; set; }

        public string KvEntgeltLaufend { get; set; }

        public string RvEntgeltLaufend { get; set; }

        public string AvEntgeltLaufend { get; set; }

        public string KvEntgeltEinmal { get; set; }

        public string RvEntgeltEinmal { get; set; }

        public string AvEntgeltEinmal { get; set; }

        public string ZeitraumBeginn { get; set; }

        public string ZeitraumEnde { get; set; }

        public string Rechtskreis { get; set; }

        public string SvTage { get; set; }

        public string KennzUeberLaufEntgKv { get; set; }

        public string KennzUeberLaufEntgRv { get; set; }

        public string KennzUeberLaufEntgAv { get; set; }

        public string KennzUeberEinmEntgKv { get; set; }

        public string KennzUeberEinmEntgRv { get; set; }

        public string KennzUeberEinmEntgAv { get; set; }

        public string Reserve { get; set; }
        
        /// <summary>
        /// Sets only the block type and leaves every field null, so the caller fills the properties
        /// before calling ToString.
        /// </summary>
        public DBBG() {
            this.SteinTyp = BauSteinTyp.DBBG;
        }

        /// <summary>
        /// The offset is passed on to CFeld, so the block is located at that position in the buffer
        /// rather than at its start.
        /// </summary>
        public DBBG(string zeile, int offset) {
            this.SteinTyp = BauSteinTyp.DBBG;

            // Null and empty input are both rejected before any field work, so later length checks
            // never see a null Zeile.
            if (string.IsNullOrEmpty(zeile)) {
                throw new System.ArgumentException("Der Puffer für den \"" + this.GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // OffSet and Zeile must be set before SetFelder runs, because that method hands both
            // to the CFeld it builds.
            this.Laenge = 95;
            this.OffSet = offset;
            // This block occurs exactly once, so every setter below is called with index 0.
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;
            CFeld cFeldHelper = this.SetFelder();

            // Checks the length of the whole buffer against 95. A shorter line fails here, before
            // any field is read.
            if (this.Zeile.Length < this.Laenge) {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", this.GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Guards the field table itself: the last field (RESERVE, ending at 95) must end
            // exactly at Laenge, so a change to any field width has to be balanced elsewhere.
            if (this.Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis) {
                throw new System.ArgumentException("Die Länge des \"" + this.GetSteinTyp(this.SteinTyp) +
                                                   "\" ist falsch definiert");
            }

            // Must be stored before the loop below, since every Set... method reads through
            // this.CFeldHelper.
            this.CFeldHelper = cFeldHelper;

            // Fields are filled in table order, so the identifier field KE is handled first.
            foreach (CFeld.Feld f in cFeldHelper.Felder) {
                f.Setter(f.Name, 0);

                // Parsing stops at the first field after which KennungKorrekt is false. The
                // remaining properties keep their earlier values.
                if (this.KennungKorrekt == false) {
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the layout table. Each entry gives the start and end positions (1-based and
        /// inclusive), the width, the data type, the requirement kind, the field name, the setter
        /// used when parsing, and the property value at this moment, which ToString uses when
        /// writing.
        /// </summary>
        private CFeld SetFelder() {
            CFeld c = new CFeld(this.Zeile, this.OffSet);
            // The identifier field passes this.Kennung, so ToString must assign Kennung before
            // calling this method.
            c.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "KE", this.SetKennung, this.Kennung, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "KENNZST", this.SetStornierung, this.Stornierung, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(6, 12, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "GAEGKV", this.SetKvEntgeltLaufend, this.KvEntgeltLaufend, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(13, 19, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "GAEGRV", this.SetRvEntgeltLaufend, this.RvEntgeltLaufend, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(20, 26, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "GAEGAlV", this.SetAvEntgeltLaufend, this.AvEntgeltLaufend, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(27, 33, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "EGAKV", this.SetKvEntgeltEinmal, this.KvEntgeltEinmal, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(34, 40, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "EGARV", this.SetRvEntgeltEinmal, this.RvEntgeltEinmal, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(41, 47, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "EGAAV", this.SetAvEntgeltEinmal, this.AvEntgeltEinmal, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(48, 55, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "ZRBG", this.SetZeitraumBeginn, this.ZeitraumBeginn, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(56, 63, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "ZREN", this.SetZeitraumEnde, this.ZeitraumEnde, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(64, 64, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "KENNZRK", this.SetRechtskreis, this.Rechtskreis, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(65, 66, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "SVTAGE", this.SetSvTage, this.SvTage, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(67, 67, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "KENNZLAUFKV", this.SetKennzUeberLaufEntgKv, this.KennzUeberLaufEntgKv, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(68, 68, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "KENNZLAUFRV", this.SetKennzUeberLaufEntgRv, this.KennzUeberLaufEntgRv, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(69, 69, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "KENNZLAUFAV", this.SetKennzUeberLaufEntgAv, this.KennzUeberLaufEntgAv, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(70, 70, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "KENNZEINMKV", this.SetKennzUeberEinmEntgKv, this.KennzUeberEinmEntgKv, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(71, 71, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "KENNZEINMRV", this.SetKennzUeberEinmEntgRv, this.KennzUeberEinmEntgRv, BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(72, 72, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "KENNZEINMAV", this.SetKennzUeberEinmEntgAv, this.KennzUeberEinmEntgAv, BauSteinTyp.Ohne));
            // Pads the record out to 95 characters. Its StelleBis is the value the constructor
            // compares with Laenge.
            c.Add(new CFeld.Feld(73, 95, 23, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, 
                "RESERVE", this.SetReserve, this.Reserve, BauSteinTyp.Ohne));
            return c;
        }

        /// <summary>
        /// Each setter has the same shape: CFeld calls it with the field name and occurrence index,
        /// and it copies the text for that field, as returned by GetFieldValueToString, into the
        /// matching property.
        /// </summary>
        private void SetStornierung(string name, int index) {
            this.Stornierung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKvEntgeltLaufend(string name, int index) {
            this.KvEntgeltLaufend = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRvEntgeltLaufend(string name, int index) {
            this.RvEntgeltLaufend = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAvEntgeltLaufend(string name, int index) {
            this.AvEntgeltLaufend = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKvEntgeltEinmal(string name, int index) {
            this.KvEntgeltEinmal = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRvEntgeltEinmal(string name, int index) {
            this.RvEntgeltEinmal = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAvEntgeltEinmal(string name, int index) {
            this.AvEntgeltEinmal = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumBeginn(string name, int index) {
            this.ZeitraumBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumEnde(string name, int index) {
            this.ZeitraumEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRechtskreis(string name, int index) {
            this.Rechtskreis = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSvTage(string name, int index) {
            this.SvTage = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberLaufEntgKv(string name, int index) {
            this.KennzUeberLaufEntgKv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberLaufEntgRv(string name, int index) {
            this.KennzUeberLaufEntgRv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberLaufEntgAv(string name, int index) {
            this.KennzUeberLaufEntgAv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberEinmEntgKv(string name, int index) {
            this.KennzUeberEinmEntgKv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberEinmEntgRv(string name, int index) {
            this.KennzUeberEinmEntgRv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberEinmEntgAv(string name, int index) {
            this.KennzUeberEinmEntgAv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve(string name, int index) {
            this.Reserve = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Sammelt die Inhalte der Felder
        /// </summary>
        /// <returns>Der gesamte Inhalt als String</returns>
        public override string ToString() {
            // The identifier is taken from the block type rather than from any parsed value, so
            // output always carries the type's own label.
            this.Kennung = this.GetSteinTyp(this.SteinTyp);
            // A fresh table is needed because the entries built in the constructor hold the
            // property values from before parsing, which were all null.
            CFeld c = this.SetFelder();
            System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);

            // Fields are appended in table order. Each piece is produced by GetFieldValue from the
            // field's captured value, so the result follows the same column layout that the
            // constructor reads.
            foreach (CFeld.Feld f in c.Felder) {
                sb.Append(c.GetFieldValue(f.Name, f.FieldValue));
            }

            return sb.ToString();
        }
    }
}
