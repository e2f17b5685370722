using System.IO;
using static Solratia.dakota.Konfiguration;

namespace Solratia.dakota
{
    public class SystemClient : KonfigurationBase
    {
        private readonly Konfiguration konfiguration;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public SystemClient(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;
        }

        /// <summary>
        /// Liest an das Systemverzeichnis die Datei aus.
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                return Path.Combine(konfiguration.SystemVerzeichnis, "SystemClient.???");
            }
        }

        /// <summary>
        /// Liefert das Systemverzeichnis zurück
        /// </summary>
        public string SystemVerzeichnis { get; private set; }

        /// <summary>
        /// Liest die SystemClient-Daten aus dem Konfigurationsverzeichnis.
        /// </summary>
        /// <param name="datei">Die gewünschte Datei</param>
        /// <param name="err">err</param>
        /// <returns>true, wenn die Daten erfolgreich gelesen werden konnten</returns>
        public bool GetSystemClient(string datei, out string err)
        {
            // von der Konfiguration die aktuelle Datei holen
            if (!SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, AccessType.Lesen, out var aktuelleKonfigurationsdatei, out err))
                return false;

            // Daten lesen
            SystemVerzeichnis = konfiguration.LeseWert(aktuelleKonfigurationsdatei, "VERZEICHNIS", "SYSTEM", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(aktuelleKonfigurationsdatei, err);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sucht das Systemverzeichnis des Clients
        /// </summary>
        /// <param name="datei">Die gewünschte Datei</param>
        /// <returns>Systemverzeichnis, ansonsten leer</returns>
        public string ErmittleSystemVerzeichnisDesClient(string datei)
        {
            // SystemClient.ini auslesen
            var sysClient = new SystemClient(konfiguration);
            if (sysClient.GetSystemClient(datei, out _))
                return sysClient.SystemVerzeichnis;
            return string.Empty;
        }

        /// <summary>
        /// Liefert bei true zurück, wenn es ein Dakota-Client Verzeichnis ist.
        /// </summary>
        /// <param name="verzeichnis">Zu prüfendes Verzeichnis</param>
        /// <returns>true, wenn die SystemClient.ini im Verzeichnis vorhanden ist</returns>
        public bool IstEsEinDakotaClientVerzeichnis(string verzeichnis)
        {
            // Verzeichnis muss existieren
            if (!Directory.Exists(verzeichnis))
                return false;
            // Only the file name SystemClient.ini counts here, whatever name the
            // Konfigurationsdatei property produces.
            return File.Exists(Path.Combine(verzeichnis, "SystemClient.ini"));
        }
    }
}
