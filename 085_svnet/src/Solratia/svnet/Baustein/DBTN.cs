using System;
using Solratia.svnet.Feld;

// Alle Klassen, die zum Nutzdaten-Dll gehören, liegen im Solratia.svnet.Baustein-Namespace
// um eine funktionale Trennung von SOLRATIA-svnet BasisDll und SOLRATIA-svnet Nutzdaten zu erhalten.
namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Satzart 10.1 - Datenbaustein NBA (DBTN)
    /// </summary>
    public class DBTN : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">One-Zeile, die für diesen Satzart relevant ist.</param>
        /// <param name="offset">Offset der Stellenangaben.</param>
        public DBTN(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBTN;

            // Prüfung der Zeile, ob sie NULL, empty ist
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // Inhalt der Zeile übergeben, Länge und Offset sind immer
            // gleich groß
            Laenge = 108;
            // All positions below are relative to this offset, which is passed on to CFeld
            // unchanged.
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // Feldparser anwenden
            CFeld feldParser = new CFeld(Zeile, OffSet);

            // Felder erfassen
            feldParser.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            // Three duty groups follow with the same shape. Each has a one-character flag, a
            // decision date of 8, a valid-from date of 8 and a 15-character number, 32 characters
            // per group.
            feldParser.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "SOFOPFL", SetSofortMeldepflicht));
            // The date fields are numeric with 8 positions and conditional. The property comments
            // allow zeros or blanks when no date is reported.
            feldParser.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATENTSO", SetDatumEntscheidungSofortMeldepflicht));
            feldParser.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GUELTSO", SetDatumSofortMeldepflicht));
            // The number field is alphanumeric over 15 positions, 22 to 36, and closes the first
            // group.
            feldParser.Add(new CFeld.Feld(22, 36, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRENTSO", SetBbnrKrankenkasseSofortMeldepflicht));
            // The second group starts at 37, which is 5 + 32. Shifting any field in the first
            // group means shifting every later start and end.
            feldParser.Add(new CFeld.Feld(37, 37, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "INSOLVUPFL", SetInsolvenzgeldumlagePflicht));
            feldParser.Add(new CFeld.Feld(38, 45, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATENTIU", SetDatumEntscheidungInsolvenzgeldumlagePflicht));
            feldParser.Add(new CFeld.Feld(46, 53, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GUELTIU", SetDatumInsolvenzgeldumlagePflicht));
            feldParser.Add(new CFeld.Feld(54, 68, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRENTIU", SetBbnrKrankenkasseInsolvenzgeldumlagePflicht));
            // The third group starts at 69, which is 37 + 32, and ends at 100 with its
            // 15-character number.
            feldParser.Add(new CFeld.Feld(69, 69, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "U1PFL", SetU1Pflicht));
            feldParser.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATENTU1", SetDatumEntscheidungU1Pflicht));
            feldParser.Add(new CFeld.Feld(78, 85, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GUELTU1", SetDatumU1Pflicht));
            feldParser.Add(new CFeld.Feld(86, 100, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRENTU1", SetBbnrKrankenkasseU1Pflicht));
            // The reserve at 101 to 108 is a required field and must stay last. Its end of 108 is
            // what the length check compares with Laenge.
            feldParser.Add(new CFeld.Feld(101, 108, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve));


            // Lines shorter than 108 characters throw. Anything past 108 is ignored.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSteinTyp(SteinTyp),
                    Laenge));
            }

            // Throws if the last added field does not end at 108, which catches a field table
            // edited without updating Laenge.
            if (Laenge != feldParser.Felder[feldParser.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Datenvalidierung
            CFeldHelper = feldParser;

            // Validierung der Felder und ihrer Inhalte erfassen
            foreach (CFeld.Feld feld in feldParser.Felder)
            {
                // Setters read through CFeldHelper, assigned just above. Index 0 because MaxAnzahl
                // is 1.
                feld.Setter(feld.Name, 0);

                // Kennung passt nicht, schleife abbrechen, die Prüfung des Bausteins wird hier abgebrochen
                if (!KennungKorrekt)
                {
                    // The check runs after every field. Once KennungKorrekt is false, all
                    // following properties are left null, so consumers must check KennungKorrekt
                    // first.
                    return;
                }
            }
        }

        /// <summary>
        /// Bestimmung des Property SofortMeldepflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetSofortMeldepflicht(string name, int index)
        {
            // Stored as the raw one-character text. The property comment documents 0 and 1, but no
            // value is checked in this class.
            SofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property DatumEntscheidungSofortMeldepflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetDatumEntscheidungSofortMeldepflicht(string name, int index)
        {
            // Dates are kept as the raw 8-character string, not parsed, so zero-filled or blank
            // content is stored as it stands.
            DatumEntscheidungSofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property DatumSofortMeldepflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetDatumSofortMeldepflicht(string name, int index)
        {
            DatumSofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property BbnrKrankenkasseSofortMeldepflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBbnrKrankenkasseSofortMeldepflicht(string name, int index)
        {
            // Stored as the full 15-character field text, including any padding the parser
            // returns.
            BbnrKrankenkasseSofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property InsolvenzgeldumlagePflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetInsolvenzgeldumlagePflicht(string name, int index)
        {
            InsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property DatumEntscheidungInsolvenzgeldumlagePflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetDatumEntscheidungInsolvenzgeldumlagePflicht(string name, int index)
        {
            DatumEntscheidungInsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property DatumInsolvenzgeldumlagePflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetDatumInsolvenzgeldumlagePflicht(string name, int index)
        {
            DatumInsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property BbnrKrankenkasseInsolvenzgeldumlagePflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBbnrKrankenkasseInsolvenzgeldumlagePflicht(string name, int index)
        {
            BbnrKrankenkasseInsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property U1Pflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetU1Pflicht(string name, int index)
        {
            // Per the property comment, blank means no statement. The raw text is kept, so blank,
            // 0 and 1 stay distinguishable.
            U1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property DatumEntscheidungU1Pflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetDatumEntscheidungU1Pflicht(string name, int index)
        {
            DatumEntscheidungU1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property DatumU1Pflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetDatumU1Pflicht(string name, int index)
        {
            DatumU1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property BbnrKrankenkasseU1Pflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBbnrKrankenkasseU1Pflicht(string name, int index)
        {
            BbnrKrankenkasseU1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property Reserve
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve(string name, int index)
        {
            // The reserve content is stored as read and is not interpreted by this class.
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Pflichtfeld<br />
        /// Vom AG ausgewählte Option: Besteht für ihn die Sofortmeldepflicht? 0 – keine Sofortmeldepflicht, 1- Sofortmeldepflicht
        /// </summary>
        public string SofortMeldepflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Datum, an welchem seitens des AG die Entscheidung getroffen und an die Krankenkasse gemeldet wurde, dass keine Sofortmeldepflicht besteht.<br />
        /// Ansonsten ist das Feld mit Nullen, bzw. Leerzeichen an allen Positionen zu belegen.
        /// </summary>
        public string DatumEntscheidungSofortMeldepflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Datum, ab welchem diese Meldung im GKV durch die Krankenkasse gültig angelegt wurde<br />
        /// Ansonsten ist das Feld mit Nullen, bzw. Leerzeichen an allen Positionen zu belegen.
        /// </summary>
        public string DatumSofortMeldepflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Name der Krankenkasse, welche die Mitteilung im GKV gültig angelegt hat.<br />
        /// Ansonsten ist das Feld mit Nullen, bzw. Leerzeichen an allen Positionen zu belegen.
        /// </summary>
        public string BbnrKrankenkasseSofortMeldepflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Pflichtfeld<br />
        /// Vom AG ausgewählte Option, ob Insolvenzgeldumlage erhoben werden soll (1) oder nicht (0)
        /// </summary>
        public string InsolvenzgeldumlagePflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Datum, an welchem seitens des AG die Entscheidung getroffen wurde, dass Insolvenzgeldumlage (nicht) erhoben werden soll.<br />
        /// Ansonsten ist das Feld mit Nullen, bzw. Leerzeichen an allen Positionen zu belegen.
        /// </summary>
        public string DatumEntscheidungInsolvenzgeldumlagePflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Datum, ab welchem diese Meldung im GKV durch die Krankenkasse gültig angelegt wurde<br />
        /// Ansonsten ist das Feld mit Nullen, bzw. Leerzeichen an allen Positionen zu belegen.
        /// </summary>
        public string DatumInsolvenzgeldumlagePflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Name der Krankenkasse, welche die Mitteilung im GKV gültig angelegt hat.<br />
        /// Ansonsten ist das Feld mit Nullen, bzw. Leerzeichen an allen Positionen zu belegen.
        /// </summary>
        public string BbnrKrankenkasseInsolvenzgeldumlagePflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Pflichtfeld<br />
        /// Angabe, ob für alle in dieser Meldung angegeben Beitragsgruppen eine U1 Pflicht besteht oder nicht.<br />
        /// Es wird nur eine Angabe pro Betriebsstätte, HB, Einzugsstelle gemacht.<br />
        /// Gültige Werte: leer = keine Angabe, 0 = U1 Pflicht besteht nicht, 1 = ein Eintrag pro Beitragsgruppe und Personengruppe ist vorhanden
        /// </summary>
        public string U1Pflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Datum, an welchem geprüft wurde, ob für die Beitragsgruppen eine U1 Pflicht besteht.<br />
        /// Wenn im Feld „U1-Pflichtentscheidungsdatum“ nichts gemeldet wird, dann ist das Feld mit Nullen, an allen Positionen zu belegen.
        /// </summary>
        public string DatumEntscheidungU1Pflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Datum, an welchem die Entscheidung an die Krankenkasse gemeldet wurde, dass für die Beitragsgruppen(en) entweder die Umlagepflicht zu prüfen ist oder nicht.<br />
        /// Wenn im Feld „U1-Pflichtentscheidungsdatum“ nichts gemeldet wird, dann ist das Feld mit Nullen an allen Positionen zu belegen
        /// </summary>
        public string DatumU1Pflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Name der Krankenkasse, welche die Mitteilung im GKV gültig angelegt hat.<br />
        /// Wenn im Feld „U1-Pflicht“ nichts gemeldet wird, dann ist das Feld mit Nullen an allen Positionen zu belegen.
        /// </summary>
        public string BbnrKrankenkasseU1Pflicht
        {
            get;
            private set;
        }

        /// <summary>
        /// Reserve
        /// </summary>
        public string Reserve
        {
            get;
            private set;
        }
    }
}
