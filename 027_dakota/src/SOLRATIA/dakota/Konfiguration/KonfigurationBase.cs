/*
 * Resolves which configuration file to use: datei, falling back to configurationFile when datei is
 * blank or is a ".???" name not usable for the requested access, then validating the result
 * through Konfiguration.KonfigurationsdateiExistiert.
 */
using System;
using System.IO;

namespace SOLRATIA.dakota.Konfiguration
{
    public class KonfigurationBase
    {
        protected bool SetConfigurationFile(Konfiguration konfiguration, string datei, string configurationFile,
            Konfiguration.AccessType access, out string file, out string err)
        {
            err = string.Empty;

            file = string.IsNullOrWhiteSpace(datei)
                ? configurationFile
                : datei;
            {
                if (!string.IsNullOrWhiteSpace(datei) && datei.EndsWith(".???") &&
                    !konfiguration.KonfigurationsdateiExistiert(ref file, access))
                {
                    file = configurationFile;
                }
            }

            // KonfigurationsdateiExistiert rewrites file to its .ini or .xml form before
            // File.Exists runs, so File.Exists checks the converted path.
            if (string.IsNullOrWhiteSpace(file) ||
                !konfiguration.KonfigurationsdateiExistiert(ref file, access) && !File.Exists(file))
            {
                err =
                    $"Die Konfigurationsdatei \"{file}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
                return false;
            }

            return true;
        }
    }
}
