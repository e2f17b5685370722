using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBSO Beschäftigungszeitraum ohne Arbeitsleistung (SOZ-ATM-0125)
    /// </summary>
    public class DBSO : BausteinGemeinsam
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public DBSO()
        {
            // Only the block type is set here; Zeile, OffSet and Laenge stay unset, so this
            // instance is meant for building output through the properties and ToString.
            SteinTyp = BauSteinTyp.DBSO;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der Eingangspuffer der Inhalt des Bausteins</param>
        /// <param name="offset">Der Offset, Startposition des Bausteins im Eingangspuffer, muss am Aufrufer erkannt werden.</param>
        public DBSO(string zeile, Int32 offset)
        {
            // der Steintyp
            SteinTyp = BauSteinTyp.DBSO;

            // prüfung ob der Eingangspuffer leer ist
            if(string.IsNullOrEmpty(zeile))
            {
                // Checked before Laenge and the field list exist, so a null or empty buffer is
                // rejected before any field is laid out.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // weise die statischen Werte zu
            Laenge = 13;
            // Field positions are counted from this offset inside the whole buffer, so the caller
            // must pass where this block begins.
            OffSet = offset;
            // A DBSO block occurs at most once per record.
            MaxAnzahl = 1;
            Anzahl = 1;

            // weise den Eingangspuffer zu
            Zeile = zeile;

            // weise die Felder zu
            var feldHelper = SetFelder();

            // prüfung ob der Eingangspuffer groß genug ist
            if(Zeile.Length < Laenge)
            {
                // The length check compares against Zeile as a whole, not Zeile minus OffSet, so a
                // buffer of 13 characters passes even when the offset leaves too few characters
                // after it.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // prüfung ob der Eingangspuffer der richtigen Länge entspricht
            if(Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                // The last field must end exactly at Laenge: with fields 1-4, 5 and 6-13 the last
                // StelleBis is 13, matching Laenge 13. Adding a field without raising Laenge trips
                // this check.
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // fordere die Felder an
            CFeldHelper = feldHelper;

            // durchlaufe die einzelnen Felder
            foreach(var feld in feldHelper.Felder)
            {
                // Das Setter Property aufrufen um den werte setzen zu können
                feld.Setter(feld.Name, 0);
                // alle restlichen Felder sind nicht in der Basis vorhanden, also keine Fehlerprüfung vornehmen
                if(!KennungKorrekt)
                {
                    // Fields are read in list order and the Kennung comes first; if it does not
                    // match, the remaining fields are left null instead of being parsed from a
                    // foreign block.
                    return;
                }
            }
        }

        /// <summary>
        /// weist die Felder zu
        /// </summary>
        /// <returns></returns>
        private CFeld SetFelder()
        {
            // Allgemeines Feldobjekt für die Konvertierung in den Ausgabepuffer
            var feld = new CFeld(Zeile, OffSet);

            // fügt die einzelnen Felder hinzu
            // Kennung
            feld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
            // Stornierung
            feld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZSTSO", SetStornierung, Stornierung, BauSteinTyp.Ohne));
            // ZeitraumBeginn
            feld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBGSO", SetZeitraumBeginn, ZeitraumBeginn, BauSteinTyp.Ohne));

            // The list order is also the output order in ToString, so positions must stay
            // ascending and gapless.
            return feld;
        }

        /// <summary>
        /// Usprünglich: Stornierung des für den Baustein aufzubauenden Beschäftigungszeitraumes.
        /// Ergänzung:		Die Angabe dient der fachlichen Begründung einer ggf. notwendigen Stornierung eines 
        /// 				bereits vorhandenen Beschäftigungszeitraumes durch eine NSEXT und ist im Rahmen 
        /// 				einer NSEXT zwingend zu belegen.
        /// 				Folgende Werte können hier belegt werden:
        ///					1 = Stornierung zukünftiger Zeiträume, 
        ///					2 = Stornierung letzter vorbehaltlicher Rechtsverordnung, 
        ///					3 = Fehler Rentenarten
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetStornierung(string name, Int32 index)
        {
            // Feld zuweisen
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Erster Kalendertag (TTMMJJJJ) des Beitragszahlungszeitraums
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetZeitraumBeginn(string name, Int32 index)
        {
            // Feld zuweisen
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        #region Eigenschaften
        /// <summary>
        /// Stornierung des für den Baustein aufzubauenden Beschäftigungszeitraumes.
        /// Ergänzung:		Die Angabe dient der fachlichen Begründung einer ggf. notwendigen Stornierung eines 
        /// 				bereits vorhandenen Beschäftigungszeitraumes durch eine NSEXT und ist im Rahmen 
        /// 				einer NSEXT zwingend zu belegen.
        /// 				Folgende Werte können hier belegt werden:
        ///					1 = Stornierung zukünftiger Zeiträume, 
        ///					2 = Stornierung letzter vorbehaltlicher Rechtsverordnung, 
        ///					3 = Fehler Rentenarten
        /// </summary>
        public string Stornierung { get; set; }

        /// <summary>
        /// Erster Kalendertag (TTMMJJJJ) des Beitragszahlungszeitraums
        /// </summary>
        public string ZeitraumBeginn { get; set; }
        #endregion

        /// <summary>
        /// Rückgabe des Strings für den Baustein der über diesen Baustein erzeugt wird
        /// </summary>
        /// <returns>String des Bausteins</returns>
        public override string ToString()
        {
            // Kennung setzen
            Kennung = GetSteinTyp(SteinTyp);

            // weise die Felder zu
            var feldHelper = SetFelder();

            // Der Ausgabe String
            var returnValue = new StringBuilder(string.Empty);

            // durchlaufe die einzelnen Felder
            foreach(var feld in feldHelper.Felder)
            {
                // Each field is rendered from the property value captured when SetFelder ran, so
                // properties must be set before ToString is called.
                returnValue.Append(feldHelper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // The result has the block's fixed width, 13 characters, when every field is padded to
            // its length.
            return returnValue.ToString();
        }
    }
}
