/*
 * Parses and rebuilds a fixed-width record of 123 characters whose field layout depends on a
 * version string. SetFelder picks one of two layouts from that string, sets Laenge and returns a
 * CFeld table. The parsing constructor checks the buffer against that table, stores it in
 * CFeldHelper and calls every field's setter delegate, each of which copies its field text into a
 * string property. ToString(versionsNr) rebuilds the table from the current property values for
 * the requested layout and joins the formatted fields. Parsing and output only line up when the
 * same version string is passed to both.
 */
namespace Solratia.svnet.Baustein
{
    using System;
    using Solratia.svnet.Feld;

    /// <summary>
    /// DBEN Beschäftigungsdaten nach EFG
    /// </summary>
    public class DBEN : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktionsfunktion für die Klasse
        /// </summary>
        public DBEN()
        {
            // Only SteinTyp is set. The ToString overload builds its own field table rather than
            // using CFeldHelper.
            SteinTyp = BauSteinTyp.DBEN;
        }

        /// <summary>
        /// Konstruktionsfunktion für die Klasse
        /// </summary>
        /// <param name="zeile">enthält die Zeichenfolge mit den Baustein Daten</param>
        /// <param name="offset">der offset wird benötigt, wenn der Baustein innerhalb einer Anwendung definiert wird. Der offset ist dann der Index des Anwendungsbeginns</param>
        public DBEN(string zeile, int offset, string dbsaVersion)
        {
            SteinTyp = BauSteinTyp.DBEN;

            // Null or empty input throws before the layout is built.
            if (String.IsNullOrEmpty(zeile)) throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            OffSet = offset;
            // MaxAnzahl allows up to 99 occurrences, but this constructor reads only one, at index
            // 0.
            MaxAnzahl = 99;
            Anzahl = 1;

            // Zeile and OffSet must be set before SetFelder, because the CFeld is created from
            // them.
            Zeile = zeile;
            // SetFelder must run before the length checks because it is where Laenge gets its
            // value. Laenge is not assigned anywhere else in this constructor.
            CFeld helper = SetFelder(dbsaVersion);

            // The full line length is compared, not the part after OffSet. With Laenge 123, a
            // 122-character line throws.
            if (Zeile.Length < Laenge)
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");

            // Both layouts end with the field at 116 to 123, so this check holds as long as each
            // branch sets Laenge to the end of its last field.
            if (Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            // CFeldHelper is assigned before the loop because every setter reads its text through
            // it.
            CFeldHelper = helper;
            foreach (CFeld.Feld feld in helper.Felder)
            {
                // Setters run in field order, starting with KE. Once KennungKorrekt is false after
                // a setter, the constructor returns and the remaining properties keep their
                // previous values, which are null on a new instance.
                feld.Setter.Invoke(feld.Name, 0);
                if (KennungKorrekt == false)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Definition der Felder dieser Klasse
        /// </summary>
        /// <returns></returns>
        private CFeld SetFelder(string dbsaVersion)
        {
            CFeld helper = new CFeld(Zeile, OffSet);

            // "02" and "03" share one layout, and every other value, including null, falls to
            // default. Both layouts agree on positions 1 to 20, 30, 51 to 80 and 93 to 123; they
            // differ only in 21 to 29, 31 to 50 and 81 to 92.
            switch (dbsaVersion)
            {
                case "02":
                case "03":
                    {
                        // Laenge is set here so that the constructor's checks use the length of
                        // the chosen layout.
                        Laenge = 123;
                        helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                                     "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT BEGINN",
                                                     SetMeldemonatBeginn, MeldemonatBeginn, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT ENDE",
                                                     SetMeldemonatEnde, MeldemonatEnde, BauSteinTyp.Ohne));
                        // In this layout 21 to 29 is an alphanumeric reserve, where the default
                        // layout puts a numeric field of the same width.
                        helper.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE1",
                                                     SetReserve1, Reserve1, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(30, 30, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "KENNZ RECHTSKREIS",
                                                     SetRechtskreis, Rechtskreis, BauSteinTyp.Ohne));
                        // This 20-character reserve covers the span that the default layout splits
                        // into two 10-character sums, 31 to 40 and 41 to 50.
                        helper.Add(new CFeld.Feld(31, 50, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE2",
                                                     SetReserve2, Reserve2, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(51, 60, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO LFD",
                                                     SetSvBruttoLaufend, SvBruttoLaufend, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(61, 70, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO EINMAL",
                                                     SetSvBruttoEinmal, SvBruttoEinmal, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(71, 80, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "FIKTIVES BRUTTO",
                                                     SetFiktivesBrutto, FiktivesBrutto, BauSteinTyp.Ohne));
                        // Reserve3 spans 81 to 92, which is 12 characters, and the default layout
                        // divides that span into a 2-character field and a 10-character field.
                        helper.Add(new CFeld.Feld(81, 92, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE3",
                                                     SetReserve3, Reserve3, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(93, 95, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BESCHEINIGTE TATSAECHLICHE URLAUBSTAGE",
                                                     SetBescheinigteTatsaechlicheUrlaubstage, BescheinigteTatsaechlicheUrlaubstage, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(96, 105, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "URLAUBSENTGELT",
                                                     SetUrlaubsEntgelt, UrlaubsEntgelt, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(106, 106, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "GEZAHLTES URLAUBSENTGELT",
                                                     SetGezahltesUrlaubsEntgelt, GezahltesUrlaubsEntgelt, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(107, 107, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MINDERUNG DES ARBEITSENTGELTES",
                                                     SetMinderungDesArbeitsentgelts, MinderungDesArbeitsentgelts, BauSteinTyp.Ohne));
                        // Positions are 1-based and inclusive: 108 to 115 gives 115 - 108 + 1 = 8,
                        // matching the length argument.
                        helper.Add(new CFeld.Feld(108, 115, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BEGINN DER MINDERUNG",
                                                     SetBeginnMinderung, BeginnMinderung, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(116, 123, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ENDE DER MINDERUNG",
                                                     SetEndeMinderung, EndeMinderung, BauSteinTyp.Ohne));
                        break;
                    }
                default:
                    {
                        // The total length is the same as in the other branch, so Laenge does not
                        // depend on the version even though the field lists differ.
                        Laenge = 123;
                        helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                                     "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT BEGINN",
                                                     SetMeldemonatBeginn, MeldemonatBeginn, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT ENDE",
                                                     SetMeldemonatEnde, MeldemonatEnde, BauSteinTyp.Ohne));
                        // This field is numeric here, while the same positions are alphanumeric
                        // (Reserve1) in the 02/03 layout.
                        helper.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "TAETIGKEITS-SC",
                                                     SetTaetigkeitsSchluessel, TaetigkeitsSchluessel, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(30, 30, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "KENNZ RECHTSKREIS",
                                                     SetRechtskreis, Rechtskreis, BauSteinTyp.Ohne));
                        // Together with the next field, this fills 31 to 50, the span held by
                        // Reserve2 in the other layout.
                        helper.Add(new CFeld.Feld(31, 40, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME STEUERBRUTTO LFD",
                                                     SetSummeSteuerBruttoLaufend, SummeSteuerBruttoLaufend, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(41, 50, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME STEUERBRUTTO SONST",
                                                     SetSummeSteuerBruttoSonst, SummeSteuerBruttoSonst, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(51, 60, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO LFD",
                                                     SetSvBruttoLaufend, SvBruttoLaufend, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(61, 70, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO EINMAL",
                                                     SetSvBruttoEinmal, SvBruttoEinmal, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(71, 80, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "FIKTIVES BRUTTO",
                                                     SetFiktivesBrutto, FiktivesBrutto, BauSteinTyp.Ohne));
                        // Positions 81 to 82 and 83 to 92 together fill the 12 characters that
                        // Reserve3 takes in the other layout.
                        helper.Add(new CFeld.Feld(81, 82, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ART DES STEUERPFLICHTIGEN SONSTIGEN BEZUGES",
                                                     SetArtDesSteuerpflichtigenSonstigenBezuges, ArtDesSteuerpflichtigenSonstigenBezuges, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(83, 92, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STEUERPFLICHTIGER SONSTIGER BEZUG",
                                                     SetSteuerpflichtigerSonstigerBezug, SteuerpflichtigerSonstigerBezug, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(93, 95, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BESCHEINIGTE TATSAECHLICHE URLAUBSTAGE",
                                                     SetBescheinigteTatsaechlicheUrlaubstage, BescheinigteTatsaechlicheUrlaubstage, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(96, 105, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "URLAUBSENTGELT",
                                                     SetUrlaubsEntgelt, UrlaubsEntgelt, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(106, 106, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "GEZAHLTES URLAUBSENTGELT",
                                                     SetGezahltesUrlaubsEntgelt, GezahltesUrlaubsEntgelt, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(107, 107, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MINDERUNG DES ARBEITSENTGELTES",
                                                     SetMinderungDesArbeitsentgelts, MinderungDesArbeitsentgelts, BauSteinTyp.Ohne));
                        helper.Add(new CFeld.Feld(108, 115, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BEGINN DER MINDERUNG",
                                                     SetBeginnMinderung, BeginnMinderung, BauSteinTyp.Ohne));
                        // This is the last field, and its end at 123 is what the constructor
                        // compares with Laenge.
                        helper.Add(new CFeld.Feld(116, 123, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ENDE DER MINDERUNG",
                                                     SetEndeMinderung, EndeMinderung, BauSteinTyp.Ohne));
                        break;
                    }
            }
            return helper;
        }

        #region Unterprogramme

        /// <summary>
        /// Each setter is handed to a Feld as a delegate and called from the constructor loop with
        /// the field name and index 0. It reads the text through CFeldHelper, so it only works once
        /// CFeldHelper is assigned.
        /// </summary>
        private void SetMeldemonatBeginn(string name, int index)
        {
            MeldemonatBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMeldemonatEnde(string name, int index)
        {
            MeldemonatEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Only the default layout registers this setter. With "02" or "03" it is never called and
        /// the property is left unchanged.
        /// </summary>
        private void SetTaetigkeitsSchluessel(string name, int index)
        {
            TaetigkeitsSchluessel = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRechtskreis(string name, int index)
        {
            Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// This setter and those for SummeSteuerBruttoSonst,
        /// ArtDesSteuerpflichtigenSonstigenBezuges and SteuerpflichtigerSonstigerBezug are
        /// registered only by the default layout.
        /// </summary>
        private void SetSummeSteuerBruttoLaufend(string name, int index)
        {
            SummeSteuerBruttoLaufend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSummeSteuerBruttoSonst(string name, int index)
        {
            SummeSteuerBruttoSonst = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The SV gross, notional gross, holiday and reduction setters are registered by both
        /// layouts at the same positions.
        /// </summary>
        private void SetSvBruttoLaufend(string name, int index)
        {
            SvBruttoLaufend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSvBruttoEinmal(string name, int index)
        {
            SvBruttoEinmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFiktivesBrutto(string name, int index)
        {
            FiktivesBrutto = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArtDesSteuerpflichtigenSonstigenBezuges(string name, int index)
        {
            ArtDesSteuerpflichtigenSonstigenBezuges = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSteuerpflichtigerSonstigerBezug(string name, int index)
        {
            SteuerpflichtigerSonstigerBezug = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBescheinigteTatsaechlicheUrlaubstage(string name, int index)
        {
            BescheinigteTatsaechlicheUrlaubstage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUrlaubsEntgelt(string name, int index)
        {
            UrlaubsEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGezahltesUrlaubsEntgelt(string name, int index)
        {
            GezahltesUrlaubsEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMinderungDesArbeitsentgelts(string name, int index)
        {
            MinderungDesArbeitsentgelts = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginnMinderung(string name, int index)
        {
            BeginnMinderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEndeMinderung(string name, int index)
        {
            EndeMinderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The three reserve setters are registered only by the "02"/"03" layout.
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Wird bei Ablesung an das DBEN-Ident angehängt
        /// Format: ggjjmm
        /// </summary>
        public string MeldemonatBeginn { get; set; }

        /// <summary>
        /// Wird bei Ablesung an das DBEN-Ident angehängt
        /// Format: ggjjmm
        /// </summary>
        public string MeldemonatEnde { get; set; }

        /// <summary>
        /// This property is filled only when parsing with the default layout, and ToString writes
        /// it only when that layout is requested.
        /// </summary>
        public string TaetigkeitsSchluessel { get; set; }

        public string Rechtskreis { get; set; }

        /// <summary>
        /// Each tax property here is parsed from and written back to a 10- or 2-character numeric
        /// field in the default layout only.
        /// </summary>
        public string SummeSteuerBruttoLaufend { get; set; }

        public string SummeSteuerBruttoSonst { get; set; }

        /// <summary>
        /// The properties from here to EndeMinderung have the same positions in both layouts, so
        /// they survive a version change between parsing and output.
        /// </summary>
        public string SvBruttoLaufend { get; set; }

        public string SvBruttoEinmal { get; set; }

        public string FiktivesBrutto { get; set; }

        public string ArtDesSteuerpflichtigenSonstigenBezuges { get; set; }

        public string SteuerpflichtigerSonstigerBezug { get; set; }

        public string BescheinigteTatsaechlicheUrlaubstage { get; set; }

        public string UrlaubsEntgelt { get; set; }

        public string GezahltesUrlaubsEntgelt { get; set; }

        public string MinderungDesArbeitsentgelts { get; set; }

        public string BeginnMinderung { get; set; }

        public string EndeMinderung { get; set; }

        /// <summary>
        /// Reserve1 to Reserve3 take part only in the "02"/"03" layout, both in parsing and in
        /// ToString.
        /// </summary>
        public string Reserve1 { get; set; }

        public string Reserve2 { get; set; }

        public string Reserve3 { get; set; }

        #endregion Eigenschaften

        #region ToString

        /// <summary>
        /// überschriebene Funktion ToString
        /// </summary>
        /// <returns>String mit den Felderlängen der jeweiligen Kennung</returns>
        public string ToString(string versionsNr)
        {
            // This is an overload rather than an override, and this class does not override the
            // parameterless ToString. The identifier is set from SteinTyp before SetFelder so that
            // the KE field carries it.
            Kennung = GetSteinTyp(SteinTyp);
            // SetFelder reads the properties when it builds each Feld, so the output reflects
            // values set after parsing. As a side effect it also sets Laenge to 123 again.
            var helper = SetFelder(versionsNr);
            var buffer = new System.Text.StringBuilder(string.Empty);
            // Fields are appended in the order they were added, which is ascending position in
            // both layouts, so the parts join in record order.
            foreach (CFeld.Feld feld in helper.Felder)
            {
                buffer.Append(helper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return buffer.ToString();
        }

        #endregion ToString
    }
}
