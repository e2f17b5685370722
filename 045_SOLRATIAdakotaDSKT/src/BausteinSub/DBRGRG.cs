/*
 * Reads one 206-character sub-block from a line string at a given offset and occurrence index, and
 * writes it back. The constructor first stores the line, the offset and MaxAnzahl, which is the
 * index plus one. It then builds the field set from those values and checks the line length and
 * field layout against 206. Next it parses the values for that index and maps them onto the string
 * properties through their FeldName attributes. ToString serializes through the same field set, so
 * reading and writing share one layout.
 */
using System;
using System.Collections.Generic;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.BausteinSub
{

    #pragma warning disable 1591
    public class DBRGRG : UnterBauStein
    #pragma warning restore 1591
    {

        #pragma warning disable 1591
        /// <summary>
        /// Each FeldName string must equal a name passed to a FieldDefinition in SetFelder, because
        /// that name is the link between a parsed field and its property.
        /// </summary>
        [FeldName("ZLTG")]
        public string? AnzahlDerTage { get; set; }
        [FeldName("BBNRAG")]
        public string? BbnrArbeitgeber { get; set; }
        [FeldName("BBNRKK")]
        public string? BbnrKrankenkasse { get; set; }
        [FeldName("BYGR")]
        public string? Beitragsgruppe { get; set; }
        [FeldName("EG")]
        public string? Entgelt { get; set; }
        [FeldName("HW")]
        public string? Hinweis { get; set; }
        [FeldName("NABE1")]
        public string? Name1 { get; set; }
        [FeldName("NABE2")]
        public string? Name2 { get; set; }
        [FeldName("OT")]
        public string? Ort { get; set; }
        [FeldName("PERSGR")]
        public string? PersonenGruppe { get; set; }
        [FeldName("PLZ")]
        public string? Postleitzahl { get; set; }
        [FeldName("PZB")]
        public string? Pzb { get; set; }
        [FeldName("STR")]
        public string? Strasse { get; set; }
        [FeldName("WG")]
        public string? Waehrung { get; set; }
        [FeldName("ZRBG")]
        public string? ZeitraumBeginn { get; set; }
        [FeldName("ZREN")]
        public string? ZeitraumEnde { get; set; }
        #pragma warning restore 1591

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der zeilenstring aus dem der Baustein ausgelesen werden soll</param>
        /// <param name="offset">Beginn des Bausteines im Zeilenstring</param>
        /// <param name="index">Letztes Vorkommen des Bausteines im Zeilenstring</param>
        public DBRGRG(string zeile, int offset, int index)
        {
            // der typ des Bausteines selber
            this.SteinTyp = UnterBauStein.UnterBauSteinTyp.DBRG;

            // Zeilenstring darf nicht leer sein
            if (String.IsNullOrWhiteSpace(zeile))
            {
                // Null, empty and whitespace-only lines all end here, and the message names the
                // block as DBRG through GetSteinTyp.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // die feste länge des bausteinstring
            this.Laenge = 206;

            // der aktuelle offset im zeilenstring
            this.OffSet = offset;

            // letzter wert von maxAnzahl + 1
            this.MaxAnzahl = index + 1;

            // Anzahl des Vorkommens für diesen Baustein
            this.Anzahl = 1;

            // übergebenen wert in den diesen wert speichern
            this.Zeile = zeile;

            // SetFelder reads Zeile, OffSet and MaxAnzahl, so it must run only after those three
            // are set above.
            this.CFeldHelper = this.SetFelder();
            this.ValidateValueLength(this.Zeile, this.Laenge);
            // The definitions cover positions 1 to 206 with no gap or overlap, so they match
            // Laenge exactly.
            this.ValidateFieldConfiguration(this.CFeldHelper, this.Laenge);

            // The index passed in selects which occurrence is parsed; index 0 gives MaxAnzahl 1 in
            // the field set.
            Dictionary<string, string> feldWerte = this.ParseValues(this.CFeldHelper, index);
            AutomaticMapper.MapAutomatically(this, feldWerte);
        }

        /// <summary>
        /// Überschreibt diese Methode zum schreiben als string
        /// </summary>
        public override string ToString()
        {
           string result = AutomaticMapper.SerializeAutomatically(this, this.CFeldHelper);
            // Anzahl starts at 1 in the constructor and grows on every call while ZeitraumBeginn
            // is not blank, so two calls leave it at 3.
            if (!string.IsNullOrWhiteSpace(this.ZeitraumBeginn))
            {
                this.Anzahl += 1;
            }

            return result;
        }

        /// <summary>
        /// Setzen der Felder in diesem Baustein
        /// </summary>
        private FieldSet SetFelder()
        {
            // Positions are 1-based and inclusive, and each length equals end minus start plus
            // one; for example, 33 to 47 gives 15.
            FieldSet result = new FieldSet(this.Zeile, this.OffSet, this.MaxAnzahl);
            result.Add(new FieldDefinition(1, 8, 8, FiledDataTyp.Numerisch, "ZRBG"));
            result.Add(new FieldDefinition(9, 16, 8, FiledDataTyp.Numerisch, "ZREN"));
            result.Add(new FieldDefinition(17, 19, 3, FiledDataTyp.Numerisch, "PERSGR"));
            result.Add(new FieldDefinition(20, 21, 2, FiledDataTyp.Numerisch, "ZLTG"));
            result.Add(new FieldDefinition(22, 22, 1, FiledDataTyp.AlphaNumerisch, "WG"));
            result.Add(new FieldDefinition(23, 28, 6, FiledDataTyp.Numerisch, "EG"));
            result.Add(new FieldDefinition(29, 32, 4, FiledDataTyp.Numerisch, "BYGR"));

            // From here the fields are mostly alphanumeric, and the last one, PZB at 188 to 206,
            // ends exactly at Laenge.
            result.Add(new FieldDefinition(33, 47, 15, FiledDataTyp.AlphaNumerisch, "BBNRAG"));
            result.Add(new FieldDefinition(48, 62, 15, FiledDataTyp.AlphaNumerisch, "BBNRKK"));
            result.Add(new FieldDefinition(63, 66, 4, FiledDataTyp.AlphaNumerisch, "HW"));
            result.Add(new FieldDefinition(67, 94, 28, FiledDataTyp.AlphaNumerisch, "NABE1"));
            result.Add(new FieldDefinition(95, 122, 28, FiledDataTyp.AlphaNumerisch, "NABE2"));
            result.Add(new FieldDefinition(123, 150, 28, FiledDataTyp.AlphaNumerisch, "STR"));
            result.Add(new FieldDefinition(151, 155, 5, FiledDataTyp.Numerisch, "PLZ"));
            result.Add(new FieldDefinition(156, 187, 32, FiledDataTyp.AlphaNumerisch, "OT"));
            result.Add(new FieldDefinition(188, 206, 19, FiledDataTyp.AlphaNumerisch, "PZB"));

            return result;
        }
    }
}
