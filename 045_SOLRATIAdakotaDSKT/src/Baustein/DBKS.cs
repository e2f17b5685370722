/*
 * Splits a 220-character block into the KE key, a single numeric flag KENNZKS and 215 characters
 * of DATEN. It then maps the parsed values onto the two properties and serializes them back
 * through the same layout.
 */
using SOLRATIA.dakota.DSKT.Feld;
using System;
using SOLRATIA.dakota.DSKT.BausteinSub;
using System.Collections.Generic;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    public class DBKS : BausteinGemeinsam
    {
        public DBKS(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBKS;
            if (String.IsNullOrWhiteSpace(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            // The total is 4 (KE) + 1 (KENNZKS) + 215 (DATEN) = 220. Changing a width in SetFelder
            // means adjusting this total too, since both validations receive it.
            Laenge = 220;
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
        /// Daten
        /// </summary>
        [FeldName("DATEN")]
        public string Daten { get; set; }


        /// <summary>
        /// Kennzeichen Daten im Sonderformat
        /// </summary>
        [FeldName("KENNZKS")]
        public string KennzeichenDaten { get; set; }



        public override string ToString()
        {
            return AutomaticMapper.SerializeAutomatically(this, CFeldHelper);
        }

        private FieldSet SetFelder()
        {
            var tempFe = new FieldSet(Zeile, OffSet);
            tempFe.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
            tempFe.Add(new FieldDefinition(5, 5, 1, FiledDataTyp.Numerisch, "KENNZKS"));
            // DATEN runs from 6 to 220, which is 220 − 6 + 1 = 215 characters, taking the whole
            // rest of the block.
            tempFe.Add(new FieldDefinition(6, 220, 215, FiledDataTyp.AlphaNumerisch, "DATEN"));

            return tempFe;
        }
    }
}
