/*
 * Builds a list of provider entries from a configuration file in which every section describes one
 * provider. GetProvider resolves the file via SetConfigurationFile and takes the section names
 * from GetAllParents. For each section it reads the name, server, domain, authentication flag,
 * user, password and port into a ProviderEintrag. The first failing read ends the call with false
 * and leaves the reader's error in err.
 */
using Solratia.dakota.Datentypen;
using System;
using System.Collections.Generic;
using System.IO;
using UebertragungCore;

namespace Solratia.dakota
{
    /// <summary>
    /// Provider
    /// </summary>
    public class Provider : KonfigurationBase
    {
        private readonly Konfiguration konfiguration;

        /// <summary>
        /// Filled by GetProvider with one entry per section in file order; entries are appended to
        /// whatever the list already holds.
        /// </summary>
        public List<ProviderEintrag> ProviderListe { get; }

        public Provider(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;
            ProviderListe = new List<ProviderEintrag>();
        }

        /// <summary>
        /// This is the fixed default path in the system directory; the resolved path is not stored
        /// back anywhere.
        /// </summary>
        private string Konfigurationsdatei
        {
            get { return Path.Combine(konfiguration.SystemVerzeichnis, "Provider.???"); }
        }

        /// <summary>
        /// Übernimmt die Parameter aus der Konfigurationsdatei für den Provider
        /// </summary>
        /// <param name="err">Fehlermeldung im Fehlerfall</param>
        public bool GetProvider(string datei, out string err)
        {
            // Standard-Konfigurationsdatei setzen
            string configFile;
            if(!SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out configFile, out err))
            {
                return false;
            }

            // Alle Provider einlesen
            var provider = konfiguration.GetAllParents(configFile, out err);
            // Errors here and in the loop are returned as the reader gave them, without the file
            // name that GetErr adds in other readers.
            if(!String.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // Prüfen ob die Konfig-Datei ungültig ist
            if(provider == null || provider.Length == 0)
            {
                // A file without any section counts as invalid.
                err = String.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" ist ungültig!", configFile);
                return false;
            }

            // Alle Provider einlesen
            foreach(string prov in provider)
            {
                var providerEintrag = new ProviderEintrag
                {
                    Bezeichnung = konfiguration.LeseWert(configFile, prov, "Bezeichnung", out err)
                };
                // Each field read checks err at once; entries already added for earlier sections
                // stay in the list when a later section fails.
                if(!String.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                providerEintrag.Server = konfiguration.LeseWert(configFile, prov, "IP", out err);
                if(!String.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                providerEintrag.Domaene = konfiguration.LeseWert(configFile, prov, "E-Mail-Erweiterung", out err);
                if(!String.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                providerEintrag.Authentifizierung = konfiguration.LeseWertBool(configFile, prov, "Serverauthentifizierung", out err);
                if(!String.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                // The user name goes into a new Benutzer, and the password is then set as plain
                // text on its Kennwort.
                providerEintrag.AnmeldeInformation = new Benutzer
                {
                    Benutzername = konfiguration.LeseWert(configFile, prov, "Benutzer", out err)
                };
                if(!String.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                providerEintrag.AnmeldeInformation.Kennwort.Unverschluesselt = konfiguration.LeseWert(configFile, prov, "Passwort", out err);
                if(!String.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                // The port is read last, so an entry joins the list only after all seven reads
                // have succeeded.
                providerEintrag.Port = konfiguration.LeseWertInt(configFile, prov, "Portadresse", out err);
                if(!String.IsNullOrWhiteSpace(err))
                {
                    return false;
                }
                ProviderListe.Add(providerEintrag);
            }
            return true;
        }
    }
}
