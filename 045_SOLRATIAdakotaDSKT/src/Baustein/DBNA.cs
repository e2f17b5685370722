/*
 * Parses a 125-character name block into family name, first name, prefix, suffix, title and a
 * one-character change flag, all held as strings. The constructor validates the row and the
 * layout, parses the values and maps them onto the FeldName-tagged properties. ToString serializes
 * the properties through the same layout.
 */
using SOLRATIA.dakota.DSKT.Feld;
using System;
using SOLRATIA.dakota.DSKT.BausteinSub;
using System.Collections.Generic;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    public class DBNA : BausteinGemeinsam
    {
        /// <summary>
        /// A null, empty or whitespace zeile throws before any field is read. SteinTyp is set first
        /// because the message is built from it.
        /// </summary>
        public DBNA(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBNA;
            if (String.IsNullOrWhiteSpace(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            Laenge = 125;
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
        /// Kennzeichen Änderung von Anrede/Namen.
        /// </summary>
        [FeldName("KENNZAB")]
        public string Aenderung { get; set; }


        /// <summary>
        /// Familienname
        /// </summary>
        [FeldName("FMNA")]
        public string FamilienName { get; set; }


        /// <summary>
        /// Titel
        /// </summary>
        [FeldName("TITEL")]
        public string Titel { get; set; }


        /// <summary>
        /// Vorname
        /// </summary>
        [FeldName("VONA")]
        public string VorName { get; set; }


        /// <summary>
        /// Vorsatz
        /// </summary>
        [FeldName("VOSA")]
        public string Vorsatz { get; set; }


        /// <summary>
        /// Namenszusatz
        /// </summary>
        [FeldName("NAZU")]
        public string Zusatz { get; set; }


        public override string ToString()
        {
            return AutomaticMapper.SerializeAutomatically(this, CFeldHelper);
        }

        /// <summary>
        /// These are seven contiguous 1-based ranges: 4 + 30 + 30 + 20 + 20 + 20 + 1 = 125,
        /// matching Laenge. Changing a width means shifting every later start and end.
        /// </summary>
        private FieldSet SetFelder()
        {
            var tempFe = new FieldSet(Zeile, OffSet);
            tempFe.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
            tempFe.Add(new FieldDefinition(5, 34, 30, FiledDataTyp.AlphaNumerisch, "FMNA"));
            tempFe.Add(new FieldDefinition(35, 64, 30, FiledDataTyp.AlphaNumerisch, "VONA"));
            tempFe.Add(new FieldDefinition(65, 84, 20, FiledDataTyp.AlphaNumerisch, "VOSA"));
            tempFe.Add(new FieldDefinition(85, 104, 20, FiledDataTyp.AlphaNumerisch, "NAZU"));
            tempFe.Add(new FieldDefinition(105, 124, 20, FiledDataTyp.AlphaNumerisch, "TITEL"));
            // KENNZAB is the only single-position field and sits at the very end, 125..125.
            tempFe.Add(new FieldDefinition(125, 125, 1, FiledDataTyp.AlphaNumerisch, "KENNZAB"));
            return tempFe;
        }
    }
}
