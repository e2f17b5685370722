/*
 * Reads mail provider settings from Provider.ini or a given file. Each parent entry becomes one
 * section, read into a ProviderEintrag with server, domain, port, user and password. GetLogonType
 * then sets the entry's logon type. ReadValueOrThrow failures are caught by GetProvider and
 * returned as err with false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonfigurationBase;

namespace SOLRATIA.dakota.Stammdaten
{
    public class Provider : KonfigurationBase.KonfigurationBase
    {
        #region Public

        public Provider(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper)
            : base(getSystemVerzeichnis, helper)
        {
            ProviderListe = new List<ProviderEintrag>();
        }

        public List<ProviderEintrag> ProviderListe { get; }

        #endregion Public

        #region Internal Protected Private

        protected override string GetDefaultConfigFileName()
        {
            return Path.Combine(SystemVerzeichnis, "Provider.ini");
        }

        /// <summary>
        /// Konfigurationsdatei is not updated here. A file without parents counts as invalid.
        /// </summary>
        public bool GetProvider(string datei, out string err)
        {
            err = string.Empty;

            if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out var filePath, out err))
                return false;

            try
            {
                var provider = GetAllParents(filePath, out err);

                if (!string.IsNullOrWhiteSpace(err))
                    return false;

                if (provider == null || provider.Count == 0)
                {
                    err = $"Die Konfigurationsdatei \"{filePath}\" ist ungültig!";
                    return false;
                }

                foreach (var p in provider)
                {
                    var eintrag = new ProviderEintrag
                    {
                        Bezeichnung = ReadValueOrThrow<string>(filePath, p, "Bezeichnung"),
                        Server = ReadValueOrThrow<string>(filePath, p, "IP"),
                        Domaene = ReadValueOrThrow<string>(filePath, p, "E-Mail-Erweiterung"),
                        AnmeldeInformation =
                            new LogonData { User = ReadValueOrThrow<string>(filePath, p, "Benutzer") },
                        Port = ReadValueOrThrow<int>(filePath, p, "Portadresse")
                    };
                    
                    // The password is set after construction because LogonData is created with
                    // only the user. The following LoescheWert call writes to the file while
                    // reading and ignores its error.
                    eintrag.AnmeldeInformation.Password.Unverschluesselt = ReadValueOrThrow<string>(filePath, p, "Passwort");
                    
                    // Die Serverauthentifizierung wird gelöscht, da stattdessen SMTPLOGONTYPE verwendet wird.
                    LoescheWert(filePath, p, "Serverauthentifizierung", out _);

                    // Ermittlung des SMTPLOGONTYPE
                    eintrag.LogonType = GetLogonType(filePath, p, out err);

                    // An invalid logon type aborts the whole read. Entries added so far stay in
                    // ProviderListe.
                    if (!string.IsNullOrWhiteSpace(err))
                        return false;

                    // ProviderListe is never cleared, so a second GetProvider call appends the
                    // same providers again.
                    ProviderListe.Add(eintrag);
                }

                return true;
            }
            catch (Exception e)
            {
                err = $"Fehler beim Einlesen der Provider aus \"{filePath}\": {e.Message}";
                return false;
            }
        }

       /// <summary>
       /// Without SMTPLOGONTYPE the type is None when no user is set, otherwise UserNamePassword.
       /// </summary>
       private LogonType GetLogonType(string file, string parent, out string err)
        {
            err = string.Empty;
            try
            {
                // A missing value is treated like an empty one and falls back to the derivation
                // below.
                var typeString = ReadValueOrThrow<string>(file, parent, "SMTPLOGONTYPE");

                // Wenn der Type nicht gesetzt ist, dann bestimmen wir es hier.
                if (string.IsNullOrWhiteSpace(typeString))
                {
                    typeString = string.IsNullOrWhiteSpace(ReadValueOrThrow<string>(file, parent, "Benutzer"))
                        ? LogonType.None.ToString()
                        : LogonType.UserNamePassword.ToString();
                }

                // Enum.TryParse also accepts numeric text, such as "99", and returns that number
                // as the enum value. IsDefined rejects numbers that are not enum members. Names
                // are compared case-sensitively.
                if (!Enum.TryParse<LogonType>(typeString, out var result) || !Enum.IsDefined(typeof(LogonType), result))
                {
                    err = $"Ungültiger Wert für SMTPLOGONTYPE: \"{typeString}\"";
                    return LogonType.None;
                }

                return result;
            }
            catch (Exception e)
            {
                err = $"Fehler beim Lesen von SMTPLOGONTYPE in \"{file}\": {e.Message}";
                return LogonType.None;
            }
        }

        #endregion Internal Protected Private
    }

    /// <summary>
    /// One provider read by Provider.GetProvider. Port is 0 and LogonType is the enum's zero value
    /// until set.
    /// </summary>
    public class ProviderEintrag
    {
        #region Public

        public string Bezeichnung { get; set; } = string.Empty;

        public string Server { get; set; } = string.Empty;

        public string Domaene { get; set; } = string.Empty;

        public LogonData AnmeldeInformation { get; set; } = new LogonData();

        public int Port { get; set; }

        public LogonType LogonType { get; set; }

        #endregion Public
    }
}
