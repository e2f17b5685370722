/*
 * A bindable list model for a certificate. Bezeichnung and the four status flags (imported,
 * expired, active, standard) raise PropertyChanged only when their value really changes. Identity,
 * institution, validity dates and transmission type are init-only, so they are fixed once the
 * object is created. LizenzNummer has a public setter but raises no notification, so bound
 * controls do not see later changes to it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SOLRATIA.dakota.DakotaGui.Models;

public class ZertifikatDto : INotifyPropertyChanged
{
    public string Bezeichnung
    {
        get => _bezeichnung;
        set
        {
            if (_bezeichnung != value)
            {
                _bezeichnung = value;
                OnPropertyChanged();
            }
        }
    }

    public string Id { get; init; } = string.Empty;

    public string Institution { get; init; } = string.Empty;

    public bool IsImported
    {
        get => _istImported;
        set
        {
            if (_istImported != value)
            {
                _istImported = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// This is a stored flag set by the caller, not derived from GueltigBis. Unlike the list item
    /// models, it can disagree with the validity dates.
    /// </summary>
    public bool IstAbgelaufen
    {
        get => _istAbgelaufen;
        set
        {
            if (_istAbgelaufen != value)
            {
                _istAbgelaufen = value;
                OnPropertyChanged();
            }
        }
    }

    public bool IstAktiv
    {
        get => _istAktiv;
        set
        {
            if (_istAktiv != value)
            {
                _istAktiv = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// This is set once at creation and never notified, so a view must rebuild the object to
    /// reflect deletion.
    /// </summary>
    public bool IstGeloescht { get; init; }

    public bool IstStandard
    {
        get => _istStandard;
        set
        {
            if (_istStandard != value)
            {
                _istStandard = value;
                OnPropertyChanged();
            }
        }
    }

    public DateTime? GueltigBis { get; init; }

    public DateTime? GueltigVon { get; init; }

    public string LizenzNummer { get; set; } = string.Empty;

    public int ZertifikatsNummer { get; init; }

    public string Uebertragungsart { get; init; } = string.Empty;

    // --- INotifyPropertyChanged
    public event PropertyChangedEventHandler? PropertyChanged;

    private string _bezeichnung = string.Empty;
    private bool _istAbgelaufen;
    private bool _istAktiv;
    private bool _istImported;
    private bool _istStandard;

    /// <summary>
    /// CallerMemberName fills in the calling property's name, so each setter calls this without an
    /// argument. A renamed property keeps its event name in step.
    /// </summary>
    private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
