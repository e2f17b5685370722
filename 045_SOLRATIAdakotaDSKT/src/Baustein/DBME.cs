/*
 * Parses a 147-character block with a storno flag, a midijob flag, an 8-digit period start and
 * end, a 2-digit day count, a currency flag, a 6-digit amount, a 4-digit contribution group, a
 * 9-character activity key, four single-character flags, a second 6-digit amount and a
 * 93-character reserve. The constructor rejects an empty row, builds the layout, checks row and
 * layout against Laenge, parses the values and maps them onto the properties whose FeldName
 * strings match the layout names. ToString writes the properties back through the same layout.
 */
using SOLRATIA.dakota.DSKT.Feld;
using System;
using SOLRATIA.dakota.DSKT.BausteinSub;
using System.Collections.Generic;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    public class DBME : BausteinGemeinsam
    {
        /// <summary>
        /// Throws ArgumentException for a null, empty or whitespace zeile. SteinTyp is set first so
        /// the message can name the block.
        /// </summary>
        public DBME(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBME;
            if (String.IsNullOrWhiteSpace(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            Laenge = 147;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // SetFelder must come before ValidateFieldConfiguration and ParseValues, which both
            // take CFeldHelper.
            CFeldHelper = SetFelder();
            ValidateValueLength(Zeile, Laenge);
            ValidateFieldConfiguration(CFeldHelper, Laenge);

            Dictionary<string, string> dict = ParseValues(CFeldHelper);

            AutomaticMapper.MapAutomatically(this, dict);
        }

        /// <summary>
        /// Kennzeichen Meldung im Additionsverfahren
        /// </summary>
        [FeldName("KENNZEICHEN ADDITIONS-PFLEGE")]
        public string AdditionsPflege { get; set; }


        /// <summary>
        /// Beitragsgruppe
        /// </summary>
        [FeldName("BYGR")]
        public string BeitragsGruppe { get; set; }


        /// <summary>
        /// Entgeld
        /// </summary>
        [FeldName("EG")]
        public string Entgelt { get; set; }


        /// <summary>
        /// Entgeld (Januar 2021: für die Rentenversicherung)
        /// </summary>
        [FeldName("EGRB")]
        public string EntgeltRentenBerechnung { get; set; }


        /// <summary>
        /// Mehrfachbeschäftigung
        /// </summary>
        [FeldName("KENNZMF")]
        public string Mehrfachbeschaeftigung { get; set; }


        /// <summary>
        /// Midijob
        /// </summary>
        [FeldName("KENNZMIDI")]
        public string Midijob { get; set; }


        /// <summary>
        /// Rechtskreis
        /// </summary>
        [FeldName("KENNZRK")]
        public string Rechtskreis { get; set; }


        /// <summary>
        /// Reserve
        /// </summary>
        [FeldName("RESERVE")]
        public string Reserve { get; set; }


        /// <summary>
        /// Kennzeichen Saison-Arbeitnehmer
        /// </summary>
        [FeldName("KENNZSAN")]
        public string SaisonArbeitnehmer { get; set; }


        /// <summary>
        /// Kennzeichen Stornierung
        /// </summary>
        [FeldName("KENNZST")]
        public string Stornierung { get; set; }

        /// <summary>
        /// Tätigkeits-Schlüssel
        /// </summary>
        [FeldName("TTSC")]
        public string TaetigkeitsSchluessel { get; set; }


        /// <summary>
        /// Währungskennzeichen
        /// </summary>
        [FeldName("WG")]
        public string Waehrungskennzeichen { get; set; }


        /// <summary>
        /// Zahl-Tage
        /// </summary>
        [FeldName("ZLTG")]
        public string ZahlTage { get; set; }


        /// <summary>
        /// Zeitraum Beginn
        /// </summary>
        [FeldName("ZRBG")]
        public string ZeitraumBeginn { get; set; }


        /// <summary>
        /// Zeitraum Ende
        /// </summary>
        [FeldName("ZREN")]
        public string ZeitraumEnde { get; set; }


        /// <summary>
        /// Output uses the CFeldHelper that was built from Zeile and OffSet during construction.
        /// </summary>
        public override string ToString()
        {
            return AutomaticMapper.SerializeAutomatically(this, CFeldHelper);
        }

        /// <summary>
        /// There are sixteen contiguous 1-based inclusive ranges. For example, TTSC 36..44 is 44 −
        /// 36 + 1 = 9 characters, and RESERVE 55..147 closes the block exactly at Laenge.
        /// </summary>
        private FieldSet SetFelder()
        {
            var tempFe = new FieldSet(Zeile, OffSet);
            tempFe.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
            tempFe.Add(new FieldDefinition(5, 5, 1, FiledDataTyp.AlphaNumerisch, "KENNZST"));
            tempFe.Add(new FieldDefinition(6, 6, 1, FiledDataTyp.AlphaNumerisch, "KENNZMIDI"));
            tempFe.Add(new FieldDefinition(7, 14, 8, FiledDataTyp.Numerisch, "ZRBG"));
            tempFe.Add(new FieldDefinition(15, 22, 8, FiledDataTyp.Numerisch, "ZREN"));
            tempFe.Add(new FieldDefinition(23, 24, 2, FiledDataTyp.Numerisch, "ZLTG"));
            tempFe.Add(new FieldDefinition(25, 25, 1, FiledDataTyp.AlphaNumerisch, "WG"));
            tempFe.Add(new FieldDefinition(26, 31, 6, FiledDataTyp.Numerisch, "EG"));
            tempFe.Add(new FieldDefinition(32, 35, 4, FiledDataTyp.Numerisch, "BYGR"));
            tempFe.Add(new FieldDefinition(36, 44, 9, FiledDataTyp.AlphaNumerisch, "TTSC"));
            // Positions 45 to 48 are four one-character flags, in the order KENNZRK, KENNZMF, the
            // additions flag and KENNZSAN.
            tempFe.Add(new FieldDefinition(45, 45, 1, FiledDataTyp.AlphaNumerisch, "KENNZRK"));
            tempFe.Add(new FieldDefinition(46, 46, 1, FiledDataTyp.AlphaNumerisch, "KENNZMF"));
            // This key contains spaces and a hyphen, and the FeldName attribute on AdditionsPflege
            // carries the same string character for character.
            tempFe.Add(new FieldDefinition(47, 47, 1, FiledDataTyp.AlphaNumerisch, "KENNZEICHEN ADDITIONS-PFLEGE"));
            tempFe.Add(new FieldDefinition(48, 48, 1, FiledDataTyp.AlphaNumerisch, "KENNZSAN"));
            // EGRB has the same 6-digit numeric form as EG at 26..31, but it is placed after the
            // flags at 49..54.
            tempFe.Add(new FieldDefinition(49, 54, 6, FiledDataTyp.Numerisch, "EGRB"));
            tempFe.Add(new FieldDefinition(55, 147, 93, FiledDataTyp.AlphaNumerisch, "RESERVE"));

            return tempFe;
        }
    }
}
