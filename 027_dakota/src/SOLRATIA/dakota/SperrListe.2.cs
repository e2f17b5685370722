/*
 * Fills GesperrteLizenznummern with the lines of an encrypted file. GetSperrliste resolves the
 * file from its argument or a variant-dependent default, decrypts it with AesCrypt into a
 * temporary file, reads that file as text, deletes it, and adds each non-empty line, trimmed, to
 * the list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SOLRATIA.dakota
{
    public class SperrListe
    {
        private readonly Konfiguration _konfiguration;

        /// <summary>
        /// Appended to by each successful call and never cleared here.
        /// </summary>
        public List<string> GesperrteLizenznummern { get; }

        public SperrListe(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;

            GesperrteLizenznummern = new List<string>();
        }

        private string Konfigurationsdatei
        {
            get
            {
                // eXTraAPersonal uses SPRLSTAG.???, every other variant SPRLSTLE.???, in the
                // client directory if set, else in the system directory.
                return _konfiguration.DakotaVariante != Variante.DakotaVarianteEnum.eXTraAPersonal
                    ? Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, "SPRLSTLE.???")
                    : Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, "SPRLSTAG.???");
            }
        }

        public bool GetSperrliste(out string err)
        {
            return GetSperrliste(string.Empty, out err);
        }

        public bool GetSperrliste(string datei, out string err)
        {
            string konfigurationsdatei;
            if (string.IsNullOrEmpty(datei))
            {
                konfigurationsdatei = Konfigurationsdatei;
                if (!_konfiguration.KonfigurationsdateiExistiert(ref konfigurationsdatei, Konfiguration.ZugriffEnum.Lesen))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", konfigurationsdatei);
                    return false;
                }
            }
            else
            {
                if (!File.Exists(datei))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", datei);
                    return false;
                }

                konfigurationsdatei = datei;
            }

            string tempFile;
            try
            {
                // GetTempFileName creates the empty target file for the decrypted text; a failure
                // here is reported through err instead of being thrown.
                tempFile = Path.GetTempFileName();
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Es kann keine temporäre Datei erstellt werden! {0}", ex.Message);
                return false;
            }

            // The decrypted text lands on disk only in this temporary file, and each of the three
            // returns after this point deletes it first.
            if (!new AesCrypt().EntschluessleDatei(konfigurationsdatei, tempFile, out err))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Sperrliste kann nicht gelesen werden! {0}", err);
                Helper.LoescheDatei(tempFile);
                return false;
            }

            string inhalt;
            // Declared outside the using so the finally block closes the stream even when creating
            // the StreamReader throws.
            FileStream stm = null;
            try
            {
                stm = new FileStream(tempFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                // The decrypted bytes are decoded with StringHelper.StandardEncoding, so the file
                // content must match that encoding for non-ASCII characters to come out right.
                using (var reader = new StreamReader(stm, StringHelper.StandardEncoding))
                    inhalt = reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", tempFile, ex.Message);
                Helper.LoescheDatei(tempFile);
                return false;
            }
            finally
            {
                stm?.Dispose();
            }
            Helper.LoescheDatei(tempFile);

            // Splitting on both CR and LF with empty entries removed treats CRLF and LF files
            // alike, e.g. "A1\r\n\r\nB2 \n" yields A1 and B2.
            foreach (var zeile in inhalt.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                GesperrteLizenznummern.Add(zeile.Trim());

            return true;
        }
    }
}
