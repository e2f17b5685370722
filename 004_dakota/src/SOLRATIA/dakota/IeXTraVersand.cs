using System;
using System.Collections.Generic;
using Solratia.dakota.DakotaConstant;
using Solratia.dakota.DakotaXml;
using Solratia.dakota.UebertragungCore;

namespace Solratia.dakota;

/// <summary>
/// Interface, das das Versenden aller Nachrichten (Meldung, Log-Eintrag, Quittungen, StatusAbfrage)
/// unterstuetzt.
/// </summary>
public interface IeXTraVersand
{
    /// <summary>
    /// Lese Property VerfahrensPraefix, nachdem ihr im Krypto-Objekt auch das gesetzt wurde.
    /// </summary>
    Crypt.ProcedurePrefix VerfahrensPraefix { get; set; }

    /// <summary>
    /// Soll Zertifikat setzen.
    /// </summary>
    Zertifikat Zertifikat { get; set; }

    /// <summary>
    /// Lese Property KonfigurationGesamt.
    /// </summary>
    KonfigurationCore.KonfigurationGesamt KonfigurationGesamt { get; set; }

    /// <summary>
    /// Lese Kryptor.
    /// </summary>
    ICryptCore Crypt { get; set; }

    /// <summary>
    /// Versende Meldedateien, die die Parameter fuer eine eXTra-Meldung beinhalten.
    /// </summary>
    /// <param name="server">Auswahl, ob AL oder DVV Server angefragt wird.</param>
    /// <param name="zielVerzeichnis">Verzeichnis, in das die Datei geschrieben wird, die versendet werden soll.</param>
    /// <param name="datenpakete">Liste von einzelnen Datenpaketen, die die Infos enthalten, die durch die Jars verschluesselt geschickt werden koennen</param>
    /// <param name="transferKind">Handelt es sich um synchrone oder asynchrone Kommunikation?</param>
    /// <param name="sendeErgebnis">Verarbeiten unterschiedlicher Ergebnisse</param>
    /// <param name="requestDatei">Pfad zur erstellten RequestDatei</param>
    /// <param name="responseDatei">Pfad zur gelieferten Antwortdatei.</param>
    /// <param name="err">Gesammelte Errors der einzelnen Meldungen gehen zurueck.</param>
    bool VersendeMeldeDateien(
        DakotaConstant.eXTra.eXTraServerType server,
        string zielVerzeichnis,
        List<eXTra.Datenpaket> datenpakete,
        TransmissionType transferKind,
        out Http.SendFileResult sendeErgebnis,
        out string requestDatei,
        out string responseDatei,
        out string err);

    /// <summary>
    /// Starte eine Statusabfrage (AL) oder eine synchrone DVV-Meldung.
    /// </summary>
    /// <param name="statusabfrage">Objekt, in dem die Statusabfrage erstellt wurde.</param>
    /// <param name="startZeit">Startzeitpunkt</param>
    /// <param name="programmInformation">Infos zu Anwendung und Support</param>
    /// <param name="sendeErgebnis">Ergebnis des Versendens: OK = erfolgreich versendet; Failure = Fehler bei der Registrierung; Exception = Fehler bei Entschluesselung.</param>
    /// <param name="requestDatei">Pfad zur erstellten RequestDatei</param>
    /// <param name="responseDatei">Pfad zur gelieferten Antwortdatei.</param>
    /// <param name="err">ErrorText, wenn Fehler auftreten.</param>
    /// <returns>True, wenn Statusabfrage erfolgreich gestartet wurde und eine Response oder Quittung gekommen ist.</returns>
    bool VersendeStatusabfrage(eXTra.Statusabfrage statusabfrage, DateTime startZeit, eXTra.ProgrammInformation programmInformation, out Http.SendFileResult sendeErgebnis, out string requestDatei, out string responseDatei, out string err);

    /// <summary>
    /// Starte Statusabfragen und Versand von Quittungen, wenn Meldungen geholt werden.
    /// Wird der Versand direkt durchgefuehrt, gibt es die Response direkt und muss hier ausgewertet werden.
    /// Wird der Versand nur registriert, wird eine Quittungsanfrage-Datei erstellt und muss spaeter gesendet werden.
    /// </summary>
    /// <param name="quittungen">List aus Quittungen</param>
    /// <param name="programmInformation">Infos zu Anwendung und Support</param>
    /// <param name="sendeErgebnis">Ergebnis des Versendens: OK = erfolgreich versendet; Failure = Fehler bei der Registrierung; Exception = Fehler bei Entschluesselung.</param>
    /// <param name="requestDateien">Pfad zur erstellten RequestDatei</param>
    /// <param name="responseDateien">Pfad zur gelieferten Antwortdatei.</param>
    /// <param name="err">ErrorText, wenn Fehler auftreten.</param>
    /// <returns>True, wenn Quittungen erfolgreich gestartet wurde.</returns>
    bool VersendeQuittungen(List<Quittung> quittungen, eXTra.ProgrammInformation programmInformation, out Http.SendFileResult sendeErgebnis, out List<string> requestDateien, out List<string> responseDateien, out string err);
}
