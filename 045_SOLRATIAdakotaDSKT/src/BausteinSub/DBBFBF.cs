using System;
using System.Collections.Generic;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.BausteinSub
{

    #pragma warning disable 1591
    /// <summary>
    /// Bestandsfehler – Bestands- oder Grundnachweisfehler (NFH000)
    /// </summary>
    public class DBBFBF : UnterBauStein
    #pragma warning restore 1591
    {

        #pragma warning disable 1591
        /// <summary>
        /// A single 72-character alphanumeric field that fills the whole sub-block.
        /// </summary>
        [FeldName("BF")]
        public string? BestandsFehler { get; set; }
        #pragma warning restore 1591

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der zeilenstring aus dem der Baustein ausgelesen werden soll</param>
        /// <param name="offset">Beginn des Bausteines im Zeilenstring</param>
        /// <param name="index">Letztes Vorkommen des Bausteines im Zeilenstring</param>
        public DBBFBF(string zeile, int offset, int index)
        {
            // der typ des Bausteines selber
            this.SteinTyp = UnterBauStein.UnterBauSteinTyp.DBBF;

            // Zeilenstring darf nicht leer sein
            if (String.IsNullOrWhiteSpace(zeile))
            {
                // A null or blank line is rejected before the field set is built.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // der aktuelle offset im zeilenstring
            this.OffSet = offset;

            // letzter wert von maxAnzahl + 1
            this.MaxAnzahl = index + 1;

            // Anzahl des Vorkommens für diesen Baustein
            this.Anzahl = 1;

            // übergebenen wert in den diesen wert speichern
            this.Zeile = zeile;

            // die feste länge des bausteinstring
            this.Laenge = 72;

            // Laenge is assigned just above. It has to be set before these validations, which
            // check against it.
            this.CFeldHelper = this.SetFelder();
            ValidateValueLength(Zeile, Laenge);
            ValidateFieldConfiguration(this.CFeldHelper, Laenge);

            // The occurrence index is passed on, so ParseValues reads the occurrence that belongs
            // to this object.
            Dictionary<string, string> feldWerte = this.ParseValues(this.CFeldHelper, index);
            AutomaticMapper.MapAutomatically(this, feldWerte);
        }

        /// <summary>
        /// Setzen der Felder für diesen Baustein
        /// </summary>
        private FieldSet SetFelder()
        {
            // MaxAnzahl is index + 1 here, not a fixed 1 as in the top-level blocks.
            FieldSet result = new FieldSet(this.Zeile, this.OffSet, this.MaxAnzahl);

            // One field from position 1 to 72, so the field length equals Laenge.
            result.Add(new FieldDefinition(1, 72, 72, FiledDataTyp.AlphaNumerisch, "BF"));

            return result;
        }

        /// <summary>
        /// Überschreibt diese Methode zum schreiben als string
        /// </summary>
        public override string ToString()
        {
            return AutomaticMapper.SerializeAutomatically(this, this.CFeldHelper);
        }
    }
}
