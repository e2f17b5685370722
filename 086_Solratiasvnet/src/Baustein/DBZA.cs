/*
 * Reads and writes a fixed-width block of working-time data whose layout depends on a version
 * string passed to the constructor and to ToString. For "07" through "11", SetFelder builds a
 * 60-character table of ten fields. For null or any other value, it builds a 76-character table of
 * twelve fields that adds a first start/end pair. SetFelder also sets Laenge, so the length checks
 * in the constructor can run only after it. After the checks, the table is stored in CFeldHelper
 * and each field's setter fills its property from the buffer.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// 3.2.7  Zusätzliche Arbeitszeitdaten
    /// </summary>
    public class DBZA : BausteinGemeinsam
    {
        #region Konstruktor - Initialize

        /// <summary>
        /// CTor ohne Parameter (2l)
        /// </summary>
        public DBZA()
        {
            // Only the block type is set here, and no buffer is parsed.
            SteinTyp = BauSteinTyp.DBZA;
        }

        /// <summary>
        /// CTor mit Parameter
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset">Offset in Datenpuffer</param>
        public DBZA(string zeile, int offset, string dslwVersion) // 21.0.0: DSLW_Wechsel2025 - DSLW-Versionsnummer ist jetzt Ein paramater für o.g. Methode
        {
            SteinTyp = BauSteinTyp.DBZA;
            // A null or empty buffer is rejected before any other state is assigned.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            
            // Laenge is not set in the constructor, because SetFelder chooses it from the version.
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // dslwVersion selects the layout: "09" gives Laenge 60, while "12" or null gives 76.
            CFeld CFeldHelper = SetFelder(dslwVersion); // 21.0.0: DSLW_Wechsel2025 - DSLW-Versionsnummer ist jetzt Ein paramater für o.g. Methode

            // This must follow SetFelder, since Laenge is only known afterwards. A 70-character
            // buffer passes with version "10" but throws with any version outside "07" to "11".
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Laenge and the last field are set in the same branch of SetFelder: 60 with MAZR-3
            // ending at 60, or 76 with MAZR3 ending at 76.
            if (Laenge != CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // This must be stored before the loop because every setter reads through
            // this.CFeldHelper.
            this.CFeldHelper = CFeldHelper;

            // Each setter is called with index 0. The loop stops when KennungKorrekt turns false,
            // leaving the remaining properties unset.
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

        private CFeld SetFelder(string dslwVersion) // 21.0.0: DSLW_Wechsel2025 - DSLW-Versionsnummer ist jetzt Ein paramater für o.g. Methode
        {
            //Intitalisieren der Felder 
            CFeld CFeldHelper = new CFeld(Zeile, OffSet);

            // 21.0.0: DSLW_Wechsel2025 - begin - Strukturunterschiede für o.g. DSLW-Versionsnummer (vor 2025)
            if (dslwVersion != null && (dslwVersion == "11" || dslwVersion == "10" || dslwVersion == "09" || dslwVersion == "08" || dslwVersion == "07"))
            {
                // StePla-Länge des "Steins"
                Laenge = 60;

                // The shorter layout has no Beginn1 or Ende1 field, so MAZR-1 follows REG-AZ
                // directly at position 14. Beginn1 and Ende1 keep whatever value they already had.
                CFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                CFeldHelper.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANZAHL-STD", SetAnzahlStunden, AnzahlStunden));
                CFeldHelper.Add(new CFeld.Feld(10, 13, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "REG-AZ", SetArbeitszeitWoech, ArbeitszeitWoech));  //12.08.15: Spezifische Felder 
                CFeldHelper.Add(new CFeld.Feld(14, 18, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR-1", SetMehrArbStd1, MehrArbStd1));
                // The second and third start/end/overtime groups repeat the 8+8+5 pattern. Each
                // group takes 21 characters: 19 to 39, then 40 to 60.
                CFeldHelper.Add(new CFeld.Feld(19, 26, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZBEGINN-2", SetBeginn2, Beginn2));
                CFeldHelper.Add(new CFeld.Feld(27, 34, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZENDE-2", SetEnde2, Ende2));
                CFeldHelper.Add(new CFeld.Feld(35, 39, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR-2", SetMehrArbStd2, MehrArbStd2));
                CFeldHelper.Add(new CFeld.Feld(40, 47, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZBEGINN-3", SetBeginn3, Beginn3));
                CFeldHelper.Add(new CFeld.Feld(48, 55, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZENDE-3", SetEnde3, Ende3));
                CFeldHelper.Add(new CFeld.Feld(56, 60, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR-3", SetMehrArbStd3, MehrArbStd3));
            }
            else
            {
            // 21.0.0: DSLW_Wechsel2025 - Ende: Strukturunterschiede für o.g. DSLW-Versionsnummer (vor 2025)
                Laenge = 76;
                // The field names here differ from the shorter layout, for example ANSTD against
                // ANZAHL-STD. The setters still work because they look up the name passed in from
                // this same table.
                CFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                CFeldHelper.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANSTD", SetAnzahlStunden, AnzahlStunden));
                CFeldHelper.Add(new CFeld.Feld(10, 13, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "REGAZ", SetArbeitszeitWoech, ArbeitszeitWoech));  //12.08.15: Spezifische Felder 
                // The added pair AZBE1/AZEN1 takes positions 14 to 29, which is 16 characters.
                // That moves every later field by 16, so MAZR1 starts at 30 instead of 14, and 60
                // + 16 = 76.
                CFeldHelper.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZBE1", SetBeginn1, Beginn1));
                CFeldHelper.Add(new CFeld.Feld(22, 29, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZEN1", SetEnde1, Ende1));
                CFeldHelper.Add(new CFeld.Feld(30, 34, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR1", SetMehrArbStd1, MehrArbStd1));
                CFeldHelper.Add(new CFeld.Feld(35, 42, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZBE2", SetBeginn2, Beginn2));
                CFeldHelper.Add(new CFeld.Feld(43, 50, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZEN2", SetEnde2, Ende2));
                CFeldHelper.Add(new CFeld.Feld(51, 55, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR2", SetMehrArbStd2, MehrArbStd2));
                CFeldHelper.Add(new CFeld.Feld(56, 63, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZBE3", SetBeginn3, Beginn3));
                CFeldHelper.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZEN3", SetEnde3, Ende3));
                // MAZR3 ends at 76, the value compared with Laenge in the constructor.
                CFeldHelper.Add(new CFeld.Feld(72, 76, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR3", SetMehrArbStd3, MehrArbStd3));
            // 21.0.0: DSLW_Wechsel2025 - Ende
            }

            // The returned table is the only link between the chosen layout and the caller, apart
            // from the Laenge side effect.
            return CFeldHelper;
        }
       
        private void SetAnzahlStunden(string name, int index)
        {
            // Each setter reads the field by the name and index it is given from the table stored
            // in CFeldHelper.
            AnzahlStunden = CFeldHelper.GetFieldValueToString(name, index);
        }

        //12.08.15
        private void SetArbeitszeitWoech(string name, int index)
        {
            ArbeitszeitWoech = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn1(string name, int index)
        {
            // This is reached only with the 76-character layout, because only that table registers
            // SetBeginn1 and SetEnde1.
            Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde1(string name, int index)
        {
            Ende1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMehrArbStd1(string name, int index)
        {
            MehrArbStd1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn2(string name, int index)
        {
            Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde2(string name, int index)
        {
            Ende2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetMehrArbStd2(string name, int index)
        {
            MehrArbStd2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetBeginn3(string name, int index)
        {
            Beginn3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde3(string name, int index)
        {
            Ende3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMehrArbStd3(string name, int index)
        {
            MehrArbStd3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        /// <summary>
        /// Anzahl Stunden
        /// </summary>
        public string AnzahlStunden { get; set; }

        //12.08.15
        public string ArbeitszeitWoech { get; set; }

        /// <summary>
        /// Beginn 1
        /// </summary>
        public string Beginn1 { get; set; }

        /// <summary>
        /// Ende 1
        /// </summary>
        public string Ende1 { get; set; }

        /// <summary>
        /// Mehrarbeitsstunden 1
        /// </summary>
        public string MehrArbStd1 { get; set; }

        /// <summary>
        /// Beginn 2
        /// </summary>
        public string Beginn2 { get; set; }

        /// <summary>
        /// Ende 2
        /// </summary>
        public string Ende2 { get; set; }

        /// <summary>
        /// Mehrarbeitsstunden 2
        /// </summary>
        public string MehrArbStd2 { get; set; }

        /// <summary>
        /// Beginn 3
        /// </summary>
        public string Beginn3 { get; set; }

        /// <summary>
        /// Ende 3
        /// </summary>
        public string Ende3 { get; set; }

        /// <summary>
        /// Mehrarbeitsstunden 3
        /// </summary>
        public string MehrArbStd3 { get; set; }

        //21.0.0: DSLW_Wechsel2025 - Begin - Neue ToString()-Methode zur Unterstützung der vorhangenen Funktionalität für DSLW-Versionsnummer (vor 2025)
        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>Ausgabe des String</returns>
        public string ToString(string versionsNr)
        {
            // Für die String Ausgabe muss Kennung immer gesetzt sein!
            Kennung = GetSteinTyp(SteinTyp);
            // The version passed here chooses the layout independently of the one used at
            // construction. SetFelder also overwrites Laenge on this object as a side effect.
            CFeld CFeldHelper = SetFelder(versionsNr);
            StringBuilder sb = new StringBuilder(String.Empty);
            foreach (CFeld.Feld f in CFeldHelper.Felder)
            {
                // Fields are appended in table order, so the result is 60 or 76 formatted
                // characters depending on the layout. This overload takes the version, and a call
                // to ToString() without an argument does not reach it.
                sb.Append(CFeldHelper.GetFieldValue(f.Name, f.FieldValue));
            }
            return sb.ToString();
        }
        // 21.0.0: DSLW_Wechsel2025 - Ende

    }
}
