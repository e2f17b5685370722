using System.ComponentModel;

using Solratia.Common;

namespace Solratia.dakota
{
  /// <summary>
  /// Application-wide constants. Values in Settings-backed fields come from configuration; all
  /// others are compiled in.
  /// </summary>
  public static class Konstanten
  {
    /// <summary>
    /// U+0001, a non-printable control character. A value joined with it must not contain this
    /// character itself, or the columns shift.
    /// </summary>
    public const char SpaltenSeparator = '\x0001';

    /// <summary>
    /// Read once when the class is first used. Later changes to Settings.Default are not seen
    /// through these fields.
    /// </summary>
    public static readonly string UrlSolratia = Solratia.dakota.Properties.Settings.Default.UrlSolratia;

    public static readonly string UrlStammdaten = Solratia.dakota.Properties.Settings.Default.UrlStammdaten;

    public static readonly string UrlSchluesselVerzeichnisAg = Solratia.dakota.Properties.Settings.Default.UrlSchluesselVerzeichnisAg;

    public static readonly string UrlSchluesselVerzeichnisLe = Solratia.dakota.Properties.Settings.Default.UrlSchluesselVerzeichnisLe;

    public static readonly string UrlTrustcenter = Solratia.dakota.Properties.Settings.Default.UrlTrustcenter;

    public static readonly string UrlTrustcenterFaq = Solratia.dakota.Properties.Settings.Default.UrlTrustcenterFaq;

    public static readonly string UrlTrustcenterHotline = Solratia.dakota.Properties.Settings.Default.UrlTrustcenterHotline;

    public static readonly string UrlTrustcenterInfo = Solratia.dakota.Properties.Settings.Default.UrlTrustcenterInfo;

    public static readonly string UrlOnlineAntragsverfolgung = Solratia.dakota.Properties.Settings.Default.UrlOnlineAntragsverfolgung;

    /// <summary>
    /// The last entry is an option label, not a question. Code that picks the own-question case by
    /// position needs it to stay last.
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
    /// With the value 1, a transfer is tried only once.
    /// </summary>
    public const int MaxmimaleAnzahlUeberragungsVersuche = 1;

    /// <summary>
    /// Interval in days between backups.
    /// </summary>
    public const long BackupAlleTageAusfuehren = 30;

    /// <summary>
    /// Number of days before expiry from which a warning is shown.
    /// </summary>
    public const long MindestAnzahlDerWarntage = 10;

    /// <summary>
    /// Together with the minimum of 500 and the step of 250, the maximum is reached exactly: 500 +
    /// 19 * 250 = 5250, which gives 20 selectable sizes.
    /// </summary>
    public const int KurzprotokollMaximaleAnzahl = 5250;

    public const int KurzprotokollMinimaleAnzahl = 500;

    public const int KurzprotokollDifferenzAnzahl = 250;

    /// <summary>
    /// Fixed lengths of name parts. Values of another length do not fit these fields.
    /// </summary>
    public const int DATEINAME_LENGTH = 8;

    public const int P7_P10_LENGTH = 8;

    public const int FILENUMBER_LENGTH = 6;

    /// <summary>
    /// Counts failed registration attempts. The attempt that reaches this number is the last one
    /// allowed.
    /// </summary>
    public const int MaximaleAnzahlFehlgeschlagenerRegistrierVersuche = 2;

    /// <summary>
    /// Being const, this value is copied into every referencing assembly at compile time. Those
    /// assemblies must be rebuilt after a change.
    /// </summary>
    public const string KennwortSalt = "<KENNWORT_SALT>";

    public const string KassenArtSonstige = "Sonstige";

    #region Kurzprotokoll

    /// <summary>
    /// Protokolleintraege werden loeschen, wenn diese Groesse die Protokolldatei erreicht
    /// </summary>
    public const long MaximaleGroesseDerProtokollDatei = 768 /* 1024*3/4 */;

    /// <summary>
    /// Beim loeschen von Protokolleintraegen wird die Datei bis auf diese Groesse reduziert
    /// </summary>
    public const long KuerzeProtokollDateiAuf = 512 /* == 1024/2 */;

    #endregion

    #region Updatehinweis

    /// <summary>
    /// Maximale Anzahl der Tage zwischen 2 Anzeigen des Updatehinweises
    /// </summary>
    public const int HinweisAufProgrammupdateAlleTage = 7;

    #endregion

    /// <summary>
    /// Maximale Anzahl der Zeichen in einer RueckmeldungsID
    /// </summary>
    public const long MaximaleLaengeResponseId = 20;

    public static class eXTra
    {
        #region Enumerationen

        /// <summary>
        /// Aufzaehlung der moeglichen eXTra-Sever
        /// </summary>
        public enum eXTraServerType
        {
            [Description("Unbekannt")]
            Unbekannt = 0,

            /// <summary>
            /// The external short name differs from the internal one: GKVKomServer is "GKV" here
            /// but "KOSER" in GetExtraServerKuerzel, and DRV is "DRV" here but "SOFORT" there.
            /// </summary>
            [Description("GKV")]
            GKVKomServer = 1,

            [Description("DRV")]
            DRV = 2,

            [Description("EUBP")]
            DRVeuBP = 3,

            [Description("DSVV")]
            DRVDSVV = 4,

            [Description("RVBEA")]
            rvBEA = 5,

            /// <summary>
            /// OSTC has no Description attribute. Only GetExtraServerKuerzel knows it ("OSTC");
            /// GetExtraServerKuerzelExtern and GetExtraServerBezeichnung fall through to
            /// string.Empty for it.
            /// </summary>
            OSTC = 6
        }

        /// <summary>
        /// Aufzaehlung der moeglichen Rueckmeldungen
        /// </summary>
        public enum ResponseTyp
        {
            /// <summary>
            /// Ok is 0 here but 1 in ReportTyp. Values of the two enums must not be compared
            /// numerically.
            /// </summary>
            Ok = 0,
            Fehler = 1
        }

        /// <summary>
        /// Aufzaehlung der moeglichen Report-Typen
        /// </summary>
        public enum ReportTyp
        {
            UnbekannterFehler = 0,
            Ok = 1,
            Information = 2,
            Warnung = 3,
            Fehler = 4,
        }

        /// <summary>
        /// Aufzaehlung der moeglichen Fehlerursachen (vgl. XMTI-Spezifikation, Kapitel 1.9.2)
        /// </summary>
        public enum FehlerReasons
        {
            /// <summary>
            /// Unbekannt
            /// </summary>
            UnbekannterFehler = 0,
            /// <summary>
            /// Der Dienst des Kommunikationsservers ist temporaer nicht verfuegbar. Bitte probieren Sie es spaeter noch einmal
            /// </summary>
            DienstIstTemporaerNichtVerfuegbar = 1,
            /// <summary>
            /// Der Dienst des Kommunikationsservers ist nicht verfuegbar
            /// </summary>
            DienstIstNichtVerfuegbar = 2,
            /// <summary>
            /// Der Dienst des Kommunikationsservers hat ein Fehler verursacht
            /// </summary>
            DienstFehler = 3,
            /// <summary>
            /// Die Anfrage wurde vom Dienst des Kommunikationsservers mit einer Fehlermeldung abgelehnt
            /// </summary>
            UngueltigeAnfrage = 4,
            /// <summary>
            /// Es ist ein unspezifischer Fehler aufgetreten
            /// </summary>
            UnspezifischerFehler = 5
        }

        /// <summary>
        /// Gibt die Bezeichnung des Kuerzels des entsprechenden eXTra-Servers zurueck
        /// </summary>
        /// <param name="extraServer">gesuchter eXTra-Server-Typ</param>
        /// <returns>Kuerzel des eXTra-Servers</returns>
        public static string GetExtraServerKuerzel(eXTraServerType extraServer) =>
            extraServer switch
            {
                eXTraServerType.GKVKomServer => "KOSER",
                eXTraServerType.DRV => "SOFORT",
                eXTraServerType.DRVDSVV => "DSVV",
                eXTraServerType.DRVeuBP => "EUBP",
                eXTraServerType.rvBEA => "RVBEA",
                eXTraServerType.OSTC => "OSTC",
                _ => string.Empty,
            };

        /// <summary>
        /// Gibt die Bezeichnung des Kuerzels des entsprechenden eXTra-Servers zurueck
        /// </summary>
        /// <param name="extraServer">gesuchter eXTra-Server-Typ</param>
        /// <returns>Kuerzel des eXTra-Servers</returns>
        public static string GetExtraServerKuerzelExtern(eXTraServerType extraServer) =>
            extraServer switch
            {
                eXTraServerType.GKVKomServer => SolratiaFunctions.GetEnumDescription(extraServer),
                eXTraServerType.DRV => SolratiaFunctions.GetEnumDescription(extraServer),
                eXTraServerType.DRVDSVV => SolratiaFunctions.GetEnumDescription(extraServer),
                eXTraServerType.DRVeuBP => SolratiaFunctions.GetEnumDescription(extraServer),
                eXTraServerType.rvBEA => SolratiaFunctions.GetEnumDescription(extraServer),
                _ => string.Empty,
            };

        /// <summary>
        /// Gibt die Bezeichnung des entsprechenden eXTra-Servers zurueck.
        /// </summary>
        /// <param name="extraServer">gesuchter eXTra-Server-Typ</param>
        /// <returns>Bezeichnung des eXTra-Servers</returns>
        public static string GetExtraServerBezeichnung(Konstanten.eXTra.eXTraServerType extraServer) =>
            extraServer switch
            {
                eXTraServerType.GKVKomServer => "GKV-Kommunikationsserver",
                eXTraServerType.DRV => "Kommunikationsserver der DSRV (allgemeine Verfahren)",
                eXTraServerType.DRVDSVV => "Kommunikationsserver der DSRV (Anfragen von Versicherungsnummern)",
                eXTraServerType.DRVeuBP => "Kommunikationsserver der DSRV (euBP)",
                eXTraServerType.rvBEA => "Kommunikationsserver der DSRV (rvBEA)",
                _ => string.Empty,
            };

        /// <summary>
        /// UnbekannterFehler, and any value outside the enum, fall to the default text, so this
        /// never returns null.
        /// </summary>
        public static string BeschreibungDerFehlerUrsache(FehlerReasons reason) =>
            reason switch
            {
                FehlerReasons.DienstIstTemporaerNichtVerfuegbar => "Der Dienst des Kommunikationsservers ist derzeit nicht verfügbar. Bitte probieren Sie es später noch einmal.",
                FehlerReasons.DienstIstNichtVerfuegbar => "Der Dienst des Kommunikationsservers ist nicht verfügbar.",
                FehlerReasons.DienstFehler => "Der Dienst des Kommunikationsservers hat ein Fehler verursacht.",
                FehlerReasons.UngueltigeAnfrage => "Die Kommunikationsserver-Anfrage wurde mit einer Fehlermeldung abgelehnt.",
                FehlerReasons.UnspezifischerFehler => "Es ist ein unspezifischer Kommunikationsserver-Fehler aufgetreten.",
                _ => "Es ist ein unbekannter Kommunikationsserver-Fehler aufgetreten.",
            };

        #endregion
    }

    /// <summary>
    /// Aktion, mit der eine Datei verarbeitet wird
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Values are explicit. Any stored or compared integer keeps its meaning only if new
        /// members take new numbers instead of reusing existing ones.
        /// </summary>
        Unbekannt = 0,
        DateiGeprueft = 1,
        DateiVerschluesselt = 2,
        DateiUebertragen = 3,
        DateiErneutUebertragen = 4,
        DateiEmpfangen = 5,
        DateiEntschluesselt = 6,
        StatusabfrageAusgefuehrt = 7,
        EmpfangsquittungUebertragen = 8,
        DateiArchiviert = 9,
        DateiBeimExtraServerBestaetigt = 10,
        DateiQuittiert = 11,
        ZertifizierungsAntragStellen = 12,
        ZertifizierungsFolgeAntragStellen = 13,
        ZertifizierungsAntragBestaetigt = 14,
        ZertifizierungsAntwortEinlesen = 15,
        TechnischerFehler = 16
    }

    /// <summary>
    /// Aufzaehlung der unterstuetzen Komprimierungsverfahren
    /// </summary>
    public enum Kompressionsverfahren
    {
        Unbekannt = 0,
        NichtKomprimiert = 1,
        Gzip = 2,
        Zip = 3,
        Jet = 4
    }
    /// <summary>
    /// Dateiformate
    /// </summary>
    public enum FileType
    {
        Unbekannt = 0,
        /// <summary>
        /// Datei ist eine Nutzdatendatei
        /// </summary>
        NutzdatenDatei = 1,
        /// <summary>
        /// Datei ist eine Auftragssatzdatei einer Nutzdatendatei
        /// </summary>
        AuftragsSatzDateiDerNutzdatenDatei = 2,
        /// <summary>
        /// Datei ist eine verschluesselte Datei
        /// </summary>
        VerschluesselteDatei = 3,
        /// <summary>
        /// Datei ist eine Auftragssatzdatei einer verschluesselten Datei
        /// </summary>
        AuftragsSatzDateiDerVerschluesseltenDatei = 4,
        /// <summary>
        /// Datei ist eine eXTra-Statusabfrage-Datei
        /// </summary>
        ExtraStatusabfrage = 5,
        /// <summary>
        /// Datei ist eine eXTra-Quittungs-Datei
        /// </summary>
        ExtraQuittung = 6,
        /// <summary>
        /// Datei ist eine Auftragssatzdatei ohne zugehoerige Nutzdatendatei
        /// </summary>
        AuftragsSatzDateiOhneNutzdatenDatei = 7,
        /// <summary>
        /// Datei ist eine Nutzdatendatei ohne zugehoerige Auftragssatzdatei zur Identifikation der Datei
        /// </summary>
        NutzdatenDateiOhneAuftragssatzDatei = 8,
        /// <summary>
        /// Datei ist ein Zertifizierungsantrag
        /// </summary>
        ZertifizierungsAntrag = 9,
        /// <summary>
        /// Technischer Fehler
        /// </summary>
        TechnischerFehler = 10,
    }

    /// <summary>
    /// Restore Prueferbeinisse
    /// </summary>
    public enum RestorePruefErgebnis
    {
        /// <summary>
        /// Unerwarteter Fehler
        /// </summary>
        Fehler = 0,
        /// <summary>
        /// IDs passen nicht zueinander, ein wiederherstellen ist aber nicht notwendig.
        /// </summary>
        IdsSindVerschieden = 1,
        /// <summary>
        /// Status ist niedriger als der zuvor, ein wiederherstellen ist aber nicht notwendig.
        /// </summary>
        StatusDerSicherungIstNiedriger = 2,
        /// <summary>
        /// Zertifikate passen nicht zueinander, ein wiederherstellen ist aber nicht notwendig.
        /// </summary>
        ZertifikateSindVerschieden = 3,
        /// <summary>
        /// Die ID ist nicht im Standard Verzeichnis, ist aber im anderen Verzeichnis vorhanden.
        /// </summary>
        IdInAnderemVerzeichnis = 4,
        /// <summary>
        /// Alles prima
        /// </summary>
        Ok = 5
    }

    /// <summary>
    /// Erlaubte Zeichensaetze einer Auftragssatzdatei (siehe AS-Spezifikation, 'Zeichenkonvention' )
    /// </summary>
    public enum ZeichensatzAufragssatzdatei
    {
        /// <summary>
        /// No explicit values, so I1 = 0 through U8 = 7. Inserting a member shifts the numbers of
        /// all later ones. The member names are the codes themselves and must keep this exact
        /// spelling.
        /// </summary>
        I1,
        I5,
        I7,
        I8,
        EB,
        P8,
        BI,
        U8
    }

    /// <summary>
    /// Exit-codes für DaKoTA
    /// </summary>
    public static class ExitCodes
    {
        /// <summary>
        /// Exit codes im Zusammenhang mit der Ausführung eines Assistenten
        /// </summary>
        public static class AssistentStarten
        {
            /// <summary>
            /// Exit codes are not unique across groups. 6 stands for SicherungEingelesen,
            /// ZertifikatBeantragt and Gemeinsam.Abbruch, so the number alone does not tell these
            /// outcomes apart.
            /// </summary>
            public const int SicherungEingelesen = 6;
            public const int Unkonfiguriert = 10;
            public const int ZertifikatBeantragt = 6;
        }

        /// <summary>
        /// Unkonfiguriert is 10 in some groups and 20 in others. Callers must use the constant of
        /// the matching group, not a shared value.
        /// </summary>
        public static class AnnahmestellenEinlesen
        {
            public const int ZertifikatBeantragt = 6;
            public const int Unkonfiguriert = 20;
        }

        public static class BackupErstellen
        {
            public const int Fehler = 20;
            public const int Unkonfiguriert = 20;
        }

        public static class Gemeinsam
        {
            public const int Ok = 0;

            public const int Abbruch = 6;

            public const int Unkonfiguriert = 10;

            public const int FalscherAufruf = 14;

            public const int Fehler = 16;

            public const int WirdBereitsAusgefuehrt = 18;
        }

        /// <summary>
        /// Registration codes lie from 21 upward and do not overlap with Gemeinsam.
        /// </summary>
        public static class Registrierung
        {
            public const int RegistriertNichtBestaetigt = 21;
            public const int LizenzGesperrt = 30;
            public const int VerbindungNichtMoeglich = 40;
            public const int Verbindung2MalNichtMoeglich = 41;
            public const int VerbindungsfristUeberschritten = 50;
        }

        /// <summary>
        /// Fehler and DateiNichtVorhanden are both 20 and cannot be told apart by the exit code.
        /// </summary>
        public static class RestoreEinlesen
        {
            public const int Fehler = 20;
            public const int DateiNichtVorhanden = 20;
        }

        public static class StammdatenUpdate
        {
            public const int Unkonfiguriert = 20;
            public const int ZertifikatBeantragt = 6;
        }

        public static class StandardZertifikatAuswaehlenOderSetzen
        {
            public const int Unkonfiguriert = 10;
            public const int ZertifikatBeantragt = 10;
            public const int ZertifikatNichtVorhanden = 20;
        }

        /// <summary>
        /// VerarbeitenNichtMoeglich shares 14 with Gemeinsam.FalscherAufruf.
        /// </summary>
        public static class Verarbeiten
        {
            public const int KeineDateiVorhanden = 2;
            public const int VerarbeitungTeilweiseFehlgeschlagen = 4;
            public const int VerarbeitungMitWarnungen = 5;
            public const int Unkonfiguriert = 10;
            public const int VerarbeitenNichtMoeglich = 14;
        }

        public static class VersandartAendern
        {
            public const int Unkonfiguriert = 20;
        }

        public static class ZertifikatErstellen
        {
            public const int Unkonfiguriert = 20;
        }

        public static class ZertifikateVerwalten
        {
            public const int Unkonfiguriert = 10;
        }

        public static class ZertifikatsAntragVonKopie
        {
            public const int Unkonfiguriert = 10;
        }

        /// <summary>
        /// FertigKonfiguriert equals Gemeinsam.Ok (0). The remaining codes here are distinct from
        /// one another.
        /// </summary>
        public static class ZertifikatsStatusAbfragen
        {
            public const int FertigKonfiguriert = 0;
            public const int ZertifikatLaeuftInnerhalbDerFristAb = 1;
            public const int ZertifikatBeantragt = 9;
            public const int Unkonfiguriert = 10;
            public const int NachfolgeZertifikatBeantragt = 90;
            public const int HinweisAufStammdatenUpdate = 100;
            public const int HinweisAufSicherung = 200;
        }

        public static class ZertifizierungsAntwortEinlesen
        {
            public const int Unkonfiguriert = 20;
        }
    }

    /// <summary>
    /// Alle vom ZertifikatsAssistenten unterstuetzte Zertifizierungsantraege
    /// </summary>
    public static class ZertifizierungsAntrag
    {
        /// <summary>
        /// This hint text describes the pattern on the next member but one and must be changed
        /// together with it.
        /// </summary>
        public const string NurBuchstabenZiffernSlashLeerzeichenMinusHinweis = @"""A""-""Z"", ""a""-""z"", ""0""-""9"", ""/"", Leerzeichen und ""-""";

        /// <summary>
        /// Because of the * quantifier an empty string matches. In .NET, $ also matches before a
        /// final "\n", so one trailing newline passes as well.
        /// </summary>
        public const string NurBuchstabenZiffernSlashLeerzeichenMinus = @"^[0-9a-zA-Z/ \-]*$";

        public const string NurBuchstabenSlashLeerzeichenMinusKeinZiffernHinweis = @"""A""-""Z"", ""a""-""z"", ""/"", Leerzeichen und ""-""";

        public const string NurBuchstabenSlashLeerzeichenMinusKeinZiffern = @"^[a-zA-Z/ \-]*$";

        /// <summary>
        /// Only the ASCII digits 0-9 are excluded. The empty string matches.
        /// </summary>
        public const string KeinZiffern = @"^[^0-9]*$";
    }

    /// <summary>
    /// Enthaelt die Maximale Laengen von Feldern bei der Registrierung der Fachapplikation
    /// </summary>
    public static class MaximalLaengen
    {
        public const int Anrede = 10;
        public const int Vorname = 30;
        public const int Nachname = 100;
        public const int Institution = 80;
        public const int Strasse = 50;
        public const int HausNummer = 10;
        public const int Land = 3;
        public const int Postleitzahl = 10;
        public const int Postfach = 10;
        public const int Ort = 40;
        public const int Telefon = 25;
        public const int Telefax = 25;
        public const int EmailAdresse = 321;
        public const int KundenKennwort = 20;
        /// <summary>
        /// Together with MindestLaengen.Kennwort, a password has 6 to 9 characters.
        /// </summary>
        public const int Kennwort = 9;
        public const int SicherheitsFrage = 128;
        /// <summary>
        /// Together with MindestLaengen.SicherheitsAntwort, an answer has 3 to 20 characters.
        /// </summary>
        public const int SicherheitsAntwort = 20;
        public const int AnsprechpartnerUndFirma = 88;
        public const int Softwarehaus = 40;
        public const int Fachanwendung = 40;
        public const int Lizenznummer = 8;
    }

    /// <summary>
    /// Enthaelt die Mindestlaengen
    /// </summary>
    public static class MindestLaengen
    {
        /// <summary>
        /// Applies only to German postcodes. The upper limit for all countries is
        /// MaximalLaengen.Postleitzahl (10).
        /// </summary>
        public const int PostleitzahlDeutschland = 5;
        public const int Kennwort = 6;
        public const int SicherheitsAntwort = 3;
    }
  }
}
