/*
 * Parses and builds the fixed-width DBMB block of 64 characters. The constructor checks the line,
 * builds the field layout in SetFelder, stores it in CFeldHelper and then runs each field's setter
 * in position order, so each property is read from its slice of the line through CFeldHelper.
 * ToString builds the same layout again from the current property values and joins the formatted
 * fields. SetFelder therefore defines the layout for both reading and writing.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Baustein Mitgliedsverhältnis (DBMB) 1/16
    /// </summary>
    public class DBMB : BausteinGemeinsam
    {
        #region Konstruktoren und Destruktoren
        /// <summary>
        /// Sets the block type but no line, offset or layout; the properties are then set directly
        /// before ToString is called.
        /// </summary>
        public DBMB()
        {
            SteinTyp = BauSteinTyp.DBMB;
        }

        public DBMB(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBMB;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");

            OffSet = offset;

            // Both counts are fixed at 1 for this block.
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;

            // Laenge must equal the end position of the last field in SetFelder, which is 64 for
            // RESERVE at 15–64.
            Laenge = 64;

            var buffer = SetFelder();
            // A line shorter than 64 characters fails here, after the layout is built but before
            // any field is read.
            if (Zeile.Length < Laenge)
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");

            if (Laenge != buffer.Felder[buffer.Felder.Count - 1].StelleBis)
                throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");

            // CFeldHelper must hold the layout before the loop, because every setter reads its
            // value through it.
            CFeldHelper = buffer;

            // Fields are read in layout order, so KE comes first. Once KennungKorrekt is false
            // after a setter, the remaining fields are not read.
            foreach (var readField in buffer.Felder)
            {
                readField.Setter.Invoke(readField.Name, 0);
                if (!KennungKorrekt)
                    return;
            }
        }
        #endregion Konstruktoren und Destruktoren

        #region Methods
        /// <summary>
        /// Each row gives start, end and length, with start + length − 1 = end (ZRBM: 7 + 8 − 1 =
        /// 14), and the rows cover positions 1–64 without gaps.
        /// </summary>
        private CFeld SetFelder()
        {
            var buffer = new CFeld(Zeile, OffSet);

            buffer.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));

            buffer.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, Stornierung, BauSteinTyp.Ohne));
            buffer.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MGST", SetMitgliedschaft, Mitgliedschaft, BauSteinTyp.Ohne));
            buffer.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBM", SetZeitraumBeginn, ZeitraumBeginn, BauSteinTyp.Ohne));
            buffer.Add(new CFeld.Feld(15, 64, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, Reserve, BauSteinTyp.Ohne));

            return buffer;
        }

        /// <summary>
        /// Each setter gets the field name and occurrence index (0 from the constructor loop) and
        /// stores the text that CFeldHelper returns for that field.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMitgliedschaft(string name, int index)
        {
            Mitgliedschaft = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Code für die Rückmeldung/Stornierung bzw. den Rückruf einer Sollstellung für eine Abmeldung, für die zuvor der Eingang bestätigt wurde;
        /// </summary>
        public string Stornierung { get; set; }

        /// <summary>
        /// Code für die Mitgliedschaft bzw. Nicht-Mitgliedschaft
        /// </summary>
        public string Mitgliedschaft { get; set; }

        /// <summary>
        /// Zeitraumbeginn der Mitgliedschaft bzw. Nicht-Mitgliedschaft des Mitarbeiters 
        /// </summary>
        public string ZeitraumBeginn { get; set; }

        public string Reserve { get; set; }
        #endregion Properties

        #region Override
        /// <summary>
        /// Gibt den Wert dieses DBMB in einem String aus
        /// </summary>
        public override string ToString()
        {
            // Kennung is set first because SetFelder passes the current property values into each
            // field.
            Kennung = GetSteinTyp(SteinTyp);

            var buffer = SetFelder();

            var sbBaustein = new StringBuilder(string.Empty);
            foreach (CFeld.Feld field in buffer.Felder)
            {
                // Values are appended in layout order, so the output follows positions 1 to 64.
                sbBaustein.Append(buffer.GetFieldValue(field.Name, field.FieldValue));
            }

            return sbBaustein.ToString();
        }
        #endregion Override
    }
}
