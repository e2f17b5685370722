/*
 * Fixed-width parsing and serialising of four record blocks that derive from BausteinGemeinsam:
 * DBGZ, DBHA, DBHB and DBHE. Each parsing constructor stores the line and offset, then builds the
 * field layout in SetFelder as a CFeld with 1-based inclusive start and end positions. It checks
 * the declared length against the buffer and against the last field's end. It then assigns
 * CFeldHelper and calls every field's setter with index 0, so each string property gets its slice
 * of the line. ToString rebuilds the layout from the current property values and joins the
 * formatted field values, which makes SetFelder the single layout definition for both parsing and
 * output.
 */
using System;
using System.Linq;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// A single 95-character block made of 18 contiguous fields, KE at 1–4 through RESERVE11 at 95.
    /// MaxAnzahl and Anzahl are both 1, so setters are only ever called with index 0.
    /// </summary>
    public class DBGZ : BausteinGemeinsam
    {
        /// <summary>
        /// Leaves every field property null apart from SteinTyp, for callers that fill the
        /// properties themselves and then call ToString.
        /// </summary>
        public DBGZ()
        {
            SteinTyp = BauSteinTyp.DBGZ;
        }
        /// <summary>
        /// Parses the line starting at offset; any failed check throws ArgumentException before
        /// CFeldHelper is set or any property is filled.
        /// </summary>
        public DBGZ(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBGZ;

            // Null and "" are both rejected here, before the length check, so the later
            // Zeile.Length access never sees null.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // Laenge has to be set before SetFelder and the two checks below, because both checks
            // compare against it.
            Laenge = 95;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // SetFelder only reads Zeile and OffSet, so it must come after those assignments; the
            // properties passed into the fields are still null at this point.
            var cFeld = SetFelder();
            // Compares only the raw line length with 95 and does not add OffSet, unlike the check
            // in DBHB.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Guards the layout against the declared length: the last field RESERVE11 ends at 95,
            // so 95 == 95 passes, and a field list that stops short or runs past 95 throws.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // The setters read through CFeldHelper, so it must be assigned before the loop below
            // calls them.
            CFeldHelper = cFeld;
            foreach (var feld in cFeld.Felder)
            {
                // Fields run in the order they were added, so KE and its SetKennung come first.
                feld.Setter.Invoke(feld.Name, 0);
                // If KennungKorrekt is false after a setter, the remaining setters are skipped and
                // their properties keep their previous value, which is null on a newly constructed
                // object.
                if (!KennungKorrekt)
                    break;
            }

        }

        /// <summary>
        /// Hier werden die Felder des Bausteins angelegt
        /// </summary>
        /// <returns>Das erstellte CFeld-Objekt</returns>
        private CFeld SetFelder()
        {
            // Each call creates a new CFeld over the current Zeile and OffSet, so the constructor
            // and ToString each work on their own field list.
            var cFeld = new CFeld(Zeile, OffSet);

            #region Felder auf dem Puffer

            // The arguments are start, end and width (1-based, inclusive), then data type,
            // mandatory/optional kind, the field name, the setter used for parsing and the current
            // property value used when serialising; width equals end − start + 1, e.g. 1–4 gives
            // 4.
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));

            cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, Stornierung));

            cFeld.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "KENNZGLZ", SetGleitzone, Gleitzone));

            // Declared widths must stay contiguous: GAEG 7–12 and EGAEG 13–18 follow each other
            // directly, and a gap or overlap would shift every later field.
            cFeld.Add(new CFeld.Feld(7, 12, 6, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "GAEG", SetGesamtentgelt, Gesamtentgelt));

            cFeld.Add(new CFeld.Feld(13, 18, 6, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "EGAEG", SetEinmalzahlung, Einmalzahlung));

            cFeld.Add(new CFeld.Feld(19, 20, 2, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "SVTAGE", SetSvTage, SvTage));

            cFeld.Add(new CFeld.Feld(21, 24, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1));

            cFeld.Add(new CFeld.Feld(25, 32, 8, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn, ZeitraumBeginn));

            cFeld.Add(new CFeld.Feld(33, 40, 8, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde, ZeitraumEnde));

            cFeld.Add(new CFeld.Feld(41, 46, 6, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2));

            cFeld.Add(new CFeld.Feld(47, 52, 6, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, Reserve3));

            cFeld.Add(new CFeld.Feld(53, 58, 6, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4, Reserve4));

            cFeld.Add(new CFeld.Feld(59, 64, 6, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", SetReserve5, Reserve5));

            cFeld.Add(new CFeld.Feld(65, 70, 6, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6, Reserve6));

            cFeld.Add(new CFeld.Feld(71, 76, 6, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", SetReserve7, Reserve7));

            cFeld.Add(new CFeld.Feld(77, 82, 6, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE8", SetReserve8, Reserve8));

            cFeld.Add(new CFeld.Feld(83, 88, 6, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE9", SetReserve9, Reserve9));

            cFeld.Add(new CFeld.Feld(89, 94, 6, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE10", SetReserve10, Reserve10));

            // This last entry is the one whose StelleBis the constructor compares with Laenge, so
            // a new trailing field also requires Laenge to change.
            cFeld.Add(new CFeld.Feld(95, 95, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "RESERVE11", SetReserve11, Reserve11));

            #endregion

            return cFeld;

        }

        #region Setter

        /// <summary>
        /// Each setter pulls the named field's text at the given index from CFeldHelper into its
        /// property, which is why they only work after the parsing constructor has assigned
        /// CFeldHelper.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGleitzone(string name, int index)
        {
            Gleitzone = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGesamtentgelt(string name, int index)
        {
            Gesamtentgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEinmalzahlung(string name, int index)
        {
            Einmalzahlung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSvTage(string name, int index)
        {
            SvTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumEnde(string name, int index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve4(string name, int index)
        {
            Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve5(string name, int index)
        {
            Reserve5 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve6(string name, int index)
        {
            Reserve6 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve7(string name, int index)
        {
            Reserve7 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve8(string name, int index)
        {
            Reserve8 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve9(string name, int index)
        {
            Reserve9 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve10(string name, int index)
        {
            Reserve10 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve11(string name, int index)
        {
            Reserve11 = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        #region Feldinhalte (Getter)

        /// <summary>
        /// All contents are kept as strings, including the numeric fields, so no number conversion
        /// or range check happens in this class.
        /// </summary>
        public string Stornierung { get; set; }

        public string Gleitzone { get; set; }

        public string Gesamtentgelt { get; set; }

        public string Einmalzahlung { get; set; }

        public string SvTage { get; set; }

        public string Reserve1 { get; set; }

        public string ZeitraumBeginn { get; set; }

        public string ZeitraumEnde { get; set; }

        public string Reserve2 { get; set; }

        public string Reserve3 { get; set; }

        public string Reserve4 { get; set; }

        public string Reserve5 { get; set; }

        public string Reserve6 { get; set; }

        public string Reserve7 { get; set; }

        public string Reserve8 { get; set; }

        public string Reserve9 { get; set; }

        public string Reserve10 { get; set; }

        public string Reserve11 { get; set; }

        #endregion

        /// <summary>
        /// Gibt das Objekt als String zurück
        /// </summary>
        public override string ToString()
        {
            //Erzeuge die Felder
            Kennung = GetSteinTyp(SteinTyp);
            // Kennung is reset from SteinTyp first, so KE is written from the block type rather
            // than from whatever was parsed; the field list then carries the current property
            // values.
            var cFeld = SetFelder();

            // Den StringBuilder dimensionieren
            var sb = new StringBuilder(string.Empty);

            foreach (var feld in cFeld.Felder)
            {
                // Each field's value is formatted through cFeld.GetFieldValue by name and appended
                // in layout order, so the output follows the same positions as the parse.
                sb.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return sb.ToString();
        }

    }

    /// <summary>
    /// DB-HA Felder des Bausteins: 
    /// 0   |Feldname           |Stelle
    /// 1   |KE                 |1 - 4
    /// 2   |URLAUBSANSPRUCHJAHR|5 - 7
    /// </summary>
    public class DBHA : BausteinGemeinsam
    {
        /// <summary>
        /// Default construction for serialisation only; UrlaubsAnspruchJahr starts as null.
        /// </summary>
        public DBHA()
        {
            SteinTyp = BauSteinTyp.DBHA;
        }

        /// <summary>
        /// Same parse sequence as DBGZ with a declared length of 7, covering KE at 1–4 and one
        /// three-character field at 5–7.
        /// </summary>
        public DBHA(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBHA;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            Laenge = 7;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            var cFeld = SetFelder();
            // As in DBGZ, OffSet is not added to the required length, so a 7-character line passes
            // whatever offset is given.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // The last field ends at 7, which matches Laenge = 7.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            CFeldHelper = cFeld;
            foreach (var feld in cFeld.Felder)
            {
                // With only two fields, a KE that leaves KennungKorrekt false means
                // UrlaubsAnspruchJahr is never read.
                feld.Setter.Invoke(feld.Name, 0);
                if (!KennungKorrekt)
                    break;
            }
        }

        /// <summary>
        /// Hier werden die Felder des Bausteins angelegt
        /// </summary>
        /// <returns>Das erstellte CFeld-Objekt</returns>
        private CFeld SetFelder()
        {
            var cFeld = new CFeld(Zeile, OffSet);

            #region Felder auf dem Puffer

            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));

            // The only field in this file marked Kannangabe; every other field is Mussangabe.
            cFeld.Add(new CFeld.Feld(5, 7, 3, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe, "URLAUBSANSPRUCHJAHR", SetUrlaubsAnspruchJahr, UrlaubsAnspruchJahr));

            #endregion

            return cFeld;

        }

        #region Setter

        /// <summary>
        /// Reads the three characters at 5–7 as a string via CFeldHelper; no numeric conversion is
        /// done here even though the field is typed Numerisch.
        /// </summary>
        private void SetUrlaubsAnspruchJahr(string name, int index)
        {
            UrlaubsAnspruchJahr = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        #region Feldinhalte (Getter)

        public string UrlaubsAnspruchJahr { get; set; }

        #endregion

        /// <summary>
        /// Gibt das Objekt als String zurück
        /// </summary>
        public override string ToString()
        {
            //Erzeuge die Felder
            Kennung = GetSteinTyp(SteinTyp);
            // Like the other blocks, the layout is rebuilt here so the current UrlaubsAnspruchJahr
            // value is the one formatted.
            var cFeld = SetFelder();

            // Den StringBuilder dimensionieren
            var sb = new StringBuilder(string.Empty);

            foreach (var feld in cFeld.Felder)
            {
                sb.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// DB-HB Felder des Bausteins: 
    /// 0    |Feldname       |Stelle
    /// 1    |KE             |1 - 4
    /// 2    |VZHB           |5 - 5
    /// 3    |HB             |6 - 13
    /// </summary>
    public class DBHB : BausteinGemeinsam
    {
        /// <summary>
        /// Default construction for serialisation only; both field properties start as null.
        /// </summary>
        public DBHB()
        {
            SteinTyp = BauSteinTyp.DBHB;
        }

        /// <summary>
        /// Parses a 13-character block; this constructor checks the length before assigning Zeile
        /// and before building the fields.
        /// </summary>
        public DBHB(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBHB;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            Laenge = 13;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            // The offset is added here: with offset 10 the line needs at least 23 characters, but
            // the message states only the 13 of Laenge.
            if (zeile.Length < Laenge + OffSet)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            }

            // Zeile is assigned only after the length check, so on failure the object keeps no
            // buffer.
            Zeile = zeile;

            var cFeld = SetFelder();

            // HB ends at 13, which matches Laenge = 13.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            CFeldHelper = cFeld;
            foreach (var feld in cFeld.Felder)
            {
                feld.Setter.Invoke(feld.Name, 0);
                if (!KennungKorrekt)
                    break;
            }
        }


        /// <summary>
        /// Hier werden die Felder des Bausteins angelegt
        /// </summary>
        /// <returns>Das erstellte CFeld-Objekt</returns>
        private CFeld SetFelder()
        {
            // This block passes MaxAnzahl (1) into CFeld as a third argument, while the other
            // blocks use the two-argument constructor.
            var cFeld = new CFeld(Zeile, OffSet, MaxAnzahl);

            #region Felder auf dem Puffer

            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));

            // VZHB is a single character stored next to the eight characters of HB; both are kept
            // as raw strings.
            cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "VZHB", SetVorzHoeherversBeitr, VorzHoeherversBeitr));

            // Typed AlphaNumerisch even though it lies next to a one-character field at 5.
            cFeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe, "HB", SetHoeherversBeitr, HoeherversBeitr));

            #endregion

            return cFeld;

        }

        #region Setter

        /// <summary>
        /// Both setters read at index 0 only, which matches MaxAnzahl = 1.
        /// </summary>
        private void SetVorzHoeherversBeitr(string name, int index)
        {
            VorzHoeherversBeitr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHoeherversBeitr(string name, int index)
        {
            HoeherversBeitr = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        #region Feldinhalte (Getter)

        public string VorzHoeherversBeitr { get; set; }

        public string HoeherversBeitr { get; set; }

        #endregion

        /// <summary>
        /// Gibt das Objekt als String zurück
        /// </summary>
        public override string ToString()
        {
            //Erzeuge die Felder
            Kennung = GetSteinTyp(SteinTyp);

            // Kennung is reset from SteinTyp before the layout is rebuilt, as in the other blocks.
            var cFeld = SetFelder();

            // Den StringBuilder dimensionieren
            var sb = new StringBuilder(string.Empty);

            foreach (var feld in cFeld.Felder)
            {
                sb.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return sb.ToString();
        }

    }

    /// <summary>
    /// DB-HE Felder des Bausteins: 
    /// 0    |Feldname    |Stelle

    /// Versionen 08, 09, 10, 11
    /// 1    |KE          |1 - 4
    /// 2    |ZAHL-BEGINN |5 - 12
    /// 3    |EEL-BRUTTO  |13 - 20
    /// 4    |EEL-NETTO   |21 - 28

    /// sonstige Versionen
    /// 1    |KE          |1 - 4
    /// 2    |ZABG        |5 - 12
    /// 3    |ZAWE        |13 - 13
    /// 4    |EEBR        |14 - 21
    /// 5    |EENE        |22 - 29
    /// </summary>
    public class DBHE : BausteinGemeinsam
    {
        /// <summary>
        /// Default construction; serialising it needs ToString(versionsNr), because the layout
        /// depends on the version.
        /// </summary>
        public DBHE()
        {
            SteinTyp = BauSteinTyp.DBHE;
        }

        /// <summary>
        /// Here Laenge is not known up front: SetFelder picks it from dslwVersion, so SetFelder has
        /// to run before the length checks.
        /// </summary>
        public DBHE(string zeile, int offset, string dslwVersion)
        {
            SteinTyp = BauSteinTyp.DBHE;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // Sets Laenge to 28 or 29 as a side effect, which the two checks below rely on.
            var cFeld = SetFelder(dslwVersion);
            // OffSet is not added here, so for the default layout a 29-character line passes
            // whatever offset is given.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // The last field is EEL-NETTO ending at 28 or EENE ending at 29, so each branch must
            // keep its Laenge equal to its own last StelleBis.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            CFeldHelper = cFeld;
            foreach (var feld in cFeld.Felder)
            {
                feld.Setter.Invoke(feld.Name, 0);
                if (!KennungKorrekt)
                    break;
            }
        }

        /// <summary>
        /// Hier werden die Felder des Bausteins angelegt
        /// </summary>
        /// <returns>Das erstellte CFeld-Objekt</returns>
        private CFeld SetFelder(string dslwVersion)
        {
            var cFeld = new CFeld(Zeile, OffSet);

            // For V11.00, V10.00, V09.00, V08.00 
            switch (dslwVersion)
            {
                // Only the exact two-character strings "11", "10", "09" and "08" choose the
                // 28-character layout; "8", "11.00" and null all fall to default.
                case "11":
                case "10":
                case "09":
                case "08":
                    Laenge = 28;

                    // Felder auf dem Puffer
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));

                    cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "ZAHL-BEGINN", SetZahlBeginn, ZahlBeginn));

                    cFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "EEL-BRUTTO", SetEelBrutto, EelBrutto));

                    cFeld.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "EEL-NETTO", SetEelNetto, EelNetto));
                    break;
                default:
                    // The default layout inserts the one-character ZAWE at 13, which moves the two
                    // amounts one place right (14–21 and 22–29) and adds one to the length.
                    Laenge = 29;

                    // Felder auf dem Puffer
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));

                    // Both layouts share the same setters and properties under different field
                    // names, so ZahlBeginn, EelBrutto and EelNetto are filled in either version.
                    cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "ZABG", SetZahlBeginn, ZahlBeginn));

                    // Exists only in the default layout; with versions 08–11 SetZahlWeise is never
                    // called and ZahlWeise stays null after parsing.
                    cFeld.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "ZAWE", SetZahlWeise, ZahlWeise));

                    cFeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "EEBR", SetEelBrutto, EelBrutto));

                    cFeld.Add(new CFeld.Feld(22, 29, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "EENE", SetEelNetto, EelNetto));
                    break;
            }

            return cFeld;
        }

        #region Setter

        /// <summary>
        /// These setters look fields up by name, so they only find fields that the chosen version's
        /// layout defines.
        /// </summary>
        private void SetZahlBeginn(string name, int index)
        {
            ZahlBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZahlWeise(string name, int index)
        {
            ZahlWeise = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEelBrutto(string name, int index)
        {
            EelBrutto = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEelNetto(string name, int index)
        {
            EelNetto = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        #region Feldinhalte (Getter)

        /// <summary>
        /// With versions 08–11, a ZahlWeise value set by a caller is not written by ToString,
        /// because that layout has no ZAWE field.
        /// </summary>
        public string ZahlBeginn { get; set; }

        public string ZahlWeise { get; set; }

        public string EelBrutto { get; set; }

        public string EelNetto { get; set; }

        #endregion

        /// <summary>
        /// Gibt das Objekt als String zurück
        /// </summary>
        public string ToString(string versionsNr)
        {
            //Erzeuge die Felder
            Kennung = GetSteinTyp(SteinTyp);
            // The version passed here chooses the layout and also resets Laenge, so the text
            // written can be 28 or 29 characters depending on it; it should match the version used
            // to parse if the output is meant to round-trip.
            var cFeld = SetFelder(versionsNr);

            // Den StringBuilder dimensionieren
            var sb = new StringBuilder(string.Empty);

            // Appends the fields in layout order, e.g. KE, ZABG, ZAWE, EEBR and EENE for the
            // default version.
            foreach (var feld in cFeld.Felder)
            {
                sb.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return sb.ToString();
        }
    }
}
