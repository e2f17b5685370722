/*
 * Parses a fixed-width 533-character employer block from a text line into fifteen string
 * properties. These cover three name lines, the address, and the name, phone and e-mail of two
 * contact persons. The constructor checks that zeile is not null or empty, describes sixteen
 * contiguous 1-based fields in a CFeld bound to zeile and the offset, and then checks both the
 * buffer length and the layout length. After that it stores the CFeld in CFeldHelper and runs
 * every field's setter in list order. Each setter pulls its value by field name from that helper.
 */
using Solratia.svnet.Feld;
using static Solratia.svnet.Feld.CFeld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Beschreibung siehe DEÜV-Satzbeschreibung am Ende der jeweiligen Ifd Nr. Datei
    /// </summary>
    public class DBAG : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor zum Erstellen des DBAG-Steins
        /// </summary>
        public DBAG(string zeile, int offset)
        {
            #region Grunddaten-Arbeitgeber

            SteinTyp = BauSteinTyp.DBAG;

            // mit prüfen, wenn null übergeben wird.
            if (string.IsNullOrEmpty(zeile))
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            // 533 is the end position of the last field (464 to 533). The layout check below
            // throws if the two ever differ.
            Laenge = 533;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;

            CFeld feldBeschreibung = new CFeld(Zeile, OffSet);
            // The ranges follow each other without gaps. For example, NAME1 covers 5 to 34 (30
            // characters) and NAME2 starts at 35. A shifted range moves every later field's text
            // unless the following entries are shifted as well.
            feldBeschreibung.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(5, 34, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITGEBER-NAME1", SetArbeitgeberName1, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(35, 64, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITGEBER-NAME2", SetArbeitgeberName2, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(65, 94, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITGEBER-NAME3", SetArbeitgeberName3, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(95, 97, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-LAENDERKENNZ", SetLaenderKennz, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(98, 107, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-PLZ", SetPlz, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(108, 141, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-ORT", SetOrt, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(142, 174, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-STRASSE", SetStrasse, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(175, 183, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-HAUS-NR", SetHausNr, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(184, 223, 40, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AG-ADR-ZUSATZ", SetAdressZusatz, BauSteinTyp.Ohne));
            // The four contact fields from position 224 to 533 are marked Mussangabe, as is KE.
            // The address and name fields before them are Kannangabe.
            feldBeschreibung.Add(new CFeld.Feld(224, 283, 60, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME ANSPRECHPARTNER ENTGELT", SetNameAnsprechPartnerEntgelt, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(284, 343, 60, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME ANSPRECHPARTNER PERSONAL", SetNameAnsprechPartnerPersonal, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(344, 368, 25, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEL-NUMMER ANSPRECHPARTNER ENTGELT", SetTelefonAnsprechPartnerEntgelt, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(369, 393, 25, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEL-NUMMER ANSPRECHPARTNER PERSONAL", SetTelefonAnsprechPartnerPersonal, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(394, 463, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "E-MAIL-ADRESSE ANSPRECHPARTNER ENTGELT", SetEmailAnsprechPartnerEntgelt, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(464, 533, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "E-MAIL-ADRESSE ANSPRECHPARTNER PERSONAL", SetEmailAnsprechPartnerPersonal, BauSteinTyp.Ohne));

            #region Prüfungen

            // A buffer shorter than 533 characters is rejected here, before CFeldHelper is set or
            // any property is filled.
            if (Zeile.Length < Laenge)
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");

            // This only compares Laenge with the last field's StelleBis. It does not check that
            // the earlier ranges are contiguous or that their lengths add up.
            if (Laenge != feldBeschreibung.Felder[feldBeschreibung.Felder.Count - 1].StelleBis)
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            // The setters read through CFeldHelper, not through the local feldBeschreibung. The
            // assignment therefore has to come before the loop.
            CFeldHelper = feldBeschreibung;

            // Setters run in the order the fields were added, so KE (SetKennung) runs first.
            foreach (CFeld.Feld klasse in feldBeschreibung.Felder)
            {
                klasse.Setter(klasse.Name, 0);

                // When KennungKorrekt is false, the constructor leaves the loop. Every property
                // whose setter has not run yet keeps its default null.
                if (!KennungKorrekt)
                    return;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Every setter has the same (name, index) signature as the delegate stored in its Feld. It
        /// assigns the string that CFeldHelper returns for that field name and index.
        /// </summary>
        private void SetArbeitgeberName1(string name, int index)
        {
            ArbeitgeberName1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitgeberName2(string name, int index)
        {
            ArbeitgeberName2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitgeberName3(string name, int index)
        {
            ArbeitgeberName3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLaenderKennz(string name, int index)
        {
            LaenderKennz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlz(string name, int index)
        {
            Plz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasse(string name, int index)
        {
            Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHausNr(string name, int index)
        {
            HausNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAdressZusatz(string name, int index)
        {
            AdressZusatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNameAnsprechPartnerEntgelt(string name, int index)
        {
            NameAnsprechPartnerEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNameAnsprechPartnerPersonal(string name, int index)
        {
            NameAnsprechPartnerPersonal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTelefonAnsprechPartnerEntgelt(string name, int index)
        {
            TelefonAnsprechPartnerEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTelefonAnsprechPartnerPersonal(string name, int index)
        {
            TelefonAnsprechPartnerPersonal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEmailAnsprechPartnerEntgelt(string name, int index)
        {
            EmailAnsprechPartnerEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEmailAnsprechPartnerPersonal(string name, int index)
        {
            EmailAnsprechPartnerPersonal = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Each property has a private setter, so it is only filled by the constructor's loop. It
        /// stays null if the loop stopped first.
        /// </summary>
        public string ArbeitgeberName1 { get; private set; }

        public string ArbeitgeberName2 { get; private set; }

        public string ArbeitgeberName3 { get; private set; }

        public string LaenderKennz { get; private set; }

        public string Plz { get; private set; }

        public string Ort { get; private set; }

        public string Strasse { get; private set; }

        public string HausNr { get; private set; }

        public string AdressZusatz { get; private set; }

        public string NameAnsprechPartnerEntgelt { get; private set; }

        public string NameAnsprechPartnerPersonal { get; private set; }

        public string TelefonAnsprechPartnerEntgelt { get; private set; }

        public string TelefonAnsprechPartnerPersonal { get; private set; }

        public string EmailAnsprechPartnerEntgelt { get; private set; }

        public string EmailAnsprechPartnerPersonal { get; private set; }
    }
}
