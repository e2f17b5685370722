using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBSV Abgabe einer SV-Ausweiskarte durch den SV-Träger (SOZ-ATM-0127)
    /// </summary>
    public class DBSV : BausteinGemeinsam
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public DBSV()
        {
            // Only the block type is set; the instance is meant for building output.
            SteinTyp = BauSteinTyp.DBSV;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der Eingangspuffer der Inhalt des Bausteins</param>
        /// <param name="offset">Der Offset, Startposition des Bausteins im Eingangspuffer, muss am Aufrufer erkannt werden.</param>
        public DBSV(string zeile, Int32 offset)
        {
            // der Steintyp
            SteinTyp = BauSteinTyp.DBSV;

            // prüfung ob der Eingangspuffer leer ist
            if(string.IsNullOrEmpty(zeile))
            {
                // A null or empty buffer is rejected before the field layout is built.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // weise die statischen Werte zu
            Laenge = 5;
            // Field positions are counted from this offset inside the whole buffer.
            OffSet = offset;
            // A DBSV block occurs at most once per record.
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
                // The last field is the single character at position 5, so its StelleBis 5 must
                // equal Laenge 5.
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
                    // If the Kennung does not match, the marker field is left null.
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
            // SvAusweisErstellen
            feld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZSVA", SetSvAusweisErstellen, SvAusweisErstellen, BauSteinTyp.Ohne));
            // Kennung 4 characters plus one marker character give the block width 5.
            return feld;
        }

        /// <summary>
        /// Ursprünglich: Angabe für die Sozialversicherungsträger, ob ein SV-Ausweis nach § 95 SGB IV erteilt oder geändert wird;
        /// Ergänzung:	  "Markierung zur Ausweiserstellung freihändig: S = Ausweis ändern, A=Ausweis neu
        ///				  Markierung zur Ausweiserstellung im Massenverfahren: 2 = Ausweis ändern, 1=Ausweis neu"
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetSvAusweisErstellen(string name, Int32 index)
        {
            // Feld zuweisen
            SvAusweisErstellen = CFeldHelper.GetFieldValueToString(name, index);
        }


        #region Eigenschaften
        /// <summary>
        /// Ursprünglich: Angabe für die Sozialversicherungsträger, ob ein SV-Ausweis nach § 95 SGB IV erteilt oder geändert wird;
        /// Ergänzung:	  "Markierung zur Ausweiserstellung freihändig: S = Ausweis ändern, A=Ausweis neu
        ///				  Markierung zur Ausweiserstellung im Massenverfahren: 2 = Ausweis ändern, 1=Ausweis neu"
        /// </summary>
        public string SvAusweisErstellen { get; set; }
        #endregion

        /// <summary>
        /// Rückgabe des Strings für den Baustein der über diesen Baustein erzeugt wird
        /// </summary>
        /// <returns>String des Bausteins</returns>
        public override string ToString()
        {
            // The Kennung is taken from SteinTyp on every call, so a value read from the input is
            // overwritten.
            Kennung = GetSteinTyp(SteinTyp);

            // weise die Felder zu
            var feldHelper = SetFelder();

            // Der Ausgabe String
            var returnValue = new StringBuilder(string.Empty);

            // durchlaufe die einzelnen Felder
            foreach(var feld in feldHelper.Felder)
            {
                // The marker is alphanumeric, so letters as well as digits pass through unchanged.
                returnValue.Append(feldHelper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // The result is 5 characters when both fields are padded to their widths.
            return returnValue.ToString();
        }
    }
}
