namespace SOLRATIA.dakota.StammdatenServer
{
    /// <summary>
    /// Mögliche Ergebniswerte einer Serverantwort.
    /// </summary>
    public enum ServerResponseResult
    {
        /// <summary>
        /// Ergebnis ist nciht bekannt.
        /// </summary>
        Unbekannt,

        /// <summary>
        /// Kommunikation erfolgreich.
        /// </summary>
        Ok,

        /// <summary>
        /// Fehler bei der Kommunikation aufgetreten.
        /// </summary>
        FehlerAufgetreten,

        /// <summary>
        /// Metho kann mit übergebenen paramtern bei der erm. Serverversion nicht aufgerufen werden.
        /// </summary>
        ParameterUngueltig,

        /// <summary>
        /// Fehler bei der Übertragung.
        /// </summary>
        UebertragungFehlgeschlagen,

        /// <summary>
        /// Keine Verbindung aufbaubar.
        /// </summary>
        Offline,

        /// <summary>
        /// Serverantwort kann wegen Timeout nicht verarbeitet werden.
        /// </summary>
        ServerAntwortetNichtAufDieseAnfrage,

        /// <summary>
        /// Der Server befindent sich im Wartungsmodus. ==> Anfrage ablehnen, später erneut versuchen.
        /// </summary>
        WartungsArbeiten,

        /// <summary>
        /// Verbindungsaufbau nicht notwendig: Lizenz nicht zu registrieren, Server nicht im Einsatz...
        /// </summary>
        VerbindungNichtNotwendig
    }

    /// <summary>
    /// Mögliche Ergebniswerte einer Lizenzprüfung.
    /// </summary>
    public enum LicenceValidationResult
    {
        /// <summary>
        /// Es ist ein Fehler aufgetreten.
        /// </summary>
        FehlerAufgetreten = 0,

        /// <summary>
        /// Die Anfrage ist ungültig.
        /// </summary>
        AnfrageUngueltig = 1,

        /// <summary>
        /// Testversion.
        /// </summary>
        Testversion = 2,

        /// <summary>
        /// Es wurde keine AnwendungsId mitgeschickt.
        /// </summary>
        IdFehlt = 3,

        /// <summary>
        /// Die Lizenz ist gesperrt.
        /// </summary>
        LizenzGesperrt = 4,

        /// <summary>
        /// Die Lizenzdaten sind noch nicht freigegeben.
        /// </summary>
        LizenzNichtFreigeschaltet = 5,

        /// <summary>
        /// Die Lizenzdaten sind freigegeben.
        /// </summary>
        LizenzFreigeschaltet = 6,

        /// <summary>
        /// Die Lizenz ist auf einem anderen System installiert.
        /// </summary>
        LizenzBereitsAufAnderemSystemInstalliert = 7,

        /// <summary>
        /// Die Lizenz ist unbekannt oder gesperrt
        /// </summary>
        LizenzUngueltig = 8,

        /// <summary>
        /// Die Schnittstelle ist nicht aktuell. Es kann keine Registrierung erfolgen.
        /// </summary>
        SchnittstelleIstUngueltig = 9,

        /// <summary>
        /// Lizenz ist noch nicht berechtigt, muss erst noch freigeschaltet werden.
        /// </summary>
        LizenzMussFreigeschaltetWerden,

        /// <summary>
        /// Die Lizenz ist abgelaufen.
        /// </summary>
        LizenzAbgelaufen,
    }

    /// <summary>
    /// Mögliche Ergebniswerte für die Programmupdate-Prüfung im RegisterResponse.
    /// </summary>
    public enum ProgramUpdateValidationResult
    {
        /// <summary>
        /// Unbekannt
        /// </summary>
        Unbekannt = 0,

        /// <summary>
        /// Es liegt eine neuere Version vor.
        /// </summary>
        UpdateVorhanden = 1,

        /// <summary>
        /// Es liegt kein Update vor.
        /// </summary>
        KeinUpdateVorhanden = 2
    }

    /// <summary>
    /// Mögliche Ergebniswerte für die Stammdatenupdate-Prüfung im RegisterResponse.
    /// </summary>
    public enum UpdateResult
    {
        /// <summary>
        /// Unbekannt
        /// </summary>
        Unbekannt,

        /// <summary>
        /// Es liegt eine neuere Version vor.
        /// </summary>
        UpdateVorhanden,

        /// <summary>
        /// Es liegt kein Update vor.
        /// </summary>
        KeinUpdateVorhanden
    }

    /// <summary>
    /// Update-Information.
    /// </summary>
    public enum UpdateKind
    {
        /// <summary>
        /// Unbekannt
        /// </summary>
        Unbekannt,

        /// <summary>
        /// Update verstrichen, muss installiert werden.
        /// </summary>
        UpdateErforderlich,

        /// <summary>
        /// Update wird zur Auswahl angeboten.
        /// </summary>
        UpdateOptional
    }
}
