/*
 * Reads the FREIFELD value of section LIZENZ from Lizenz.ini, or from a given file, into FreiFeld.
 * Reading is best-effort: a handled problem is reported only through err, never through the return
 * value.
 */
using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Helper;
using System.IO;

namespace SOLRATIA.dakota.Stammdaten
{
    public class Lizenz : KonfigurationBase.KonfigurationBase
    {
        #region Public

        public Lizenz(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper)
            : base(getSystemVerzeichnis, helper)
        {
        }

        public string FreiFeld { get; private set; } = string.Empty;


        public bool GetLizenz(out string err)
        {
            return GetLizenz(string.Empty, out err);
        }

        /// <summary>
        /// FreiFeld is cleared first, so it stays empty when reading fails. If SetConfigurationFile
        /// fails, err is cleared and true is returned. A ConfigReadException fills err but still
        /// returns true. Other exceptions propagate.
        /// </summary>
        public bool GetLizenz(string datei, out string err)
        {
            FreiFeld = string.Empty;

            if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out var filePath, out err))
            {
                err = string.Empty;
                return true;
            }

            try
            {
                FreiFeld = ReadValueOrThrow<string>(filePath, "LIZENZ", "FREIFELD");
            }
            catch (ConfigReadException e)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{filePath}\"! {e.ToString()}";
            }

            return true;
        }

        #endregion Public

        protected override string GetDefaultConfigFileName()
        {
            return Path.Combine(SystemVerzeichnis, "Lizenz.ini");
        }
    }
}
