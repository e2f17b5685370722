/*
 * Turns one text line of a record file into a typed record object and reads common values back out
 * of it. GetValue resolves the type string to a DatenSatzTyp through GetSatzTyp and builds a new
 * CDatensatz carrying the line number. It parses the line into the one property that matches that
 * type and copies that record's DBFE count and Verfahrensmerkmal. Each getter takes such a record
 * as its argument and switches on its SatzTyp to read from that single populated property. Types a
 * getter does not list yield an empty string, except in GetDBFE, which throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using SOLRATIA.svnet.Baustein;

namespace SOLRATIA.svnet.Datensatz {
    /// <summary>
    /// Each instance holds exactly one parsed record, in the property named like its SatzTyp. All
    /// other typed properties stay null, so callers must pick the property by SatzTyp (as the
    /// getters below do) instead of probing them.
    /// </summary>
    public class CDatensatz {
        /// <summary>
        /// GetSatzTyp matches incoming type strings against these member names, ignoring case, so a
        /// member's name must equal the type code as it appears in the file.
        /// </summary>
        public enum DatenSatzTyp {
            VOSZ,
            DSKO,
            NCSZ,
            BW02,
            BW03,
            DSAB,
            DSBD,
            DSBE,
            DSER,
            DSEU,
            DSKK,
            DSLW,
            DSME,
            DSNE,
            DSRA,
            DSVV,
            DSVZ
        }

        /// <summary>
        /// Only the line number is set here; SatzTyp keeps its default (VOSZ) and every record
        /// property is null until GetValue fills a fresh instance.
        /// </summary>
        public CDatensatz(int zeilenNummer) {
            ZeilenNr = zeilenNummer;
        }


        /// <summary>
        /// Chooses which of the record properties below is populated; every switch in this class
        /// reads the property that matches this value.
        /// </summary>
        public DatenSatzTyp SatzTyp { get; private set; }

        public VOSZ VOSZ { get; private set; }

        public NCSZ NCSZ { get; private set; }

        public VOSZ VOSZ1 { get; internal set; }
        public VOSZ VOSZ2 { get; set; }
        public NCSZ NCSZ1 { get; internal set; }
        public NCSZ NCSZ2 { get; internal set; }

        public BW02 BW02 { get; private set; }

        public BW03 BW03 { get; private set; }

        public DSAB DSAB { get; private set; }

        public DSBD DSBD { get; private set; }

        public DSBE DSBE { get; private set; }


        public DSER DSER { get; private set; }

        public DSEU DSEU { get; private set; }

        public DSKK DSKK { get; private set; }

        public DSKO DSKO { get; private set; }

        public DSLW DSLW { get; private set; }

        public DSME DSME { get; private set; }

        public DSNE DSNE { get; private set; }

        public DSRA DSRA { get; private set; }

        public DSVV DSVV { get; private set; }

        public DSVZ DSVZ { get; private set; }

        /// <summary>
        /// Copied from the parsed record's DBFE.Anzahl when GetValue runs, so it does not follow
        /// later changes to that DBFE block.
        /// </summary>
        public int DBFECnt { get; private set; }

        /// <summary>
        /// Copied from the parsed record in GetValue; it is private and is not read anywhere else
        /// in this class.
        /// </summary>
        private String Verfahrensmerkmal { get; set; }

        public int ZeilenNr { get; private set; }

        public long TransaktionsNummer { get; set; }

        public string BbnrFirmaProtokoll { get; set; }

        public string BenutzerNameProtokoll { get; set; }

        public long DateiId { get; set; }

        /// <summary>
        /// Walks every enum member and returns the first whose upper-case name equals satzTyp,
        /// ignoring case, so "dsme" and "DSME" both give DatenSatzTyp.DSME.
        /// </summary>
        private static DatenSatzTyp GetSatzTyp(String satzTyp) {
            foreach (var datenSatzTyp in Enum.GetValues(typeof(DatenSatzTyp))) {
                if ((string.Compare(satzTyp, datenSatzTyp.ToString().ToUpper(CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase) == 0))
                    return (DatenSatzTyp)datenSatzTyp;
            }
            // Reached for any string that names no member, including null, empty or padded input
            // such as "DSME " (trailing space).
            throw new InvalidDataException(String.Format("Der Datensatz \"{0}\" ist unbekannt!", satzTyp));
        }

        /// <summary>
        /// Does not touch this instance; it returns a new record built from zeile. An unknown
        /// satzTyp raises InvalidDataException from GetSatzTyp before any parsing, and errors
        /// thrown by the record constructors pass through unchanged.
        /// </summary>
        internal CDatensatz GetValue(String zeile, String satzTyp, int zeilenNr) {
            var datenSatzTyp = GetSatzTyp(satzTyp);
            // SatzTyp is set before the switch because the getters later rely on it to find the
            // populated property.
            var datensatz = new CDatensatz(zeilenNr) { SatzTyp = datenSatzTyp };
            switch (datensatz.SatzTyp) {
                case DatenSatzTyp.VOSZ:
                    datensatz.VOSZ = new VOSZ(zeile);
                    // Each case reads DBFE and Verfahrensmerkmal from the record it has just
                    // built, so the record constructor must have filled both, or this line fails.
                    datensatz.DBFECnt = datensatz.VOSZ.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.VOSZ.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.NCSZ:
                    datensatz.NCSZ = new NCSZ(zeile);
                    datensatz.DBFECnt = datensatz.NCSZ.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.NCSZ.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSKO:
                    datensatz.DSKO = new DSKO(zeile);
                    datensatz.DBFECnt = datensatz.DSKO.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSKO.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.BW02:
                    datensatz.BW02 = new BW02(zeile);
                    datensatz.DBFECnt = datensatz.BW02.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.BW02.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.BW03:
                    datensatz.BW03 = new BW03(zeile);
                    datensatz.DBFECnt = datensatz.BW03.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.BW03.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSAB:
                    datensatz.DSAB = new DSAB(zeile);
                    datensatz.DBFECnt = datensatz.DSAB.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSAB.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSBD:
                    datensatz.DSBD = new DSBD(zeile);
                    datensatz.DBFECnt = datensatz.DSBD.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSBD.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSBE:
                    datensatz.DSBE = new DSBE(zeile);
                    datensatz.DBFECnt = datensatz.DSBE.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSBE.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSER:
                    datensatz.DSER = new DSER(zeile);
                    datensatz.DBFECnt = datensatz.DSER.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSER.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSEU:
                    datensatz.DSEU = new DSEU(zeile);
                    datensatz.DBFECnt = datensatz.DSEU.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSEU.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSKK:
                    datensatz.DSKK = new DSKK(zeile);
                    datensatz.DBFECnt = datensatz.DSKK.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSKK.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSLW:
                    datensatz.DSLW = new DSLW(zeile);
                    datensatz.DBFECnt = datensatz.DSLW.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSLW.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSME:
                    datensatz.DSME = new DSME(zeile);
                    datensatz.DBFECnt = datensatz.DSME.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSME.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSNE:
                    datensatz.DSNE = new DSNE(zeile);
                    datensatz.DBFECnt = datensatz.DSNE.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSNE.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSRA:
                    datensatz.DSRA = new DSRA(zeile);
                    datensatz.DBFECnt = datensatz.DSRA.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSRA.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSVV:
                    datensatz.DSVV = new DSVV(zeile);
                    datensatz.DBFECnt = datensatz.DSVV.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSVV.Verfahrensmerkmal;
                    return datensatz;
                case DatenSatzTyp.DSVZ:
                    datensatz.DSVZ = new DSVZ(zeile);
                    datensatz.DBFECnt = datensatz.DSVZ.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSVZ.Verfahrensmerkmal;
                    return datensatz;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the DBFE block of whichever record is populated. DSVV has no case, so a DSVV
        /// record ends in NotImplementedException instead of a value.
        /// </summary>
        public DBFE GetDBFE(CDatensatz datensatz) {
            switch (datensatz.SatzTyp) {
                case DatenSatzTyp.BW02:
                    return datensatz.BW02.DBFE;
                case DatenSatzTyp.BW03:
                    return datensatz.BW03.DBFE;
                case DatenSatzTyp.DSAB:
                    return datensatz.DSAB.DBFE;
                case DatenSatzTyp.DSBD:
                    return datensatz.DSBD.DBFE;
                case DatenSatzTyp.DSBE:
                    return datensatz.DSBE.DBFE;
                case DatenSatzTyp.DSER:
                    return datensatz.DSER.DBFE;
                case DatenSatzTyp.DSEU:
                    return datensatz.DSEU.DBFE;
                case DatenSatzTyp.DSKK:
                    return datensatz.DSKK.DBFE;
                case DatenSatzTyp.DSKO:
                    return datensatz.DSKO.DBFE;
                case DatenSatzTyp.DSLW:
                    return datensatz.DSLW.DBFE;
                case DatenSatzTyp.DSME:
                    return datensatz.DSME.DBFE;
                case DatenSatzTyp.DSNE:
                    return datensatz.DSNE.DBFE;
                case DatenSatzTyp.DSRA:
                    return datensatz.DSRA.DBFE;
                case DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.DBFE;
                case DatenSatzTyp.NCSZ:
                    return datensatz.NCSZ.DBFE;
                case DatenSatzTyp.VOSZ:
                    return datensatz.VOSZ.DBFE;
                default:
                    throw new NotImplementedException(String.Format("Das Ermitteln des DBFE für den Datensatz \"{0}\" ist nicht implementiert!", datensatz.SatzTyp));
            }
        }

        /// <summary>
        /// Only the 13 listed record types return a creation date; VOSZ, NCSZ, DSKO and DSVV
        /// records return an empty string.
        /// </summary>
        public string GetErstellDatum(CDatensatz datensatz) {
            switch (datensatz.SatzTyp) {
                case DatenSatzTyp.BW02:
                    return datensatz.BW02.ErstellDatum;
                case DatenSatzTyp.BW03:
                    return datensatz.BW03.ErstellDatum;
                case DatenSatzTyp.DSAB:
                    return datensatz.DSAB.ErstellDatum;
                case DatenSatzTyp.DSBD:
                    return datensatz.DSBD.ErstellDatum;
                case DatenSatzTyp.DSBE:
                    return datensatz.DSBE.ErstellDatum;
                case DatenSatzTyp.DSER:
                    return datensatz.DSER.ErstellDatum;
                case DatenSatzTyp.DSEU:
                    return datensatz.DSEU.ErstellDatum;
                case DatenSatzTyp.DSKK:
                    return datensatz.DSKK.ErstellDatum;
                case DatenSatzTyp.DSLW:
                    return datensatz.DSLW.ErstellDatum;
                case DatenSatzTyp.DSME:
                    return datensatz.DSME.ErstellDatum;
                case DatenSatzTyp.DSNE:
                    return datensatz.DSNE.ErstellDatum;
                case DatenSatzTyp.DSRA:
                    return datensatz.DSRA.ErstellDatum;
                case DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.ErstellDatum;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Gives the stored source line for the same 13 types as GetErstellDatum; the other four
        /// types return an empty string.
        /// </summary>
        public string GetDatensatz(CDatensatz datensatz) {
            switch (datensatz.SatzTyp) {
                case DatenSatzTyp.BW02:
                    return datensatz.BW02.Zeile;
                case DatenSatzTyp.BW03:
                    return datensatz.BW03.Zeile;
                case DatenSatzTyp.DSAB:
                    return datensatz.DSAB.Zeile;
                case DatenSatzTyp.DSBD:
                    return datensatz.DSBD.Zeile;
                case DatenSatzTyp.DSBE:
                    return datensatz.DSBE.Zeile;
                case DatenSatzTyp.DSER:
                    return datensatz.DSER.Zeile;
                case DatenSatzTyp.DSEU:
                    return datensatz.DSEU.Zeile;
                case DatenSatzTyp.DSKK:
                    return datensatz.DSKK.Zeile;
                case DatenSatzTyp.DSLW:
                    return datensatz.DSLW.Zeile;
                case DatenSatzTyp.DSME:
                    return datensatz.DSME.Zeile;
                case DatenSatzTyp.DSNE:
                    return datensatz.DSNE.Zeile;
                case DatenSatzTyp.DSRA:
                    return datensatz.DSRA.Zeile;
                case DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.Zeile;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// The BBNR returned depends on the type: the employer field for BW02 and DSKK, the
        /// Zahlstelle field for BW03 and DSVZ, the Betriebsstätte field for DSBD, BbnrAg for DSRA
        /// and BbnrVerursacher for the rest. VOSZ, NCSZ, DSKO and DSVV return an empty string.
        /// </summary>
        public string GetVerursacher(CDatensatz datensatz) {
            switch (datensatz.SatzTyp) {
                case DatenSatzTyp.BW02:
                    return datensatz.BW02.BbnrArbeitgeber;
                case DatenSatzTyp.BW03:
                    return datensatz.BW03.BbnrZahlstelle;
                case DatenSatzTyp.DSAB:
                    return datensatz.DSAB.BbnrVerursacher;
                case DatenSatzTyp.DSBD:
                    return datensatz.DSBD.BbnrBetriebsStaette;
                case DatenSatzTyp.DSBE:
                    return datensatz.DSBE.BbnrVerursacher;
                case DatenSatzTyp.DSER:
                    return datensatz.DSER.BbnrVerursacher;
                case DatenSatzTyp.DSEU:
                    return datensatz.DSEU.BbnrVerursacher;
                case DatenSatzTyp.DSKK:
                    return datensatz.DSKK.BbnrArbeitgeber;
                case DatenSatzTyp.DSLW:
                    return datensatz.DSLW.BbnrVerursacher;
                case DatenSatzTyp.DSME:
                    return datensatz.DSME.BbnrVerursacher;
                case DatenSatzTyp.DSNE:
                    return datensatz.DSNE.BbnrVerursacher;
                case DatenSatzTyp.DSRA:
                    return datensatz.DSRA.BbnrAg;
                case DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.BbnrZahlstelle;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Picks a candidate identifier for the record type, then cuts a number out of it if it has
        /// the expected layout. tmp is the main candidate and tmpAlternativ a fallback that only
        /// DSME fills. Types without a case (DSKK, DSKO, DSRA, DSVV, VOSZ, NCSZ) leave both empty,
        /// so they return an empty string.
        /// </summary>
        public string GetTransNr(CDatensatz datensatz) {
            string tmp = String.Empty;
            string tmpAlternativ = String.Empty;
            var retVal = String.Empty;
            switch (datensatz.SatzTyp) {
                case DatenSatzTyp.BW02:
                    // A candidate must have at least 20 characters, because the number is read
                    // from positions 10 to 19.
                    if (!String.IsNullOrEmpty(datensatz.BW02.DatensatzId) && datensatz.BW02.DatensatzId.Length >= 20)
                        tmp = datensatz.BW02.DatensatzId;
                    break;
                case DatenSatzTyp.BW03:
                    if (!String.IsNullOrEmpty(datensatz.BW03.DatensatzId) && datensatz.BW03.DatensatzId.Length >= 20)
                        tmp = datensatz.BW03.DatensatzId;
                    break;
                case DatenSatzTyp.DSAB:
                    if (!String.IsNullOrEmpty(datensatz.DSAB.DatensatzId) && datensatz.DSAB.DatensatzId.Length >= 20)
                        tmp = datensatz.DSAB.DatensatzId;
                    break;
                case DatenSatzTyp.DSBD:
                    if (!String.IsNullOrEmpty(datensatz.DSBD.DatensatzId) && datensatz.DSBD.DatensatzId.Length >= 20)
                        tmp = datensatz.DSBD.DatensatzId;
                    break;
                case DatenSatzTyp.DSBE:
                    // The ordinal compare accepts VersionsNr "02" and above, for example "02" or
                    // "10", but rejects "01". A null VersionsNr also compares lower, so the code
                    // falls back to AktenzeichenVerursacher. The fallback is also taken when the
                    // version fits but DatensatzId is too short.
                    if ((string.Compare(datensatz.DSBE.VersionsNr, "02", StringComparison.Ordinal) >= 0)
                        && (!String.IsNullOrEmpty(datensatz.DSBE.DatensatzId) && datensatz.DSBE.DatensatzId.Length >= 20))
                        tmp = datensatz.DSBE.DatensatzId;
                    else if (!String.IsNullOrEmpty(datensatz.DSBE.AktenzeichenVerursacher) && datensatz.DSBE.AktenzeichenVerursacher.Length >= 20)
                        tmp = datensatz.DSBE.AktenzeichenVerursacher;
                    break;
                case DatenSatzTyp.DSER:
                    if (!String.IsNullOrEmpty(datensatz.DSER.DatensatzId) && datensatz.DSER.DatensatzId.Length >= 20)
                        tmp = datensatz.DSER.DatensatzId;
                    break;
                case DatenSatzTyp.DSEU:
                    if (!String.IsNullOrEmpty(datensatz.DSEU.DatensatzId) && datensatz.DSEU.DatensatzId.Length >= 20)
                        tmp = datensatz.DSEU.DatensatzId;
                    break;
                case DatenSatzTyp.DSLW:
                    if (!String.IsNullOrEmpty(datensatz.DSLW.DatensatzId) && datensatz.DSLW.DatensatzId.Length >= 20)
                        tmp = datensatz.DSLW.DatensatzId;
                    break;
                    
                case DatenSatzTyp.DSME:
                    // DSME needs VersionsNr "03" or higher before its DatensatzId is used. There
                    // is no else here, unlike DSBE and DSVZ.
                    if ((string.Compare(datensatz.DSME.VersionsNr, "03", StringComparison.Ordinal) >= 0)
                        && (!String.IsNullOrEmpty(datensatz.DSME.DatensatzId) && datensatz.DSME.DatensatzId.Length >= 20))
                        tmp = datensatz.DSME.DatensatzId;
                    // Filled independently of the branch above, so a DSME record can have both
                    // candidates; it is only used when tmp yields no number.
                    if (!String.IsNullOrEmpty(datensatz.DSME.AktenzeichenKrankenkasse) && datensatz.DSME.AktenzeichenKrankenkasse.Length >= 20)
                        tmpAlternativ = datensatz.DSME.AktenzeichenKrankenkasse;
                    break;
                case DatenSatzTyp.DSNE:
                    if (!String.IsNullOrEmpty(datensatz.DSNE.DatensatzId) && datensatz.DSNE.DatensatzId.Length >= 20)
                        tmp = datensatz.DSNE.DatensatzId;
                    break;
                case DatenSatzTyp.DSVZ:
                    // Same rule as DSBE: DatensatzId from version "02" on, otherwise
                    // AktenzeichenVerursacher.
                    if ((string.Compare(datensatz.DSVZ.VersionsNr, "02", StringComparison.Ordinal) >= 0)
                        && (!String.IsNullOrEmpty(datensatz.DSVZ.DatensatzId) && datensatz.DSVZ.DatensatzId.Length >= 20))
                        tmp = datensatz.DSVZ.DatensatzId;
                    else if (!String.IsNullOrEmpty(datensatz.DSVZ.AktenzeichenVerursacher) && datensatz.DSVZ.AktenzeichenVerursacher.Length >= 20)
                        tmp = datensatz.DSVZ.AktenzeichenVerursacher;
                    break;
            }
            // The layout check passes when the first C, O, A or P (ignoring case) is at index 8
            // and the first space is at index 9. For "12345678C 0000004711", IndexOf('C') is 8 and
            // IndexOf(' ') is 9, so it matches. If the same letter also appears earlier, IndexOf
            // returns that earlier position and the check fails for that letter.
            if (!String.IsNullOrEmpty(tmp) && tmp.Length >= 20 && "COAP".Any(c => tmp.ToUpper(CultureInfo.InvariantCulture).IndexOf(c) == 8 && tmp.IndexOf(' ') == 9)) {
                long retValue;
                // Parses the ten characters after the space. "0000004711" becomes 4711 and is
                // returned as "4711" without the leading zeros; text that does not parse gives an
                // empty string.
                retVal = long.TryParse(tmp.Substring(10, 10).Trim(), out retValue) ? Convert.ToString(retValue) : String.Empty;
            }
            // Used only when tmp produced nothing, either because tmp was empty, had the wrong
            // layout or held no number. The same layout and parse rules apply to tmpAlternativ.
            if (string.IsNullOrEmpty(retVal) && !String.IsNullOrEmpty(tmpAlternativ) && tmpAlternativ.Length >= 20 && "COAP".Any(c => tmpAlternativ.ToUpper(CultureInfo.InvariantCulture).IndexOf(c) == 8 && tmpAlternativ.IndexOf(' ') == 9)) {
                long retValue;
                retVal = long.TryParse(tmpAlternativ.Substring(10, 10).Trim(), out retValue) ? Convert.ToString(retValue) : String.Empty;
            }
            // An empty string means no usable number was found; no exception is thrown for any
            // record type.
            return retVal;
        }
    }
}
