/*
 * Parses and builds the DBME block, whose fixed-width layout depends on a version string.
 * SetFelder chooses the layout and also sets Laenge. Versions 04 to 08 and 03 give 147 characters,
 * and any other value, including null, gives 46 characters with no reserve. The constructor checks
 * the line against that length, stores the layout in CFeldHelper and runs each field's setter in
 * order to fill the matching property. ToString(versionsNr) builds the layout for the given
 * version from the current property values and joins the formatted fields, so the version used for
 * writing decides which fields appear.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Baustein Meldung versicherungspflichtige Beschäftigung (DBME) 1/16
    /// </summary>
    public class DBME : BausteinGemeinsam
    {
        #region Konstruktoren und Destruktoren
        public DBME()
        {
            SteinTyp = BauSteinTyp.DBME;
        }

        /// <summary>
        /// dsmeVersion is compared as an exact string, so "4" or "04 " falls to the 46-character
        /// default layout.
        /// </summary>
        public DBME(string zeile, int offset, string dsmeVersion)
        {
            SteinTyp = BauSteinTyp.DBME;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");

            OffSet = offset;

            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;

            // SetFelder must run before the length check because it is where Laenge gets its value
            // for this version.
            var buffer = SetFelder(dsmeVersion);
            // For example, a line of 100 characters passes for an unknown version (46) but fails
            // for "03" through "08" (147).
            if (Zeile.Length < Laenge)
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");

            // The last field's end must equal Laenge: 147 for RESERVE in the long layouts and 46
            // for KENNZMF in the default one.
            if (Laenge != buffer.Felder[buffer.Felder.Count - 1].StelleBis)
                throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");

            // This must be assigned before the loop because every setter reads through
            // CFeldHelper.
            CFeldHelper = buffer;

            // Setters run in layout order with occurrence index 0. Once KennungKorrekt is false
            // after a setter, the constructor returns and the later fields are not read.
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
        /// Each row gives start, end and length with start + length − 1 = end (EG: 26 + 6 − 1 =
        /// 31), and the rows of each layout cover positions 1 to Laenge without gaps.
        /// </summary>
        private CFeld SetFelder(string versionsNr)
        {
            var buffer = new CFeld(Zeile, OffSet);
            switch (versionsNr)
            {
                // Versions 04 to 08 share positions 1–48 and differ only after KENNZSAN, which the
                // nested switch decides.
                case "08":
                case "07":
                case "06":
                case "05":
                case "04":
                    Laenge = 147;
                    buffer.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, Stornierung, BauSteinTyp.Ohne));
                    // Position 6 is named KENNZMIDI here but KENNZGLE in the 03 and default
                    // layouts; all of them fill Midijob.
                    buffer.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZMIDI", SetMidijob, Midijob, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn, ZeitraumBeginn, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde, ZeitraumEnde, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(23, 24, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLTG", SetZahlTage, ZahlTage, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(25, 25, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrungskennzeichen, Waehrungskennzeichen, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(26, 31, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt, Entgelt, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(32, 35, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYGR", SetBeitragsGruppe, BeitragsGruppe, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(36, 44, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TTSC", SetTaetigkeitsSchluessel, TaetigkeitsSchluessel, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(45, 45, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis, Rechtskreis, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(46, 46, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZMF", SetMehrfachbeschaeftigung, Mehrfachbeschaeftigung, BauSteinTyp.Ohne));
                    // Position 47 also exists in version 03, while position 48 exists only from
                    // version 04 on.
                    buffer.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KENNZEICHEN ADDITIONS-PFLEGE", SetAdditionsPflege, AdditionsPflege, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KENNZSAN", SetSaisonArbeitnehmer, SaisonArbeitnehmer, BauSteinTyp.Ohne));
                    // Every value that reaches this switch is one of 04 to 08, so exactly one case
                    // applies.
                    switch (versionsNr)
                    {
                        case "04":
                            // Version 04 fills positions 49–147 with 99 reserve characters.
                            buffer.Add(new CFeld.Feld(49, 147, 99, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, Reserve, BauSteinTyp.Ohne));
                            break;
                        case "05":
                        case "06":
                        case "07":
                        case "08":
                            // From version 05 on, EGRB takes positions 49–54 and the reserve
                            // shrinks to 55–147. Since 6 + 93 = 99, the total stays at 147.
                            buffer.Add(new CFeld.Feld(49, 54, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EGRB", SetEntgeltRentenBerechnung, EntgeltRentenBerechnung, BauSteinTyp.Ohne));
                            buffer.Add(new CFeld.Feld(55, 147, 93, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, Reserve, BauSteinTyp.Ohne));
                            break;
                    }
                    break;

                // Version 03 has no KENNZSAN or EGRB, so its reserve starts at position 48 and
                // spans 100 characters.
                case "03":
                    Laenge = 147;
                    buffer.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, Stornierung, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZGLE", SetMidijob, Midijob, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn, ZeitraumBeginn, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde, ZeitraumEnde, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(23, 24, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLTG", SetZahlTage, ZahlTage, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(25, 25, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrungskennzeichen, Waehrungskennzeichen, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(26, 31, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt, Entgelt, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(32, 35, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYGR", SetBeitragsGruppe, BeitragsGruppe, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(36, 44, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TTSC", SetTaetigkeitsSchluessel, TaetigkeitsSchluessel, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(45, 45, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis, Rechtskreis, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(46, 46, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZMF", SetMehrfachbeschaeftigung, Mehrfachbeschaeftigung, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KENNZEICHEN ADDITIONS-PFLEGE", SetAdditionsPflege, AdditionsPflege, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(48, 147, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, Reserve, BauSteinTyp.Ohne));
                    break;

                // Any other version, including null, ends with KENNZMF at position 46.
                // AdditionsPflege, SaisonArbeitnehmer, EntgeltRentenBerechnung and Reserve have no
                // field in this layout and are never read.
                default:
                    Laenge = 46;
                    buffer.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, Stornierung, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZGLE", SetMidijob, Midijob, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn, ZeitraumBeginn, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde, ZeitraumEnde, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(23, 24, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLTG", SetZahlTage, ZahlTage, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(25, 25, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrungskennzeichen, Waehrungskennzeichen, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(26, 31, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt, Entgelt, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(32, 35, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYGR", SetBeitragsGruppe, BeitragsGruppe, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(36, 44, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TTSC", SetTaetigkeitsSchluessel, TaetigkeitsSchluessel, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(45, 45, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis, Rechtskreis, BauSteinTyp.Ohne));
                    buffer.Add(new CFeld.Feld(46, 46, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZMF", SetMehrfachbeschaeftigung, Mehrfachbeschaeftigung, BauSteinTyp.Ohne));
                    break;
            }

            return buffer;
        }

        /// <summary>
        /// Each setter gets the field name and occurrence index and stores the text that
        /// CFeldHelper returns for that field of the parsed line.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bound to position 6 in every layout, so this reads KENNZMIDI for versions 04 to 08 and
        /// KENNZGLE for the others.
        /// </summary>
        private void SetMidijob(string name, int index)
        {
            Midijob = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumEnde(string name, int index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZahlTage(string name, int index)
        {
            ZahlTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetWaehrungskennzeichen(string name, int index)
        {
            Waehrungskennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEntgelt(string name, int index)
        {
            Entgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsGruppe(string name, int index)
        {
            BeitragsGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTaetigkeitsSchluessel(string name, int index)
        {
            TaetigkeitsSchluessel = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRechtskreis(string name, int index)
        {
            Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMehrfachbeschaeftigung(string name, int index)
        {
            Mehrfachbeschaeftigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bound at position 47 only in the layouts for versions 03 to 08.
        /// </summary>
        private void SetAdditionsPflege(string name, int index)
        {
            AdditionsPflege = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bound only in the layouts for versions 04 to 08, at position 48.
        /// </summary>
        private void SetSaisonArbeitnehmer(string name, int index)
        {
            SaisonArbeitnehmer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bound only in the layouts for versions 05 to 08, for EGRB at positions 49–54.
        /// </summary>
        private void SetEntgeltRentenBerechnung(string name, int index)
        {
            EntgeltRentenBerechnung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bound in every layout except the default one, with a width of 99, 93 or 100 depending on
        /// the version.
        /// </summary>
        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Code für die Rückmeldung/Stornierung bzw. den Rückruf einer Sollstellung
        /// </summary>
        public string Stornierung { get; set; }

        /// <summary>
        /// MIDIJOB-KAT. C UND BEM.
        /// </summary>
        public string Midijob { get; set; }

        /// <summary>
        /// Zeitraumbeginn
        /// </summary>
        public string ZeitraumBeginn { get; set; }

        /// <summary>
        /// Zeitraumende
        /// </summary>
        public string ZeitraumEnde { get; set; }

        /// <summary>
        /// Two-digit numeric field ZLTG at positions 23–24 in all layouts.
        /// </summary>
        public string ZahlTage { get; set; }

        /// <summary>
        /// Waehrungskennzeichen
        /// </summary>
        public string Waehrungskennzeichen { get; set; }

        /// <summary>
        /// Six-digit numeric field EG at positions 26–31.
        /// </summary>
        public string Entgelt { get; set; }

        /// <summary>
        /// Four-digit numeric field BYGR at positions 32–35.
        /// </summary>
        public string BeitragsGruppe { get; set; }

        /// <summary>
        /// Nine-character field TTSC at positions 36–44.
        /// </summary>
        public string TaetigkeitsSchluessel { get; set; }

        /// <summary>
        /// Single-character field KENNZRK at position 45.
        /// </summary>
        public string Rechtskreis { get; set; }

        /// <summary>
        /// Single-character field KENNZMF at position 46, the last field of the default layout.
        /// </summary>
        public string Mehrfachbeschaeftigung { get; set; }

        public string AdditionsPflege { get; set; }

        public string SaisonArbeitnehmer { get; set; }

        public string EntgeltRentenBerechnung { get; set; }

        public string Reserve { get; set; }
        #endregion Properties

        #region Override
        /// <summary>
        /// Gibt den Wert dieses DBME in einem String aus
        /// </summary>
        public string ToString(string versionsNr)
        {
            // Kennung is set first because SetFelder passes the current property values into each
            // field.
            Kennung = GetSteinTyp(SteinTyp);

            // This uses the version passed here, not the one given at construction. For example,
            // an object read with "06" and written with "03" has no EGRB or KENNZSAN in the
            // output, and Midijob is written under KENNZGLE.
            var buffer = SetFelder(versionsNr);

            var sbBaustein = new StringBuilder(string.Empty);
            foreach (CFeld.Feld field in buffer.Felder)
            {
                // Values are appended in layout order, so the output follows positions 1 to
                // Laenge.
                sbBaustein.Append(buffer.GetFieldValue(field.Name, field.FieldValue));
            }

            return sbBaustein.ToString();
        }
        #endregion Override
    }
}
