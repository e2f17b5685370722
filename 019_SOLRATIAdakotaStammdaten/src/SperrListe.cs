/*
 * Loads the blocked license numbers. The configured file, SPRLSTAG.ini or SPRLSTLE.ini by variant,
 * is decrypted with AesCrypt into a temporary file. Its trimmed lines are appended to
 * GesperrteLizenznummern. The temporary file is deleted on every path after it is created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.Stammdaten
{
    public class SperrListe : KonfigurationBase.KonfigurationBase
    {
        #region Public

        public SperrListe(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper)
            : base(getSystemVerzeichnis, helper)
        {
            GesperrteLizenznummern = new List<string>();
        }

        public List<string> GesperrteLizenznummern { get; }

        public bool GetSperrliste(out string err)
        {
            return GetSperrliste(string.Empty, out err);
        }

        public bool GetSperrliste(string datei, out string err)
        {
            err = string.Empty;

            if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out var filePath, out err))
                return false;

            Konfigurationsdatei = filePath;

            var entschluesseltePath = string.Empty;
            try
            {
                // GetTempFileName creates an empty file, so it must be deleted on every later
                // exit.
                entschluesseltePath = Path.GetTempFileName();
            }
            catch (Exception e)
            {
                err = $"Es kann keine temporäre Datei erstellt werden! {e.Message}";
                return false;
            }

            // The finally block below does not cover this branch, so the file is deleted here.
            if (!new AesCrypt.AesCrypt().EntschluessleDatei(filePath, entschluesseltePath, out err))
            {
                err = $"Die Sperrliste kann nicht gelesen werden! {err}";
                Helper.FileDelete(entschluesseltePath);
                return false;
            }
            try
            {
                var s = File.ReadAllText(entschluesseltePath, DakotaConstant.StandardEncoding);
                // The list is appended to, not replaced, so repeated calls accumulate duplicate
                // numbers.
                GesperrteLizenznummern.AddRange(s.Split(DakotaConstant.CrNlSeparator, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()));
                return true;
            }
            catch (Exception e)
            {
                err = $"Die Datei \"{entschluesseltePath}\" kann nicht gelesen werden! {e.Message}";
                return false;
            }
            finally
            {
                // Runs after both success and read failure, so decrypted content never outlives
                // this call.
                Helper.FileDelete(entschluesseltePath);
            }
        }

        #endregion Public

        #region Internal Protected Private

        protected override string GetDefaultConfigFileName()
        {
            var variante = GetSystemVerzeichnis.Variante.VarianteTyp;
            return Path.Combine(SystemVerzeichnis, variante == DakotaVariante.AG ? "SPRLSTAG.ini" : "SPRLSTLE.ini");
        }

        #endregion Internal Protected Private
    }
}
