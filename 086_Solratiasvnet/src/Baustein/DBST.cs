using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBST Beitragszeitraum der Steuer
    /// </summary>
    public class DBST : BausteinGemeinsam
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public DBST()
        {
            // Only the block type is set here; this instance is meant for filling properties and
            // writing through ToString.
            SteinTyp = BauSteinTyp.DBST;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der Eingangspuffer der Inhalt des Bausteins</param>
        /// <param name="offset">Der Offset, Startposition des Bausteins im Eingangspuffer, muss am Aufrufer erkannt werden.</param>
        public DBST(string zeile, Int32 offset)
        {
            // der Steintyp
            SteinTyp = BauSteinTyp.DBST;

            // prüfung ob der Eingangspuffer leer ist
            if(string.IsNullOrEmpty(zeile))
            {
                // A null or empty buffer is rejected before the field layout is built.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // weise die statischen Werte zu
            Laenge = 29;
            // Field positions are counted from this offset inside the whole buffer.
            OffSet = offset;
            // A DBST block occurs at most once per record.
            MaxAnzahl = 1;
            Anzahl = 1;

            // weise den Eingangspuffer zu
            Zeile = zeile;

            // weise die Felder zu
            var feldHelper = SetFelder();

            // prüfung ob der Eingangspuffer groß genug ist
            if(Zeile.Length < Laenge)
            {
                // Compares against the full buffer length, not the part after OffSet.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // prüfung ob der Eingangspuffer der richtigen Länge entspricht
            if(Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                // The last field ends at 29 (19 plus 11 minus 1), which must equal Laenge 29;
                // changing a field width requires changing Laenge too.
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
                    // Once the Kennung read at the start does not match, the tax fields are not
                    // read and stay null.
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
            // SteuerArt
            feld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "STEUER-ART", SetSteuerArt, SteuerArt, BauSteinTyp.Ohne));
            // SteuerNrAg
            feld.Add(new CFeld.Feld(6, 18, 13, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ST-AG", SetSteuerNrAg, SteuerNrAg, BauSteinTyp.Ohne));
            // SteuerId
            feld.Add(new CFeld.Feld(19, 29, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "IDNR-AN", SetSteuerId, SteuerId, BauSteinTyp.Ohne));

            // Fields are 4 + 1 + 13 + 11 = 29 characters in this order, which is also the output
            // order.
            return feld;
        }

        /// <summary>
        /// Angabe der Besteuerungsart, ob ständligen Lohnzahlungszeitraum (1) oder sonstige Zahlungszeitraum (2)
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetSteuerArt(string name, Int32 index)
        {
            // Feld zuweisen
            SteuerArt = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Steuernummer des Arbeitgebers
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetSteuerNrAg(string name, Int32 index)
        {
            // Feld zuweisen
            SteuerNrAg = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Steueridentifikationsnummer des Ausgezahlten
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetSteuerId(string name, Int32 index)
        {
            // Feld zuweisen
            SteuerId = CFeldHelper.GetFieldValueToString(name, index);
        }

        #region Eigenschaften

        /// <summary>
        /// Angabe der Besteuerungsart, ob ständligen Lohnzahlungszeitraum (1) oder sonstige Zahlungszeitraum (2)
        /// </summary>
        public string SteuerArt { get; set; }

        /// <summary>
        /// Steuernummer des Arbeitgebers
        /// </summary>
        public string SteuerNrAg { get; set; }

        /// <summary>
        /// Steueridentifikationsnummer des Ausgezahlten
        /// </summary>
        public string SteuerId { get; set; }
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
                // Values come from the properties as they were when SetFelder ran in this call.
                returnValue.Append(feldHelper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // The result is 29 characters when every field is padded to its width.
            return returnValue.ToString();
        }
    }
}
