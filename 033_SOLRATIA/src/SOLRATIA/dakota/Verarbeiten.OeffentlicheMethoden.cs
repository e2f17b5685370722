/*
 * Drives the processing of the files found in the configured directories. It finds and sorts the
 * files, checks the metadata of unencrypted payload files, encrypts or decrypts them, writes a
 * short-protocol entry per action, builds status-query lists per exchange server, maps character
 * encodings and writes the .AUF order-record file. VerarbeiteDateien is the entry point. It calls
 * SucheZuVerarbeitendeDateien, logs each file's check result through ProtokolliereDatei, transmits
 * receipts, then handles every other file, and handles status queries last. All methods read
 * shared static configuration from FunktionenCore.FunktionenCore.KonfigurationGesamt, and the pass
 * keeps its state in instance counters such as AnzahlVerarbeiteteDateien.
 */
using System.Text;
using SOLRATIA.dakota.Backup;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Zip;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Din66303Drv8;
using Microsoft.Extensions.Logging;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;
using KonfigurationGesamt = SOLRATIA.dakota.Konfiguration.KonfigurationGesamt;
using FunktionenDakotaVariante = SOLRATIA.dakota.FunktionenCore.Functions.Variante.FunktionenDakotaVariante;
using EncryptionType = SOLRATIA.dakota.Datentypen.Enumeration.EncryptionType;
using DakotaConstant = SOLRATIA.dakota.Konstanten.DakotaConstant;
using ProcessingResult = SOLRATIA.dakota.Protokoll.ProcessingResult;
using CharacterEncoding = SOLRATIA.ExtraGenerator.Datentypen.Enumeration.CharacterEncoding;
using StatusabfrageItem = SOLRATIA.dakota.extraCore.StatusabfrageItem;

namespace SOLRATIA.dakota;

public partial class Verarbeiten
{
    /// <summary>
    /// Builds one status-query item per configured Verfahren that fits the request, then optionally
    /// adds items for two fixed Annahmestellen ids. Verfahren on EMAIL_TRANSFER servers are never
    /// considered, and KV264 ones only when IsKV264Enabled is set. The method always returns true
    /// and leaves err empty, so an empty statusabfrageListe is a valid result and not an error.
    /// </summary>
    public bool GeneriereStatusabfragen(StatusabfrageFile dakotaStatusabfrage, out List<StatusabfrageItem>? statusabfrageListe, out string err)
    {
        StatusabfrageItem? targetServerItem;
        string url;
        int maximumPackages;
        string maximumSize;

        err = string.Empty;
        // The list starts empty and grows inside the loop. ExtraStatusabfrageVorhanden therefore
        // checks each Verfahren against the items already added in this same pass.
        statusabfrageListe = [];

        foreach (VerfahrensEinstellung verfahren in FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.Verfahren
                     .Where(verfahrenseinstellung => verfahrenseinstellung.ExtraServer != ExtraServerType.EMAIL_TRANSFER)
                     .Where(verfahrenseinstellung => verfahrenseinstellung.ExtraServer != ExtraServerType.KV264 || FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein!.Optionen!.IsKV264Enabled))
        {
            // The request's Server must equal this external short name, ignoring case, or be the
            // wildcard "*". With "*", every remaining Verfahren that EintragFuerServerZugelassen
            // allows can qualify.
            string serverKuerzel = DakotaConstant.Extra.GetExtraServerKuerzelExtern(verfahren.ExtraServer);

            if ((string.Equals(dakotaStatusabfrage.Server, serverKuerzel, StringComparison.OrdinalIgnoreCase)
                 || string.Equals(dakotaStatusabfrage.Server, "*", StringComparison.OrdinalIgnoreCase))
                && EintragFuerServerZugelassen(verfahren.ExtraServer, dakotaStatusabfrage.Datenannahmestelle, dakotaStatusabfrage.Verfahren)
                && !ExtraStatusabfrageVorhanden(verfahren, statusabfrageListe))
            {
                // The transport header procedure and the package limits are computed before
                // IsVerfahrenPassend is checked, so they are also computed for Verfahren that end
                // up not being added.
                string transportHeaderProcedure = FunktionenCore.FunktionenCore.KonfigurationGesamt!.DsrvExtraSetting!.GetTransportHeaderProcedure(verfahren.VerfahrensKuerzel, FileType.ExtraStatusabfrage);
                (maximumPackages, maximumSize) = GetMaximumPackagesAndSize(verfahren.ExtraServer, DefaultMaximumPackages, DefaultMaximumSize);

                if (IsVerfahrenPassend(dakotaStatusabfrage.Verfahren, verfahren.VerfahrensKuerzel))
                {
                    StatusabfrageItem statusabfrageItem = new()
                    {
                        ExtraServer = verfahren.ExtraServer,
                        Url = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra!.GetExtraServerUrlStatusabfrage(verfahren.ExtraServer),
                        DatenannahmeStelle = dakotaStatusabfrage.Datenannahmestelle,
                        MaximumPackages = maximumPackages,
                        MaximumSize = maximumSize,
                        Verfahren = dakotaStatusabfrage.Verfahren,
                        TransportHeaderProcedure = transportHeaderProcedure,
                        ExtraProfil = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra!.GetExtraProfil(verfahren.VerfahrensKuerzel) == "G131"
                                                      ? ExtraProfilType.G131 : ExtraProfilType.Standard
                    };

                    statusabfrageListe!.Add(statusabfrageItem);
                }
            }
        }

        // When eVPtStatusAbfrage is on, extra items are added only for the ids "99300001" and
        // "99300222", and only if those ids exist in the configured Annahmestellen.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein!.Optionen!.eVPtStatusAbfrage)
        {
            List<string> davPraxis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen!.Alle
                .Where(a => a.Id == "99300001" || a.Id == "99300222")
                .Select(a => a.Id)
                .ToList();

            // The extra items reuse the server of the first GKV or KV264 item already in the list.
            // If the loop added neither kind, no extra items are added at all.
            targetServerItem = statusabfrageListe.FirstOrDefault(s => s.ExtraServer == ExtraServerType.GKV || s.ExtraServer == ExtraServerType.KV264);

            if (targetServerItem is not null)
            {
                (maximumPackages, maximumSize) = GetMaximumPackagesAndSize(targetServerItem.ExtraServer, DefaultMaximumPackages, DefaultMaximumSize);
                url = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra!.GetExtraServerUrlStatusabfrage(targetServerItem.ExtraServer);
                IEnumerable<StatusabfrageItem> davPraxisItems = davPraxis
                    .Select(dav =>
                    {
                        // Select is lazy, but AddRange enumerates it right away, so the url and
                        // limits captured here are the current values. Verfahren becomes the first
                        // character of the requested Verfahren plus "*", for example "ABC" becomes
                        // "A*", so the request needs a non-empty Verfahren. These items leave
                        // TransportHeaderProcedure and ExtraProfil at their defaults.
                        return new StatusabfrageItem
                        {
                            ExtraServer = targetServerItem.ExtraServer,
                            Url = url,
                            DatenannahmeStelle = dav,
                            MaximumPackages = maximumPackages,
                            MaximumSize = maximumSize,
                            Verfahren = $"{dakotaStatusabfrage.Verfahren[0]}*"
                        };
                    });

                statusabfrageListe.AddRange(davPraxisItems);
            }
        }

        return true;
    }

    public EncryptionType GetVerschluesselungsVerfahren()
    {
        // Returns the encryption type currently set on CryptService. ProtokolliereDatei uses it
        // when a file's own type is Unbekannt.
        return CryptServices.CryptService.EncryptionType;
    }

    /// <summary>
    /// Maps the internal encoding enum one to one onto the ExtraGenerator enum. I7 has no case here
    /// and throws ArgumentException, although MapEncoding accepts I7.
    /// </summary>
    public CharacterEncoding MapDakotaToExtraGeneratorEncoding(Datentypen.Enumeration.CharacterEncoding characterEncoding)
    {
        return characterEncoding switch
        {
            Datentypen.Enumeration.CharacterEncoding.I1 => CharacterEncoding.I1,
            Datentypen.Enumeration.CharacterEncoding.I5 => CharacterEncoding.I5,
            Datentypen.Enumeration.CharacterEncoding.I8 => CharacterEncoding.I8,
            Datentypen.Enumeration.CharacterEncoding.EB => CharacterEncoding.EB,
            Datentypen.Enumeration.CharacterEncoding.P8 => CharacterEncoding.P8,
            Datentypen.Enumeration.CharacterEncoding.BI => CharacterEncoding.BI,
            Datentypen.Enumeration.CharacterEncoding.U8 => CharacterEncoding.U8,
            _ => throw new ArgumentException($"Die Zeichenkodierung ist nicht zulässig: {characterEncoding}", nameof(characterEncoding))
        };
    }

    /// <summary>
    /// Returns the .NET Encoding for each internal code. I8 gets a new Din66303Drv8 instance on
    /// every call. On .NET Core, names such as "iso-8859-15", "IBM273" and "ibm850" resolve only
    /// after a code-pages encoding provider has been registered; otherwise GetEncoding throws.
    /// </summary>
    public Encoding MapEncoding(Datentypen.Enumeration.CharacterEncoding characterEncoding)
    {
        return characterEncoding switch
        {
            Datentypen.Enumeration.CharacterEncoding.I1 => Encoding.GetEncoding("iso-8859-1"),
            Datentypen.Enumeration.CharacterEncoding.I5 => Encoding.GetEncoding("iso-8859-15"),
            Datentypen.Enumeration.CharacterEncoding.I7 => Encoding.UTF7,
            Datentypen.Enumeration.CharacterEncoding.I8 => new Din66303Drv8(),
            Datentypen.Enumeration.CharacterEncoding.EB => Encoding.GetEncoding("IBM273"),
            Datentypen.Enumeration.CharacterEncoding.P8 => Encoding.GetEncoding("ibm850"),
            Datentypen.Enumeration.CharacterEncoding.BI => Encoding.ASCII,
            Datentypen.Enumeration.CharacterEncoding.U8 => DakotaConstant.Utf8Encoding,
            _ => throw new ArgumentException($"Die Zeichenkodierung ist nicht zulässig: {characterEncoding}", nameof(characterEncoding))
        };
    }

    /// <summary>
    /// Builds a ProtokollItem from the found file, fills the transfer fields from ExtraInformation
    /// or DakotaQuittung, and appends it to the short protocol in the active certificate's
    /// directory. A failed write is only logged as a warning and the caller gets no signal. A
    /// missing active certificate, however, throws.
    /// </summary>
    public void ProtokolliereDatei(GefundeneDatei gefundeneDatei, ActionType aktion,
        bool aktionErfolgreichAusgefuehrt, string information)
    {
        KonfigurationGesamt? konfiguration = FunktionenCore.FunktionenCore.KonfigurationGesamt;

        // The property pattern matches only when the configuration, Allgemein and Optionen are all
        // non-null and the flag is true. A null configuration does not return here; it reaches the
        // certificate check below and throws.
        if (konfiguration is { Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren: true })
        {
            return;
        }

        // The active certificate supplies both the Antrag id for the entry and the directory the
        // protocol is written to, so logging cannot go ahead without it.
        Konfiguration.Zertifikat aktivesZertifikat = konfiguration?.Zertifikate?.AktivesZertifikat
                                                     ?? throw new InvalidOperationException("aktivesZertifikat ist null.");
        string antragId = aktivesZertifikat.Antrag?.Id ?? string.Empty;

        ProtokollItem protokollItem = new()
        {
            Guid = gefundeneDatei.Guid,
            Zeitpunkt = DateTime.Now,
            Id = antragId,
            ZertifikatsVerzeichnis = gefundeneDatei.ZertifikatsVerzeichnis,
            Dateiname = gefundeneDatei.Dateiname,
            Dateipfad = gefundeneDatei.Dateipfad,
            AbsenderEigner = gefundeneDatei.AbsenderEigner,
            AbsenderPhysikalisch = gefundeneDatei.AbsenderPhysikalisch,
            EmpfaengerNutzer = gefundeneDatei.EmpfaengerNutzer,
            EmpfaengerPhysikalisch = gefundeneDatei.EmpfaengerPhysikalisch,
            DateifolgeNummerAg = gefundeneDatei.DateifolgeNummer,
            KassenArt = gefundeneDatei.KassenArt,
            VerfahrensKennung = GetVerfahrensKennung(gefundeneDatei.VerfahrenKennung),
            DateiTyp = gefundeneDatei.DateiTyp,
            Aktion = aktion,
            AktionErfolgreichAusgefuehrt = aktionErfolgreichAusgefuehrt,
            Information = information?.TrimEnd() ?? string.Empty,
            UebertragungsArt = gefundeneDatei.UebertragungsArt,
            Ausgabepfad = GetAusgabepfad(gefundeneDatei),
            VerarbeitungsBestaetigung = gefundeneDatei.VerarbeitungsBestaetigung,
            ArchivPfad = gefundeneDatei.ArchivPfad,
            VerschluesselungsVerfahren = gefundeneDatei.Verschluesselungsverfahren == EncryptionType.Unbekannt
                ? GetVerschluesselungsVerfahren() : gefundeneDatei.Verschluesselungsverfahren
        };

        // ExtraInformation takes precedence. DakotaQuittung supplies the server and id fields only
        // when ExtraInformation is null. In both branches BusinessProcessId falls back to the
        // ResponseId when it is empty.
        if (gefundeneDatei.ExtraInformation != null)
        {
            protokollItem.ExtraServer = gefundeneDatei.ExtraInformation.ExtraServer;
            protokollItem.Url = gefundeneDatei.ExtraInformation.Url;
            protokollItem.DateifolgeNummerDav = gefundeneDatei.ExtraInformation.DateifolgeNummerDav;
            protokollItem.RequestId = gefundeneDatei.ExtraInformation.RequestId;
            protokollItem.ResponseId = gefundeneDatei.ExtraInformation.ResponseId;
            protokollItem.BusinessProcessId = gefundeneDatei.ExtraInformation.BusinessProcessId.IfEmpty(gefundeneDatei.ExtraInformation.ResponseId)!;
            protokollItem.TransportReportCode = gefundeneDatei.ExtraInformation.TransportReportCode;
            protokollItem.TransportReportText = gefundeneDatei.ExtraInformation.TransportReportText;
            protokollItem.TransportHeaderProcedure = gefundeneDatei.ExtraInformation.TransportHeaderProcedure;
            protokollItem.ReportCode = gefundeneDatei.ExtraInformation.ReportCode;
            protokollItem.ReportText = gefundeneDatei.ExtraInformation.ReportText;
        }
        else if (gefundeneDatei.DakotaQuittung != null)
        {
            protokollItem.ExtraServer = gefundeneDatei.DakotaQuittung.ExtraServer;
            protokollItem.Url = gefundeneDatei.DakotaQuittung.Url;
            protokollItem.RequestId = gefundeneDatei.DakotaQuittung.PackageRequestID;
            protokollItem.ResponseId = gefundeneDatei.DakotaQuittung.PackageResponseID;
            protokollItem.BusinessProcessId = gefundeneDatei.DakotaQuittung.BusinessProcessID.IfEmpty(gefundeneDatei.DakotaQuittung.PackageResponseID)!;
        }

        // This block runs whether or not ExtraInformation was present. The receipt only fills
        // fields that are still null, so the file's own values win. A VerfahrensKennung of four or
        // more characters then loses its first character, for example "XABC" becomes "ABC". This
        // also applies when the value came from GetVerfahrensKennung rather than from the receipt.
        if (gefundeneDatei.DakotaQuittung != null)
        {
            protokollItem.AbsenderEigner ??= gefundeneDatei.DakotaQuittung.PackageSenderID;
            protokollItem.EmpfaengerNutzer ??= gefundeneDatei.DakotaQuittung.PackageReceiverID;
            protokollItem.DateifolgeNummerAg ??= gefundeneDatei.DakotaQuittung.FileNumberAg;
            protokollItem.VerfahrensKennung ??= gefundeneDatei.DakotaQuittung.Verfahren;

            if (!string.IsNullOrWhiteSpace(protokollItem.VerfahrensKennung)
                && protokollItem.VerfahrensKennung.Length >= 4)
            {
                protokollItem.VerfahrensKennung = protokollItem.VerfahrensKennung[1..];
            }
        }

        // A recipient email address is recorded only when its Adresse is not blank.
        if (gefundeneDatei.EmpfaengerEmailAdresse is not null && !string.IsNullOrWhiteSpace(gefundeneDatei.EmpfaengerEmailAdresse.Adresse))
        {
            protokollItem.EmpfaengerEmailAdresse = gefundeneDatei.EmpfaengerEmailAdresse.Adresse;
        }

        // A null StatusabfrageInformationen makes ?.Count null, so the comparison is false and no
        // list is attached.
        if (gefundeneDatei.DateiTyp == FileType.ExtraStatusabfrage && gefundeneDatei.StatusabfrageInformationen?.Count > 0)
        {
            protokollItem.StatusabfrageListe = gefundeneDatei.StatusabfrageInformationen
                .Select(s =>
                {
                    // The query's EmpfaengerId is stored as DatenannahmeStelle in the protocol's
                    // own StatusabfrageItem type, which differs from the extraCore type used in
                    // GeneriereStatusabfragen.
                    return new SOLRATIA.dakota.Protokoll.StatusabfrageItem
                    {
                        ExtraServer = s.ExtraServer,
                        Url = s.Url,
                        AbsenderId = s.AbsenderId,
                        DatenannahmeStelle = s.EmpfaengerId,
                        Verfahren = s.Verfahren,
                        RequestId = s.RequestId,
                        ResponseId = s.ResponseId,
                        BusinessProcessId = s.BusinessProcessId.IfEmpty(s.ResponseId),
                        ReportCode = s.ReportCode,
                        ReportText = s.ReportText,
                        TransportReportCode = s.TransportReportCode,
                        TransportReportText = s.TransportReportText,
                        TransportHeaderProcedure = s.TransportHeaderProcedure,
                        AnnahmeBestaetigt = s.AnnahmeBestaetigt
                    };
                })
                .ToList();
        }

        // A new Protokoll is created on each call, with the limit, maximum and remainder settings
        // from the options. The null-forgiving operator relies on the certificate check above
        // having already required a non-null configuration.
        Protokoll.Protokoll protokoll = new(Helper, aktivesZertifikat.ZertifikatsVerzeichnis)
        {
            LimitEntries = konfiguration!.Allgemein.Optionen.KurzprotokollBegrenzen,
            MaxEntries = konfiguration.Allgemein.Optionen.KurzprotokollMaximaleAnzahl,
            Threshold = konfiguration.Allgemein.Optionen.KurzprotokollRestAnzahl
        };
        string writeLogEntryError = string.Empty;

        if (protokoll.TryWriteLogEntry(protokollItem, out writeLogEntryError) != ProcessingResult.Erfolgreich)
        {
            Logger.LogWarning("{Warning}", writeLogEntryError);
        }
    }

    /// <summary>
    /// Runs the metadata checks in a fixed order and stops at the first failure, so err only ever
    /// describes one problem. The two Absender checks are ignored when
    /// IsKassenartPruefungDeaktiviert holds; the Empfaenger checks always count. The method throws
    /// when there is no active certificate.
    /// </summary>
    public bool PruefeDateiInformationenDerUnverschluesseltenNutzdatenDatei(GefundeneDatei datei, out string err)
    {
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate!.AktivesZertifikat == null)
        {
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
        }

        err = string.Empty;

        DakotaVariante variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp;
        EinstellungenOptionen optionen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein!.Optionen!;
        string artikel = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelGrossUndIdBezeichnung;
        string zertifikatId = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag!.Id;

        if (!FunktionenDakotaVariante.IsValidFileAbsenderEigner(datei, out string errorMessage, variante, optionen) && !FunktionenDakotaVariante.IsKassenartPruefungDeaktiviert(optionen))
        {
            err = $"Der Wert \"{datei.AbsenderEigner.IfEmpty("<leer>")}\" für Absender (Eigner) ist nicht zulässig: {errorMessage}";

            return false;
        }

        if (!FunktionenDakotaVariante.IsValidFileAbsenderPhysikalisch(datei, out errorMessage, variante, optionen) && !FunktionenDakotaVariante.IsKassenartPruefungDeaktiviert(optionen))
        {
            err = $"Der Wert \"{datei.AbsenderPhysikalisch.IfEmpty("<leer>")}\" für Absender (Physikalisch) ist nicht zulässig: {errorMessage}";

            return false;
        }

        if (!FunktionenDakotaVariante.IsValidFileEmpfaengerNutzer(datei, out errorMessage, variante, optionen))
        {
            err = $"Der Wert \"{datei.EmpfaengerNutzer.IfEmpty("<leer>")}\" für Empfänger (Nutzer) ist nicht zulässig: {errorMessage}";

            return false;
        }

        // EmpfaengerPhysikalisch passes if IdNummer.IsValid accepts it with either the 8 or the 9
        // argument. When both checks fail, the message shows only the error from the 9 check.
        if (!IdNummer.IsValid(datei.EmpfaengerPhysikalisch, 8, artikel, out string errorEight) && !IdNummer.IsValid(datei.EmpfaengerPhysikalisch, 9, artikel, out string errorNine))
        {
            err = $"Der Wert \"{datei.EmpfaengerPhysikalisch.IfEmpty("<leer>")}\" für Empfänger (Physikalisch) ist nicht zulässig: {errorNine}";

            return false;
        }

        // A missing VerfahrenKennung is an error only when not all Kennungen are allowed and
        // neither the program argument nor the option says to ignore Verfahrenskennungen.
        if (datei.VerfahrenKennung.IsEmpty() && !FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen)
        {
            if (!FunktionenCore.FunktionenCore.ProgrammArgumente.IgnoriereVerfahrensKennungen && !optionen.IgnoriereVerfahrensKennungen)
            {
                err = $"Zu dem Dateinamen \"{datei.DateinameOriginal.IfEmpty("<leer>")}\" kann keine Verfahrenskennung ermittelt werden!";

                return false;
            }
        }

        if (datei.UebertragungsArt == TransmissionType.Unbekannt)
        {
            // The message shows characters 1 to 3 of the Kennung, for example "XABCD" gives "ABC".
            // A Kennung shorter than four characters is shown as "<leer>".
            string verfahren = datei.VerfahrenKennung.Length >= 4 ? datei.VerfahrenKennung[1..4] : "<leer>";
            string empfaenger = "<leer>";

            if (variante == DakotaVariante.AG)
            {
                empfaenger = datei.UebertragungsArt == TransmissionType.Synchron ? datei.EmpfaengerSynchron : datei.EmpfaengerNutzer;
            }
            else if (variante == DakotaVariante.LE)
            {
                empfaenger = datei.EmpfaengerNutzer;
            }

            // The message text depends on the variant. Variants other than AG and LE show "<leer>"
            // as the recipient.
            err = variante == DakotaVariante.AG
                    ? $"Der zuständige Kommunikationsserver des Verfahrens \"{verfahren}\" und der Datenannahmestelle \"{empfaenger}\" kann nicht ermittelt werden!"
                    : $"Die Übertragungsart des Verfahrens \"{verfahren}\" und der Datenannahmestelle \"{empfaenger}\" kann nicht ermittelt werden!";

            return false;
        }

        if (datei.KassenArt.IsEmpty())
        {
            // IfEmpty always yields "<leer>" here, because this branch is only reached when
            // KassenArt is empty.
            err = $"Der Wert \"{datei.KassenArt.IfEmpty("<leer>")}\" für die Kassenart ist nicht zulässig!";

            return false;
        }

        if (datei.Ausgabepfad.IsEmpty())
        {
            err = "Der Ausgabepfad kann nicht ermittelt werden!";

            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns 0 when the search succeeds and leaves the list sorted. Any other return is an
    /// ExitCodes value, and a failed search passes on the err text from
    /// SucheDateienInVerzeichnissen.
    /// </summary>
    public int SucheZuVerarbeitendeDateien(out List<GefundeneDatei>? gefundeneDateien, out string err)
    {
        if (!SucheDateienInVerzeichnissen(out gefundeneDateien, out err))
        {
            return ExitCodes.Verarbeiten.VerarbeitenNichtMoeglich;
        }

        if (gefundeneDateien.Count == 0)
        {
            return ExitCodes.Verarbeiten.KeineDateiVorhanden;
        }

        EntferneSchreibschutzUndLoescheNichtBenoetigteDateien(gefundeneDateien);

        // The counters are read after the cleanup step, so a search that found files can still end
        // in KeineDateiVorhanden if none of the four counted kinds is left.
        if (AnzahlExtraQuittungen + AnzahlExtraStatusabfragen + AnzahlNutzdatenDateien + AnzahlVerschluesselteDateien == 0)
        {
            return ExitCodes.Verarbeiten.KeineDateiVorhanden;
        }

        GefundeneDateiComparer gefundeneDateiComparer = new();

        // VerarbeiteDateien handles the files in list order, so GefundeneDateiComparer determines
        // the processing order within each phase.
        gefundeneDateien.Sort(gefundeneDateiComparer);

        return 0;
    }

    /// <summary>
    /// Runs the phases in order: logging of check results, receipt transfer, all other files, then
    /// status queries. errorCode only ever becomes nonzero by being raised, either here or through
    /// the ref parameter of VerarbeiteEinzelDatei. A false return from VerarbeiteEinzelDatei stops
    /// the current loop but does not reset errorCode.
    /// </summary>
    public int VerarbeiteDateien(ProgramFunction programFunktion, out string err)
    {
        err = string.Empty;

        string verzeichnisMitZeitStempel = VerzeichnisMitZeitStempel;
        int errorCode = 0;
        int ergebnis = SucheZuVerarbeitendeDateien(out List<GefundeneDatei>? gefundeneDateien, out err);

        if (ergebnis != 0)
        {
            return ergebnis;
        }

        for (int i = 0; i < gefundeneDateien.Count; i++)
        {
            GefundeneDatei gefundeneDatei = gefundeneDateien[i];

            // Every found file gets a DateiGeprueft entry. It counts as successful when its
            // PruefFehler is blank.
            ProtokolliereDatei(gefundeneDatei, ActionType.DateiGeprueft, string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler), gefundeneDatei.PruefFehler);
        }

        // Thanks to short-circuit evaluation, UebertrageExtraQuittungen is never called in the two
        // decryption modes.
        if (programFunktion != ProgramFunction.Entschluesseln  && programFunktion != ProgramFunction.DateiEntschluesseln
                                                      && !UebertrageExtraQuittungen(gefundeneDateien, out string packageMessage))
        {
            errorCode = ExitCodes.Verarbeiten.VerarbeitungTeilweiseFehlgeschlagen;
        }

        // Ignored receipt files mark the run as partly failed in every mode, including the
        // decryption modes.
        if (gefundeneDateien.Any(d => d.IgnoriereDatei && d.DateiTyp == FileType.ExtraQuittung))
        {
            errorCode = ExitCodes.Verarbeiten.VerarbeitungTeilweiseFehlgeschlagen;
        }

        for (int i = 0; i < gefundeneDateien.Count; i++)
        {
            GefundeneDatei gefundeneDatei = gefundeneDateien[i];
            FileType dateiTyp = gefundeneDatei.DateiTyp;

            // Receipts were handled above and status queries are handled after this loop, so both
            // are skipped here.
            if (dateiTyp
                is FileType.ExtraStatusabfrage or FileType.ExtraQuittung)
            {
                continue;
            }

            if (!VerarbeiteEinzelDatei(gefundeneDatei, programFunktion, verzeichnisMitZeitStempel, ref errorCode, out err))
            {
                break;
            }
        }

        // Both decryption modes return before the status-query phase.
        if (programFunktion == ProgramFunction.DateiEntschluesseln || programFunktion == ProgramFunction.Entschluesseln)
        {
            return errorCode;
        }

        // Status queries are handled last. This loop still runs when the previous loop stopped
        // early, and its err then replaces the earlier one.
        for (int i = 0; i < gefundeneDateien.Count; i++)
        {
            GefundeneDatei gefundeneDatei = gefundeneDateien[i];

            if (gefundeneDatei.DateiTyp != FileType.ExtraStatusabfrage)
            {
                continue;
            }

            if (!VerarbeiteEinzelDatei(gefundeneDatei, programFunktion, verzeichnisMitZeitStempel, ref errorCode, out err))
            {
                break;
            }
        }

        return errorCode;
    }

    /// <summary>
    /// In modes other than the two decryption modes, the file is encrypted first.
    /// EntschluessleDatei is then called in every mode. Each outcome writes one protocol entry, and
    /// on failure err carries the file's VerOderEntschluesselungsFehler.
    /// </summary>
    public bool VerOderEntschluessleDatei(GefundeneDatei datei, out string err)
    {
        err = string.Empty;

        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Entschluesseln
            && FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.DateiEntschluesseln)
        {
            EncryptionResult encryptionResult = VerschluessleDatei(datei);

            // NotEncrypted means the file was skipped (not an incoming data file); only a real
            // encryption error stops here.
            if (encryptionResult != EncryptionResult.Ok && encryptionResult != EncryptionResult.NotEncrypted)
            {
                // Only results other than Ok reach this line, so the success flag logged here is
                // false.
                ProtokolliereDatei(datei, ActionType.DateiVerschluesselt, encryptionResult == EncryptionResult.Ok, datei.VerOderEntschluesselungsFehler);

                err = datei.VerOderEntschluesselungsFehler;

                return false;
            }
        }

        bool ok = EntschluessleDatei(datei);

        if (!ok)
        {
            ProtokolliereDatei(datei, ActionType.DateiEntschluesselt, ok, datei.VerOderEntschluesselungsFehler);

            err = datei.VerOderEntschluesselungsFehler;

            return false;
        }

        // Only files of type VerschluesselteDatei increase AnzahlVerarbeiteteDateien here.
        if (datei.DateiTyp == FileType.VerschluesselteDatei)
        {
            AnzahlVerarbeiteteDateien++;
        }

        // The logged action follows the file type: DateiEntschluesselt for VerschluesselteDatei,
        // otherwise DateiVerschluesselt.
        ProtokolliereDatei(datei, datei.DateiTyp == FileType.VerschluesselteDatei ? ActionType.DateiEntschluesselt : ActionType.DateiVerschluesselt, ok, datei.VerOderEntschluesselungsFehler);

        return true;
    }

    /// <summary>
    /// Writes the order record next to the output file, for example Ausgabepfad "out/X1" gives
    /// "out/X1.AUF". An existing file is overwritten because append is false. The signature,
    /// encryption kind and encrypted size always come from datei. Any exception during writing
    /// becomes an err message with a false return.
    /// </summary>
    private bool AktualisiereAuftragssatzDatei(GefundeneDatei datei, AuftragsSatz auftragsSatz, out string err)
    {
        err = string.Empty;

        if (auftragsSatz == null)
        {
            err = "Der Auftragssatz ist leer!";

            return false;
        }

        string newAuftragsSatzPfad = datei.Ausgabepfad + ".AUF";

        auftragsSatz.ElektronischeUnterschrift = datei.ElektronischeUnterschrift;
        auftragsSatz.Verschluesselungsart = datei.Verschluesselungsart;
        auftragsSatz.DateigroesseUebertragung = $"{datei.DateiGroesseVerschluesselt}";

        KonfigurationGesamt konfiguration = FunktionenCore.FunktionenCore.KonfigurationGesamt;

        // The remaining header fields are taken from datei only when all Kennungen are allowed and
        // a VorbelegungAuftragssatz is configured. Otherwise they keep whatever auftragsSatz
        // already held.
        if (konfiguration.Kennungen.AlleDateiKennungenSindZugelassen && konfiguration.VorbelegungAuftragssatz is not null)
        {
            auftragsSatz.Version = datei.Version;
            auftragsSatz.VerfahrenKennung = datei.VerfahrenKennung;
            auftragsSatz.TransferNummer = datei.TransferNummer;
            auftragsSatz.EmpfaengerNutzer = datei.EmpfaengerNutzer;
            auftragsSatz.EmpfaengerPhysikalisch = datei.EmpfaengerPhysikalisch;
            auftragsSatz.Zeichensatz = datei.DestFileEncoding.ToString();
            auftragsSatz.Komprimierung = datei.Komprimierung;
            auftragsSatz.DateinamePhysikalischOderEmail = datei.DateinamePhysikalischOderEmail;
            auftragsSatz.DateiBezeichnung = datei.DateiBezeichnung;
        }

        try
        {
            string savedString = auftragsSatz.ToString();

            using StreamWriter sw = new(newAuftragsSatzPfad, append: false, DakotaConstant.StandardEncoding);

            sw.Write(savedString);
        }
        catch (Exception ex)
        {
            err = $"Die Datei \"{newAuftragsSatzPfad}\" kann nicht gespeichert werden! {ex.Message}";

            return false;
        }

        return true;
    }

    /// <summary>
    /// Two encodings count as equivalent only when their code pages match and both their encoder
    /// and decoder fallbacks are equal. The same code page with different fallback behaviour
    /// therefore counts as a different encoding.
    /// </summary>
    private bool AreEncodingsEquivalent(Encoding a, Encoding b)
    {
        ArgumentNullException.ThrowIfNull(a, nameof(a));
        ArgumentNullException.ThrowIfNull(b, nameof(b));

        return a.CodePage == b.CodePage &&
               a.EncoderFallback.Equals(b.EncoderFallback) &&
               a.DecoderFallback.Equals(b.DecoderFallback);
    }
}
