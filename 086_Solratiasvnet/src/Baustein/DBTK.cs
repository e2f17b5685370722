using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBTK Beitrag, tatsächlich gezahltes Entgelt (SOZ-ATM-0102)
    /// </summary>
    public class DBTK : BausteinGemeinsam
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public DBTK()
        {
            // Only the block type is set; Laenge stays unset until SetFelder runs with a version.
            SteinTyp = BauSteinTyp.DBTK;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der Eingangspuffer der Inhalt des Bausteins</param>
        /// <param name="offset">Der Offset, Startposition des Bausteins im Eingangspuffer, muss am Aufrufer erkannt werden.</param>
        /// <param name="dslwVersion">Die Version des DSLWND</param>
        public DBTK(string zeile, Int32 offset, string dslwVersion)
        {
            // der Steintyp
            SteinTyp = BauSteinTyp.DBTK;

            // prüfung ob der Eingangspuffer leer ist
            if(string.IsNullOrEmpty(zeile))
            {
                // A null or empty buffer is rejected before the version-dependent layout is built.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // weise die statischen Werte zu (Laenge wird erst in SetFelder gesetzt)
            OffSet = offset;
            // A DBTK block occurs at most once per record.
            MaxAnzahl = 1;
            Anzahl = 1;

            // weise den Eingangspuffer zu
            Zeile = zeile;

            // weise die Felder zu
            var feldHelper = SetFelder(dslwVersion);

            // prüfung ob der Eingangspuffer groß genug ist
            if (Zeile.Length < Laenge)
            {
                // Laenge is only known at this point, because SetFelder sets it per version.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // prüfung ob der Eingangspuffer der richtigen Länge entspricht
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                // Both layouts end at their Laenge, 52 or 44, so this check only fires when a
                // layout and its Laenge drift apart.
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
                    // If the Kennung does not match, the amount fields are left null.
                    return;
                }
            }
        }

        /// <summary>
        /// weist die Felder zu
        /// </summary>
        /// <param name="dslwVersion">Die Version des DSLWND</param>
        /// <returns></returns>
        private CFeld SetFelder(string dslwVersion)
        {
            // Allgemeines Feldobjekt für die Konvertierung in den Ausgabepuffer
            var feld = new CFeld(Zeile, OffSet);

            // fügt die einzelnen Felder hinzu
            // Kennung
            feld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));

            // The layout depends on the version string. Only the exact two-digit values listed get
            // the top-up field; any other value, null included, falls into the shorter layout.
            switch(dslwVersion)
            {
                case "11":
                case "10":
                case "09":
                case "08":
                case "07":
                    // Five 8-character amounts plus the 8-character top-up after the 4-character
                    // Kennung: 4 + 6 × 8 = 52.
                    Laenge = 52;

                    // BruttoSoll
                    feld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRSO", SetBruttoSoll, BruttoSoll, BauSteinTyp.Ohne));
                    // NettoSoll
                    feld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NESO", SetNettoSoll, NettoSoll, BauSteinTyp.Ohne));
                    // TransferKug
                    feld.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TRKU", SetTransferKug, TransferKug, BauSteinTyp.Ohne));
                    // BruttoIst
                    feld.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRIS", SetBruttoIst, BruttoIst, BauSteinTyp.Ohne));
                    // NettoIst
                    feld.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NEIS", SetNettoIst, NettoIst, BauSteinTyp.Ohne));
                    // Aufstockungsbetrag
                    feld.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AUF-STOCKUNGS-BETRAG", SetAufstockungsBetrag, AufstockungsBetrag, BauSteinTyp.Ohne));
                    // The first five amounts sit at the same positions in both layouts, so only
                    // the top-up depends on the version.
                    break;
                default:
                {
                    // No top-up field: 4 + 5 × 8 = 44, and AufstockungsBetrag is neither read nor
                    // written.
                    Laenge = 44;

                    // BruttoSoll
                    feld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRSO", SetBruttoSoll, BruttoSoll, BauSteinTyp.Ohne));
                    // NettoSoll
                    feld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NESO", SetNettoSoll, NettoSoll, BauSteinTyp.Ohne));
                    // TransferKug
                    feld.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TRKU", SetTransferKug, TransferKug, BauSteinTyp.Ohne));
                    // BruttoIst
                    feld.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRIS", SetBruttoIst, BruttoIst, BauSteinTyp.Ohne));
                    // NettoIst
                    feld.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NEIS", SetNettoIst, NettoIst, BauSteinTyp.Ohne));

                    // In this layout AufstockungsBetrag is ignored even when it is set.
                    break;
                }
            }

            // The order of fields here is the order in which they are read and written.
            return feld;
        }

        /// <summary>
        /// Sollbrutto im Beitragszahlungszeitraum
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetBruttoSoll(string name, Int32 index)
        {
            // Feld zuweisen
            BruttoSoll = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Sollnetto im Beitragszahlungszeitraum
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetNettoSoll(string name, Int32 index)
        {
            // Feld zuweisen
            NettoSoll = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Transferkurzarbeitergeld (Sollrechnung)
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetTransferKug(string name, Int32 index)
        {
            // Feld zuweisen
            TransferKug = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Istbrutto im Beitragszahlungszeitraum
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetBruttoIst(string name, Int32 index)
        {
            // Feld zuweisen
            BruttoIst = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Istnetto im Beitragszahlungszeitraum
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetNettoIst(string name, Int32 index)
        {
            // Feld zuweisen
            NettoIst = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Betrag der Aufstockung
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index im Schema welches geholt werden soll</param>
        private void SetAufstockungsBetrag(string name, Int32 index)
        {
            // Feld zuweisen
            AufstockungsBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        #region Eigenschaften
        /// <summary>
        /// Sollbrutto im Beitragszahlungszeitraum
        /// </summary>
        public string BruttoSoll { get; set; }

        /// <summary>
        /// Sollnetto im Beitragszahlungszeitraum
        /// </summary>
        public string NettoSoll { get; set; }

        /// <summary>
        /// Transferkurzarbeitergeld (Sollrechnung)
        /// </summary>
        public string TransferKug { get; set; }

        /// <summary>
        /// Istbrutto im Beitragszahlungszeitraum
        /// </summary>
        public string BruttoIst { get; set; }

        /// <summary>
        /// Istnetto im Beitragszahlungszeitraum
        /// </summary>
        public string NettoIst { get; set; }

        /// <summary>
        /// Betrag der Aufstockung
        /// </summary>
        public string AufstockungsBetrag { get; set; }
        #endregion

        /// <summary>
        /// Rückgabe des Strings für den Baustein der über diesen Baustein erzeugt wird
        /// </summary>
        /// <param name="versionsNr">Die Versionsnummer</param>
        /// <returns>String des Bausteins</returns>
        public string ToString(string versionsNr)
        {
            // Kennung setzen
            Kennung = GetSteinTyp(SteinTyp);

            // weise die Felder zu
            var feldHelper = SetFelder(versionsNr);

            // Der Ausgabe String
            var returnValue = new StringBuilder(string.Empty);

            // durchlaufe die einzelnen Felder
            foreach(var feld in feldHelper.Felder)
            {
                // Values come from the properties as they were when SetFelder ran with versionsNr.
                returnValue.Append(feldHelper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // The width is 52 or 44 depending on versionsNr. The version passed here should match
            // the one used for reading, or the top-up is lost or added.
            return returnValue.ToString();
        }
    }
}
