/*
 * Loads the eXTra communication settings from a configuration file, but only for the
 * Health50Extern variant. It then answers lookups against what it loaded. GetConfiguration has to
 * run first. It resolves the file and fills four lists in a fixed order: the communication data
 * per valid server, the error codes, the procedure entries and the profiles. It then reads a
 * status query delay. It stops at the first error, so lists may be left partly filled, and nothing
 * clears them before a new call. The public lookups match a procedure abbreviation and a data
 * acceptance office, ignoring case, to find a VerfahrensEinstellung and its server. The server
 * then leads to the channel data, with UTF8, an empty string, null, 0 or false when nothing
 * matches.
 */
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota.Konfiguration
{
    #region public class Extra

    /// <summary>
    /// Legt die Kommunikation zu den Servern fest
    /// </summary>
    public class Extra : KonfigurationBase
    {
        /// <summary>
        /// Explicitly set path of the configuration file. When it is empty or whitespace, the
        /// Konfigurationsdatei getter falls back to a default path.
        /// </summary>
        private string konfigurationsdatei;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Extra"/> Klasse.
        /// </summary>
        /// <param name="konfiguration"></param>
        /// <param name="isKV264Enabled"></param>
        public Extra(Konfiguration konfiguration, bool isKV264Enabled)
        {
            // The Konfiguration is required because every read below goes through it.
            this.Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
            // All lists start empty, so lookups made before GetConfiguration, or for a variant
            // other than Health50Extern, return their fallback values instead of throwing.
            this.Verfahren = new List<VerfahrensEinstellung>();
            ExtraProfile = new List<VerfahrenProfil>();
            KommunikationsEinstellungen = new List<ExtraKommunikation>();
            ExtraCodes = new List<eXTraCodes>();
            // Decides whether the Eingang106 server is loaded by GetKommunikationsDaten and
            // GetExtraCodes. Without it, that server has neither communication data nor codes.
            this.IsKV264Enabled = isKV264Enabled;
        }

        /// <summary>
        /// Ruft die ExtraCodes ab
        /// </summary>
        public List<eXTraCodes> ExtraCodes { get; }

        /// <summary>
        /// Ruft die Extra Profile ab
        /// </summary>
        public List<VerfahrenProfil> ExtraProfile { get; }

        /// <summary>
        /// Ruft die Kommunikationseinstellungen ab
        /// </summary>
        public List<ExtraKommunikation> KommunikationsEinstellungen { get; }

        /// <summary>
        /// Ruft die Verfahreneinstellungen ab
        /// </summary>
        public List<VerfahrensEinstellung> Verfahren { get; }

        /// <summary>
        /// Ruft die Verzoegerung der Statusabfrage ab
        /// </summary>
        public int VerzoegerungStatusabfrage { get; private set; }

        /// <summary>
        /// Ruft den Wert IsKV264Enabled ab bzw. legt ihn fest.
        /// </summary>
        /// <value>
        ///   <c>true</c> wenn die Konfiguration für die Kommunikation mit eXTra bereits KV264 unterstützt; andernfalls, <c>false</c>.
        /// </value>
        private bool IsKV264Enabled { get; set; }

        /// <summary>
        /// Ruft die Konfiguration ab
        /// </summary>
        private Konfiguration Konfiguration { get; }

        /// <summary>
        /// Ruft die konfigurationsdatei ab
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                // An explicitly set path wins. If none is set, the getter combines
                // SystemVerzeichnis with a fixed file name, so the default changes whenever the
                // system directory changes.
                if (!string.IsNullOrWhiteSpace(konfigurationsdatei))
                {
                    return konfigurationsdatei;
                }

                return Path.Combine(Konfiguration.SystemVerzeichnis, "eXTra.???");
            }

            // GetConfiguration stores the resolved file here. After that, every reader uses this
            // path instead of the default.
            set => konfigurationsdatei = value;
        }

        /// <summary>
        /// Gibt die notwendigen Einstellungen für eXtra zurück
        /// </summary>
        /// <param name="verfahrensKuerzel"></param>
        /// <param name="datenannahmeStelle"></param>
        /// <returns></returns>
        public ExtraServerType ExtraServer(string verfahrensKuerzel, string datenannahmeStelle)
        {
            // Returns the server of the first entry whose abbreviation and Id match, both ignoring
            // case. With no match, FirstOrDefault yields the enum's default value 0, just as
            // GetExtraServer does. Verfahren is sorted after loading, so the first match follows
            // that sort order.
            return
                Verfahren.Where(
                    verfahrensEinstellung => string.Equals(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) && string.Equals(verfahrensEinstellung.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase))
                    .Select(verfahrensEinstellung => verfahrensEinstellung.ExtraServer).FirstOrDefault();
        }

        /// <summary>
        /// Liest die Übergebene Extraconfig ein
        /// </summary>
        /// <param name="datei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool GetConfiguration(string datei, out string err)
        {
            err = string.Empty;
            // For every other variant this returns success without reading anything, and all lists
            // stay empty.
            if (this.Konfiguration.DakotaVariante != Variante.DakotaVariante.Health50Extern)
            {
                return true;
            }

            // Passes the requested file and the current path (explicit or default) to
            // SetConfigurationFile. On success that call returns the file to read in file; on
            // failure it returns false with err set.
            if (!SetConfigurationFile(this.Konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var file, out err))
            {
                return false;
            }

            // Must be stored before the readers below, because each of them reads from
            // Konfigurationsdatei. GetExtraCodes also takes the directory of its code file from
            // it.
            this.Konfigurationsdatei = file;

            // Communication data is read first. A missing URL, port, Id or encoding for any loaded
            // server aborts the whole load before procedures and profiles are read.
            if (!GetKommunikationsDaten(out err))
            {
                err = this.Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Unlike the other steps, the error from GetExtraCodes is returned without being
            // passed through GetErr.
            if (!GetExtraCodes(out err))
            {
                return false;
            }

            if (!GetVerfahren(out err))
            {
                err = this.Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!GetExtraProfile(out err))
            {
                err = this.Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // The delay is first read as a string, so that a missing or blank entry can be told
            // apart from a set one before the integer read.
            var s = this.Konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "VERZOEGERUNGSTATUSABFRAGE", out err);

            if (!err.IsEmpty())
            {
                err = this.Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!string.IsNullOrWhiteSpace(s))
            {
                // The same key is read again, this time as an integer. A read error aborts the
                // load.
                VerzoegerungStatusabfrage = this.Konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "VERZOEGERUNGSTATUSABFRAGE", out err);

                if (!err.IsEmpty())
                {
                    err = this.Konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                // Values below 1 fall back to 60. For example, 0 or -5 become 60, while 30 stays
                // 30.
                if (VerzoegerungStatusabfrage < 1)
                {
                    VerzoegerungStatusabfrage = 60;
                }
            }
            else
            {
                // A missing or blank entry also gives 60, so after a successful Health50Extern
                // load the delay is always at least 1.
                VerzoegerungStatusabfrage = 60;
            }

            return true;
        }

        /// <summary>
        /// Gibt die Zeichencodierung der Meldung zurück
        /// </summary>
        /// <param name="extraServer"></param>
        /// <returns></returns>
        public CharacterEncoding GetEnvelopEncodingMeldung(ExtraServerType extraServer)
        {
            // Takes the first communication entry for the server. If none exists, the
            // null-conditional chain ends in null and the result is UTF8. The two methods below
            // work the same way for their channels.
            return KommunikationsEinstellungen.FirstOrDefault(kommunikation => kommunikation.ExtraServer == extraServer)?.Meldung.EnvelopEncoding ?? CharacterEncoding.UTF8;
        }

        /// <summary>
        /// Gibt die Zeichencodierung der Statusabfrage zurück
        /// </summary>
        /// <param name="extraServer"></param>
        /// <returns></returns>
        public CharacterEncoding GetEnvelopEncodingStatusabfrage(ExtraServerType extraServer)
        {
            return KommunikationsEinstellungen.FirstOrDefault(kommunikation => kommunikation.ExtraServer == extraServer)?.Statusabfrage.EnvelopEncoding ?? CharacterEncoding.UTF8;
        }

        /// <summary>
        /// Gibt die Zeichencodierung der Quittung zurück
        /// </summary>
        /// <param name="extraServer"></param>
        /// <returns></returns>
        public CharacterEncoding GetEnvelopEncodingQuittung(ExtraServerType extraServer)
        {
            return KommunikationsEinstellungen.FirstOrDefault(kommunikation => kommunikation.ExtraServer == extraServer)?.Quittung.EnvelopEncoding ?? CharacterEncoding.UTF8;
        }

        /// <summary>
        /// Gibt das Extra Profil zurück
        /// </summary>
        /// <param name="procedure"></param>
        /// <returns></returns>
        public string GetExtraProfil(string procedure)
        {
            // Returns the profile name of the first entry whose abbreviation matches, ignoring
            // case, or null when there is none.
            return ExtraProfile.FirstOrDefault(profil => string.Equals(profil.VerfahrensKuerzel, procedure, StringComparison.OrdinalIgnoreCase))?.Profil;
        }

        /// <summary>
        /// Gibt die notwendigen Einstellungen für eXtra zurück
        /// </summary>
        /// <param name="verfahrensKuerzel"></param>
        /// <param name="datenannahmeStelle"></param>
        /// <returns></returns>
        public ExtraServerType GetExtraServer(string verfahrensKuerzel, string datenannahmeStelle)
        {
            // Gives the same result as ExtraServer: the server of the first entry matching both
            // abbreviation and Id, ignoring case.
            foreach (var verfahrensEinstellung in Verfahren)
            {
                if (!string.Equals(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) || !string.Equals(verfahrensEinstellung.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                return verfahrensEinstellung.ExtraServer;
            }

            // No matching entry gives the enum value 0. GetKommunikationsDaten uses the same value
            // for its placeholder.
            return 0;
        }

        /// <summary>
        /// Gibt die URI vom Meldungsserver zurück
        /// </summary>
        /// <param name="extraServer"></param>
        /// <returns></returns>
        public string GetExtraServerUrlMeldung(ExtraServerType extraServer)
        {
            // Returns the message URI of the first entry for the server. It returns an empty
            // string when the server was not loaded, for example Eingang106 without KV264.
            foreach (var kommunikation in KommunikationsEinstellungen)
            {
                if (kommunikation.ExtraServer == extraServer)
                {
                    return kommunikation.Meldung.URI;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gibt die URI vom Quittungsserver zurück
        /// </summary>
        /// <param name="extraServer"></param>
        /// <returns></returns>
        public string GetExtraServerUrlQuittung(ExtraServerType extraServer)
        {
            foreach (var kommunikation in KommunikationsEinstellungen)
            {
                if (kommunikation.ExtraServer == extraServer)
                {
                    return kommunikation.Quittung.URI;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gibt die URI vom Statusabfrageserver zurück
        /// </summary>
        /// <param name="extraServer"></param>
        /// <returns></returns>
        public string GetExtraServerUrlStatusabfrage(ExtraServerType extraServer)
        {
            foreach (var kommunikation in KommunikationsEinstellungen)
            {
                if (kommunikation.ExtraServer == extraServer)
                {
                    return kommunikation.Statusabfrage.URI;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gibt die Kommunikationsdaten zurück
        /// </summary>
        /// <param name="extraServer"></param>
        /// <returns></returns>
        public ExtraKommunikation GetKommunikationsDaten(ExtraServerType extraServer)
        {
            // Never returns null. A server without settings gets a new placeholder entry that is
            // not added to the list.
            var daten = KommunikationsEinstellungen.FirstOrDefault(kommunikation => kommunikation.ExtraServer == extraServer);
            if (daten == null)
            {
                // The placeholder has server 0 and fresh Url objects whose URI is still null, so
                // callers should check the server or URI before using it.
                daten = new ExtraKommunikation { ExtraServer = 0 };
            }

            return daten;
        }

        /// <summary>
        /// Gibt true zurück wenn eXTra für die Quittung zuständig ist, für die beschriebenen Einstellung
        /// </summary>
        /// <param name="verfahrensKuerzel"></param>
        /// <param name="datenannahmeStelle"></param>
        /// <returns></returns>
        public bool QuittungViaExtra(string verfahrensKuerzel, string datenannahmeStelle)
        {
            // GetVerfahren always sets Quittung to true, so this returns true exactly when an
            // entry matches. It returns false when none does.
            return Verfahren.Where(verfahrensEinstellung => string.Equals(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) && string.Equals(verfahrensEinstellung.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase))
                .Select(verfahrensEinstellung => verfahrensEinstellung.Quittung).FirstOrDefault();
        }

        /// <summary>
        /// Gibt true zurück wenn eXTra für die Meldung zuständig ist, für die beschriebenen Einstellung
        /// </summary>
        /// <param name="verfahrensKuerzel"></param>
        /// <param name="datenannahmeStelle"></param>
        /// <returns></returns>
        public bool SendenViaExtra(string verfahrensKuerzel, string datenannahmeStelle)
        {
            // Returns false both when no entry matches and when the entry's value ended in ",q".
            return Verfahren.Where(verfahrensEinstellung => string.Equals(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) && string.Equals(verfahrensEinstellung.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase))
                .Select(verfahrensEinstellung => verfahrensEinstellung.Senden).FirstOrDefault();
        }

        /// <summary>
        /// Gibt true zurück wenn eXTra für die Statusabfrage zuständig ist, für die beschriebenen Einstellung
        /// </summary>
        /// <param name="extraServer"></param>
        /// <param name="datenannahmeStelle"></param>
        /// <param name="verfahrensKuerzel"></param>
        /// <returns></returns>
        public bool StatusabfrageViaExtra(ExtraServerType extraServer, string datenannahmeStelle, string verfahrensKuerzel)
        {
            // Filters by server first. Because && binds tighter than ||, an entry also matches
            // when its abbreviation matches and the argument datenannahmeStelle is "*". For
            // example, ("ABC", "*") matches any ABC entry of that server. The "*" is checked on
            // the argument, not on the entry's Id. Statusabfrage is always true after loading, so
            // the result is true whenever a match exists.
            return Verfahren.Where(verfahrensEinstellung => verfahrensEinstellung.ExtraServer == extraServer)
                .Where(verfahrensEinstellung => string.Equals(verfahrensKuerzel, verfahrensEinstellung.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase) && string.Equals(datenannahmeStelle, verfahrensEinstellung.Id, StringComparison.OrdinalIgnoreCase) || string.Equals(verfahrensKuerzel, verfahrensEinstellung.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase) && string.Equals(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase)).Select(verfahrensEinstellung => verfahrensEinstellung.Statusabfrage).FirstOrDefault();
        }

        /// <summary>
        /// Liest die eXtra Fehlercodes ein
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool GetExtraCodes(out string err)
        {
            err = string.Empty;
            // Handles servers in the order GetValidExtraServer returns them. Eingang106 is skipped
            // unless KV264 is enabled.
            foreach (ExtraServerType server in GetValidExtraServer())
            {
                if (server == ExtraServerType.Eingang106 && !IsKV264Enabled)
                {
                    continue;
                }

                // Stops at the first server whose codes fail to load, leaving the codes read so
                // far in ExtraCodes.
                if (!GetExtraCodes(server, out err))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Liest die eXtra Fehlercodes für den gewünschten eXtra Server ein
        /// </summary>
        /// <param name="server">Der gewünschte eXtra Server </param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool GetExtraCodes(ExtraServerType server, out string err)
        {
            err = string.Empty;
            // Every loaded server gets an eXTraCodes entry. Only GKV fills it from a file, so the
            // other servers keep empty code lists.
            var extraCodes = new eXTraCodes(this.Konfiguration, server);
            // Because of the && short-circuit, the code file is read only for GKV. It is looked up
            // in the same directory as the configuration file.
            if (server == ExtraServerType.GKV && !extraCodes.GetExtraCodes(Path.Combine(Path.GetDirectoryName(Konfigurationsdatei), "GKVCode.???"), out err))
            {
                return false;
            }

            this.ExtraCodes.Add(extraCodes);
            return true;
        }

        /// <summary>
        /// Ruft das Extra Profil ab
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool GetExtraProfile(out string err)
        {
            // Each key in the EXTRA_PROFIL_VERFAHREN section is a profile name, and its value is
            // the procedure abbreviation. GetExtraProfil later searches by that value.
            var list = Konfiguration.GetAllChildrenFromParent(Konfigurationsdatei, "EXTRA_PROFIL_VERFAHREN", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            foreach (string s in list)
            {
                var procedure = Konfiguration.LeseWert(Konfigurationsdatei, "EXTRA_PROFIL_VERFAHREN", s, out err);

                // Key and value are stored the other way round from the section's order: the key
                // becomes Profil and the value becomes VerfahrensKuerzel.
                VerfahrenProfil verfahrenProfil = new VerfahrenProfil
                {
                    Profil = s,
                    VerfahrensKuerzel = procedure
                };

                this.ExtraProfile.Add(verfahrenProfil);
            }

            return true;
        }

        /// <summary>
        /// Fills the three channels of one server from the section PARAM_ followed by the server
        /// code. For server code X and channel MELDUNG, it reads URL_MELDUNG, PORT_MELDUNG,
        /// SSL_MELDUNG and EXTRA_ENVELOPE_ENCODING_MELDUNG from PARAM_X. It fails on the first
        /// channel that is incomplete.
        /// </summary>
        private bool GetExtraSettings(ref ExtraKommunikation kommunikation, string server, out string err)
        {
            string param = $"PARAM_{server}";
            err = string.Empty;

            // ANFRAGE is the key suffix for the status query channel, as the switch below shows.
            foreach (string value in new[] { "MELDUNG", "ANFRAGE", "QUITTUNG" })
            {
                var url = this.Konfiguration.LeseWert(Konfigurationsdatei, param, $"URL_{value}", out err);
                if (!err.IsEmpty())
                {
                    return false;
                }

                // An empty URL is an error, not a default, so every loaded server must have all
                // three URLs configured.
                if (url.IsEmpty())
                {
                    err = "Die URL des Kommunikationsservers \"" + server + "\" (" + value + ") ist nicht eingetragen!";
                    return false;
                }

                var port = this.Konfiguration.LeseWertInt(Konfigurationsdatei, param, $"PORT_{value}", out err);
                if (!err.IsEmpty())
                {
                    return false;
                }

                // Only zero and negative ports are rejected; any positive value is accepted.
                if (port <= 0)
                {
                    err = $"Der Wert {port} für PORT des Kommunikationsservers \"{server}\" ({value}) ist nicht zulässig!";
                    return false;
                }

                var ssl = this.Konfiguration.LeseWertBool(Konfigurationsdatei, param, $"SSL_{value}", out err);
                if (!err.IsEmpty())
                {
                    return false;
                }

                var envelopEncoding = this.Konfiguration.LeseWert(Konfigurationsdatei, param, $"EXTRA_ENVELOPE_ENCODING_{value}", out err);
                if (!err.IsEmpty())
                {
                    return false;
                }

                // Enum.TryParse is case-sensitive here and also accepts numeric strings. An empty
                // value fails and produces the message below.
                if (!Enum.TryParse(envelopEncoding, out CharacterEncoding encoding))
                {
                    err = $"Ungültiger Wert für EXTRA_ENVELOPE_ENCODING_{value} in \"{param}\": \"{envelopEncoding}\"";
                    return false;
                }

                // Each channel's values go into their own Url object. These objects are created in
                // the ExtraKommunikation constructor, so they are never null.
                switch (value)
                {
                    case "MELDUNG":
                        kommunikation.Meldung.URI = url;
                        kommunikation.Meldung.Port = port;
                        kommunikation.Meldung.SSL = ssl;
                        kommunikation.Meldung.EnvelopEncoding = encoding;
                        break;
                    case "ANFRAGE":
                        kommunikation.Statusabfrage.URI = url;
                        kommunikation.Statusabfrage.Port = port;
                        kommunikation.Statusabfrage.SSL = ssl;
                        kommunikation.Statusabfrage.EnvelopEncoding = encoding;
                        break;
                    case "QUITTUNG":
                        kommunikation.Quittung.URI = url;
                        kommunikation.Quittung.Port = port;
                        kommunikation.Quittung.SSL = ssl;
                        kommunikation.Quittung.EnvelopEncoding = encoding;
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Liest die Kommunikationsdaten ein
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool GetKommunikationsDaten(out string err)
        {
            err = string.Empty;

            // Builds one ExtraKommunikation per valid server. Eingang106 is skipped without KV264,
            // matching the rule in GetExtraCodes.
            foreach (ExtraServerType server in GetValidExtraServer())
            {
                if (server == ExtraServerType.Eingang106 && !IsKV264Enabled)
                {
                    continue;
                }

                var kuerzel = GetExtraServerKuerzel(server);

                // The Id comes from the BNIK key in the server's PARAM_ section. The section name
                // uses the code that GetExtraServerKuerzel returns.
                var kommunikation = new ExtraKommunikation { ExtraServer = server, Id = this.Konfiguration.LeseWert(Konfigurationsdatei, $"PARAM_{kuerzel}", "BNIK", out err) };
                if (!err.IsEmpty())
                {
                    return false;
                }

                // A blank Id is an error, so every loaded server must have one.
                if (string.IsNullOrWhiteSpace(kommunikation.Id))
                {
                    err = $"Die Id des Kommunikationsservers \"{kuerzel}\" ist nicht eingetragen!";
                    return false;
                }

                if (!GetExtraSettings(ref kommunikation, kuerzel, out err))
                {
                    return false;
                }

                // An entry is added only after all its checks pass, so a failing server adds
                // nothing. Servers processed earlier stay in the list.
                this.KommunikationsEinstellungen.Add(kommunikation);
            }

            return true;
        }

        /// <summary>
        /// Ruft eine Liste der Verfahren ab
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool GetVerfahren(out string err)
        {
            // Keeps only sections whose names start with VERFAHREN_, ignoring case. GetAllParents
            // runs immediately while the Where stays lazy, so err is already set when it is
            // checked below.
            var verfahren = Konfiguration.GetAllParents(Konfigurationsdatei, out err).Where(x => x.StartsWith("VERFAHREN_", StringComparison.OrdinalIgnoreCase));

            if (!err.IsEmpty())
            {
                return false;
            }

            foreach (var parent in verfahren)
            {
                List<string> list = Konfiguration.GetAllChildrenFromParent(Konfigurationsdatei, parent, out err);

                if (!err.IsEmpty())
                {
                    return false;
                }

                foreach (string s in list)
                {
                    // The key is the entry's Id. The abbreviation is the section name without its
                    // prefix, so VERFAHREN_ABC gives "ABC".
                    VerfahrensEinstellung einstellung = new VerfahrensEinstellung
                    {
                        Id = s,
                        VerfahrensKuerzel = parent.Substring(@"VERFAHREN_".Length)
                    };

                    var v = Konfiguration.LeseWert(Konfigurationsdatei, parent, s, out err);

                    // A value ending in ",q" or ",Q" disables sending. The status query and
                    // receipt flags are set to true for every entry regardless of the value.
                    einstellung.Senden = !v.EndsWith(",q", StringComparison.OrdinalIgnoreCase);
                    einstellung.Statusabfrage = true;
                    einstellung.Quittung = true;
                    // The server is taken from the same value. A parse error aborts loading,
                    // leaving the entries added so far in the list.
                    einstellung.ExtraServer = Konfiguration.GetExtraServerValue(v, out err);
                    if (!err.IsEmpty())
                    {
                        return false;
                    }

                    Verfahren.Add(einstellung);
                }
            }

            if (Verfahren != null)
            {
                VerfahrensEinstellung.VerfahrensComparer comp = new VerfahrensEinstellung.VerfahrensComparer();

                // Sorts by abbreviation and then by Id, both ignoring case. The lookups above that
                // take the first match therefore get the lowest entry in this order.
                Verfahren.Sort(comp);
            }

            return true;
        }
    }

    #endregion
}
