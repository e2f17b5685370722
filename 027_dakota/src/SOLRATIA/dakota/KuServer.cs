/*
 * Loads the connection settings of the master data update server from a configuration file, plus
 * an optional second connection from LizenzServer.ini in the system directory. The Konfiguration
 * given to the constructor supplies the variant, the system directory and the INI-style read
 * helpers. GetKuServer resolves the file through SetConfigurationFile from the base class and
 * remembers the resolved path. It then fills ZusatzVerbindung and StandardVerbindung, in that
 * order. Both connections start with Verbindung defaults, so fields not reached before an error
 * keep those defaults or values from an earlier call.
 */
using Solratia.dakota.Datentypen;
using System;
using System.IO;

namespace Solratia.dakota
{
    /// <summary>
    /// Der KuServer
    /// </summary>
    public class KuServer : KonfigurationBase
    {
        /// <summary>
        /// Supplies the variant, the system directory and every read helper used in this class.
        /// </summary>
        private readonly Konfiguration konfiguration;
        /// <summary>
        /// Resolved path from the last successful GetKuServer call; it is null or blank until then,
        /// which makes the property fall back to the variant default.
        /// </summary>
        private string konfigurationsdatei;

        /// <summary>
        /// Standardverbindung des KuServers (Online oder Offline)
        /// </summary>
        public Verbindung StandardVerbindung { get; set; }

        /// <summary>
        /// Zusätzliche Verbindung, wenn das System informationen an einen Lizenzserver melden muss
        /// </summary>
        public Verbindung ZusatzVerbindung { get; set; }

        /// <summary>
        /// Gibt an, ob das System im Betrieb eines AS oder LE eingesetzt werden soll
        /// </summary>
        public Variante.DakotaVariante DakotaVariante { get; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public KuServer(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;
            this.DakotaVariante = konfiguration.DakotaVariante;
            // Both connections start with empty Url, port 80 and offline, so callers get a defined
            // state even before GetKuServer runs or when it fails.
            this.StandardVerbindung = new Verbindung();
            this.ZusatzVerbindung = new Verbindung();
        }

        /// <summary>
        /// Pfad zur der Konfigurationsdatei
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                // A stored path wins over the default, so after one successful GetKuServer the
                // resolved file is offered again as the default on later calls.
                if(!String.IsNullOrWhiteSpace(konfigurationsdatei))
                {
                    return konfigurationsdatei;
                }
                return GetConfigFileName();
            }
            set { konfigurationsdatei = value; }
        }

        /// <summary>
        /// The default name depends only on the variant: AS gets the AG-named file and every other
        /// variant the LE-named one, both inside SystemVerzeichnis.
        /// </summary>
        private string GetConfigFileName()
        {
            if(konfiguration.DakotaVariante == Variante.DakotaVariante.AS)
            {
                return Path.Combine(konfiguration.SystemVerzeichnis, "KuServerAG.???");
            }
            return Path.Combine(konfiguration.SystemVerzeichnis, "KuServerLE.???");
        }

        /// <summary>
        /// Erfragt den KuServer aus der Konfigurationsdatei
        /// </summary>
        /// <param name="err">Fehlermeldung</param>
        public bool GetKuServer(string datei, out string err)
        {
            // Standard-Konfigurationsdatei setzen
            string configFile;
            // SetConfigurationFile chooses between the given datei and the default path for read
            // access; on failure its message in err is passed out unchanged.
            if(!base.SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out configFile, out err))
            {
                return false;
            }

            // Stored before any value is read, so the path is remembered even if a later read
            // fails.
            Konfigurationsdatei = configFile;

                // Im Lizenzbetrieb ist zusätzlich der Lizenzserver bekannt
                var zusatzKonfigDatei = Path.Combine(konfiguration.SystemVerzeichnis, "LizenzServer.ini");
                // The license server file is optional; when it is missing, ZusatzVerbindung keeps
                // its defaults and stays offline.
                if(File.Exists(zusatzKonfigDatei))
                {
                    // An error in this optional file ends the whole call before StandardVerbindung
                    // is read.
                    ZusatzVerbindung.Url = konfiguration.LeseWert(zusatzKonfigDatei, "SETTING", "URL", out err);
                    if(!string.IsNullOrWhiteSpace(err))
                    {
                        err = konfiguration.GetErr(zusatzKonfigDatei, err);
                        return (false);
                    }

                    ZusatzVerbindung.Port = konfiguration.LeseWertInt(zusatzKonfigDatei, "SETTING", "PORT", out err);
                    if(!string.IsNullOrWhiteSpace(err))
                    {
                        err = konfiguration.GetErr(zusatzKonfigDatei, err);
                        return (false);
                    }
                    // Offline follows the URL alone: an empty URL marks the extra connection
                    // offline even though its port was read.
                    ZusatzVerbindung.Offline = String.IsNullOrWhiteSpace(ZusatzVerbindung.Url);
                }

            // Reader errors are expanded with the file name by GetErr before they are returned.
            StandardVerbindung.Url = konfiguration.LeseWert(configFile, "SETTING", "URL", out err);
            if(!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(configFile, err);
                return (false);
            }

            // Unlike the optional extra connection, the standard connection requires a URL and a
            // positive port.
            if(string.IsNullOrWhiteSpace(StandardVerbindung.Url))
            {
                err = "Die URL des Stammdatenupdateservers ist nicht eingetragen!";
                return false;
            }

            StandardVerbindung.Port = konfiguration.LeseWertInt(configFile, "SETTING", "PORT", out err);
            if(!string.IsNullOrWhiteSpace(err ))
            {
                err = konfiguration.GetErr(configFile, err);
                return (false);
            }

            // A zero or negative port is rejected; for example, a PORT entry of 0 fails here.
            if(StandardVerbindung.Port <= 0)
            {
                err = "Der Port des Stammdatenupdateservers ist ungültig!";
                return false;
            }
            // Offline is cleared only after URL and port have both passed, so a failing call does
            // not clear it.
            StandardVerbindung.Offline = false;
            return true;
        }

        /// <summary>
        /// Datenstruktur für den Server
        /// </summary>
        public class Verbindung
        {
            /// <summary>
            /// Konstruktor.
            /// Initialisiert mit Standardwerten
            /// </summary>
            public Verbindung()
            {
                this.Url = string.Empty;
                // Port 80 stays in effect until a configuration value replaces it.
                this.Port = 80;
                this.Offline = true;
            }

            /// <summary>
            /// Pfad zum Server (URL oder IP)
            /// </summary>
            public string Url { get; set; }

            /// <summary>
            /// Kommunikationsport
            /// </summary>
            public int Port { get; set; }

            /// <summary>
            /// Offline markiert
            /// </summary>
            public bool Offline { get; set; }
        }
    }
}
