using System;
using System.Collections.Generic;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    #pragma warning disable 1591
    /// <summary>
    /// Steuer-element-daten
    /// </summary>
    public class DBST : BausteinGemeinsam
    #pragma warning restore 1591
    {

        #pragma warning disable 1591
        /// <summary>
        /// Bound by name to "STEUER-ART". The property order here does not follow the order of the
        /// fields in the line.
        /// </summary>
        [FeldName("STEUER-ART")]
        public string? SteuerArt { get; set; }
        [FeldName("IDNR-AN")]
        public string? SteuerId { get; set; }
        [FeldName("ST-AG")]
        public string? SteuerNrAg { get; set; }
        #pragma warning restore 1591

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der zeilenstring aus dem der Baustein ausgelesen werden soll</param>
        /// <param name="offset">Beginn des Bausteines im Zeilenstring</param>
        public DBST(string zeile, int offset)
        {
            // der typ des Bausteines selber
            this.SteinTyp = BauSteinTyp.DBST;

            // Zeilenstring darf nicht leer sein
            if (String.IsNullOrWhiteSpace(zeile))
            {
                // A null or all-blank line is rejected before the field set is built.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // die feste länge des bausteinstring
            this.Laenge = 29;

            // der aktuelle offset im zeilenstring
            this.OffSet = offset;

            // maximale Anzahl des Vorkommens für diesen Baustein
            this.MaxAnzahl = 1;

            // Anzahl des Vorkommens für diesen Baustein
            this.Anzahl = 1;

            // übergebenen wert in den diesen wert speichern
            this.Zeile = zeile;

            // Needs Zeile and OffSet to be set already. The two validations and ParseValues all
            // work on this field set.
            this.CFeldHelper = this.SetFelder();
            this.ValidateValueLength(this.Zeile, this.Laenge);
            this.ValidateFieldConfiguration(this.CFeldHelper, this.Laenge);

            // Index 0 is passed because MaxAnzahl is 1, so there is only a single occurrence.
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

            // Widths 4 + 1 + 13 + 11 add up to 29, the Laenge set in the constructor. The field
            // named ST-AG comes before IDNR-AN in the line.
            result.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
            result.Add(new FieldDefinition(5, 5, 1, FiledDataTyp.Numerisch, "STEUER-ART"));
            result.Add(new FieldDefinition(6, 18, 13, FiledDataTyp.Numerisch, "ST-AG"));
            result.Add(new FieldDefinition(19, 29, 11, FiledDataTyp.Numerisch, "IDNR-AN"));

            return result;
        }
    }
}
