using System.IO;
using static Solratia.dakota.Konfiguration;

namespace Solratia.dakota
{
    public class UpdateServer
    {
        private readonly Konfiguration konfiguration;

        /// <summary>
        /// Gibt an, ob eine Registrierung nach Installation von Updates erforderlich ist.
        /// </summary>
        public bool RegistrierungErforderlich { get; private set; }

        /// <summary>
        /// Gibt an, ob ein Stammdatenupdate online möglich ist
        /// </summary>
        public bool StammdatenupdateOnlineMoeglich { get; private set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public UpdateServer(Konfiguration konfiguration)
        {
            // These defaults stay in force when the file is missing or a key is blank.
            this.konfiguration = konfiguration;

            // Standardeinstellungen
            RegistrierungErforderlich = true;
            StammdatenupdateOnlineMoeglich = true;
        }

        /// <summary>
        /// Liest an das Konfigurationsverzeichnis die Datei aus.
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                return Path.Combine(konfiguration.SystemVerzeichnis, "UpdateServer.???");
            }
        }

        /// <summary>
        /// Liest die UpdateServer-Daten aus dem Konfigurationsverzeichnis.
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true, wenn die Daten erfolgreich gelesen werden konnten</returns>
        public bool GetUpdateServer(out string err)
        {
            return GetUpdateServer(string.Empty, out err);
        }

        /// <summary>
        /// Liest die UpdateServer-Daten aus der übergebenen Datei. Wird die Datei nicht angegeben, wird die Datei aus dem Konfigurationsverzeichnis geholt.
        /// </summary>
        /// <param name="datei">Die gewünschte Datei</param>
        /// <param name="err">err</param>
        /// <returns>true, wenn die Daten erfolgreich gelesen werden konnten</returns>
        public bool GetUpdateServer(string datei, out string err)
        {
            // Lookup order: with no file given, the default in the system folder is used. A
            // missing file, either given or default, is not an error. Both flags then keep their
            // defaults, and the method returns true.
            err = string.Empty;

            // von der Konfiguration die aktuelle Datei holen
            string aktuelleKonfigurationsdatei;
            if(string.IsNullOrWhiteSpace(datei))
            {
                aktuelleKonfigurationsdatei = Konfigurationsdatei;
                if (!konfiguration.KonfigurationsdateiExistiert(ref aktuelleKonfigurationsdatei, AccessType.Lesen))
                    return true;
            }
            else
            {
                if (!File.Exists(datei))
                    return true;
                aktuelleKonfigurationsdatei = datei;
            }

            // Daten lesen
            // Registierung erforderlich
            var strWert = konfiguration.LeseWert(aktuelleKonfigurationsdatei, "OPTIONEN", "REGISTRIERUNG_ERFORDERLICH", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            // A blank value keeps the current value, which is true unless an earlier call changed
            // it. Only a non-blank value is converted, and a value that cannot be converted as a
            // boolean ends the read with an error.
            if (!string.IsNullOrWhiteSpace(strWert))
            {
                RegistrierungErforderlich = konfiguration.LeseWertBool(strWert, out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    err = konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }
            }
            // Stammdatenupdate Online möglich
            strWert = konfiguration.LeseWert(aktuelleKonfigurationsdatei, "OPTIONEN", "UPDATE_ONLINE", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            // Same rule as REGISTRIERUNG_ERFORDERLICH. If that key failed to convert, this value
            // is never read.
            if (!string.IsNullOrWhiteSpace(strWert))
            {
                StammdatenupdateOnlineMoeglich = konfiguration.LeseWertBool(strWert, out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    err = konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            return true;
        }
    }
}
