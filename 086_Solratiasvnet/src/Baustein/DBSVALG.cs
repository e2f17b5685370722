using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBSVALG Besonderheiten für die Abrechnung (SOZ-ATM-0135)
    /// </summary>
    public class DBSVALG : BausteinGemeinsam
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public DBSVALG()
        {
            // Only the block type is set; ToString still writes the identifier DBSV, not the class
            // name.
            SteinTyp = BauSteinTyp.DBSVALG;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der Eingangspuffer der Inhalt des Bausteins</param>
        /// <param name="offset">Der Offset, Startposition des Bausteins im Eingangspuffer, muss am Aufrufer erkannt werden.</param>
        public DBSVALG(string zeile, Int32 offset)
        {
            // der Steintyp
            SteinTyp = BauSteinTyp.DBSVALG;

            // prüfung ob der Eingangspuffer leer ist
            if(string.IsNullOrEmpty(zeile))
            {
                // A null or empty buffer is rejected before the field layout is built.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // weise die statischen Werte zu
            Laenge = 27;
            // Field positions are counted from this offset inside the whole buffer; for repeated
            // blocks each instance gets its own offset.
            OffSet = offset;
            // Up to 99 of these blocks may appear in a record, unlike the other blocks here, which
            // allow one; this constructor still reads only a single occurrence.
            MaxAnzahl = 99;
            // Each instance stands for exactly one occurrence; the caller counts further
            // repetitions.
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
                // The last field ends at 27 (20 plus 8 minus 1), which must equal Laenge 27.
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
                    // If the Kennung does not match, the group and date fields are left null. When
                    // reading, the Kennung is checked against this block's own type, while
                    // ToString writes DBSV.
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
            // BeitragsGruppe
            feld.Add(new CFeld.Feld(5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BEITRAGSGRUPPE", SetBeitragsGruppe, BeitragsGruppe, BauSteinTyp.Ohne));
            // BeitragsGruppeAenderung
            feld.Add(new CFeld.Feld(9, 16, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BEITRAGSGRUPPE AENDERUNG BEGINN", SetBeitragsGruppeAenderung, BeitragsGruppeAenderung, BauSteinTyp.Ohne));
            // PersonenGruppe
            feld.Add(new CFeld.Feld(17, 19, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "PERSONENGRUPPE", SetPersonenGruppe, PersonenGruppe, BauSteinTyp.Ohne));
            // PersonenGruppeAenderung
            feld.Add(new CFeld.Feld(20, 27, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "PERSONENGRUPPE AENDERUNG BEGINN", SetPersonenGruppeAenderung, PersonenGruppeAenderung, BauSteinTyp.Ohne));

            // All four data fields are optional, so empty properties are written as blank or
            // filler values of their width, and the block keeps 27 characters.
            return feld;
        }

        /// <summary>
        /// Schlüssel zur Unterscheidung der Zugehörigkeit der Pflichtversicherten zu den einzelnen KV bzw. PV-Gruppen (TVG 3 Stelle).
        ///	Ergänzung: 	Der Schlüssel wird nicht zur Beitragsberechnung genutzt, sondern nur im Auftrag des Arbeitgebers 
        ///				zur Kennzeichnung der KV-Mitglieder (nach § 10 SGB V) auf die Versicherungsnachweiskarte ausgedruckt 
        ///				– alle anderen Personengruppen werden nicht gekennzeichnet. 
        ///				Das statische Kennzeichen für PV durch ‚0’ m.w.S. des Pos. 1 aufzufüllen.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetBeitragsGruppe(string name, Int32 index)
        {
            // Feld zuweisen
            BeitragsGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Erster Kalendertag (TTMMJJJJ) der Änderung(en)
        /// 
        /// Zu ändernder KV-Status (Beitragsgruppe)
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetBeitragsGruppeAenderung(string name, Int32 index)
        {
            // Feld zuweisen
            BeitragsGruppeAenderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Schlüssel für die Informationen zu Zugehörigkeit der Pflichtversicherten zu Personengruppen (PGR 3-stellig).
        /// Ergänzung: 	Damit werden Informationen zum gesetzlichen Versicherungsschutz (Zugehörigkeit zur gesetzlichen Kranken-, 
        ///				Arbeitslosen-, Renten- und Unfallversicherung) der Beschäftigten gegeben.
        ///				Im Auftrag des Arbeitgebers erfolgt die vereinzelte Kennzeichnung des KV-Status auf der VNK, wenn für 
        /// 			Personen die Beitragsgruppe 6 gilt (z. B. für Rentner-KVdR-Mitglieder, für Bezieher von Arbeitslosengeld, 
        /// 			ALG II und bestimmte Zahlungen), im Übrigen erfolgt in diesen Fällen keine Kennzeichnung.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetPersonenGruppe(string name, Int32 index)
        {
            // Feld zuweisen
            PersonenGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Erster Kalendertag (TTMMJJJJ) der Änderung(en)
        /// 
        /// Zu ändernde Personengruppe
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetPersonenGruppeAenderung(string name, Int32 index)
        {
            // Feld zuweisen
            PersonenGruppeAenderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        #region Eigenschaften
        /// <summary>
        /// Schlüssel zur Unterscheidung der Zugehörigkeit der Pflichtversicherten zu den einzelnen KV bzw. PV-Gruppen (TVG 3 Stelle).
        ///	Ergänzung: 	Der Schlüssel wird nicht zur Beitragsberechnung genutzt, sondern nur im Auftrag des Arbeitgebers 
        ///				zur Kennzeichnung der KV-Mitglieder (nach § 10 SGB V) auf die Versicherungsnachweiskarte ausgedruckt 
        ///				– alle anderen Personengruppen werden nicht gekennzeichnet. 
        ///				Das statische Kennzeichen für PV durch ‚0’ m.w.S. des Pos. 1 aufzufüllen.
        /// </summary>
        public string BeitragsGruppe { get; set; }

        /// <summary>
        /// Erster Kalendertag (TTMMJJJJ) der Änderung(en)
        /// 
        /// Zu ändernder KV-Status (Beitragsgruppe)
        /// </summary>
        public string BeitragsGruppeAenderung { get; set; }
        
        /// <summary>
        /// Schlüssel für die Informationen zu Zugehörigkeit der Pflichtversicherten zu Personengruppen (PGR 3-stellig).
        /// Ergänzung: 	Damit werden Informationen zum gesetzlichen Versicherungsschutz (Zugehörigkeit zur gesetzlichen Kranken-, 
        ///				Arbeitslosen-, Renten- und Unfallversicherung) der Beschäftigten gegeben.
        ///				Im Auftrag des Arbeitgebers erfolgt die vereinzelte Kennzeichnung des KV-Status auf der VNK, wenn für 
        /// 			Personen die Beitragsgruppe 6 gilt (z. B. für Rentner-KVdR-Mitglieder, für Bezieher von Arbeitslosengeld, 
        /// 			ALG II und bestimmte Zahlungen), im Übrigen erfolgt in diesen Fällen keine Kennzeichnung.
        /// </summary>
        public string PersonenGruppe { get; set; }

        /// <summary>
        /// Erster Kalendertag (TTMMJJJJ) der Änderung(en)
        /// 
        /// Zu ändernde Personengruppe
        /// </summary>
        public string PersonenGruppeAenderung { get; set; }
        #endregion

        /// <summary>
        /// Rückgabe des Strings für den Baustein der über diesen Baustein erzeugt wird
        /// </summary>
        /// <returns>String des Bausteins</returns>
        public override string ToString()
        {
            // Kennung setzen (Bausteinname DBSV, siehe Doku (proprietär: DBSVALG beim 3er Datensatz))
            Kennung = "DBSV";

            // weise die Felder zu
            var feldHelper = SetFelder();

            // Der Ausgabe String
            var returnValue = new StringBuilder(string.Empty);

            // durchlaufe die einzelnen Felder
            foreach(var feld in feldHelper.Felder)
            {
                // The fields are written in list order: 4 + 4 + 8 + 3 + 8 = 27 characters.
                returnValue.Append(feldHelper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // Output starts with DBSV, so a reader that tells blocks apart by the first four
            // characters sees it as a DBSV block.
            return returnValue.ToString();
        }
    }
}
