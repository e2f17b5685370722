/*
 * Parses one fixed-width DBBT record line into string properties, choosing the column layout from
 * the dserVersion argument. The constructor builds a CFeld table of field positions for the line
 * and offset, checks that the line is long enough for the chosen layout, and checks that the table
 * ends exactly at that length. It then stores the table in CFeldHelper and calls each field's
 * setter in table order. Each private setter reads its field's text from CFeldHelper by name and
 * writes it to the matching read-only property, so CFeldHelper must be assigned before any setter
 * runs. Properties whose field is not in the chosen layout stay null.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    public class DBBT : BausteinGemeinsam
    {
        /// <summary>
        /// zeile holds the raw record text, offset is handed to CFeld along with it, and
        /// dserVersion picks the layout. A null version or any unlisted value, such as "02" or
        /// "03", falls to the default branch with length 71.
        /// </summary>
        public DBBT(string zeile, int offset, string dserVersion)
        {
            SteinTyp = BauSteinTyp.DBBT;
            // Rejected before anything else, so a null line never reaches CFeld or the length
            // check. Both null and an empty string throw ArgumentException here.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" darf nicht leer sein!");
            }

            OffSet = offset;

            // The record is fixed at one occurrence, and the setter loop below passes index 0 for
            // every field.
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // Field table bound to this line and offset. Each Feld gives start and end columns
            // counted from 1, a width equal to end minus start plus one, a data type, an entry
            // category, a name and the setter that stores its value. Example: EZEIT-VOM spans
            // columns 6 to 13, so its width is 13 - 6 + 1 = 8.
            CFeld cfeld = new CFeld(Zeile, OffSet);
            // In every branch the fields are listed in column order with no gaps, so the last
            // entry's end column equals Laenge, which the check after the switch relies on.
            switch (dserVersion)
            {
                // Shortest layout, 63 columns. Columns 23 to 30 hold LETZTAT rather than RESERVE1,
                // and nothing follows ARTBV. FBRUTAU is Kannangabe and FAGANT is Mussangabe here,
                // whereas the later layouts make FBRUTAU Mussangabe and FAGANT Pflichtangabe.
                case "01":
                    Laenge = 63;
                    cfeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cfeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST", SetKennzVerarbeitung));
                    cfeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetErstZeitrVom));
                    cfeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetErstZeitrBis));
                    cfeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", SetArtAbrechnung));
                    cfeld.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LETZTAT", SetLetzterArbeitstag));
                    cfeld.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "FBRUTAU", SetFortgezsBruttoArbEntgelt));
                    cfeld.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FAGANT", SetFortgezArbeitgeberanteile));
                    cfeld.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ", SetErstattungsSatz));
                    cfeld.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U", SetErstattungsBetrag));
                    cfeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV", SetArtBeschaeftigungsverbot));
                    break;
                // 180 columns. RESERVE1 replaces LETZTAT, MUTEN and EZB follow ARTBV, and RESERVE2
                // fills columns 81 to 180, a width of 100.
                case "04":
                    Laenge = 180;
                    cfeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cfeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST", SetKennzVerarbeitung));
                    cfeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetErstZeitrVom));
                    cfeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetErstZeitrBis));
                    cfeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", SetArtAbrechnung));
                    cfeld.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
                    cfeld.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FBRUTAU", SetFortgezsBruttoArbEntgelt));
                    cfeld.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAGANT", SetFortgezArbeitgeberanteile));
                    cfeld.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ", SetErstattungsSatz));
                    cfeld.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U", SetErstattungsBetrag));
                    cfeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV", SetArtBeschaeftigungsverbot));
                    cfeld.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "MUTEN", SetMutmasslicherEntbindungstag));
                    cfeld.Add(new CFeld.Feld(72, 80, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EZB", SetErstFaehigeAgZuwendBav));
                    cfeld.Add(new CFeld.Feld(81, 180, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2));
                    break;
                // Same as "04" except that SVAE takes columns 81 to 89. RESERVE2 therefore shrinks
                // to columns 90 to 180, a width of 91, and the total stays at 180.
                case "05":
                    Laenge = 180;
                    cfeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cfeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST", SetKennzVerarbeitung));
                    cfeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetErstZeitrVom));
                    cfeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetErstZeitrBis));
                    cfeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", SetArtAbrechnung));
                    cfeld.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
                    cfeld.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FBRUTAU", SetFortgezsBruttoArbEntgelt));
                    cfeld.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAGANT", SetFortgezArbeitgeberanteile));
                    cfeld.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ", SetErstattungsSatz));
                    cfeld.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U", SetErstattungsBetrag));
                    cfeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV", SetArtBeschaeftigungsverbot));
                    cfeld.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "MUTEN", SetMutmasslicherEntbindungstag));
                    cfeld.Add(new CFeld.Feld(72, 80, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EZB", SetErstFaehigeAgZuwendBav));
                    cfeld.Add(new CFeld.Feld(81, 89, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SVAE", SetSvPflArbeitsEntgelt));
                    cfeld.Add(new CFeld.Feld(90, 180, 91, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2));
                    break;
                // Fallback for a null or any other version: the "04" field list cut off after
                // MUTEN at column 71, with no EZB and no RESERVE2.
                default:
                    Laenge = 71;
                    cfeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cfeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST", SetKennzVerarbeitung));
                    cfeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetErstZeitrVom));
                    cfeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetErstZeitrBis));
                    cfeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", SetArtAbrechnung));
                    cfeld.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
                    cfeld.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FBRUTAU", SetFortgezsBruttoArbEntgelt));
                    cfeld.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAGANT", SetFortgezArbeitgeberanteile));
                    cfeld.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ", SetErstattungsSatz));
                    cfeld.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U", SetErstattungsBetrag));
                    cfeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV", SetArtBeschaeftigungsverbot));
                    cfeld.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "MUTEN", SetMutmasslicherEntbindungstag));
                    break;
            }

            // This check runs only after the switch, because Laenge depends on the version.
            // Example: version "05" needs at least 180 characters, so a 179-character line throws,
            // while the default layout accepts the same line since it needs only 71.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // Guards the layout table rather than the input. If a field is added or resized so
            // that the last field's end column no longer equals Laenge, construction throws for
            // every line. Felder is not empty here because every branch adds fields.
            if (Laenge != cfeld.Felder[cfeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException($@"Die Länge des ""{GetSteinTyp(SteinTyp)}"" ist falsch definiert");
            }

            // This assignment must come before the loop, because every setter reads through
            // CFeldHelper, which would otherwise not yet refer to this table.
            CFeldHelper = cfeld;
            foreach (var feld in cfeld.Felder)
            {
                // Fields are filled in table order, starting with KE, whose setter SetKennung
                // comes from the base class rather than this one.
                feld.Setter(feld.Name, 0);
                // Filling stops as soon as KennungKorrekt reads false after a setter. The
                // remaining properties keep null, and no exception is raised in this case.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Every setter below follows the same pattern: it looks up the named field at the given
        /// index in CFeldHelper and stores the text as returned, keeping it a string even for
        /// numeric fields.
        /// </summary>
        private void SetKennzVerarbeitung(string name, int index)
        {
            KennzVerarbeitung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetErstZeitrVom(string name, int index)
        {
            ErstZeitrVom = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetErstZeitrBis(string name, int index)
        {
            ErstZeitrBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArtAbrechnung(string name, int index)
        {
            ArtAbrechnung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Only the "01" layout maps a field to this setter, so LetzterArbeitstag stays null for
        /// every other version.
        /// </summary>
        private void SetLetzterArbeitstag(string name, int index)
        {
            LetzterArbeitstag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// RESERVE1 occupies columns 23 to 30 in every layout except "01", where those columns
        /// belong to LETZTAT.
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// FBRUTAU sits at columns 31 to 39 in all layouts.
        /// </summary>
        private void SetFortgezsBruttoArbEntgelt(string name, int index)
        {
            FortgezsBruttoArbEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFortgezArbeitgeberanteile(string name, int index)
        {
            FortgezArbeitgeberanteile = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// ESATZ is five columns wide, columns 49 to 53, in every layout.
        /// </summary>
        private void SetErstattungsSatz(string name, int index)
        {
            ErstattungsSatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetErstattungsBetrag(string name, int index)
        {
            ErstattungsBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// ARTBV is the single column 63 in all layouts and is the last field in "01".
        /// </summary>
        private void SetArtBeschaeftigungsverbot(string name, int index)
        {
            ArtBeschaeftigungsverbot = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// MUTEN appears in every layout except "01", and it is the last field of the default
        /// layout.
        /// </summary>
        private void SetMutmasslicherEntbindungstag(string name, int index)
        {
            MutmasslicherEntbindungstag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// EZB appears only in the "04" and "05" layouts, at columns 72 to 80.
        /// </summary>
        private void SetErstFaehigeAgZuwendBav(string name, int index)
        {
            ErstFaehigeAgZuwendBav = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Only the "05" layout has SVAE, so SvPflArbeitsEntgelt is null for every other version.
        /// </summary>
        private void SetSvPflArbeitsEntgelt(string name, int index)
        {
            SvPflArbeitsEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// RESERVE2 exists only in the "04" and "05" layouts, with widths of 100 and 91
        /// respectively, and always ends at column 180.
        /// </summary>
        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the KennzVerarbeitung.
        /// </summary>
        public string KennzVerarbeitung { get; private set; }

        /// <summary>
        /// Gets the ErstZeitrVom.
        /// </summary>
        public string ErstZeitrVom { get; private set; }

        /// <summary>
        /// Gets the ErstZeitrBis.
        /// </summary>
        public string ErstZeitrBis { get; private set; }

        /// <summary>
        /// Gets the ArtAbrechnung.
        /// </summary>
        public string ArtAbrechnung { get; private set; }

        /// <summary>
        /// Gets the LetzterArbeitstag.
        /// </summary>
        public string LetzterArbeitstag { get; private set; }

        /// <summary>
        /// Gets the Reserve1.
        /// </summary>
        public string Reserve1 { get; private set; }

        /// <summary>
        /// Gets the FortgezsBruttoArbEntgelt.
        /// </summary>
        public string FortgezsBruttoArbEntgelt { get; private set; }

        /// <summary>
        /// Gets the FortgezArbeitgeberanteile.
        /// </summary>
        public string FortgezArbeitgeberanteile { get; private set; }

        /// <summary>
        /// Gets the ErstattungsSatz.
        /// </summary>
        public string ErstattungsSatz { get; private set; }

        /// <summary>
        /// Gets the ErstattungsBetrag.
        /// </summary>
        public string ErstattungsBetrag { get; private set; }

        /// <summary>
        /// Gets the ArtBeschaeftigungsverbot.
        /// </summary>
        public string ArtBeschaeftigungsverbot { get; private set; }

        /// <summary>
        /// Gets the MutmasslicherEntbindungstag.
        /// </summary>
        public string MutmasslicherEntbindungstag { get; private set; }

        /// <summary>
        /// Gets the ErstFaehigeAgZuwendBav.
        /// </summary>
        public string ErstFaehigeAgZuwendBav { get; private set; }

        /// <summary>
        /// Gets the SvPflArbeitsEntgelt.
        /// </summary>
        public string SvPflArbeitsEntgelt { get; private set; }

        /// <summary>
        /// Gets the Reserve2.
        /// </summary>
        public string Reserve2 { get; private set; }
    }
}
