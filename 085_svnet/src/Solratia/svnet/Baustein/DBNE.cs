/*
 * Reads one fixed-width line into some of sixteen string properties, and versionsNrDSNE picks the
 * field layout. "02" and "03" select a 100-character layout of fifteen entries; any other value,
 * null included, selects an 88-character layout of twelve entries. After registering the entries
 * on a CFeld, the constructor checks the line length and where the layout ends, stores the CFeld
 * in CFeldHelper, and calls each entry's setter in order. Each setter pulls its field back through
 * CFeldHelper.GetFieldValueToString. A property with no entry in the chosen layout is never
 * assigned by the constructor and stays null.
 */
using Solratia.svnet.Feld;
using System;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBNE - Nachweis der zu verbeitragenden Entgeltmeldungen
    /// </summary>
    public class DBNE : BausteinGemeinsam
    {
        #region Constructors

        /// <summary>
        /// Throws ArgumentException when zeile is null or empty, when it is shorter than the chosen
        /// Laenge (100 or 88), or when the last entry of the chosen layout does not end at Laenge.
        /// The version is compared as an exact string, so "2" or " 02" fall through to the
        /// 88-character layout.
        /// </summary>
        public DBNE(string zeile, int offset, string versionsNrDSNE)
        {
            // This is set before the empty check because the error message names the block through
            // GetSteinTyp(SteinTyp).
            SteinTyp = BauSteinTyp.DBNE;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            //
            OffSet = offset;
            MaxAnzahl = 1;  // DBNE darf maximal 1-mal vorkommen!
            Anzahl = 1;
            //
            Zeile = zeile;

            // The CFeld is built before the switch. Each branch sets Laenge and registers its
            // entries on it, and both checks after the switch depend on those two results.
            CFeld feld = new CFeld(Zeile, OffSet);
            // A null versionsNrDSNE matches no case and takes the default branch rather than
            // throwing.
            switch (versionsNrDSNE)
            {
                // In the "02" layout the entries cover positions 1 to 100 with no gap. For
                // example, NETTOLFD is 74-83 (10 wide), NETTOEINMAL 84-93, AZWOECH 94-97, and
                // three 1-character entries sit at 98, 99 and 100. Positions 29-37 hold RESERVE1
                // and position 98 holds RESERVE2, so TaetigkeitsSchluessel and
                // TaetigkeitMitAufwandsentsch stay null.
                case "02":
                    #region

                    Laenge = 100;
                    feld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AVEND", SetArbeitsVertragEnde, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATBEG", SetMeldemonatBeginn, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATEND", SetMeldemonatEnde, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(29, 37, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE1", SetReserve1, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(38, 47, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGLF", SetSvBruttoLaufend, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(48, 57, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "SVBREGE", SetSvBruttoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(58, 65, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEBEG", SetBeginnSvBruttoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(66, 73, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEEND", SetEndeSvBruttoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(74, 83, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTOLFD", SetNettoLaufend, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(84, 93, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOEINMAL", SetNettoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(94, 97, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AZWOECH", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(98, 98, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE2", SetReserve2, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(99, 99, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNVFORT", SetFortdauerBeschaeftigungsverhaeltnis, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(100, 100, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNFORTU", SetFortdauerBeschaeftigungsverhaeltnisUnter165, BauSteinTyp.Ohne));
                    #endregion
                    break;
                // Identical to "02" except that position 98 is read as TTAUFENT into
                // TaetigkeitMitAufwandsentsch. Here Reserve2 and TaetigkeitsSchluessel stay null.
                case "03":
                    #region
                    Laenge = 100;
                    feld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AVEND", SetArbeitsVertragEnde, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATBEG", SetMeldemonatBeginn, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATEND", SetMeldemonatEnde, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(29, 37, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE1", SetReserve1, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(38, 47, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGLF", SetSvBruttoLaufend, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(48, 57, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "SVBREGE", SetSvBruttoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(58, 65, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEBEG", SetBeginnSvBruttoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(66, 73, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEEND", SetEndeSvBruttoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(74, 83, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTOLFD", SetNettoLaufend, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(84, 93, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOEINMAL", SetNettoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(94, 97, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AZWOECH", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(98, 98, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "TTAUFENT", SetTaetigkeitMitAufwandsentsch, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(99, 99, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNVFORT", SetFortdauerBeschaeftigungsverhaeltnis, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(100, 100, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNFORTU", SetFortdauerBeschaeftigungsverhaeltnisUnter165, BauSteinTyp.Ohne));
                    #endregion
                    break;
                // In this fallback layout every entry after KE is Kannangabe, and positions 29-37
                // are the numeric TTSC instead of the alphanumeric RESERVE1. There is no
                // NETTOEINMAL, so AZWOECH moves to 84-87 and BVUNVFORT to 88, ending at 88 =
                // Laenge. No entry fills NettoEinmal, TaetigkeitMitAufwandsentsch,
                // FortdauerBeschaeftigungsverhaeltnisUnter165, Reserve1 or Reserve2.
                default:
                    Laenge = 88;
                    feld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVEND", SetArbeitsVertragEnde, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATBEG", SetMeldemonatBeginn, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATEND", SetMeldemonatEnde, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(29, 37, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "TTSC", SetTaetigkeitsSchluessel, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(38, 47, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGLF", SetSvBruttoLaufend, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(48, 57, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGE", SetSvBruttoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(58, 65, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGEBEG", SetBeginnSvBruttoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(66, 73, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGEEND", SetEndeSvBruttoEinmal, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(74, 83, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "NETTOLFD", SetNettoLaufend, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(84, 87, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZWOECH", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(88, 88, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BVUNVFORT", SetFortdauerBeschaeftigungsverhaeltnis, BauSteinTyp.Ohne));
                    break;
            }
            //
            if (Zeile.Length < Laenge)
            {
                // Only a line that is too short is rejected. In the fallback layout a
                // 100-character line passes, and positions 89 to 100 are not read by any entry.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            // Felder[Count - 1] needs at least one entry, which every branch provides. The check
            // catches a branch whose Laenge and last StelleBis disagree, for example if the
            // fallback were given Laenge 100 while BVUNVFORT still ends at 88.
            if (Laenge != feld.Felder[feld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }
            // Must be assigned before the loop below, because every setter reads through
            // CFeldHelper.
            CFeldHelper = feld;

            // Defaultwerte setzen händisch!
            foreach (CFeld.Feld elem in feld.Felder)
            {
                // KE is the first entry in every layout, so if KennungKorrekt is false right after
                // its setter, the constructor returns and every other property stays null.
                elem.Setter(elem.Name, 0);
                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Each setter reads the named field at the given index from CFeldHelper (index 0 from the
        /// constructor) and stores the string as returned. Numeric entries such as AVEND are
        /// therefore not converted to numbers.
        /// </summary>
        private void SetArbeitsVertragEnde(string name, int index) { ArbeitsVertragEnde = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetMeldemonatBeginn(string name, int index) { MeldemonatBeginn = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetMeldemonatEnde(string name, int index) { MeldemonatEnde = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetTaetigkeitsSchluessel(string name, int index) { TaetigkeitsSchluessel = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetSvBruttoLaufend(string name, int index) { SvBruttoLaufend = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetSvBruttoEinmal(string name, int index) { SvBruttoEinmal = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetBeginnSvBruttoEinmal(string name, int index) { BeginnSvBruttoEinmal = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetEndeSvBruttoEinmal(string name, int index) { EndeSvBruttoEinmal = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetNettoLaufend(string name, int index) { NettoLaufend = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetNettoEinmal(string name, int index) { NettoEinmal = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetArbeitszeitWoechentlich(string name, int index) { ArbeitszeitWoechentlich = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetTaetigkeitMitAufwandsentsch(string name, int index) { TaetigkeitMitAufwandsentsch = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetFortdauerBeschaeftigungsverhaeltnis(string name, int index) { FortdauerBeschaeftigungsverhaeltnis = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetFortdauerBeschaeftigungsverhaeltnisUnter165(string name, int index) { FortdauerBeschaeftigungsverhaeltnisUnter165 = CFeldHelper.GetFieldValueToString(name, index); }

        private void SetReserve1(string name, int index) { Reserve1 = CFeldHelper.GetFieldValueToString(name, index); }
        private void SetReserve2(string name, int index) { Reserve2 = CFeldHelper.GetFieldValueToString(name, index); }
        #endregion Methods

        #region Public

        public string ArbeitsVertragEnde { get; private set; }

        public string MeldemonatBeginn { get; private set; }

        public string MeldemonatEnde { get; private set; }

        /// <summary>
        /// Assigned by the constructor only in the fallback layout (TTSC, positions 29-37).
        /// </summary>
        public string TaetigkeitsSchluessel { get; private set; }

        public string SvBruttoLaufend { get; private set; }

        public string SvBruttoEinmal { get; private set; }

        public string BeginnSvBruttoEinmal { get; private set; }

        public string EndeSvBruttoEinmal { get; private set; }

        public string NettoLaufend { get; private set; }

        /// <summary>
        /// Assigned by the constructor only for "02" and "03" (NETTOEINMAL, positions 84-93).
        /// </summary>
        public string NettoEinmal { get; private set; }

        public string ArbeitszeitWoechentlich { get; private set; }

        /// <summary>
        /// Assigned by the constructor only for "03" (TTAUFENT, position 98).
        /// </summary>
        public string TaetigkeitMitAufwandsentsch { get; private set; }

        public string FortdauerBeschaeftigungsverhaeltnis { get; private set; }

        /// <summary>
        /// Assigned by the constructor only for "02" and "03" (BVUNFORTU, position 100).
        /// </summary>
        public string FortdauerBeschaeftigungsverhaeltnisUnter165 { get; private set; }

        /// <summary>
        /// Assigned by the constructor only for "02" and "03" (RESERVE1, positions 29-37).
        /// </summary>
        public string Reserve1 { get; private set; }

        /// <summary>
        /// Assigned by the constructor only for "02" (RESERVE2, position 98).
        /// </summary>
        public string Reserve2 { get; private set; }

        #endregion Public
    }
}
