/*
 * Reads one DBMM segment from a fixed-width record. The constructor checks the input string and
 * registers five fixed-position fields with a CFeld helper. It then calls each field's setter,
 * which fills the matching string property from the text at the given offset. The fields cover
 * positions 1 to 22 without gaps (4 + 1 + 1 + 8 + 8 = 22), and the last field's end must equal
 * Laenge. The setters read through CFeldHelper, so the helper is stored before they run, and
 * parsing stops early once KennungKorrekt is false.
 */
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBMM-Baustein
    /// </summary>
    public class DBMM : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor des DBMM-Bausteins
        /// </summary>
        /// <param name="zeile">Satz in dem der Baustein vorkommt</param>
        /// <param name="offset">Offset</param>
        public DBMM(string zeile, int offset)
        {
            // SteinTyp is set first so that the error messages below can name the segment through
            // GetSteinTyp.
            SteinTyp = BauSteinTyp.DBMM;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            // 22 is the end position of ZREN, the last field registered below; MaxAnzahl and
            // Anzahl are both 1.
            Laenge = 22;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // Initialisierung der Felder
            Solratia.svnet.Feld.CFeld cFieldHelper = new Solratia.svnet.Feld.CFeld(Zeile, OffSet);
            // The numeric arguments read as start, end and length (here 1, 4, 4); KE is routed to
            // the inherited SetKennung rather than to a setter in this class.
            cFieldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            cFieldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 5, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetStornierung), BauSteinTyp.Ohne));
            cFieldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(6, 6, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KENNZMOME", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetMonatsmeldung), BauSteinTyp.Ohne));
            // ZRBG and ZREN are numeric 8-character fields at positions 7–14 and 15–22, yet their
            // setters store them as strings.
            cFieldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(7, 14, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetZeitraumBeginn), BauSteinTyp.Ohne));
            cFieldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(15, 22, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZREN", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetZeitraumEnde), BauSteinTyp.Ohne));

            // Rejects a string shorter than 22 characters, e.g. one of 21; the comparison uses the
            // full length of zeile, independent of offset.
            if (Zeile.Length < Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            // Guards the layout table: the last field added must end exactly at Laenge, so a field
            // change that moves the end away from 22 throws here.
            if (Laenge != cFieldHelper.Felder[cFieldHelper.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }
            // Must happen before the loop, because every setter reads its value through
            // CFeldHelper.
            CFeldHelper = cFieldHelper;

            foreach (var field in cFieldHelper.Felder)
            {
                // Index 0 is passed because MaxAnzahl is 1; each setter stores
                // GetFieldValueToString(name, 0) in its property, starting with KE.
                field.Setter(field.Name, 0);
                // Checked after every setter; once KennungKorrekt is false the constructor
                // returns, and properties whose setters have not run stay null.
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
        /// Monatsmeldung
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetMonatsmeldung(string name, int index) => Monatsmeldung = CFeldHelper.GetFieldValueToString(name, index);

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
        /// Kennzeichen Monatsmeldung
        /// </summary>
        public string Monatsmeldung { get; private set; }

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
