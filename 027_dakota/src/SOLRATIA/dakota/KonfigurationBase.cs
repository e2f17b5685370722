/*
 * Chooses which configuration file a reader should use, trying an explicit path first and a
 * default path second. Candidates are checked with File.Exists or KonfigurationsdateiExistiert,
 * which takes the path by ref and so can replace it. The out file is always assigned and, on
 * failure, holds the last candidate tried, which DsrvExtraSetting and Synchron check.
 */
using System.IO;
using static Solratia.dakota.DakotaConstant;
using static Solratia.dakota.Konfiguration;

namespace Solratia.dakota
{
    /// <summary>
    /// Basisklasse für das Lesen von Konfigurationsdateien
    /// </summary>
    public class KonfigurationBase
    {
        /// <summary>
        /// Ermittelt die zu verwendende Konfigurationsdatei
        /// </summary>
        /// <param name="konfiguration">Konfiguration</param>
        /// <param name="datei">Angegebene Datei</param>
        /// <param name="configurationFile">Standard-Konfigurationsdatei</param>
        /// <param name="access">Zugriffsart</param>
        /// <param name="file">Ermittelte Datei</param>
        /// <param name="err">Fehler bei Prozess</param>
        /// <returns>true, wenn die Datei vorhanden ist</returns>
        protected bool SetConfigurationFile(Konfiguration konfiguration, string datei, string configurationFile, AccessType access, out string file, out string err)
        {
            err = string.Empty;
            // With no explicit file, only the default is tried and there is no further fallback.
            if(string.IsNullOrWhiteSpace(datei))
            {
                file = configurationFile;
                if (!konfiguration.KonfigurationsdateiExistiert(ref file, access))
                {
                    err = string.Format(FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                    return false;
                }
                return true;
            }

            file = datei;
            // File.Exists short-circuits, so an existing file is returned exactly as given without
            // passing through KonfigurationsdateiExistiert.
            if (File.Exists(datei) || konfiguration.KonfigurationsdateiExistiert(ref file, access))
                return true;

            // An explicit file that cannot be found falls back to the default and still returns
            // true, so callers receive the default path in file.
            if(!string.IsNullOrWhiteSpace(configurationFile))
            {
                file = configurationFile;
                if (!konfiguration.KonfigurationsdateiExistiert(ref file, access))
                {
                    err = string.Format(FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                    return false;
                }
            }
            else
            {
                err = string.Format(FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }
            return true;
        }
    }
}
