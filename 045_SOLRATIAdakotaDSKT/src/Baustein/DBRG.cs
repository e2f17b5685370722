/*
 * Parses a 208-character block with period, person group, day count, currency, amount,
 * contribution group, two 15-character numbers, names, address, PZB and a two-digit count ANRG,
 * followed by repeated groups in the same row. The constructor maps the fixed fields first,
 * because the number of groups comes from ANRG. It then creates one DBRGRG per group and adds up
 * their lengths in LaengeRg. ToString writes the fixed fields and then each group in list order.
 */
using SOLRATIA.dakota.DSKT.Feld;
using System;
using SOLRATIA.dakota.DSKT.BausteinSub;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    public class DBRG : BausteinGemeinsam
    {
        /// <summary>
        /// The constructor fills this list in group order, index 0 first. It stays empty when ANRG
        /// is 0 or when KennungKorrekt is false before the first group.
        /// </summary>
        public List<DBRGRG> RgDaten { get; set; } = new List<DBRGRG>();


        public DBRG(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBRG;
            if (String.IsNullOrWhiteSpace(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            Laenge = 208;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            // Starts at 0 so the loop below can sum the group lengths into it.
            LaengeRg = 0;
            Zeile = zeile;

            CFeldHelper = SetFelder();
            ValidateValueLength(Zeile, Laenge);
            ValidateFieldConfiguration(CFeldHelper, Laenge);

            Dictionary<string, string> dict = ParseValues(CFeldHelper);

            // This mapping must set AnzahlRgRaw before the loop reads AnzahlRg.
            AutomaticMapper.MapAutomatically(this, dict);

            // KennungKorrekt is checked before every group, so the loop stops as soon as it is
            // false, even if ANRG asks for more.
            for (var i = 0; i < AnzahlRg &&  KennungKorrekt; i++)
            {
                // Every group gets the same offset, OffSet + Laenge, together with its index i.
                // For example, with OffSet 0 and ANRG "02" the calls are (Zeile, 208, 0) and
                // (Zeile, 208, 1).
                var rgUp = new DBRGRG(Zeile, OffSet + Laenge, i);
                RgDaten.Add(rgUp);

                // After the loop, LaengeRg is the sum of the Laenge values of all groups that were
                // created.
                LaengeRg += rgUp.Laenge;
            }
        }


        /// <summary>
        /// Anzahl der Tage
        /// </summary>
        [FeldName("ZLTG")]
        public string AnzahlDerTage { get; set; }


        /// <summary>
        /// Anzahl Rg.Gruppen
        /// </summary>
        [FeldName("ANRG")]
        public string AnzahlRgRaw { get; set; }

        /// <summary>
        /// The raw ANRG text is parsed on each access. Null gives 0 and "02" gives 2, while blank
        /// or non-digit text makes int.Parse throw FormatException.
        /// </summary>
        public int AnzahlRg => int.Parse(AnzahlRgRaw ?? "0");

        /// <summary>
        /// BBNR Arbeitgeber
        /// </summary>
        [FeldName("BBNRAG")]
        public string BbnrArbeitgeber { get; set; }


        /// <summary>
        /// BBNR Krankenkasse
        /// </summary>
        [FeldName("BBNRKK")]
        public string BbnrKrankenkasse { get; set; }


        /// <summary>
        /// Beitragsgruppe
        /// </summary>
        [FeldName("BYGR")]
        public string Beitragsgruppe { get; set; }


        /// <summary>
        /// Entgelt
        /// </summary>
        [FeldName("EG")]
        public string Entgelt { get; set; }


        /// <summary>
        /// Holds the summed Laenge of the groups in RgDaten. It has no FeldName and no definition
        /// in SetFelder.
        /// </summary>
        public int LaengeRg { get; set; }


        /// <summary>
        /// Name1
        /// </summary>
        [FeldName("NABE1")]
        public string Name1 { get; set; }


        /// <summary>
        /// Name2
        /// </summary>
        [FeldName("NABE2")]
        public string Name2 { get; set; }


        /// <summary>
        /// Ort
        /// </summary>
        [FeldName("OT")]
        public string Ort { get; set; }


        /// <summary>
        /// Personengruppe
        /// </summary>
        [FeldName("PERSGR")]
        public string PersonenGruppe { get; set; }


        /// <summary>
        /// Postleitzahl
        /// </summary>
        [FeldName("PLZ")]
        public string Postleitzahl { get; set; }


        /// <summary>
        /// Beitragsgruppe für den Geringfügig Beschäftigten (GB)
        /// </summary>
        [FeldName("PZB")]
        public string Pzb { get; set; }


        /// <summary>
        /// Straße
        /// </summary>
        [FeldName("STR")]
        public string Strasse { get; set; }


        /// <summary>
        /// Waehrungskennzeichen
        /// </summary>
        [FeldName("WG")]
        public string Waehrung { get; set; }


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
        /// The fixed part comes first, then each group's own ToString in RgDaten order,
        /// concatenated without separators.
        /// </summary>
        public override string ToString()
        {
            var strBuild = new StringBuilder();

            strBuild.Append(AutomaticMapper.SerializeAutomatically(this, CFeldHelper));
            foreach (DBRGRG singleRes in RgDaten)
            {
                strBuild.Append(singleRes.ToString());
            }

            return strBuild.ToString();
        }

        /// <summary>
        /// There are seventeen contiguous 1-based inclusive ranges ending at 208 = Laenge; for
        /// example, PZB 188..206 is 19 characters.
        /// </summary>
        private FieldSet SetFelder()
        {
            var tempFe = new FieldSet(Zeile, OffSet);
            //1. KE(4)
            tempFe.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));

            //2. ZRBG(8)
            tempFe.Add(new FieldDefinition(5, 12, 8, FiledDataTyp.Numerisch, "ZRBG"));

            //3. ZREN(8)
            tempFe.Add(new FieldDefinition(13, 20, 8, FiledDataTyp.Numerisch, "ZREN"));

            //4. PERSGR(3)
            tempFe.Add(new FieldDefinition(21, 23, 3, FiledDataTyp.Numerisch, "PERSGR"));

            //5. ZLTG(2)
            tempFe.Add(new FieldDefinition(24, 25, 2, FiledDataTyp.Numerisch, "ZLTG"));

            //6. WG(1)
            tempFe.Add(new FieldDefinition(26, 26, 1, FiledDataTyp.AlphaNumerisch, "WG"));

            //7. EG(6)
            tempFe.Add(new FieldDefinition(27, 32, 6, FiledDataTyp.Numerisch, "EG"));

            //8. BYGR(4)
            tempFe.Add(new FieldDefinition(33, 36, 4, FiledDataTyp.Numerisch, "BYGR"));

            //9. BBNRAG(15)
            tempFe.Add(new FieldDefinition(37, 51, 15, FiledDataTyp.AlphaNumerisch, "BBNRAG"));

            //10. BBNRKK(15)
            tempFe.Add(new FieldDefinition(52, 66, 15, FiledDataTyp.AlphaNumerisch, "BBNRKK"));

            //11. NABE1(28)
            tempFe.Add(new FieldDefinition(67, 94, 28, FiledDataTyp.AlphaNumerisch, "NABE1"));

            //12. NABE2(28)
            tempFe.Add(new FieldDefinition(95, 122, 28, FiledDataTyp.AlphaNumerisch, "NABE2"));

            //13. STR(28)
            tempFe.Add(new FieldDefinition(123, 150, 28, FiledDataTyp.AlphaNumerisch, "STR"));

            //14. PLZ(5)
            tempFe.Add(new FieldDefinition(151, 155, 5, FiledDataTyp.Numerisch, "PLZ"));
            
            //15. OT(32)
            tempFe.Add(new FieldDefinition(156, 187, 32, FiledDataTyp.AlphaNumerisch, "OT"));
            
            //16. PZB(19)
            tempFe.Add(new FieldDefinition(188, 206, 19, FiledDataTyp.AlphaNumerisch, "PZB"));
            
            //17. ANRG(2)
            tempFe.Add(new FieldDefinition(207, 208, 2, FiledDataTyp.Numerisch, "ANRG"));

            // ANRG at 207..208 is the last definition and is the count the constructor uses for
            // the group loop. The groups themselves are not part of this FieldSet.
            return tempFe;
        }
    }
}
