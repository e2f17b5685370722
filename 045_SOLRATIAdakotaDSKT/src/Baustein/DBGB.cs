/*
 * Reads one fixed-width 120-character block of birth data from a text row and exposes its seven
 * value fields as string properties tagged with FeldName strings. The constructor checks the row,
 * builds the layout in SetFelder, validates row and layout against Laenge, parses the values into
 * a string dictionary and has AutomaticMapper fill the properties. ToString writes the properties
 * back through the same layout.
 */
using SOLRATIA.dakota.DSKT.Feld;
using System;
using SOLRATIA.dakota.DSKT.BausteinSub;
using System.Collections.Generic;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    public class DBGB : BausteinGemeinsam
    {

        /// <summary>
        /// If zeile is null, empty or only whitespace, the constructor throws ArgumentException.
        /// SteinTyp is assigned before that check because the message text is built from it.
        /// </summary>
        public DBGB(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBGB;
            if (String.IsNullOrWhiteSpace(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // SetFelder must run before both validations because it is what assigns Laenge = 120
            // in this class. Validating first would not yet see 120.
            CFeldHelper = SetFelder();
            ValidateValueLength(Zeile, Laenge);
            ValidateFieldConfiguration(CFeldHelper, Laenge);

            Dictionary<string, string> dict = ParseValues(CFeldHelper);

            AutomaticMapper.MapAutomatically(this, dict);
        }


        /// <summary>
        /// Geburtsdatum
        /// </summary>
        [FeldName("GBDT")]
        public string Geburtsdatum { get; set; }


        /// <summary>
        /// Geburtsland
        /// </summary>
        [FeldName("GBLD")]
        public string Geburtsland { get; set; }


        /// <summary>
        /// Geburtsname
        /// </summary>
        [FeldName("GBNA")]
        public string Geburtsname { get; set; }


        /// <summary>
        /// Geburtsort
        /// </summary>
        [FeldName("GBOT")]
        public string Geburtsort { get; set; }


        /// <summary>
        /// Geschlecht
        /// </summary>
        [FeldName("GE")]
        public string Geschlecht { get; set; }


        /// <summary>
        /// Vorsatz
        /// </summary>
        [FeldName("GBVOSA")]
        public string Vorsatz { get; set; }


        /// <summary>
        /// Namenszusatz
        /// </summary>
        [FeldName("GBNAZU")]
        public string Zusatz { get; set; }


        /// <summary>
        /// Output uses the same CFeldHelper as parsing, so a width changed in SetFelder changes
        /// both alike.
        /// </summary>
        public override string ToString()
        {
            return AutomaticMapper.SerializeAutomatically(this, CFeldHelper);
        }


        /// <summary>
        /// Positions are 1-based and inclusive, so length = end − start + 1; for example, GBNA
        /// 5..34 gives 30. The eight fields follow each other without gaps, and the last one, GBLD
        /// 118..120, ends exactly at Laenge.
        /// </summary>
        private FieldSet SetFelder()
        {
            Laenge = 120;
            var tempFe = new FieldSet(Zeile, OffSet);

            //1. KE(4) -> KE ist vier Stellen lang und beginnt mit 1. Stelle und endet auf 4. Stelle
            tempFe.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));

            //2. GBNA(30)
            tempFe.Add(new FieldDefinition(5, 34, 30, FiledDataTyp.AlphaNumerisch, "GBNA"));

            //3. GBVOSA(20)
            tempFe.Add(new FieldDefinition(35, 54, 20, FiledDataTyp.AlphaNumerisch, "GBVOSA"));

            //4. GBNAZU(20)
            tempFe.Add(new FieldDefinition(55, 74, 20, FiledDataTyp.AlphaNumerisch, "GBNAZU"));

            //5. GBDT(8)
            tempFe.Add(new FieldDefinition(75, 82, 8, FiledDataTyp.AlphaNumerisch, "GBDT"));

            //6. GE(1)
            tempFe.Add(new FieldDefinition(83, 83, 1, FiledDataTyp.AlphaNumerisch, "GE"));

            //7. GBOT(34)
            tempFe.Add(new FieldDefinition(84, 117, 34, FiledDataTyp.AlphaNumerisch, "GBOT"));

            //8. GBLD(3)
            tempFe.Add(new FieldDefinition(118, 120, 3, FiledDataTyp.AlphaNumerisch, "GBLD"));


            return tempFe;
        }
    }
}
