using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.StammdatenServer
{
    /// <summary>
    /// Verwaltet die Anbindung an den Stammdaten-Server: Registrierungs-/Lizenzanfrage,
    /// Download der Stammdatendatei und die Verbindungsversuche (ServerAnbindung.xml im Systemverzeichnis).
    /// </summary>
    public interface IStammdatenServerAnbindung
    {
        /// <summary>
        /// Anzahl der Tage ohne Verbindung zum Stammdaten-Server, nach denen die Verbindungsfrist überschritten ist.
        /// </summary>
        int TageSeitLetztemVersuch { get; }

        /// <summary>
        /// Gibt an, ob ein Verbindungsversuch mit dem Stammdaten-Server notwendig ist (auch wenn noch kein neuer Versuch fällig ist).
        /// </summary>
        bool ServerAnbindungIstNotwendig { get; set; }

        /// <summary>
        /// Gibt an, ob eine Verbindung zum Stammdaten-Server wieder versucht werden soll.
        /// </summary>
        bool ServerAnbindungErneutVersuchen { get; }

        /// <summary>
        /// Gibt an, ob die maximale Nutzungsdauer ohne Verbindung zum Stammdaten-Server überschritten wurde.
        /// </summary>
        bool VerbindungsfristUeberschritten { get; }

        /// <summary>
        /// Gibt an, ob der letzte fehlgeschlagene Verbindungsversuch heute war.
        /// </summary>
        bool LetzterFehlVersuchHeute { get; }

        /// <summary>
        /// Anzahl der fehlgeschlagenen Verbindungsversuche.
        /// </summary>
        int AnzahlFehlVersuche { get; }

        /// <summary>
        /// Zeitpunkt des letzten Verbindungsversuchs.
        /// </summary>
        DateTime? LetzterVersuch { get; set; }

        /// <summary>
        /// Zeitpunkt der letzten erfolgreichen Verbindung.
        /// </summary>
        DateTime? LetzterErfolgreicherVersuch { get; set; }

        /// <summary>
        /// Sendet die Registrierungsdatei an den Stammdaten-Server und verarbeitet dessen Antwort.
        /// </summary>
        /// <returns>false = es ist ein zu bearbeitender Fehler aufgetreten (z.B. Lizenz nicht freigeschaltet, keine Verbindung nach Ablauf der Frist)</returns>
        bool SendeAnfrageAnStammdatenServer(KuServer kuServer, string lizenznummer, bool registrierungErforderlich, string registrierungsDatei, string protokollVerzeichnis,
                                            out StammdatenServerResponse? stammdatenServerResponse, out bool offline, out string err);

        /// <summary>
        /// Prüft, ob der Stammdaten-Server erreichbar ist.
        /// </summary>
        ServerResponseResult StammdatenServerErreichbar(KuServer kuServer, out string err);

        /// <summary>
        /// Lädt die Stammdatendatei der Variante in ein eigenes temporäres Verzeichnis herunter.
        /// </summary>
        StammdatenDateiResponse LadeStammdateiHerunter(DakotaVariante dakotaVariante, KuServer kuServer, string programmVersion, string protokollVerzeichnis, out string err);

        /// <summary>
        /// Wertet das Ergebnis der Lizenzprüfung des Stammdaten-Servers aus.
        /// </summary>
        /// <returns>true nur bei freigeschalteter Lizenz</returns>
        bool VerarbeiteLizenzPruefungsErgebnis(StammdatenServerResponse stammdatenServerResponse, ref string err);

        /// <summary>
        /// Übernimmt das Ergebnis der Lizenzprüfung in die Registrierungsdatei.
        /// </summary>
        void AktualisiereRegistrierung(bool registrierungErforderlich, string registrierungsDatei, StammdatenServerResponse stammdatenServerResponse);
    }
}
