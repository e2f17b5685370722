/*
 * Maps a fixed-width DBAU data block onto string properties and back, using a layout that depends
 * on the version string passed in. SetFelder builds a CFeld list of positioned fields. Each field
 * is tied to a setter and to the current property value. SetFelder also sets Laenge: 202 for
 * versions "04", "05" and "06", and 93 for any other value. The parsing constructor stores the
 * line and offset, builds that list, checks the line length and the layout's end position, then
 * runs the setters so each property receives its slice of the line. ToString(versionsNr) rebuilds
 * the list from the current property values and concatenates the formatted fields in layout order.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Datenbaustein DBAU
    /// </summary>
    public class DBAU : BausteinGemeinsam
    {
        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        public DBAU()
        {
            // Only the block type is set here. Zeile, OffSet and Laenge are not assigned, and
            // Laenge is only set later when ToString calls SetFelder.
            SteinTyp = BauSteinTyp.DBAU;
        }

        /// <summary>
        /// Konstruktor für den DBAU
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset"></param>
        /// <param name="dserVersion"></param>
        public DBAU(string zeile, int offset, string dserVersion)
        {
            SteinTyp = BauSteinTyp.DBAU;
            // A null or empty line is rejected before any layout is built. A short but non-empty
            // line passes here and is caught by the length check further down.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // Zeile and OffSet must be set before SetFelder runs, because the CFeld it creates is
            // constructed from them.
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // SetFelder also assigns Laenge from dserVersion, so both length checks below must
            // follow this call.
            CFeld fh = SetFelder(dserVersion);

            // The whole line is compared with Laenge, not just the part after OffSet. For version
            // "05", a 150-character line fails because 150 < 202.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSteinTyp(SteinTyp), Laenge));
            }

            // The declared length and the layout must agree: the last field has to end exactly at
            // Laenge. For "04", RESERVE2 ends at 202, and for an unknown version LAT ends at 93,
            // so both pass. Adding or resizing a field without adjusting Laenge makes every
            // construction throw here.
            if (Laenge != fh.Felder[fh.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Stored before the setter loop because every Set method reads its value through
            // CFeldHelper.
            CFeldHelper = fh;

            // Fields run in layout order, so the KE field and its SetKennung setter come first.
            // KennungKorrekt is checked after each setter, and once it is false the constructor
            // returns, leaving the remaining properties unassigned.
            foreach (var feld in fh.Felder)
            {
                // The same index 0 is passed for every field of this block.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) return;
            }
        }

        /// <summary>
        /// Übergabe der einzelnen Felder
        /// </summary>
        /// <param name="dserVersion"></param>
        /// <returns></returns>
        private CFeld SetFelder(string dserVersion)
        {
            // Each Feld takes its first and last position (1-based, inclusive), its length, data
            // type, requirement kind, name, the setter used when parsing and the current property
            // value used when writing. The lengths match the positions: EZEIT-VOM from 06 to 13 is
            // 13 - 6 + 1 = 8 characters.
            CFeld fh = new CFeld(Zeile, OffSet);
            fh.Add(new CFeld.Feld(01, 04, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(05, 05, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZV", SetKennzVerarbeitung, KennzVerarbeitung, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(06, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetErstZeitrVom, ErstZeitrVom, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetErstZeitrBis, ErstZeitrBis, BauSteinTyp.Ohne));
            // Position 22 depends on the version. For "06" it holds the alphanumeric RESERVE3; for
            // every other value, null included, it holds the numeric ARTAB. As a result,
            // ArtAbrechnung is neither read nor written for "06".
            if (dserVersion != null && dserVersion == "06")
            {
                fh.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, Reserve3, BauSteinTyp.Ohne));
            }
            else
            {
                fh.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", SetArtAbrechnung, ArtAbrechnung, BauSteinTyp.Ohne));
            }
            fh.Add(new CFeld.Feld(23, 31, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt, Entgelt, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(32, 32, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTEG", SetArtEntgelt, ArtEntgelt, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(33, 33, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABTG", SetAbtretung, Abtretung, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(34, 38, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUSFALLZ", SetAusfallzeit, Ausfallzeit, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(39, 39, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAUSFALLZ", SetArtAusfallzeit, ArtAusfallzeit, BauSteinTyp.Ohne));
            // AZWOECH and AZTGL are MussangabeBedingungen rather than plain Mussangabe, and
            // FBRUTAU below is the only Kannangabe in the layout.
            fh.Add(new CFeld.Feld(40, 43, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZWOECH", SetArbeitszeitWoechentlich, ArbeitszeitWoechentlich, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(44, 47, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZTGL", SetArbeitszeitTaeglich, ArbeitszeitTaeglich, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(48, 56, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "FBRUTAU", SetFortgezsBruttoArbEntgelt, FortgezsBruttoArbEntgelt, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(57, 65, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FAGANT", SetFortgezArbeitgeberanteile, FortgezArbeitgeberanteile, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(66, 70, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ", SetErstattungsSatz, ErstattungsSatz, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(71, 79, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U", SetErstattungsBetrag, ErstattungsBetrag, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(80, 80, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "URAU", SetUrsacheAu, UrsacheAu, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(81, 81, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUTG", SetKennzAuTag, KennzAuTag, BauSteinTyp.Ohne));
            fh.Add(new CFeld.Feld(82, 85, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1, BauSteinTyp.Ohne));
            // LAT ends at 93, which is where the default layout stops; the versioned cases append
            // fields from position 94 on.
            fh.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LAT", SetLetzterArbeitstag, LetzterArbeitstag, BauSteinTyp.Ohne));
            // Versions "05" and "06" share the same tail. "04" has no SVAE, so its RESERVE2 spans
            // 103 to 202 (100 characters) instead of 112 to 202 (91 characters). Any other value,
            // null included, keeps the 93-character layout and never registers EZB, SVAE or
            // RESERVE2.
            switch (dserVersion)
            {
                case "04":
                    Laenge = 202;
                    fh.Add(new CFeld.Feld(94, 102, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EZB", SetErstFaehigeAgZuwendBav, ErstFaehigeAgZuwendBav, BauSteinTyp.Ohne));
                    fh.Add(new CFeld.Feld(103, 202, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2, BauSteinTyp.Ohne));
                    break;
                case "05":
                    Laenge = 202;
                    fh.Add(new CFeld.Feld(94, 102, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EZB", SetErstFaehigeAgZuwendBav, ErstFaehigeAgZuwendBav, BauSteinTyp.Ohne));
                    fh.Add(new CFeld.Feld(103, 111, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "SVAE", SetSvPflArbeitsEntgelt, SvPflArbeitsEntgelt, BauSteinTyp.Ohne));
                    fh.Add(new CFeld.Feld(112, 202, 91, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2, BauSteinTyp.Ohne));
                    break;
                case "06":
                    Laenge = 202;
                    fh.Add(new CFeld.Feld(94, 102, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EZB", SetErstFaehigeAgZuwendBav, ErstFaehigeAgZuwendBav, BauSteinTyp.Ohne));
                    fh.Add(new CFeld.Feld(103, 111, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "SVAE", SetSvPflArbeitsEntgelt, SvPflArbeitsEntgelt, BauSteinTyp.Ohne));
                    fh.Add(new CFeld.Feld(112, 202, 91, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2, BauSteinTyp.Ohne));
                    break;
                default:
                    Laenge = 93;
                    break;
            }
            return fh;
        }

        #region JAV-SetValues

        /// <summary>
        /// Every setter in this region follows the same pattern: it reads the named field at the
        /// given index through CFeldHelper and stores the returned string in its property. Within
        /// this class they are referenced only as the Setter delegates registered in SetFelder.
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

        /// <summary>
        /// Registered only when the version is not "06"; for "06" this property stays unset after
        /// parsing.
        /// </summary>
        private void SetArtAbrechnung(string name, int index)
        {
            ArtAbrechnung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEntgelt(string name, int index)
        {
            Entgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArtEntgelt(string name, int index)
        {
            ArtEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbtretung(string name, int index)
        {
            Abtretung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAusfallzeit(string name, int index)
        {
            Ausfallzeit = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArtAusfallzeit(string name, int index)
        {
            ArtAusfallzeit = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitszeitWoechentlich(string name, int index)
        {
            ArbeitszeitWoechentlich = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitszeitTaeglich(string name, int index)
        {
            ArbeitszeitTaeglich = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFortgezsBruttoArbEntgelt(string name, int index)
        {
            FortgezsBruttoArbEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFortgezArbeitgeberanteile(string name, int index)
        {
            FortgezArbeitgeberanteile = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetErstattungsSatz(string name, int index)
        {
            ErstattungsSatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetErstattungsBetrag(string name, int index)
        {
            ErstattungsBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUrsacheAu(string name, int index)
        {
            UrsacheAu = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzAuTag(string name, int index)
        {
            KennzAuTag = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLetzterArbeitstag(string name, int index)
        {
            LetzterArbeitstag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Registered only for versions "04", "05" and "06".
        /// </summary>
        private void SetErstFaehigeAgZuwendBav(string name, int index)
        {
            ErstFaehigeAgZuwendBav = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Registered only for versions "05" and "06".
        /// </summary>
        private void SetSvPflArbeitsEntgelt(string name, int index)
        {
            SvPflArbeitsEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Registered only for version "06", at position 22 in place of ARTAB.
        /// </summary>
        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region JAV-Properties

        /// <summary>
        /// Kennzeichen der Verfahrensart
        /// </summary>
        public string KennzVerarbeitung { get; set; }

        /// <summary>
        /// Erster Zeitraum - Von
        /// </summary>
        public string ErstZeitrVom { get; set; }

        /// <summary>
        /// Erster Zeitraum - Bis
        /// </summary>
        public string ErstZeitrBis { get; set; }

        /// <summary>
        /// Art der Abrechnung
        /// </summary>
        public string ArtAbrechnung { get; set; }

        /// <summary>
        /// Entgelt
        /// </summary>
        public string Entgelt { get; set; }

        /// <summary>
        /// Art des Entgelts
        /// </summary>
        public string ArtEntgelt { get; set; }

        /// <summary>
        /// Abtretung
        /// </summary>
        public string Abtretung { get; set; }

        /// <summary>
        /// Ausfallzeit
        /// </summary>
        public string Ausfallzeit { get; set; }

        /// <summary>
        /// Art der Ausfallzeit
        /// </summary>
        public string ArtAusfallzeit { get; set; }

        /// <summary>
        /// Arbeitszeit wöchentlich
        /// </summary>
        public string ArbeitszeitWoechentlich { get; set; }

        /// <summary>
        /// Arbeitszeit täglich
        /// </summary>
        public string ArbeitszeitTaeglich { get; set; }

        /// <summary>
        /// Fortgeschriebenes brutto AE
        /// </summary>
        public string FortgezsBruttoArbEntgelt { get; set; }

        /// <summary>
        /// Fortgeschriebene Arbeitgeberanteile
        /// </summary>
        public string FortgezArbeitgeberanteile { get; set; }

        /// <summary>
        /// Erstattungssatz
        /// </summary>
        public string ErstattungsSatz { get; set; }

        /// <summary>
        /// Erstattungsbetrag
        /// </summary>
        public string ErstattungsBetrag { get; set; }

        /// <summary>
        /// Ursache AU
        /// </summary>
        public string UrsacheAu { get; set; }

        /// <summary>
        /// Kennzeichen für voraussichtlichen Zeitpunkt des AU-Tages
        /// </summary>
        public string KennzAuTag { get; set; }

        /// <summary>
        /// Reserve
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// Letzter geplanter Arbeitstag 
        /// </summary>
        public string LetzterArbeitstag { get; set; }

        /// <summary>
        /// Ernittelter Betrag des zu zuwendenden Arbeitgeberanteils aus der BAV
        /// </summary>
        public string ErstFaehigeAgZuwendBav { get; set; }

        /// <summary>
        /// Beitragspflichtiges SV-Entgelt des Antrags für den Arbeitnehmers für Zeiträume ab 01.07.2014
        /// </summary>
        public string SvPflArbeitsEntgelt { get; set; }

        /// <summary>
        /// Reserve
        /// </summary>
        public string Reserve2 { get; set; }

        /// <summary>
        /// Reserve
        /// </summary>
        public string Reserve3 { get; set; }

        #endregion
        /// <summary>
        /// ToString-Methode
        /// </summary>
        /// <param name="versionsNr"></param>
        /// <returns></returns>
        public string ToString(string versionsNr)
        {
            // Kennung is overwritten with the text for SteinTyp, so the KE field always carries
            // this block's own type, whatever was parsed.
            Kennung = GetSteinTyp(SteinTyp);

            // A fresh layout is built so that each Feld captures the current property values. As a
            // side effect, Laenge is reset for versionsNr, while CFeldHelper is left as it was.
            CFeld fh = SetFelder(versionsNr);
            StringBuilder ausgabe = new StringBuilder(string.Empty);
            foreach (var feld in fh.Felder)
            {
                // Values are appended in position order, so the output follows the layout chosen
                // by versionsNr. For example, "05" yields 202 characters when GetFieldValue
                // formats each value to its declared length.
                ausgabe.Append(fh.GetFieldValue(feld.Name, feld.FieldValue));
            }
            return ausgabe.ToString();
        }
    }
}
