/*
 * Loads the settings for the communication servers from a configuration file and answers lookups
 * against them. GetExtra is the entry point: when the Dakota variant is DvWLZCCKOM, it stores the
 * file path and then fills three lists in order. GetKommunikationsdaten fills the per-server URLs,
 * ports and ids plus the extra codes, GetVerfahren fills the per-procedure routing, and the
 * status-query delay is read last. Every step stops at the first error and returns false with a
 * message built through the configuration object. The public lookup methods only read those lists,
 * so they return defaults until GetExtra has run successfully.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using static SOLRATIA.dakota.Konstanten.eXTra;
// ReSharper disable All

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Klasse zur Konfiguration für KoSer, SofortClearing, eBp , DSVV
    /// </summary>
    public class Extra
    {
        #region Variablen

        /// <summary>
        /// Supplies the variant, the existence check, the system directory and every value reader;
        /// the class reads no file on its own.
        /// </summary>
        private readonly Konfiguration _konfiguration;

        /// <summary>
        /// Liste über alle zusätzlichen Codes, die vom Kommunikationsmehrwert-Server gesendet werden
        /// </summary>
        public List<eXTraCodes> ExtraCodes { get; }

        /// <summary>
        /// Liste über alle konfigurierten Verfahren für KoSer, SofortClearing, eBp , DSVV
        /// </summary>
        public readonly List<VerfahrensEinstellung> Verfahren;

        /// <summary>
        /// Liste über alle Urls für KoSer, SofortClearing, eBp , DSVV
        /// </summary>
        public readonly List<eXTraKommunikation> KommunikationsEinstellungen;

        /// <summary>
        /// Zeit in Sekunden die nach einem Meldungs-Request gewartet wird, bis die Statusabfrage das erste mal ausgeführt wird
        /// </summary>
        public int VerzoegerungStatusabfrage { get; private set; } = 0;

        /// <summary>
        /// Set by GetExtra before any private loader runs, because each LeseWert call in
        /// GetKommunikationsdaten and GetVerfahren takes this path.
        /// </summary>
        private string Konfigurationsdatei { get; set; }

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="konfiguration"></param>
        public Extra(Konfiguration konfiguration)
        {
            // Nothing is read here; the lists below start empty and are only appended to by
            // GetExtra's loaders.
            _konfiguration = konfiguration;

            Verfahren = new List<VerfahrensEinstellung>();
            KommunikationsEinstellungen = new List<eXTraKommunikation>();
            ExtraCodes = new List<eXTraCodes>();
        }
        #endregion

        #region Methoden

        /// <summary>
        /// Liefert die konfigurierten Kommunikationsdaten für einen Kommunikationsmehrwert-Server zurück
        /// </summary>
        /// <param name="eXTraServer"></param>
        /// <returns></returns>
        public eXTraKommunikation GetKommunikationsDaten(Konstanten.eXTra.eXTraServerTyp eXTraServer)
        {
            // Returns the first entry whose server type matches, or the type's default when no
            // entry exists, for example before GetExtra ran or for Unbestimmt and Test, which are
            // never loaded.
            return KommunikationsEinstellungen.FirstOrDefault(kommunikation => kommunikation.eXTraServer == eXTraServer);
        }

        /// <summary>
        /// Erstellt die Konfiguration für den Kommunikationsmehrwert
        /// </summary>
        /// <returns></returns>
        public bool GetExtra(string file, out string err)
        {
            // Success returns leave err empty, so callers can treat a non-empty err as failure.
            err = string.Empty;

            // For any other variant nothing is loaded and the call counts as success, leaving all
            // lists empty and VerzoegerungStatusabfrage at 0.
            if (_konfiguration.DakotaVariante != DakotaVarianteEnum.DvWLZCCKOM)
                return true;

            // The path is passed by ref, so the value stored afterwards is whatever this check
            // left in it, and the error message shows that value too.
            if (!_konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.ZugriffEnum.Lesen))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }

            // Must precede the loaders below, which read every value from this path.
            Konfigurationsdatei = file;

            #region Serveradressen und IDs

            // Server settings are loaded before the procedures; on failure the loader's raw
            // message is passed with the file name to GetErr to build the returned text.
            if (!GetKommunikationsdaten(out err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            #endregion

            #region VerfahrensEinstellung

            // Procedures are loaded only after every server has passed its checks.
            if (!GetVerfahren(out err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            #endregion

            #region Wartezeit

            // The delay is first read as text, so that an absent or empty entry can fall back to
            // the default instead of going through the integer reader.
            string verzoegerungStatusabfrage = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "VERZOEGERUNGSTATUSABFRAGE", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!string.IsNullOrEmpty(verzoegerungStatusabfrage))
            {
                // The same key is read a second time, now as an integer; a read error here aborts
                // the whole configuration.
                VerzoegerungStatusabfrage = _konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "VERZOEGERUNGSTATUSABFRAGE", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }
                // Zero and negative values fall back to 60: a configured 0 or -5 gives 60, while
                // 30 stays 30.
                if (VerzoegerungStatusabfrage < 1)
                    VerzoegerungStatusabfrage = 60;
            }
            else
                VerzoegerungStatusabfrage = 60;

            #endregion
            
            return true;
        }

        /// <summary>
        /// Builds one eXTraKommunikation and one eXTraCodes per server type, reading each from the
        /// section "PARAM_" plus the server's short name. Stops at the first missing or unreadable
        /// value; settings already added for earlier servers stay in the lists.
        /// </summary>
        private bool GetKommunikationsdaten(out string err)
        {
            err = string.Empty;

            // Walks every value of the server enum, so a new enum member is loaded automatically
            // unless the switch below excludes it.
            foreach (eXTraServerTyp eXTraServer in Enum.GetValues(typeof(eXTraServerTyp)))
            {
                switch (eXTraServer)
                {
                    // Unbestimmt and Test get no communication settings and no extra codes, so
                    // lookups for them return defaults.
                    case eXTraServerTyp.Unbestimmt:
                        break;
                    case eXTraServerTyp.Test:
                        break;

                    default:
                        // The short name selects the section and appears in every error message
                        // for this server.
                        string eXTraServerKuerzel = Konstanten.eXTra.GetExtraServerKuerzel(eXTraServer);

                        eXTraKommunikation kommunikationsEinstellung = new eXTraKommunikation
                        {
                            eXTraServer = eXTraServer,
                            Id = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, "BNIK_TRANSPORT", out err)
                        };
                        // The id is required; an empty id fails with its own message, separate
                        // from a read error.
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        if (string.IsNullOrEmpty(kommunikationsEinstellung.Id))
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die Id des Kommunikationsservers \"{0}\" ist nicht eingetragen!", eXTraServerKuerzel);
                            return false;
                        }

                        #region MELDUNG

                        var meldungsProtokoll = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, "PROTOKOLL_MELDUNG", out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;
                        // The protocol is upper-cased because it becomes part of the following key
                        // names: "https" yields the keys URL_HTTPS_MELDUNG, PORT_HTTPS_MELDUNG,
                        // HANDSHAKE_HTTPS_MELDUNG and VERSCHLUESSLE_HTTPS_MELDUNG.
                        meldungsProtokoll = meldungsProtokoll.ToUpper(CultureInfo.InvariantCulture);

                        // For the report request the encryption id is the transport id; status
                        // query and receipt read separate BNIK_ENC keys below.
                        kommunikationsEinstellung.Meldung.IdVerschluesselung = kommunikationsEinstellung.Id;
                        // SSL is on only when the protocol is exactly HTTPS; "HTTP" or any other
                        // text turns it off but still picks keys with that text.
                        kommunikationsEinstellung.Meldung.SSL = string.Compare(meldungsProtokoll, "HTTPS", StringComparison.OrdinalIgnoreCase) == 0;

                        kommunikationsEinstellung.Meldung.URI = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "URL_{0}_MELDUNG", meldungsProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;
                        // A missing URL is fatal, while port and handshake are read without an
                        // emptiness check.
                        if (string.IsNullOrEmpty(kommunikationsEinstellung.Meldung.URI))
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die URL des Kommunikationsservers \"{0}\" für das Melden ist nicht eingetragen!", eXTraServerKuerzel);
                            return false;
                        }

                        kommunikationsEinstellung.Meldung.Port = _konfiguration.LeseWertInt(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "PORT_{0}_MELDUNG", meldungsProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        kommunikationsEinstellung.Meldung.HandShake = _konfiguration.LeseWertBool(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "HANDSHAKE_{0}_MELDUNG", meldungsProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        // The value is first read as text only to test whether it is set at all.
                        string verschluesselungsWert = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "VERSCHLUESSLE_{0}_MELDUNG", meldungsProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        // Encryption defaults to on when the key is empty; only a set value is
                        // parsed as a boolean, by reading the key again.
                        if (string.IsNullOrEmpty(verschluesselungsWert))
                            kommunikationsEinstellung.Meldung.RequestVerschluesseln = true;
                        else
                        {
                            kommunikationsEinstellung.Meldung.RequestVerschluesseln = _konfiguration.LeseWertBool(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "VERSCHLUESSLE_{0}_MELDUNG", meldungsProtokoll), out err);
                            if (!string.IsNullOrEmpty(err))
                                return false;
                        }

                        #endregion

                        #region RÜCKMELDUNG

                        // The status query may use another protocol than the report, so its key
                        // names are built from this value: "http" gives URL_HTTP_RUECKMELDUNG.
                        var rueckmeldeProtokoll = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, "PROTOKOLL_RUECKMELDUNG", out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;
                        rueckmeldeProtokoll = rueckmeldeProtokoll.ToUpper(CultureInfo.InvariantCulture);

                        kommunikationsEinstellung.Statusabfrage.SSL = string.Compare(rueckmeldeProtokoll, "HTTPS", StringComparison.OrdinalIgnoreCase) == 0;
                        kommunikationsEinstellung.Statusabfrage.URI = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "URL_{0}_RUECKMELDUNG", rueckmeldeProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        if (string.IsNullOrEmpty(kommunikationsEinstellung.Statusabfrage.URI))
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die URL des Kommunikationsservers \"{0}\" für die Statusabfrage ist nicht eingetragen!", eXTraServerKuerzel);
                            return false;
                        }

                        kommunikationsEinstellung.Statusabfrage.Port = _konfiguration.LeseWertInt(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "PORT_{0}_RUECKMELDUNG", rueckmeldeProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        kommunikationsEinstellung.Statusabfrage.HandShake = _konfiguration.LeseWertBool(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "HANDSHAKE_{0}_RUECKMELDUNG", rueckmeldeProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        // Unlike the report, the status query needs its own encryption id, and an
                        // empty one is fatal.
                        kommunikationsEinstellung.Statusabfrage.IdVerschluesselung = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, "BNIK_ENC_RUECKMELDUNG", out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        if (string.IsNullOrEmpty(kommunikationsEinstellung.Statusabfrage.IdVerschluesselung))
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die Id des Kommunikationsservers \"{0}\" für das Verschlüsseln der Statusabfrage ist nicht eingetragen!", eXTraServerKuerzel);
                            return false;
                        }

                        verschluesselungsWert = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "VERSCHLUESSLE_{0}_RUECKMELDUNG", rueckmeldeProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        // Same rule as for the report: an empty value means encrypt, anything else
                        // is parsed as a boolean.
                        if (string.IsNullOrEmpty(verschluesselungsWert))
                            kommunikationsEinstellung.Statusabfrage.RequestVerschluesseln = true;
                        else
                        {
                            kommunikationsEinstellung.Statusabfrage.RequestVerschluesseln = _konfiguration.LeseWertBool(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "VERSCHLUESSLE_{0}_RUECKMELDUNG", rueckmeldeProtokoll), out err);
                            if (!string.IsNullOrEmpty(err))
                                return false;
                        }

                        #endregion

                        #region Quittung

                        // The receipt protocol is read independently and names its own keys, for
                        // example URL_HTTPS_QUITTUNG.
                        var quittungsProtokoll = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, "PROTOKOLL_QUITTUNG", out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;
                        quittungsProtokoll = quittungsProtokoll.ToUpper(CultureInfo.InvariantCulture);

                        kommunikationsEinstellung.Quittung.SSL = string.Compare(quittungsProtokoll, "HTTPS", StringComparison.OrdinalIgnoreCase) == 0;
                        kommunikationsEinstellung.Quittung.URI = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "URL_{0}_QUITTUNG", quittungsProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        if (string.IsNullOrEmpty(kommunikationsEinstellung.Quittung.URI))
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die URL des Kommunikationsservers \"{0}\" für die Quittung ist nicht eingetragen!", eXTraServerKuerzel);
                            return false;
                        }

                        kommunikationsEinstellung.Quittung.Port = _konfiguration.LeseWertInt(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "PORT_{0}_QUITTUNG", quittungsProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        kommunikationsEinstellung.Quittung.HandShake = _konfiguration.LeseWertBool(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "HANDSHAKE_{0}_QUITTUNG", quittungsProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        // The receipt likewise needs its own encryption id from BNIK_ENC_QUITTUNG.
                        kommunikationsEinstellung.Quittung.IdVerschluesselung = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, "BNIK_ENC_QUITTUNG", out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        if (string.IsNullOrEmpty(kommunikationsEinstellung.Quittung.IdVerschluesselung))
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die Id des Kommunikationsservers \"{0}\" für das Verschlüsseln der Quittung ist nicht eingetragen!", eXTraServerKuerzel);
                            return false;
                        }

                        verschluesselungsWert = _konfiguration.LeseWert(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "VERSCHLUESSLE_{0}_QUITTUNG", quittungsProtokoll), out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        // Empty again means encrypt; otherwise the key is read a second time as a
                        // boolean.
                        if (string.IsNullOrEmpty(verschluesselungsWert))
                            kommunikationsEinstellung.Quittung.RequestVerschluesseln = true;
                        else
                        {
                            kommunikationsEinstellung.Quittung.RequestVerschluesseln = _konfiguration.LeseWertBool(Konfigurationsdatei, "PARAM_" + eXTraServerKuerzel, string.Format(StringHelper.FormatProvider, "VERSCHLUESSLE_{0}_QUITTUNG", quittungsProtokoll), out err);
                            if (!string.IsNullOrEmpty(err))
                                return false;
                        }

                        #endregion

                        // The settings are stored before the codes are loaded, so a failure in
                        // GetExtraCodes still leaves this server's entry in the list.
                        KommunikationsEinstellungen.Add(kommunikationsEinstellung);

                        #region Extra-Codes

                        // One code object per server, built with the configuration and the server
                        // type.
                        eXTraCodes extraCodes = new eXTraCodes(_konfiguration, eXTraServer);
                        // Each named server loads its codes from a file pattern under the system
                        // directory; a server type not named here gets its code object added
                        // without GetExtraCodes being called.
                        switch (eXTraServer)
                        {
                            case eXTraServerTyp.KoSer:
                                if (!extraCodes.GetExtraCodes(Path.Combine(_konfiguration.SystemVerzeichnis, "KoSerCode.???"), out err))
                                    return false;
                                break;

                            case eXTraServerTyp.SofortClearing:
                                if (!extraCodes.GetExtraCodes(Path.Combine(_konfiguration.SystemVerzeichnis, "SofortCode.???"), out err))
                                    return false;
                                break;

                            case eXTraServerTyp.DSVV:
                                if (!extraCodes.GetExtraCodes(Path.Combine(_konfiguration.SystemVerzeichnis, "DSVVCode.???"), out err))
                                    return false;
                                break;

                            case eXTraServerTyp.eBp:
                                if (!extraCodes.GetExtraCodes(Path.Combine(_konfiguration.SystemVerzeichnis, "euBPCode.???"), out err))
                                    return false;
                                break;
                        }
                        // Added only when loading succeeded or was not attempted; a failed
                        // GetExtraCodes returns before this line.
                        ExtraCodes.Add(extraCodes);

                        #endregion
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Turns every section whose name starts with "VERFAHREN_" into procedure entries, one
        /// entry per key, then sorts the list. For example the key "X" in section "VERFAHREN_ABC"
        /// becomes an entry with Id "X" and procedure short name "ABC".
        /// </summary>
        private bool GetVerfahren(out string err)
        {
            // All section names of the file are read; an error aborts before any entry is added.
            var allParents = _konfiguration.GetAllParents(Konfigurationsdatei, out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            foreach (string parent in allParents)
            {
                // The prefix test ignores case, while the short name is cut by length, so
                // "verfahren_abc" gives "abc" with its case kept.
                if (parent.StartsWith("VERFAHREN_", StringComparison.OrdinalIgnoreCase))
                {
                    // Each key of the section is the Id of one entry, which the lookups below
                    // compare with the data acceptance office.
                    var allKuerzel = _konfiguration.GetAllChildrenFromParent(Konfigurationsdatei, parent, out err);
                    if (!string.IsNullOrEmpty(err))
                        return false;

                    foreach (string kuerzel in allKuerzel)
                    {
                        VerfahrensEinstellung verfahrensEinstellung = new VerfahrensEinstellung { Id = kuerzel, VerfahrensKuerzel = parent.Substring("VERFAHREN_".Length) };

                        var extraServerConfigValue = _konfiguration.LeseWert(Konfigurationsdatei, parent, kuerzel, out err);

                        // A value ending in ",q" in any case, such as "KOSER,Q", marks the entry
                        // as not sending; every other value sends.
                        verfahrensEinstellung.Senden = !extraServerConfigValue.EndsWith(",q", StringComparison.OrdinalIgnoreCase);
                        // Status query and receipt are set to true for every entry, so the lookups
                        // for them are true whenever an entry matches.
                        verfahrensEinstellung.Statusabfrage = true;
                        verfahrensEinstellung.Quittung = true;

                        // The same raw value, including any ",q" suffix, goes to
                        // GetExtraServerValue to find the server type, and an error there aborts
                        // loading.
                        verfahrensEinstellung.eXTraServer = _konfiguration.GetExtraServerValue(extraServerConfigValue, out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        Verfahren.Add(verfahrensEinstellung);
                    }
                }
            }

            if (Verfahren != null)
            {
                // Sorting fixes the order in which the lookups meet entries, which decides the
                // result when several entries match the same query.
                VerfahrensEinstellung.VerfahrensComparer verfahrensComparer = new VerfahrensEinstellung.VerfahrensComparer();
                Verfahren.Sort(verfahrensComparer);
            }

            return true;
        }

        /// <summary>
        /// Prüft ob für das übergebene Verfahren die Meldung über einen Kommunikationsmehrwert versendet werden soll
        /// </summary>
        /// <param name="verfahrensKuerzel"></param>
        /// <param name="datenannahmeStelle"></param>
        /// <returns></returns>
        public bool SendenViaExtra(string verfahrensKuerzel, string datenannahmeStelle)
        {
            // Compares procedure and Id ignoring case and returns Senden of the first match in
            // sorted order; with no match the result is false.
            return Verfahren.Where(verfahrensEinstellung => string.Compare(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(verfahrensEinstellung.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase) == 0)
                            .Select(verfahrensEinstellung => verfahrensEinstellung.Senden).FirstOrDefault();
        }

        /// <summary>
        /// Prüft welcher Kommunikationsmehrwert für das übergebene Verfahren verwendet werden soll
        /// </summary>
        /// <param name="verfahrensKuerzel"></param>
        /// <param name="datenannahmeStelle"></param>
        /// <returns></returns>
        public Konstanten.eXTra.eXTraServerTyp ExtraServer(string verfahrensKuerzel, string datenannahmeStelle)
        {
            // Returns the server of the first match, or the enum's default value when nothing
            // matches, whereas GetExtraServer below returns Unbestimmt explicitly.
            return Verfahren.Where(verfahrensEinstellung => string.Compare(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(verfahrensEinstellung.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase) == 0)
                            .Select(verfahrensEinstellung => verfahrensEinstellung.eXTraServer).FirstOrDefault();
        }

        /// <summary>
        /// Prüft ob für das übergebene Verfahren eine Statusabfrage erfolgen soll
        /// </summary>
        /// <param name="eXTraServer"></param>
        /// <param name="datenannahmeStelle"></param>
        /// <param name="verfahrensKuerzel"></param>
        /// <returns></returns>
        public bool StatusabfrageViaExtra(eXTraServerTyp eXTraServer, string datenannahmeStelle, string verfahrensKuerzel)
        {
            // Filters by server first. An entry then matches either on procedure and Id, or on
            // procedure alone when the caller passes "*" as the office, so "*" asks whether any
            // office of that procedure uses this server. With no match the result is false.
            return Verfahren.Where(verfahrensEinstellung => verfahrensEinstellung.eXTraServer == eXTraServer)
                            .Where(verfahrensEinstellung => (string.Compare(verfahrensKuerzel, verfahrensEinstellung.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(datenannahmeStelle, verfahrensEinstellung.Id, StringComparison.OrdinalIgnoreCase) == 0) ||
                                                            (string.Compare(verfahrensKuerzel, verfahrensEinstellung.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase) == 0))
                            .Select(verfahrensEinstellung => verfahrensEinstellung.Statusabfrage).FirstOrDefault();
        }

        /// <summary>
        /// Prüft ob für das übergebene Verfahren eine Qittung erfolgen soll
        /// </summary>
        /// <param name="verfahrensKuerzel"></param>
        /// <param name="datenannahmeStelle"></param>
        /// <returns></returns>
        public bool QuittungViaExtra(string verfahrensKuerzel, string datenannahmeStelle)
        {
            // Matches like SendenViaExtra; since every entry has Quittung set to true, the result
            // is true exactly when a matching entry exists.
            return Verfahren.Where(verfahrensEinstellung => string.Compare(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(verfahrensEinstellung.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase) == 0)
                            .Select(verfahrensEinstellung => verfahrensEinstellung.Quittung).FirstOrDefault();
        }

        /// <summary>
        /// Liefert den Kommunikationsmehrwert zu einer Datenannahmestelle und einem Verfahren
        /// </summary>
        /// <param name="verfahrensKuerzel"></param>
        /// <param name="datenannahmeStelle"></param>
        /// <returns></returns>
        public eXTra.eXTraServerTyp GetExtraServer(string verfahrensKuerzel, string datenannahmeStelle)
        {
            // Same matching as ExtraServer, written as a loop that returns at the first match in
            // sorted order.
            foreach (VerfahrensEinstellung verfahrensEinstellung in Verfahren)
            {
                // ReSharper disable once InvertIf
                if (string.Compare(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(verfahrensEinstellung.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase) == 0)
                    return verfahrensEinstellung.eXTraServer;
            }

            // Reached when no entry matches or nothing was loaded.
            return eXTra.eXTraServerTyp.Unbestimmt;
        }

        /// <summary>
        /// Gibt die Url für die Meldung eines Kommunikationsmehrwert zurück
        /// </summary>
        /// <param name="eXTraServer"></param>
        /// <returns></returns>
        public string GetExtraServerUrlMeldung(Konstanten.eXTra.eXTraServerTyp eXTraServer)
        {
            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (eXTraKommunikation eXTraKommunikation in KommunikationsEinstellungen.Where(eXTraKommunikation => eXTraKommunikation.eXTraServer == eXTraServer))
                return eXTraKommunikation.Meldung.URI;

            // Empty when no settings exist for the server; the loop returns the first match's
            // report URL at once.
            return string.Empty;
        }

        /// <summary>
        /// Gibt die Url für die Statusabfrage eines Kommunikationsmehrwert zurück
        /// </summary>
        /// <param name="eXTraServer"></param>
        /// <returns></returns>
        public string GetExtraServerUrlStatusabfrage(Konstanten.eXTra.eXTraServerTyp eXTraServer)
        {
            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (eXTraKommunikation eXTraKommunikation in KommunikationsEinstellungen.Where(eXTraKommunikation => eXTraKommunikation.eXTraServer == eXTraServer))
                return eXTraKommunikation.Statusabfrage.URI;

            // Empty when no settings exist for the server, otherwise the first match's status
            // query URL.
            return string.Empty;
        }

        /// <summary>
        /// Gibt die Url für die Quittung eines Kommunikationsmehrwert zurück
        /// </summary>
        /// <param name="eXTraServer"></param>
        /// <returns></returns>
        public string GetExtraServerUrlQuittung(Konstanten.eXTra.eXTraServerTyp eXTraServer)
        {
            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (eXTraKommunikation eXTraKommunikation in KommunikationsEinstellungen.Where(eXTraKommunikation => eXTraKommunikation.eXTraServer == eXTraServer))
                return eXTraKommunikation.Quittung.URI;

            // Empty when no settings exist for the server, otherwise the first match's receipt
            // URL.
            return string.Empty;
        }
        #endregion
    }
}
