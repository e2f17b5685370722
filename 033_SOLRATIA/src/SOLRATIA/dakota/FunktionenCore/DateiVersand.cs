/*
 * Sends a found file and its ".AUF" companion to a recipient in one of two ways: as an SMTP mail
 * with both files attached, or by copying both into an output directory tree. Both ways read the
 * static FunktionenCore.KonfigurationGesamt, above all the active certificate. They mostly report
 * failure by returning false with an error text instead of throwing. The directory way builds its
 * target from an output root, the time-stamped folder and the KassenArt subfolder, and writes the
 * resulting paths back onto the GefundeneDatei. Private helpers choose the output root, name the
 * information file and compose its explanatory text.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Generator;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Windows.Forms;

namespace SOLRATIA.dakota.FunktionenCore;

public class DateiVersand : IDateiVersand
{
    public IWin32Window? FortschrittsFormularOwner { get; set; }

    public Helper.Helper Helper { get; }

    public bool ZeigeFortschrittsFormularAn { get; set; }

    private ExtraGeneratorService ExtraGeneratorService { get; }

    private Services.IExtraRequestBuilderService ExtraRequestBuilderService { get; }

    private ILogger Logger { get; }

    private IServiceProvider ServiceProvider { get; }

    /// <summary>
    /// Every dependency is required: a null argument throws ArgumentNullException before any
    /// property is assigned.
    /// </summary>
    public DateiVersand(ILogger<DateiVersand> logger, IServiceProvider serviceProvider, Helper.Helper helper, ExtraGeneratorService extraGeneratorService, Services.IExtraRequestBuilderService extraRequestBuilderService)
    {
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(helper);
        ArgumentNullException.ThrowIfNull(extraGeneratorService);
        ArgumentNullException.ThrowIfNull(extraRequestBuilderService);
        Logger                  = logger;
        ServiceProvider         = serviceProvider;
        Helper                  = helper;
        ExtraGeneratorService   = extraGeneratorService;
        ExtraRequestBuilderService = extraRequestBuilderService;
    }

    /// <summary>
    /// Works out the target directory for directory output without creating anything. The root is
    /// the image directory when the file is marked for directory transmission; otherwise it is the
    /// active certificate's output directory, and a missing certificate or missing settings throw
    /// InvalidOperationException. The time-stamped folder and the KassenArt are then appended: root
    /// "D:\Ausgabe", stamp "lauf1" and KassenArt "K" give "D:\Ausgabe\lauf1\K". By Path.Combine
    /// rules, a rooted stamp replaces the root.
    /// </summary>
    public string ErmittleVerzeichnisausgabePfad(GefundeneDatei datei, string verzeichnisMitZeitStempel)
    {
        VerzeichnisAusgabe.VerzeichnisAusgabe verzeichnisAusgabe = new VerzeichnisAusgabe.VerzeichnisAusgabe();
        if (datei.IsFileTransmissionVerzeichnisAusgabe)
        {
            verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ImgVerzeichnis;
        }
        else
        {
            if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
            {
                throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
            }

            if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen == null)
            {
                throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen ist null.");
            }

            verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
        }

        verzeichnisAusgabe.Kommunikation.UnterVerzeichnis = Path.Combine(verzeichnisMitZeitStempel, datei.KassenArt);
        return Path.Combine(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, verzeichnisAusgabe.Kommunikation.UnterVerzeichnis);
    }

    /// <summary>
    /// Mails the file. It returns false with err set when the recipient address is null, empty or
    /// whitespace, when there is no active certificate or no SMTP settings, or when building the
    /// mail throws. Otherwise both the result and err come from SendMailSync.
    /// </summary>
    public bool TryUebertrageDateiViaSmtp(GefundeneDatei datei, string nachrichtenText, out string err)
    {
        if (string.IsNullOrWhiteSpace(datei.EmpfaengerEmailAdresse?.Adresse))
        {
            Logger.LogError(@"Die E-Mail-Adresse des Empfängers ist leer. Übertragung der Datei ""{Dateiname}"" per {Uebertragungsart} an {EmpfaengerPhysikalisch} nicht möglich.", datei.Dateiname, Transmission.GetShortDescription(TransmissionType.Smtp), datei.EmpfaengerPhysikalisch);
            err = "Die E-Mail-Adresse des Empfängers ist leer.";
            return false;
        }

        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
        {
            Logger.LogError("Es ist kein aktives Zertifikat konfiguriert. Übertragung der Datei \"{Dateiname}\" per {Uebertragungsart} an {EmpfaengerPhysikalisch} nicht möglich.", datei.Dateiname, Transmission.GetShortDescription(TransmissionType.Smtp), datei.EmpfaengerPhysikalisch);
            err = "Es ist kein aktives Zertifikat konfiguriert.";
            return false;
        }

        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.SmtpEinstellungen == null)
        {
            Logger.LogError("Die SMTP-Einstellungen des aktiven Zertifikats sind null. Übertragung der Datei \"{Dateiname}\" per {Uebertragungsart} an {EmpfaengerPhysikalisch} nicht möglich.", datei.Dateiname, Transmission.GetShortDescription(TransmissionType.Smtp), datei.EmpfaengerPhysikalisch);
            err = "Die SMTP-Einstellungen des aktiven Zertifikats sind null.";
            return false;
        }
        // This is declared before the try block so it can be used after it; every path through the
        // catch returns, so the variable is always assigned by the send at the end.
        DakotaSmtp dakotaSmtp;
        try
        {
            // The guard skips building the log arguments, including the transmission short
            // description, when information logging is off.
            if (Logger.IsEnabled(LogLevel.Information))
            {
                Logger.LogInformation(@"{Versuch}. Übertragungsversuch von ""{Dateiname}"" per {Uebertragungsart} an {EmpfaengerPhysikalisch} ({EmpfaengerEmail})", datei.UebertragungsVersuche, datei.Dateiname, Transmission.GetShortDescription(TransmissionType.Smtp), datei.EmpfaengerPhysikalisch, datei.EmpfaengerEmailAdresse?.Adresse);
            }
            // The subject is the active certificate's Antrag.Id, the same value the directory
            // information text shows as "Betreff". The smtp.log path set here is always replaced
            // two statements later.
            dakotaSmtp = new DakotaSmtp(ServiceProvider.GetRequiredService<ILogger<DakotaSmtp>>())
            {
                Einstellungen = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.SmtpEinstellungen.Einstellungen,
                Kommunikation =
                {
                    LogFile = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "smtp.log"),
                    Receiver =
                    {
                        Adresse = ((datei.EmpfaengerEmailAdresse != null) ? datei.EmpfaengerEmailAdresse.Adresse : string.Empty)
                    },
                    Email =
                    {
                        Subject = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id
                    }
                }
            };
            bool debugAktiv = SolratiaFunctions.SolratiaFunctions.IsDebugEnabled(Logger);
            // With debug logging on, each session gets its own log file with a UTC-based time
            // stamp in its name; otherwise the log path is set to the empty string, so smtp.log
            // from the initializer is never kept.
            dakotaSmtp.Kommunikation.LogFile = (debugAktiv ? Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "smtpSession_" + SolratiaFunctions.SolratiaFunctions.GetUtcDateForFileName(DateTime.Now) + ".log") : string.Empty);
            // A blind copy is added only when SendBlindCopy is set; BccReceiver is ignored
            // otherwise.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.SendBlindCopy)
            {
                dakotaSmtp.Kommunikation.BccReceiver = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BccReceiver;
            }
            dakotaSmtp.Kommunikation.Email.Text = nachrichtenText;
            // Ausgabepfad is the data file's full path. The ".AUF" companion is attached first,
            // then the data file itself.
            dakotaSmtp.Kommunikation.Email.Attachments.Add(datei.Ausgabepfad + ".AUF");
            dakotaSmtp.Kommunikation.Email.Attachments.Add(datei.Ausgabepfad);
        }
        catch (Exception ex)
        {
            err = ex.Message ?? "";
            return false;
        }
        // Sending runs outside the try block, so anything SendMailSync throws reaches the caller
        // instead of becoming err.
        return dakotaSmtp.SendMailSync(out err);
    }

    /// <summary>
    /// Copies the data file and its ".AUF" into root, then time stamp, then KassenArt, after
    /// creating the root. Once setup succeeds, the information file path is written to the file
    /// before the copy; the target path is written only after a successful copy.
    /// </summary>
    public bool TryUebertrageDateiViaVerzeichnisausgabe(GefundeneDatei datei, string nachrichtenText, string verzeichnisMitZeitStempel, out string err)
    {
        VerzeichnisAusgabe.VerzeichnisAusgabe verzeichnisAusgabe;
        // This call is outside the try block, so missing certificate settings throw to the caller
        // here instead of returning false.
        string ausgabePfad = ErmittleVerzeichnisausgabePfad(datei, verzeichnisMitZeitStempel);

        // With the Nutzdaten option, the reported path names the data file itself rather than its
        // folder. That path also determines the information file name.
        if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.VerzeichnisAusgabeMitNutzdatenDatei)
        {
            // For example, "D:\Ausgabe\lauf1\K" with Dateiname "DATEI1" becomes
            // "D:\Ausgabe\lauf1\K\DATEI1".
            ausgabePfad = Path.Combine(ausgabePfad, datei.Dateiname);
        }

        try
        {
            if (Logger.IsEnabled(LogLevel.Information))
            {
                Logger.LogInformation(@"{Versuch}. Übertragungsversuch von ""{Dateiname}"" per {Uebertragungsart} an {EmpfaengerPhysikalisch} ({AusgabeVerzeichnis})", datei.UebertragungsVersuche, datei.Dateiname, Transmission.GetShortDescription(TransmissionType.VerzeichnisAusgabe), datei.EmpfaengerPhysikalisch, ausgabePfad);
            }
            verzeichnisAusgabe = new VerzeichnisAusgabe.VerzeichnisAusgabe();
            // GetAusgabeVerzeichnis makes the same root choice as ErmittleVerzeichnisausgabePfad,
            // so the created root matches the start of ausgabePfad.
            verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis = GetAusgabeVerzeichnis(datei);
            // Only the root is created here; on failure, err comes from CreateDirectory.
            if (!Helper.CreateDirectory(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, out err))
            {
                return false;
            }
            // This is the same relative part that ErmittleVerzeichnisausgabePfad appended, so root
            // plus this part equals the folder part of ausgabePfad.
            verzeichnisAusgabe.Kommunikation.UnterVerzeichnis = Path.Combine(verzeichnisMitZeitStempel, datei.KassenArt);

            // The e-mail style explanation is only written with the Nutzdaten option. In every
            // other case no information file is set at this point.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.VerzeichnisAusgabeMitNutzdatenDatei)
            {
                // The information file sits in the target folder and is named after the last
                // segment of ausgabePfad, for example "DATEI1.txt".
                verzeichnisAusgabe.Kommunikation.InformationsDatei = GetPathNameInformationsDatei(verzeichnisAusgabe, ausgabePfad);
                verzeichnisAusgabe.Kommunikation.InformationsText = GetInformationsTextEmail(datei, ausgabePfad, nachrichtenText);
            }
        }
        catch (Exception ex)
        {
            err = ex.Message ?? "";
            return false;
        }

        // Only a Konnektor setup (a variant this program does not have) sent a generated request
        // file (ErstelleExtraDatei) instead of the data file and its ".AUF".
        verzeichnisAusgabe.Kommunikation.Dateien.Add(datei.Ausgabepfad);
        // Here the data file comes first and the ".AUF" second, the reverse of the SMTP attachment
        // order.
        verzeichnisAusgabe.Kommunikation.Dateien.Add(datei.Ausgabepfad + ".AUF");

        // Without the Nutzdaten option, nothing above set InformationsDatei, so the file receives
        // whatever value the new VerzeichnisAusgabe holds.
        datei.VerzeichnisAusgabeInformationsDatei = verzeichnisAusgabe.Kommunikation.InformationsDatei;

        // Only the result KopierErgebnis.Kopiert counts as success; any other result returns false
        // with err from KopiereDatei.
        bool erfolgreich = verzeichnisAusgabe.KopiereDatei(true, out err) == KopierErgebnis.Kopiert;
        if (erfolgreich)
        {
            // With the Nutzdaten option this is the data file's target path; otherwise it is the
            // target folder.
            datei.VerzeichnisBeiVerzeichnisAusgabe = ausgabePfad;
        }

        return erfolgreich;
    }

    /// <summary>
    /// Builds a request for the file through the request builder and the generator, and returns the
    /// generated RequestFile path. The temp directory is checked for first. Characters two to four
    /// of VerfahrenKennung, together with EmpfaengerNutzer, select the server type: "XABCD" gives
    /// "ABC". Substring throws when the code has fewer than four characters.
    /// </summary>
    private bool ErstelleExtraDatei(GefundeneDatei datei, out string requestDatei, out string err)
    {
        requestDatei = string.Empty;
        if (!Helper.CreateDirectory(Path.GetTempPath(), out err))
        {
            return false;
        }

        var extraServerType = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(datei.VerfahrenKennung.Substring(1, 3), datei.EmpfaengerNutzer!);
        var extraData = ExtraRequestBuilderService.BuildMeldungRequest(datei, extraServerType);
        ExtraGeneratorService.CreateXml(extraData);
        // Both a null builder result and a RequestFile that is still null after CreateXml end here
        // with false and a logged error.
        if (extraData?.RequestFile == null)
        {
            err = "RequestFile wurde nicht erzeugt.";
            Logger.LogError("{Fehler}", err);
            return false;
        }

        requestDatei = extraData.RequestFile;
        return true;
    }

    /// <summary>
    /// Returns only the root directory and never the subfolders; it throws
    /// InvalidOperationException when the active certificate or its directory settings are missing.
    /// </summary>
    private string GetAusgabeVerzeichnis(GefundeneDatei datei)
    {
        if (datei.IsFileTransmissionVerzeichnisAusgabe)
        {
            return FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ImgVerzeichnis;
        }

        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
        {
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
        }

        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen == null)
        {
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen ist null.");
        }

        return FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
    }

    /// <summary>
    /// Composes the plain-text note for manual mailing. It lists the two file paths, the
    /// certificate's own address as sender, the recipient (or "unbekannt"), Antrag.Id as subject,
    /// and then the message text. A missing certificate or certificate address throws
    /// InvalidOperationException.
    /// </summary>
    private string GetInformationsTextEmail(GefundeneDatei datei, string fileName, string nachrichtenText)
    {
        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
        {
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
        }

        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse == null)
        {
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse ist null.");
        }

        string text = "Erklärung:" + Environment.NewLine + Environment.NewLine;
        text = text + "Diese Datei enthält die Informationen für den E-Mail Versand." + Environment.NewLine;
        text = text + "Kopieren Sie die Daten in eine E-Mail an die entsprechende Stelle und" + Environment.NewLine;
        text = text + "fügen Sie die Dateien an!" + Environment.NewLine + Environment.NewLine;
        text = text + "Die Dateien finden Sie unter: " + Environment.NewLine + Environment.NewLine;
        // fileName is ausgabePfad, so "...\DATEI1" produces the lines "...\DATEI1.AUF" and then
        // "...\DATEI1".
        text = text + fileName + ".AUF" + Environment.NewLine;
        text = text + fileName + Environment.NewLine + Environment.NewLine;
        text = text + $"Von    : {FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse}{Environment.NewLine}";
        text = text + "An     : " + ((datei.EmpfaengerEmailAdresse != null) ? datei.EmpfaengerEmailAdresse.Adresse : "unbekannt") + Environment.NewLine;
        text = text + $"Betreff: {FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id}{Environment.NewLine}{Environment.NewLine}";
        text = text + $"Text   : {Environment.NewLine}{nachrichtenText}";
        return text;
    }

    /// <summary>
    /// Composes the note for a generated request file. It names the request file, the description
    /// of the selected server and the certificate's contact address. A null VerfahrenKennung is
    /// looked up as "???".
    /// </summary>
    private string GetInformationsTextExtra(GefundeneDatei datei, string requestDatei)
    {
        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
        {
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
        }

        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse == null)
        {
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse ist null.");
        }

        string arg = (datei.VerfahrenKennung?.Length >= 3 ? datei.VerfahrenKennung.Substring(1, 3) : "???");
        string extraServerBezeichnung = DakotaConstant.Extra.GetExtraServerBezeichnung(FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(arg, datei.EmpfaengerNutzer!));
        return $"Erklärung:{Environment.NewLine}{Environment.NewLine}" + "Diese Datei enthält die Informationen für den eXTra Versand." + Environment.NewLine + $"Übertragen Sie die Datei \"{requestDatei}\" an den {extraServerBezeichnung}!{Environment.NewLine}{Environment.NewLine}" + "Als Kontakt-E-Mail-Adresse wurde \"" + FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse + "\" verwendet.";
    }

    /// <summary>
    /// The target folder is root plus subfolder, and the file name is the last segment of filename
    /// with ".txt" appended: "D:\Ausgabe" and "lauf1\K" with "...\DATEI1" give
    /// "D:\Ausgabe\lauf1\K\DATEI1.txt".
    /// </summary>
    private string GetPathNameInformationsDatei(VerzeichnisAusgabe.VerzeichnisAusgabe verzeichnisAusgabe, string filename)
    {
        return Path.Combine(Path.Combine(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, verzeichnisAusgabe.Kommunikation.UnterVerzeichnis), Path.GetFileName(filename) + ".txt");
    }
}
