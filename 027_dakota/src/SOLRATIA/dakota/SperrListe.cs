/*
 * Loads the list of blocked license numbers from an encrypted file. GetSperrliste resolves the
 * file, using a variant-dependent default, and decrypts it with AesCrypt into a temporary file. It
 * reads that file with the standard encoding and deletes it afterwards. It then adds one trimmed
 * number per non-empty line to GesperrteLizenznummern. Each failure returns false with a message
 * in err.
 */
using Solratia.dakota.Crypt;
using System;
using System.Collections.Generic;
using System.IO;

namespace Solratia.dakota
{
    /// <summary>
    /// Scsperrliste
    /// </summary>
    public class SperrListe : KonfigurationBase
    {
        private readonly Konfiguration konfiguration;
        /// <summary>
        /// Resolved path of the last successful call; while it is blank, the variant default is
        /// used.
        /// </summary>
        private string konfigurationsdatei;

        /// <summary>
        /// Numbers are appended, and entries from earlier calls remain.
        /// </summary>
        public List<string> GesperrteLizenznummern { get; }

        public SperrListe(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;
            GesperrteLizenznummern = new List<string>();
        }

        /// <summary>
        /// Pfad zur Konfigurationsdatei
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                // Once a path has been resolved, it is offered as the default on later calls.
                if(!String.IsNullOrWhiteSpace(konfigurationsdatei))
                {
                    return konfigurationsdatei;
                }
                return GetConfigFileName();
            }
            set { konfigurationsdatei = value; }
        }

        /// <summary>
        /// The AS variant uses the AG-named file and any other variant the LE-named one, both in
        /// SystemVerzeichnis.
        /// </summary>
        private string GetConfigFileName()
        {
            if(konfiguration.DakotaVariante == Variante.DakotaVariante.AS)
            {
                return Path.Combine(konfiguration.SystemVerzeichnis, "SPRLSTAG.???");
            }
            return Path.Combine(konfiguration.SystemVerzeichnis, "SPRLSTLE.???");
        }

        public bool GetSperrliste(out string err)
        {
            return GetSperrliste(String.Empty, out err);
        }

        /// <summary>
        /// Scsperrliste erfragen
        /// </summary>
        public bool GetSperrliste(string datei, out string err)
        {
            // Standard-Konfigurationsdatei setzen
            string configFile;
            if(!base.SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out configFile, out err))
            {
                return false;
            }

            Konfigurationsdatei = configFile;

            // Erst in eine temporäre Datei kopieren
            string tempFile;
            try
            {
                // GetTempFileName creates an empty file with a unique name and throws if it
                // cannot, for example when the temp folder is not writable.
                tempFile = Path.GetTempFileName();
            }
            catch(Exception excep)
            {
                err = String.Format(DakotaConstant.FormatProvider, "Es kann keine temporäre Datei erstellt werden! {0}", excep.Message);
                return false;
            }

            // Auf die temporäre Datei entschlüsseln
            var crypt = new AesCrypt();
            // On a decryption failure, the temporary file is removed before returning, as on every
            // later exit path.
            if(!crypt.EntschluessleDatei(configFile, tempFile, out err))
            {
                err = String.Format(DakotaConstant.FormatProvider, "Die Sperrliste kann nicht gelesen werden! {0}", err);
                Helper.LoescheDatei(tempFile);
                return false;
            }

            // Dateiinhalt lesen
            string dateiInhalt;
            // Declared outside the using, so the stream is still disposed in finally if creating
            // the StreamReader throws; disposing it again after the reader has closed it has no
            // effect.
            FileStream fs = null;
            try
            {
                fs = new FileStream(tempFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                using(var sr = new StreamReader(fs, DakotaConstant.StandardEncoding))
                {
                    dateiInhalt = sr.ReadToEnd();
                }
            }
            catch(Exception ex)
            {
                err = String.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", tempFile, ex.Message);
                Helper.LoescheDatei(tempFile);
                return false;
            }
            finally
            {
                fs?.Dispose();
            }

            // Deleted right after reading, so the decrypted content does not stay on disk.
            Helper.LoescheDatei(tempFile);

            // Inhalt der Datei holen und alle übertragenen Nummern der Liste hinzufügen
            var nummers = dateiInhalt.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Splitting on CR and LF drops empty lines before trimming. For example, "A1\r\n\r\n
            // B2 \n" yields A1 and B2, while a line of only spaces survives the split and is added
            // as an empty string.
            foreach(string no in nummers)
            {
                this.GesperrteLizenznummern.Add(no.Trim());
            }

            return true;
        }
    }
}
