using System;
using System.IO;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Die Klasse stellt das Verschlüsselungsverfahren bereit.
    /// </summary>
    public partial class Crypt
    {

        /// <summary>
        /// Die Klasse zur Protokollierung der Ver- und Entschlüsselung.
        /// </summary>
        public class CryptProtokollierung : ICryptProtokollierung
        {
            /// <summary>
            /// Das Verzeichnis der Protokolldateien.
            /// </summary>
            private readonly string _protokollVerzeichnis;

            /// <summary>
            /// Die Id, nach der die Protokolldatei benannt wird.
            /// </summary>
            private readonly string _id;

            /// <summary>
            /// Das Verzeichnis, in dem die ProcFiles.csv geschrieben wird.
            /// </summary>
            private readonly string _ausgabeVerzeichnis;

            /// <summary>
            /// Gibt an, ob die entschlüsselten Dateien in die ProcFiles.csv geschrieben werden.
            /// </summary>
            public bool SchreibeInProcFiles { private get; set; }

            /// <summary>
            /// Erstellt die Protokollierung.
            /// </summary>
            /// <param name="protokollVerzeichnis">Das Verzeichnis der Protokolldateien</param>
            /// <param name="id">Die Id für den Namen der Protokolldatei</param>
            /// <param name="ausgabeVerzeichnis">Das Verzeichnis der ProcFiles.csv</param>
            public CryptProtokollierung(string protokollVerzeichnis, string id, string ausgabeVerzeichnis)
            {
                _protokollVerzeichnis = protokollVerzeichnis;
                _id = id;
                _ausgabeVerzeichnis = ausgabeVerzeichnis;
                // ProcFiles.csv logging is on by default. Its getter is private, so callers can
                // only switch it.
                SchreibeInProcFiles = true;
            }

            /// <summary>
            /// Protokolliert die entschlüsselte Datei in der ProcFiles.csv.
            /// </summary>
            /// <param name="zeitPunkt">Der Zeitpunkt der Entschlüsselung</param>
            /// <param name="zielPfad">Der Pfad der entschlüsselten Datei</param>
            public void ProtokolliereEntschluesseln(DateTime zeitPunkt, string zielPfad)
            {
                if (!SchreibeInProcFiles)
                {
                    return;
                }

                string procFilesDatei = Path.Combine(_ausgabeVerzeichnis, "ProcFiles.csv");
                try
                {
                    string kopfzeile = string.Empty;
                    // The header is written only when the file is new; later calls append.
                    if (!File.Exists(procFilesDatei))
                    {
                        kopfzeile = "Datum;Uhrzeit;Datei;Verzeichnis";
                    }

                    using (StreamWriter sw = new StreamWriter(procFilesDatei, true, StringHelper.StandardEncoding))
                    {
                        if (!string.IsNullOrEmpty(kopfzeile))
                        {
                            sw.WriteLine(kopfzeile);
                        }

                        // One semicolon-separated line: date as dd.MM.yyyy, time as HH:mm:ss, file
                        // name, directory.
                        sw.WriteLine("{0:dd.MM.yyyy};{1:HH:mm:ss};{2};{3}", zeitPunkt, zeitPunkt, Path.GetFileName(zielPfad), Path.GetDirectoryName(zielPfad));
                    }
                }
                catch
                {
                    // Die Protokollierung darf die Entschlüsselung nicht stören.
                }
            }

            /// <summary>
            /// Liefert den Pfad der Protokolldatei.
            /// </summary>
            /// <returns>Gibt den Pfad der Protokolldatei zurück.</returns>
            public string CryptLogFileName()
            {
                string logDatei;
                try
                {
                    // For example, id "123" gives "<directory>\123_pkcs.log", and no id gives
                    // "alle_pkcs.log". Path.Combine throws on a null directory or invalid
                    // characters, which leads to the fallback.
                    logDatei = Path.Combine(_protokollVerzeichnis, !string.IsNullOrEmpty(_id) ? string.Format(StringHelper.FormatProvider, "{0}_pkcs.log", _id) : "alle_pkcs.log");
                }
                catch
                {
                    // A null or empty directory falls back to the temp path. Without an id the
                    // fallback name is "dakota_pkcs.log", not "alle_pkcs.log".
                    logDatei = string.IsNullOrEmpty(_protokollVerzeichnis) ? Path.GetTempPath() : _protokollVerzeichnis;
                    try
                    {
                        logDatei = Path.Combine(logDatei, string.IsNullOrEmpty(_id) ? "dakota_pkcs.log" : string.Format(StringHelper.FormatProvider, "{0}_pkcs.log", _id));
                    }
                    catch
                    {
                        // Last resort is plain concatenation, which cannot throw.
                        logDatei += "\\dakota_pkcs.log";
                    }
                }

                return logDatei;
            }
        }

    }
}
