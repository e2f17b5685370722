using System;
using System.Collections.Generic;
using SOLRATIA.dakota;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// The client setting options section.
    /// </summary>
    public class EinstellungenOptionen
    {
        /// <summary>
        /// Sets the value of the TageVorAblaufDesZertifikatsHinweisen
        /// </summary>
        public int TageVorAblaufDesZertifikatsHinweisen{ get; set;}

        /// <summary>
        /// Gets or sets the Anzahl der Tage nach dem letzten Stammdatenupdate zum Hinweis, dass ein Stammdatenupdate aktualisiert werden sollte.
        /// </summary>
        public int HinweisAufStammdatenupdateAlleTage { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird kein Hinweis mehr auf ein Stammdatenupdate angezeigt.
        /// </summary>
        public bool HinweisAufStammdatenupdateDeaktiviert { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird nach dem Programmstartbeim Login ein Stammdatenupdate ausgeführt.
        /// </summary>
        public bool StammdatenupdateBeimProgrammstart { get; set; }

        /// <summary>
        /// Gets or sets letztes Datum und Uhrzeit, zu dem ein Hinweis auf ein Stammdatenupdate angezeigt wurde.
        /// </summary>
        public DateTime? HinweisAufStammdatenupdateZuletztAm { get; set; }

        /// <summary>
        /// Gets or sets the letztes Datum und Uhrzeit, zu dem ein Hinweis auf ein DAKOTA-Update angezeigt wurde.
        /// </summary>
        public DateTime? HinweisAufProgrammupdateZuletztAm { get; set; }

        /// <summary>
        /// Gets or sets the Datum und Uhrzeit, zu dem das letztes Stammdatenupdate ausgeführt wurde.
        /// </summary>
        public DateTime? StammdatenupdateZuletztAusgefuehrtAm { get; set; }

        /// <summary>
        /// Gets or sets the StammdatenVersion gibt die aktuell geladene Stammdatenversion (Zip-Datei) an.
        /// </summary>
        public string StammdatenVersion { get; set; }

        /// <summary>
        /// Gets or sets the BackupMitArchiv bestimmt ob bei der Sicherung das Archivverzeichnis ebenfalls gesichert werden soll oder nicht.
        /// </summary>
        public bool BackupMitArchiv { get; set; }

        /// <summary>
        /// Gets or sets the Datum und Uhrzeit der letzten Sicherung der Daten (Schlüssel, Anwenderdaten, Anwenderdatei, Archiv, Protokollverzeichnis, Merkzettel, sämtliche Verzeichnisse).
        /// </summary>
        public DateTime? BackupZuletztAusgefuehrtAm { get; set; }

        /// <summary>
        /// Gets or sets Datum und Uhrzeit des letzten Hinweises auf eine erforderliche Sicherung der Daten (Schlüssel, Anwenderdaten, Anwenderdatei, Archiv, Protokollverzeichnis, Merkzettel, sämtliche Verzeichnisse).
        /// </summary>
        public DateTime? HinweisAufBackupZuletztAm { get; set; }

        /// <summary>
        /// Gets or sets Anzahl in Tagen nach denen auf erforderliche Sicherung der Daten (Schlüssel, Anwenderdaten, Anwenderdatei, Archiv, Protokollverzeichnis, Merkzettel, sämtliche Verzeichnisse) hingewiesen wird.
        /// </summary>
        public int BackupIntervallInTagen { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird kein Hinweis auf eine erforderliche Sicherung der Daten (Schlüssel, Anwenderdaten, Anwenderdatei, Archiv, Protokollverzeichnis, Merkzettel, sämtliche Verzeichnisse) angezeigt.
        /// </summary>
        public bool HinweisAufBackupDeaktiviert { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird eine Blindkopie an TrustCenter und an optional festgelegte Empfänger versandt.
        /// </summary>
        public bool BlindkopienVersenden { get; set; }

        /// <summary>
        /// Liste der Empfänger für Blindkopien
        /// </summary>
        public List<EmailAdresse> BlindkopienEmpfaenger { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird bei der Nutzdatenabgabe mittels Verzeichnisausgabe eine Textdatei im Ausgabeverzeichnis hinterlegt.
        /// </summary>
        public bool ZeigeTextDateiBeiVerzeichnisAusgabe { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether bei der Nutzdatenabgabe mittels E-Mail das Standardprogramm angezeigt werden soll.
        /// </summary>
        public bool EmailStandardProgrammAnzeigen { get; set; }

        /// <summary>
        /// Gets or sets ZeichensatzAuftragssatzdatei bestimmt den Zeichensatz, der bei der Erstellung der Auftragssatzdatei verwendet wird, das Standard ist ISO IR-143.
        /// </summary>
        public string ZeichensatzAuftragssatzdatei { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird eine Liste der Versicherungsnummern im Verzeichnis PROTOKOLL erzeugt.
        /// </summary>
        public bool ErzeugeVersicherungsnummerDatei { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird ein Dialog mit den Versicherungsnummern angezeigt.
        /// </summary>
        public bool ZeigeVersicherungsnummerDialogAn { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird die PID auf Gültigkeit geprüft.
        /// </summary>
        public bool PruefeIdAufGueltigkeit { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird die Funktionalität "Statusabfrage" beim Programmstart aufgerufen.
        /// </summary>
        public bool ErzeugeExtraStatusAbfrageBeimProgrammstart { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird das Alter der Protokolldateien geprüft.
        /// </summary>
        public bool PruefeRueckgemeldeteDateien { get; set; }

        /// <summary>
        /// Gets or sets Anzahl an Tagen. Protokolldateien, die älter sind werden in einem möglichst einfachem, vorverarbeitetem Rückmeldeprotokoll hinterlegt und dann weiter verarbeitet.
        /// </summary>
        public int RueckgemeldeteDateienAelterAls { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird im DakotaClient-Menü die Funktion "Statusabfrage erstellen" angezeigt.
        /// </summary>
        public bool StatusabfrageErstellenImMenueAnzeigen { get; set; }
        /// <summary>
        /// Gets or sets wenn true, wird im DakotaClient-Menü die Funktion "Rückmeldungen verarbeiten" angezeigt.
        /// </summary>
        public bool RueckmeldungenVerwaltenImMenueAnzeigen { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird die Datei-Kennung geprüft, siehe DateiKennung.xml und DateiKennung.xsd Datei, falls keine Datei vorhanden ist, wird nicht geprüft.
        /// </summary>
        public bool PruefeKennungen { get; set; }

        /// <summary>
        /// Selects the encryption API that Crypt uses.
        /// </summary>
        public Crypt.VerschluesselungsApi CryptApi { get; set; }

        /// <summary>
        /// Gets or sets the maximale Anzahl an Byte in denen die Nutzdaten als "EXTRA" versendet werden.
        /// </summary>
        public int MaximaleDateiGroesseBeiExtra { get; set; }

        /// <summary>
        /// Gets or sets Übertragungsart "FTP" wird in der Client-Liste nur angezeigt, wenn der Wert "true" ist.
        /// </summary>
        public bool UebertragungsArtFtpAnzeigen { get; set; }

        /// <summary>
        /// Gets or sets OSCT debug gleich true setzen, um alle notwendigen Verzeichnisse für die Protokollierung anzulegen.
        /// </summary>
        public bool OstcDebug { get; set; }

        /// <summary>
        /// Gets or sets euBPSchnittstellenSchnittstellenVersion für Version mit Loginmöglichkeit.
        /// </summary>
        public string euBPSchnittstellenVersion { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird das Kurzprotokoll vor umfangreichen Operationen auf die letzten n Einträge gekürzt, siehe KurzprotokollMaximaleAnzahl.
        /// </summary>
        public bool KurzprotokollBegrenzen { get; set; }

        /// <summary>
        /// Gets or sets maximale Anzahl an Einträgen, die im Kurzprotokoll hinterlegt sind, bevor die letzten n-Einträge aufgehoben werden, siehe KurzprotokollRestAnzahl.
        /// </summary>
        public int KurzprotokollMaximaleAnzahl { get; set; }

        /// <summary>
        /// Gets or sets Anzahl an Einträgen, die im Kurzprotokoll bleiben, wenn ein Kürzen erforderlich ist, siehe KurzprotokollMaximaleAnzahl.
        /// </summary>
        public int KurzprotokollRestAnzahl { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird der Intern-Protokoll daueerhaft deaktiviert "intern.txt" und dafür ggf. ein erweitertes Kurzprotokoll "kurz.txt" aktiviert.
        /// </summary>
        public bool KurzprotokollSchreibenDeaktivieren { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird zur Übertragung der Nutzdaten per "Verzeichnisausgabe" neben der eigentlichen Nutzdaten noch eine Nutzdaten-Protokolldatei erstellt.
        /// </summary>
        public bool VerzeichnisAusgabeMitNutzdatenDatei { get; set; }

        /// <summary>
        /// Gets or sets wenn true, wird die Empfänger-Submitter Zuordnung der Rückmeldedateien (Matching) geprüft.
        /// </summary>
        public bool AbsenderPruefen { get; set; }

        /// <summary>
        /// Gets or sets wenn true, werden die Dateien im diversen Verzeichnissen archiviert, siehe auch BackupIntervallInTagen oder BackupMitArchiv.
        /// </summary>
        public bool DateienArchivieren { get; set; }

        /// <summary>
        /// Gets or sets wenn true, werden die Dateien im diversen Verzeichnissen im Rahmen des Archivierens entfernt, siehe ArchivierteDateienLoeschenNach.
        /// </summary>
        public bool ArchivierteDateienLoeschen { get; set; }

        /// <summary>
        /// Gets or sets ArchivierteDateienLoeschenNach ist die Anzahl an Tagen in denen die Dateien im diversen Verzeichnissen bis zur endgültigen Löschung bestehen bleiben.
        /// </summary>
        public int ArchivierteDateienLoeschenNach { get; set; }
    }
}
