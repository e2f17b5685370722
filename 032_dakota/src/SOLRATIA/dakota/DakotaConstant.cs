namespace Solratia.dakota
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    using Solratia.Common;

    /// <summary>
    /// Konstanten
    /// </summary>
    public static class DakotaConstant
    {
        /// <summary>
        /// Spaltensparator
        /// </summary>
        public const char SpaltenSeparator = (char)1;

        /// <summary>
        ///  Maximale Anzahl der Übertragungsversuche
        /// </summary>
        public const int MaxmimaleAnzahlUeberragungsVersuche = 1;

        /// <summary>
        /// Anzahl der Tage nach deren Ablauf ein Backup automatisch erstellt wird
        /// </summary>
        public const long BackupAlleTageAusfuehren = 30;

        /// <summary>
        /// Mindestalter in Tagen in dem ein neues Update veröffentlich werden soll, damit die Warntage erscheinen.
        /// </summary>
        public const long MindestAnzahlDerWarntage = 10;

        /// <summary>
        /// Maximale Anzahl der Zeilen in einem Kurzprotokoll
        /// </summary>
        public const int KurzprotokollMaximaleAnzahl = 5250;

        /// <summary>
        /// Minimale Anzahl der Zeilen in einem Kurzprotokoll
        /// </summary>
        public const int KurzprotokollMinimaleAnzahl = 500;

        /// <summary>
        /// Anzahl der Zeilen, die gelöscht wird, wenn das Kurzprotokoll voll ist
        /// </summary>
        public const int KurzprotokollDifferenzAnzahl = 250;

        /// <summary>
        /// Länge des Dateinamen.
        /// </summary>
        public const int DATEINAME_LENGTH = 8;

        /// <summary>
        /// Länge der P7 beziehungsweise P10 Nummer.
        /// </summary>
        public const int P7_P10_LENGTH = 8;

        /// <summary>
        /// Länge Transfernummer.
        /// </summary>
        public const int TRANSFERNUMBER_LENGTH = 3;

        /// <summary>
        /// Länge des Felde Dateinummer.
        /// </summary>
        public const int FILENUMBER_LENGTH = 6;

        /// <summary>
        /// Die Maximale Anzahl der fehlgeschlagenen Anmeldeversuche.
        /// </summary>
        public const int MaximaleAnzahlFehlgeschlagenerRegistrierVersuche = 2;

        /// <summary>
        /// Salt zur Verschlüsselung des Kennworts.
        /// </summary>
        public const string KennwortSalt = "PASSWORD_SALT_PLACEHOLDER";

        /// <summary>
        /// Die Maximallänge der Datei Protokoll in KB.
        /// </summary>
        public const long MaximaleGroesseDerProtokollDatei = 768;

        /// <summary>
        /// Auf Größe kürze die Datei Protokoll
        /// </summary>
        public const long KuerzeProtokollDateiAuf = 512;

        /// <summary>
        /// Nach wie viele Tage soll dem Nutzer einen Hinweis auf ein DaKoTA Update angezeigt werden.
        /// </summary>
        public const int HinweisAufProgrammupdateAlleTage = 7;

        /// <summary>
        /// Die Sonstige Kassenart
        /// </summary>
        public const string KassenArtSonstige = "Sonstige";

        /// <summary>
        /// Gets the format provider.
        /// </summary>
        public static IFormatProvider FormatProvider
        {
            // CultureInfo.GetCultureInfo returns a cached read-only instance, so repeated gets do
            // not build a new culture each time.
            get
            {
                // German culture formats numbers with ',' as the decimal and '.' as the group
                // separator. For example, 1234.5 with "N1" becomes "1.234,5", and dates come out
                // as day.month.year. Parsing text produced with another culture through this
                // provider can therefore misread numbers.
                return CultureInfo.GetCultureInfo("de-DE");
            }
        }

        /// <summary>
        /// Gets the standard encoding.
        /// </summary>
        /// <value>
        /// The standard encoding.
        /// </value>
        public static Encoding StandardEncoding
        {
            // A new lookup happens on every get. Callers that encode in a loop can hold the
            // returned instance.
            get
            {
                // ISO-8859-1 stores every character as exactly one byte, and bytes 0 to 255 map to
                // the code points of the same value. For example, "Müller" encodes to 6 bytes,
                // with 'ü' as 0xFC. Characters outside Latin-1, such as '€', cannot be represented
                // and are replaced on encoding.
                return Encoding.GetEncoding("ISO-8859-1");
            }
        }

        #region Änderung KundenID
        /// <summary>
        /// Gets or sets TrustCenter.
        /// </summary>
        public static string TrustCenter = "Trust Center";

        /// <summary>
        /// Gets or sets TrustCenters.
        /// </summary>
        public static string TrustCenters = "Trust Centers";

        /// <summary>
        /// Gets or sets SolratiaTrustCenter.
        /// </summary>
        public static string SolratiaTrustCenter = "SOLRATIA Trust Center";

        /// <summary>
        /// Gets or sets SolratiaTrustCenters.
        /// </summary>
        public static string SolratiaTrustCenters = "SOLRATIA Trust Centers";

        /// <summary>
        /// Gets or sets the SolratiaRegistrierungsPortal.
        /// </summary>
        public static string SolratiaRegistrierungsPortal = "SOLRATIA Registrierungsportal";

        /// <summary>
        /// Gets or sets the AntragsuploadUrl.
        /// </summary>
        public static string AntragsuploadUrl = "https://www.zertifikate.example/zap";

        /// <summary>
        /// Gets or sets UrlSolratia.
        /// </summary>
        public static readonly string UrlSolratia = Properties.Settings.Default.UrlSolratia;

        /// <summary>
        /// Gets or sets UrlStammdaten.
        /// </summary>
        public static readonly string UrlStammdaten = Properties.Settings.Default.UrlStammdaten;

        /// <summary>
        /// Gets or sets UrlSchluesselVerzeichnis.
        /// </summary>
        public static readonly string UrlSchluesselVerzeichnis = Properties.Settings.Default.UrlSchluesselVerzeichnis;

        /// <summary>
        /// Gets or sets TrustCenter URL.
        /// </summary>
        public static readonly string UrlTrustcenter = Properties.Settings.Default.UrlTrustcenter;

        /// <summary>
        /// Gets or sets TrustCenter FAQ URL.
        /// </summary>
        public static readonly string UrlTrustcenterFaq = Properties.Settings.Default.UrlTrustcenterFaq;

        /// <summary>
        /// Gets or sets TrustCenter hotline URL.
        /// </summary>
        public static readonly string UrlTrustcenterHotline = Properties.Settings.Default.UrlTrustcenterHotline;

        /// <summary>
        /// Gets or sets TrustCenter info URL.
        /// </summary>
        public static readonly string UrlTrustcenterInfo = Properties.Settings.Default.UrlTrustcenterInfo;

        /// <summary>
        /// Gets or sets TrustCenter antragsverfolgung.
        /// </summary>
        public static readonly string UrlOnlineAntragsverfolgung = Properties.Settings.Default.UrlOnlineAntragsverfolgung;

        /// <summary>
        /// Gets or sets TrustCenter registrierung.
        /// </summary>
        public static readonly string UrlRegistrierungsPortal = Properties.Settings.Default.UrlRegistrierungsPortal;
        #endregion

        /// <summary>
        /// Gets or sets Sicherheitsfragen.
        /// </summary>
        public static readonly string[] Sicherheitsfragen = 
        {       
            "Wer war Ihr Held in der Kindheit?",
            "Was ist Ihr Lieblingsauto?",
            "Wie lautet der Geburtsname Ihrer Mutter?",
            "Wie war der Name Ihres ersten Haustieres?",
            "Was ist Ihre Lieblingsfarbe?",
            "Eigene Sicherheitsfrage formulieren",
        };

        #region Typen
        /// <summary>
        /// Enthält die Dakota Action Typen
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            /// Unbekannt
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// Datei geprüft
            /// </summary>
            DateiGeprueft = 1,

            /// <summary>
            /// Datei verschlüsselt
            /// </summary>
            DateiVerschluesselt = 2,

            /// <summary>
            /// Datei übertragen
            /// </summary>
            DateiUebertragen = 3,

            /// <summary>
            /// Datei erneut übertragen
            /// </summary>
            DateiErneutUebertragen = 4,

            /// <summary>
            /// Datei empfangen
            /// </summary>
            DateiEmpfangen = 5,

            /// <summary>
            /// Datei entschlüsselt
            /// </summary>
            DateiEntschluesselt = 6,

            /// <summary>
            /// Statusabfrage ausgeführt
            /// </summary>
            StatusabfrageAusgefuehrt = 7,

            /// <summary>
            /// Empfangsquittung im Extraserver bestätigt
            /// </summary>
            EmpfangsquittungUebertragen = 8,

            /// <summary>
            /// Datei archiviert
            /// </summary>
            DateiArchiviert = 9,

            /// <summary>
            /// Datei beim Extra-Server bestätigt
            /// </summary>
            DateiBeimExtraServerBestaetigt = 10,

            /// <summary>
            /// Datei quittiert
            /// </summary>
            DateiQuittiert = 11,

            /// <summary>
            ///  Zertifizierungsantrag gestellt
            /// </summary>
            ZertifizierungsAntragStellen = 12,

            /// <summary>
            ///  Zertifizierungsfolgeantrag gestellt
            /// </summary>
            ZertifizierungsFolgeAntragStellen = 13,

            /// <summary>
            ///  Zertifzierungsantrag bestätigt, nur als interner ActionType, da noch vom Extra-Server bearbeitet wird.
            /// </summary>
            ZertifizierungsAntragBestaetigt = 14,

            /// <summary>
            /// Die Antwort des Zertifizerung wurde eingelesen (aka Zertifikat ausstellen)
            /// </summary>
            ZertifizierungsAntwortEinlesen = 15,

            /// <summary>
            /// Erstellt ein Technischer Fehler
            /// </summary>
            TechnischerFehler = 16
        }

        /// <summary>
        /// Enthält die Daten von den generischen Dateitypen.
        /// </summary>
        public enum FileType
        {
            /// <summary>
            /// Unbekannter Dateityp
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// Nutzdatendatei
            /// </summary>
            NutzdatenDatei = 1,

            /// <summary>
            /// Auftragssatzdatei zur Nutzdatendatei
            /// </summary>
            AuftragsSatzDateiDerNutzdatenDatei = 2,

            /// <summary>
            /// Verschlüsselte Datei
            /// </summary>
            VerschluesselteDatei = 3,

            /// <summary>
            /// Auftragssatzdatei zur verschlüsselten Datei
            /// </summary>
            AuftragsSatzDateiDerVerschluesseltenDatei = 4,

            /// <summary>
            /// Extra-Server Datei Statusabfrage
            /// </summary>
            ExtraStatusabfrage = 5,

            /// <summary>
            /// Extra-Server Datei Quittung
            /// </summary>
            ExtraQuittung = 6,

            /// <summary>
            /// Auftragssatzdatei ohne dazugehörige Nutzdatendatei
            /// </summary>
            AuftragsSatzDateiOhneNutzdatenDatei = 7,

            /// <summary>
            /// Nutzdatendatei ohne dazugehöriger Auftragssatzdatei
            /// </summary>
            NutzdatenDateiOhneAuftragssatzDatei = 8,

            /// <summary>
            /// Datensatz Zertifizierungsantrag
            /// </summary>
            ZertifizierungsAntrag = 9,

            /// <summary>
            /// Technischer Fehler
            /// </summary>
            TechnischerFehler = 10
        }

        /// <summary>
        /// Enthält alle Kompressionsverfahren wie zb.: (Zip, Gzip, etc.)
        /// </summary>
        public enum Kompressionsverfahren
        {
            /// <summary>
            /// Unbekannt
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// Nicht komprimiert
            /// </summary>
            NichtKomprimiert = 1,

            /// <summary>
            /// Gzip komprimiert
            /// </summary>
            Gzip = 2,

            /// <summary>
            /// Zip komprimiert
            /// </summary>
            Zip = 3,

            /// <summary>
            /// Jet komprimiert
            /// </summary>
            Jet = 4
        }

        /// <summary>
        /// Gibt die erlaubten Zeichensätze aus der Auftragssatzdatei an.
        /// </summary>
        public enum ZeichensatzAufragssatzdatei
        {
            /// <summary>
            /// I1
            /// </summary>
            I1 = 0,

            /// <summary>
            /// I5
            /// </summary>
            I5 = 1,

            /// <summary>
            /// I7
            /// </summary>
            I7 = 2,

            /// <summary>
            /// I8
            /// </summary>
            I8 = 3,

            /// <summary>
            /// EB
            /// </summary>
            EB = 4,

            /// <summary>
            /// P8
            /// </summary>
            P8 = 5,

            /// <summary>
            /// BI
            /// </summary>
            BI = 6,

            /// <summary>
            /// U8
            /// </summary>
            U8 = 7
        }

        /// <summary>
        /// Enthält die mögliche Ergebnisse der Überprüfung vor einem Datenanschnitt.
        /// </summary>
        public enum RestorePruefErgebnis
        {
            /// <summary>
            /// Ein Fehler ist aufgetrreten
            /// </summary>
            Fehler = 0,

            /// <summary>
            /// Ids sind verschieden
            /// </summary>
            IdsSindVerschieden = 1,

            /// <summary>
            /// Status der Sicherung ist niedriger
            /// </summary>
            StatusDerSicherungIstNiedriger = 2,

            /// <summary>
            /// Zertifikate sind verschieden
            /// </summary>
            ZertifikateSindVerschieden = 3,

            /// <summary>
            /// Prüfung ist i.O. ID Existiert in anderem Verzeichnis
            /// </summary>
            IdInAnderemVerzeichnis = 4,

            /// <summary>
            /// Prüfung ist i.O.
            /// </summary>
            Ok = 5
        }
        #endregion

        #region Maximale Längen
        /// <summary>
        /// Enthält die maximalen Längen der einzelnen Felder
        /// </summary>
        public static class MaximalLaengen
        {
            /// <summary>
            /// Länge des Vornanem
            /// </summary>
            public const int Vorname = 30;

            /// <summary>
            /// Länge des Nachnamen
            /// </summary>
            public const int Nachname = 100;

            /// <summary>
            /// Länge der Firma
            /// </summary>
            public const int Institution = 80;

            /// <summary>
            /// Länge der Straße
            /// </summary>
            public const int Strasse = 50;

            /// <summary>
            /// Länge des der Hausnummer
            /// </summary>
            public const int HausNummer = 10;

            /// <summary>
            /// Länge des Landes
            /// </summary>
            public const int Land = 3;

            /// <summary>
            /// Länge der Postleitzahl
            /// </summary>
            public const int Postleitzahl = 10;

            /// <summary>
            /// Länge des Postfaches
            /// </summary>
            public const int Postfach = 10;

            /// <summary>
            /// Länge der Ort
            /// </summary>
            public const int Ort = 40;

            /// <summary>
            /// Länge der Telefonnummer
            /// </summary>
            public const int Telefon = 25;

            /// <summary>
            /// Länge der Telefaxnummer
            /// </summary>
            public const int Telefax = 25;

            /// <summary>
            /// Länge der EMail Adresse
            /// </summary>
            public const int EmailAdresse = 255;

            /// <summary>
            /// Länge der Kennworts
            /// </summary>
            public const int Kennwort = 9;

            /// <summary>
            /// Länge der Sicherheitsfrage
            /// </summary>
            public const int SicherheitsFrage = 128;

            /// <summary>
            /// Länge der Sicherheitsantwort
            /// </summary>
            public const int SicherheitsAntwort = 20;
            
            /// <summary>
            /// Anspchpartner und Firmenname
            /// </summary>
            public const int AnsprechpartnerUndFirma = 88;

            /// <summary>
            /// Länge der Vorgangsnummer
            /// </summary>
            public const int VorgangsnummerGuid = 40;

            /// <summary>
            /// Länge des Softwarehaus
            /// </summary>
            public const int Softwarehaus = 40;

            /// <summary>
            /// Länge des Fachanwendung
            /// </summary>
            public const int Fachanwendung = 40;

            /// <summary>
            /// Länge der Lizenznummer
            /// </summary>
            public const int Lizenznummer = 8;

            /// <summary>
            /// Länge des Emailadressenfeldes für die Rechnung
            /// </summary>
            public const int EmailRechnung = 255;
        }
        #endregion

        #region Minimale Längen -> StammdatenMeldenSharedViewModel

        /// <summary>
        /// Enthält die minimalen Längen der einzelnen Felder
        /// </summary>
        public static class MindestLaengen
        {
            /// <summary>
            /// Länge der Postleitzahl
            /// </summary>
            public const int PostleitzahlDeutschland = 5;

            /// <summary>
            /// Länge der Kennwort
            /// </summary>
            public const int Kennwort = 6;

            /// <summary>
            /// Länge der Sicherheitsantwort
            /// </summary>
            public const int SicherheitsAntwort = 3;
        }
        #endregion

        #region Zertifizierungsantrag
        /// <summary>
        /// Enthält  Zertifizierungsantrag
        /// </summary>
        public static class ZertifizierungsAntrag
        {
            // "A"-"Z", "a"-"z", "0"-"9", "/", Leerzeichen und "-"
            public const string NurBuchstabenZiffernSlashLeerzeichenMinusHinweis = "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\"";

            /// <summary>
            /// The pattern is anchored at both ends and uses '*', so an empty string matches. "\\-"
            /// is a literal hyphen inside the class. For example, "Haus 3/A-1" matches, while
            /// "Straße" fails on 'ß' and umlauts fail as well. The allowed set must stay in step
            /// with the hint text above, which is shown to the user.
            /// </summary>
            public const string NurBuchstabenZiffernSlashLeerzeichenMinus = "^[0-9a-zA-Z/ \\-]*$";

            // "A"-"Z", "a"-"z", "/", Leerzeichen und "-"
            public const string NurBuchstabenSlashLeerzeichenMinusKeinZiffernHinweis = "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"";

            /// <summary>
            /// Same set as above without digits. "Bad Homburg/Nord" matches, "Köln" fails on 'ö',
            /// and "Linie 3" fails on '3'. An empty string matches.
            /// </summary>
            public const string NurBuchstabenSlashLeerzeichenMinusKeinZiffern = "^[a-zA-Z/ \\-]*$";

            /// <summary>
            /// Rejects only the ASCII digits 0 to 9; every other character, including umlauts and
            /// punctuation, passes. "Müller" matches, "Müller2" does not, and an empty string
            /// matches.
            /// </summary>
            public const string KeinZiffern = "^[^0-9]*$";
        }
        #endregion

        /// <summary>
        /// Exit Codes
        /// </summary>
        /// <remarks>
        /// Abbruch = 6,              Abbruch des Nutzers
        /// Unkonfiguriert =10,       noch nicht konfiguriert
        /// Verarbeitung mit Fehlern fehlgeschlagen= 16,
        /// Falscher Aufruf = 14,     bei falscher Kommandozeile, doc. Kommandozeile mit Fehlermeldung ausgeben
        ///                           4.4.2 Falscher Aufruf des Programms
        /// </remarks>
        public static class ExitCodes
        {
            /// <summary>
            /// Gemeinsame Exit Codes
            /// </summary>
            public static class Gemeinsam
            {
                /// <summary>
                /// Ok
                /// </summary>
                public const int Ok = 0;

                /// <summary>
                /// Abbruch des Nutzers
                /// </summary>
                public const int Abbruch = 6;

                /// <summary>
                /// noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 10;

                /// <summary>
                /// Falscher Aufruf
                /// </summary>
                public const int FalscherAufruf = 14;

                /// <summary>
                /// Fehler
                /// </summary>
                public const int Fehler = 16;

                /// <summary>
                /// Ausführung wird gerade durchgeführt
                /// </summary>
                public const int WirdBereitsAusgefuehrt = 18;
            }

            /// <summary>
            /// Annahmestellen einlesen
            /// </summary>
            public static class AnnahmestellenEinlesen
            {
                /// <summary>
                /// Zertifikat beantragt
                /// </summary>
                public const int ZertifikatBeantragt = 6;

                /// <summary>
                /// Noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 20;
            }

            /// <summary>
            /// Assistenten starten
            /// </summary>
            public static class AssistentStarten
            {
                /// <summary>
                /// Zertifikat beantragt
                /// </summary>
                public const int ZertifikatBeantragt = 6;

                /// <summary>
                /// Die Sicherung ist im System dieses Dakota-Exemplars bereits eingelesen worden
                /// </summary>
                public const int SicherungEingelesen = 6;

                /// <summary>
                /// noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 10;
            }

            /// <summary>
            /// Registrierung
            /// </summary>
            public static class Registrierung
            {
                /// <summary>
                /// Dakota Exemplar ist registriert, aber noch nicht bestätigt
                /// </summary>
                public const int RegistriertNichtBestaetigt = 21;

                /// <summary>
                /// Lizenz gesperrt
                /// </summary>
                public const int LizenzGesperrt = 30;

                /// <summary>
                /// Verbindung nicht möglich
                /// </summary>
                public const int VerbindungNichtMoeglich = 40;

                /// <summary>
                /// Verbindungsversuche bereits 2x fehlgeschlagen
                /// </summary>
                public const int Verbindung2MalNichtMoeglich = 41;

                /// <summary>
                /// Verbindungsfrist überschritten
                /// </summary>
                public const int VerbindungsfristUeberschritten = 50;
            }

            /// <summary>
            /// Backup erstellen
            /// </summary>
            public static class BackupErstellen
            {
                /// <summary>
                /// BackupAtt.xml fehlt,noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 20;

                /// <summary>
                /// Backup fehlgeschlagen
                /// </summary>
                public const int Fehler = 20;
            }

            /// <summary>
            /// Restore einlesen
            /// </summary>
            public static class RestoreEinlesen
            {
                /// <summary>
                /// Datei nicht vorhanden
                /// </summary>
                public const int DateiNichtVorhanden = 20;

                /// <summary>
                /// Restore fehlgeschlagen
                /// </summary>
                public const int Fehler = 20;
            }

            /// <summary>
            /// Versandart ändern
            /// </summary>
            public static class VersandartAendern
            {
                /// <summary>
                /// noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 20;
            }

            /// <summary>
            /// Zertifizierungsantwort einlesen
            /// </summary>
            public static class ZertifizierungsAntwortEinlesen
            {
                /// <summary>
                /// noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 20;
            }

            /// <summary>
            /// Zertifizierungsstatus abfragen
            /// </summary>
            public static class ZertifikatsStatusAbfragen
            {
                /// <summary>
                /// Fertig, konfiguriert
                /// </summary>
                public const int FertigKonfiguriert = 0;

                /// <summary>
                /// Zertifikat läuft innerhalb der Frist ab (&lt;= 30 tage)
                /// </summary>
                public const int ZertifikatLaeuftInnerhalbDerFristAb = 1;

                /// <summary>
                /// Zertifikat beantragt
                /// </summary>
                public const int ZertifikatBeantragt = 9;

                /// <summary>
                /// noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 10;

                /// <summary>
                /// Folgezertifikat wurde bereits beantragt
                /// </summary>
                public const int NachfolgeZertifikatBeantragt = 90;

                /// <summary>
                /// Hinweis auf Stammdatenupdate erforderlich
                /// </summary>
                public const int HinweisAufStammdatenUpdate = 100;

                /// <summary>
                /// Hinweis auf Sicherung notwendig
                /// </summary>
                public const int HinweisAufSicherung = 200;
            }

            /// <summary>
            /// Standardzertifikat auswählen oder setzen
            /// </summary>
            public static class StandardZertifikatAuswaehlenOderSetzen
            {
                /// <summary>
                /// noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 10;

                /// <summary>
                /// Zertifikat beantragt
                /// </summary>
                public const int ZertifikatBeantragt = 10;

                /// <summary>
                /// Angegebene Zertifikat wurde nicht gefunden
                /// </summary>
                public const int ZertifikatNichtVorhanden = 20;
            }

            /// <summary>
            /// Stammdatenupdate
            /// </summary>
            public static class StammdatenUpdate
            {
                /// <summary>
                /// Zertifikat beantragt
                /// </summary>
                public const int ZertifikatBeantragt = 6;

                /// <summary>
                /// noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 20;
            }

            /// <summary>
            /// Verarbeiten
            /// </summary>
            public static class Verarbeiten
            {
                /// <summary>
                /// Keine Dateien vorhanden
                /// </summary>
                public const int KeineDateiVorhanden = 2;

                /// <summary>
                /// Daten konnten nicht komplett verschlüsselt werden
                /// </summary>
                public const int VerarbeitungTeilweiseFehlgeschlagen = 4;

                /// <summary>
                /// Daten erzeugt und mit Warnungen
                /// </summary>
                public const int VerarbeitungMitWarnungen = 5;

                /// <summary>
                /// noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 10;

                /// <summary>
                /// Verarbeitenn nicht möglich
                /// </summary>
                public const int VerarbeitenNichtMoeglich = 14;
            }

            /// <summary>
            /// Zertifikat Erstellen
            /// </summary>
            public static class ZertifikatErstellen
            {
                /// <summary>
                /// noch nicht konfiguriert
                /// </summary>
                public const int Unkonfiguriert = 20;
            }

            /// <summary>
            /// Zertifikate verwalten
            /// </summary>
            public static class ZertifikateVerwalten
            {
                /// <summary>
                ///  untere Exit Code bis Fehlertext
                /// </summary>
                public const int Unkonfiguriert = 10;
            }

            /// <summary>
            ///  Statusabfrage von Folgeantrag
            /// </summary>
            public static class ZertifikatsAntragVonKopie
            {
                /// <summary>
                ///  untere Exit Code bis Fehlertext
                /// </summary>
                public const int Unkonfiguriert = 10;
            }
        }

        #region DaKoTA Extra Server-Typen

        /// <summary>
        /// Definition der DaKoTA-Extra-Server Typen
        /// </summary>
        public static class Extra
        {
            /// <summary>
            /// Liste der aktuell gültigen Extra-Server
            /// </summary>
            /// <returns>Liste als List(ExtraServerType)</returns>
            public static List<ExtraServerType> GetValidExtraServer()
            {
                // A new list is built on every call, so a caller may modify its copy without
                // affecting other callers.
                var result = new List<ExtraServerType>();

                // Enum.GetValues yields members in ascending numeric order, so the list keeps that
                // order. Unbekannt and OSTC are excluded by name because neither is an Obsolete
                // member, so the later check would not remove them.
                var extras =
                    Enum.GetValues(typeof(ExtraServerType))
                        .Cast<ExtraServerType>()
                        .Where(server => server != ExtraServerType.Unbekannt && server != ExtraServerType.OSTC);

                foreach (var server in extras)
                {
                    // Marking a member with [Obsolete] is enough to drop it from this list. With
                    // the current enum only GKV (1), DSRV (6) and KV264 (8) remain, in that order.
                    if (!IsObsolete(server))
                    {
                        result.Add(server);
                    }
                }

                // Never null. The list is empty only if every member other than Unbekannt and OSTC
                // is marked obsolete.
                return result;
            }

            /// <summary>
            /// Prüft, ob ein Enum-Wert veraltet ist.
            /// </summary>
            /// <param name="value">Der zu prüfende Enum-Wert.</param>
            /// <returns>true, wenn der akzeptierte Wert veraltet ist.</returns>
            private static bool IsObsolete(Enum value)
            {
                // For a defined member, ToString() returns the member name, which GetField
                // resolves to the enum's public static field. The value must therefore be a
                // defined member. All values reaching this method come from Enum.GetValues, so
                // that holds here.
                var fieldInfo = value.GetType().GetField(value.ToString());
                // Only ObsoleteAttribute is looked for, whatever its message or error flag. Any
                // Obsolete marking counts.
                var attributes = (ObsoleteAttribute[])fieldInfo.GetCustomAttributes(typeof(ObsoleteAttribute), false);

                // A non-empty attribute array is what marks the member as obsolete. An empty array
                // means the member is current.
                return attributes != null && attributes.Length > 0;
            }

            #region Fehler

            /// <summary>
            /// Liefert die Beschreibung der Fehlerursache.
            /// </summary>
            /// <param name="reason">Der Grund des Fehlers</param>
            /// <returns>Die Rückgabe des Wertes.</returns>
            public static string BeschreibungDerFehlerUrsache(FehlerReasons reason)
            {
                // UnbekannterFehler has no case of its own and shares the default text with any
                // undefined numeric value.
                switch (reason)
                {
                    case FehlerReasons.DienstIstTemporaerNichtVerfuegbar:
                        return
                            "Der Dienst des Kommunikationsservers ist derzeit nicht verfügbar. Bitte probieren Sie es später noch einmal.";
                    case FehlerReasons.DienstIstNichtVerfuegbar:
                        return "Der Dienst des Kommunikationsservers ist nicht verfügbar.";
                    case FehlerReasons.DienstFehler:
                        return "Der Dienst des Kommunikationsservers hat ein Fehler verursacht.";
                    case FehlerReasons.UngueltigeAnfrage:
                        return "Die Kommunikationsserver-Anfrage wurde mit einer Fehlermeldung abgelehnt.";
                    case FehlerReasons.UnspezifischerFehler:
                        return "Es ist ein unspezifischer Kommunikationsserver-Fehler aufgetreten.";
                    // Covers UnbekannterFehler and values outside the enum, so the method always
                    // returns a non-empty text.
                    default:
                        return "Es ist ein unbekannter Kommunikationsserver-Fehler aufgetreten.";
                }
            }
            #endregion

            #region Konvertierung

            /// <summary>
            /// Konvertiert den Extra-Server enum in einen für den Rechenzentrum-String-Wert
            /// </summary>
            /// <param name="extraServer"> Der Extra-Server. </param>
            /// <returns> Der Extra-Server-RZ Kürzel </returns>
            public static string GetExtraServerKuerzel(ExtraServerType extraServer)
            {
                // Each named member maps to a code that the string overload below maps back to the
                // same member. DRV is the exception in naming: its code is "SOFORT", not its
                // Description text "DRV". Unbekannt and any undefined numeric value give an empty
                // string, which the reverse mapping turns back into Unbekannt.
                switch (extraServer)
                {
                    case ExtraServerType.GKV:
                        return "GKV";
                    case ExtraServerType.KV264:
                        return "KV264";
                    case ExtraServerType.DSRV:
                        return "DSRV";
                    case ExtraServerType.OSTC:
                        return "OSTC";

                        // obsolete
                    case ExtraServerType.DRV:
                        // The internal code for DRV is "SOFORT" and differs from its Description
                        // "DRV". The DRVDSVV, DRVeuBP and rvBEA codes match their Description
                        // texts. Swapping this method with the external variant therefore changes
                        // the DRV result.
                        return "SOFORT";
                    case ExtraServerType.DRVDSVV:
                        return "DSVV";
                    case ExtraServerType.DRVeuBP:
                        return "EUBP";
                    case ExtraServerType.rvBEA:
                        return "RVBEA";
                    default:
                        // Unbekannt and undefined numeric values give an empty string.
                        return string.Empty;
                }
            }

            /// <summary>
            /// Konvertiert den Extra-Server-RZ Kürzelt in ein enum.
            /// </summary>
            /// <param name="extraServer"> Das RZ-Kürzel </param>
            /// <returns> Die Extra-Server-Typ </returns>
            public static ExtraServerType GetExtraServerKuerzel(string extraServer)
            {
                // The match is an exact, case-sensitive comparison. "gkv", " GKV", an empty string
                // and null all fall to the default and yield Unbekannt. This overload has the same
                // name as the one above but converts in the opposite direction; the argument type
                // alone selects it.
                switch (extraServer)
                {
                    case "GKV":
                        return ExtraServerType.GKV;
                    case "KV264":
                        return ExtraServerType.KV264;
                    case "DSRV":
                        return ExtraServerType.DSRV;

                        // obsolete
                    case "SOFORT":
                        return ExtraServerType.DRV;
                    case "DSVV":
                        return ExtraServerType.DRVDSVV;
                    case "EUBP":
                        return ExtraServerType.DRVeuBP;
                    case "RVBEA":
                        return ExtraServerType.rvBEA;
                    case "OSTC":
                        // OSTC is accepted here although GetValidExtraServer never offers it. A
                        // stored or received "OSTC" code still maps to its member.
                        return ExtraServerType.OSTC;
                    default:
                        // Any code not listed, including the empty string that the other overload
                        // returns for Unbekannt, maps to Unbekannt.
                        return ExtraServerType.Unbekannt;
                }
            }

            /// <summary>
            /// Konvertiert den Extra-Server enum in einen für den externen Gebrauch (Annahmestellen.XML) String-Wert
            /// </summary>
            /// <param name="extraServer"> Der Extra-Server. </param>
            /// <returns> Der Extra-Server-Externer Kürzel </returns>
            public static string GetExtraServerKuerzelExtern(ExtraServerType extraServer)
            {
                // Only the seven members listed here get an external code. OSTC carries no
                // Description attribute and is not listed, so it returns an empty string, as do
                // Unbekannt and undefined values. A newly added server member needs its own case
                // here, or it silently yields an empty string.
                switch (extraServer)
                {
                    case ExtraServerType.GKV:
                    case ExtraServerType.DRV:
                    case ExtraServerType.DRVDSVV:
                    case ExtraServerType.DRVeuBP:
                    case ExtraServerType.rvBEA:
                    case ExtraServerType.DSRV:
                    case ExtraServerType.KV264:
                        // The obsolete members are still converted so that older entries keep an
                        // external code.
                        return Solratia.Common.SolratiaFunctions.GetEnumDescription(extraServer);
                    default:
                        return string.Empty;
                }
            }

            /// <summary>
            /// Liefert die Bezeichnung des Extra-Servers.
            /// </summary>
            /// <param name="extraServer"> Der Extra-Server. </param>
            /// <returns> Die Extra-Server-Bezeichnung </returns>
            public static string GetExtraServerBezeichnung(ExtraServerType extraServer)
            {
                // Display names exist only for GKV, DSRV and KV264, the same three members
                // GetValidExtraServer currently returns. Obsolete members, OSTC and Unbekannt give
                // an empty string, so a caller showing this text gets a blank label for them.
                switch (extraServer)
                {
                    case ExtraServerType.GKV:
                        return "GKV-Kommunikationsserver";
                    case ExtraServerType.DSRV:
                        return "DSRV-Kommunikationsserver";
                    case ExtraServerType.KV264:
                        return "KV264-Kommunikationsserver";
                    default:
                        // Empty string rather than an exception for every member without a display
                        // name.
                        return string.Empty;
                }
            }

            #endregion Konvertierung

            #region Obsoletes
            /// <summary>
            /// Server Type der DaKoTA Extra-Server.
            /// </summary>
            public enum ExtraServerType
            {
                /// <summary>
                ///  Wird nicht in der Datenbank gespeichert. Dient zur Rückgabe, wenn der Server nicht bestimmt werden konnte.
                /// </summary>
                [Description("Unbekannt")]
                Unbekannt = 0,

                /// <summary>
                /// Gesetzlichen Krankenkassen.
                /// </summary>
                [Description("GKV")]
                GKV = 1, // wird weiterverwendet

                /// <summary>
                /// Deutsche Rentenversicherung.
                /// </summary>
                [Description("DRV")]
                [Obsolete("Eigenschaft ist veraltet.")]
                DRV = 2, // OBESOLETE 1.1.2012: wird aktuell noch in der Datenbank und im Einlesen benutzt (als Dienstleister von rvBea)

                /// <summary>
                /// Europäische Deutsche Rentenversicherung.
                /// </summary>
                [Description("EUBP")]
                [Obsolete("Eigenschaft ist veraltet.")]
                DRVeuBP = 3, // OBESOLETE 1.1.2012: wird aktuell noch in der Datenbank im Einlesen benutzt (als Dienstleister von rvBea)

                /// <summary>
                /// Datenstelle der Deutschen Rentenversicherung für die Dokumentenserver (SOFORT-Server [Dologen])
                /// </summary>
                [Description("DSVV")]
                [Obsolete("Eigenschaft ist veraltet.")]
                DRVDSVV = 4, // OBESOLETE 1.1.2012: wird aktuell noch in der Datenbank im Einlesen benutzt (als Dienstleister von rvBea)

                /// <summary>
                /// Rentenversicherung Bund - Einzelanwender
                /// </summary>
                [Description("RVBEA")]
                [Obsolete("Eigenschaft ist veraltet.")]
                rvBEA = 5, // OBESOLETE 1.1.2012: wird aktuell noch in der Datenbank im Einlesen benutzt

                /// <summary>
                /// Datenstelle der Deutschen Rentenversicherung für die Ersatzkassen
                /// </summary>
                [Description("DSRV")]
                DSRV = 6, // wird weiterverwendet

                /// <summary>
                /// Trust Center Support
                /// </summary>
                OSTC = 7, // wird nicht in der Datenbank gespeichert

                /// <summary>
                /// Kommunikationsserver der gesetzlichen und nicht gesetzlichen Krankenversicherung
                /// </summary>
                [Description("KV264")]
                KV264 = 8
            }

            /// <summary>
            /// Enthält die Fehlerursachen der Antwort eines DaKoTA-Extra-Servers.
            /// </summary>
            public enum FehlerReasons
            {
                /// <summary>
                /// Unbenannt
                /// </summary>
                UnbekannterFehler = 0,

                /// <summary>
                /// Kommunikationsserver-Dienst ist temporär nicht verfügbar
                /// </summary>
                DienstIstTemporaerNichtVerfuegbar = 1,

                /// <summary>
                /// Kommunikationsserver-Dienst ist nicht verfügbar (prüfe Internetverbindung, DNS-Konfiguration, Firewall.)
                /// </summary>
                DienstIstNichtVerfuegbar = 2,

                /// <summary>
                /// Kommunikationsserver-Dienst - Fehler
                /// </summary>
                DienstFehler = 3,

                /// <summary>
                /// Kommunikationsserver Anfrage wurde abgelehnt
                /// </summary>
                UngueltigeAnfrage = 4,

                /// <summary>
                /// unspezifischer Kommunikationsserver-Fehler
                /// </summary>
                UnspezifischerFehler = 5
            }

            /// <summary>
            /// Der Report enthält eine Typ definition.
            /// </summary>
            public enum ReportTyp
            {
                /// <summary>
                /// Unbenannt, interner Fehler aufgetreten
                /// </summary>
                UnbekannterFehler = 0,

                /// <summary>
                /// Report ohne Meldungen
                /// </summary>
                Ok = 1,

                /// <summary>
                /// Report mit Informationen
                /// </summary>
                Information = 2,

                /// <summary>
                /// Report enthält Warnungen
                /// </summary>
                Warnung = 3,

                /// <summary>
                /// Report enthält einen Fehler
                /// </summary>
                Fehler = 4
            }

            /// <summary>
            /// Die Response vom Extra-Server
            /// </summary>
            public enum ResponseTyp
            {
                /// <summary>
                /// Vorgang ohne Fehler beendet
                /// </summary>
                Ok = 0,

                /// <summary>
                /// Vorgang wurde mit Fehler beendet
                /// </summary>
                Fehler = 1
            }
            #endregion

        }

        #endregion DaKoTA Extra Server-Typen
    }
}
