using System;
using System.Collections.Generic;

using Solratia.dakota.Crypt;

namespace Solratia.dakota
{

    /// <summary>
    /// Besonderheiten verschiedener Versionen
    /// </summary>
    public class EinstellungenOptionen
    {
        /// <summary>
        /// Anzahl der Tage vor Ablauf des Zertifikats hinweisen
        /// Bei Antragserstellung wird das Ablaufdatum des Zertifikats angezeigt
        /// 0 = Hinweis deaktivieren
        /// </summary>
        public int TageVorAblaufDesZertifikatsHinweisen { get; set; }

        /// <summary>
        /// Anzahl der Tage für Hinweis auf neue Stammdaten
        /// 0 = Hinweise ausschalten
        /// </summary>
        public int HinweisAufStammdatenupdateAlleTage { get; set; }

        /// <summary>
        /// Hinweis auf Stammdatenupdate wurde deaktiviert
        /// </summary>
        public bool HinweisAufStammdatenupdateDeaktiviert { get; set; }

        /// <summary>
        /// Stammdatenupdate beim Programmstart durchführen
        /// </summary>
        public bool StammdatenupdateBeimProgrammstart { get; set; }

        /// <summary>
        /// letzte/naechste Hinweis auf Stammdatenupdate
        /// </summary>
        public DateTime? HinweisAufStammdatenupdateZuletztAm { get; set; }

        /// <summary>
        /// letzte/naechste Hinweis auf neue Programme
        /// </summary>
        public DateTime? HinweisAufProgrammupdateZuletztAm { get; set; }

        /// <summary>
        /// letztes Stammdatenupdate wurde am durchgefuehrt
        /// </summary>
        public DateTime? StammdatenupdateZuletztAusgefuehrtAm { get; set; }

        /// <summary>
        /// Wert aus dem Zertifkat ohne führendes E, Stammdaten vom 
        /// </summary>
        public string StammdatenVersion { get; set; }

        /// <summary>
        /// Set from file line 45 in AnwenderDat; an invalid value there aborts the whole read.
        /// </summary>
        public bool BackupMitArchiv { get; set; }

        public DateTime? BackupZuletztAusgefuehrtAm { get; set; }

        public DateTime? HinweisAufBackupZuletztAm { get; set; }

        /// <summary>
        /// Interval between backup reminders, counted in days.
        /// </summary>
        public int BackupIntervallInTagen { get; set; }

        public bool HinweisAufBackupDeaktiviert { get; set; }

        public bool BlindkopienVersenden { get; set; }

        /// <summary>
        /// Used together with BlindkopienVersenden. It may be null, since it is not initialised
        /// here.
        /// </summary>
        public List<EmailAdresse> BlindkopienEmpfaenger { get; set; }

        /// <summary>
        /// Ausgabe des Auftrags über Verzeichnisausgabe, Text-/Word-Datei? im Editor anzeigen
        /// </summary>
        public bool ZeigeTextDateiBeiVerzeichnisAusgabe { get; set; }

        /// <summary>
        /// Standardprogramm (MAPI) anzeigen?
        /// </summary>
        public bool EmailStandardProgrammAnzeigen { get; set; }

        /// <summary>
        /// Zeichensatz der Auftragssatzdatei
        /// </summary>
        public string ZeichensatzAuftragssatzdatei { get; set; }

        /// <summary>
        /// Datei mit den Versicherungsnummerndaten aus dem Auftragssatz erzeugen?
        /// </summary>
        public bool ErzeugeVersicherungsnummerDatei { get; set; }

        /// <summary>
        /// Versicherungsnummerndialog anzeigen?
        /// </summary>
        public bool ZeigeVersicherungsnummerDialogAn { get; set; }

        /// <summary>
        /// Dakota prüft die Krankenkasse-ID nach dem 7470-Verfahren
        /// </summary>
        public bool PruefeIdAufGueltigkeit { get; set; }

        /// <summary>
        /// Statusabfrage beim Programmstart anzeigen?
        /// </summary>
        public bool ErzeugeExtraStatusAbfrageBeimProgrammstart { get; set; }

        /// <summary>
        /// eVPt-konformen Auftragssatz mit dem Verfahren 1900.7 in einer Statusabfrage erzeugen
        /// </summary>
        public bool eVPtStatusAbfrage { get; set; }

        public bool PruefeRueckgemeldeteDateien { get; set; }

        /// <summary>
        /// Age threshold for returned files. Its meaning depends on PruefeRueckgemeldeteDateien.
        /// </summary>
        public int RueckgemeldeteDateienAelterAls { get; set; }

        public bool StatusabfrageErstellenImMenueAnzeigen { get; set; }

        public bool RueckmeldungenVerwaltenImMenueAnzeigen { get; set; }

        /// <summary>
        /// scharfe Prüfung der aktuellen Id-Liste
        /// </summary>
        public bool PruefeKennungen { get; set; }

        /// <summary>
        /// Crypt-Api 
        /// </summary>
        public EncryptionApi CryptApi { get; set; }

        /// <summary>
        /// Upper file size limit used for Extra transfers.
        /// </summary>
        public int MaximaleDateiGroesseBeiExtra { get; set; }

        /// <summary>
        /// Upper file size limit used for MTOM transfers.
        /// </summary>
        public int MaximaleDateiGroesseBeiMtom { get; set; }

        /// <summary>
        /// OSTC-Debug-Einstellung
        /// </summary>
        public bool OstcDebug { get; set; }

        /// <summary>
        /// Version der EUBP-Schnittstelle
        /// </summary>
        public string EubpSchnittstellenVersion { get; set; }

        /// <summary>
        /// Kurzprotokoll begrenzen
        /// </summary>
        public bool KurzprotokollBegrenzen { get; set; }

        /// <summary>
        /// Maximale Anzahl erlaubter Zeilen im Kurzprotokoll
        /// </summary>
        public int KurzprotokollMaximaleAnzahl { get; set; }

        /// <summary>
        /// Rest/nach Bereinigung-Anzahl erlaubter Zeilen im Kurzprotokoll
        /// </summary>
        public int KurzprotokollRestAnzahl { get; set; }

        /// <summary>
        /// Kurzprotokolleintragungen müssen nicht geschrieben werden
        /// </summary>
        public bool KurzprotokollSchreibenDeaktivieren { get; set; }

        /// <summary>
        /// soll nach dem Schlüsselwechsel eine Datei mit den Nutzdaten
        /// im Klartext erstellt werden
        /// </summary>
        public bool VerzeichnisAusgabeMitNutzdatenDatei { get; set; }

        /// <summary>
        /// Absenderprüfung bzw. Prüfung der angezeigten Absendermail-Adresse deaktivieren
        /// </summary>
        public bool AbsenderPruefen { get; set; }

        public bool DateinameKuerzen { get; set; }

        public bool DateienArchivieren { get; set; }

        public bool ArchivierteDateienLoeschen { get; set; }

        /// <summary>
        /// Works only together with ArchivierteDateienLoeschen.
        /// </summary>
        public int ArchivierteDateienLoeschenNach { get; set; }

        /// <summary>
        /// Flags default to false unless set by the caller.
        /// </summary>
        public bool IsDavVersion { get; set; }

        public bool IsANumberAllowed { get; set; }

        public bool IsHNumberAllowed { get; set; }

        public bool IsKV264Enabled { get; set; }

        /// <summary>
        /// default true
        /// </summary>
        public bool ValidateCertificateIssuer { get; set; } = true;

        /// <summary>
        /// Liste der relevanten Verzeichnisse der Transmission
        /// </summary>
        public List<string> TransmissionVerzeichnisAusgabe { get; set; }
    }
}
