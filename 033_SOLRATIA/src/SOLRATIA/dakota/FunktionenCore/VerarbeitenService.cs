/*
 * Decides how a found file is sent: its transmission route, a fallback route after a failed
 * transmission, compression, procedure code, source and target encodings, synchronous recipient
 * and transfer number. Only the logger is injected; all settings come from the static
 * FunktionenCore.KonfigurationGesamt and FunktionenCore.ProgrammArgumente. Several methods follow
 * one rule: when AlleDateiKennungenSindZugelassen is set and a VorbelegungAuftragssatz exists, its
 * preset values replace values derived from the file name or the general options. Procedure codes
 * are cut to characters 1 to 3 to form the identifier used for lookups in the Synchron, Extra and
 * encoding settings. Bad input mostly yields a fallback with a debug log, while a missing active
 * certificate throws.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;

using Microsoft.Extensions.Logging;

using System.Text.RegularExpressions;

namespace SOLRATIA.dakota.FunktionenCore;

public class VerarbeitenService
{
    public VerarbeitenService(ILogger<VerarbeitenService> logger)
    {
        // Rejecting a null logger here lets the local LogAndReturn helpers use Logger without
        // further checks.
        ArgumentNullException.ThrowIfNull(logger, nameof(logger));
        Logger = logger;
    }

    private ILogger<VerarbeitenService> Logger { get; }

    /// <summary>
    /// Picks a fallback after the file's recorded route failed. Synchron falls back to Http, and
    /// Http falls back to Smtp. A null file, any other route, or unmet conditions give Unbekannt.
    /// </summary>
    public TransmissionType ErmittleAlternativeUebertragungsArt(GefundeneDatei datei, string verfahrensKennung, string empfaenger)
    {
        if (datei is null)
            return TransmissionType.Unbekannt;

        // The identifier is characters 1 to 3 of the procedure code, so "X1234" gives "123". Codes
        // of three characters or fewer give an empty identifier.
        var identifier = !string.IsNullOrWhiteSpace(verfahrensKennung) && (verfahrensKennung.Length > 3)
            ? verfahrensKennung[1..4] : string.Empty;

        KonfigurationGesamt config = FunktionenCore.KonfigurationGesamt;
        // Throws when no active certificate is configured, even for a Synchron file, whose branch
        // does not otherwise read the certificate.
        ArgumentNullException.ThrowIfNull(config.Zertifikate.AktivesZertifikat);

        ProgArg.ProgArg progArg = FunktionenCore.ProgrammArgumente;

        // Wenn Übertragungsart "Synchron" fehlgeschlagen ist, dann per Extra versuchen, sofern synchron gesendet werden soll.

        if (datei.UebertragungsArt == TransmissionType.Synchron)
        {
            // Falls back to Http only while ShouldSendSynchron still accepts the identifier for
            // the file's synchronous recipient.
            return config.Synchron.ShouldSendSynchron(identifier, datei.EmpfaengerSynchron) ? TransmissionType.Http : TransmissionType.Unbekannt;
        }

        // Wenn Übertragungsart "Extra" bzw. "ExtraSmtp" fehlgeschlagen ist, dann SMTP versuchen.

        if (datei.UebertragungsArt is TransmissionType.Http) //d.h. extra 
        {
            var providedSmtpSettings = config.Zertifikate.AktivesZertifikat.SmtpEinstellungen != null;

            var extraServerType = config.Extra.GetExtraServerType(identifier, empfaenger);
            // Extra counts as enabled when the configured server list holds the server type
            // resolved for this identifier and recipient. An entry of Unbekannt never matches, so
            // an unresolved type is not enabled by the list.
            var configForExtraEnabled = config.Allgemein.ExtraServerEinstellungen.ExtraServer
                .Any(server => server.ExtraServer != DakotaConstant.Extra.ExtraServerType.Unbekannt && server.ExtraServer == extraServerType);
            // The command line flag SendePerEmailWennExtraFehlschlaegt enables the SMTP fallback
            // regardless of the server list.
            var extraServerEnabled = progArg.SendePerEmailWennExtraFehlschlaegt || configForExtraEnabled;

            // SMTP settings on the active certificate are required in both cases. Without them the
            // method ends in Unbekannt.
            if (extraServerEnabled && providedSmtpSettings)
            {
                return TransmissionType.Smtp;
            }
        }

        return TransmissionType.Unbekannt;
    }
    /// <summary>
    /// Uses the preset compression, with "00" passed to IfEmpty as the fallback, only when all file
    /// codes are allowed and a preset exists. Every other case returns "00".
    /// </summary>
    public string ErmittleKomprimierung()
    {
        KonfigurationGesamt config = FunktionenCore.KonfigurationGesamt;
        return config.Kennungen.AlleDateiKennungenSindZugelassen && config.VorbelegungAuftragssatz is not null
            ? config.VorbelegungAuftragssatz.Komprimierung.IfEmpty("00") : "00";
    }

    /// <summary>
    /// The code derived from the file name is computed first. It is replaced by the preset
    /// VerfahrenKennung when all file codes are allowed and a preset exists.
    /// </summary>
    public string ErmittleVerfahrensKennung(string dateiName, DakotaVariante dakotaVariante)
    {
        var verfahrensKennung = FunktionenCore.KonfigurationGesamt.Kennungen.ErmittleVerfahrensKennung(dateiName);

        if (FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen &&
            FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz is not null)
        {
            return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.VerfahrenKennung;
        }

        return verfahrensKennung;
    }
    /// <summary>
    /// Chooses the target encoding in this order: the VerfahrenEncoding entry for the procedure
    /// identifier, then the DavEncoding entry for the recipient, then
    /// DefaultWerte.DestFileEncoding.
    /// </summary>
    public CharacterEncoding GetDestFileEncoding(string verfahrenKennung, string empfaengerNutzer)
    {
        CharacterEncoding LogAndReturnDefault(string message)
        {
            Logger.LogDebug("GetDestFileEncoding(): {Message}", message);
            return FunktionenCore.KonfigurationGesamt.DefaultWerte.DestFileEncoding;
        }

        // Codes shorter than 4 characters cannot supply the slice [1..4], so they get the default
        // before any lookup.
        if (string.IsNullOrWhiteSpace(verfahrenKennung) || (verfahrenKennung.Length < 4))
            return LogAndReturnDefault("verfahrenKennung ist null oder leer.");

        if (string.IsNullOrWhiteSpace(empfaengerNutzer))
            return LogAndReturnDefault("empfaengerNutzer ist null oder leer.");

        var configValueVerfahren = FunktionenCore.KonfigurationGesamt.VerfahrenEncoding.EncodingList
            .FirstOrDefault(e => e.Key == verfahrenKennung[1..4]);

        // A value of CharacterEncoding.None counts as no entry, so the lookup moves on to the
        // recipient list and then to the default.
        if (configValueVerfahren.Value != CharacterEncoding.None)
            return configValueVerfahren.Value;

        var configValueDav = FunktionenCore.KonfigurationGesamt.DavEncoding.EncodingList
            .FirstOrDefault(e => e.Key == empfaengerNutzer);

        if (configValueDav.Value != CharacterEncoding.None)
            return configValueDav.Value;

        return FunktionenCore.KonfigurationGesamt.DefaultWerte.DestFileEncoding;
    }

    /// <summary>
    /// Uses the preset source encoding only when all file codes are allowed, a preset exists and
    /// its encoding is not None. Otherwise it uses Allgemein.Optionen.SourceFileEncoding.
    /// </summary>
    public CharacterEncoding GetSourceFileEncoding()
    {
        return FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen &&
               FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz is not null
               && (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.SourceFileEncoding is not CharacterEncoding.None)
            ? FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.SourceFileEncoding
            : FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.SourceFileEncoding;
    }

    /// <summary>
    /// Reads the synchronous recipient from an XML payload file using the procedure's configured
    /// ValuePath. Every failed check returns an empty string with a debug log, and every exception
    /// returns an empty string with an error log.
    /// </summary>
    public string GetSynchronEmpfaenger(string file, string verfahrensKennung)
    {
        string LogAndReturnEmpty(string message)
        {
            Logger.LogDebug("GetSynchronEmpfaenger(): {Message}", message);
            return string.Empty;
        }

        if (string.IsNullOrWhiteSpace(verfahrensKennung))
            return LogAndReturnEmpty("verfahrensKennung ist null oder leer.");

        try
        {
            // Only the AG variant goes on; other variants return before the file is touched.
            if (FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
            {
                return LogAndReturnEmpty($"Ungültige Variante (nicht AG) für Datei \"{file}\" / \"{verfahrensKennung}\"");
            }

            if (string.IsNullOrWhiteSpace(file) || !File.Exists(file))
            {
                return LogAndReturnEmpty("Datei ungültig oder nicht vorhanden: \"" + file + "\"");
            }

            if (!NutzdatenDatei.IsXmlFile(file))
            {
                return LogAndReturnEmpty("Datei ist keine gültige XML-Datei: \"" + file + "\"");
            }

            // Requires exactly five characters, stricter than the minimum of four used elsewhere;
            // for example "X1234" gives the identifier "123".
            if (string.IsNullOrWhiteSpace(verfahrensKennung) || verfahrensKennung.Length != 5)
            {
                return LogAndReturnEmpty("Verfahrenskennung ungültig: \"" + verfahrensKennung + "\"");
            }

            Logger.LogDebug("GetSynchronEmpfaenger(): Bearbeite Nutzdatendatei \"{Datei}\"", file);

            var procedures = FunktionenCore.KonfigurationGesamt.Synchron?.Data?.Procedures;

            if (procedures is null || procedures.Count == 0)
            {
                return LogAndReturnEmpty("Keine Procedures in Konfiguration gefunden.");
            }

            // AsSpan(1, 3) takes the same characters 1 to 3 as the range slices elsewhere. The
            // match against configured identifiers ignores case.
            var identifier = verfahrensKennung.AsSpan(1, 3).ToString();

            var foundSynchronProcedure = procedures.FirstOrDefault(p =>
                string.Equals(p.Identifier, identifier, StringComparison.OrdinalIgnoreCase));

            if (foundSynchronProcedure is null)
            {
                return LogAndReturnEmpty($"Kein passendes Verfahren für Identifier \"{identifier}\" gefunden.");
            }

            var xmlDocument = new System.Xml.XmlDocument();
            // The file is loaded only after all cheap checks pass. Load or parse errors go to the
            // catch below.
            xmlDocument.Load(file);

            // More than one element for any configured record node name means several records, and
            // then no recipient is returned.
            foreach (var nodeName in foundSynchronProcedure.RecordIdentifier.NodeNames)
            {
                if (xmlDocument.GetElementsByTagName(nodeName).Count > 1)
                {
                    return LogAndReturnEmpty($"Mehr als 1 Datensatz ({nodeName}) in \"{file}\" gefunden");
                }
            }

            // The node text is read from the serialized document at the procedure's ValuePath. A
            // null result becomes an empty string at the return.
            var krankenkasse = XmlDataFileReader.GetNodeText(xmlDocument.OuterXml, foundSynchronProcedure.ValuePath);

            Logger.LogDebug("Krankenkasse \"{Krankenkasse}\" mit Pfad \"{XmlPath}\" ermittelt", krankenkasse, foundSynchronProcedure.ValuePath);

            return krankenkasse ?? string.Empty;
        }
        catch (Exception ex)
        {
            // Any exception is logged and turned into an empty string, so callers see the same
            // result as for a failed check.
            Logger.LogError(ex, "GetSynchronEmpfaenger(): Fehler beim Ermitteln der Krankenkasse aus Datei \"{file}\"", file);
            return string.Empty;
        }
    }

    /// <summary>
    /// Tries four sources in order: the preset transfer number, then three digits after the first
    /// five characters of the file name, then the name's last three characters, then the default
    /// from GetFirstOrDefault(string.Empty).
    /// </summary>
    public string GetTransferNummer(string dateiname)
    {
        // Wenn Dateinamen-Kennung zugelassen, dann dort die Transfernummer verwenden, falls vorhanden ...

        KonfigurationGesamt config = FunktionenCore.KonfigurationGesamt;

        if (config.Kennungen.AlleDateiKennungenSindZugelassen && config.VorbelegungAuftragssatz?.TransferNummer is not null)
        {
            return TransferNumber.Parse(TransferNumber.GetFirstOrDefault(config.VorbelegungAuftragssatz.TransferNummer));
        }

        // Ermitteln anhand des Dateinamens ...

        if (!string.IsNullOrWhiteSpace(dateiname))
        {
            try
            {
                var fileBody = Path.GetFileNameWithoutExtension(dateiname);

                // For "ABCDE123XY.txt" the body "ABCDE123XY" matches, and group 1 yields "123".
                var match = Regex.Match(fileBody, @"^.{5}(\d{3})");

                if (match.Success)
                {
                    return TransferNumber.Parse(match.Groups[1].Value);
                }

                // Without a match the body is under eight characters, or characters 6 to 8 are not
                // all digits. Then the last three characters are used, so "AB456" gives "456".
                // Bodies under three characters fall through to the default.
                if (fileBody.Length >= 3)
                {
                    return TransferNumber.Parse(fileBody[^3..]);
                }
            }
            catch (Exception ex)
            {
                // Any exception during extraction or parsing is logged as a warning, and the
                // method falls through to the default.
                Logger.LogWarning(ex, "Verwende Standardwert \"{Standardwert}\"", TransferNumber.GetFirstOrDefault(string.Empty));
            }
        }

        return TransferNumber.GetFirstOrDefault(string.Empty);
    }

    /// <summary>
    /// Chooses the route for a file, starting from the active certificate's configured transmission
    /// type.
    /// </summary>
    public TransmissionType GetTransferType(string verfahrensKennung, string empfaenger, string krankenkasse)
    {
        TransmissionType LogAndReturnUnbekannt(string message)
        {
            Logger.LogDebug("GetTransferType(): {Message}", message);
            return TransmissionType.Unbekannt;
        }

        if (string.IsNullOrWhiteSpace(verfahrensKennung) || (verfahrensKennung.Length < 4))
            return LogAndReturnUnbekannt("verfahrensKennung ist null oder leer.");

        if (string.IsNullOrWhiteSpace(empfaenger))
            return LogAndReturnUnbekannt("empfaenger ist null oder leer.");

        KonfigurationGesamt config = FunktionenCore.KonfigurationGesamt;
        // Unlike the input checks above, a missing active certificate throws instead of returning
        // Unbekannt.
        Zertifikat zertifikat = config.Zertifikate.AktivesZertifikat ?? throw new InvalidOperationException("config.Zertifikate.AktivesZertifikat ist null.");

        var transmissionType = zertifikat.UebertragungsArt;

        switch (transmissionType)
        {
            case TransmissionType.Smtp:
            case TransmissionType.Http:
                var identifier = verfahrensKennung.Length > 3 ? verfahrensKennung.Substring(1, 3) : verfahrensKennung;

                // Synchronous sending takes precedence over Extra and over the certificate's own
                // type, for both Smtp and Http certificates.
                if (config.Synchron.ShouldSendSynchron(identifier, krankenkasse))
                {
                    return TransmissionType.Synchron;
                }

                if (config.Extra.SendenViaExtra(identifier, empfaenger))
                {
                    // An Extra route whose server type resolves to Unbekannt is sent by Smtp; any
                    // known server type goes by Http.
                    return config.Extra.GetExtraServerType(identifier, empfaenger) == DakotaConstant.Extra.ExtraServerType.Unbekannt ? TransmissionType.Smtp : TransmissionType.Http;
                }

                if ((transmissionType == TransmissionType.Smtp) && zertifikat.SmtpEinstellungen is not null)
                {
                    return TransmissionType.Smtp;
                }

                // Smtp is chosen whenever SMTP settings exist, even for an Http certificate.
                // Otherwise directory output is chosen if its settings exist, else Unbekannt.
                return (zertifikat.SmtpEinstellungen is not null) ? TransmissionType.Smtp
                  : (zertifikat.VerzeichnisAusgabeEinstellungen is not null) ? TransmissionType.VerzeichnisAusgabe
                  : TransmissionType.Unbekannt;

            case TransmissionType.VerzeichnisAusgabe:
                // Directory output skips the Synchron and Extra checks and only needs its own
                // settings.
                return zertifikat.VerzeichnisAusgabeEinstellungen is null ? TransmissionType.Unbekannt : TransmissionType.VerzeichnisAusgabe;

            default:
                return TransmissionType.Unbekannt;
        }
    }
}
