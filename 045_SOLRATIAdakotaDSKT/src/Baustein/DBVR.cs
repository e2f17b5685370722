using System;
using System.Collections.Generic;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    #pragma warning disable 1591
    /// <summary>
    /// Verwaltungsdaten
    /// </summary>
    public class DBVR : BausteinGemeinsam
    #pragma warning restore 1591
    {

        #pragma warning disable 1591
        /// <summary>
        /// The three properties are bound by name to GDMQ, BRNR and VSNRZH in SetFelder.
        /// </summary>
        [FeldName("GDMQ")]
        public string? Abgabegrund { get; set; }
        [FeldName("BRNR")]
        public string? Bereichsnummer { get; set; }
        [FeldName("VSNRZH")]
        public string? Versicherungsnummer { get; set; }
        #pragma warning restore 1591

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der zeilenstring aus dem der Baustein ausgelesen werden soll</param>
        /// <param name="offset">Beginn des Bausteines im Zeilenstring</param>
        public DBVR(string zeile, int offset)
        {
            // der typ des Bausteines selber
            this.SteinTyp = BauSteinTyp.DBVR;

            // Zeilenstring darf nicht leer sein
            if (String.IsNullOrWhiteSpace(zeile))
            {
                // A null or blank line is rejected before any parsing starts.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // die feste länge des bausteinstring
            this.Laenge = 20;

            // der aktuelle offset im zeilenstring
            this.OffSet = offset;

            // maximale Anzahl des Vorkommens für diesen Baustein
            this.MaxAnzahl = 1;

            // Anzahl des Vorkommens für diesen Baustein
            this.Anzahl = 1;

            // übergebenen wert in den diesen wert speichern
            this.Zeile = zeile;

            // The field set is built from Zeile and OffSet, so both must be set before this call.
            this.CFeldHelper = this.SetFelder();
            this.ValidateValueLength(this.Zeile, this.Laenge);
            this.ValidateFieldConfiguration(this.CFeldHelper, this.Laenge);

            // Index 0 is passed because MaxAnzahl is 1.
            Dictionary<string,string> feldWerte = this.ParseValues(this.CFeldHelper,0);
            AutomaticMapper.MapAutomatically(this, feldWerte);

        }

        /// <summary>
        /// Überschreibt diese Methode zum schreiben als string
        /// </summary>
        /// <returns>Der objektbaustein inhalt als Zeileninformation</returns>
        public override string ToString()
        {
            return AutomaticMapper.SerializeAutomatically(this, this.CFeldHelper);
        }

        /// <summary>
        /// Setzen der Felder in diesem Baustein
        /// </summary>
        private FieldSet SetFelder()
        {
            FieldSet result = new FieldSet(this.Zeile, this.OffSet, 0);

            // Widths 4 + 2 + 2 + 12 add up to 20, which equals Laenge.
            result.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
            result.Add(new FieldDefinition(5, 6, 2, FiledDataTyp.Numerisch, "GDMQ"));
            result.Add(new FieldDefinition(7, 8, 2, FiledDataTyp.Numerisch, "BRNR"));
            result.Add(new FieldDefinition(9, 20, 12, FiledDataTyp.AlphaNumerisch, "VSNRZH"));

            return result;
        }
    }
}
