using System;
using System.IO;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Configuration;

namespace SOLRATIA.dakota.Stammdaten
{
    /// <summary>
    /// Reads the update-server connections: the standard one from the variant's ini file and the
    /// optional additional one from LizenzServer.ini.
    /// </summary>
    public class KuServer : KonfigurationBase.KonfigurationBase
    {
        #region Public

        public KuServer(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper)
            : base(getSystemVerzeichnis, helper)
        {
            StandardVerbindung = new KuServerVerbindungSettings();
            ZusatzVerbindung = new KuServerVerbindungSettings();
        }

        /// <summary>
        /// Verbindungseinstellungen zum KuServer Le/Ag der evt. für die Kommunikation mit Upload-/Downloadserver verwendet wird.
        /// </summary>
        public KuServerVerbindungSettings StandardVerbindung { get; set; }

        /// <summary>
        /// Verbindungseinstellungen zum KuServer des Herstellers aus dem die Stammdatendateien vom Upload-/Downloadserver geholt werden.
        /// </summary>
        /// <remarks>
        /// Diese Einstellungen ergeben sich aus der LizenzServer.ini, d.h. gibt es eine URL / Port Eintrag dort, wird davon ausgegangen, dass die Verbindung funktionieren muss.
        /// </remarks>
        public KuServerVerbindungSettings ZusatzVerbindung { get; set; }

        /// <summary>
        /// Holt die notwendigen Konfigurationswerte anhand der konfigurierten Werte.
        /// </summary>
        /// <param name="datei">Die Konfigurationsdatei von der die Werte gelesen werden sollen. Wenn NULL, wird die Datei aus dem Standardordner verwendet</param>
        /// <param name="err">In "err" wird eine evt. Fehlermeldung zurück gegeben.</param>
        /// <returns>TRUE, wenn die Werte gelesen werden konnten, ansonsten FALSE</returns>
        public bool GetConfiguration(string datei, out string err)
        {
            if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out var filePath, out err))
                return false;

            Konfigurationsdatei = filePath;

            try
            {
                // Lesen der Zusatzverbindung
                var zusatzKonfigurationsdatei = Path.Combine(SystemVerzeichnis, "LizenzServer.ini");
                // LizenzServer.ini is optional, so a missing file leaves the additional connection
                // offline rather than failing.
                var configZusatzVerbindung = new ConfigurationBuilder().AddIniFile(zusatzKonfigurationsdatei, true)
                    .Build();

                var settingsZusatzVerbindung = new KuServerVerbindungSettings();
                // Keys are bound from section SETTING through the ConfigurationKeyName attributes
                // URL and PORT.
                configZusatzVerbindung.GetSection("SETTING")
                    .Bind(settingsZusatzVerbindung);

                ZusatzVerbindung.Url = settingsZusatzVerbindung.Url;
                ZusatzVerbindung.Port = settingsZusatzVerbindung.Port;
                // The additional connection counts as online only when a URL is entered; the port
                // then keeps its default of 80 if missing.
                ZusatzVerbindung.Offline = string.IsNullOrWhiteSpace(settingsZusatzVerbindung.Url);


                // Checked after the optional file, so ZusatzVerbindung is already filled even when
                // this returns false.
                if (!File.Exists(filePath))
                {
                    err = $"Die Konfigurationsdatei \'{filePath}\' wurde nicht gefunden!";
                    return false;
                }

                // Lesen der Standardverbindung
                var config = new ConfigurationBuilder().AddIniFile(filePath, false)
                    .Build();

                var settings = new KuServerVerbindungSettings();
                config.GetSection("SETTING").Bind(settings);

                if (string.IsNullOrWhiteSpace(settings.Url))
                {
                    err = "Die URL des Stammdatenupdateservers ist nicht eingetragen!";
                    return false;
                }

                // A missing PORT key keeps the default 80; only zero or negative entries are
                // rejected.
                if (settings.Port <= 0)
                {
                    err = "Der Port des Stammdatenupdateservers ist ungültig!";
                    return false;
                }

                StandardVerbindung.Url = settings.Url;
                StandardVerbindung.Port = settings.Port;
                StandardVerbindung.Offline = false;
            }
            catch (Exception e)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{filePath}\"! {e.ToString()}";
                // The error is reported against LizenzServer.ini whenever that file exists, even
                // if the exception came from the standard file.
                string failLocation = File.Exists(Path.Combine(SystemVerzeichnis, "LizenzServer.ini"))
                    ? Path.Combine(SystemVerzeichnis, "LizenzServer.ini")
                    : filePath;
                return FailWithConfigError(failLocation, ref err, AccessType.Read);
            }

            return true;
        }

        #endregion Public

        #region Internal Protected Private

        protected override string GetDefaultConfigFileName()
        {
            var variante = GetSystemVerzeichnis.Variante.VarianteTyp;
            string ini = variante == DakotaVariante.AG ? "KuServerAg.ini" : "KuServerLe.ini";

            return Path.Combine(SystemVerzeichnis, ini);
        }

        #endregion Internal Protected Private
    }

    /// <summary>
    /// Verbindungseinstellungen zu einem KuServer.
    /// </summary>
    public class KuServerVerbindungSettings
    {
        /// <summary>
        /// Defaults: offline, port 80, empty URL, so unbound keys leave a usable but offline
        /// connection.
        /// </summary>
        public KuServerVerbindungSettings()
        {
        }

        public bool Offline { get; set; } = true;

        /// <summary>
        /// PORT
        /// </summary>
        [ConfigurationKeyName("PORT")]
        public int Port { get; set; } = 80;

        /// <summary>
        /// URL
        /// </summary>
        [ConfigurationKeyName("URL")]
        public string Url { get; set; } = string.Empty;
    }
}
