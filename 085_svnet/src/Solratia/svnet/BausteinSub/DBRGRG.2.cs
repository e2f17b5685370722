/*
 * Parses one repetition of the DBRG sub-segment, a 206-character record of sixteen fixed-width
 * fields, from a line at a given offset. Each field definition pairs a column range with a private
 * setter. After the buffer and layout checks, the constructor stores the CFeld helper and calls
 * every setter with the repetition index. Each public property then holds the helper's string for
 * its column range. Only the first field's setter changes Anzahl.
 */
using System;

using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.BausteinSub
{
    public class DBRGRG : UnterBauStein
    {
        public DBRGRG(string zeile, int offset, int index)
        {
            SteinTyp = UnterBauSteinTyp.DBRG;

            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }

            Laenge = 206;
            OffSet = offset;
            // This is one past the repetition index, e.g. index 0 gives 1, and the helper is built
            // with this value.
            MaxAnzahl = index + 1;
            Anzahl = 1;
            Zeile = zeile;

            var cFeldHelper = new CFeld(Zeile, OffSet, MaxAnzahl);

            #region Fachliche Prüfungen

            // The fields are contiguous and in order: each start column is the previous end plus
            // one, and the last ends at 206, which the layout check below relies on. Widths are
            // end minus start plus one, e.g. 17 to 19 gives 3.
            cFeldHelper.Add(new CFeld.Feld(1, 8, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn));
            cFeldHelper.Add(new CFeld.Feld(9, 16, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde));
            cFeldHelper.Add(new CFeld.Feld(17, 19, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PERSGR", SetPersonenGruppe));
            cFeldHelper.Add(new CFeld.Feld(20, 21, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLTG", SetAnzahlDerTage));
            cFeldHelper.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrung));
            // Entgelt is kept as the 6-character string from columns 23 to 28; this class does no
            // numeric conversion.
            cFeldHelper.Add(new CFeld.Feld(23, 28, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt));
            cFeldHelper.Add(new CFeld.Feld(29, 32, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYGR", SetBeitragsgruppe));
            cFeldHelper.Add(new CFeld.Feld(33, 47, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAG", SetBbnrArbeitgeber));
            cFeldHelper.Add(new CFeld.Feld(48, 62, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRKK", SetBbnrKrankenkasse));
            // HW is the only field here marked MussangabeBedingungen; all the others are
            // Mussangabe.
            cFeldHelper.Add(new CFeld.Feld(63, 66, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "HW", SetHinweis));
            cFeldHelper.Add(new CFeld.Feld(67, 94, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NABE1", SetName1));
            cFeldHelper.Add(new CFeld.Feld(95, 122, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NABE2", SetName2));
            cFeldHelper.Add(new CFeld.Feld(123, 150, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "STR", SetStrasse));
            cFeldHelper.Add(new CFeld.Feld(151, 155, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPostleitzahl));
            cFeldHelper.Add(new CFeld.Feld(156, 187, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "OT", SetOrt));
            cFeldHelper.Add(new CFeld.Feld(188, 206, 19, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PZB", SetPzb));

            // This measures the whole line, not only the part after the offset, against the 206
            // columns.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // If a field is added, removed or moved so that the last one no longer ends at 206,
            // construction fails here instead of reading shifted columns.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(String.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            CFeldHelper = cFeldHelper;

            // Setters run in the order the fields were added, and they read through CFeldHelper,
            // so the assignment above must come first.
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                feld.Setter(feld.Name, index);
                
            }

            #endregion
        }

        #region Setter für die Felder
        /// <summary>
        /// Only this setter counts. Anzahl starts at 1 and becomes 2 when ZeitraumBeginn is
        /// non-empty; the other setters leave it unchanged.
        /// </summary>
        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);

            if (!String.IsNullOrEmpty(ZeitraumBeginn))
            {
                Anzahl++;
            }
        }

        /// <summary>
        /// Like the remaining setters, this copies the helper's value for this field name and index
        /// without further checks.
        /// </summary>
        private void SetZeitraumEnde(string name, int index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPersonenGruppe(string name, int index)
        {
            PersonenGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAnzahlDerTage(string name, int index)
        {
            AnzahlDerTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetWaehrung(string name, int index)
        {
            Waehrung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEntgelt(string name, int index)
        {
            Entgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsgruppe(string name, int index)
        {
            Beitragsgruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrArbeitgeber(string name, int index)
        {
            BbnrArbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrKrankenkasse(string name, int index)
        {
            BbnrKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHinweis(string name, int index)
        {
            Hinweis = CFeldHelper.GetFieldValueToString(name, index);
        }


        private void SetName1(string name, int index)
        {
            Name1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2(string name, int index)
        {
            Name2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasse(string name, int index)
        {
            Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPostleitzahl(string name, int index)
        {
            Postleitzahl = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPzb(string name, int index)
        {
            Pzb = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        #region Public Methoden

        /// <summary>
        /// Every property stays null until its setter runs, and the setters are only called from
        /// the constructor's loop.
        /// </summary>
        public string ZeitraumBeginn
        {
            get;
            private set;
        }

        public string ZeitraumEnde
        {
            get;
            private set;
        }

        public string PersonenGruppe
        {
            get;
            private set;
        }

        public string AnzahlDerTage
        {
            get;
            private set;
        }

        public string Waehrung
        {
            get;
            private set;
        }

        public string Entgelt
        {
            get;
            private set;
        }

        public string Beitragsgruppe
        {
            get;
            private set;
        }

        public string BbnrArbeitgeber
        {
            get;
            private set;
        }

        /// <summary>
        /// Hinweis is declared between the two Bbnr properties, though its columns, 63 to 66,
        /// follow BBNRKK. The order of the setter loop, not this declaration order, decides when it
        /// is filled.
        /// </summary>
        public string Hinweis
        {
            get;
            private set;
        }

        public string BbnrKrankenkasse
        {
            get;
            private set;
        }

        public string Name1
        {
            get;
            private set;
        }

        public string Name2
        {
            get;
            private set;
        }

        public string Strasse
        {
            get;
            private set;
        }

        public string Postleitzahl
        {
            get;
            private set;
        }

        public string Ort
        {
            get;
            private set;
        }

        /// <summary>
        /// Pzb covers the last 19 columns, 188 to 206.
        /// </summary>
        public string Pzb
        {
            get;
            private set;
        }

        #endregion
    }
}
