/*
 * Adds an entry for a certification request to the protocol kept in the active certificate's
 * directory. Existing entries are read first. When one matches in type, Id and directory, the new
 * entry reuses its Guid, so the action is recorded under the same Guid. Read and write failures
 * are only logged as warnings, never thrown or returned to the caller.
 */
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.DakotaGui;

public class AntragProtokollieren
{
    public AntragProtokollieren(ILogger<AntragProtokollieren> logger, Helper.Helper helper)
    {
        ArgumentNullException.ThrowIfNull(logger, nameof(logger));

        ArgumentNullException.ThrowIfNull(helper, nameof(helper));

        this.Logger = logger;
        this.Helper = helper;
    }

    private Helper.Helper Helper { get; }

    private ILogger<AntragProtokollieren> Logger { get; }

    #region Allgemeine Protokollmethoden

    public void ProtokolliereZertifizierungsAntrag(DakotaConstant.ActionType aktion, Zertifikat aktivesZertifikat, string? guidDesProtokollEintrags, string? information, bool aktionErfolgreichAusgefuehrt)
    {
        var guid = guidDesProtokollEintrags;
        var protokoll = new Protokoll.Protokoll(this.Helper, aktivesZertifikat.ZertifikatsVerzeichnis);
        // Entry limits are set only when the whole configuration chain is present; otherwise the
        // Protokoll keeps whatever limits it already has.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt is not null && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein is not null && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen is not null)
        {
            protokoll.LimitEntries = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen;
            protokoll.MaxEntries = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl;
            protokoll.Threshold = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl;
        }

        // A read error is only logged; the method still builds and writes the new entry.
        var check = protokoll.GetLogEntries(out var err);
        if (!string.IsNullOrWhiteSpace(err))
        {
            this.Logger.LogWarning("{Warning}", err);
        }

        if (check is not null)
        {
            // Takes the first entry of type ZertifizierungsAntrag with the same Id and directory,
            // ignoring case. It falls back to the passed guid when no entry matches or the match
            // has a null Guid.
            guid = check.Where(e => e.DateiTyp == DakotaConstant.FileType.ZertifizierungsAntrag).Where(e => string.Equals(e.Id, aktivesZertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase)).Where(e => string.Equals(e.ZertifikatsVerzeichnis, aktivesZertifikat.ZertifikatsVerzeichnis, StringComparison.OrdinalIgnoreCase)).FirstOrDefault()?.Guid ?? guidDesProtokollEintrags;
        }

        // Information is trimmed at the end only when it is non-empty; null or empty values pass
        // through unchanged.
        var item = new ProtokollItem
        {
            Guid = guid,
            Zeitpunkt = DateTime.Now,
            Id = aktivesZertifikat.Antrag.Id,
            ZertifikatsVerzeichnis = aktivesZertifikat.ZertifikatsVerzeichnis,
            Dateiname = "Zertifizierungsantrag",
            DateiTyp = DakotaConstant.FileType.ZertifizierungsAntrag,
            Aktion = aktion,
            AktionErfolgreichAusgefuehrt = aktionErfolgreichAusgefuehrt,
            Information = !information.IsEmpty() ? information!.TrimEnd() : information,
            UebertragungsArt = TransmissionType.Http,
            ExtraServer = DakotaConstant.Extra.ExtraServerType.OSTC,
            AuftragsNr = aktivesZertifikat.Antrag?.AuftragsNummer ?? string.Empty,
            HasMeldestellenStatus = aktivesZertifikat.Antrag?.HasMeldestellenStatus ?? false,
            VerschluesselungsVerfahren = aktivesZertifikat.Antrag?.VerschluesselungsVerfahren ?? default
        };

        // Any result other than Erfolgreich is only logged; the caller is not told that the entry
        // was not written.
        var result = protokoll.TryWriteLogEntry(item, out err);
        if (result != ProcessingResult.Erfolgreich)
        {
            this.Logger.LogWarning("{Warning}", err);
        }
    }

    #endregion
}
