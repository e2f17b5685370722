using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// BESCHREIBUNG: Kennung DBAG
    ///               Die Kennung DBAG ist Bestandteil des Bausteins A_BA-Daten.
    ///               Die Kennung kann nur einmal pro Mitteilung auftreten.
    ///               Mit der Kennung DBAG werden Daten der Beitragsabrechnung des Arbeitgebers/gemeldeten Unternehmens an den Empfänger übermittelt.
    /// </summary>
    public class DBAG : BausteinGemeinsam
    {
        /// <summary>
        /// Die Datenbausteine DBA beinhalten Daten einer Beitragsabrechnung.
        /// </summary>
        /// <param name="zeile">
        /// Laenge = 533
        /// </param>
        /// <param name="offset">
        /// Pflichtangabe (P)
        /// </param>
        public DBAG(string zeile, int offset)
        {
            // SteinTyp is set before the empty-buffer check so the exception text can name this
            // segment through GetSteinTyp.
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBAG;
            // A null or empty buffer is rejected at once, because every later step reads from
            // Zeile and would fail with a less helpful error.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }
            // The segment is 533 characters wide, and this value must equal the StelleBis of the
            // last field added below, otherwise the constructor throws.
            Laenge = 533;
            OffSet = offset;
            // DBAG is allowed only once per message, so MaxAnzahl and Anzahl are both 1.
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            // Field positions are 1-based and relative to the offset passed in, so the same table
            // works wherever the segment starts inside a larger line.
            CFeld cFeld = new CFeld(Zeile, OffSet);
            // The identifier in positions 1 to 4 must come first, because the setter loop stops as
            // soon as KennungKorrekt turns false after reading it.
            cFeld.Add(new CFeld.Feld(
                1,                                                      // StelleVon
                4,                                                      // StelleBis
                4,                                                      // Laenge
                CFeld.Feld.DatenTyp.AlphaNumerisch,                     // DatenTyp
                CFeld.Feld.ArtTyp.Mussangabe,                           // ArtTyp
                "KE",                                                   // Name
                new CFeld.Feld.SetValue(SetKennung),                    // Setter
                BausteinGemeinsam.BauSteinTyp.Ohne                      // BausteinTyp
                ));
            // The three name fields cover 5 to 34, 35 to 64 and 65 to 94, 30 characters each, and
            // they are optional, so they may be blank.
            cFeld.Add(new CFeld.Feld(
                5,
                34,
                30,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "ARBEITGEBER-NAME1",
                new CFeld.Feld.SetValue(SetArbeitgeberName1),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                35,
                64,
                30,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "ARBEITGEBER-NAME2",
                new CFeld.Feld.SetValue(SetArbeitgeberName2),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                65,
                94,
                30,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "ARBEITGEBER-NAME3",
                new CFeld.Feld.SetValue(SetArbeitgeberName3),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            // The country code is 3 wide (95 to 97) and the postcode 10 wide (98 to 107), which
            // leaves room for postcodes from other countries.
            cFeld.Add(new CFeld.Feld(
                95,
                97,
                3,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "AG-LAENDERKENNZ",
                new CFeld.Feld.SetValue(SetLaenderKennz),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                98,
                107,
                10,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "AG-PLZ",
                new CFeld.Feld.SetValue(SetPlz),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            // Positions run without gaps: 108 to 141 for the town (34), 142 to 174 for the street
            // (33), 175 to 183 for the house number (9).
            cFeld.Add(new CFeld.Feld(
                108,
                141,
                34,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "AG-ORT",
                new CFeld.Feld.SetValue(SetOrt),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                142,
                174,
                33,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "AG-STRASSE",
                new CFeld.Feld.SetValue(SetStrasse),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                175,
                183,
                9,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "AG-HAUS-NR",
                new CFeld.Feld.SetValue(SetHausNr),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            // The address suffix takes 184 to 223 (40 characters), and it is the last optional
            // field. Every field from 224 on is mandatory.
            cFeld.Add(new CFeld.Feld(
                184,
                223,
                40,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "AG-ADR-ZUSATZ",
                new CFeld.Feld.SetValue(SetAdressZusatz),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            // The contact fields come in Entgelt/Personal pairs of equal width: names 60 each (224
            // to 343), phones 25 each (344 to 393), emails 70 each (394 to 533).
            cFeld.Add(new CFeld.Feld(
                224,
                283,
                60,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "NAME ANSPRECHPARTNER ENTGELT",
                new CFeld.Feld.SetValue(SetNameAnsprechPartnerEntgelt),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                284,
                343,
                60,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "NAME ANSPRECHPARTNER PERSONAL",
                new CFeld.Feld.SetValue(SetNameAnsprechPartnerPersonal),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                344,
                368,
                25,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "TEL-NUMMER ANSPRECHPARTNER ENTGELT",
                new CFeld.Feld.SetValue(SetTelefonAnsprechPartnerEntgelt),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                369,
                393,
                25,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "TEL-NUMMER ANSPRECHPARTNER PERSONAL",
                new CFeld.Feld.SetValue(SetTelefonAnsprechPartnerPersonal),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                394,
                463,
                70,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "E-MAIL-ADRESSE ANSPRECHPARTNER ENTGELT",
                new CFeld.Feld.SetValue(SetEmailAnsprechPartnerEntgelt),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            // This must stay the last field added, because its StelleBis 533 is checked against
            // Laenge. A field appended after it would fail that check.
            cFeld.Add(new CFeld.Feld(
                464,
                533,
                70,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "E-MAIL-ADRESSE ANSPRECHPARTNER PERSONAL",
                new CFeld.Feld.SetValue(SetEmailAnsprechPartnerPersonal),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );

            // The buffer may be longer than the segment, since more data can follow it. Only a
            // buffer that is too short is an error, for example 532 characters against 533.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // This guards the field table itself: if a field width is changed without updating
            // Laenge, construction fails instead of reading the wrong positions.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            // CFeldHelper has to be assigned before the setters run, because each setter reads its
            // value through it.
            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Index 0 is passed because DBAG occurs only once. Each setter looks its field up
                // by name, so the field names must be unique within the table.
                feld.Setter(feld.Name, 0);
                // If the identifier does not match, parsing stops early and all the properties
                // read after it stay null.
                if (!KennungKorrekt) { return; }
            }
        }

        /// <summary>
        /// ARBEITGEBER-NAME 1
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetArbeitgeberName1(string name, int index)
        {
            // The value is stored as an untrimmed string. Any trimming or blank handling depends
            // on GetFieldValueToString.
            ArbeitgeberName1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// ARBEITGEBER-NAME 1
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string ArbeitgeberName1 { get; private set; }

        /// <summary>
        /// ARBEITGEBER-NAME 2
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetArbeitgeberName2(string name, int index)
        {
            ArbeitgeberName2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// ARBEITGEBER-NAME 2
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string ArbeitgeberName2 { get; private set; }

        /// <summary>
        /// ARBEITGEBER-NAME 3
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetArbeitgeberName3(string name, int index)
        {
            ArbeitgeberName3 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// ARBEITGEBER-NAME 3
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string ArbeitgeberName3 { get; private set; }

        /// <summary>
        /// AG-LAENDERKENNZ
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetLaenderKennz(string name, int index)
        {
            LaenderKennz = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// AG-LAENDERKENNZ
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string LaenderKennz { get; private set; }

        /// <summary>
        /// AG-PLZ
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetPlz(string name, int index)
        {
            Plz = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// AG-PLZ
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string Plz { get; private set; }

        /// <summary>
        /// AG-ORT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetOrt(string name, int index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// AG-ORT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string Ort { get; private set; }

        /// <summary>
        /// AG-STRASSE
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetStrasse(string name, int index)
        {
            Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// AG-STRASSE
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string Strasse { get; private set; }

        /// <summary>
        /// AG-HAUS-NR
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetHausNr(string name, int index)
        {
            HausNr = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// AG-HAUS-NR
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string HausNr { get; private set; }

        /// <summary>
        /// AG-ADR-ZUSATZ
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAdressZusatz(string name, int index)
        {
            AdressZusatz = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// AG-ADR-ZUSATZ
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string AdressZusatz { get; private set; }

        /// <summary>
        /// NAME ANSPRECHPARTNER ENTGELT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetNameAnsprechPartnerEntgelt(string name, int index)
        {
            // This is a mandatory field, but the setter does not check for content. Any Mussangabe
            // checking depends on CFeld.
            NameAnsprechPartnerEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// NAME ANSPRECHPARTNER ENTGELT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string NameAnsprechPartnerEntgelt { get; private set; }

        /// <summary>
        /// NAME ANSPRECHPARTNER PERSONAL
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetNameAnsprechPartnerPersonal(string name, int index)
        {
            NameAnsprechPartnerPersonal = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// NAME ANSPRECHPARTNER PERSONAL
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string NameAnsprechPartnerPersonal { get; private set; }

        /// <summary>
        /// TEL-NUMMER ANSPRECHPARTNER ENTGELT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetTelefonAnsprechPartnerEntgelt(string name, int index)
        {
            TelefonAnsprechPartnerEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// TEL-NUMMER ANSPRECHPARTNER ENTGELT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string TelefonAnsprechPartnerEntgelt { get; private set; }

        /// <summary>
        /// TEL-NUMMER ANSPRECHPARTNER PERSONAL
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetTelefonAnsprechPartnerPersonal(string name, int index)
        {
            TelefonAnsprechPartnerPersonal = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// TEL-NUMMER ANSPRECHPARTNER PERSONAL
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string TelefonAnsprechPartnerPersonal { get; private set; }

        /// <summary>
        /// E-MAIL-ADRESSE ANSPRECHPARTNER ENTGELT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetEmailAnsprechPartnerEntgelt(string name, int index)
        {
            EmailAnsprechPartnerEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// E-MAIL-ADRESSE ANSPRECHPARTNER ENTGELT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string EmailAnsprechPartnerEntgelt { get; private set; }

        /// <summary>
        /// E-MAIL-ADRESSE ANSPRECHPARTNER PERSONAL
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetEmailAnsprechPartnerPersonal(string name, int index)
        {
            EmailAnsprechPartnerPersonal = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// E-MAIL-ADRESSE ANSPRECHPARTNER PERSONAL
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string EmailAnsprechPartnerPersonal { get; private set; }
    }
}
