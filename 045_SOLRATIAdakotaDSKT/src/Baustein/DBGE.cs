/*
 * Reads a 166-character block holding a two-digit numeric GEM-EIN code, two 30-character numbers
 * and a 100-character reserve. Construction checks the row, builds the layout, validates it,
 * parses the values and maps them onto the FeldName-tagged properties. ToString serializes them
 * back through the same layout.
 */
using SOLRATIA.dakota.DSKT.Feld;
using System;
using SOLRATIA.dakota.DSKT.BausteinSub;
using System.Collections.Generic;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    public class DBGE : BausteinGemeinsam
    {
        public DBGE(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBGE;
            if (String.IsNullOrWhiteSpace(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            // Unlike DBGB, the block length is fixed here before SetFelder runs, so SetFelder only
            // describes fields.
            Laenge = 166;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            CFeldHelper = SetFelder();
            ValidateValueLength(Zeile, Laenge);
            ValidateFieldConfiguration(CFeldHelper, Laenge);

            Dictionary<string, string> dict = ParseValues(CFeldHelper);

            AutomaticMapper.MapAutomatically(this, dict);
        }


        /// <summary>
        /// Arbeitnehmer-Nr
        /// </summary>
        [FeldName("ANNR")]
        public string ArbeitnehmerNr { get; set; }


        /// <summary>
        /// Betriebskonten-Nr
        /// </summary>
        [FeldName("BKN")]
        public string BetriebsKontenNr { get; set; }


        /// <summary>
        /// Gemeinsame Einrichtung
        /// </summary>
        [FeldName("GEM-EIN")]
        public string GemEinrichtung { get; set; }


        /// <summary>
        /// Reserve
        /// </summary>
        [FeldName("RESERVE")]
        public string Reserve { get; set; }





        public override string ToString()
        {
            return AutomaticMapper.SerializeAutomatically(this, CFeldHelper);
        }

        /// <summary>
        /// These are five contiguous 1-based ranges: 1..4, 5..6, 7..36, 37..66 and 67..166. The
        /// last end equals Laenge, and KE has no property declared in this class.
        /// </summary>
        private FieldSet SetFelder()
        {
            var tempFe = new FieldSet(Zeile, OffSet);
            tempFe.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
            tempFe.Add(new FieldDefinition(5, 6, 2, FiledDataTyp.Numerisch, "GEM-EIN"));
            tempFe.Add(new FieldDefinition(7, 36, 30, FiledDataTyp.AlphaNumerisch, "BKN"));
            tempFe.Add(new FieldDefinition(37, 66, 30, FiledDataTyp.AlphaNumerisch, "ANNR"));
            tempFe.Add(new FieldDefinition(67, 166, 100, FiledDataTyp.AlphaNumerisch, "RESERVE"));
            return tempFe;
        }
    }
}
