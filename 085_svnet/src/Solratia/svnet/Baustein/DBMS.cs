/*
 * Reads one DBMS segment from a fixed-width record the same way: validate the string, describe
 * five contiguous fields totalling 22 characters, then run each field's setter to fill the public
 * string properties. The layout differs from its sibling only at position 6, where KENNZSOZA is
 * declared numeric. The order matters: SteinTyp before any error message, the length checks before
 * CFeldHelper is stored, and CFeldHelper before the setters that read from it.
 */
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBMS-Baustein
    /// </summary>
    public class DBMS : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor des DBMS-Bausteins
        /// </summary>
        public DBMS(string zeile, int offset)
        {
            // Needed before the empty check so that GetSteinTyp can name this segment in the
            // exception text.
            SteinTyp = BauSteinTyp.DBMS;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            // Laenge must match the end of the last field (ZREN at 22), which the check further
            // down enforces.
            Laenge = 22;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // Initialisierung der Felder
            Solratia.svnet.Feld.CFeld cFieldHelper = new Solratia.svnet.Feld.CFeld(Zeile, OffSet);
            // KE occupies positions 1–4 and is handled by the inherited SetKennung, whose outcome
            // the loop below tests through KennungKorrekt.
            cFieldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            cFieldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 5, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetStornierung), BauSteinTyp.Ohne));
            // KENNZSOZA is a single numeric character at position 6; SetSozialausgleich still
            // keeps it as a string.
            cFieldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(6, 6, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KENNZSOZA", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetSozialausgleich), BauSteinTyp.Ohne));
            cFieldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(7, 14, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetZeitraumBeginn), BauSteinTyp.Ohne));
            cFieldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(15, 22, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZREN", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetZeitraumEnde), BauSteinTyp.Ohne));

            // An input of fewer than 22 characters throws; this compares against zeile's full
            // length and does not add offset.
            if (Zeile.Length < Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            // Ties Laenge to the field table: if ZREN ended at, say, 23, this would throw instead
            // of parsing.
            if (Laenge != cFieldHelper.Felder[cFieldHelper.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }
            // Assigned only after both checks pass and before any setter runs, since the setters
            // read through it.
            CFeldHelper = cFieldHelper;

            foreach (var field in cFieldHelper.Felder)
            {
                // Every field is read at index 0, matching MaxAnzahl of 1.
                field.Setter(field.Name, 0);
                // A false KennungKorrekt after any setter ends construction immediately, so
                // Stornierung, Sozialausgleich and the dates may remain null.
                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Stornierung
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetStornierung(string name, int index) => Stornierung = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Sozialausgleich
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetSozialausgleich(string name, int index) => Sozialausgleich = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Datum Zeitraum Beginn
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetZeitraumBeginn(string name, int index) => ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Datum Zeitraum Ende
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetZeitraumEnde(string name, int index) => ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Kennzeichen Stornierung
        /// </summary>
        public string Stornierung { get; private set; }

        /// <summary>
        /// Kennzeichen Sozialausgleich
        /// </summary>
        public string Sozialausgleich { get; private set; }

        /// <summary>
        /// Datum Zeitraum Beginn
        /// </summary>
        public string ZeitraumBeginn { get; private set; }

        /// <summary>
        /// Datum Zeitraum Ende
        /// </summary>
        public string ZeitraumEnde { get; private set; }
    }
}
