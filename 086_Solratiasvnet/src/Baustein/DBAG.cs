namespace Solratia.svnet.Baustein
{
    using Solratia.svnet.Feld;
    using System;
    using System.Text;

    /// <summary>
    /// Die Repräsentation des Bausteins DBAG
    /// </summary>
    public class DBAG : BausteinGemeinsam
    {
        #region Konstruktor

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBAG"/> Klasse.
        /// </summary>
        public DBAG()
        {
            // This constructor sets only the type. Laenge, OffSet and the field helper stay unset,
            // so an instance built this way is meant to be filled through its properties and
            // written with ToString.
            this.SteinTyp = BauSteinTyp.DBAG;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBAG"/> Klasse.
        /// </summary>
        /// <param name="zeile">Die Nutzdatenzeile</param>
        /// <param name="offset">Offset innherhalb der Nutzdatenzeile.</param>
        public DBAG(string zeile, int offset)
        {
            this.SteinTyp = BauSteinTyp.DBAG;

            // A null or empty line is rejected before any length or field check runs.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // 533 is the end position of the last field, E-MAIL-ADRESSE ANSPRECHPARTNER PERSONAL
            // (464..533).
            this.Laenge = 533;
            this.OffSet = offset;
            // This record block occurs exactly once, so the field index passed to the setters is
            // always 0.
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;

            // The field list is built before the length checks because the second check reads its
            // last entry. CFeldHelper is assigned only after both checks pass.
            var feld = this.SetFelder();

            #region Längenprüfung
            // The line must hold at least 533 characters. Only the total length of the line is
            // compared here; the offset is not added in.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), this.Laenge));
            }
            else
            {
                // The last field's StelleBis must equal Laenge. The table ends at 464..533, so if
                // a field is added, removed or resized without updating Laenge (or the other way
                // round), every construction from a line throws here.
                if (this.Laenge != feld.Felder[feld.Felder.Count - 1].StelleBis)
                {
                    throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
                }
            }
            #endregion
            // This must be assigned before the loop, because every setter reads through
            // CFeldHelper.
            this.CFeldHelper = feld;

            // The setters run in table order with index 0, because MaxAnzahl is 1. Each setter
            // fills one property from its slice of the line.
            foreach (var f in feld.Felder)
            {
                //this-Felder setzen
                f.Setter(f.Name, 0);

                //wenn bereits fehler gefunden wurden dann ist es nicht mehr notwendig weiter zu machen!
                if (!this.KennungKorrekt)
                {
                    // Reading stops at the first field after which KennungKorrekt is false.
                    // Properties of the fields that follow keep their previous values, which is
                    // null for a new instance.
                    return;
                }
            }
        }

        #endregion

        /// <summary>
        /// Erstellen und Liefert das Feld
        /// </summary>
        /// <returns>Feld</returns>
        private CFeld SetFelder()
        {
            //5.1.1 Ermittlung Beitragsnachweise, Entgeltzettel, Bescheide
            var feld5 = new CFeld(Zeile, OffSet);
            // Positions are 1-based and inclusive, so the length equals StelleBis - StelleVon + 1
            // (for example 1..4 gives 4 and 5..34 gives 30). Each field starts one past the end of
            // the previous field, and the fields are added in position order.
            feld5.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            //5.1.3 Arbeitgeber-/Beitragszahler-Name
            feld5.Add(new CFeld.Feld(5, 34, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITGEBER-NAME1", this.SetArbeitgeberName1, this.ArbeitgeberName1, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld5.Add(new CFeld.Feld(35, 64, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITGEBER-NAME2", this.SetArbeitgeberName2, this.ArbeitgeberName2, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld5.Add(new CFeld.Feld(65, 94, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITGEBER-NAME3", this.SetArbeitgeberName3, this.ArbeitgeberName3, BausteinGemeinsam.BauSteinTyp.Ohne));
            //5.1.3 Arbeitgeber-/Beitragsanschrift
            feld5.Add(new CFeld.Feld(95, 97, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-LAENDERKENNZ", this.SetLaenderKennz, this.LaenderKennz, BausteinGemeinsam.BauSteinTyp.Ohne));
            // PLZ is alphanumeric and 10 wide, so postal codes with letters and codes longer than
            // five characters fit.
            feld5.Add(new CFeld.Feld(98, 107, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-PLZ", this.SetPlz, this.Plz, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld5.Add(new CFeld.Feld(108, 141, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-ORT", this.SetOrt, this.Ort, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld5.Add(new CFeld.Feld(142, 174, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-STRASSE", this.SetStrasse, this.Strasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld5.Add(new CFeld.Feld(175, 183, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-HAUS-NR", this.SetHausNr, this.HausNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld5.Add(new CFeld.Feld(184, 223, 40, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-ADR-ZUSATZ", this.SetAdressZusatz, this.AdressZusatz, BausteinGemeinsam.BauSteinTyp.Ohne));
            //5.1.4 Ansprechpartner für Nachweise
            feld5.Add(new CFeld.Feld(224, 283, 60, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME ANSPRECHPARTNER ENTGELT", this.SetNameAnsprechPartnerEntgelt, this.NameAnsprechPartnerEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
            // The contact-person fields for names, phone numbers and e-mail are marked Mussangabe,
            // while the employer name and address fields before them are Kannangabe.
            feld5.Add(new CFeld.Feld(284, 343, 60, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME ANSPRECHPARTNER PERSONAL", this.SetNameAnsprechPartnerPersonal, this.NameAnsprechPartnerPersonal, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld5.Add(new CFeld.Feld(344, 368, 25, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEL-NUMMER ANSPRECHPARTNER ENTGELT", this.SetTelefonAnsprechPartnerEntgelt, this.TelefonAnsprechPartnerEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld5.Add(new CFeld.Feld(369, 393, 25, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEL-NUMMER ANSPRECHPARTNER PERSONAL", this.SetTelefonAnsprechPartnerPersonal, this.TelefonAnsprechPartnerPersonal, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld5.Add(new CFeld.Feld(394, 463, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "E-MAIL-ADRESSE ANSPRECHPARTNER ENTGELT", this.SetEmailAnsprechPartnerEntgelt, this.EmailAnsprechPartnerEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld5.Add(new CFeld.Feld(464, 533, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "E-MAIL-ADRESSE ANSPRECHPARTNER PERSONAL", this.SetEmailAnsprechPartnerPersonal, this.EmailAnsprechPartnerPersonal, BausteinGemeinsam.BauSteinTyp.Ohne));


            return feld5;
        }

        #region Felder

        /// <summary>
        /// Das Feld 'ARBEITGEBER-NAME1'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetArbeitgeberName1(string name, int index)
        {
            // All setters follow one pattern: they read the slice named by the field and assign it
            // as a string. Adding a field means adding both a setter and a table entry, with
            // matching names.
            this.ArbeitgeberName1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'ARBEITGEBER-NAME2'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetArbeitgeberName2(string name, int index)
        {
            this.ArbeitgeberName2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'ARBEITGEBER-NAME3'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetArbeitgeberName3(string name, int index)
        {
            this.ArbeitgeberName3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'AG-LAENDERKENNZ'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetLaenderKennz(string name, int index)
        {
            this.LaenderKennz = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'AG-PLZ'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetPlz(string name, int index)
        {
            this.Plz = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'AG-ORT'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetOrt(string name, int index)
        {
            this.Ort = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'AG-STRASSE'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetStrasse(string name, int index)
        {
            this.Strasse = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'AG-HAUS-NR'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetHausNr(string name, int index)
        {
            this.HausNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'AG-ADR-ZUSATZ'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetAdressZusatz(string name, int index)
        {
            this.AdressZusatz = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'NAME ANSPRECHPARTNER ENTGELT'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetNameAnsprechPartnerEntgelt(string name, int index)
        {
            this.NameAnsprechPartnerEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'NAME ANSPRECHPARTNER PERSONAL'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetNameAnsprechPartnerPersonal(string name, int index)
        {
            this.NameAnsprechPartnerPersonal = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'TEL-NUMMER ANSPRECHPARTNER ENTGELT'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des FEldes</param>
        private void SetTelefonAnsprechPartnerEntgelt(string name, int index)
        {
            this.TelefonAnsprechPartnerEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'TEL-NUMMER ANSPRECHPARTNER PERSONAL'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des FEldes</param>
        private void SetTelefonAnsprechPartnerPersonal(string name, int index)
        {
            this.TelefonAnsprechPartnerPersonal = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'E-MAIL-ADRESSE ANSPRECHPARTNER ENTGELT'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetEmailAnsprechPartnerEntgelt(string name, int index)
        {
            this.EmailAnsprechPartnerEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld 'E-MAIL-ADRESSE ANSPRECHPARTNER PERSONAL'
        /// </summary>
        /// <param name="name">Der name des Feldes</param>
        /// <param name="index">Der index des Feldes</param>
        private void SetEmailAnsprechPartnerPersonal(string name, int index)
        {
            this.EmailAnsprechPartnerPersonal = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion Felder

        #region Eigentschaften und Felder

        /// <summary>
        /// Eigenschaft ARBEITGEBER-NAME1
        /// </summary>
        public string ArbeitgeberName1 { get; set; }

        /// <summary>
        /// Eigenschaft ARBEITGEBER-NAME2
        /// </summary>
        public string ArbeitgeberName2 { get; set; }

        /// <summary>
        /// Eigenschaft ARBEITGEBER-NAME3
        /// </summary>
        public string ArbeitgeberName3 { get; set; }

        /// <summary>
        /// Eigenschaft AG-LAENDERKENNZ
        /// </summary>
        public string LaenderKennz { get; set; }

        /// <summary>
        /// Eigenschaft AG-PLZ
        /// </summary>
        public string Plz { get; set; }

        /// <summary>
        /// Eigenschaft AG-ORT
        /// </summary>
        public string Ort { get; set; }

        /// <summary>
        /// Eigenschaft AG-STRASSE
        /// </summary>
        public string Strasse { get; set; }

        /// <summary>
        /// Eigenschaft AG-HAUS-NR
        /// </summary>
        public string HausNr { get; set; }

        /// <summary>
        /// Eigenschaft AG-ADR-ZUSATZ
        /// </summary>
        public string AdressZusatz { get; set; }

        /// <summary>
        /// Eigenschaft NAME ANSPRECHPARTNER ENTGELT
        /// </summary>
        public string NameAnsprechPartnerEntgelt { get; set; }

        /// <summary>
        /// Eigenschaft NAME ANSPRECHPARTNER PERSONAL
        /// </summary>
        public string NameAnsprechPartnerPersonal { get; set; }

        /// <summary>
        /// Eigenschaft TEL-NUMMER ANSPRECHPARTNER ENTGELT
        /// </summary>
        public string TelefonAnsprechPartnerEntgelt { get; set; }

        /// <summary>
        /// Eigenschaft TEL-NUMMER ANSPRECHPARTNER PERSONAL
        /// </summary>
        public string TelefonAnsprechPartnerPersonal { get; set; }

        /// <summary>
        /// Eigenschaft E-MAIL-ADRESSE ANSPRECHPARTNER ENTGELT
        /// </summary>
        public string EmailAnsprechPartnerEntgelt { get; set; }

        /// <summary>
        /// Eigenschaft E-MAIL-ADRESSE ANSPRECHPARTNER PERSONAL
        /// </summary>
        public string EmailAnsprechPartnerPersonal { get; set; }

        #endregion Eigenschaften

        #region Ausgabe

        /// <summary>
        /// Steine als Zeichenfolge
        /// </summary>
        /// <returns>Zeichenfolge</returns>
        public override string ToString()
        {
            // Kennung is set before the field list is built, because each field takes the
            // property's current value when it is created. Setting it afterwards would leave the
            // old value in the output.
            this.Kennung = GetSteinTyp(SteinTyp);
            // The field list is rebuilt on every call, so the output reflects property values
            // changed since construction rather than the values read from the line.
            var feld = this.SetFelder();
            
            StringBuilder output = new StringBuilder(string.Empty);

            foreach (CFeld.Feld f in feld.Felder)
            {
                // Fields are appended in the order they were added in SetFelder. That order is
                // also position order, so the concatenation gives back the 533-character layout,
                // provided GetFieldValue returns each value at its field width.
                output.Append(feld.GetFieldValue(f.Name, f.FieldValue));
            }

            return output.ToString();
        }

        #endregion
    }
}
