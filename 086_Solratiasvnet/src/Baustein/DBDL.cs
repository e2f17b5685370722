/*
 * Reads and writes one fixed-width record of 322 characters, exposing each of its fifteen fields
 * as a string property. The field table built by SetFelder drives both directions. The data
 * constructor checks the buffer against the table, stores the table in CFeldHelper and calls each
 * field's setter, which pulls that field's text through CFeldHelper into its property. ToString
 * builds a fresh table from the current property values and joins the formatted fields in table
 * order. CFeldHelper must be assigned before any setter runs, because every setter reads through
 * it. The parameterless constructor only sets the record type and leaves this class's field
 * properties unset.
 */
using System;
using System.Linq;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Datei-Dienstleisterbaustein 
    /// </summary>
    public class DBDL : BausteinGemeinsam
    {
        /// <summary>
        /// Konstructor 1: Mit den Baustein ermitteln, ohne Daten mit zugeben.
        /// </summary>
        public DBDL()
        {
            SteinTyp = BauSteinTyp.DBDL;
        }

        /// <summary>
        /// Konstructor 2: Mit den Baustein ermitteln, mit Daten mitgeben.
        /// </summary>
        /// <param name="zeile">Ausgelesene Daten des aktualisierten SEDOX-Stein</param>
        /// <param name="offset">On der Line  kommentz die Stelle</param>
        public DBDL(string zeile, int offset)
        {
            // SteinTyp is assigned first so that every error message below can name the record
            // type through GetSteinTyp.
            SteinTyp = BauSteinTyp.DBDL;
            // Der Puffer darf nicht leer sein.
            if (string.IsNullOrEmpty(zeile) == true)
            {
                // A null or empty buffer is rejected before Laenge, OffSet or Zeile are assigned.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            // Länge vom Baustein
            Laenge = 322;
            // OffSet zu SetWork
            OffSet = offset;
            // Baustein Höchst-Anzahl Vorkommen im Bereich
            MaxAnzahl = 1;
            // Baustein Anzahl Vorkommen im Bereich
            Anzahl = 1;
            // Zeile must be stored before SetFelder runs, because SetFelder hands Zeile and OffSet
            // to the new CFeld.
            Zeile = zeile;
            CFeld cFeld = SetFelder();
            // Der Puffer darf nicht kleiner als die Länge sein
            if (Zeile.Length < Laenge)
            {
                // Only a buffer shorter than 322 characters is rejected, so 321 characters throws.
                // A longer buffer is accepted, and the characters past the field positions are not
                // checked here.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            // Prüfung gegen die Stellen der Felder
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                // The end position of the last table entry (KENNZL, 322) must equal Laenge. If one
                // of the two is changed without the other, every construction with data throws.
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }
            // The setters read only through CFeldHelper, so this assignment has to come before the
            // loop that calls them.
            CFeldHelper = cFeld;
            // Alle Felder vom Baustein aus dem Zeile/Puffer holen und setzen der Variablen mit den Werten 
            // des Baustein.
            foreach (CFeld.Feld item in cFeld.Felder)
            {
                // Each setter receives its own field name and the fixed index 0, which it passes
                // on to CFeldHelper.GetFieldValueToString.
                item.Setter(item.Name, 0);
                // KennungKorrekt is checked after each setter. Once it is false, the constructor
                // returns and the properties of all later fields stay unset. KE is the first
                // entry, so its setter always runs before any other.
                if (KennungKorrekt == false)
                {
                    return;
                }
            }
        }


        // Gesamte Felder vom Baustein mit (Stelle von, Stelle bis, Daten-Typ, Art, Namen, Konvertierung
        // auf eigene Membervariable ) Setzen
        private CFeld SetFelder()
        {
            // Each entry gives its start and end position (1-based and inclusive), then its width,
            // which is end minus start plus one. For DTGA, 5 to 12 gives 8.
            CFeld CFeldK = new CFeld(Zeile, OffSet);

            // The current value of each property is passed into its Feld as the table is built.
            // The table therefore reflects the values present at the moment SetFelder is called.
            CFeldK.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "KE", SetKennung, Kennung, BauSteinTyp.Ohne));

            // The entries cover positions 1 to 322 without gaps or overlaps, each starting one
            // after the previous one ends. The constructor only compares the last end position
            // with Laenge, so a shifted middle entry would not be caught there.
            CFeldK.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "DTGA", SetGueltigAb, GueltigAb, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(13, 42, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "NAME-AP", SetNameAnsprechPartner, NameAnsprechPartner, BauSteinTyp.Ohne));
            CFeldK.Add(
                new CFeld.Feld(43, 62, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "TEL-AP", SetTelefonAnsprechPartner, TelefonAnsprechPartner, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(63, 132, 70, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen, "EMAIL-AP", SetEmailAnsprechPartner,
                EmailAnsprechPartner, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(133, 162, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "NAME1", SetName1, Name1, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(163, 192, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "NAME2", SetName2, Name2, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(193, 222, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "NAME3", SetName3, Name3, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(223, 232, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "PLZ", SetPlz, Plz, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(233, 266, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "ORT", SetOrt, Ort, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(267, 299, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "STR", SetStrasse, Strasse, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(300, 308, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "NR", SetHausNr, HausNr, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(309, 318, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "POSTFACH", SetPostfach, Postfach, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(319, 321, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "LDKZ", SetLaenderKennzeichen, LaenderKennzeichen, BauSteinTyp.Ohne));
            // This single-character field at position 322 is the last entry, and its end position
            // is the one the constructor compares with Laenge.
            CFeldK.Add(new CFeld.Feld(322, 322, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "KENNZL", SetDienstleisterLoeschen, DienstleisterLoeschen, BauSteinTyp.Ohne));

            return CFeldK;
        }

        // Die Setter
        private void SetGueltigAb(string name, int index)
        {
            // Every setter follows the same pattern: it looks up the field by the name and index
            // handed over by the constructor loop and stores the text in the matching property.
            GueltigAb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNameAnsprechPartner(string name, int index)
        {
            NameAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTelefonAnsprechPartner(string name, int index)
        {
            TelefonAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEmailAnsprechPartner(string name, int index)
        {
            EmailAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName1(string name, int index)
        {
            Name1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2(string name, int index)
        {
            Name2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName3(string name, int index)
        {
            Name3 = CFeldHelper.GetFieldValueToString(name, index);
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

        private void SetPostfach(string name, int index)
        {
            Postfach = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLaenderKennzeichen(string name, int index)
        {
            LaenderKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDienstleisterLoeschen(string name, int index)
        {
            DienstleisterLoeschen = CFeldHelper.GetFieldValueToString(name, index);
        }

        #region Eigenschaften

        // Felder vom Baustein werden mit Properties versorgt
        /// <inheritdoc />
        public string GueltigAb { get; set; }

        /// <inheritdoc />
        public string NameAnsprechPartner { get; set; }

        /// <inheritdoc />
        public string TelefonAnsprechPartner { get; set; }

        /// <inheritdoc />
        public string EmailAnsprechPartner { get; set; }

        /// <inheritdoc />
        public string Name1 { get; set; }

        /// <inheritdoc />
        public string Name2 { get; set; }

        /// <inheritdoc />
        public string Name3 { get; set; }

        /// <inheritdoc />
        public string Plz { get; set; }

        /// <inheritdoc />
        public string Ort { get; set; }

        /// <inheritdoc />
        public string Strasse { get; set; }

        /// <inheritdoc />
        public string HausNr { get; set; }

        /// <inheritdoc />
        public string Postfach { get; set; }

        /// <inheritdoc />
        public string LaenderKennzeichen { get; set; }

        /// <inheritdoc />
        public string DienstleisterLoeschen { get; set; }

        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            // This overwrites Kennung with the type name before the table is built, so the KE
            // field is written with it. The change to Kennung remains on the object after ToString
            // returns.
            Kennung = GetSteinTyp(SteinTyp);

            // The table is rebuilt here rather than reusing CFeldHelper, so the output carries the
            // current property values and not the ones read in the constructor.
            CFeld CFeldK = SetFelder();

            StringBuilder Pffr = new StringBuilder(string.Empty);
            foreach (CFeld.Feld Obj in CFeldK.Felder)
            {
                // GetFieldValue formats each field from its name and captured value, and the
                // results are appended in table order, so the output follows the position order of
                // the entries.
                Pffr.Append(CFeldK.GetFieldValue(Obj.Name, Obj.FieldValue));
            }
            return Pffr.ToString();
        }
    }
}
