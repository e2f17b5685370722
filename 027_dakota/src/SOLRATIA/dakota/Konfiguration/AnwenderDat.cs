/*
 * Loads the line-based anwender.dat settings file into the certificate, directory, option, SMTP,
 * directory-output and Outlook OAuth settings objects reached through this class. ReadFile reads
 * the file, splits it at CRLF and hands each non-blank line with its zero-based position to
 * ProcessLine. ProcessLine looks the position up first in plain setters, then in a table of
 * ignored positions, then in special handlers that validate, branch on the transmission type and
 * can fail the whole load. Special handlers read values set by earlier lines (transmission type at
 * position 16, logon type at 48), so the dependent settings only apply because of the file order.
 * After the loop, empty sender and contact addresses are filled from an address collected while
 * reading.
 */
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using SOLRATIA.dakota.Extensions;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Creates and owns the Zertifikat, Verzeichnis and Optionen instances it fills. SMTP,
    /// directory-output and OAuth settings objects are built only on first use and stored on
    /// Zertifikat or on the SMTP settings, so later code finds them there.
    /// </summary>
    public class AnwenderDat : KonfigurationBase.KonfigurationBase
    {

        //Prozessing Routinen mit dem Index in der anwender.dat
        private readonly Dictionary<int, Action<string>> _fieldProcessors;
        /// <summary>
        /// Positions that are known but not read: each maps to a label and an optional reason,
        /// which are only logged.
        /// </summary>
        private readonly Dictionary<int, (string Field, string? Reason)> _ignoredFields;
        /// <summary>
        /// Positions that need parsing or a check of the transmission type. Each handler gets the
        /// raw value, the zero-based position and the shared sender address, and returns success
        /// plus an error text. A false result ends ReadFile.
        /// </summary>
        private readonly Dictionary<int, Func<string, int, EmailAdresse, (bool, string)>> _specialProcessors;

        /// <summary>
        /// The base class receives the directory resolver and helper; cryptServices and
        /// defaultWerte are only passed on to the Zertifikat built here.
        /// </summary>
        public AnwenderDat(IServiceProvider serviceProvider, IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper, CryptServices.CryptServices cryptServices, DefaultWerte defaultWerte) : base(getSystemVerzeichnis, helper)
        {
            // Checked first because the logger and the lazy SMTP factory are both resolved from
            // it.
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ServiceProvider = serviceProvider;

            // GetRequiredService throws when no ILogger<AnwenderDat> is registered, so
            // construction fails early instead of at the first warning.
            Logger = serviceProvider.GetRequiredService<ILogger<AnwenderDat>>();
            Zertifikat = new Zertifikat(ServiceProvider, GetSystemVerzeichnis, Helper, cryptServices, defaultWerte);
            Verzeichnis = new Verzeichnis(GetSystemVerzeichnis, Helper);
            Optionen = new EinstellungenOptionen();


            // The factories only run if a handler touches Smtp, VerzeichnisAusgabe or
            // OAuthOutlook, so a file that never needs SMTP creates no DakotaSmtp here.
            LazySmtp = new Lazy<DakotaSmtp>(() => new DakotaSmtp(serviceProvider.GetRequiredService<ILogger<DakotaSmtp>>()));
            LazyVerzeichnisAusgabe = new Lazy<VerzeichnisAusgabe.VerzeichnisAusgabe>(() => new VerzeichnisAusgabe.VerzeichnisAusgabe());
            // All four OAuth values start empty and are only filled by positions 49 to 52.
            LazyOAuthOutlook = new Lazy<OAuthOutlookSettings>(() => new OAuthOutlookSettings(string.Empty, string.Empty, string.Empty, string.Empty));

            // The handlers capture this and read Zertifikat, Verzeichnis and Optionen when they
            // run, not when the tables are built.
            _fieldProcessors = InitFieldProcessors();
            _ignoredFields = InitIgnoredFields();
            _specialProcessors = InitSpecialProcessors();
        }

        public EinstellungenOptionen Optionen { get; }

        public Verzeichnis Verzeichnis { get; }

        public Zertifikat Zertifikat { get; }

        private Lazy<OAuthOutlookSettings> LazyOAuthOutlook { get; }
        private Lazy<DakotaSmtp> LazySmtp { get; }
        private Lazy<VerzeichnisAusgabe.VerzeichnisAusgabe> LazyVerzeichnisAusgabe { get; }
        private ILogger<AnwenderDat> Logger { get; }

        /// <summary>
        /// Reading this also goes through Smtp, so it can create the SMTP settings as well. The
        /// OAuth object is only stored when the SMTP settings have none yet.
        /// </summary>
        private OAuthOutlookSettings OAuthOutlook => Smtp.Einstellungen.OAuthOulook ??= LazyOAuthOutlook.Value;
       
        private IServiceProvider ServiceProvider { get; }

        /// <summary>
        /// ??= keeps an SMTP settings object that Zertifikat already has. The Lazy makes repeated
        /// creation return the same DakotaSmtp instance.
        /// </summary>
        private DakotaSmtp Smtp => Zertifikat.SmtpEinstellungen ??= LazySmtp.Value;

        /// <summary>
        /// Same pattern as Smtp: an existing directory-output object on Zertifikat wins, otherwise
        /// one lazily created instance is attached.
        /// </summary>
        private VerzeichnisAusgabe.VerzeichnisAusgabe VerzeichnisAusgabe => Zertifikat.VerzeichnisAusgabeEinstellungen ??= LazyVerzeichnisAusgabe.Value;
        /// <summary>
        /// Only position 36 sets this; without a valid line there it stays false.
        /// </summary>
        public bool DialogModus { get; private set; }

        /// <summary>
        /// Returns false with a German message in err when the file is missing, cannot be read or a
        /// special handler rejects a value. Fields set before the failing line keep their new
        /// values.
        /// </summary>
        public bool ReadFile(string path, out string err)
        {
            err = string.Empty;
            // Collects the value of position 19 when the transmission type is not SMTP, and is
            // used after the loop as the fallback address.
            EmailAdresse absenderEmailAdresse = new();

            if (!File.Exists(path))
            {
                err = $"Die Datei \"{path}\" ist nicht vorhanden oder der Zugriff ist nicht möglich!";
                return false;
            }

            string[] lines;

            try
            {
                // Only CRLF splits lines. A file with bare LF line ends arrives as a single
                // element at position 0, and a trailing CRLF yields a final empty element.
                lines = File.ReadAllText(path, DakotaConstant.StandardEncoding).Split(new[] { "\r\n" }, StringSplitOptions.None);
            }
            catch (Exception ex)
            {
                err = $"Die Datei \"{path}\" kann nicht gelesen werden! {ex.Message}";
                return false;
            }

            // The array index is the field number, so blank lines are skipped without shifting
            // later positions. For example, a blank 8th line (index 7) still leaves the 10th line
            // at index 9.
            for (var i = 0; i < lines.Length; i++)
            {
                var value = lines[i];
                // A blank or whitespace-only line never reaches a setter, so the previous or
                // default value stays in place.
                if (string.IsNullOrWhiteSpace(value))
                {
                    continue;
                }

                // Only special handlers can return false here. The first failure stops reading and
                // err carries that handler's text.
                if (!ProcessLine(i, value, out err, absenderEmailAdresse))
                {
                    return false;
                }
            }

            // The null check keeps the SMTP settings from being created just for this fallback.
            // The copy happens only when no sender address was read.
            if (Zertifikat.SmtpEinstellungen != null && string.IsNullOrWhiteSpace(Zertifikat.SmtpEinstellungen.Einstellungen.SenderEmailAdress.Adresse))
            {
                Zertifikat.SmtpEinstellungen.Einstellungen.SenderEmailAdress.Adresse = absenderEmailAdresse.Adresse;
            }
            // Position 46 sets the contact address only for HTTP. Otherwise it falls back to the
            // collected address, which may itself be empty.
            if (string.IsNullOrWhiteSpace(Zertifikat.KontaktEmailAdresse.Adresse))
            {
                Zertifikat.KontaktEmailAdresse.Adresse = absenderEmailAdresse.Adresse;
            }
            return true;
        }

        /// <summary>
        /// Joins the base class's SystemVerzeichnis with the fixed file name.
        /// </summary>
        protected override string GetDefaultConfigFileName()
        {
            return Path.Combine(SystemVerzeichnis, "anwender.dat");
        }

        /// <summary>
        /// Positions whose raw text is stored unchanged, whatever the transmission type. These
        /// setters cannot fail.
        /// </summary>
        private Dictionary<int, Action<string>> InitFieldProcessors()
        {
            return new Dictionary<int, Action<string>>
            {
                [0] = v => Zertifikat.Antrag.Id = v,
                [1] = v => Zertifikat.Antrag.Institution = v,
                [2] = v => Zertifikat.Antrag.Strasse = v,
                [3] = v => Zertifikat.Antrag.HausNummer = v,
                [4] = v => Zertifikat.Antrag.Postleitzahl= v,
                [5] = v => Zertifikat.Antrag.Ort = v,
                [6] = v => Zertifikat.Antrag.Telefon.Nummer = v,
                [8] = v => Zertifikat.Antrag.AnsprechPartner = v,
                [9] = v => Zertifikat.Antrag.Kennwort.Unverschluesselt = v,
                [11] = v => Verzeichnis.Daten = v,
                [12] = v => Verzeichnis.Protokoll = v,
                [13] = v => Verzeichnis.Versand = v,
                [26] = v => Zertifikat.TestEmailAdresse.Adresse = v,
                [30] = v => Verzeichnis.Backup = v,
                [32] = v => Zertifikat.Antrag.AuftragsNummer = v,
                [33] = v => Zertifikat.Bezeichnung = v,
                [34] = v => Zertifikat.Sicherheitsfrage.Unverschluesselt = v,
                [35] = v => Zertifikat.Sicherheitsantwort.Unverschluesselt = v,
                [38] = v => Zertifikat.Antrag.VornameAnsprechPartner = v,
                [39] = v => Zertifikat.Antrag.NachnameAnsprechPartner = v,
                [40] = v => Zertifikat.Antrag.EmailAdresse.Adresse = v,
                [43] = v => Verzeichnis.Extra = v,
                [45] = v => Zertifikat.Antrag.Land = v
            };
        }

        /// <summary>
        /// Positions 7 and 37 are labelled "leer". Only position 27 carries a reason, which
        /// LogIgnored appends after "da".
        /// </summary>
        private Dictionary<int, (string Field, string? Reason)> InitIgnoredFields()
        {
            return new()
            {
                [7] = ("leer", null),
                [10] = ("BN/IK des TrustCenters", null),
                [14] = ("E-Mail-Adresse des TrustCenters", null),
                [15] = ("Name des TrustCenters", null),
                [17] = ("SMTP AuthentifizierungNotwendig", null),
                [27] = ("E-Mail Standardprogramm", "die Versandart nicht mehr unterstützt wird"),
                [29] = ("Drucker", null),
                [31] = ("Verschlüsselungsverfahren", null),
                [37] = ("leer", null)
            };
        }

        /// <summary>
        /// Handlers at 18 to 24, 28, 41, 42, 46 to 52 check Zertifikat.UebertragungsArt, which
        /// position 16 sets earlier in the same file.
        /// </summary>
        private Dictionary<int, Func<string, int, EmailAdresse, (bool Success, string err)>> InitSpecialProcessors()
        {
            return new()
            {
                [16] = (v, i, a) =>
                {
                    // The err from LeseWertInt is not checked here; only the range test below
                    // decides.
                    var uebertragungsArt = LeseWertInt(v, out var err);
                    // Only the three listed transmission types pass. Any other number fails the
                    // load, and the message reports i + 1 as the 1-based line.
                    if (!(((TransmissionType)uebertragungsArt) is TransmissionType.Smtp || ((TransmissionType)uebertragungsArt) is TransmissionType.VerzeichnisAusgabe || ((TransmissionType)uebertragungsArt) is TransmissionType.Http))
                    {
                        return (false, $"Ungültige Übertragungsart \"{uebertragungsArt}\" in Zeile {i + 1}!");
                    }

                    Zertifikat.UebertragungsArt = (TransmissionType)uebertragungsArt;

                    return (true, string.Empty);
                },
                [18] = (v, i, a) =>
                {
                    // Under SMTP the address goes straight into the SMTP sender settings and is
                    // not copied into the shared address.
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp)
                    {
                        Smtp.Einstellungen.SenderEmailAdress.Adresse = v;
                    }
                    else
                    {
                        LogIgnored(i, "SMTP E-Mail-Adresse", $"die Übertragungsart \"{Zertifikat.UebertragungsArt}\" ist");
                    }

                    return (true, string.Empty);
                },
                [19] = (v, i, a) =>
                {
                    // Position 19 has two meanings: the SMTP logon user under SMTP, otherwise the
                    // fallback sender and contact address used after the loop.
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp)
                    {
                        Smtp.Einstellungen.LogonData.User = v;
                    }
                    else
                    {
                        a.Adresse = v;
                    }

                    return (true, string.Empty);
                },
                [20] = (v, i, a) =>
                {
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp)
                    {
                        Smtp.Einstellungen.LogonData.Password.Unverschluesselt = v;
                    }
                    else
                    {
                        LogIgnored(i, "SMTP Kennwort", $"die Übertragungsart \"{Zertifikat.UebertragungsArt}\" ist");
                    }

                    return (true, string.Empty);
                },
                [21] = (v, i, a) =>
                {
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp)
                    {
                        Smtp.Einstellungen.Server = v;
                    }
                    else
                    {
                        LogIgnored(i, "SMTP Server", $"die Übertragungsart \"{Zertifikat.UebertragungsArt}\" ist");
                    }

                    return (true, string.Empty);
                },
                [22] = (v, i, a) =>
                {
                    // Unlike 18 and 21, a non-SMTP type here is neither logged nor an error. Only
                    // a bad number under SMTP fails.
                    var error = string.Empty;
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp)
                    {
                        // On a parse failure the line-specific text goes only to the log; error
                        // holds the parser's own text, which becomes ReadFile's err.
                        if (SetIfValid(ParseInt, v, out int timeout, $"Ungültiger SMTP Timeout-Wert \"{v}\" in Zeile {i + 1}!", out error))
                        {
                            Smtp.Einstellungen.Timeout = timeout;
                        }
                    }
                    return (string.IsNullOrWhiteSpace(error), error);
                },
                [23] = (v, i, a) =>
                {
                    var error = string.Empty;
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp)
                    {
                        if (SetIfValid(ParseInt, v, out int port, $"Ungültiger SMTP Port-Wert \"{v}\" in Zeile {i + 1}!", out error))
                        {
                            Smtp.Einstellungen.Port = port;
                        }
                    }

                    return (string.IsNullOrWhiteSpace(error), error);
                },
                [24] = (v, i, a) =>
                {
                    var error = string.Empty;
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp)
                    {
                        if (SetIfValid(ParseInt, v, out int konnektSendeVersiche, $"Ungültiger SMTP Verbindungs-/Sendeversuche \"{v}\" in Zeile {i + 1}!", out error))
                        {
                            Smtp.Einstellungen.ConnectionSendTries = konnektSendeVersiche;
                        }
                    }
                    return (string.IsNullOrWhiteSpace(error), error);
                },
                [25] = (v, i, a) =>
                {
                    var error = string.Empty;
                    // Applies to every transmission type, so an invalid number fails the load even
                    // without SMTP.
                    if (SetIfValid(ParseInt, v, out int hintDays, $"Ungültiger Wert für 'Tage vor Ablauf' in Zeile {i + 1}!", out error))
                    {
                        Optionen.TageVorAblaufDesZertifikatsHinweisen = hintDays;
                    }
                    return (string.IsNullOrWhiteSpace(error), error);
                },

                [28] = (v, i, a) =>
                {
                    // Only directory output uses the target folder; touching VerzeichnisAusgabe
                    // here attaches that settings object to Zertifikat.
                    if (Zertifikat.UebertragungsArt is TransmissionType.VerzeichnisAusgabe)
                    {
                        VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis = v;
                    }
                    else
                    {
                        LogIgnored(i, "AusgabeVerzeichnis", $"die Übertragungsart \"{Zertifikat.UebertragungsArt}\" ist");
                    }
                    return (true, string.Empty);
                },
                [36] = (v, i, a) =>
                {
                    var error = string.Empty;
                    // Parsed for every transmission type; a failed parse ends the load.
                    if (SetIfValid(ParseBool, v, out bool dialog, $"Ungültiger Wert für 'Dialogmodus' in Zeile {i + 1}!", out error))
                    {
                        DialogModus = dialog;
                    }
                    return (string.IsNullOrWhiteSpace(error), error);
                },
                [41] = (v, i, a) =>
                {
                    // A bad value under SMTP does not stop the load: SetIfValid logs its message,
                    // then the else branch also logs the line as ignored.
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp && SetIfValid(ParseBool, v, out bool SPARequired, $"Ungültiger Wert für 'SMTP SPA erforderlich' in Zeile {i + 1}!", out var _))
                    {
                        Smtp.Einstellungen.SPARequired = SPARequired;
                    }
                    else
                    {
                        LogIgnored(i, "SMTP SPA erforderlich", $"die Übertragungsart \"{Zertifikat.UebertragungsArt}\" ist");
                    }

                    return (true, string.Empty);
                },
                [42] = (v, i, a) =>
                {
                    var error = string.Empty;
                    // Newer files store the encryption type as an enum name or number;
                    // Enum.IsDefined rejects numbers with no matching member.
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp)
                    {
                        //Testen ob denn ein int vorhanden ist, bei älteren Anwenderdats war die SSL Verbindung als bool Wert hinterlegt und nicht als Verschlüsselungsverfahren
                        if (Enum.TryParse(v, out EncryptedConnectionType eConnection) && Enum.IsDefined(typeof(EncryptedConnectionType), eConnection))
                        {
                            Smtp.Einstellungen.EncryptedConnectionType = eConnection;
                        }
                        else
                        {
                            // Fallback for older bool values: true maps to STARTTLSWhenAvailable,
                            // false to None. A value that is neither a defined enum member nor a
                            // valid bool fails the load.
                            if (SetIfValid(ParseBool, v, out bool sslRequired, $"Ungültiger Wert für 'SMTP SSL erforderlich' in Zeile {i + 1}!", out error))
                            {
                                Smtp.Einstellungen.EncryptedConnectionType = sslRequired ? EncryptedConnectionType.STARTTLSWhenAvailable : EncryptedConnectionType.None;
                            }
                        }

                        return (string.IsNullOrWhiteSpace(error), error);
                    }

                    // Reached only for non-SMTP types, which never fail on this position.
                    LogIgnored(i, "SMTP SSL", $"die Übertragungsart \"{Zertifikat.UebertragungsArt}\" ist");
                    return (true, string.Empty);

                },
                [44] = (v, i, a) =>
                {
                    var error = string.Empty;
                    if (SetIfValid(ParseBool, v, out bool mitArchiv, $"Ungültiger Wert für 'Backup mit Archiv' in Zeile {i + 1}!", out error))
                    {
                        Optionen.BackupMitArchiv = mitArchiv;
                    }
                    return (string.IsNullOrWhiteSpace(error), error);
                },
                [46] = (v, i, a) =>
                {
                    // Only HTTP takes the contact address from this line. For other types the
                    // fallback after the loop may set it.
                    if (Zertifikat.UebertragungsArt is TransmissionType.Http)
                    {
                        Zertifikat.KontaktEmailAdresse.Adresse = v;
                    }
                    else
                    {
                        LogIgnored(i, "Kontakt-E-Mail-Adresse", $"die Übertragungsart \"{Zertifikat.UebertragungsArt}\" ist");
                    }

                    return (true, string.Empty);
                },
                [47] = (v, i, a) =>
                {
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp)
                    {
                        Smtp.Einstellungen.EhloDomain = v;
                    }
                    else
                    {
                        LogIgnored(i, "SMTP FQDN", $"die Übertragungsart \"{Zertifikat.UebertragungsArt}\" ist");
                    }

                    return (true, string.Empty);
                },
                [48] = (v, i, a) =>
                {
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp)
                    {
                        if (Enum.TryParse<LogonType>(v, out var logonType) && Enum.IsDefined(typeof(LogonType), logonType))
                        {
                            // Stored before positions 49 to 52 are read, which check it to decide
                            // whether the OAuth values apply.
                            Smtp.Einstellungen.LogonType = logonType;
                        }
                        else
                        {
                            // An unknown logon type under SMTP is the only case at this position
                            // that fails the load.
                            Logger.LogWarning("Ungültiger SMTPLOGONTYPE \"{Value}\" in Zeile {Zeile}!", v, i + 1);
                            return (false, $"Ungültiger SMTPLOGONTYPE \"{v}\" in Zeile {i + 1}!");
                        }
                    }
                    else
                    {
                        LogIgnored(i, "SMTP SMTPLOGONTYPE", $"die Übertragungsart \"{Zertifikat.UebertragungsArt}\" ist");
                    }

                    return (true, string.Empty);
                },
                [49] = (v, i, a) =>
                {
                    // Both conditions come from earlier lines (16 and 48). If either differs, the
                    // value is logged as ignored. The OAuth fields at 50 to 52 follow the same
                    // rule.
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp && Smtp.Einstellungen.LogonType is LogonType.OutlookOAuth)
                    {
                        OAuthOutlook.ClientId = v;
                    }
                    else
                    {
                        LogIgnored(i, "SMTP OAUTHOUTLOOK_CLIENTID", "Logontyp oder Übertragungsart passt nicht");
                    }

                    return (true, string.Empty);
                },
                [50] = (v, i, a) =>
                {
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp && Smtp.Einstellungen.LogonType is LogonType.OutlookOAuth)
                    {
                        OAuthOutlook.TenantId = v;
                    }
                    else
                    {
                        LogIgnored(i, "SMTP OAUTHOUTLOOK_TENANTID", "Logontyp oder Übertragungsart passt nicht");
                    }

                    return (true, string.Empty);
                },
                [51] = (v, i, a) =>
                {
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp && Smtp.Einstellungen.LogonType is LogonType.OutlookOAuth)
                    {
                        OAuthOutlook.RedirectUri = v;
                    }
                    else
                    {
                        LogIgnored(i, "SMTP OAUTHOUTLOOK_REDIRECTURI", "Logontyp oder Übertragungsart passt nicht");
                    }

                    return (true, string.Empty);
                },
                [52] = (v, i, a) =>
                {
                    if (Zertifikat.UebertragungsArt is TransmissionType.Smtp && Smtp.Einstellungen.LogonType is LogonType.OutlookOAuth)
                    {
                        OAuthOutlook.Scopes = v;
                    }
                    else
                    {
                        LogIgnored(i, "SMTP OAUTHOUTLOOK_SCOPES", "Logontyp oder Übertragungsart passt nicht");
                    }

                    return (true, string.Empty);
                }
            };
        }

        /// <summary>
        /// index is zero-based and reported as index + 1. grund completes a sentence after "da".
        /// For example, "die Übertragungsart \"Http\" ist" gives "... wird ignoriert, da die
        /// Übertragungsart \"Http\" ist!".
        /// </summary>
        private void LogIgnored(int index, string feldName, string? grund = null)
        {
            var msg = grund is not null ? $"Der Wert aus Zeile {index + 1} ({feldName}) wird ignoriert, da {grund}!" : $"Der Wert aus Zeile {index + 1} ({feldName}) wird ignoriert!";
            Logger.LogWarning("{Meldung}", msg);

        }

        /// <summary>
        /// Adapts LeseWertBool to the (value, error) shape SetIfValid expects; the first element is
        /// whatever LeseWertBool returns.
        /// </summary>
        private (bool, string) ParseBool(string input)
        {
            var success = LeseWertBool(input, out var err);
            return (success, err);
        }

        /// <summary>
        /// Same adapter for LeseWertInt, so SetIfValid can be used for both int and bool fields.
        /// </summary>
        private (int, string) ParseInt(string input)
        {
            var val = LeseWertInt(input, out var err);
            return (val, err);
        }
        /// <summary>
        /// The lookup order is fixed: plain setter, ignored label, special handler, then unknown. A
        /// position listed in more than one table would only reach the first.
        /// </summary>
        private bool ProcessLine(int i, string value, out string err, EmailAdresse absenderEmailAdresse)
        {
            err = string.Empty;

            if (_fieldProcessors.TryGetValue(i, out var processor))
            {
                processor(value);
                return true;
            }
            // Ignored positions always succeed, so a value there can never stop the load.
            if (_ignoredFields.TryGetValue(i, out var ignored))
            {
                LogIgnored(i, ignored.Field, ignored.Reason);
                return true;
            }

            // err is replaced by the handler's text, so a successful handler normally leaves it
            // empty.
            if(_specialProcessors.TryGetValue(i, out var special))
            {
                (var s, err) = special(value, i, absenderEmailAdresse);
                return s;
            }

            // Positions beyond the known tables, such as 53 and higher, are only logged and never
            // fail.
            LogIgnored(i, "unbekanntes Feld");
            return true;
        }

        /// <summary>
        /// Int-only form of SetIfValid: value is always assigned, even when parsing fails, and the
        /// caller's message is only logged.
        /// </summary>
        private bool SetIfIntValid(string input, out int value, string fehlerMeldung, out string err)
        {
            value = LeseWertInt(input, out err);
            if(!err.IsEmpty())
            {
                Logger.LogWarning("{Meldung}", fehlerMeldung);
                return false;
            }
            return true;
        }
        /// <summary>
        /// value and err always come from the parser. Success means err is empty according to
        /// IsEmpty.
        /// </summary>
        private bool SetIfValid<T>(Func<string, (T value, string err)> parser, string input, out T value, string fehlerMeldung, out string err)
        {
            (value, err) = parser(input);

            // fehlerMeldung, which carries the 1-based line number, is written to the log but is
            // not returned in err.
            if (!err.IsEmpty())
            {
                Logger.LogWarning("{Meldung}", fehlerMeldung);
                return false;
            }

            return true;
        }
    }
}
