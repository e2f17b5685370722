/*
 * Reads and writes a fixed-width block of 18 characters that holds an identifier, an
 * eight-character date-like value, a one-character code and a five-digit numeric field. The
 * parsing constructor checks the buffer and builds the field table with SetFelder. It stores that
 * table in CFeldHelper, and each field's setter then copies its slice into a property. ToString
 * rebuilds the table from the current property values and concatenates the formatted fields in
 * position order.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// 3.2.6 Weiterbildungsumlage 
    /// </summary>
    public class DBWU : BausteinGemeinsam
    {
        #region Konstruktor - Initialize

        /// <summary>
        /// CTor ohne Parameter (2l)
        /// </summary>
        public DBWU()
        {
            // Only the block type is set here, and no buffer is parsed.
            SteinTyp = BauSteinTyp.DBWU;
        }

        /// <summary>
        /// CTor mit Parameter
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset">Offset in Datenpuffer</param>
        public DBWU(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBWU;
            // A null or empty buffer is rejected before any other state is assigned.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // 18 is the sum of the widths 4+8+1+5. It must equal the StelleBis of ESATZ, the last
            // field, or the consistency check below throws.
            Laenge = 18;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // SetFelder reads Zeile and OffSet, so they are assigned first.
            CFeld CFeldHelper = SetFelder();

            // Only the total length of zeile is checked, so a 17-character buffer throws here.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // This catches a Laenge that no longer matches where the last field in SetFelder ends.
            if (Laenge != CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // This is stored before the loop because the setters read through this.CFeldHelper.
            this.CFeldHelper = CFeldHelper;

            // Each setter runs with index 0 because only one occurrence exists (MaxAnzahl is 1).
            // Once KennungKorrekt is false, the loop breaks and the later properties stay unset.
            foreach (CFeld.Feld fd in CFeldHelper.Felder)
            {
                fd.Setter(fd.Name, 0);
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        #endregion

        #region Felder

        private CFeld SetFelder()
        {
            //Intitalisieren der Felder 
            CFeld CFeldHelper = new CFeld(Zeile, OffSet);
            CFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
            // The field is read as alphanumeric even though it holds a date, so its value is kept
            // as the raw eight characters.
            CFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DTGA", SetGueltigAb, GueltigAb));
            //Default 0 (ohne Teilnahmemonate); 1 (halbe Teilnahme); 2 (volle Teilnahmemonate); 3 (halbe Teilnahme ursprünglich Empfänger (nur wenn Erstattungssatz=03 oder 05)); 4 (volle Teilnahmemonate ursprünglich Empfänger (nur wenn Erstattungssatz=03 oder 05)); 9 (nicht (nur wenn Erstattungssatz=99))
            CFeldHelper.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEME", SetTeilnahmeAusgleich, TeilnahmeAusgleich));
            // This is the last field, and its end position 18 is the one compared with Laenge in
            // the constructor.
            CFeldHelper.Add(new CFeld.Feld(14, 18, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ESATZ", SetErstattungsSatz, ErstattungsSatz));

            return CFeldHelper;
        }

        private void SetGueltigAb(string name, int index)
        {
            // Each setter here looks up the field by the name registered in SetFelder, at the
            // given index.
            GueltigAb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTeilnahmeAusgleich(string name, int index)
        {
            TeilnahmeAusgleich = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetErstattungsSatz(string name, int index)
        {
            ErstattungsSatz = CFeldHelper.GetFieldValueToString(name, index);
        }



        #endregion

        /// <summary>
        /// Gueltig ab
        /// Datum
        /// </summary>
        public string GueltigAb { get; set; }

        /// <summary>
        /// Teilnahmemonate Ausgleichsverfahren vorhanden?
        /// </summary>
        public string TeilnahmeAusgleich { get; set; }

        /// <summary>
        /// Erstattungssätzes
        /// </summary>
        public string ErstattungsSatz { get; set; }


        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>Ausgabe des String</returns>
        public override string ToString()
        {
            // Für die String Ausgabe muss Kennung immer gesetzt sein!
            Kennung = GetSteinTyp(SteinTyp);
            // A new table built from the current properties is formatted, so values assigned after
            // construction show up in the output.
            CFeld CFeldHelper = SetFelder();
            StringBuilder sb = new StringBuilder(String.Empty);
            foreach (CFeld.Feld f in CFeldHelper.Felder)
            {
                // Fields are appended in table order, giving positions 1 to 18.
                sb.Append(CFeldHelper.GetFieldValue(f.Name, f.FieldValue));
            }
            return sb.ToString();
        }
    }
}
