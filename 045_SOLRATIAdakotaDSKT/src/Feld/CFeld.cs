namespace SOLRATIA.dakota.DSKT.Feld
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    public class CFeld
    {
        public List<Feld> Felder;
        private string Zeile { get; set; }
        private int OffSet { get; set; }
        private int MaxAnzahl { get; set; }

        /// <summary>
        /// MaxAnzahl 0 means the number of repeated groups is unlimited.
        /// </summary>
        public CFeld(string zeile, int offset)
        {
            this.Zeile = zeile;
            this.OffSet = offset;
            this.MaxAnzahl = 0;
        }

        public CFeld(string zeile, int offset, int index)
        {
            this.Zeile = zeile;
            this.OffSet = offset;
            this.MaxAnzahl = index;
        }

        public void Add(Feld feld)
        {
            if (this.Felder == null)
            {
                this.Felder = new List<Feld>();
            }

            // StelleVon and StelleBis are 1-based and inclusive, so a field at 5 to 8 must have
            // Laenge 4.
            if (feld.Laenge != feld.StelleBis - feld.StelleVon + 1)
            {
                throw new ArgumentOutOfRangeException(
                    feld.Name + ". Die Länge- und Stellenangaben sind unplausibel (Länge <> Bis - Von)!");
            }

            // Fields must be added in position order with no gap or overlap: each StelleVon must
            // be exactly one past the previous StelleBis. The group-width calculation in
            // GetFieldValueToString depends on this.
            if (this.Felder.Count > 0 && this.Felder[this.Felder.Count - 1].StelleBis + 1 != feld.StelleVon)
            {
                throw new ArgumentOutOfRangeException(
                    feld.Name + ". Der Wert für \"StelleVon\" ist ungültig (Vorgänger.Bis + 1 <> Nachfolger.Von)!");
            }

            foreach (Feld t in this.Felder)
            {
                // Names are unique without regard to case, matching the case-insensitive lookup
                // used by the getters; a duplicate would make the later field unreachable.
                if (string.Compare(t.Name, feld.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    throw new ArgumentOutOfRangeException(feld.Name + ". Der Wert für \"Name\" wurde bereits vergeben!");
                }
            }

            this.Felder.Add(feld);
        }

        /// <summary>
        /// Removes every '\0' character; an input of only null characters yields an empty string.
        /// </summary>
        private static string RemoveNullChar(string value)
        {
            int gefuellt = 0;
            var buffer = new char[value.Length];
            foreach (var c in value)
            {
                if (c == '\0')
                {
                    continue; // drop it
                }

                buffer[gefuellt++] = c;
            }

            return new string(buffer, 0, gefuellt);
        }

        /// <summary>
        ///     Liest den Wert aus einem Property und gibt diesen als string zurück
        ///     -- beim Erstellen einer neuen BsbNachricht aus der NachrichtenBuilder-Klasse
        /// </summary>
        /// <param name="name">Die Tabellenspalte die gelesen / zurückgegeben werden soll</param>
        public string GetFieldValueToString(string name)
        {
            return this.GetFieldValueToString(name, 0);
        }

        /// <summary>
        ///     Liest den Wert aus einem Property und gibt diesen als string zurück
        ///     -- beim Erstellen einer neuen BsbNachricht aus der NachrichtenBuilder-Klasse
        /// </summary>
        /// <param name="name">Die Tabellenspalte die gelesen / zurückgegeben werden soll</param>
        public string GetFieldValueToString(string name, int index)
        {
            // An empty or null line gives an empty string for every field, so the int, long and
            // bool readers throw for it.
            if (string.IsNullOrEmpty(this.Zeile))
            {
                return string.Empty;
            }

            // Summing all field lengths gives the width of one repeated group; this holds only
            // because Add forces the fields to be contiguous, so the sum equals the span of the
            // group.
            int laengeDefinition = this.Felder.Sum(feld => feld.Laenge);

            foreach (Feld feld in this.Felder.Where(feld => string.Compare(name, feld.Name, StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                // -- Index der Anzahl ist größer/gleich MaxAnzahl und MaxAnzahl ist ungleich 0 
                // -- geben wir einen "Leerstring" zurück
                if (index >= this.MaxAnzahl && this.MaxAnzahl != 0)
                {
                    return string.Empty;
                }

                // -- Teste Zeilenlänge, ein int-Wert wird nicht in die Zeile geschrieben
                if (this.Zeile.Length < this.OffSet + index * laengeDefinition + feld.StelleBis)
                {
                    return string.Empty;
                }

                // -- den Wert aus den entsprechenden Länge auslesen
                string value = this.Zeile.Substring(this.OffSet + (index * laengeDefinition) + feld.StelleVon - 1, feld.Laenge);

                // Trimming happens before null characters are removed, so spaces sitting next to
                // embedded '\0' characters survive.
                value = value.Trim();
                value = RemoveNullChar(value);

                if (feld.Typ == Feld.DatenTyp.Numerisch)
                {
                    // The value is padded back to full field width: numeric fields with leading
                    // zeros, others with trailing spaces. A numeric field of width 5 holding "
                    // 42" reads as "00042"; an all-blank numeric field reads as all zeros and so
                    // parses as 0.
                    value = value.PadLeft(feld.Laenge, '0');
                }
                else
                {
                    value = value.PadRight(feld.Laenge, ' ');
                }

                return value; // -- den gefundenen Wert zurücksenden
            }

            return string.Empty;
        }

        /// <summary>
        ///     Setzt einen Wert in einer Zelle und gibt diesen als String zurück
        ///     -- beim Aufbauen einer neuen BsbNachricht aus der NachrichtenBuilder-Klasse
        /// </summary>
        /// <param name="name">Der Name, auch der Tabellenspalte, welcher eingefügt werden soll</param>
        /// <param name="value">Der Wert, der eingefügt werden soll</param>
        public string GetFieldValue(string name, object value)
        {
            foreach (Feld feld in this.Felder.Where(feld => string.Compare(name, feld.Name, StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                // -- die Länge auf den aktuellen Wert anpassen
                string sReturn = string.Empty;
                // Only the type decides the text: strings are used as given, bools become "J" or
                // "N", and anything else goes through string.Format with the current culture.
                if (value is string)
                {
                    sReturn = value as string;
                }
                else if (value is bool)
                {
                    bool bValue = (bool)value;
                    if (bValue)
                    {
                        sReturn = "J";
                    }
                    else
                    {
                        sReturn = "N";
                    }
                }
                else
                {
                    sReturn = string.Format("{0}", value);
                }

                sReturn = sReturn.Trim();
                sReturn = RemoveNullChar(sReturn);

                if (feld.Typ == Feld.DatenTyp.Numerisch)
                {
                    // Padding never shortens: a value longer than Laenge is returned at its full
                    // length, so the caller gets more characters than the field width.
                    sReturn = sReturn.PadLeft(feld.Laenge, '0');
                }
                else
                {
                    sReturn = sReturn.PadRight(feld.Laenge, ' ');
                }

                return sReturn;
            }

            // -- wenn wir hier anlangen, wurde das Feld nicht gefunden
            return string.Empty;
        }

        /// <summary>
        ///     Liest den Wert aus einem Property und gibt diesen als int zurück
        ///     -- beim Erstellen einer neuen BsbNachricht aus der NachrichtenBuilder-Klasse
        /// </summary>
        /// <param name="name">Die Tabellenspalte die gelesen / zurückgegeben werden soll</param>
        public int GetFieldValueToInt(string name)
        {
            return this.GetFieldValueToInt(name, 0);
        }

        /// <summary>
        ///     Liest den Wert aus einem Property und gibt diesen als int zurück
        ///     -- beim Erstellen einer neuen BsbNachricht aus der NachrichtenBuilder-Klasse
        /// </summary>
        /// <param name="name">Die Tabellenspalte die gelesen / zurückgegeben werden soll</param>
        public int GetFieldValueToInt(string name, int index)
        {
            // int.TryParse accepts the leading zeros added by padding, so "00042" gives 42; values
            // outside the int range fall through to the exception.
            if (int.TryParse(this.GetFieldValueToString(name, index), out int value))
            {
                return value;
            }

            // -- wenn wir hier stehen, konnten wir den Wert nicht in einen int konvertieren
            throw new Exception("Fehler in \"" + CNutzDaten.GetMethodenName() + "\" beim Konvertieren des Wertes aus \"" + name + "\"!" + Environment.NewLine + this.Zeile);
        }

        /// <summary>
        ///     Liest den Wert aus einem Property und gibt diesen als bool zurück
        ///     -- beim Erstellen einer neuen BsbNachricht aus der NachrichtenBuilder-Klasse
        /// </summary>
        public bool GetFieldValueToBool(string name)
        {
            return this.GetFieldValueToBool(name, 0);
        }

        /// <summary>
        ///     Liest den Wert aus einem Property und gibt diesen als bool zurück
        ///     -- beim Erstellen einer neuen BsbNachricht aus der NachrichtenBuilder-Klasse
        /// </summary>
        public bool GetFieldValueToBool(string name, int index)
        {
            string value = this.GetFieldValueToString(name, index);

            // An empty result means the field name was unknown, the line was empty or too short,
            // or the index was past MaxAnzahl; all of these throw rather than return false.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("Fehler in \"" + CNutzDaten.GetMethodenName() + "\" beim Konvertieren des Wertes aus \"" + name + "\"!" + Environment.NewLine + this.Zeile);
            }

            // Any value not exactly one character long counts as false, and because text fields
            // are right-padded to their width, only a field of width 1 can ever yield true.
            if (value.Length != 1)
            {
                return false;
            }

            return string.Compare(value, "J", StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        /// <summary>
        ///     Liest den Wert aus einem Property und gibt diesen als long zurück
        ///     -- beim Erstellen einer neuen BsbNachricht aus der NachrichtenBuilder-Klasse
        /// </summary>
        /// <param name="name">Die Tabellenspalte die gelesen / zurückgegeben werden soll</param>
        public long GetFieldValueToLong(string name)
        {
            return this.GetFieldValueToLong(name, 0);
        }

        /// <summary>
        ///     Liest den Wert aus einem Property und gibt diesen als long zurück
        ///     -- beim Erstellen einer neuen BsbNachricht aus der NachrichtenBuilder-Klasse
        /// </summary>
        /// <param name="name">Die Tabellenspalte die gelesen / zurückgegeben werden soll</param>
        public long GetFieldValueToLong(string name, int index)
        {
            // Same rule as the int reader, but with the long range.
            if (long.TryParse(this.GetFieldValueToString(name, index), out long value))
            {
                return value;
            }

            // -- wenn wir hier stehen, konnten wir den Wert nicht in einen long konvertieren
            throw new Exception("Fehler in \"" + CNutzDaten.GetMethodenName() + "\" beim Konvertieren des Wertes aus \"" + name + "\"!" + Environment.NewLine + this.Zeile);
        }

        public class Feld
        {
            public readonly SetValue Setter;

            internal Feld(int stelleVon,
                          int stelleBis,
                          int laenge,
                          DatenTyp typ,
                          ArtTyp art,
                          string name,
                          SetValue setter,
                          object fieldValue,
                          Baustein.BausteinGemeinsam.BauSteinTyp bauSteinTyp = Baustein.BausteinGemeinsam.BauSteinTyp.Ohne)
            {
                this.StelleVon = stelleVon;
                this.StelleBis = stelleBis;
                this.Typ = typ;
                this.Laenge = laenge;
                this.Art = art;
                this.Name = name;
                this.Setter = setter;
                this.FieldValue = fieldValue;
                this.BauSteinTyp = bauSteinTyp;
            }

            public int StelleVon { get; private set; }
            public int StelleBis { get; private set; }
            public DatenTyp Typ { get; private set; }
            public int Laenge { get; private set; }

            private ArtTyp Art { get; set; }
            public string Name { get; private set; }

            internal Baustein.BausteinGemeinsam.BauSteinTyp BauSteinTyp { get; set; }
            public object FieldValue { get; private set; }

            /// <summary>
            /// The index parameter selects the repeat of a repeated group and defaults to the first
            /// one.
            /// </summary>
            public delegate void SetValue(string name, int index = 0);

            public enum ArtTyp
            {
                Pflichtangabe,

                Mussangabe,

                Kannangabe,

                MussangabeBedingungen,
            }

            public enum DatenTyp
            {
                AlphaNumerisch,

                Numerisch,
            }
        }
    }
}
