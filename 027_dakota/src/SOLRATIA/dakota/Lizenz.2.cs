/*
 * Reads the FREIFELD entry of section LIZENZ from a licence file into FreiFeld. A missing file
 * counts as success, so callers only get false when the file exists and the read reports an error.
 */
using System.IO;

namespace SOLRATIA.dakota
{
    public class Lizenz
    {
        private readonly Konfiguration _konfiguration;
        public string FreiFeld { get; private set; }

        public Lizenz(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;
        }

        private string Konfigurationsdatei
        {
            // Client directory when non-empty, otherwise system directory, with the name
            // Lizenz.???.
            get { return Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, "Lizenz.???"); }
        }

        public bool GetLizenz(out string err)
        {
            // An empty name makes GetLizenz use the default path.
            return GetLizenz(string.Empty, out err);
        }

        public bool GetLizenz(string datei, out string err)
        {
            err = string.Empty;
            // Cleared first, so a call that finds no file leaves FreiFeld empty instead of holding
            // an earlier call's value.
            FreiFeld = string.Empty;

            string konfigurationsdatei;
            if (string.IsNullOrEmpty(datei))
            {
                konfigurationsdatei = Konfigurationsdatei;
                if (!_konfiguration.KonfigurationsdateiExistiert(ref konfigurationsdatei, Konfiguration.ZugriffEnum.Lesen))
                {
                    // Hier muss keine Fehlermeldung zurückgegeben werden, da nicht zwingend vorhanden
                    return true;
                }
            }
            else
            {
                if (!File.Exists(datei))
                {
                    // Hier muss keine Fehlermeldung zurückgegeben werden, da nicht zwingend vorhanden
                    return true;
                }

                konfigurationsdatei = datei;
            }

            FreiFeld = _konfiguration.LeseWert(konfigurationsdatei, "LIZENZ", "FREIFELD", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            return true;
        }
    }
}
