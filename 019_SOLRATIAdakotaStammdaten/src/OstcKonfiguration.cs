using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.KonfigurationBase;
using System;
using System.Collections.Generic;
using System.IO;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.Stammdaten
{
    /// <summary>
    /// Reads the trust-center request settings of the current variant and the error texts from
    /// OSTCErr.ini in the same folder.
    /// </summary>
    public class OstcKonfiguration : KonfigurationBase.KonfigurationBase
    {
        #region Public

        /// <summary>
        /// Gibt von den Regitrierungsdaten des Benutzers die Benutzer-ID zurück.
        /// Die Registrierungsdaten wurden im Bestellvorgang ermittelt.
        /// </summary>
        public string RegistrationId { get; private set; } = string.Empty;
        /// <summary>
        /// Enthält die Trustcenter-Identifikation. Die TC-Identifikation identifiziert eindeutig das
        /// Trustcenter, von welchem die erforderlichen Zertifikate angefordert werden sollen.
        /// </summary>
        public string TrustCenterId { get; private set; } = string.Empty;

        public string TrustCenterName { get; private set; } = string.Empty;

        /// <summary>
        /// URL für AnnahmestellenAbholen.
        /// </summary>
        public string UrlAnnahmestellenAbholen { get; private set; } = string.Empty;

        /// <summary>
        /// URL für AntragBestaetigen.
        /// </summary>
        public string UrlAntragBestaetigen { get; private set; } = string.Empty;

        /// <summary>
        /// URL für AntragSenden.
        /// </summary>
        public string UrlAntragSenden { get; private set; } = string.Empty;

        /// <summary>
        /// URL für ZertifikatAbholen.
        /// </summary>
        public string UrlZertifikatAbholen { get; private set; } = string.Empty;

        /// <summary>
        /// Der Benutzername für den OSTC-Zugang.
        /// </summary>
        public VerschlWort Benutzername { get; }

        /// <summary>
        /// Das Passwort für den OSTC-Zugang.
        /// </summary>
        public VerschlWort Kennwort { get; }

        /// <summary>
        /// Port für AnnahmestellenAbholen.
        /// </summary>
        public int PortAnnahmestellenAbholen { get; private set; }

        /// <summary>
        /// Port für AntragBestaetigen.
        /// </summary>
        public int PortAntragBestaetigen { get; private set; }

        /// <summary>
        /// Port für AntragSenden.
        /// </summary>
        public int PortAntragSenden { get; private set; }

        /// <summary>
        /// Port für ZertifikatAbholen.
        /// </summary>
        public int PortZertifikatAbholen { get; private set; }

        /// <summary>
        /// Secure Sockets Layer SSL V.3 und/oder SSL V.2 oder TLS V.1 (BOOLEAN).
        /// </summary>
        public bool SslAnnahmestellenAbholen { get; private set; }

        /// <summary>
        /// Secure Sockets Layer SSL V.3 und/oder SSL V.2 oder TLS V.1 (BOOLEAN).
        /// </summary>
        public bool SslAntragBestaetigen { get; private set; }

        /// <summary>
        /// Secure Sockets Layer SSL V.3 und/oder SSL V.2 oder TLS V.1 (BOOLEAN).
        /// </summary>
        public bool SslAntragSenden { get; private set; }

        /// <summary>
        /// Secure Sockets Layer SSL V.3 und/oder SSL V.2 oder TLS V.1 (BOOLEAN).
        /// </summary>
        public bool SslZertifikatAbholen { get; private set; }

        /// <summary>
        /// Timeoutwert in Sekunden.
        /// </summary>
        public int Timeout { get; private set; }


        /// <summary>
        /// Die Fehlermeldungen aus der OSTCErr.ini, die nach dem Lesen der OSTC-Konfiguration eingelesen werden.
        /// </summary>
        private List<OstcFehlerMeldung> OstcFehlerMeldungen { get; }

        /// <summary>
        /// Ermittelt anhand der Fehlernummer die Beschreibung.
        /// </summary>
        /// <param name="fehlerNummer">Die Fehlernummer</param>
        /// <param name="dakotaVariante">Die DakotaVariante (Art des Arbeitsplatzes)</param>
        /// <returns>Die Beschreibung zur Fehlernummer oder eine Standardbeschreibung</returns>
        public string ErmittleFehlerBescheibung(string fehlerNummer, DakotaVariante dakotaVariante)
        {
            // The first entry whose number matches, ignoring case, is used.
            foreach (var x in OstcFehlerMeldungen)
            {
                if (string.Equals(x.Nummer, fehlerNummer, StringComparison.OrdinalIgnoreCase))
                {
                    // Placeholders: "$BNIK" becomes the article-and-ID label of the variant, "$ID"
                    // becomes "Ihre" for Ag or "Ihr" otherwise, followed directly by the ID label.
                    var text = x.Text.Replace("$BNIK", 
                        GetSystemVerzeichnis.Variante.ArtikelGrossUndIdBezeichnung);
                    
                    text = text.Replace("$ID", 
                        (dakotaVariante == DakotaVariante.AG ? "Ihre" : "Ihr") + GetSystemVerzeichnis.Variante.IdBezeichnung);
                    return text;
                }
            }
            
            return $"Die Beschreibung zu Fehlernummer \"{fehlerNummer}\" ist unbekannt!";
        }

        /// <summary>
        /// Any missing key, unparsable TIMEOUT or port ends in the catch below; error texts are
        /// read only after all settings succeeded.
        /// </summary>
        public bool GetOstc(string datei, out string err)
        {
            if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out var filePath, out err))
                return false;

            Konfigurationsdatei = filePath;

            try
            {
                TrustCenterId = ReadValueOrThrow<string>(filePath, "PARAM_OSTC", "TCBNIK");

                TrustCenterName = ReadValueOrThrow<string>(filePath, "PARAM_OSTC", "NAME");

                Timeout = int.Parse(ReadValueOrThrow<string>(filePath, "PARAM_OSTC", "TIMEOUT"));

                Benutzername.Verschluesselt = ReadValueOrThrow<string>(filePath, "PARAM_OSTC", "UID");

                Kennwort.Verschluesselt = ReadValueOrThrow<string>(filePath, "PARAM_OSTC", "PWD");

                RegistrationId = ReadValueOrThrow<string>(filePath, "PARAM_OSTC", "REGISTRATIONID");

                UrlAntragSenden = ReadValueOrThrow<string>(filePath, "PARAM_OSTC", "URL_ANTRAG_SENDEN");
                PortAntragSenden = ReadValueOrThrow<int>(filePath, "PARAM_OSTC", "PORT_ANTRAG_SENDEN");
                // An empty or non-boolean SSL value falls back to true exactly when the port is
                // 443.
                SslAntragSenden = ReadBoolOrDefault(filePath, "PARAM_OSTC", "SSL_ANTRAG_SENDEN", PortAntragSenden);

                UrlAntragBestaetigen = ReadValueOrThrow<string>(filePath, "PARAM_OSTC", "URL_ANTRAG_BESTAETIGEN");
                PortAntragBestaetigen = ReadValueOrThrow<int>(filePath, "PARAM_OSTC", "PORT_ANTRAG_BESTAETIGEN");
                SslAntragBestaetigen = ReadBoolOrDefault(filePath, "PARAM_OSTC", "SSL_ANTRAG_BESTAETIGEN", PortAntragBestaetigen);

                UrlZertifikatAbholen = ReadValueOrThrow<string>(filePath, "PARAM_OSTC", "URL_ZERTIFIKAT_ABHOLEN");
                PortZertifikatAbholen = ReadValueOrThrow<int>(filePath, "PARAM_OSTC", "PORT_ZERTIFIKAT_ABHOLEN");
                SslZertifikatAbholen = ReadBoolOrDefault(filePath, "PARAM_OSTC", "SSL_ZERTIFIKAT_ABHOLEN", PortZertifikatAbholen);

                UrlAnnahmestellenAbholen = ReadValueOrThrow<string>(filePath, "PARAM_OSTC", "URL_ANNAHMESTELLEN_ABHOLEN");
                PortAnnahmestellenAbholen = ReadValueOrThrow<int>(filePath, "PARAM_OSTC", "PORT_ANNAHMESTELLEN_ABHOLEN");
                SslAnnahmestellenAbholen = ReadBoolOrDefault(filePath, "PARAM_OSTC", "SSL_ANNAHMESTELLEN_ABHOLEN", PortAnnahmestellenAbholen);

                var pathOstc = Path.GetDirectoryName(filePath);
                if (string.IsNullOrWhiteSpace(pathOstc))
                {
                    err = $"Der Pfad der Konfigurationsdatei \"{filePath}\" konnte nicht ermittelt werden!";
                    return FailWithConfigError(filePath, ref err, AccessType.Read);
                }

                // Texts are appended to the existing list, so calling GetOstc again adds duplicate
                // entries.
                return LeseOstcFehlerMeldungen(pathOstc, out err);
            }
            catch (Exception e)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{filePath}\"! {e.ToString()}";
                return FailWithConfigError(filePath, ref err, AccessType.Read);
            }
        }

        #endregion Public

        #region Internal Protected Private

        public OstcKonfiguration(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper)
            : base(getSystemVerzeichnis, helper)
        {
            Benutzername = new VerschlWort();
            Kennwort = new VerschlWort();
            OstcFehlerMeldungen = new List<OstcFehlerMeldung>();
        }

        protected override string GetDefaultConfigFileName()
        {
            var variante = GetSystemVerzeichnis.Variante.VarianteTyp;
            string ini = variante == DakotaVariante.AG ? "OSTCAG.ini" : "OSTCLE.ini";

            return Path.Combine(SystemVerzeichnis, ini);
        }

        /// <summary>
        /// Die Methode schreibt die enthaltenen Fehlermeldungen in die Klassenliste rein.
        /// </summary>
        /// <param name="path">Der Pfad wo die OstcErr.ini liegt.</param>
        /// <param name="err">In "err" wird eine evt. Fehlermeldung zurück gegeben.</param>
        /// <returns>TRUE wenn die Fehlermeldungen erfolgreich eingelesen worden sind, ansonsten FALSE</returns>
        private bool LeseOstcFehlerMeldungen(string path, out string err)
        {
            err = string.Empty;
            var pathErr = Path.Combine(path, "OSTCErr.ini");

            try
            {
                if (!KonfigurationsdateiExistiert(ref pathErr, AccessType.Read))
                {
                    err = $"Die Konfigurationsdatei \"{pathErr}\" existiert nicht oder der Zugriff ist nicht möglich!";
                    return false;
                }

                var fehler = GetAllChildrenFromParent(pathErr, "ERR", out err);
                if (!string.IsNullOrWhiteSpace(err))
                    return FailWithConfigError(pathErr, ref err, AccessType.Read);

                foreach (var s in fehler)
                {
                    var text = LeseWert(pathErr, "ERR", s, out err);
                    if (!string.IsNullOrWhiteSpace(err))
                        return FailWithConfigError(pathErr, ref err, AccessType.Read);

                    // The key name under ERR is the error number.
                    OstcFehlerMeldungen.Add(new OstcFehlerMeldung { Nummer = s, Text = text });
                }

                return true;
            }
            catch (Exception e)
            {
                err = $"Fehler beim Einlesen der OSTC-Fehlermeldungen aus \"{pathErr}\": {e.Message}";
                return false;
            }
        }

        /// <summary>
        /// Example: empty value with port 443 gives true, "yes" with port 80 gives false, "False"
        /// gives false regardless of port.
        /// </summary>
        private bool ReadBoolOrDefault(string file, string section, string key, int port)
        {
            var value = ReadValueOrThrow<string>(file, section, key);
            
            if (string.IsNullOrWhiteSpace(value))
                return port == 443;
                
            if (bool.TryParse(value, out bool result))
                return result;
                
            return port == 443;
        }

        #endregion Internal Protected Private
    }
}
