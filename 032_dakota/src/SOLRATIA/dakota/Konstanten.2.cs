using System;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Shared constants for the client. The exit codes are numbers a calling process receives, so
    /// changing a value changes how callers read the result.
    /// </summary>
    public static class Konstanten
    {
        #region Konstanten allgemein

        /// <summary>
        /// Separator is the control character U+0001. Ordinary field text is unlikely to contain
        /// it, so values can be joined and split without escaping.
        /// </summary>
        public const Char SpaltenSeparator = (Char)1;

        public const Int32 MaxmimaleAnzahlUeberragungsVersuche = 1;

        /// <summary>
        /// Regelmässig wird der letzte Backup-Termin mit dem aktuellen Datum verglichen.
        /// Ergibt sich eine Differenz von mehr als X (Tagen) erfolgt ein Mahntext
        /// </summary>
        public const Int64 BackupAlleTageAusfuehren = 30;

        /// <summary>
        /// Einstellung und Konstante kann mit DEV3128 nicht mehr geändert werden.
        /// </summary>
        public const Int64 MindestAnzahlDerWarntage = 10;
        
        /// <summary>
        /// Die Anzahl der Datensätze im Kurzprotokoll darf bei 5250 liegen.
        /// </summary>
        public const int KurzprotokollMaximaleAnzahl = 5250;

        /// <summary>
        /// Wenn wir das maximale Kurzprotkoll 5250 überschreiten, löschen wir ältere
        /// Datensätze bis noch 500 übrig bleiben.
        /// </summary>
        public const int KurzprotokollMinimaleAnzahl = 500;

        /// <summary>
        /// DEV-4858 Analog der Diff-Konstrukt Max - Min aus der Datei Datenbank.
        /// </summary>
        public const int KurzprotokollDifferenzAnzahl = 250;

        /// <summary>
        /// DEV-4849 In der Protokolldatei dürfen max. 768KB stehen.
        /// Wird dieser Größe von 768KB überschritten kürzen wir diese Datei auf 512 KB.
        /// </summary>
        public const Int64 MaximaleGroesseDerProtokollDatei = 768;

        /// <summary>
        /// DEV-4849 s.o.
        /// </summary>
        public const Int64 KuerzeProtokollDateiAuf = 512;

        /// <summary>
        /// DEV-4606 Hinweis kann bis zu Anzahl "Tage" ein Wert 0..30 unterdrückt werden.
        /// </summary>
        public const int HinweisAufProgrammupdateAlleTage = 7;

        /// <summary>
        /// In Anpassung zur SSP 1.97.05, zum 01.10.2019, DEV-7128
        /// </summary>
        public const Int64 MaximaleLaengeResponseId = 20;

        public const String KassenArtSonstige = "Sonstige";
        #endregion

        #region Konstanten Registrierung

        /// <summary>
        /// KennwortSalt fest und darf unter keinen Umständen geändert werden.
        /// </summary>
        public const string KennwortSalt = "<KENNWORT_SALT>";
        public const string BnDummy = "12345678";
        public const string IkDummy = "123456789";
        /// <summary>
        /// DEV-4674 
        /// </summary>
        public const Int32 MaximaleAnzahlFehlgeschlagenerRegistrierVersuche = 2;
        #region Diverse Meldungstexte
        /// <summary>
        /// The array is static readonly, but its elements can still be replaced at run time. The
        /// last entry is the choice to write one's own question, not a question itself.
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
        #endregion //Diverse Meldungstexte

        #endregion Konstanten Registrierung

        #region EnumRestorePruefErgebnis

        /// <summary>
        /// Fehler is 0, so default(RestorePruefErgebnis) and any uninitialised field read as
        /// Fehler, never as Ok.
        /// </summary>
        public enum RestorePruefErgebnis
        {
            Fehler = 0,
            IdsSindVerschieden,
            StatusDerSicherungIstNiedriger,
            ZertifikateSindVerschieden,
            IdInAnderemVerzeichnis,
            Ok
        }

        #endregion EnumRestorePruefErgebnis

        #region Exitcodes

        public static class ExitCodes
        {
            public static class Gemeinsam
            {
                /// <summary>
                /// Es ist kein Fehler aufgetreten
                /// </summary>
                public const Int32 Ok = 0;
                /// <summary>
                /// Eine zuvor gestellte Frage wurde nicht mit ja beantwortet.
                /// </summary>
                public const Int32 Abbruch = 6; /*eccStornieren*/
                /// <summary>
                /// Der Exitcode weist auf eine fehlende dakota.ini hin, auf fehlende boolsche Konfigurationseinträge in
                /// der Tabelle Datei.Konfiguration oder auf fehlende Eintrag in der Tabelle Adresse in der Datenbank.
                /// </summary>
                public const Int32 Unkonfiguriert = 10;
                /// <summary>
                /// Falscher Aufruf des Aufrufparameters
                /// </summary>
                public const Int32 FalscherAufruf = 14;
                /// <summary>
                /// Es ist ein Fehler aufgetreten, im Programm selbst ist ein Fehler aufgetreten.
                /// </summary>
                public const Int32 Fehler = 16;
                /// <summary>
                /// Das Aufrufprogramm ist bereits aktiv.
                /// </summary>
                public const Int32 WirdBereitsAusgefuehrt = 18;
            }
            public static class Registrierung
            {
                public const Int32 RegistriertNichtBestaetigt = 21;
                public const Int32 LizenzGesperrt = 30;
                public const Int32 VerbindungNichtMoeglich = 40;
                public const Int32 Verbindung2MalNichtMoeglich = 41;
                public const Int32 VerbindungsfristUeberschritten = 50;
            }
            public static class AnnahmestellenEinlesen
            {
                /// <summary>
                /// Die externen Daten (annahmeverteilung.xml; applicat.txt) liegen aus Sicherheitsgründen
                /// nicht im Datenaustauschordner, sondern im Programmordner.
                /// Wenn nur einer der beiden Dateien fehlt ist weder eine Installationssicherung,
                /// noch eine unmittelbare Ausführung gestattet.
                /// applicat.txt=Alle Annahmestellen, standard=Unmittelbare Ausführung annahmeverteilung.xml.
                /// </summary>
                public const Int32 Unkonfiguriert = 20;
                /// <summary>
                /// An irgendeiner Stelle bei der Ausführung des Programms wurde festgestellt,
                /// dass ein Zertifikat bereits beantragt wurde.
                /// Während dieses Vorgangs dürfen keine Annahmestellen eingelesen werden.
                /// Siehe BLL DetaillierteFunktionalitaet.doc Kapitel 7
                /// </summary>
                public const Int32 ZertifikatBeantragt = 6;
            }
            public static class AssistentStarten
            {
                /// <summary>
                /// Der Exitcode weist auf eine fehlende dakota.ini hin, auf fehlende boolsche Konfigurationseinträge in
                /// der Tabelle Datei.Konfiguration oder auf fehlende Eintrag in der Tabelle Adresse in der Datenbank.
                /// </summary>
                public const Int32 Unkonfiguriert = 10;
                /// <summary>
                /// An irgendeiner Stelle bei der Ausführung des Programms wurde festgestellt,
                /// dass ein Zertifikat bereits beantragt wurde.
                /// Der Assistent darf währenddessen nicht gestartet werden.
                /// Siehe BLL DetaillierteFunktionalitaet.doc Kapitel 7
                /// </summary>
                public const Int32 ZertifikatBeantragt = 6;
                /// <summary>
                /// Es wurde im vergangenen Lauf des Assistenten eine Sicherung, die durch den Assistenten
                /// erstellt wurde, eingelesen.
                /// Der Assistent darf unter diesen Umständen nicht gestartet werden, siehe auch 
                /// BLL DetaillierteFunktionalitaet.doc Kapitel 7 
                /// </summary>
                public const Int32 SicherungEingelesen = 6;
            }
            public static class RestoreEinlesen
            {
                /// <summary>
                /// Die Sicherungsdatei, von der wieder eingelesen werden soll, existiert nicht.
                /// </summary>
                public const Int32 Fehler = 20;
                /// <summary>
                /// Die Datei restore.dat im aktuellen Verzeichnis ist nicht vorhanden. Die Prüfung, ob der aktuelle Status 
                /// niedriger als der Sicherungsstatus ist, konnte demzufolge nicht erfolgen.
                /// </summary>
                public const Int32 DateiNichtVorhanden = 20;
            }
            public static class BackupErstellen
            {
                public const Int32 Fehler = 20;
                /// <summary>
                /// Das Programm wurde nicht ausgeführt, da die Installationssicherung nicht existiert.
                /// </summary>
                public const Int32 Unkonfiguriert = 20;
            }
            public static class StandardZertifikatAuswaehlenOderSetzen
            {
                /// <summary>
                /// Das von der Registry vorgegebene Standardzertifikat existiert nicht.
                /// </summary>
                public const Int32 ZertifikatNichtVorhanden = 20;
                /// <summary>
                /// Der Exitcode weist auf eine fehlende dakota.ini hin, auf fehlende boolsche Konfigurationseinträge in
                /// der Tabelle Datei.Konfiguration oder auf fehlende Eintrag in der Tabelle Adresse in der Datenbank.
                /// </summary>
                public const Int32 Unkonfiguriert = 10;
                /// <summary>
                /// Same value as Unkonfiguriert in this class, so both cases return 10.
                /// </summary>
                public const Int32 ZertifikatBeantragt = 10;
            }
            public static class ZertifikateVerwalten
            {
                /// <summary>
                /// Der Exitcode weist auf eine fehlende dakota.ini hin, auf fehlende boolsche Konfigurationseinträge in
                /// der Tabelle Datei.Konfiguration oder auf fehlende Eintrag in der Tabelle Adresse in der Datenbank.
                /// </summary>
                public const Int32 Unkonfiguriert = 10;
            }
            public static class StammdatenUpdate
            {
                /// <summary>
                /// Der Exitcode weist auf eine fehlende dakota.ini hin, auf fehlende boolsche Konfigurationseinträge in
                /// der Tabelle Datei.Konfiguration oder auf fehlende Eintrag in der Tabelle Adresse in der Datenbank.
                /// </summary>
                public const Int32 Unkonfiguriert = 20;
                /// <summary>
                /// Die Stammdaten dürfen nicht geändert werden, weil der Wechsel am Ende des Programmlaufes,
                /// mit Erstellung und Einlesung der Sicherung gemacht wird.
                /// </summary>
                public const Int32 ZertifikatBeantragt = 6;
            }
            public static class VersandartAendern
            {
                /// <summary>
                /// Der Exitcode weist auf eine fehlende dakota.ini hin, auf fehlende boolsche Konfigurationseinträge in
                /// der Tabelle Datei.Konfiguration oder auf fehlende Eintrag in der Tabelle Adresse in der Datenbank.
                /// </summary>
                public const Int32 Unkonfiguriert = 20;
            }
            public static class Verarbeiten
            {
                /// <summary>
                /// Der Exitcode weist auf eine fehlende dakota.ini hin, auf fehlende boolsche Konfigurationseinträge in
                /// der Tabelle Datei.Konfiguration oder auf fehlende Eintrag in der Tabelle Adresse in der Datenbank oder
                /// auf ein Programmupdate.
                /// </summary>
                public const Int32 Unkonfiguriert = 10;
                /// <summary>
                /// Values 2, 4 and 5 lie between Ok (0) and the configuration and error codes (10
                /// and up), so callers can order results by severity.
                /// </summary>
                public const Int32 VerarbeitungTeilweiseFehlgeschlagen = 4;
                /// <summary>
                /// Es wurden keine Dateien gefunden, die den ausgewählten Kassen/Versender entsprechen.
                /// </summary>
                public const Int32 KeineDateiVorhanden = 2;
                /// <summary>
                /// Der Exitcode wird teoretisch in diesem Fall zurückgegeben.
                /// </summary>
                public const Int32 VerarbeitungMitWarnungen = 5;
                /// <summary>
                /// Es trat ein Fehller auf, der das Verarbeiten verhinderte.
                /// </summary>
                public const Int32 VerarbeitenNichtMoeglich = 14;
            }
            public static class ZertifikatsAntragVonKopie
            {
                /// <summary>
                /// Der Exitcode weist auf eine fehlende dakota.ini hin, auf fehlende boolsche Konfigurationseinträge in
                /// der Tabelle Datei.Konfiguration oder auf fehlende Eintrag in der Tabelle Adresse in der Datenbank,
                /// wegen einem abgebrochen Zertifikat bzw, wenn die Infotexte nicht aktualisiert werden konnten, da kein
                /// Verbinungsaufbau möglich war.
                /// </summary>
                public const Int32 Unkonfiguriert = 10;
            }
            public static class ZertifikatErstellen
            {
                /// <summary>
                /// Der Exitcode weist auf einen Programmupdate oder auf eine fehlende dakota.ini hin,
                /// auf fehlende boolsche Konfigurationseinträge in
                /// der Tabelle Datei.Konfiguration oder auf fehlende Eintrag in der Tabelle Adresse in der Datenbank,
                /// wegen einem abgebrochen Zertifikat bzw, wenn die Infotexte nicht aktualisiert werden konnten, da kein
                /// Verbinungsaufbau möglich war.
                /// </summary>
                public const Int32 Unkonfiguriert = 20;
            }
            public static class ZertifikatsStatusAbfragen
            {
                /// <summary>
                /// Der Exitcode weist auf eine fehlende dakota.ini hin, auf fehlende boolsche Konfigurationseinträge in
                /// der Tabelle Datei.Konfiguration oder auf fehlende Eintrag in der Tabelle Adresse in der Datenbank.
                /// </summary>
                public const Int32 Unkonfiguriert = 10;
                public const Int32 ZertifikatBeantragt = 9;
                /// <summary>
                /// Bei der Statusabfrage wurde die baldige Ablauf des Zertifikats sehr früh erkannt. Es liegt also ein Hinweis
                /// an den Benutzer vor. Kassenstammdaten bitte ggf. updaten.
                /// </summary>
                public const Int32 ZertifikatLaeuftInnerhalbDerFristAb = 1;
                /// <summary>
                /// Same value as Gemeinsam.Ok. The values 100 and 200 below sit well above the
                /// other codes in this class.
                /// </summary>
                public const Int32 FertigKonfiguriert = 0;
                /// <summary>
                /// An irgendeiner Stelle bei der Ausführung des Programms wurde festgestellt,
                /// dass ein Zertifikat bereits beantragt wurde.
                /// Das tritt nur ein, wenn das Programm läuft, bis der Backup/restore verwendet wurde.
                /// Während dieses Vorgangs und in diesem Fall sind keine Verschlüsselungen zulässig, der aktuelle
                /// Dialog darf nicht starten. (WalkThrough-Phase 15)
                /// Siehe BLL DetaillierteFunktionalitaet.doc Kapitel 7
                /// </summary>
                public const Int32 NachfolgeZertifikatBeantragt = 90;
                /// <summary>
                /// DEV-4130 Hinweis das Zertifikat läuft bald ab. Das neue Zertifikat bitte beantragen.
                /// </summary>
                public const Int32 HinweisAufStammdatenUpdate = 100;
                public const Int32 HinweisAufSicherung = 200;
            }
            public static class ZertifizierungsAntwortEinlesen
            {
                /// <summary>
                /// Exitcode wenn der Aufruf Dialog nicht aufrufen kann, da die Daten 
                /// nicht abgelegt werden können, da der Ausgabeordner nicht definiert werden kann.
                /// </summary>
                public const Int32 Unkonfiguriert = 20;
            }
        }

        #endregion

        /// <summary>
        /// Values run 0 to 7 without gaps. Changing one changes the meaning of every number already
        /// stored for this enum.
        /// </summary>
        public enum ZeichensatzAufragssatzdatei
        {
            // Der Zeichensatz ist I1, gemäß [3], Kap. 2.xxxx.3 Pflegedokumentation (Rev. 1.0 vom 08.07.2004).
            I1 = 0,

            // Der Zeichensatz ist I5, gemäß [3], Kap. 2.xxxx.3 Pflegedokumentation (Rev. 1.0 vom 08.07.2004).
            I5 = 1,

            // Der Zeichensatz ist I7, gemäß [3], Kap. 2.xxxx.3 Pflegedokumentation (Rev. 1.0 vom 08.07.2004).
            I7 = 2,

            // Der Zeichensatz ist I8, gemäß [3], Kap. 2.xxxx.3 Pflegedokumentation (Rev. 1.0 vom 08.07.2004).
            I8 = 3,

            // Der Zeichensatz ist EBCDIC, gemäß [3], Kap. 2.9400.3 Pflegedokumentation (Rev. 1.0 vom 08.07.2004).
            EB = 4,

            // Der Zeichensatz ist I8, gemäß [3], Kap. 2.9400.3 Pflegedokumentation (Rev. 1.0 vom 08.07.2004).
            P8 = 5,

            // Der Zeichensatz ist binär, gemäß [1], Kap. 3.13.3 Statusabfrage zum Datenaustausch (Rev. 2.5.2 vom 20.08.2007).
            BI = 6,

            // Der Zeichensatz ist UTF-8, gemäß [1] Kap. 3.13.3 Statusabfrage zum Datenaustausch (Rev. 2.5.2 vom 20.08.2007).
            U8 = 7
        }

        /// <summary>
        /// Unbekannt is 0, so an unset value reads as unknown rather than as a real method.
        /// </summary>
        public enum Kompressionsverfahren
        {
            Unbekannt = 0,
            NichtKomprimiert = 1,
            Gzip = 2,
            Zip = 3,
            Jet = 4
        }

        #region MaximaleLängen

        /// <summary>
        /// Upper limits for input fields. Land allows 3 characters and EmailAdresse 321.
        /// </summary>
        public static class MaximalLaengen
        {
            public const Int32 Anrede = 10; //#SSP_199
            public const Int32 Vorname = 30;
            public const Int32 Nachname = 100;
            public const Int32 Institution = 80;
            public const Int32 Strasse = 50;
            public const Int32 HausNummer = 10;
            public const Int32 Land = 3;
            public const Int32 Postleitzahl = 10;
            public const Int32 Postfach = 10;
            public const Int32 Ort = 40;
            public const Int32 Telefon = 25;
            public const Int32 Telefax = 25;
            public const Int32 EmailAdresse = 321;
            public const Int32 KundenKennwort = 20;
            /// <summary>
            /// Together with MindestLaengen.Kennwort, a password must have 6 to 9 characters.
            /// </summary>
            public const Int32 Kennwort = 9;
            /// <summary>
            /// Derived from SicherheitsAntwort: 20 + 108 = 128. C# allows a const to use one
            /// declared after it, so changing SicherheitsAntwort also moves this limit.
            /// </summary>
            public const Int32 SicherheitsFrage = MaximalLaengen.SicherheitsAntwort + 108;
            public const Int32 SicherheitsAntwort = 20;
            public const Int32 AnsprechpartnerUndFirma = 88;
            public const Int32 Softwarehaus = 40;
            public const Int32 Fachanwendung = 40;
            public const Int32 Lizenznummer = 8;
        }

        #endregion MaximaleLängen

        #region MinimaleLängen

        /// <summary>
        /// Lower limits that pair with MaximalLaengen. A security answer must have 3 to 20
        /// characters.
        /// </summary>
        public static class MindestLaengen
        {
            /// <summary>
            /// Applies to German postcodes only. The upper limit for all postcodes is
            /// MaximalLaengen.Postleitzahl, which is 10.
            /// </summary>
            public const Int32 PostleitzahlDeutschland = 5;
            public const Int32 Kennwort = 6;
            public const Int32 SicherheitsAntwort = 3;
        }

        #endregion MinimaleLängen

        #region Enum AktionEnum

        /// <summary>
        /// Explicit numbers 0 to 16. Unbekannt is 0, so an unset value never reads as a real
        /// action.
        /// </summary>
        public enum AktionEnum
        {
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
            TechnischerFehler =16
        }

        #endregion Enum AktionEnum

        #region Enum DateiTypEnum

        /// <summary>
        /// Explicit numbers 0 to 10. Unbekannt is 0, so an unset value reads as unknown.
        /// </summary>
        public enum DateiTypEnum
        {
            Unbekannt = 0,
            NutzdatenDatei = 1,
            AuftragsSatzDateiDerNutzdatenDatei = 2,
            VerschluesselteDatei = 3,
            AuftragsSatzDateiDerVerschluesseltenDatei = 4,
            ExtraStatusabfrage = 5,
            ExtraQuittung = 6,
            AuftragsSatzDateiOhneNutzdatenDatei = 7,
            NutzdatenDateiOhneAuftragssatzDatei = 8,
            ZertifizierungsAntrag = 9,
            TechnischerFehler=10
        }

        #endregion Enum DateiTypEnum

        public static class eXTra
        {
            /// <summary>
            /// Internal short name for each server. Unbekannt, or any value without a case, returns
            /// String.Empty.
            /// </summary>
            public static String GetExtraServerKuerzel(eXTraServerTyp extraServer)
            {
                switch (extraServer)
                {
                    case eXTraServerTyp.GKVKomServer:
                        return "KOSER";
                    case eXTraServerTyp.DRV:
                        return "SOFORT";
                    case eXTraServerTyp.DRVDSVV:
                        return "DSVV";
                    case eXTraServerTyp.DRVeuBP:
                        return "EUBP";
                    case eXTraServerTyp.OSTC:
                        return "OSTC";
                    default:
                        return String.Empty;
                }
            }

            /// <summary>
            /// OSTC has no case here or in GetExtraServerBezeichnung, so OSTC and Unbekannt both
            /// return String.Empty. Callers must handle an empty result.
            /// </summary>
            public static String GetExtraServerKuerzelExtern(eXTraServerTyp extraServer)
            {
                switch (extraServer)
                {
                    case eXTraServerTyp.GKVKomServer:
                        return "GKV";
                    case eXTraServerTyp.DRV:
                        return "DRV";
                    case eXTraServerTyp.DRVDSVV:
                        return "DSVV";
                    case eXTraServerTyp.DRVeuBP:
                        return "EUBP";
                    default:
                        return String.Empty;
                }
            }

            public static String GetExtraServerBezeichnung(eXTraServerTyp extraServer)
            {
                switch (extraServer)
                {
                    case eXTraServerTyp.GKVKomServer:
                        return "GKV-Kommunikationsserver";
                    case eXTraServerTyp.DRV:
                        return "Kommunikationsserver der DSRV (allgemeine Verfahren)";
                    case eXTraServerTyp.DRVDSVV:
                        return "Kommunikationsserver der DSRV (Anfragen von Versicherungsnummern)";
                    case eXTraServerTyp.DRVeuBP:
                        return "Kommunikationsserver der DSRV (euBP)";
                    default:
                        return String.Empty;
                }
            }
            /// <summary>
            /// Unbekannter Fehler is 0, so an unset report type reads as an error, never as Ok.
            /// </summary>
            public enum ReportTyp
            {
                UnbekannterFehler = 0,
                Ok = 1,
                Information = 2,
                Warnung = 3,
                Fehler = 4
            }

            /// <summary>
            /// Ok is 0, so an unset response type reads as Ok.
            /// </summary>
            public enum ResponseTyp
            {
                Ok = 0,
                Fehler = 1
            }

            public enum FehlerReasons
            {
                UnbekannterFehler = 0,
                DienstIstTemporaerNichtVerfuegbar = 1,
                DienstIstNichtVerfuegbar = 2,
                DienstFehler = 3,
                UngueltigeAnfrage = 4,
                UnspezifischerFehler = 5
            }

            /// <summary>
            /// Unbekannt is 0. Every other value has a case in GetExtraServerKuerzel, and all but
            /// OSTC have one in the two methods below.
            /// </summary>
            public enum eXTraServerTyp
            {
                Unbekannt = 0,
                GKVKomServer = 1,
                DRV = 2,
                DRVeuBP = 3,
                DRVDSVV = 4,
                OSTC = 5
            }

            /// <summary>
            /// UnbekannterFehler, and any number cast to FehlerReasons without a case, gets the
            /// default "unknown error" text, so this never returns null or an empty string.
            /// </summary>
            public static String BeschreibungDerFehlerUrsache(FehlerReasons reason)
            {
                switch (reason)
                {
                    case FehlerReasons.DienstIstTemporaerNichtVerfuegbar:
                        return "Der Dienst des Kommunikationsservers ist derzeit nicht verfügbar. Bitte probieren Sie es später noch einmal.";
                    case FehlerReasons.DienstIstNichtVerfuegbar:
                        return "Der Dienst des Kommunikationsservers ist nicht verfügbar.";
                    case FehlerReasons.DienstFehler:
                        return "Der Dienst des Kommunikationsservers hat ein Fehler verursacht.";
                    case FehlerReasons.UngueltigeAnfrage:
                        return "Die Kommunikationsserver-Anfrage wurde mit einer Fehlermeldung abgelehnt.";
                    case FehlerReasons.UnspezifischerFehler:
                        return "Es ist ein unspezifischer Kommunikationsserver-Fehler aufgetreten.";
                    default:
                        return "Es ist ein unbekannter Kommunikationsserver-Fehler aufgetreten.";
                }
            }
        }

        public static class ZertifizierungsAntrag
        {
            /// <summary>
            /// The pattern ends in *, so an empty string matches. A required field needs its own
            /// emptiness check. The Hinweis text below lists the allowed characters for messages
            /// and must be kept in step with the pattern.
            /// </summary>
            public const string NurBuchstabenZiffernSlashLeerzeichenMinus =  @"^[0-9a-zA-Z/ \-]*$";
            public const string NurBuchstabenZiffernSlashLeerzeichenMinusHinweis = "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\"";
            /// <summary>
            /// Same as the pattern above but without digits. An empty string still matches.
            /// </summary>
            public const string NurBuchstabenSlashLeerzeichenMinusKeinZiffern = @"^[a-zA-Z/ \-]*$";
            public const string NurBuchstabenSlashLeerzeichenMinusKeinZiffernHinweis = "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"";
            /// <summary>
            /// Matches any text with no digit 0-9, including the empty string. Letters outside A-Z,
            /// punctuation and whitespace all pass.
            /// </summary>
            public const string KeinZiffern = @"^[^0-9]*$";
        }
    }
}
