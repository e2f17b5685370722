using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace SOLRATIA.dakota.Konstanten
{
    /// <summary>
    /// Konstanten die in diversen Assebmlys genutzt werden
    /// </summary>
    public static class DakotaConstant
    {
        //***************************************************************
        //* Konstanten für Allgemein
        //***************************************************************
        #region Konstanten für Allgemein

        /// <summary>
        /// Backup jeden 30. Tag aktualisieren
        /// </summary>
        public const long BackupAlleTageAusfuehren = 30;

        /// <summary>
        /// Die Länge der Dateinamens
        /// </summary>
        public const int DATEINAME_LENGTH = 8;

        /// <summary>
        /// Die Länge der Dateinummer
        /// </summary>
        public const int FILENUMBER_LENGTH = 6;

        /// <summary>
        /// Anzeige "There's a new DaKoTA version available." jeden 7. Tag aktualisieren
        /// </summary>
        public const int HinweisAufProgrammupdateAlleTage = 7;

        /// <summary>
        /// Die Sonstige-Kasse (Wird zum Aufbau der Dropdown-Kassenliste benötigt)
        /// </summary>
        public const string KassenArtSonstige = "Sonstige";

        /// <summary>
        /// Salz für den Initialisierungsvektor (zur Kennwortverschlüsselung)
        /// </summary>
        public const string KennwortSalt = "KENNWORT_SALT_PLACEHOLDER";

        /// <summary>
        /// Lizenznummer für die Entwicklerlizenz.
        /// </summary>
        public const string LizenzEnwicklung = "00004711";

        /// <summary>
        /// Kuerzt die Protokolldatei auf diese Zeilenanzahl.
        /// Beim Erreichen der KuerzeMaximale, wird der Text bis zu dieser Zeilennummer gekuerzt.
        /// </summary>
        public const long KuerzeProtokollDateiAuf = 512;

        /// <summary>
        /// Differenzanzahl des Kurzprotokolls
        /// </summary>
        public const int KurzprotokollDifferenzAnzahl = 250;

        /// <summary>
        /// Maximale Anzahl des Kurzprotokolls
        /// </summary>
        public const int KurzprotokollMaximaleAnzahl = 5250;

        /// <summary>
        /// Minimale Anzahl des Kurzprotokolls
        /// </summary>
        public const int KurzprotokollMinimaleAnzahl = 500;

        /// <summary>
        /// Die max. Anzahl der Versuche bei der Registrierung (TC-Verbindung)
        /// </summary>
        public const int MaximaleAnzahlFehlgeschlagenerRegistrierVersuche = 2;

        /// <summary>
        /// Die maximale Größe der Protokoll-Datei. Diese richtet sich nach der Einstellung KuerzeMaximale.
        /// Beim Erreichen der KuerzeMaximale, wird der Text bis zur KuerzeMinimale gekuerzt.
        /// </summary>
        public const long MaximaleGroesseDerProtokollDatei = 768;

        /// <summary>
        /// Die max. Anzahl Versuche in einem Batch für das mehrmalige Verschlüsseln und Übertragen.
        /// </summary>
        public const int MaxmimaleAnzahlUeberragungsVersuche = 1;

        /// <summary>
        /// Die minimale Anzahl an der Tagesbackupsicherung, für die Warnung
        /// </summary>
        public const long MindestAnzahlDerWarntage = 10;

        /// <summary>
        /// Die Länge der P10-Nummer
        /// </summary>
        public const int P10_LENGTH = 8;

        /// <summary>
        /// Spaltentrenner für die CSV-Datei
        /// </summary>
        public const char SpaltenSeparator = '\u0001';

        /// <summary>
        /// Die Länge der Transfernummer
        /// </summary>
        public const int TRANSFERNUMBER_LENGTH = 3;

        #endregion
        //***************************************************************
        //* Konstanten für Application
        //***************************************************************
        #region Konstanten für Application

        /// <summary>
        /// Formatierungsprovider für die Datumsausgabe.
        /// </summary>
        public static IFormatProvider FormatProvider { get => CultureInfo.GetCultureInfo("de-DE"); }

        /// <summary>
        /// Standardmäßige Kodierungsart von DaKoTA
        /// </summary>
        public static Encoding StandardEncoding { get => Encoding.GetEncoding("ISO-8859-1"); }

        /// <summary>
        /// Pfad des Dokumente-Ordners des Benutzers
        /// </summary>
        public static string MyDocumentsPath { get; } = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// Trennungszeichen für den Zeilenumbruch
        /// </summary>
        public static readonly char[] CrNlSeparator = ['\r', '\n'];

        // Semikolon (; Trennzeichen)
        public static readonly char[] SemikolonSeparator = new char[] { ';' };

        /// <summary>
        /// Gibt die vorgegebenen Sicherheitsfragen zurück.
        /// </summary>
        public static readonly string[] Sicherheitsfragen = new string[]
        {
            "Wer war Ihr Held in der Kindheit?",
            "Was ist Ihr Lieblingsauto?",
            "Wie lautet der Geburtsname Ihrer Mutter?",
            "Wie war der Name Ihres ersten Haustieres?",
            "Was ist Ihre Lieblingsfarbe?",
            "Eigene Sicherheitsfrage formulieren"
        };

        /// <summary>
        /// Vergabestelle für die IK-Nummmer
        /// </summary>
        public static readonly string VergabeStelleIk = "ARGE IK";

        /// <summary>
        /// Gibt die Url der SOLRATIA wieder
        /// </summary>
        public static readonly string UrlSolratia = "https://www.vendor.example/";

        /// <summary>
        /// Gibt die Url der Online-Antragsverfolgung wieder
        /// </summary>
        public static readonly string UrlOnlineAntragsverfolgung = "https://www.vendor-trust.example/all/oav.php";

        /// <summary>
        /// Gibt die Url des TCPortals wieder.
        /// </summary>
        public static readonly string UrlRegistrierungsPortal = "https://registrierungsportal.vendor.example/";

        /// <summary>
        /// Gibt die Url des Schluesselverzeichnisses wieder
        /// </summary>
        public static readonly string UrlSchluesselVerzeichnis = "https://www.vendor.example/produkte/trust-center/oeffentliche-zertifikate-und-verzeichnisse/";

        /// <summary>
        /// Url der Stammdatenpflegeseite im Internet.
        /// </summary>
        public static readonly string UrlStammdaten = "http://stamm.masterdata.example/";

        /// <summary>
        /// Die Url des SOLRATIA-Trustcenter-Webservice wieder.
        /// </summary>
        public static readonly string UrlTrustcenter = "http://trustcenter.vendor.example";

        /// <summary>
        /// Gibt die Url des Trustcenter FAQ wieder.
        /// </summary>
        public static readonly string UrlTrustcenterFaq = "https://www.vendor.example/oeffentliche-services/trust-center/faqs/";

        /// <summary>
        /// Gibt die Url des Trustcenter-Supportbereiches/Hotline wieder.
        /// </summary>
        public static readonly string UrlTrustcenterHotline = "https://www.vendor.example/oeffentliche-services/trust-center/support/";

        /// <summary>
        /// Gibt die Url des Trustcenters mit http an und entfernt ggf. Slashes
        /// </summary>
        public static readonly string UrlTrustcenterInfo = "www.tc-info.example";

        /// <summary>
        /// UTF-8-Kodierung ohne Byte-Order-Mark
        /// </summary>
        public static readonly Encoding Utf8Encoding = new UTF8Encoding(false);

        #endregion
        //***************************************************************
        //* Konstanten für den AntragsUpload
        //***************************************************************
        #region Konstanten für den AntragsUpload

        /// <summary>
        /// Die URL für den Antragsupload.
        /// </summary>
        public static string AntragsuploadUrl = "https://www.vendor-trust.example/zap";

        /// <summary>
        /// SOLRATIA Registrierungsportal
        /// </summary>
        public static string SolratiaRegistrierungsPortal = "SOLRATIA Registrierungsportal";

        /// <summary>
        /// SOLRATIA Trust Center
        /// </summary>
        public static string SolratiaTrustCenter = "SOLRATIA Trust Center";

        /// <summary>
        /// SOLRATIA Trust Centers.
        /// </summary>
        public static string SolratiaTrustCenters = "SOLRATIA Trust Centers";

        /// <summary>
        /// Kurzbezeichnung für das TrustCenter.
        /// </summary>
        public static string TrustCenter = "Trust Center";

        /// <summary>
        /// trustCenters
        /// </summary>
        public static string TrustCenters = "Trust Centers";

        #endregion

        //***************************************************************
        //* Konstanten in Enums für die Verschlüsselung
        //***************************************************************
        #region Konstanten in Enums für die Verschlüsselung

        /// <summary>
        /// Gibt die möglichen Dateitypen wieder.
        /// </summary>
        public enum FileType
        {
            /// <summary>
            /// Unbekannt
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// Nutzdatendatei
            /// </summary>
            NutzdatenDatei = 1,

            /// <summary>
            /// Auftragsdatei der Nutzdatendatei
            /// </summary>
            AuftragsSatzDateiDerNutzdatenDatei = 2,

            /// <summary>
            /// Verschlüsselte Datei
            /// </summary>
            VerschluesselteDatei = 3,

            /// <summary>
            /// Auftragsdatei der Verschlüsselten Datei
            /// </summary>
            AuftragsSatzDateiDerVerschluesseltenDatei = 4,

            /// <summary>
            /// Extraserver-Statusabfrage
            /// </summary>
            ExtraStatusabfrage = 5,

            /// <summary>
            /// Extraserver-Quittung
            /// </summary>
            ExtraQuittung = 6,

            /// <summary>
            /// Auftragsdatei ohne Nutzdatendatei
            /// </summary>
            AuftragsSatzDateiOhneNutzdatenDatei = 7,

            /// <summary>
            /// Nutzdatendatei ohne dazugehöriger Auftragssatzdatei
            /// </summary>
            NutzdatenDateiOhneAuftragssatzDatei = 8,

            /// <summary>
            /// Zertifizierungsantragsdatei
            /// </summary>
            ZertifizierungsAntrag = 9,

            /// <summary>
            /// Datei mit technischem Fehler
            /// </summary>
            TechnischerFehler = 10,
        }

        /// <summary>
        /// Gibt die möglichen Actions wieder.
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            /// Unbekannt
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// DateiGeprueft
            /// </summary>
            DateiGeprueft = 1,

            /// <summary>
            /// DateiVerschluesselt
            /// </summary>
            DateiVerschluesselt = 2,

            /// <summary>
            /// DateiUebertragen
            /// </summary>
            DateiUebertragen = 3,

            /// <summary>
            /// DateiErneutUebertragen
            /// </summary>
            DateiErneutUebertragen = 4,

            /// <summary>
            /// DateiEmpfangen
            /// </summary>
            DateiEmpfangen = 5,

            /// <summary>
            /// DateiEntschluesselt
            /// </summary>
            DateiEntschluesselt = 6,

            /// <summary>
            /// StatusabfrageAusgefuehrt
            /// </summary>
            StatusabfrageAusgefuehrt = 7,

            /// <summary>
            /// EmpfangsquittungUebertragen
            /// </summary>
            EmpfangsquittungUebertragen = 8,

            /// <summary>
            /// DateiArchiviert
            /// </summary>
            DateiArchiviert = 9,

            /// <summary>
            /// DateiBeimExtraServerBestaetigt
            /// </summary>
            DateiBeimExtraServerBestaetigt = 10,

            /// <summary>
            /// DateiQuittiert
            /// </summary>
            DateiQuittiert = 11,

            /// <summary>
            /// ZertifizierungsAntragStellen
            /// </summary>
            ZertifizierungsAntragStellen = 12,

            /// <summary>
            /// ZertifizierungsFolgeAntragStellen
            /// </summary>
            ZertifizierungsFolgeAntragStellen = 13,

            /// <summary>
            /// ZertifizierungsAntragBestaetigt
            /// </summary>
            ZertifizierungsAntragBestaetigt = 14,

            /// <summary>
            /// ZertifizierungsAntwortEinlesen
            /// </summary>
            ZertifizierungsAntwortEinlesen = 15,

            /// <summary>
            /// TechnischerFehler
            /// </summary>
            TechnischerFehler = 16,
        }

        /// <summary>
        /// Numbered compression methods, with Unbekannt = 0 as the default value of an
        /// uninitialised field. The numbers are given explicitly, so any of them that is stored or
        /// exchanged as a number stays stable only if existing values are never renumbered and new
        /// ones are appended.
        /// </summary>
        public enum Kompressionsverfahren
        {
            /// <summary>
            /// Kompressionsverfahren: Unbekannt
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// Kompressionsverfahren: NichtKomprimiert
            /// </summary>
            NichtKomprimiert = 1,

            /// <summary>
            /// Kompressionsverfahren: Gzip
            /// </summary>
            Gzip = 2,

            /// <summary>
            /// Kompressionsverfahren: Zip
            /// </summary>
            Zip = 3,

            /// <summary>
            /// Kompressionsverfahren: Jet
            /// </summary>
            Jet = 4,
        }

        #endregion
        //***************************************************************
        //* Konstanten für den Extraserver   
        //***************************************************************
        #region Konstanten für den Extraserver

        /// <summary>
        /// Gibt die Extraworte-Typen zurück.
        /// </summary>
        public static class Extra
        {
            /// <summary>
            /// Extraserver-Aufzählungen
            /// </summary>
            public enum ExtraServerType
            {
                /// <summary>
                /// Unbekannt
                /// </summary>
                [System.ComponentModel.Description("Unbekannt")]
                Unbekannt = 0,

                /// <summary>
                /// GKVServer_UebertragungsAdresse
                /// </summary>
                [System.ComponentModel.Description("GKV")]
                GKV = 1,

                /// <summary>
                /// DSRV
                /// </summary>
                [System.ComponentModel.Description("DSRV")]
                DSRV = 2,

                /// <summary>
                /// OSTC
                /// </summary>
                OSTC = 3,

                /// <summary>
                /// KV264
                /// </summary>
                [System.ComponentModel.Description("KV264")]
                KV264 = 4,

                /// <summary>
                /// E-Mail-Transfer
                /// </summary>
                [System.ComponentModel.Description("E-Mail-Transfer")]
                EMAIL_TRANSFER = 5,
            }

            /// <summary>
            /// Extraserver-Reporttypen
            /// </summary>
            public enum ReportTyp
            {
                /// <summary>
                /// UnbekannterFehler
                /// </summary>
                UnbekannterFehler = 0,

                /// <summary>
                /// OK
                /// </summary>
                Ok = 1,

                /// <summary>
                /// Information
                /// </summary>
                Information = 2,

                /// <summary>
                /// Warnung
                /// </summary>
                Warnung = 3,

                /// <summary>
                /// Fehler
                /// </summary>
                Fehler = 4,
            }

            /// <summary>
            /// Extraserver-Responsetypen
            /// </summary>
            public enum ResponseTyp
            {
                /// <summary>
                /// OK
                /// </summary>
                Ok = 0,

                /// <summary>
                /// FehlerVomServer
                /// </summary>
                Fehler = 1,
            }

            /// <summary>
            /// Übersetzungsaufzählung für die verschiedenen Casusgründe.
            /// </summary>
            public enum FehlerReasons
            {
                /// <summary>
                /// UnbekannterFehler
                /// </summary>
                UnbekannterFehler,

                /// <summary>
                /// Der Dienst ist im Moment nicht verfügbar.
                /// </summary>
                DienstIstTemporaerNichtVerfuegbar,

                /// <summary>
                /// Der Dienst ist nicht verfügbar.
                /// </summary>
                DienstIstNichtVerfuegbar,

                /// <summary>
                /// Der Dienst hat einen Fehler verursacht.
                /// </summary>
                DienstFehler,

                /// <summary>
                /// Die Anfrage war nicht gültig.
                /// </summary>
                UngueltigeAnfrage,

                /// <summary>
                /// Allgemeiner Fehler
                /// </summary>
                UnspezifischerFehler,
            }

            /// <summary>
            /// Gibt die Beschreibung einer Fehlerursache des Kommunikationsservers zurück.
            /// </summary>
            /// <param name="reason">Die Fehlerursache</param>
            /// <returns>Die Beschreibung der Fehlerursache</returns>
            public static string BeschreibungDerFehlerUrsache(FehlerReasons reason)
            {
                // Maps each error cause to a user-facing German message. UnbekannterFehler has no
                // arm of its own and falls to the discard together with any value cast from an
                // undefined integer, so both get the "unknown error" text. Adding a new
                // FehlerReasons member without an arm silently yields that same fallback text.
                return reason switch
                {
                    // Der Dienst ist temporär nicht verfügbar.
                    FehlerReasons.DienstIstTemporaerNichtVerfuegbar => "Der Dienst des Kommunikationsservers ist derzeit nicht verfügbar. Bitte probieren Sie es später noch einmal.",
                    // Der Dienstgrund ist nicht verfügbar.
                    FehlerReasons.DienstIstNichtVerfuegbar => "Der Dienst des Kommunikationsservers ist nicht verfügbar.",
                    // Der Dienst hat einen Fehler verursacht.
                    FehlerReasons.DienstFehler => "Der Dienst des Kommunikationsservers hat ein Fehler verursacht.",
                    // Die Anfrage war nicht gültig.
                    FehlerReasons.UngueltigeAnfrage => "Die Kommunikationsserver-Anfrage wurde mit einer Fehlermeldung abgelehnt.",
                    // Allgemeiner Fehler
                    FehlerReasons.UnspezifischerFehler => "Es ist ein unspezifischer Kommunikationsserver-Fehler aufgetreten.",
                    _ => "Es ist ein unbekannter Kommunikationsserver-Fehler aufgetreten.",
                };
            }

            /// <summary>
            /// Gibt eine Beschreibung des Extra-Servers zurück.
            /// </summary>
            /// <param name="extraServer">Der Extra-Server</param>
            /// <returns>Die Beschreibung</returns>
            public static string GetExtraServerBezeichnung(ExtraServerType extraServer)
            {
                // Display name of a communication server. OSTC and Unbekannt, as well as undefined
                // values, return an empty string rather than throwing, so callers must treat an
                // empty result as "no name available".
                return extraServer switch
                {
                    ExtraServerType.GKV => "GKV-Kommunikationsserver",
                    ExtraServerType.DSRV => "DSRV-Kommunikationsserver",
                    ExtraServerType.KV264 => "KV264-Kommunikationsserver",
                    ExtraServerType.EMAIL_TRANSFER => "E-Mail-Transfer-Kommunikationsserver",
                    _ => string.Empty
                };
            }

            /// <summary>
            /// Gibt das Kuerzel eines Extra-Servers zurück.
            /// </summary>
            /// <param name="extraServer">Der Extra-Server</param>
            /// <returns>Das Kürzel des  Extra-Servers</returns>
            public static string GetExtraServerKuerzel(ExtraServerType extraServer)
            {
                // Short code of a server. Unlike the display-name lookup, OSTC is covered here;
                // only Unbekannt and undefined values yield an empty string. EMAIL_TRANSFER maps
                // to "EMAIL_TRANSFER", the enum member name, not to its Description text.
                return extraServer switch
                {
                    ExtraServerType.GKV => "GKV",
                    ExtraServerType.KV264 => "KV264",
                    ExtraServerType.DSRV => "DSRV",
                    ExtraServerType.OSTC => "OSTC",
                    ExtraServerType.EMAIL_TRANSFER => "EMAIL_TRANSFER",
                    _ => string.Empty,
                };
            }

            /// <summary>
            /// Gibt den Extra-Server zu einem Kürzel zurück.
            /// </summary>
            /// <param name="extraServer">Das Kürzel des Extra-Servers</param>
            /// <returns>Der Extra-Server</returns>
            public static ExtraServerType GetExtraServerKuerzel(string extraServer)
            {
                // Reverse lookup from a code string, matched exactly and case-sensitively, so
                // "gkv" or " GKV" give Unbekannt. A null string also falls to the discard and
                // gives Unbekannt. For the e-mail server this accepts both "E-Mail-Transfer", which is
                // the Description text, and the "EMAIL_TRANSFER" returned by the overload above.
                return extraServer switch
                {
                    "GKV" => ExtraServerType.GKV,
                    "KV264" => ExtraServerType.KV264,
                    "DSRV" => ExtraServerType.DSRV,
                    "OSTC" => ExtraServerType.OSTC,
                    "E-Mail-Transfer" => ExtraServerType.EMAIL_TRANSFER,
                    "EMAIL_TRANSFER" => ExtraServerType.EMAIL_TRANSFER,
                    _ => ExtraServerType.Unbekannt,
                };
            }

            /// <summary>
            /// Gibt das Kuerzel eines Extra-Servers zurück für externe Systeme
            /// </summary>
            /// <param name="extraServer">Der Extra-Server</param>
            /// <returns>Das Kürzel des  Extra-Servers</returns>
            public static string GetExtraServerKuerzelExtern(ExtraServerType extraServer)
            {
                // Code for external systems, taken from the Description attribute of the enum
                // member rather than from its name.
                string retval;

                // Only these four servers carry a Description attribute matching their external
                // code; OSTC has none and Unbekannt is excluded, so both end in the empty-string
                // branch.
                if ((extraServer == ExtraServerType.GKV)
                    || (extraServer == ExtraServerType.KV264)
                    || (extraServer == ExtraServerType.DSRV)
                    || (extraServer == ExtraServerType.EMAIL_TRANSFER))
                {
                    // For EMAIL_TRANSFER the value taken from the attribute is "E-Mail-Transfer",
                    // so external code and internal code differ for this one server.
                    retval = SOLRATIA.dakota.SolratiaFunctions.SolratiaFunctions.GetEnumDescription(extraServer);
                }
                else
                {
                    // Unbekannt, OSTC and any undefined value all yield an empty string, never
                    // null.
                    retval = string.Empty;
                }
                // Single exit point; the result is either the attribute text or an empty string.
                return retval;
            }

            /// <summary>
            /// Gibt die gültigen Extra-Server zurück.
            /// </summary>
            /// <returns>Die Liste der gültigen Extra-Server</returns>
            public static List<ExtraServerType> GetValidExtraServer()
            {
                // Builds a fresh list on every call, so callers may modify it without affecting
                // other callers. Enum.GetValues returns the members ordered by their underlying
                // value, so the list keeps the order GKV, DSRV, KV264, EMAIL_TRANSFER minus any
                // removed by the filter. Unbekannt and OSTC are always left out; the remaining
                // members are further filtered by the obsolete check, so marking a member obsolete
                // removes it here without changing this code.
                List<ExtraServerType> extraServerList =
                [
                .. (from ExtraServerType server in
                    (ExtraServerType[])Enum.GetValues(typeof(ExtraServerType))
                    where (server != ExtraServerType.Unbekannt)
                          && (server != ExtraServerType.OSTC)
                          && (!SOLRATIA.dakota.SolratiaFunctions.SolratiaFunctions.IsObsolete(server))
                    select server),
                ];

                // The list can be empty if every remaining server is reported as obsolete; callers
                // that build a selection from it need to handle zero entries.
                return extraServerList;
            }
        }
        #endregion
        //***************************************************************
        //* Konstanten für Längen und Prüfungen
        //***************************************************************
        #region Konstanten für Längen und Prüfungen

        /// <summary>
        /// Maximallängen
        /// </summary>
        public static class MaximalLaengen
        {
            /// <summary>
            /// Emailadressenlänge
            /// </summary>
            public const int EmailAdresse = 255;

            /// <summary>
            /// Emailrechnungslänge
            /// </summary>
            public const int EmailRechnung = 255;

            /// <summary>
            /// Fachanwendungslänge
            /// </summary>
            public const int Fachanwendung = 40;

            /// <summary>
            /// Hausnummernlänge
            /// </summary>
            public const int HausNummer = 10;

            /// <summary>
            /// Institutionslänge
            /// </summary>
            public const int Institution = 80;

            /// <summary>
            /// Kennwortlänge
            /// </summary>
            public const int Kennwort = 9;

            /// <summary>
            /// Landlänge
            /// </summary>
            public const int Land = 3;

            /// <summary>
            /// Lizenznummernlänge
            /// </summary>
            public const int Lizenznummer = 8;

            /// <summary>
            /// Nachnamenlänge
            /// </summary>
            public const int Nachname = 100;

            /// <summary>
            /// ORTlänge
            /// </summary>
            public const int Ort = 40;

            /// <summary>
            /// Postfachlänge
            /// </summary>
            public const int Postfach = 10;

            /// <summary>
            /// Postleitzahllänge
            /// </summary>
            public const int Postleitzahl = 10;

            /// <summary>
            /// SicherheitsAntwortlänge
            /// </summary>
            public const int SicherheitsAntwort = 20;

            /// <summary>
            /// SicherheitsFrage
            /// </summary>
            public const int SicherheitsFrage = 128;

            /// <summary>
            /// Softwarehauslänge
            /// </summary>
            public const int Softwarehaus = 40;

            /// <summary>
            /// Straßenlänge
            /// </summary>
            public const int Strasse = 50;

            /// <summary>
            /// Telefaxlänge
            /// </summary>
            public const int Telefax = 25;

            /// <summary>
            /// Telefonlänge
            /// </summary>
            public const int Telefon = 25;

            /// <summary>
            /// Vorgangsnummer-Gu-Id-Länge
            /// </summary>
            public const int VorgangsnummerGuid = 40;

            /// <summary>
            /// Vornamenlänge
            /// </summary>
            public const int Vorname = 30;
        }

        /// <summary>
        /// Mindestlängen
        /// </summary>
        public static class MindestLaengen
        {
            /// <summary>
            /// Kennwortlänge
            /// </summary>
            public const int Kennwort = 6;

            /// <summary>
            /// Postleitzahllänge (Deutschland)
            /// </summary>
            public const int PostleitzahlDeutschland = 5;

            /// <summary>
            /// SicherheitsAntwortlänge
            /// </summary>
            public const int SicherheitsAntwort = 3;
        }

        /// <summary>
        /// Die möglichen Prüfungsergebnisse
        /// </summary>
        public enum RestorePruefErgebnis
        {
            /// <summary>
            /// Ein Dateifehler ist aufgetreten
            /// </summary>
            Fehler,

            /// <summary>
            /// Bei Sicherung und bei der Konfiguration ist die ID (IK/TK) verschieden
            /// </summary>
            IdsSindVerschieden,

            /// <summary>
            /// Der Zustand der zu sichernden Backup ist niedriger
            /// </summary>
            StatusDerSicherungIstNiedriger,

            /// <summary>
            /// Es wurde mit verschiedenen Zertifikaten angemeldet
            /// </summary>
            ZertifikateSindVerschieden,

            /// <summary>
            /// Die eingestellt ID (IK/TK) befindet sich noch in Backup-Verzeichnis
            /// </summary>
            IdInAnderemVerzeichnis,

            /// <summary>
            /// Die Sicherungsdatei konnte wiederhergestellt werden
            /// </summary>
            Ok,
        }

        /// <summary>
        /// Zertifizierungsantrag-Bezeichnung
        /// </summary>
        public static class ZertifizierungsAntrag
        {
            /// <summary>
            /// KeinZiffern
            /// </summary>
            public const string KeinZiffern = @"^[^0-9]*$";

            /// <summary>
            /// NurBuchstabenSlashLeerzeichenMinusKeinZiffern
            /// </summary>
            public const string NurBuchstabenSlashLeerzeichenMinusKeinZiffern = @"^[a-zA-Z/ \ -]*$";

            /// <summary>
            /// NurBuchstabenSlashLeerzeichenMinusKeinZiffernHinweis
            /// </summary>
            public const string NurBuchstabenSlashLeerzeichenMinusKeinZiffernHinweis = "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"";

            /// <summary>
            /// NurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash
            /// </summary>
            public const string NurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash = @"^[a-zA-Z0-9 \()\-\.\/]*$";

            /// <summary>
            /// NurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlashHinweis
            /// </summary>
            public const string NurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlashHinweis = "\"A\"-\"Z\", \"a\"-\"z\", Leerzeichen, \"(\", \")\", \"-\" \".\" und \"/\"";
        }
        #endregion
    }

    /// <summary>
    /// Exitcodes
    /// </summary>
    public static class ExitCodes
    {
        /// <summary>
        /// AnnahmestellenEinlesen
        /// </summary>
        public static class AnnahmestellenEinlesen
        {
            /// <summary>
            /// Zertifikat beantragt
            /// </summary>
            public const int ZertifikatBeantragt = 6;

            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 20;
        }

        /// <summary>
        /// AssistentStarten
        /// </summary>
        public static class AssistentStarten
        {
            /// <summary>
            /// Zertifikat beantragt
            /// </summary>
            public const int ZertifikatBeantragt = 6;

            /// <summary>
            /// Sicherung eingelesen
            /// </summary>
            public const int SicherungEingelesen = 6;

            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 10;
        }

        /// <summary>
        /// BackupErstellen
        /// </summary>
        public static class BackupErstellen
        {
            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 20;

            /// <summary>
            /// Fehler beim Erzeugen des Backups
            /// </summary>
            public const int Fehler = 20;
        }

        /// <summary>
        /// Allgemeine
        /// </summary>
        public static class Gemeinsam
        {
            /// <summary>
            /// Ok
            /// </summary>
            public const int Ok = 0;

            /// <summary>
            /// Abbruch
            /// </summary>
            public const int Abbruch = 6;

            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 10;

            /// <summary>
            /// Falscher Programmaufruf.
            /// </summary>
            public const int FalscherAufruf = 14;

            /// <summary>
            /// Allgemeiner Fehler.
            /// </summary>
            public const int Fehler = 16;

            /// <summary>
            /// Die Ausführung ist nicht notwendig / Es ist bereits eine Bearbeitung aktiv.
            /// </summary>
            public const int WirdBereitsAusgefuehrt = 18;
        }

        /// <summary>
        /// Registrierung
        /// </summary>
        public static class Registrierung
        {
            /// <summary>
            /// Registriert, aber TC-Bestätigung fehlt
            /// </summary>
            public const int RegistriertNichtBestaetigt = 21;

            /// <summary>
            /// Lizenz wurde gesperrt
            /// </summary>
            public const int LizenzGesperrt = 30;

            /// <summary>
            /// Keine Verbindung möglich
            /// </summary>
            public const int VerbindungNichtMoeglich = 40;

            /// <summary>
            /// 2 Mal keine Verbindung möglich
            /// </summary>
            public const int Verbindung2MalNichtMoeglich = 41;

            /// <summary>
            /// Registrierung erfolgreich, Confirmation zeitlich überschritten
            /// </summary>
            public const int VerbindungsfristUeberschritten = 50;
        }

        /// <summary>
        /// RestoreEinlesen
        /// </summary>
        public static class RestoreEinlesen
        {
            /// <summary>
            /// Dateinamen IKOderTK_Sicherung.daz kann nicht gefunden werden.
            /// </summary>
            public const int DateiNichtVorhanden = 20;

            /// <summary>
            /// Fehler beim lesen/entzippen der Datei
            /// </summary>
            public const int Fehler = 20;
        }

        /// <summary>
        /// StammdatenUpdate
        /// </summary>
        public static class StammdatenUpdate
        {
            /// <summary>
            /// Zertifikat beantragt
            /// </summary>
            public const int ZertifikatBeantragt = 6;

            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 20;
        }

        /// <summary>
        /// StandardZertifikatAuswaehlenOderSetzen
        /// </summary>
        public static class StandardZertifikatAuswaehlenOderSetzen
        {
            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 10;

            /// <summary>
            /// Zertifikat beantragt
            /// </summary>
            public const int ZertifikatBeantragt = 10;

            /// <summary>
            /// Das Zertifikat ist nicht vorhanden
            /// </summary>
            public const int ZertifikatNichtVorhanden = 20;
        }

        /// <summary>
        /// Verarbeiten
        /// </summary>
        public static class Verarbeiten
        {
            /// <summary>
            /// Es ist keine Daten-Datei im Quell-Verzeichnis vorhanden.
            /// </summary>
            public const int KeineDateiVorhanden = 2;

            /// <summary>
            /// Bei mindestens einer Datei ist ein Fehler bei der Bearbeitung aufgetreten.
            /// </summary>
            public const int VerarbeitungTeilweiseFehlgeschlagen = 4;

            /// <summary>
            /// Mindestens eine Datei hat es gegeben, die mit Warnungen verarbeitet wurde.
            /// </summary>
            public const int VerarbeitungMitWarnungen = 5;

            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 10;

            /// <summary>
            /// Das Verzeichnis mit den zu verarbeitenden Dateien existiert nicht.
            /// </summary>
            public const int VerarbeitenNichtMoeglich = 14;
        }

        /// <summary>
        /// VersandartAendern
        /// </summary>
        public static class VersandartAendern
        {
            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 20;
        }

        /// <summary>
        /// ZertifikatErstellen
        /// </summary>
        public static class ZertifikatErstellen
        {
            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 20;
        }

        /// <summary>
        /// ZertifikateVerwalten
        /// </summary>
        public static class ZertifikateVerwalten
        {
            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 10;
        }

        /// <summary>
        /// ZertifikatsAntragVonKopie
        /// </summary>
        public static class ZertifikatsAntragVonKopie
        {
            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 10;
        }

        /// <summary>
        /// ZertifikatsStatusAbfragen
        /// </summary>
        public static class ZertifikatsStatusAbfragen
        {
            /// <summary>
            /// Die Anwendung ist fertig konfiguriert.
            /// </summary>
            public const int FertigKonfiguriert = 0;

            /// <summary>
            /// Zertifikat läuft innerhalb der nächsten 5 Tagen ab.
            /// </summary>
            public const int ZertifikatLaeuftInnerhalbDerFristAb = 1;

            /// <summary>
            /// Zertifikat beantragt
            /// </summary>
            public const int ZertifikatBeantragt = 9;

            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 10;

            /// <summary>
            /// Nachfolgezertifikat beantragt.
            /// </summary>
            public const int NachfolgeZertifikatBeantragt = 90;

            /// <summary>
            /// Hinweis auf StammdatenUpdate des Zertifikates.
            /// </summary>
            public const int HinweisAufStammdatenUpdate = 100;

            /// <summary>
            /// Hinweis auf Sicherung.
            /// </summary>
            public const int HinweisAufSicherung = 200;
        }

        /// <summary>
        /// ZertifizierungsAntwortEinlesen
        /// </summary>
        public static class ZertifizierungsAntwortEinlesen
        {
            /// <summary>
            /// Die Anwendung ist nicht konfiguriert.
            /// </summary>
            public const int Unkonfiguriert = 20;
        }
    }
}
