/*
 * Parses and rebuilds one fixed-width DBUN block inside a text buffer, using a field layout chosen
 * by a version string. The parsing constructor and ToString(string) both call SetFelder, which
 * picks the layout, sets Laenge and returns a field table. The constructor stores that table in
 * CFeldHelper and runs each field's setter, which reads the field's text back through CFeldHelper
 * into a string property. ToString(string) builds the table again from the current property values
 * and joins each field's formatted value in layout order. The parsing constructor treats the block
 * as a single occurrence: MaxAnzahl and Anzahl are both 1.
 */
namespace Solratia.svnet.Baustein
{
    using System;

    /// <summary>
    /// bitteUnternehmensdaten
    /// </summary>
    /// <remarks>
    ///<para>Job-Name: DSLW</para>
    /// <para>This cobol copy module contains the record definition of XE020200</para>
    /// </remarks>
    public class DBUN : BausteinGemeinsam
    {
        /// <summary>
        /// contructor
        /// </summary>
        public DBUN()
        {
            // Only the block type is set here. No buffer, offset or layout is assigned, and every
            // string property declared in this class stays null until it is set, so such an
            // instance is filled through its properties and written with ToString(string).
            SteinTyp = BauSteinTyp.DBUN;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="zeile">Buffer</param>
        /// <param name="offset">Positionsbeginn im Buffer</param>
        /// <param name="dslwVersion">Datensatzversion</param>
        /// <exception cref="ArgumentException">Diese Exception wird z.B.
        /// ausgelöst wenn die Länge des Bausteins nicht der definierten entspricht.</exception>
        public DBUN(string zeile, int offset, string dslwVersion)
        {
            SteinTyp = BauSteinTyp.DBUN;
            // A null or empty buffer is rejected before any field is touched, and the message
            // names the block through GetSteinTyp.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            // SetFelder has to run before the length check because it is what assigns Laenge for
            // the version. For example, version "07" sets 79, so a 78-character buffer fails the
            // check below.
            Feld.CFeld cFeld = SetFelder(dslwVersion);
            // The whole length of Zeile is compared with Laenge.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // This checks that the layout's last field ends exactly at Laenge. For "08" to "11"
            // the last field, EZUV, ends at 87, which equals Laenge 87. In the default layout ZU3
            // ends at 127. A layout edited without a matching Laenge throws here.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // CFeldHelper must be assigned before the setters run, because every Set... method
            // reads its value through CFeldHelper.
            CFeldHelper = cFeld;
            foreach (Feld.CFeld.Feld feld in cFeld.Felder)
            {
                // Each setter gets the name the field was registered under and index 0, since the
                // block occurs once, and stores the text it reads into its property.
                feld.Setter.Invoke(feld.Name, 0);
                // The flag is checked after every setter. As soon as it reads false the loop
                // stops, and all later fields stay unparsed, leaving their properties null.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Felder gemäß Versionsnummer belegen.
        /// </summary>
        /// <param name="dslwVersion">Versionsnummer des Datensatzes dslw-Struktur</param>
        /// <returns><see cref="Feld.CFeld" />-Objekt</returns>
        private Feld.CFeld SetFelder(string dslwVersion)
        {
            // The table is bound to whatever Zeile and OffSet the instance holds at this moment.
            // The parsing constructor sets both before calling, while ToString(string) uses the
            // current values.
            Feld.CFeld xFeld = new Feld.CFeld(Zeile, OffSet);
            // Matching is on exact strings. Any other value, including null, falls to the default
            // layout of 127 characters.
            switch (dslwVersion)
            {
                case "11":
                case "10":
                case "09":
                case "08":
                    // Each Feld gets its start position, end position and width, where end = start
                    // + width - 1 (for example 05 + 20 - 1 = 24), then the data type, the kind of
                    // requirement, the field name, the setter and the property's current value.
                    Laenge = 87;
                    // The last argument passes the property's value at the time the table is
                    // built. That stored value is what ToString(string) later writes through
                    // GetFieldValue.
                    xFeld.Add(new Feld.CFeld.Feld(01, 04, 04, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    xFeld.Add(new Feld.CFeld.Feld(05, 24, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNFALLAZ", SetUnfallaktenzeichen, Unfallaktenzeichen));
                    xFeld.Add(new Feld.CFeld.Feld(25, 32, 08, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "V-TAG", SetTagVersicherungsfall, TagVersicherungsfall));
                    xFeld.Add(new Feld.CFeld.Feld(33, 47, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", SetIkTraeger, IkTraeger));
                    // The ZUSCHL fields are typed Numerisch, but their setters still read them as
                    // strings.
                    xFeld.Add(new Feld.CFeld.Feld(48, 55, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZUSCHL-1", SetZuschlaege1, Zuschlaege1));
                    xFeld.Add(new Feld.CFeld.Feld(56, 63, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZUSCHL-2", SetZuschlaege2, Zuschlaege2));
                    xFeld.Add(new Feld.CFeld.Feld(64, 71, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZUSCHL-3", SetZuschlaege3, Zuschlaege3));
                    // FREISTZUSCHL exists only in this 08 to 11 layout, so AusgefZuschlaege stays
                    // unset when another version is parsed.
                    xFeld.Add(new Feld.CFeld.Feld(72, 79, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREISTZUSCHL", SetAusgefZuschlaege, AusgefZuschlaege));
                    xFeld.Add(new Feld.CFeld.Feld(80, 87, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZUV", SetEinmalZahlungen, EinmalZahlungen));
                    break;

                case "07":
                    // Version 07 has no FREISTZUSCHL field, so EZUV moves from 80-87 to 72-79 and
                    // the block is 8 characters shorter: 87 - 8 = 79.
                    Laenge = 79;
                    xFeld.Add(new Feld.CFeld.Feld(01, 04, 04, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    // The field names differ from the 08 to 11 layout (UNKZ instead of UNFALLAZ,
                    // ZU1 instead of ZUSCHL-1). Setters pass feld.Name back to CFeldHelper, so the
                    // name registered here is the one used for the lookup.
                    xFeld.Add(new Feld.CFeld.Feld(05, 24, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNKZ", SetUnfallaktenzeichen, Unfallaktenzeichen));
                    xFeld.Add(new Feld.CFeld.Feld(25, 32, 08, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "V-TAG", SetTagVersicherungsfall, TagVersicherungsfall));
                    xFeld.Add(new Feld.CFeld.Feld(33, 47, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", SetIkTraeger, IkTraeger));
                    xFeld.Add(new Feld.CFeld.Feld(48, 55, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU1", SetZuschlaege1, Zuschlaege1));
                    xFeld.Add(new Feld.CFeld.Feld(56, 63, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU2", SetZuschlaege2, Zuschlaege2));
                    xFeld.Add(new Feld.CFeld.Feld(64, 71, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU3", SetZuschlaege3, Zuschlaege3));
                    xFeld.Add(new Feld.CFeld.Feld(72, 79, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZUV", SetEinmalZahlungen, EinmalZahlungen));
                    break;

                default:
                    // This layout is the only one with LSTFR and three begin, end and surcharge
                    // groups. It has no EZUV or FREISTZUSCHL field, so EinmalZahlungen and
                    // AusgefZuschlaege are not filled.
                    Laenge = 127;
                    xFeld.Add(new Feld.CFeld.Feld(01, 04, 04, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    xFeld.Add(new Feld.CFeld.Feld(05, 24, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNKZ", SetUnfallaktenzeichen, Unfallaktenzeichen));
                    // UTAG is read by SetUnfalltag, which writes the same TagVersicherungsfall
                    // property that V-TAG fills in the other layouts.
                    xFeld.Add(new Feld.CFeld.Feld(25, 32, 08, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UTAG", SetUnfalltag, TagVersicherungsfall));
                    xFeld.Add(new Feld.CFeld.Feld(33, 47, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", SetIkTraeger, IkTraeger));
                    // LSTFR is typed AlphaNumerisch, unlike the other 8-wide fields in this
                    // layout, which are Numerisch.
                    xFeld.Add(new Feld.CFeld.Feld(48, 55, 08, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTFR", SetLstFreiZuschlaege, LstFreiZuschlaege));
                    xFeld.Add(new Feld.CFeld.Feld(56, 63, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG1", SetBeginn1, Beginn1));
                    xFeld.Add(new Feld.CFeld.Feld(64, 71, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN1", SetEnde1, Ende1));
                    // Here ZU1 sits at 72-79, whereas in the 08 to 11 layout it sits at 48-55. The
                    // same property is read from different positions depending on the version.
                    xFeld.Add(new Feld.CFeld.Feld(72, 79, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU1", SetZuschlaege1, Zuschlaege1));
                    xFeld.Add(new Feld.CFeld.Feld(80, 87, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG2", SetBeginn2, Beginn2));
                    xFeld.Add(new Feld.CFeld.Feld(88, 95, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN2", SetEnde2, Ende2));
                    xFeld.Add(new Feld.CFeld.Feld(96, 103, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU2", SetZuschlaege2, Zuschlaege2));
                    xFeld.Add(new Feld.CFeld.Feld(104, 111, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG3", SetBeginn3, Beginn3));
                    xFeld.Add(new Feld.CFeld.Feld(112, 119, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN3", SetEnde3, Ende3));
                    xFeld.Add(new Feld.CFeld.Feld(120, 127, 08, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU3", SetZuschlaege3, Zuschlaege3));
                    break;
            }

            // The table is returned without being stored. The constructor assigns it to
            // CFeldHelper, while ToString(string) uses it only locally.
            return xFeld;
        }

        /// <summary>
        /// Unfallaktenzeichen = UNFALLAZ
        /// </summary>
        public string Unfallaktenzeichen
        {
            get;
            set;
        }

        /// <summary>
        /// Unfallaktenzeichen = UNFALLAZ
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetUnfallaktenzeichen(string name, int index)
        {
            // Filled in every layout: under UNFALLAZ for 08 to 11 and under UNKZ otherwise, always
            // at positions 05-24.
            Unfallaktenzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Unfalltag = UTAG
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetUnfalltag(string name, int index)
        {
            // Used only by the default layout. It shares TagVersicherungsfall with
            // SetTagVersicherungsfall, so whichever layout is parsed, the date ends up in one
            // property.
            TagVersicherungsfall = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Träger der Unfallversicherung = IKUV
        /// </summary>
        public string IkTraeger
        {
            get;
            set;
        }

        /// <summary>
        /// Träger der Unfallversicherung = IKUV
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetIkTraeger(string name, int index)
        {
            // IKUV occupies 33-47 in every layout.
            IkTraeger = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// frei verfügbare Lohnstufenzuschläge = LSTFR
        /// </summary>
        public string LstFreiZuschlaege
        {
            get;
            set;
        }

        /// <summary>
        /// frei verfügbare Lohnstufenzuschläge = LSTFR
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetLstFreiZuschlaege(string name, int index)
        {
            // LSTFR is registered only in the default layout, so this property stays null for
            // versions 07 to 11.
            LstFreiZuschlaege = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// erste Lohnstufenbeginn = LSTBG1
        /// </summary>
        public string Beginn1
        {
            get;
            set;
        }

        /// <summary>
        /// erste Lohnstufenbeginn = LSTBG1
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetBeginn1(string name, int index)
        {
            // Beginn1 to Beginn3 and Ende1 to Ende3 are registered only in the default layout, so
            // they stay null when versions 07 to 11 are parsed.
            Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// erste Lohnstufenende = LSTEN1
        /// </summary>
        public string Ende1
        {
            get;
            set;
        }

        /// <summary>
        /// erste Lohnstufenende = LSTEN1
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetEnde1(string name, int index)
        {
            Ende1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// erster Lohnstufenzuschlag = ZU1
        /// </summary>
        public string Zuschlaege1
        {
            get;
            set;
        }

        /// <summary>
        /// erster Lohnstufenzuschlag = ZU1
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetZuschlaege1(string name, int index)
        {
            // Zuschlaege1 is filled in every layout, but from 48-55 in versions 07 to 11 and from
            // 72-79 in the default layout.
            Zuschlaege1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// zweite Lohnstufenbeginn = LSTBG2
        /// </summary>
        public string Beginn2
        {
            get;
            set;
        }

        /// <summary>
        /// zweite Lohnstufenbeginn = LSTBG2
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetBeginn2(string name, int index)
        {
            Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// zweite Lohnstufenende = LSTEN2
        /// </summary>
        public string Ende2
        {
            get;
            set;
        }

        /// <summary>
        /// zweite Lohnstufenende = LSTEN2
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetEnde2(string name, int index)
        {
            Ende2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// zweiter Lohnstufenzuschlag = ZU2
        /// </summary>
        public string Zuschlaege2
        {
            get;
            set;
        }

        /// <summary>
        /// zweiter Lohnstufenzuschlag = ZU2
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetZuschlaege2(string name, int index)
        {
            // Zuschlaege2 is read from 56-63 in versions 07 to 11 and from 96-103 in the default
            // layout.
            Zuschlaege2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// dritte Lohnstufenbeginn = LSTBG3
        /// </summary>
        public string Beginn3
        {
            get;
            set;
        }

        /// <summary>
        /// dritte Lohnstufenbeginn = LSTBG3
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetBeginn3(string name, int index)
        {
            Beginn3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// dritte Lohnstufenende = LSTEN3
        /// </summary>
        public string Ende3
        {
            get;
            set;
        }

        /// <summary>
        /// dritte Lohnstufenende = LSTEN3
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetEnde3(string name, int index)
        {
            Ende3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// dritter Lohnstufenzuschlag = ZU3
        /// </summary>
        public string Zuschlaege3
        {
            get;
            set;
        }

        /// <summary>
        /// dritter Lohnstufenzuschlag = ZU3
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetZuschlaege3(string name, int index)
        {
            // Zuschlaege3 is read from 64-71 in versions 07 to 11 and from 120-127, the end of the
            // block, in the default layout.
            Zuschlaege3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// ausgef.Zuschlaege = FREISTZUSCHL
        /// </summary>
        public string AusgefZuschlaege
        {
            get;
            set;
        }

        /// <summary>
        /// ausgef.Zuschlaege = FREISTZUSCHL
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetAusgefZuschlaege(string name, int index)
        {
            // Reached only for the FREISTZUSCHL field of the 08 to 11 layout.
            AusgefZuschlaege = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Tag des Versicherungsfalls = V-TAG
        /// </summary>
        public string TagVersicherungsfall
        {
            get;
            set;
        }

        /// <summary>
        /// Tag des Versicherungsfalls = V-TAG
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetTagVersicherungsfall(string name, int index)
        {
            // Used for V-TAG in versions 07 to 11. The default layout fills the same property
            // through SetUnfalltag.
            TagVersicherungsfall = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// einmalige Zahlungen = EZUV
        /// </summary>
        public string EinmalZahlungen
        {
            get;
            set;
        }

        /// <summary>
        /// einmalige Zahlungen = EZUV
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetEinmalZahlungen(string name, int index)
        {
            // EZUV is registered only in versions 07 to 11, at different positions: 72-79 for 07
            // and 80-87 for 08 to 11.
            EinmalZahlungen = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Inhalt des Bausteins im verarbeitbaren Format.
        /// </summary>
        /// <param name="versionsNr">Datenstruktur Versionsnummer</param>
        /// <returns>Inhalt.</returns>
        public string ToString(string versionsNr)
        {
            // Kennung is set before SetFelder because the field table takes each property's value
            // when it is built. The KE field therefore carries the string GetSteinTyp returns for
            // this block type.
            Kennung = GetSteinTyp(SteinTyp);
            // As a side effect this also overwrites Laenge with the length belonging to
            // versionsNr.
            var cFeld = SetFelder(versionsNr);
            var sb = new System.Text.StringBuilder(string.Empty);
            foreach (var feld in cFeld.Felder)
            {
                // Fields are appended in layout order with no separator, each formatted by
                // GetFieldValue from its name and stored value.
                sb.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }
            return sb.ToString();
        }
    }
}
