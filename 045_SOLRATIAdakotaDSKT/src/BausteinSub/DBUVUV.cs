using System;
using System.Collections.Generic;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.BausteinSub
{
    #pragma warning disable 1591
    /// <summary>
    /// UV sub-block with 86 characters per entry. DBUV creates one for each counted entry.
    /// </summary>
    public class DBUVUV : UnterBauStein
    #pragma warning restore 1591
    {

        #pragma warning disable 1591
        /// <summary>
        /// Alphanumeric, three characters long. A value that is not blank makes ToString increase
        /// Anzahl.
        /// </summary>
        [FeldName("UVGD")]
        public string? UvGrund { get; set; }
        [FeldName("BBNRUV")]
        public string? BbnrUv { get; set; }
        [FeldName("MNR")]
        public string? MitgliedsNr { get; set; }
        [FeldName("UNRSN")]
        public string? UnternehmensNr { get; set; }
        [FeldName("BBNRGT")]
        public string? BbnrGts { get; set; }
        [FeldName("GTST")]
        public string? GtStelle { get; set; }
        [FeldName("UVEG")]
        public string? UvEntgelt { get; set; }
        [FeldName("RESERVE")]
        public string? Reserve { get; set; }
        #pragma warning restore 1591

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der zeilenstring aus dem der Baustein ausgelesen werden soll</param>
        /// <param name="offset">Beginn des Bausteines im Zeilenstring</param>
        /// <param name="index">Letztes Vorkommen des Bausteines im Zeilenstring</param>
        public DBUVUV(string zeile, int offset, int index)
        {
            // der typ des Bausteines selber
            this.SteinTyp = UnterBauStein.UnterBauSteinTyp.DBUV;

            // Zeilenstring darf nicht leer sein
            if (String.IsNullOrWhiteSpace(zeile))
            {
                // A null or blank line is rejected before parsing starts.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // der aktuelle offset im zeilenstring
            this.OffSet = offset;

            // letzter wert von maxAnzahl + 1
            this.MaxAnzahl = index + 1;

            // Anzahl des Vorkommens für diesen Baustein
            this.Anzahl = 1;

            // übergebenen wert in den diesen wert speichern
            Zeile = zeile;

            // die feste länge des bausteinstring
            this.Laenge = 86;

            // Laenge is set just above. Both validations depend on it.
            this.CFeldHelper = this.SetFelder();
            ValidateValueLength(Zeile, Laenge);
            ValidateFieldConfiguration(this.CFeldHelper, Laenge);

            // The index is passed on so the right entry is read.
            Dictionary<string, string> feldWerte = this.ParseValues(this.CFeldHelper, index);
            AutomaticMapper.MapAutomatically(this, feldWerte);
        }

        /// <summary>
        /// Setzen der Felder für diesen Baustein
        /// </summary>
        private FieldSet SetFelder()
        {
            FieldSet result = new FieldSet(this.Zeile, this.OffSet, this.MaxAnzahl);

            // Widths 3 + 15 + 20 + 15 + 15 + 8 + 6 + 4 add up to 86, which equals Laenge.
            result.Add(new FieldDefinition(1, 3, 3, FiledDataTyp.AlphaNumerisch, "UVGD"));
            result.Add(new FieldDefinition(4, 18, 15, FiledDataTyp.AlphaNumerisch, "BBNRUV"));
            result.Add(new FieldDefinition(19, 38, 20, FiledDataTyp.AlphaNumerisch, "MNR"));
            result.Add(new FieldDefinition(39, 53, 15, FiledDataTyp.Numerisch, "UNRSN"));
            result.Add(new FieldDefinition(54, 68, 15, FiledDataTyp.AlphaNumerisch, "BBNRGT"));
            result.Add(new FieldDefinition(69, 76, 8, FiledDataTyp.AlphaNumerisch, "GTST"));
            result.Add(new FieldDefinition(77, 82, 6, FiledDataTyp.Numerisch, "UVEG"));
            result.Add(new FieldDefinition(83, 86, 4, FiledDataTyp.AlphaNumerisch, "RESERVE"));

            return result;
        }

        /// <summary>
        /// Überschreibt diese Methode zum schreiben als string
        /// </summary>
        public override string ToString()
        {
            string result = AutomaticMapper.SerializeAutomatically(this, this.CFeldHelper);
            // Anzahl only grows when UvGrund contains more than whitespace.
            if (!string.IsNullOrWhiteSpace(this.UvGrund))
            {
                this.Anzahl += 1;
            }

            return result;
        }
    }
}
