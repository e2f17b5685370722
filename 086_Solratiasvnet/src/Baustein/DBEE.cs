/*
 * Reads and writes one fixed-width record of 71 characters, split into nine fields, each exposed
 * as a string property. SetFelder builds the field table that both directions use. The data
 * constructor checks the buffer length and the table's end position, stores the table in
 * CFeldHelper and calls each field's setter to copy its text into a property. ToString rebuilds
 * the table from the current property values and concatenates the formatted fields. Apart from KE,
 * every field is an optional numeric entry, and MaxAnzahl allows up to 99 occurrences instead of
 * one.
 */
using System;
using System.Linq;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Datei-Eigenmeldungsbaustein
    /// </summary>
    public class DBEE : BausteinGemeinsam
    {
        /// <summary>
        /// Konstructor 1: Mit den Baustein ermitteln, ohne Daten mit zugeben.
        /// </summary>
        public DBEE()
        {
            SteinTyp = BauSteinTyp.DBEE;
        }

        /// <summary>
        /// Konstructor 2: Mit den Baustein ermitteln, mit Daten mitgeben.
        /// </summary>
        /// <param name="zeile">Ausgelesene Daten des aktualisierten SEDOX-Stein</param>
        /// <param name="offset">On der Line  kommentz die Stelle</param>
        public DBEE(string zeile, int offset)
        {
            // SteinTyp is set before the checks so that the error messages can name the record
            // type.
            SteinTyp = BauSteinTyp.DBEE;
            // Der Puffer darf nicht leer sein.
            if (string.IsNullOrEmpty(zeile))
            {
                // A null or empty buffer is rejected here, before any other state is assigned.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            // Länge vom Baustein
            Laenge = 71;
            // OffSet zu SetWork
            OffSet = offset;
            // Baustein Höchst-Anzahl Vorkommen im Bereich
            MaxAnzahl = 99;
            // Baustein Anzahl Vorkommen im Bereich
            Anzahl = 1;
            // Zeile must be assigned before SetFelder, which passes it together with OffSet into
            // the new CFeld.
            Zeile = zeile;
            CFeld cFeld = SetFelder();
            // Der Puffer darf nicht kleiner als die Länge sein
            if (Zeile.Length < Laenge)
            {
                // A buffer of fewer than 71 characters throws, for example one of 70. Longer
                // buffers pass.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            // Prüfung gegen die Stellen der Felder
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                // The last entry, SUMME SV-BRUTTO EINMAL, ends at 71. Changing Laenge or that
                // entry alone makes every construction with data fail here.
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }
            // CFeldHelper is what the setters read from, so it must be assigned before the loop.
            CFeldHelper = cFeld;
            // Alle Felder vom Baustein aus dem Zeile/Puffer holen und setzen der Variablen mit den Werten 
            // des Baustein.
            foreach (CFeld.Feld item in cFeld.Felder)
            {
                // Each setter is called with its field name and index 0.
                item.Setter(item.Name, 0);
                // When KennungKorrekt is false after a setter, the constructor returns at once and
                // the remaining properties stay unset. KE is checked first because it is the first
                // entry.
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
            CFeld CFeldK = new CFeld(Zeile, OffSet);

            // Positions are 1-based and inclusive, and the third argument is the width. For
            // example, 21 to 29 gives 9. The entries run contiguously from 1 to 71.
            CFeldK.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "KE", SetKennung, Kennung, BauSteinTyp.Ohne));

            CFeldK.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT BEGINN EU", SetMeldemonatBeginn, MeldemonatBeginn, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT ENDE EU", SetMeldemonatEnde, MeldemonatEnde, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe, "TAETIGKEITS-SC", SetTaetigkeitsSchluessel,
                TaetigkeitsSchluessel, BauSteinTyp.Ohne));
            // The field name is the key handed back to the setter and on to GetFieldValueToString,
            // so it must stay identical to the one the lookup expects, including the double space.
            CFeldK.Add(new CFeld.Feld(30, 39, 10, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe, "SUMME STEUERBRUTTO LFD  EU", SetSummeSteuerBruttoLaufend,
                SummeSteuerBruttoLaufend, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(40, 49, 10, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe, "SUMME STEUERBRUTTO SONST  EU", SetSummeSteuerBruttoSonst,
                SummeSteuerBruttoSonst, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(50, 51, 2, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe, "ART DES STEUERPFLICHTIGEN SONSTIGEN BEZUGES",
                SetArtDesSteuerpflichtigenSonstigenBezuges, ArtDesSteuerpflichtigenSonstigenBezuges, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(52, 61, 10, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe, "STEUERPFLICHTIGER SONSTIGER BEZUG",
                SetSteuerpflichtigerSonstigerBezug, SteuerpflichtigerSonstigerBezug, BauSteinTyp.Ohne));
            // This last entry ends at position 71, the value the constructor compares with Laenge.
            CFeldK.Add(new CFeld.Feld(62, 71, 10, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO EINMAL",
                SetSvBruttoEinmal, SvBruttoEinmal, BauSteinTyp.Ohne));

            return CFeldK;
        }


        // Die Setter
        private void SetMeldemonatBeginn(string name, int index)
        {
            // Setters look up fields by name rather than position, so their order here does not
            // need to match the table order.
            MeldemonatBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMeldemonatEnde(string name, int index)
        {
            MeldemonatEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTaetigkeitsSchluessel(string name, int index)
        {
            TaetigkeitsSchluessel = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSummeSteuerBruttoLaufend(string name, int index)
        {
            SummeSteuerBruttoLaufend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSummeSteuerBruttoSonst(string name, int index)
        {
            SummeSteuerBruttoSonst = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSvBruttoEinmal(string name, int index)
        {
            SvBruttoEinmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArtDesSteuerpflichtigenSonstigenBezuges(string name, int index)
        {
            ArtDesSteuerpflichtigenSonstigenBezuges = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSteuerpflichtigerSonstigerBezug(string name, int index)
        {
            SteuerpflichtigerSonstigerBezug = CFeldHelper.GetFieldValueToString(name, index);
        }

        #region Eigenschaften

        // Felder vom Baustein werden mit Properties versorgt
        /// <inheritdoc />
        public string MeldemonatBeginn { get; set; }

        /// <inheritdoc />
        public string MeldemonatEnde { get; set; }

        /// <inheritdoc />
        public string TaetigkeitsSchluessel { get; set; }

        /// <inheritdoc />
        public string SummeSteuerBruttoLaufend { get; set; }

        /// <inheritdoc />
        public string SummeSteuerBruttoSonst { get; set; }

        /// <inheritdoc />
        public string SvBruttoEinmal { get; set; }

        /// <inheritdoc />
        public string ArtDesSteuerpflichtigenSonstigenBezuges { get; set; }

        /// <inheritdoc />
        public string SteuerpflichtigerSonstigerBezug { get; set; }

        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            // Kennung is overwritten with the type name so that the rebuilt table writes it into
            // KE. The new value stays on the object afterwards.
            Kennung = GetSteinTyp(SteinTyp);

            // A fresh table is built so that it captures the current property values rather than
            // those read at construction.
            CFeld CFeldK = SetFelder();

            StringBuilder Pffr = new StringBuilder(string.Empty);
            foreach (CFeld.Feld Obj in CFeldK.Felder)
            {
                // Fields are formatted one by one through GetFieldValue and appended in table
                // order, giving the record from position 1 onward.
                Pffr.Append(CFeldK.GetFieldValue(Obj.Name, Obj.FieldValue));
            }
            return Pffr.ToString();
        }
    }
}
