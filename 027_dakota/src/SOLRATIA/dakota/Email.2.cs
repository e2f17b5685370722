/*
 * Collects the values listed under the NOTSUPPORTED section of a configuration file into
 * NichtUnterstuetzteEmailClients. The file is either a path given by the caller or a default built
 * from the client or system directory of the shared Konfiguration; every read error is wrapped
 * with the file name by GetErr and ends the call with false.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SOLRATIA.dakota
{
    public class Email
    {
        /// <summary>
        /// Never cleared, so repeated calls append the same values again; only the values are kept,
        /// not their keys.
        /// </summary>
        public readonly List<string> NichtUnterstuetzteEmailClients;
        private readonly Konfiguration _konfiguration;
        #region Eigenschaften
        
        private string Konfigurationsdatei
        {
            get
            {
                // ClientSystemVerzeichnis takes precedence when it is non-empty; otherwise
                // SystemVerzeichnis is used.
                return Path.Combine(!String.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis)
                                        ? _konfiguration.ClientSystemVerzeichnis
                                        : _konfiguration.SystemVerzeichnis, "Email.???");
            }
        }

        #endregion //Eigenschaften

        public Email(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;
            NichtUnterstuetzteEmailClients = new List<string>();
        }

        public bool GetNichtUnterstuetzteEmailClients(string datei, out string err)
        {
            string konfigDatei;
            if (String.IsNullOrEmpty(datei))
            {
                konfigDatei = Konfigurationsdatei;

                // Only the default path goes through this check, which may rewrite konfigDatei by
                // ref.
                if (!_konfiguration.KonfigurationsdateiExistiert(ref konfigDatei, Konfiguration.ZugriffEnum.Lesen))
                {
                    err = String.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", new object[] { konfigDatei });
                    return false;
                }
            }
            else
            {
                // An explicit path is checked with File.Exists and then used unchanged.
                if (!File.Exists(datei))
                {
                    err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", new object[] { datei });
                    return false;
                }
                konfigDatei = datei;
            }
            IEnumerable<string> l = _konfiguration.GetAllChildrenFromParent(konfigDatei, "NOTSUPPORTED", out err);
            if (!String.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(konfigDatei, err);
                return false;
            }
            foreach (string value in l)
            {
                string client = _konfiguration.LeseWert(konfigDatei, "NOTSUPPORTED", value, out err);
                if (!String.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(konfigDatei, err);
                    return false;
                }
                NichtUnterstuetzteEmailClients.Add(client);
            }
            return true;
        }
    }
}
