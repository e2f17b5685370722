/*
 * A plain list row for one entry. Its auto-properties default to empty strings, and it has
 * nullable validity dates and a bit length.
 */
namespace SOLRATIA.dakota.DakotaGui.Models;

public class AnnahmeStelleListItemDto
{
    public string Ansprechpartner { get; set; } = string.Empty;

    public string Email { get; set; } = string.Empty;

    public DateTime? GueltigVon { get; set; }

    public DateTime? GueltigBis { get; set; }

    public string Id { get; set; } = string.Empty;

    public bool IsAdditional { get; set; }

    /// <summary>
    /// Computed on every read against the local current time, so the same object can turn expired
    /// while it is shown. A missing end date counts as expired. An end date equal to now does not.
    /// </summary>
    public bool IstAbgelaufen => !GueltigBis.HasValue || GueltigBis.Value < DateTime.Now;

    public int KeyBitLength { get; set; }

    public string Name { get; set; } = string.Empty;

    public string Ort { get; set; } = string.Empty;

    public string Plz { get; set; } = string.Empty;

    public string Postfach { get; set; } = string.Empty;

    public string SerienNummer { get; set; } = string.Empty;

    public string Strasse { get; set; } = string.Empty;

    public string Telefax { get; set; } = string.Empty;

    public string Telefon { get; set; } = string.Empty;
}
