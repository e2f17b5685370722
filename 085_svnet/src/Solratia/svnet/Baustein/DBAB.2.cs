using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// BESCHREIBUNG: Kennung DBAB
    ///               Die Kennung DBAB ist Bestandteil des Bausteins A_BA-Daten.
    ///               Die Kennung kann nur einmal pro Mitteilung auftreten.
    ///               Mit der Kennung DBAB werden Daten der Beitragsabrechnung des Arbeitgebers/gemeldeten Unternehmens an den Empfänger übermittelt.
    /// </summary>
    public class DBAB : BausteinGemeinsam
    {
        /// <summary>
        /// Die Datenbausteine DBA beinhalten Daten einer Beitragsabrechnung.
        /// </summary>
        /// <param name="zeile">
        /// Laenge = 51
        /// </param>
        /// <param name="offset">
        /// Pflichtangabe(P)
        /// </param>
        public DBAB(string zeile, int offset)
        {
            // The type is set first so that the exception messages below can name DBAB.
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBAB;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }
            // The segment is 51 wide: identifier 4, country code 3, postcode 10 and place of work
            // 34, so 4 + 3 + 10 + 34 = 51.
            Laenge = 51;
            OffSet = offset;
            MaxAnzahl = 1;
            // DBAB is allowed only once per message, so MaxAnzahl and Anzahl are both 1.
            Anzahl = 1;
            Zeile = zeile;
            CFeld cFeld = new CFeld(Zeile, OffSet);
            // The identifier has to be the first field, because the loop below stops as soon as
            // KennungKorrekt turns false after its setter has run.
            cFeld.Add(new CFeld.Feld(
                1,                                              // StelleVon
                4,                                              // StelleBis
                4,                                              // Laenge
                CFeld.Feld.DatenTyp.AlphaNumerisch,             // DatenTyp
                CFeld.Feld.ArtTyp.Mussangabe,                   // ArtTyp
                "KE",                                           // Name
                new CFeld.Feld.SetValue(SetKennung),            // Setter
                BausteinGemeinsam.BauSteinTyp.Ohne              // BausteinTyp
                ));
            cFeld.Add(new CFeld.Feld(
                5,
                7,
                3,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "LAENDERKENNZ BESCHAEFTIGUNGSORT",
                new CFeld.Feld.SetValue(SetLaenderKennz),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                8,
                17,
                10,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "PLZ BESCHAEFTIGUNGSORT",
                new CFeld.Feld.SetValue(SetPlz),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            // The place of work ends at 51 and has to remain the last field, because the length
            // check compares its StelleBis with Laenge.
            cFeld.Add(new CFeld.Feld(
                18,
                51,
                34,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "BESCHAEFTIGUNGSORT",
                new CFeld.Feld.SetValue(SetOrt),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );

            // Longer buffers are accepted, since only the first 51 characters after the offset are
            // read. Shorter buffers throw.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // This catches any mismatch between Laenge and the field table when a field width is
            // edited.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Setters run in table order with index 0. If the identifier is wrong, the loop
                // returns and the remaining properties stay null.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) { return; }
            }
        }

        /// <summary>
        /// LAENDERKENNZ BESCHAEFTIGUNGSORT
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
        /// LAENDERKENNZ BESCHAEFTIGUNGSORT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string LaenderKennz { get; private set; }

        /// <summary>
        /// PLZ BESCHAEFTIGUNGSORT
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
        /// PLZ BESCHAEFTIGUNGSORT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string Plz { get; private set; }

        /// <summary>
        /// BESCHAEFTIGUNGSORT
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
        /// BESCHAEFTIGUNGSORT
        /// Der Inhalt wird ausschließlich dem Empfänger Arbeitsentgelt des Bausteins
        /// A_BA-Daten übergeben.
        /// </summary>
        public string Ort { get; private set; }
    }
}
