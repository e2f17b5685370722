using System;
using System.Linq;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Bausteinklasse zur Auswertung von DBNA Steinen  
    /// </summary>
    public class DBNA : BausteinGemeinsam
    {
        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        public DBNA()
        {
            //Wichtig für ToString()
            //Anwender möchte ein Kopie des Bausteines haben --> ToString()--> Kennung instanzieren
            SteinTyp = BauSteinTyp.DBNA;
        }

        /// <summary>
        /// Konstruktor zur Auswertung einer Anlieferungszeile
        /// </summary>
        /// <param name="zeile">Die Puffer - Zeile in der die Information NAMEN DBNA enthalten sind</param>
        /// <param name="offset">Die Postion in der Anlieferungszeile an der der Baustein NAMEN beginnt</param>
        public DBNA(string zeile, int offset)
        {
            // The segment type is set before the buffer checks so that the error messages can name
            // the segment.
            SteinTyp = BauSteinTyp.DBNA;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            // A DBNA segment is 125 characters long; this value must match the end position of the
            // last field in SetFelder.
            Laenge = 125;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            // The field table is built before the length check, but it is only stored in
            // CFeldHelper once all checks have passed.
            var cfeld = SetFelder();
            // The length check looks only at the whole buffer and not at the offset; a buffer of
            // 125 characters passes even when the offset is not zero.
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
                // The identifier field comes first, so a wrong identifier stops the reading right
                // after SetKennung, and the name fields stay null.
                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Setzt die Feldbeschreibungen passend zur Anliefergungszeile in "CFeld" 
        /// </summary>
        /// <returns>Die Feldbeschreibung des Bausteins NAMEN (DBNA)</returns>
        private CFeld SetFelder()
        {
            // Positions are 1-based and inclusive, so for example 5 to 34 gives 30 characters;
            // each field starts one past the end of the field before it, and the last one ends at
            // 125.
            var cFeld = new CFeld(Zeile, OffSet);
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(5, 34, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "FMNA", SetFamilienName, FamilienName, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(35, 64, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VONA", SetVorName, VorName, BausteinGemeinsam.BauSteinTyp.Ohne));
            // Prefix, suffix, title and the change flag are conditional entries, while the
            // identifier, family name and first name are required.
            cFeld.Add(new CFeld.Feld(65, 84, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VOSA", SetVorsatz, Vorsatz, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(85, 104, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NAZU", SetZusatz, Zusatz, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(105, 124, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "TITEL", SetTitel, Titel, BausteinGemeinsam.BauSteinTyp.Ohne));
            // The single-character change flag closes the segment; its end position 125 is the
            // value the constructor compares with Laenge.
            cFeld.Add(new CFeld.Feld(125, 125, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KENNZAB", SetAenderung, Aenderung, BausteinGemeinsam.BauSteinTyp.Ohne));
            return cFeld;
        }

        /// <summary>
        /// FamilienName des Steines NAMEN
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetFamilienName(string name, int index)
        {
            FamilienName = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// VorName
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetVorName(string name, int index)
        {
            VorName = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Vorsatz
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetVorsatz(string name, int index)
        {
            Vorsatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Zusatz
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetZusatz(string name, int index)
        {
            Zusatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Titel
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetTitel(string name, int index)
        {
            Titel = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Aenderung
        /// </summary>
        /// <param name="name">Der Name des Feldes im CFeld</param>
        /// <param name="index">Der Index des Feldes im CFeld - Array</param>
        private void SetAenderung(string name, int index)
        {
            Aenderung = CFeldHelper.GetFieldValueToString(name, index);
        }
       
        /// <summary>
        /// Der FamilienName des Kunden/Beteiligten - muss
        /// </summary>
        public string FamilienName { get; set; }

        /// <summary>
        /// Der VorName des Kunden/Beteiligten - muss
        /// </summary>
        public string VorName { get; set; }

        /// <summary>
        /// Die Vorsatzkennung (f  r  von /  ) des Namen des Kunden/Beteiligten - kann
        /// </summary>
        public string Vorsatz { get; set; }

        /// <summary>
        /// Die Zusatzkennung (z. z. Herr, Frau oder Firma) des Namen des Kunden/Beteiligten - kann
        /// </summary>
        public string Zusatz { get; set; }

        /// <summary>
        /// Der akademische Titel bzw. die Anrede des Namen des Kunden/Beteiligten - kann
        /// </summary>
        public string Titel { get; set; }

        /// <summary>
        /// Aenderungsdienst wenn dieser Feld mit "A" gefüllt ist
        /// </summary>
        public string Aenderung { get; set; }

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
