/*
 * Reads the names of email clients marked as not supported from a configuration file.
 * GetConfiguration resolves the file path, enumerates every key under the NOTSUPPORTED section and
 * appends each key's value to NichtUnterstuetzteEmailClients. A failed read stops the run with the
 * message wrapped by GetErr.
 */
using SOLRATIA.dakota.Extensions;
using System;
using System.Collections.Generic;
using System.IO;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Konfigurationsklasse für Email (AutoErkennung)
    /// </summary>
    public class Email : KonfigurationBase
    {
        #region private fields

        /// <summary>
        /// Resolved path stored by GetConfiguration; while it is blank, the property falls back to
        /// a fixed file name in the system directory.
        /// </summary>
        private string konfigurationsdatei;
        #endregion private fields

        #region public fields

        /// <summary>
        /// nicht unterstützte Email Clients
        /// </summary>
        public List<string> NichtUnterstuetzteEmailClients { get; }

        #endregion

        #region instance member - properties

        private Konfiguration Konfiguration { get; }

        #endregion instance member - properties

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="konfiguration"></param>
        public Email(Konfiguration konfiguration)
        {
            Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
            // Created empty, so callers can enumerate it before loading or when nothing is loaded.
            NichtUnterstuetzteEmailClients = new List<string>();
        }
        #endregion constructors

        /// <summary>
        /// Konfigurationsdatei
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(konfigurationsdatei))
                    return konfigurationsdatei;
                return Path.Combine(Konfiguration.SystemVerzeichnis, "Email.???");
            }
            set
            {
                konfigurationsdatei = value;
            }
        }


        /// <summary>
        /// Konfigurationsdatei einlesen
        /// read konfiguration in file
        /// </summary>
        /// <param name="datei">falls vorhanden wird der Wert genutzt, sonst die interne Klassenvariable</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns></returns>
        public bool GetConfiguration(string datei, out string err)
        {
            // The stored path serves as the fallback when datei gives none; a failure here returns
            // err without the GetErr wrapping.
            if (!SetConfigurationFile(Konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen,
                    out string konfigurationsdatei, out err)) return false;
            Konfigurationsdatei = konfigurationsdatei;

            // Nicht unterstütze Email-Programme holen 
            var notSupported = Konfiguration.GetAllChildrenFromParent(Konfigurationsdatei, "NOTSUPPORTED", out err);
            if (!err.IsEmpty())
            {
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            // Only the values are stored, and the key names serve solely to look them up; an empty
            // section leaves the list unchanged and still returns true.
            foreach (var item1 in notSupported)
            {
                // Wert holen 
                string tmp = Konfiguration.LeseWert(Konfigurationsdatei, "NOTSUPPORTED", item1, out err);
                if (!err.IsEmpty())
                {
                    err = Konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                // ... und in die Liste speichern 
                NichtUnterstuetzteEmailClients.Add(tmp);
            }

            return true;
        }

    }
}
