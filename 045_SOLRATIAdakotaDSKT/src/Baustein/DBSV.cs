using System;
using System.Collections.Generic;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    #pragma warning disable 1591
    /// <summary>
    /// Steuerung der Mehrfachnachweisverfahren (Sv-Ausweis)
    /// </summary>
    public class DBSV : BausteinGemeinsam
    #pragma warning restore 1591
    {

        #pragma warning disable 1591
        /// <summary>
        /// Declared alphanumeric in SetFelder, unlike the numeric one-character flags in the other
        /// blocks.
        /// </summary>
        [FeldName("KENNZSVA")]
        public string? SvAusweisErstellen { get; set; }
        #pragma warning restore 1591

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der zeilenstring aus dem der Baustein ausgelesen werden soll</param>
        /// <param name="offset">Beginn des Bausteines im Zeilenstring</param>
        public DBSV(string zeile, int offset)
        {
            // der typ des Bausteines selber
            this.SteinTyp = BauSteinTyp.DBSV;

            // Zeilenstring darf nicht leer sein
            if (String.IsNullOrWhiteSpace(zeile))
            {
                // A null or blank line is rejected before any parsing starts.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // die feste länge des bausteinstring
            this.Laenge = 5;

            // der aktuelle offset im zeilenstring
            this.OffSet = offset;

            // maximale Anzahl des Vorkommens für diesen Baustein
            this.MaxAnzahl = 1;

            // Anzahl des Vorkommens für diesen Baustein
            this.Anzahl = 1;

            // übergebenen wert in den diesen wert speichern
            this.Zeile = zeile;

            // Zeile and OffSet must already be assigned, because the field set reads both.
            this.CFeldHelper = this.SetFelder();
            this.ValidateValueLength(this.Zeile, this.Laenge);
            this.ValidateFieldConfiguration(this.CFeldHelper, this.Laenge);

            // Index 0 is passed because this block occurs only once per line.
            Dictionary<string, string> feldWerte = this.ParseValues(this.CFeldHelper, 0);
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

            // Widths 4 + 1 = 5, which matches Laenge. The block is just the identifier plus one
            // flag character.
            result.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
            result.Add(new FieldDefinition(5, 5, 1, FiledDataTyp.AlphaNumerisch, "KENNZSVA"));

            return result;
        }
    }
}
