using System;
using System.Linq;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Bausteinklasse zur Auswertung von DBNB Steinen  
    /// </summary>
    public class DBNB : BausteinGemeinsam
    {
        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        public DBNB()
        {
            //Wichtig für ToString()
            //Anwender möchte ein Kopie des Bausteines haben --> ToString()--> Kennung instanzieren
            SteinTyp = BauSteinTyp.DBNB;
        }

        /// <summary>
        /// Konstruktor zur Auswertung einer Anlieferungszeile
        /// </summary>
        /// <param name="zeile">Die Puffer - Zeile in der die Information Arbeitsstunden DBNB enthalten sind</param>
        /// <param name="offset">Die Postion in der Anlieferungszeile an der der Baustein Arbeitsstunden beginnt</param>
        public DBNB(string zeile, int offset)
        {
            // The segment type is set before the buffer checks so that the error messages can name
            // the segment.
            SteinTyp = BauSteinTyp.DBNB;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            // A DBNB segment is 28 characters long: a 4-character identifier plus six hour fields
            // of 4 characters each (4 + 6 × 4 = 28).
            Laenge = 28;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            // The field table is built before the length check, but it is only stored in
            // CFeldHelper once all checks have passed.
            var cfeld = SetFelder();
            // The length check looks only at the whole buffer and not at the offset; a buffer of
            // 28 characters passes even when the offset is not zero.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            //Die Länge aller Felder im Baustein und der Baustein-Stein dürfen nicht voneinander abweichen!
            if (Laenge != cfeld.Felder[cfeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }
            // The setters read through CFeldHelper, so it has to be assigned before the loop below
            // calls them.
            CFeldHelper = cfeld;
            //Die Werte ermitteln und anhand des Namens der Eigenschaft (Property) dem Feld zuweisen
            foreach (var fld in cfeld.Felder)
            {
                // The index is always 0 because MaxAnzahl is 1, so the segment never repeats
                // inside a line.
                fld.Setter(fld.Name, 0);
                // A wrong identifier stops the reading after the first field, and all six hour
                // values stay null.
                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Setzt die Feldbeschreibungen passend zur Anliefergungszeile in "CFeld" 
        /// </summary>
        /// <returns>Die Feldbeschreibung des Baustein - Arbeitsstunden (DBNB)</returns>
        private CFeld SetFelder()
        {
            // Positions are 1-based and inclusive; the six hour fields are each 4 characters wide
            // and sit back to back from 5 to 28.
            var cFeld = new CFeld(Zeile, OffSet);
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
            // The hour fields are numeric optional entries, but they are still read and stored as
            // text, so leading zeros and blanks stay as they are in the buffer.
            cFeld.Add(new CFeld.Feld(5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU1KW", SetArbeitsStunden1, ArbeitsStunden1, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(9, 12, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU2KW", SetArbeitsStunden2, ArbeitsStunden2, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(13, 16, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU3KW", SetArbeitsStunden3, ArbeitsStunden3, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(17, 20, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU4KW", SetArbeitsStunden4, ArbeitsStunden4, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(21, 24, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU5KW", SetArbeitsStunden5, ArbeitsStunden5, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(25, 28, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU6KW", SetArbeitsStunden6, ArbeitsStunden6, BauSteinTyp.Ohne));
            return cFeld;
        }

        /// <summary>
        /// Die erste Arbeitsstunde
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetArbeitsStunden1(string name, int index)
        {
            ArbeitsStunden1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Die zweite Arbeitsstunde
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetArbeitsStunden2(string name, int index)
        {
            ArbeitsStunden2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Die dritte Arbeitsstunde
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetArbeitsStunden3(string name, int index)
        {
            ArbeitsStunden3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Die vierte Arbeitsstunde
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetArbeitsStunden4(string name, int index)
        {
            ArbeitsStunden4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Die fünfte Arbeitsstunde
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetArbeitsStunden5(string name, int index)
        {
            ArbeitsStunden5 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Die sechste Arbeitsstunde
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetArbeitsStunden6(string name, int index)
        {
            ArbeitsStunden6 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Die erste Arbeitsstunde - kann
        /// </summary>
        public string ArbeitsStunden1 { get; set; }

        /// <summary>
        /// Die zweite Arbeitsstunde - kann
        /// </summary>
        public string ArbeitsStunden2 { get; set; }

        /// <summary>
        /// Die dritte Arbeitsstunde - kann
        /// </summary>
        public string ArbeitsStunden3 { get; set; }

        /// <summary>
        /// Die vierte Arbeitsstunde - kann
        /// </summary>
        public string ArbeitsStunden4 { get; set; }

        /// <summary>
        /// Die fünfte Arbeitsstunde - kann
        /// </summary>
        public string ArbeitsStunden5 { get; set; }

        /// <summary>
        /// Die sechste Arbeitsstunde - kann
        /// </summary>
        public string ArbeitsStunden6 { get; set; }

        /// <summary>
        /// Gibt den Baustein im svNET- Format aus
        /// </summary>
        /// <returns>Baustein als fortlaufender Text im svNET- Format</returns>
        public override string ToString()
        {
            // The identifier is filled in from the segment type first, so an object built with the
            // default constructor also writes a valid identifier.
            Kennung = GetSteinTyp(SteinTyp);
            // The field table is rebuilt here so that it takes the current property values and
            // does not reuse the ones read in by the constructor.
            var cfeld = SetFelder();

            var zeile = new StringBuilder(String.Empty);
            foreach (var item in cfeld.Felder)
            {
                // The fields are appended in table order, which gives exactly the fixed-width
                // layout that the parsing constructor reads.
                zeile.Append(cfeld.GetFieldValue(item.Name, item.FieldValue));
            }

            return zeile.ToString();
        }
    }
}
