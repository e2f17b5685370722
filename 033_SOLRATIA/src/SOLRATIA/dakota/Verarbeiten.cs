using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Stammdaten;
using Microsoft.Extensions.Logging;
using SOLRATIA.ExtraGenerator.Datentypen;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;

namespace SOLRATIA.dakota;

/// <summary>
///     klasse zum Verarbeiten und Übertragen von Dateien im Dateiversand
///     (SMTP, Verzeichnisausgabe, HTTP / eXTra) sowie zum Auswerten der eXTra-Rückmeldungen
/// </summary>
public partial class Verarbeiten
{
    /// <summary>
    /// The default maximum packages
    /// </summary>
    private const int DefaultMaximumPackages = 100;

    /// <summary>
    /// The default maximum size
    /// </summary>
    private const string DefaultMaximumSize = "128M";

    /// <summary>
    /// Extras the response lesen.
    /// </summary>
    /// <param name="extraServer">The extra server.</param>
    /// <param name="datei">The datei.</param>
    /// <param name="response">The response.</param>
    public void ExtraResponseLesen(ExtraServerType extraServer, GefundeneDatei datei, ExtraData response)
    {
        // The record is created only when none exists yet, so one built by an earlier step keeps
        // its values and only the fields below are overwritten.
        datei.ExtraInformation ??= new ExtraInformation
        {
            ExtraServer = extraServer,
            Url = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlQuittung(extraServer)
        };

        // Transport-level fields come from the outer response; package-level fields are filled per
        // package further down.
        datei.ExtraInformation.TransportReportCode = response.Report?.Code;
        datei.ExtraInformation.TransportReportText = response.Report?.Text;
        datei.ExtraInformation.TransportHeaderProcedure = response.Procedure;
        datei.ExtraInformation.ResponseId = response.TrackingNummer;
        datei.ExtraInformation.RequestId = response.TrackingNummerRequest;

        // A response without packages is judged by its transport report alone; otherwise each
        // package's report decides.
        if (response.Packages == null || response.Packages.Count == 0)
        {
            // With neither packages nor a report, AnnahmeBestaetigt is left as it was.
            if (response.Report != null)
            {
                // default - akzeptiert
                bool akzeptiert = true;
                // Acceptance is confirmed only when the report is neither an error nor a warning;
                // a warning still counts as transmitted but not as confirmed.
                bool warning = false;

                // prüfen auf Report-Art
                if (response.Report.ReportKind == ReportKind.WARNING)
                {
                    warning = true;

                    datei.Warnung = true;
                    // Passing true builds the message from the transport code and text rather than
                    // the package ones.
                    datei.UebertragungsFehler += this.GetUebertragungsFehler(datei, extraServer, true);
                }
                else if (response.Report.ReportKind == ReportKind.ERROR)
                {
                    akzeptiert = false;

                    // Synchronous error codes are checked only for synchronous eXTra transfers;
                    // the call sets the IsSynchronous flags as a side effect.
                    if (datei.UebertragungsArt == TransmissionType.Synchron)
                    {
                        // prüfen ob synchroner Fehler vorliegt
                        this.IsSynchronError(extraServer, datei, response);
                    }
                    datei.UebertragungsFehler += this.GetUebertragungsFehler(datei, extraServer, true);
                }

                datei.ExtraInformation ??= new ExtraInformation();
                // The result is stored for the transport report only; a plain report kind that is
                // neither warning nor error leaves it true.
                datei.ExtraInformation.AnnahmeBestaetigt = akzeptiert && !warning;
            }
        }
        else
        {
            // Every package overwrites the same fields, so after the loop the ids, report and
            // AnnahmeBestaetigt reflect the last package; error and warning texts accumulate
            // across packages.
            foreach (ExtraData package in response.Packages)
            {
                datei.ExtraInformation.AbsenderId = package.SenderId;
                datei.ExtraInformation.EmpfaengerId = package.ReceiverId;

                datei.ExtraInformation.RequestId = package.TrackingNummerRequest;
                datei.ExtraInformation.ResponseId = package.TrackingNummer;

                // Falls back to the tracking number when the business process or its id is absent,
                // or when the id is empty.
                datei.ExtraInformation.BusinessProcessId = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer;
                datei.ExtraInformation.euBPResponseId = string.Empty;

                // default - akzeptiert
                bool akzeptiert = true;
                bool warning = false;

                // Flags are reset per package so a match on an earlier package does not carry into
                // this one unless IsSynchronError sets it again.
                IsSynchronousTechnicalError = false;
                IsSynchronousContentError = false;

                if (package.Report != null)
                {
                    datei.ExtraInformation.ReportCode = package.Report.Code;
                    datei.ExtraInformation.ReportText = package.Report.Text;

                    // prüfen auf Report-Art
                    if (package.Report.ReportKind == ReportKind.WARNING)
                    {
                        warning = true;

                        datei.Warnung = true;
                        datei.UebertragungsFehler += this.GetUebertragungsFehler(datei, extraServer, false);
                    }
                    else if (package.Report.ReportKind == ReportKind.ERROR)
                    {
                        // The whole response is passed, so the check covers the transport report
                        // and every package, not only the current one.
                        akzeptiert = false;

                        if (datei.UebertragungsArt == TransmissionType.Synchron)
                        {
                            // prüfen ob synchroner Fehler vorliegt
                            this.IsSynchronError(extraServer, datei, response);
                        }
                        datei.UebertragungsFehler += this.GetUebertragungsFehler(datei, extraServer, false);
                    }
                    else
                    {
                        // Synchronous errors may arrive without a report kind, so for synchronous
                        // transfers the code lists decide whether the report is an error.
                        if (datei.UebertragungsArt == TransmissionType.Synchron)
                        {
                            // Report-Art kann fehlen bei Synchronen Fehlern 
                            // prüfen ob synchroner Fehler vorliegt
                            if (this.IsSynchronError(extraServer, datei, response))
                            {
                                akzeptiert = false;
                                datei.UebertragungsFehler += this.GetUebertragungsFehler(datei, extraServer, false);
                            }
                        }
                    }
                }

                datei.ExtraInformation ??= new ExtraInformation();
                // With several packages only the last package's verdict survives here.
                datei.ExtraInformation.AnnahmeBestaetigt = akzeptiert && !warning;
            }
        }
    }

    /// <summary>
    /// Gets the uebertragungs fehler.
    /// </summary>
    /// <param name="datei">The datei.</param>
    /// <param name="extraServer">The extra server.</param>
    /// <param name="isTransport">if set to <c>true</c> [is transport].</param>
    /// <returns>System.String.</returns>
    private string GetUebertragungsFehler(GefundeneDatei datei, ExtraServerType extraServer, bool isTransport)
    {
        ExtraInformation extraInformation = datei.ExtraInformation;
        // Messages are joined with a line break only when text already exists, so repeated calls
        // build one entry per line; for example "Server: C1 Text" followed by a newline and
        // "Server: C2 Text".
        return
            $"{(!datei.UebertragungsFehler.IsEmpty() ? Environment.NewLine : string.Empty)}{DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer)}: {(isTransport ? extraInformation?.TransportReportCode : extraInformation?.ReportCode)} {(isTransport ? extraInformation?.TransportReportText : extraInformation?.ReportText)}";
    }

    /// <summary>
    /// Determines whether [is synchron error] [the specified extra server].
    /// </summary>
    /// <param name="extraServer">The extra server.</param>
    /// <param name="datei">The datei.</param>
    /// <param name="response">The response.</param>
    /// <returns>
    ///   <c>true</c> if [is synchron error] [the specified extra server]; otherwise, <c>false</c>.
    /// </returns>
    private bool IsSynchronError(ExtraServerType extraServer, GefundeneDatei datei, ExtraData response)
    {
        // Both flags are instance state; they are cleared here so a previous file's result cannot
        // leak into this one.
        IsSynchronousTechnicalError = false;
        IsSynchronousContentError = false;

        // Only code lists configured for this server are used; with none configured both flags
        // stay false and the method returns false.
        foreach (eXTraCodes extraCodes in FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.ExtraCodes.Where(extraCodes => extraCodes.ExtraServer == extraServer))
        {
            // Once a flag is true, later code lists no longer test that kind, so the first match
            // wins and is not reset by a later non-match.
            if (!IsSynchronousTechnicalError)
            {
                foreach (string technischerFehlerCode in extraCodes.TechnischeFehlerSynchron)
                {
                    // Codes are compared ordinally and case-insensitively; the transport report
                    // code is tested before any package code.
                    IsSynchronousTechnicalError = string.Equals(response.Report?.Code, technischerFehlerCode, StringComparison.OrdinalIgnoreCase);
                    if (IsSynchronousTechnicalError)
                    {
                        break;
                    }
                }
            }

            if (!IsSynchronousContentError)
            {
                foreach (string fachlicheFehlerCode in extraCodes.FachlicheFehlerSynchron)
                {
                    IsSynchronousContentError = string.Equals(response.Report?.Code, fachlicheFehlerCode, StringComparison.OrdinalIgnoreCase);
                    if (IsSynchronousContentError)
                    {
                        break;
                    }
                }
            }

            if (response.Packages != null)
            {
                // Package codes are tested after the transport code, so a transport match skips
                // the technical test for all packages.
                foreach (ExtraData package in response.Packages.Where(p => p.Report != null))
                {
                    if (!IsSynchronousTechnicalError)
                    {
                        foreach (string technischerFehlerCode in extraCodes.TechnischeFehlerSynchron)
                        {
                            // The flag is reassigned on every comparison, so only the break on a
                            // match keeps it true.
                            IsSynchronousTechnicalError = string.Equals(package.Report.Code, technischerFehlerCode, StringComparison.OrdinalIgnoreCase);

                            datei.ExtraInformation ??= new ExtraInformation();
                            // The package ids are copied on each comparison, not only on a match,
                            // so the last package compared leaves its ids behind.
                            datei.ExtraInformation.RequestId = package.TrackingNummerRequest;
                            datei.ExtraInformation.ResponseId = package.TrackingNummer;
                            datei.ExtraInformation.BusinessProcessId = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer;
                            datei.ExtraInformation.euBPResponseId = string.Empty;

                            // For a status query an existing report code and text are kept; every
                            // other file type takes the package values.
                            if (string.IsNullOrWhiteSpace(datei.ExtraInformation.ReportCode) ||
                                datei.DateiTyp != DakotaConstant.FileType.ExtraStatusabfrage)
                            {
                                datei.ExtraInformation.ReportCode = package.Report.Code;
                            }

                            if (string.IsNullOrWhiteSpace(datei.ExtraInformation.ReportText) ||
                                datei.DateiTyp != DakotaConstant.FileType.ExtraStatusabfrage)
                            {
                                datei.ExtraInformation.ReportText = package.Report.Text;
                            }

                            if (IsSynchronousTechnicalError)
                            {
                                break;
                            }
                        }
                    }

                    // Once a content error is known for this code list, the remaining packages are
                    // not tested for content errors.
                    if (IsSynchronousContentError)
                    {
                        continue;
                    }

                    foreach (string fachlicheFehlerCode in extraCodes.FachlicheFehlerSynchron)
                    {
                        IsSynchronousContentError = string.Equals(package.Report.Code, fachlicheFehlerCode, StringComparison.OrdinalIgnoreCase);

                        datei.ExtraInformation ??= new ExtraInformation();
                        datei.ExtraInformation.RequestId = package.TrackingNummerRequest;
                        datei.ExtraInformation.ResponseId = package.TrackingNummer;
                        datei.ExtraInformation.BusinessProcessId = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer;
                        datei.ExtraInformation.euBPResponseId = string.Empty;

                        if (string.IsNullOrWhiteSpace(datei.ExtraInformation.ReportCode) ||
                            datei.DateiTyp != DakotaConstant.FileType.ExtraStatusabfrage)
                        {
                            datei.ExtraInformation.ReportCode = package.Report.Code;
                        }

                        if (string.IsNullOrWhiteSpace(datei.ExtraInformation.ReportText) ||
                            datei.DateiTyp != DakotaConstant.FileType.ExtraStatusabfrage)
                        {
                            datei.ExtraInformation.ReportText = package.Report.Text;
                        }

                        if (IsSynchronousContentError)
                        {
                            break;
                        }
                    }
                }
            }
        }

        // Either kind of synchronous error counts as an error for the caller.
        return IsSynchronousTechnicalError || IsSynchronousContentError;
    }

    /// <summary>
    ///     Diese Methode übernimmt alle für den Versand der Datei notwendigen Aktionen.
    /// </summary>
    /// <param name="datei">
    ///     im STRUCT GefundeneDateien-<c> GefundeneDatei </c>
    ///     enthalten alle notwendigen Angaben was mit der Datei zu tun ist.
    /// </param>
    /// <param name="uebertragungsArt">gibt die übertragungsArt an</param>
    /// <param name="verzeichnisMitZeitStempel">die Variable hat nur bei Verzeichnisausgaben eine Bedeutung</param>
    /// <param name="uebertragungsArtIstAlternativ">gibt an, ob die alternative Übertragungsart verwendet wird</param>
    /// <param name="owner">The owner.</param>
    /// <param name="err">im Fehlerfall gefüllter Fehlertext</param>
    /// <param name="uebertragungAbbrechen">if set to <c>true</c> [uebertragung abbrechen].</param>
    /// <returns>
    ///     true = erfolgreich versendet/übertragen.
    /// </returns>
    public bool UebertrageDatei(GefundeneDatei datei, TransmissionType uebertragungsArt, string verzeichnisMitZeitStempel, bool uebertragungsArtIstAlternativ, IWin32Window owner, out bool uebertragungAbbrechen, out string err)
    {
        // Set before any early return so the out value is always assigned; only the alternative
        // path can set it to true.
        uebertragungAbbrechen = false;

        // Übertragungsstatus initialisieren
        this.InitialisiereDateiFuerUebertragung(datei);

        // Ignorierbare Dateitypen behandeln
        if (this.IgnoriereDateityp(datei, out err))
        {
            // Ignored files are reported as successfully handled, without logging, archiving or
            // cleanup.
            return true;
        }

        // Extra-Statusabfrage gesondert behandeln
        if (datei.DateiTyp == DakotaConstant.FileType.ExtraStatusabfrage)
        {
            // Status queries take their own path before the file type check below, which would
            // otherwise reject them as not Normal.
            return this.BehandleExtraStatusabfrage(datei, owner, out err);
        }

        // Extra-Quittung dürfen hier nicht auftauchen
        if (datei.DateiTyp == DakotaConstant.FileType.ExtraQuittung)
        {
            // Acknowledgements reaching this method are treated as a calling error and raise an
            // exception instead of returning false.
            throw new InvalidDataException("eXTra-Quittungen müssen mit \"UebertrageExtraQuittungen\" übertragen werden!");
        }

        // Alte Übertragungsart behandeln
        if (uebertragungsArt == TransmissionType.Mapi)
        {
            // The old e-mail program transport always fails here, before size or address checks.
            return this.UebertragungsartNichtUnterstuetzt(datei, out err);
        }

        // Dateityp prüfen
        if (datei.DateiTyp != DakotaConstant.FileType.NutzdatenDatei)
        {
            // Only normal files are sent; any other type fails with cleanup.
            return this.Erfolglos(datei, $"Die Datei \"{datei.Dateipfad}\" mit Dateityp \"{datei.DateiTyp}\" kann nicht versandt werden");
        }

        // Dateigröße für HTTP prüfen
        if (this.DateiFuerHttpZuGross(datei, uebertragungsArt, out err))
        {
            return this.Erfolglos(datei, err);
        }

        // Empfänger-Adresse prüfen
        if (!this.HatGueltigeEmpfaengeradresse(datei, uebertragungsArt, out err))
        {
            return this.Erfolglos(datei, err);
        }

        // Nachricht im Datenobjekt erzeugen
        string nachrichtenText = FunktionenCore.FunktionenCore.SetzeNachrichtenText(datei, out err);
        // A non-empty error from building the message text aborts before any transfer.
        if (!err.IsEmpty())
        {
            return this.Erfolglos(datei, err);
        }

        // Ggfs alternative Übertragungsart übernehmen
        if (uebertragungsArtIstAlternativ)
        {
            // The stored transfer type is switched before sending, so later retry and fallback
            // decisions see the alternative type.
            datei.UebertragungsArt = datei.UebertragungsArtAlternativ;
        }

        // Übertragung durchführen
        bool uebertragen = this.FuehreUebertragungAus(datei, uebertragungsArt, nachrichtenText, verzeichnisMitZeitStempel, out err);

        // Übertragungsergebnis verarbeiten
        this.VerarbeiteUebertragungsergebnis(datei, uebertragungsArt, uebertragen, err);

        // Logging
        this.ProtokolliereDatei(datei, datei.NeuversandAusArchiv ? DakotaConstant.ActionType.DateiErneutUebertragen : DakotaConstant.ActionType.DateiUebertragen, datei.Uebertragen, datei.UebertragungsFehler);

        // Bei Fehler die Alternative Übertragungsart verwenden
        if (this.SendeAlternativ(datei, uebertragen, uebertragungsArtIstAlternativ, owner, out uebertragungAbbrechen))
        {
            // Fallback replaces the normal post-processing of this attempt; archiving and cleanup
            // happen inside the nested call.
            return this.FuehreAlternativUebertragungAus(datei, verzeichnisMitZeitStempel, owner, out uebertragungAbbrechen, out err);
        }

        // Nochmaliger Übertragungsversuch
        if (!uebertragen && !uebertragungsArtIstAlternativ && datei.UebertragungsVersuche <= 1)
        {
            // The retry uses the transfer type stored on the file, not the parameter, and passes
            // false so it may still fall back afterwards.
            return this.UebertrageDatei(datei, datei.UebertragungsArt, verzeichnisMitZeitStempel, false, owner, out uebertragungAbbrechen, out err);
        }

        // Nachbearbeitung: Archivieren, Sicherheitskopie löschen, Verzeichnis löschen
        this.Nachbearbeiten(datei, uebertragungsArt, uebertragen);

        // Allgemeine Hinweis-Datei zeigen
        this.ZeigeInformationsdateiWennNoetig(datei, uebertragungsArt);

        return uebertragen;
    }

    /// <summary>
    ///     setzt den Übertragungsstatus der Datei zurück und zählt den Übertragungsversuch
    /// </summary>
    /// <param name="datei">die zu übertragende Datei</param>
    private void InitialisiereDateiFuerUebertragung(GefundeneDatei datei)
    {
        // The counter is raised on every call, including retries and the alternative transfer,
        // because they re-enter this method.
        datei.UebertragungsVersuche++;
        datei.Uebertragen = false;
        datei.UebertragungsFehler = string.Empty;
        // Local time is recorded for this attempt and overwritten by each later attempt.
        datei.UebertragungsZeitpunkt = DateTime.Now;
    }

    /// <summary>
    ///     prüft, ob die Datei bei der Übertragung ignoriert wird
    /// </summary>
    /// <param name="datei">die zu übertragende Datei</param>
    /// <param name="err">Fehlertext (immer leer)</param>
    /// <returns>true, wenn die Datei ignoriert wird</returns>
    private bool IgnoriereDateityp(GefundeneDatei datei, out string err)
    {
        err = string.Empty;
        // Files in the input folder for encrypted files, files of unknown type and order records,
        // which go with their data file, are skipped.
        return datei.VerzeichnisTyp == VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien || datei.DateiTyp == DakotaConstant.FileType.Unbekannt
            || datei.DateiTyp == DakotaConstant.FileType.AuftragsSatzDateiDerNutzdatenDatei;
    }

    /// <summary>
    ///     kennzeichnet die Datei als nicht übertragen und räumt auf
    /// </summary>
    /// <param name="datei">die zu übertragende Datei</param>
    /// <param name="fehler">der Fehlertext</param>
    /// <returns>immer false</returns>
    private bool Erfolglos(GefundeneDatei datei, string fehler)
    {
        datei.UebertragungsFehler = fehler;
        datei.Uebertragen = false;
        this.Logger.LogWarning("{Meldung}", fehler);
        // Every early failure cleans up the same way, so callers need not do so.
        this.DateiUebertragungCleanup(datei);
        return false;
    }

    /// <summary>
    ///     überträgt eine eXTra-Statusabfrage
    /// </summary>
    /// <param name="datei">die zu übertragende Datei</param>
    /// <param name="owner">The owner.</param>
    /// <param name="err">im Fehlerfall gefüllter Fehlertext</param>
    /// <returns>true = erfolgreich übertragen</returns>
    private bool BehandleExtraStatusabfrage(GefundeneDatei datei, IWin32Window owner, out string err)
    {
        bool uebertragen = this.UebertrageExtraStatusabfrage(datei, owner, out err);
        datei.Uebertragen = uebertragen;
        // Status queries skip the retry, fallback and post-processing steps of normal files.
        datei.UebertragungsFehler = err;

        this.ProtokolliereDatei(datei, DakotaConstant.ActionType.DateiUebertragen, uebertragen, err);

        if (!uebertragen)
        {
            this.Logger.LogWarning("{Warning}", err);
        }

        return uebertragen;
    }

    /// <summary>
    ///     meldet, dass die Versandart nicht mehr unterstützt wird
    /// </summary>
    /// <param name="datei">die zu übertragende Datei</param>
    /// <param name="err">der Fehlertext</param>
    /// <returns>immer false</returns>
    private bool UebertragungsartNichtUnterstuetzt(GefundeneDatei datei, out string err)
    {
        err = "Die Versandart \"E-Mail-Standardprogramm\" wird nicht mehr unterstützt! Bitte ändern Sie die Versandart für das Zertifikat!";
        return this.Erfolglos(datei, err);
    }

    /// <summary>
    ///     prüft, ob für den Versand per SMTP eine Empfänger-Adresse vorhanden ist
    /// </summary>
    /// <param name="datei">die zu übertragende Datei</param>
    /// <param name="art">die Übertragungsart</param>
    /// <param name="err">im Fehlerfall gefüllter Fehlertext</param>
    /// <returns>true, wenn die Adresse gültig oder nicht erforderlich ist</returns>
    private bool HatGueltigeEmpfaengeradresse(GefundeneDatei datei, TransmissionType art, out string err)
    {
        err = string.Empty;

        // Only SMTP needs a recipient address; every other transfer type passes this check.
        if (art != TransmissionType.Smtp)
        {
            return true;
        }

        if (!string.IsNullOrWhiteSpace(datei.EmpfaengerEmailAdresse?.Adresse))
        {
            return true;
        }

        // The wording depends on the installed variant: DOMEA names the user recipient, others the
        // physical recipient.
        err = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == Variante.DakotaVariante.AG
            ? $"Die E-Mail-Adresse für den Empfänger \"{this.ErmittleBezeichnungDesEmpfaengers(datei.EmpfaengerNutzer)}\" konnte nicht ermittelt werden!"
            : $"Die E-Mail-Adresse des physikalischen Empfängers \"{this.ErmittleBezeichnungDesPhysikalischerEmpfaengers(datei.EmpfaengerPhysikalisch)}\" konnte nicht ermittelt werden!";
        return false;
    }

    /// <summary>
    ///     führt die Übertragung je nach Übertragungsart durch
    /// </summary>
    /// <param name="datei">die zu übertragende Datei</param>
    /// <param name="art">die Übertragungsart</param>
    /// <param name="nachrichtenText">der Nachrichtentext</param>
    /// <param name="verzeichnisMitZeitStempel">die Variable hat nur bei Verzeichnisausgaben eine Bedeutung</param>
    /// <param name="err">im Fehlerfall gefüllter Fehlertext</param>
    /// <returns>true = erfolgreich übertragen</returns>
    private bool FuehreUebertragungAus(GefundeneDatei datei, TransmissionType art, string nachrichtenText, string verzeichnisMitZeitStempel, out string err)
    {
        err = string.Empty;
        bool uebertragen;

        // An unknown transfer type fails with an empty error text.
        switch (art)
        {
            case TransmissionType.Smtp:
                uebertragen = this.DateiVersand.TryUebertrageDateiViaSmtp(datei, nachrichtenText, out err);
                break;
            case TransmissionType.VerzeichnisAusgabe:
                uebertragen = this.DateiVersand.TryUebertrageDateiViaVerzeichnisausgabe(datei, nachrichtenText, verzeichnisMitZeitStempel, out err);
                break;
            case TransmissionType.Http:
            // HTTP and both eXTra types share one path, which also picks up the synchronous error
            // flags.
            case TransmissionType.Mtom:
            case TransmissionType.Synchron:
                uebertragen = this.FuehreHttpUebertragungAus(datei, art, out err);
                break;
            default:
                uebertragen = false;
                break;
        }

        return uebertragen;
    }

    /// <summary>
    ///     führt die Übertragung per HTTP durch und übernimmt den Status synchroner Fehler
    /// </summary>
    /// <param name="datei">die zu übertragende Datei</param>
    /// <param name="art">die Übertragungsart</param>
    /// <param name="err">im Fehlerfall gefüllter Fehlertext</param>
    /// <returns>true = erfolgreich übertragen</returns>
    private bool FuehreHttpUebertragungAus(GefundeneDatei datei, TransmissionType art, out string err)
    {
        err = string.Empty;
        bool uebertragen = this.UebertrageDateiViaHttp(datei, out err);
        // The instance flags are copied onto the file right after sending, because the next file's
        // evaluation resets them.
        datei.IsSynchronousTechnicalError = IsSynchronousTechnicalError;
        datei.IsSynchronousContentError = IsSynchronousContentError;
        return uebertragen;
    }

    /// <summary>
    ///     übernimmt das Übertragungsergebnis in die Datei und protokolliert es
    /// </summary>
    /// <param name="datei">die übertragene Datei</param>
    /// <param name="art">die Übertragungsart</param>
    /// <param name="uebertragen">Ergebnis der Übertragung</param>
    /// <param name="err">der Fehlertext</param>
    private void VerarbeiteUebertragungsergebnis(GefundeneDatei datei, TransmissionType art, bool uebertragen, string err)
    {
        datei.Uebertragen = uebertragen;
        // Trim drops the trailing space when err is empty, leaving just "Übertragung
        // fehlgeschlagen:".
        datei.UebertragungsFehler = uebertragen ? string.Empty : ("Übertragung fehlgeschlagen: " + err).Trim();

        if (uebertragen)
        {
            this.Logger.LogInformation("Übertragung erfolgreich");
            return;
        }

        this.Logger.LogWarning("{Meldung}", datei.UebertragungsFehler);
    }

    /// <summary>
    ///     überträgt die Datei mit der alternativen Übertragungsart
    /// </summary>
    /// <param name="datei">die zu übertragende Datei</param>
    /// <param name="verzeichnisMitZeitStempel">die Variable hat nur bei Verzeichnisausgaben eine Bedeutung</param>
    /// <param name="owner">The owner.</param>
    /// <param name="abbrechen">if set to <c>true</c> [abbrechen].</param>
    /// <param name="err">im Fehlerfall gefüllter Fehlertext</param>
    /// <returns>true = erfolgreich übertragen</returns>
    private bool FuehreAlternativUebertragungAus(GefundeneDatei datei, string verzeichnisMitZeitStempel, IWin32Window owner, out bool abbrechen, out string err)
    {
        abbrechen = false;
        err = string.Empty;

        // For synchronous eXTra the backup copy is restored and encrypted again before the
        // alternative transfer; a failure in either step ends with false and no transfer.
        if (datei.UebertragungsArt == TransmissionType.Synchron)
        {
            if (!this.CryptServices.CryptHelper.RestoreBackup(datei.Dateipfad, out err))
            {
                this.Logger.LogError("{Fehler}", err);
                return false;
            }

            Crypt.EncryptionResult ergebnis = this.VerschluessleDatei(datei);
            this.ProtokolliereDatei(datei, DakotaConstant.ActionType.DateiVerschluesselt, ergebnis == Crypt.EncryptionResult.Success, datei.VerOderEntschluesselungsFehler);

            if (ergebnis != Crypt.EncryptionResult.Success)
            {
                return false;
            }
        }

        // Passing true marks the nested call as the alternative, so it neither falls back nor
        // retries again.
        return this.UebertrageDatei(datei, datei.UebertragungsArtAlternativ, verzeichnisMitZeitStempel, true, owner, out abbrechen, out err);
    }

    /// <summary>
    ///     Nachbearbeitung nach der Übertragung: bei Erfolg wird die Datei archiviert und die Sicherungskopie gelöscht,
    ///     sonst wird aufgeräumt. Abschließend wird die erledigte Datei gelöscht.
    /// </summary>
    /// <param name="datei">
    ///     im STRUCT GefundeneDateien-<c> GefundeneDatei </c>
    ///     enthalten alle notwendigen Angaben was mit der Datei zu tun ist.
    /// </param>
    /// <param name="art">art der Datei; Übertragung usw.</param>
    /// <param name="uebertragen">boolische Variabel die Übertragung beschreibt</param>
    private void Nachbearbeiten(GefundeneDatei datei, TransmissionType art, bool uebertragen)
    {
        if (!uebertragen)
        {
            this.DateiUebertragungCleanup(datei);
        }
        else
        {
            // Only successful transfers are counted.
            this.AnzahlVerarbeiteteDateien++;

            // Directory output files are not archived, and neither is the deletion logged for
            // them.
            if (art != TransmissionType.VerzeichnisAusgabe) // Dateien der Verzeichnisausgabe werden nicht archiviert
            {
                if (!this.DateiArchivieren(datei, out string tmpErr1))
                {
                    this.Logger.LogWarning("{Meldung}", tmpErr1);
                }
                else
                {
                    if (!datei.NeuversandAusArchiv)
                    {
                        // The deletion is logged only for files not resent from the archive and
                        // only after archiving succeeded.
                        this.ProtokolliereDatei(datei, DakotaConstant.ActionType.DateiArchiviert, true, string.Empty);
                    }
                }
            }

            // The backup copy is removed after every success, even when archiving failed.
            if (!this.SicherungsKopieLoeschen(datei, out string tmpErr2))
            {
                this.Logger.LogWarning("{Meldung}", tmpErr2);
            }

            if (art == TransmissionType.VerzeichnisAusgabe)
            {
                this.LoescheTemporaeresAusgabeVerzeichnis(datei);
            }
        }

        //erledigte Datei löschen
        this.DateiLoeschen(datei);
    }

    /// <summary>
    ///     Diese Methode prüft, ob eine Informationsdatei zeigen ist.
    /// </summary>
    /// <param name="datei">
    ///     im STRUCT GefundeneDateien-<c> GefundeneDatei </c>
    ///     enthalten alle notwendigen Angaben was mit der Datei zu tun ist.
    /// </param>
    /// <param name="art">art der Datei; hier Übertragung Verzeichnisausgabe</param>
    private void ZeigeInformationsdateiWennNoetig(GefundeneDatei datei, TransmissionType art)
    {
        if (art != TransmissionType.VerzeichnisAusgabe)
        {
            return;
        }

        // The information file is opened only in dialog or OLE mode, never in unattended runs.
        if (!FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
        {
            return;
        }

        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe)
        {
            return;
        }

        if (!File.Exists(datei.VerzeichnisAusgabeInformationsDatei))
        {
            this.Logger.LogWarning("Informationsdatei \"{Informationsdatei}\" existiert nicht!", datei.VerzeichnisAusgabeInformationsDatei);
            return;
        }

        try
        {
            ProcessStartInfo p;

            // Environment variables in the path are expanded, and shell execute opens it with the
            // program associated with its file type.
            p = new ProcessStartInfo(Environment.ExpandEnvironmentVariables(datei.VerzeichnisAusgabeInformationsDatei))
            {
                UseShellExecute = true
            };

            _ = Process.Start(p);
        }
        catch (Exception ex)
        {
            // A failure to open the file is only logged and does not affect the transfer result.
            this.Logger.LogWarning(ex, "Die Informationsdatei \"{Informationsdatei}\" kann nicht geöffnet werden", datei.VerzeichnisAusgabeInformationsDatei);
        }
    }

    /// <summary>
    ///     wartet ggf. bis zum angegebenen Zeitpunkt, bevor die Statusanfrage gesendet wird
    /// </summary>
    /// <param name="verzoegerungBis">if set, warten bis dieser Zeitpunkt erreicht ist</param>
    internal void StatusanfrageWaitVerzoegerungBis(DateTime? verzoegerungBis)
    {
        if (!verzoegerungBis.HasValue)
        {
            this.Logger.LogInformation("keine Verzögerung angegeben, sende Statusanfrage sofort");
            return;
        }

        DateTime jetzt = DateTime.Now;

        if (jetzt >= verzoegerungBis.Value)
        {
            this.Logger.LogInformation("Verzögerung ({VerzoegerungBis}) liegt in der Vergangenheit, sende Statusanfrage sofort", verzoegerungBis.Value);
            return;
        }

        // warten bis zum angegebenen Zeitpunkt
        int wartenSekunden = (int)Math.Ceiling((verzoegerungBis.Value - jetzt).TotalSeconds);
        this.Logger.LogInformation("warte {WartezeitSekunden} Sekunden bis {VerzoegerungBis} bevor die Statusanfrage gesendet wird", wartenSekunden, verzoegerungBis.Value);
        // Blocks the calling thread for the whole wait.
        Thread.Sleep(TimeSpan.FromSeconds(wartenSekunden));
        this.Logger.LogInformation("Verzögerung bis {VerzoegerungBis} ist vorbei, sende Statusanfrage", verzoegerungBis.Value);
    }
    /// <summary>
    ///     prüft, ob der alternative Versand per EMail zulässig ist
    /// </summary>
    /// <returns>
    ///     Ergebnis der Prüfung
    /// </returns>
    private bool AlternativeVersandartPerEmailZuleassig()
    {
        if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != Variante.DakotaVariante.AG)
        {
            return false;
        }

        // nur wenn ein Datum angegeben ist
        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.DefaultWerte.AlternativeVersandartPerEmailBis.HasValue)
        {
            return false;
        }

        // Today's date without time is compared, so e-mail fallback stays allowed up to and
        // including the configured date.
        int diff = DateTime.Compare(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), FunktionenCore.FunktionenCore.KonfigurationGesamt.DefaultWerte.AlternativeVersandartPerEmailBis.Value);
        return diff <= 0;
    }

    /// <summary>
    /// BGWs the response completed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
    private void BgwResponseCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Created on demand so the caller always finds a result object after the worker completes.
        this.ResponseResult ??= new BgwResponseResult();

        if (e.Error != null)
        {
            this.ResponseResult.Ergebnis = false;
            this.ResponseResult.FehlerMeldung = e.Error.ToString();
        }
        else if (e.Cancelled)
        {
            // A cancelled run whose result is not a response parameter leaves the previous result
            // unchanged.
            if (e.Result is BgwResponseParameter)
            {
                this.ResponseResult.Ergebnis = false;
                this.ResponseResult.FehlerMeldung = "Verarbeitung abgebrochen!";
            }
        }
        else
        {
            if (e.Result is BgwResponseParameter p)
            {
                this.ResponseResult.Ergebnis = p.Ergebnis;
                this.ResponseResult.FehlerMeldung = p.FehlerMeldung;
            }
        }

        // The progress form is closed whatever the outcome, including errors and cancellation.
        this.FortschrittFormular?.Close();
    }

    /// <summary>
    /// BGWs the response do work.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
    private void BgwResponseDoWork(object sender, DoWorkEventArgs e)
    {
        try
        {
            // Without a response parameter nothing is processed and e.Result stays null.
            if (e.Argument is not BgwResponseParameter p)
            {
                return;
            }

            p.Ergebnis = StatusabfrageResponseVerarbeiten(p.ExtraServer, p.Response, p.ExtraProfil, out string errorResult);
            p.FehlerMeldung = errorResult;

            e.Result = p;
        }
        catch (Exception ex)
        {
            // The exception is caught here, so the completed handler sees no error; only the
            // message is written directly, and Ergebnis is not set.
            this.ResponseResult ??= new BgwResponseResult();
            this.ResponseResult.FehlerMeldung = "Das Verarbeiten der Rückmeldungen ist nicht möglich! " + ex.Message;
        }
    }

    /// <summary>
    /// BGWs the sending completed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
    private void BgwSendingCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error != null)
        {
            this.SendingParameter ??= new BgwSendingParameter();

            this.SendingParameter.FehlerMeldung = e.Error.ToString();
        }
        else if (e.Cancelled)
        {
            if (e.Result is BgwSendingParameter)
            {
                this.SendingParameter ??= new BgwSendingParameter();

                // A cancelled send is reported as a failed HTTP request.
                this.SendingParameter.HttpSendResult = SOLRATIA.dakota.Http.SendFileResult.UebertragungFehlgeschlagen;
                this.SendingParameter.FehlerMeldung = "Übertragung abgebrochen!";
            }
        }
        else
        {
            if (e.Result is BgwSendingParameter p)
            {
                // Fields are copied into the existing object rather than replacing it, so a
                // reference to it held elsewhere sees the new values.
                this.SendingParameter ??= new BgwSendingParameter();

                this.SendingParameter.HttpServerSettings = p.HttpServerSettings;
                this.SendingParameter.Data = p.Data;
                this.SendingParameter.HttpSendResult = p.HttpSendResult;
                this.SendingParameter.IsHttpException = p.IsHttpException;
                this.SendingParameter.FehlerMeldung = p.FehlerMeldung;
                this.SendingParameter.SentBytes = p.SentBytes;
                this.SendingParameter.ReceivedBytes = p.ReceivedBytes;
                this.SendingParameter.Response = p.Response;
            }
        }
        this.FortschrittFormular?.Close();
    }
}
