/*
 * Reads and writes a fixed-width block of 20 characters that holds four fields: a four-character
 * identifier, two two-digit numeric fields and a twelve-character alphanumeric number. The parsing
 * constructor checks the buffer and builds the field table with SetFelder. It stores that table in
 * CFeldHelper and then calls each field's setter, which fills the properties from the buffer.
 * ToString builds a new table from the current property values and joins the formatted fields.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// 3.2.2 Versicherungsnummern
    /// </summary>
    public class DBVR : BausteinGemeinsam
    {
        #region Konstruktor - Initialize

        /// <summary>
        /// CTor ohne Parameter (2l)
        /// </summary>
        public DBVR()
        {
            // Only the block type is set here, and no buffer is parsed.
            SteinTyp = BauSteinTyp.DBVR;
        }

        /// <summary>
        /// CTor mit Parameter
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset">Offset in Datenpuffer</param>
        public DBVR(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBVR;
            // A null or empty buffer is rejected before any other state is assigned.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // 20 is the sum of the field widths 4+2+2+12. It must equal the StelleBis of the last
            // field defined in SetFelder, or the consistency check below throws.
            Laenge = 20;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // The table is built from Zeile and OffSet, so both must be assigned before this call.
            CFeld CFeldHelper = SetFelder();

            // Only the total length of zeile is compared with Laenge, so a 19-character buffer
            // throws here.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // This guards the field table against a Laenge that does not match where its last
            // field ends.
            if (Laenge != CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // This must be assigned before the loop, because each setter reads through
            // this.CFeldHelper and not the local variable.
            this.CFeldHelper = CFeldHelper;

            // Every setter gets index 0 because MaxAnzahl is 1. The loop stops as soon as
            // KennungKorrekt is false after a setter, and the later properties are then left
            // unset.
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
            // Positions are 1-based and inclusive: 1 to 4 gives width 4. Each entry pairs a name
            // with its setter and the current value of the matching property, which is the value
            // ToString formats.
            CFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
            CFeldHelper.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GDMQ", SetAbgabegrund, Abgabegrund));
            CFeldHelper.Add(new CFeld.Feld(7, 8, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRNR", SetBereichsnummer, Bereichsnummer));
            CFeldHelper.Add(new CFeld.Feld(9, 20, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VSNRZH", SetVersicherungsnummer, Versicherungsnummer)); 
            return CFeldHelper;
        }
       
        private void SetAbgabegrund(string name, int index)
        {
            // This looks the field up by the name that SetFelder registered, so renaming a field
            // there changes what this reads.
            Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBereichsnummer(string name, int index)
        {
            Bereichsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVersicherungsnummer(string name, int index)
        {
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        /// <summary>
        /// Abgabegrund
        /// </summary>
        public string Abgabegrund { get; set; }

        /// <summary>
        /// Bereichsnummer
        /// </summary>
        public string Bereichsnummer { get; set; }

        /// <summary>
        /// Versicherungsnummer
        /// </summary>
        public string Versicherungsnummer { get; set; }

        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>Ausgabe des String</returns>
        public override string ToString()
        {
            // Für die String Ausgabe muss Kennung immer gesetzt sein!
            Kennung = GetSteinTyp(SteinTyp);
            // A new table is built so that the current property values, including the Kennung set
            // just above, are the ones formatted. The table stored by the constructor is not used
            // here.
            CFeld CFeldHelper = SetFelder();
            StringBuilder sb = new StringBuilder(String.Empty);
            foreach (CFeld.Feld f in CFeldHelper.Felder)
            {
                // Fields are appended in the order they were added, so the output follows
                // positions 1 to 20.
                sb.Append(CFeldHelper.GetFieldValue(f.Name, f.FieldValue));
            }
            return sb.ToString();
        }
    }
}
