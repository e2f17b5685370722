/*
 * Runs the processing steps for a set of found files through the injected Verarbeiten: decrypt,
 * encrypt, transmit, extra receipts and status queries. Results are reported per file through
 * FileProcessed and as counts through ProgressChanged. Each step filters by file type and the
 * IgnoriereDatei flag. Decrypt, transmit and status queries set that flag from the result, so
 * later steps skip files that failed or were already sent. Looped steps raise progress once with 0
 * before the loop and again after each file, so Value runs from 0 to total.
 */
using SOLRATIA.dakota.FunktionenCore;

using SOLRATIA.dakota.Konstanten;

using SOLRATIA.dakota.Extensions;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Controllers;

public class DatenVerarbeitenController
{
    /// <summary>
    /// These phase strings travel in the event args. Only the first three are public for
    /// subscribers to compare against.
    /// </summary>
    public const string PhaseEntschluesseln = "Entschlüsseln";
    public const string PhaseUebertragen = "Übertragen";
    public const string PhaseVerschluesseln = "Verschlüsseln";
    private const string PhaseQuittungen = "Quittungen";
    private const string PhaseStatusabfrage = "Statusabfrage";

    public DatenVerarbeitenController(Verarbeiten verarbeiten)
    {
        ArgumentNullException.ThrowIfNull(verarbeiten, nameof(verarbeiten));
        Verarbeiten = verarbeiten;
        // From here on, the sending component of the injected Verarbeiten shows its progress form.
        Verarbeiten.DateiVersand.ZeigeFortschrittsFormularAn = true;
    }

    public event EventHandler<FileProcessedEventArgs>? FileProcessed;
    public event EventHandler<ProgressEventArgs>? ProgressChanged;

    private Verarbeiten Verarbeiten { get; }

    /// <summary>
    /// Only encrypted files that are not ignored are processed. A file that fails is flagged as
    /// ignored. Example: five such files with three successes return (3, 5).
    /// </summary>
    public (int processed, int total) Entschluesseln(IEnumerable<GefundeneDatei> dateien)
    {
        ArgumentNullException.ThrowIfNull(dateien, nameof(dateien));

        var list = dateien.Where(d => d.DateiTyp == DakotaConstant.FileType.VerschluesselteDatei && !d.IgnoriereDatei).ToList();
        var total = list.Count;
        var processed = 0;
        var current = 0;
        RaiseProgress(current, total, PhaseEntschluesseln);

        foreach (var datei in list)
        {
            var success = Verarbeiten.VerOderEntschluessleDatei(datei, out var fehler);
            datei.IgnoriereDatei = !success;

            if (success)
            {
                processed++;
            }

            RaiseFileProcessed(datei, PhaseEntschluesseln, success, fehler);
            current++;
            RaiseProgress(current, total, PhaseEntschluesseln);
        }

        return (processed, total);
    }

    public (int quittungen, int statusabfragen) ErmittleExtraCounts(IEnumerable<GefundeneDatei> dateien)
    {
        ArgumentNullException.ThrowIfNull(dateien, nameof(dateien));

        // Only files that are neither ignored nor already transmitted are counted.
        var activeFiles = dateien.Where(d => !d.IgnoriereDatei && !d.Uebertragen).ToList();
        var quittungen = activeFiles.Count(d => d.DateiTyp == DakotaConstant.FileType.ExtraQuittung);
        var statusabfragen = activeFiles.Count(d => d.DateiTyp == DakotaConstant.FileType.ExtraStatusabfrage);
        return (quittungen, statusabfragen);
    }

    /// <summary>
    /// All receipts that are not ignored go to Verarbeiten as one batch. A single FileProcessed
    /// event, carrying the first file, reports the whole batch, and no progress events are raised.
    /// If there are no receipts, nothing is raised.
    /// </summary>
    public void UebertrageExtraQuittungen(IList<GefundeneDatei> dateien)
    {
        ArgumentNullException.ThrowIfNull(dateien, nameof(dateien));

        var quittungen = dateien.Where(d => d.DateiTyp == DakotaConstant.FileType.ExtraQuittung && !d.IgnoriereDatei).ToList();
        var first = quittungen.FirstOrDefault();
        if (first is null)
        {
            return;
        }

        var success = Verarbeiten.UebertrageExtraQuittungen(quittungen, out var fehler);
        RaiseFileProcessed(first, PhaseQuittungen, success, fehler);
    }

    public void UebertrageExtraStatusAbfragen(IList<GefundeneDatei> dateien)
    {
        ArgumentNullException.ThrowIfNull(dateien, nameof(dateien));

        // Each status query is first passed through VerOderEntschluessleDatei, and a failure there
        // is reported and skipped. After a successful transmission the file is flagged as ignored,
        // so it is not sent again.
        foreach (var datei in dateien.Where(d => !d.IgnoriereDatei && d.DateiTyp == DakotaConstant.FileType.ExtraStatusabfrage).ToList())
        {
            if (!Verarbeiten.VerOderEntschluessleDatei(datei, out var fehler))
            {
                RaiseFileProcessed(datei, PhaseStatusabfrage, false, fehler);
                continue;
            }

            var success = Verarbeiten.UebertrageDatei(datei, datei.UebertragungsArt, datei.VerzeichnisMitZeitStempel, false, null, out var keineVerbindungBeimPing, out fehler);
            datei.IgnoriereDatei = success;
            RaiseFileProcessed(datei, PhaseStatusabfrage, success, fehler);

            // A failed ping stops the remaining status queries.
            if (keineVerbindungBeimPing)
            {
                break;
            }
        }
    }

    public (int sent, int total) Uebertragen(IEnumerable<GefundeneDatei> dateien, string verzeichnisMitZeitStempel)
    {
        ArgumentNullException.ThrowIfNull(dateien, nameof(dateien));

        // Only payload files that are not ignored and have no encryption or decryption error are
        // sent. Unlike Verschluesseln, this step filters on that error field.
        var list = dateien.Where(d => d.DateiTyp == DakotaConstant.FileType.NutzdatenDatei && !d.IgnoriereDatei && d.VerOderEntschluesselungsFehler.IsEmpty()).ToList();
        var total = list.Count;
        var sent = 0;
        var processed = 0;
        RaiseProgress(processed, total, PhaseUebertragen);

        foreach (var datei in list)
        {
            var success = Verarbeiten.UebertrageDatei(datei, datei.UebertragungsArt, verzeichnisMitZeitStempel, false, null, out var abbruch, out var fehler);
            datei.IgnoriereDatei = success;

            if (success)
            {
                sent++;
            }

            RaiseFileProcessed(datei, PhaseUebertragen, success, fehler);
            processed++;
            RaiseProgress(processed, total, PhaseUebertragen);

            // An abort stops the loop, but total still counts the whole list. Example: ten files,
            // and an abort on the third after two successes, returns (2, 10) with progress left at
            // 3 of 10.
            if (abbruch)
            {
                break;
            }
        }

        return (sent, total);
    }

    /// <summary>
    /// This step does not change IgnoriereDatei, and it returns no counts; results reach callers
    /// only through the events.
    /// </summary>
    public void Verschluesseln(IEnumerable<GefundeneDatei> dateien)
    {
        ArgumentNullException.ThrowIfNull(dateien, nameof(dateien));

        var list = dateien.Where(d => d.DateiTyp == DakotaConstant.FileType.NutzdatenDatei && !d.IgnoriereDatei).ToList();
        var total = list.Count;
        var processed = 0;
        RaiseProgress(processed, total, PhaseVerschluesseln);

        foreach (var datei in list)
        {
            var success = Verarbeiten.VerOderEntschluessleDatei(datei, out var fehler);
            RaiseFileProcessed(datei, PhaseVerschluesseln, success, fehler);
            processed++;
            RaiseProgress(processed, total, PhaseVerschluesseln);
        }
    }

    private void RaiseFileProcessed(GefundeneDatei datei, string phase, bool success, string fehler)
    {
        // With no subscribers, the null-conditional call raises nothing.
        FileProcessed?.Invoke(this, new FileProcessedEventArgs(datei, phase, success, fehler));
    }

    private void RaiseProgress(int value, int maximum, string phase)
    {
        ProgressChanged?.Invoke(this, new ProgressEventArgs(value, maximum, phase));
    }
}

/// <summary>
/// Immutable event data; Fehler carries the error text returned by Verarbeiten.
/// </summary>
public class FileProcessedEventArgs(GefundeneDatei datei, string phase, bool success, string fehler) : EventArgs
{
    public GefundeneDatei Datei { get; } = datei;
    public string Fehler { get; } = fehler;
    public string Phase { get; } = phase;
    public bool Success { get; } = success;
}

public class ProgressEventArgs(int value, int maximum, string phase) : EventArgs
{
    public int Maximum { get; } = maximum;
    public string Phase { get; } = phase;
    public int Value { get; } = value;
}
