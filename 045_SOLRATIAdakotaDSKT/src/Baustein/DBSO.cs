using System;
using System.Collections.Generic;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    #pragma warning disable 1591
    /// <summary>
    /// Sozialversicherung – Baustein für die Rentenversicherung
    /// </summary>
    public class DBSO : BausteinGemeinsam
    #pragma warning restore 1591
    {

        #pragma warning disable 1591
        /// <summary>
        /// Bound by name to the "KENNZSTSO" field in SetFelder, so the attribute text and the field
        /// name there must match exactly.
        /// </summary>
        [FeldName("KENNZSTSO")]
        public string? Stornierung { get; set; }
        [FeldName("ZRBGSO")]
        public string? ZeitraumBeginn { get; set; }
        #pragma warning restore 1591

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der zeilenstring aus dem der Baustein ausgelesen werden soll</param>
        /// <param name="offset">Beginn des Bausteines im Zeilenstring</param>
        public DBSO(string zeile, int offset)
        {
            // der typ des Bausteines selber
            this.SteinTyp = BauSteinTyp.DBSO;

            // Zeilenstring darf nicht leer sein
            if (String.IsNullOrWhiteSpace(zeile))
            {
                // A null, empty or all-blank line is rejected before any field is read, so a DBSO
                // never exists without a source line.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // die feste länge des bausteinstring
            this.Laenge = 13;

            // der aktuelle offset im zeilenstring
            this.OffSet = offset;

            // maximale Anzahl des Vorkommens für diesen Baustein
            this.MaxAnzahl = 1;

            // Anzahl des Vorkommens für diesen Baustein
            this.Anzahl = 1;

            // übergebenen wert in den diesen wert speichern
            this.Zeile = zeile;

            // The field set is built first because both validations and the parse below read it.
            // It uses Zeile and OffSet, so those must be assigned before this call.
            this.CFeldHelper = this.SetFelder();
            this.ValidateValueLength(this.Zeile, this.Laenge);
            this.ValidateFieldConfiguration(this.CFeldHelper, this.Laenge);

            // Index 0 is passed because this block occurs at most once per line (MaxAnzahl is 1).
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

            // Layout with 1-based inclusive positions: 4 + 1 + 8 = 13 characters, which equals
            // Laenge. Changing any field means adjusting Laenge to the new sum.
            result.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
            result.Add(new FieldDefinition(5, 5, 1, FiledDataTyp.Numerisch, "KENNZSTSO"));
            result.Add(new FieldDefinition(6, 13, 8, FiledDataTyp.Numerisch, "ZRBGSO"));

            return result;
        }
    }
}
