/*
 * A list row for a stored certificate, with root, private and active flags and nullable validity
 * dates.
 */
namespace SOLRATIA.dakota.DakotaGui.Models;

public class ZertifikatsSpeicherListItemDto
{
    public string Ansprechpartner { get; set; } = string.Empty;

    public DateTime? GueltigVon { get; set; }

    public DateTime? GueltigBis { get; set; }

    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Recomputed on every read, so the flag can change while the object is shown. A missing end
    /// date, or an end before the local now, counts as expired.
    /// </summary>
    public bool IstAbgelaufen => !GueltigBis.HasValue || GueltigBis.Value < DateTime.Now;

    public int KeyBitLength { get; set; }

    public bool IsRootCertificate { get; set; }

    public bool IsPrivate { get; set; }

    public bool IsActive { get; set; }

    public string Name { get; set; } = string.Empty;

    public string SerienNummer { get; set; } = string.Empty;
}
