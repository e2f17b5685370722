/*
 * Builds ProviderListe from a configuration file in which each section describes one provider
 * entry. GetProvider resolves the file from its argument or the default Provider.??? path, asks
 * Konfiguration for all section names, then reads seven keys per section into a ProviderEintrag.
 * The first read error stops the loop and returns false, and entries already added stay in the
 * list.
 */
using System.Collections.Generic;
using System.IO;

namespace SOLRATIA.dakota
{
    public class Provider
    {
        /// <summary>
        /// GetProvider only appends to this list, so a second call adds its entries after those of
        /// the first.
        /// </summary>
        public readonly List<ProviderEintrag> ProviderListe;

        private readonly Konfiguration _konfiguration;

        public Provider(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;
            ProviderListe = new List<ProviderEintrag>();
        }

        private string Konfigurationsdatei
        {
            get { return Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, "Provider.???"); }
        }

        public bool GetProvider(string datei, out string err)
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

            // Section names become the entries, in the order GetAllParents returns them; errors
            // from here and from the key reads are passed on as returned, without GetErr.
            var parents = _konfiguration.GetAllParents(konfigurationsdatei, out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // A file without any section is rejected as invalid instead of producing an empty
            // list.
            if (parents == null || parents.Length == 0)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" ist ungültig!", konfigurationsdatei);
                return false;
            }

            foreach (var parent in parents)
            {
                // Keys map as Bezeichnung to Bezeichnung, IP to Server, E-Mail-Erweiterung to
                // Domaene, Serverauthentifizierung to Authentifizierung, Benutzer and Passwort to
                // AnmeldeInformation, and Portadresse to Port.
                var provider = new ProviderEintrag { Bezeichnung = _konfiguration.LeseWert(konfigurationsdatei, parent, "Bezeichnung", out err) };
                if (!string.IsNullOrEmpty(err))
                    return false;

                provider.Server = _konfiguration.LeseWert(konfigurationsdatei, parent, "IP", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;

                provider.Domaene = _konfiguration.LeseWert(konfigurationsdatei, parent, "E-Mail-Erweiterung", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;

                provider.Authentifizierung = _konfiguration.LeseWertBool(konfigurationsdatei, parent, "Serverauthentifizierung", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;

                // The credentials object has to exist before user name and password can be set on
                // it.
                provider.AnmeldeInformation = new UebertragungCore.Benutzer();

                provider.AnmeldeInformation.Benutzername = _konfiguration.LeseWert(konfigurationsdatei, parent, "Benutzer", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;

                provider.AnmeldeInformation.Kennwort.Unverschluesselt = _konfiguration.LeseWert(konfigurationsdatei, parent, "Passwort", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;

                provider.Port = _konfiguration.LeseWertInt(konfigurationsdatei, parent, "Portadresse", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;

                // An entry is added only after all seven keys were read without error.
                ProviderListe.Add(provider);
            }

            return true;
        }
    }
}
