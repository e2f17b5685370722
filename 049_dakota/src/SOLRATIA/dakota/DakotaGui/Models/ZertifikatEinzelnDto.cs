/*
 * Builds a display model for one certificate from the domain object through FromDomain. Dates are
 * rendered as text, the key length gets group separators and the signature algorithm is
 * upper-cased. The transmission type and its settings are turned into a small HTML fragment. A
 * logo image is chosen by certificate status. Only Bezeichnung raises PropertyChanged; all other
 * values are plain properties filled once by FromDomain.
 */
using System.ComponentModel;
using System.Drawing;
using SOLRATIA.dakota.Konfiguration;

namespace SOLRATIA.dakota.DakotaGui.Models;

using Datentypen = SOLRATIA.dakota.Datentypen;

public class ZertifikatEinzelnDto : INotifyPropertyChanged
{
    public string AntragBestaetigtAm { get; set; } = string.Empty;

    public string AntragGestelltAm { get; set; } = string.Empty;

    public string AntwortEingelesenAm { get; set; } = string.Empty;

    public string GueltigBis { get; set; } = string.Empty;

    public string GueltigVon { get; set; } = string.Empty;

    public string Id { get; set; } = string.Empty;

    public string LizenzNummer { get; set; } = string.Empty;

    public string Institution { get; set; } = string.Empty;

    public string KeyLength { get; set; } = string.Empty;

    public string OrtZeile { get; set; } = string.Empty;

    public string SerienNummer { get; set; } = string.Empty;

    public string SignaturAlgorithmus { get; set; } = string.Empty;

    public string StrasseHausnummer { get; set; } = string.Empty;

    public string Telefon { get; set; } = string.Empty;

    public string VersandartHtml { get; set; } = string.Empty;

    public string VerzeichnisPfad { get; set; } = string.Empty;

    /// <summary>
    /// Recomputed on each read and never notified, for example Id "X" with LizenzNummer "Y" gives
    /// "X / Y".
    /// </summary>
    public string IdLizenzNummer => Id + " / " + LizenzNummer;

    public string Bezeichnung
    {
        get => _bezeichnung;
        set
        {
            // The comparison uses the untrimmed input, so writing " A " over a stored "A" stores
            // "A" again and still raises the event. A null value that differs from the stored one
            // fails in Trim.
            if (_bezeichnung == value)
            {
                return;
            }

            _bezeichnung = value.Trim();
            OnPropertyChanged(nameof(Bezeichnung));
        }
    }

    /// <summary>
    /// FromDomain sets this to true only when the certificate status is FertigKonfiguriert.
    /// </summary>
    public bool BezeichnungEditable { get; set; }

    public Image? LogoImage { get; set; }

    // --- INotifyPropertyChanged
    public event PropertyChangedEventHandler? PropertyChanged;

    private string _bezeichnung = string.Empty;

    /// <summary>
    /// Throws for a null certificate. A missing telephone or serial number becomes an empty string.
    /// Address lines are built as "Strasse HausNummer" and "Land-Postleitzahl Ort", for example L,
    /// P and O give "L-P O".
    /// </summary>
    public static ZertifikatEinzelnDto FromDomain(Zertifikat zertifikat)
    {
        ArgumentNullException.ThrowIfNull(zertifikat, nameof(zertifikat));

        var antrag = zertifikat.Antrag;
        return new ZertifikatEinzelnDto
        {
            Bezeichnung = zertifikat.Bezeichnung,
            BezeichnungEditable = antrag.CertificateStatus == Datentypen.Enumeration.CertificateStatus.FertigKonfiguriert,
            Id = antrag.Id,
            Institution = antrag.Institution,
            StrasseHausnummer = $"{antrag.Strasse} {antrag.HausNummer}",
            OrtZeile = $"{antrag.Land}-{antrag.Postleitzahl} {antrag.Ort}",
            Telefon = antrag.Telefon?.Nummer ?? string.Empty,
            AntragGestelltAm = FormatDateTime(antrag.AntragGestelltAm),
            AntragBestaetigtAm = FormatDateTime(antrag.AntragBestaetigtAm),
            AntwortEingelesenAm = FormatDateTime(antrag.ZertifizierungsAntwortEingelesenAm),
            GueltigVon = FormatDateTime(antrag.ZertifikatGueltigVon),
            GueltigBis = FormatDateTime(antrag.ZertifikatGueltigBis),
            SerienNummer = antrag.SerienNummer ?? string.Empty,
            LizenzNummer = zertifikat.LizenzNummer,
            KeyLength = GetKeyLength(antrag.KeyBitLength),
            SignaturAlgorithmus = GetSignaturalgorithmus(antrag?.Signaturalgorithmus),
            VerzeichnisPfad = zertifikat.ZertifikatsVerzeichnis,
            VersandartHtml = BuildVersandartHtml(zertifikat),
            LogoImage = ResolveLogoImage(zertifikat)
        };
    }

    protected virtual void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    /// <summary>
    /// Starts with the transmission type's description in bold and a line break. Only SMTP and
    /// directory output append their settings; any other type yields just that header line.
    /// </summary>
    private static string BuildVersandartHtml(Zertifikat zertifikat)
    {
        var html = $"<b>{Datentypen.Transmission.GetDescription(zertifikat.UebertragungsArt)}</b><br>";
        switch (zertifikat.UebertragungsArt)
        {
            case Datentypen.Enumeration.TransmissionType.Smtp:
                html += SmtpEinstellungen(zertifikat);
                break;
            case Datentypen.Enumeration.TransmissionType.VerzeichnisAusgabe:
                html += VerzeichnisAusgabeEinstellungen(zertifikat);
                break;
        }

        return html;
    }

    /// <summary>
    /// A missing date gives an empty string. Otherwise the format is day.month.year with a 24-hour
    /// time including seconds.
    /// </summary>
    private static string FormatDateTime(DateTime? datum)
    {
        return datum.HasValue
            ? datum.Value.ToString("dd.MM.yyyy HH:mm:ss")
            : string.Empty;
    }

    /// <summary>
    /// Null, zero or negative lengths give an empty string, because the lifted comparison with null
    /// is false. "0,0" inserts the provider's group separator and pads to two digits, so 4096
    /// becomes 4, separator, 096 followed by " Bit".
    /// </summary>
    private static string GetKeyLength(int? keyBitLength)
    {
        return keyBitLength > 0
            ? $"{keyBitLength?.ToString("0,0", Konstanten.DakotaConstant.FormatProvider)} Bit"
            : string.Empty;
    }

    /// <summary>
    /// Uses the enum member name in invariant upper case; a null algorithm gives an empty string.
    /// </summary>
    private static string GetSignaturalgorithmus(Datentypen.Enumeration.SignatureAlgorithm? alg)
    {
        return alg?.ToString().ToUpperInvariant() ?? string.Empty;
    }

    /// <summary>
    /// Status is checked in a fixed priority: expired, then active, imported, standard, and finally
    /// the plain image. A certificate that is both active and standard therefore shows the active
    /// image.
    /// </summary>
    private static Bitmap ResolveLogoImage(Zertifikat zertifikat)
    {
        var logoImage = Core.Properties.Resources.zertifikat;

        if (zertifikat.Antrag.CertificateStatus == Datentypen.Enumeration.CertificateStatus.Abgelaufen)
        {
            return Core.Properties.Resources.zertifikatAbgelaufen;
        }

        if (zertifikat.IstAktivesZertifikat)
        {
            return Core.Properties.Resources.zertifikatAktiv;
        }

        if (zertifikat.Antrag.IsImported == true)
        {
            return Core.Properties.Resources.zertifikatImportiert;
        }

        if (zertifikat.IstStandardZertifikat)
        {
            return Core.Properties.Resources.zertifikatStandard;
        }

        return logoImage;
    }

    /// <summary>
    /// Without SMTP settings nothing is appended. Otherwise a two-row table lists the server and
    /// the sender address, padded with non-breaking spaces.
    /// </summary>
    private static string SmtpEinstellungen(Zertifikat zertifikat)
    {
        if (zertifikat.SmtpEinstellungen == null)
        {
            return string.Empty;
        }

        return "<table><tr><td>Postausgangsserver (SMTP):</td><td>&nbsp;&nbsp;&nbsp;</td><td>" +
               zertifikat.SmtpEinstellungen.Einstellungen.Server + "</td></tr><tr><td>E-Mail-Adresse:</td><td>&nbsp;&nbsp;&nbsp;</td><td>" +
               zertifikat.SmtpEinstellungen.Einstellungen.SenderEmailAdress.Adresse + "</td></tr></table>";
    }

    /// <summary>
    /// Without directory settings nothing is appended. Otherwise the output directory is added on
    /// its own line between two breaks.
    /// </summary>
    private static string VerzeichnisAusgabeEinstellungen(Zertifikat zertifikat)
    {
        return zertifikat.VerzeichnisAusgabeEinstellungen == null
            ? string.Empty
            : "<br>Ausgabeverzeichnis: " + zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis + "<br>";
    }
}
