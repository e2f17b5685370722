/*
 * Parses a 150-character block of contribution data: a storno flag, two 2-digit numeric fields, an
 * 8-character period start and end, several 8-character amount fields, a contribution group, a
 * legal-area flag and three reserves. The constructor rejects an empty row, builds the 20-field
 * layout in SetFelder, validates row and layout against Laenge, parses the values into a string
 * dictionary and lets AutomaticMapper assign the 19 FeldName-tagged properties. ToString rebuilds
 * the text from the properties through the same CFeldHelper, so parsing and output share one
 * layout.
 */
using SOLRATIA.dakota.DSKT.Feld;
using System;
using SOLRATIA.dakota.DSKT.BausteinSub;
using System.Collections.Generic;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    public class DBKV : BausteinGemeinsam
    {
        /// <summary>
        /// zeile must hold text: null, empty or all-whitespace input throws ArgumentException with
        /// a message naming the block type. That is why SteinTyp is set before the check.
        /// </summary>
        public DBKV(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBKV;
            if (String.IsNullOrWhiteSpace(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            Laenge = 150;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // CFeldHelper is built first because ValidateFieldConfiguration and ParseValues both
            // take it. The row and the layout are checked before any value is parsed.
            CFeldHelper = SetFelder();
            ValidateValueLength(Zeile, Laenge);
            ValidateFieldConfiguration(CFeldHelper, Laenge);

            Dictionary<string, string> dict = ParseValues(CFeldHelper);

            // Each FeldName string on the properties equals a field name from SetFelder. KE is
            // defined in the layout but has no property in this class.
            AutomaticMapper.MapAutomatically(this, dict);
        }


        /// <summary>
        /// Beitragsgruppe
        /// </summary>
        [FeldName("BGRP")]
        public string BeitragsGruppe { get; set; }


        /// <summary>
        /// Beitragsbemessungsgrundlage für das Kurzarbeitergeld
        /// </summary>
        [FeldName("BBGRU-KUG")]
        public string BeitrBemGrundlKurzarbGeld { get; set; }


        /// <summary>
        /// Beitragspflichtige Einnahmen RV
        /// </summary>
        [FeldName("BERV")]
        public string BeitrpflEinnahmenRv { get; set; }


        /// <summary>
        /// Einmaliges Entgelt im Meldezeitraum
        /// </summary>
        [FeldName("EZEG")]
        public string EinmaligesEntgelt { get; set; }


        /// <summary>
        /// Kennzeichen Gleitzone
        /// </summary>
        [FeldName("KENNZGLE-SV")]
        public string Gleitzone { get; set; }


        /// <summary>
        /// Jahresarbeitsentgelt
        /// </summary>
        [FeldName("JAHREG")]
        public string JahresEntgelt { get; set; }


        /// <summary>
        /// Kurzarbeitergeld
        /// </summary>
        [FeldName("KVGD")]
        public string KvGrund { get; set; }


        /// <summary>
        /// Laufendes Entgelt für den Abrechnungsmonat
        /// </summary>
        [FeldName("LFDEG")]
        public string LaufendesEntgelt { get; set; }


        /// <summary>
        /// Laufendes Entgelt AV
        /// </summary>
        [FeldName("LFDENTAV")]
        public string LaufendesEntgeltAv { get; set; }


        /// <summary>
        /// Sofern ein Arbeitsausfall vorliegt, dass Entgelt (Lohn zzgl. Zuschlag abzüglch gesetzlichen Zuschüsse In der Krankenvers. und Pflegeversicherung) Laufendes Entgelt KV/PV
        /// </summary>
        [FeldName("LFDENTKVPV")]
        public string LaufendesEntgeltKvPv { get; set; }


        /// <summary>
        /// Sofern ein Arbeitsausfall vorliegt, dass Entgelt (Lohn zzgl. Zuschlag abzüglch gesetzlichen Zuschüsse In der Krankenvers. und Pflegeversicherung) Laufendes Entgelt RV
        /// </summary>
        [FeldName("LFDENTRV")]
        public string LaufendesEntgeltRv { get; set; }


        /// <summary>
        /// Rechtskreis
        /// </summary>
        [FeldName("RECHTS")]
        public string Rechtskreis { get; set; }


        /// <summary>
        /// Reserve
        /// </summary>
        [FeldName("RESERVE1")]
        public string Reserve1 { get; set; }


        /// <summary>
        /// Reserve
        /// </summary>
        [FeldName("RESERVE2")]
        public string Reserve2 { get; set; }


        /// <summary>
        /// Reserve
        /// </summary>
        [FeldName("RESERVE3")]
        public string Reserve3 { get; set; }


        /// <summary>
        /// Kennzeichen Stornierung
        /// </summary>
        [FeldName("KENNZST")]
        public string Stornierung { get; set; }


        /// <summary>
        /// SV-Tage
        /// </summary>
        [FeldName("SVTG")]
        public string SvTage { get; set; }


        /// <summary>
        /// Zeitraum Beginn (KUG)
        /// </summary>
        [FeldName("ZRBG-KV")]
        public string ZeitrBeginnKv { get; set; }


        /// <summary>
        /// Zeitraum Ende (KUG)
        /// </summary>
        [FeldName("ZREN-KV")]
        public string ZeitrEndeKv { get; set; }



        /// <summary>
        /// The text is produced by the same CFeldHelper layout that was used to read the row.
        /// </summary>
        public override string ToString()
        {
            return AutomaticMapper.SerializeAutomatically(this, CFeldHelper);
        }

        /// <summary>
        /// There are twenty contiguous 1-based inclusive ranges covering 1..150, and each length
        /// equals end − start + 1. For example, ZRBG-KV 10..17 is 8 characters and RESERVE3 98..150
        /// is 53.
        /// </summary>
        private FieldSet SetFelder()
        {
            var tempFe = new FieldSet(Zeile, OffSet);
            tempFe.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
            tempFe.Add(new FieldDefinition(5, 5, 1, FiledDataTyp.AlphaNumerisch, "KENNZST"));
            tempFe.Add(new FieldDefinition(6, 7, 2, FiledDataTyp.Numerisch, "KVGD"));
            tempFe.Add(new FieldDefinition(8, 9, 2, FiledDataTyp.Numerisch, "SVTG"));
            // The period start and end and the amount fields LFDEG, EZEG and BBGRU-KUG are
            // declared Numerisch with 8 positions. The later 8-position fields, from JAHREG on,
            // are AlphaNumerisch.
            tempFe.Add(new FieldDefinition(10, 17, 8, FiledDataTyp.Numerisch, "ZRBG-KV"));
            tempFe.Add(new FieldDefinition(18, 25, 8, FiledDataTyp.Numerisch, "ZREN-KV"));
            tempFe.Add(new FieldDefinition(26, 33, 8, FiledDataTyp.Numerisch, "LFDEG"));
            tempFe.Add(new FieldDefinition(34, 41, 8, FiledDataTyp.Numerisch, "EZEG"));
            tempFe.Add(new FieldDefinition(42, 49, 8, FiledDataTyp.Numerisch, "BBGRU-KUG"));
            // Positions 50 to 52 are single characters: the KENNZGLE-SV flag and two one-character
            // reserves.
            tempFe.Add(new FieldDefinition(50, 50, 1, FiledDataTyp.Numerisch, "KENNZGLE-SV"));
            tempFe.Add(new FieldDefinition(51, 51, 1, FiledDataTyp.AlphaNumerisch, "RESERVE1"));
            tempFe.Add(new FieldDefinition(52, 52, 1, FiledDataTyp.AlphaNumerisch, "RESERVE2"));
            tempFe.Add(new FieldDefinition(53, 60, 8, FiledDataTyp.AlphaNumerisch, "JAHREG"));
            tempFe.Add(new FieldDefinition(61, 68, 8, FiledDataTyp.AlphaNumerisch, "BERV"));
            tempFe.Add(new FieldDefinition(69, 72, 4, FiledDataTyp.AlphaNumerisch, "BGRP"));
            tempFe.Add(new FieldDefinition(73, 73, 1, FiledDataTyp.AlphaNumerisch, "RECHTS"));
            tempFe.Add(new FieldDefinition(74, 81, 8, FiledDataTyp.AlphaNumerisch, "LFDENTKVPV"));
            tempFe.Add(new FieldDefinition(82, 89, 8, FiledDataTyp.AlphaNumerisch, "LFDENTRV"));
            tempFe.Add(new FieldDefinition(90, 97, 8, FiledDataTyp.AlphaNumerisch, "LFDENTAV"));
            // RESERVE3 fills the tail up to 150, so the last end equals Laenge. A new field would
            // have to take room from it to keep that total.
            tempFe.Add(new FieldDefinition(98, 150, 53, FiledDataTyp.AlphaNumerisch, "RESERVE3"));

            return tempFe;
        }
    }
}
