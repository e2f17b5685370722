/*
 * Carries option values as a plain settings bag with no logic of its own: flags, counts, nullable
 * timestamps, an encoding choice and two lists. Every property keeps its language default (false,
 * 0, null or the enum's zero value) until assigned. The exceptions are the two lists and the two
 * strings, which start empty, and the certificate-issuer check, which starts true.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Kommunikation;

namespace SOLRATIA.dakota.Konfiguration;

public class EinstellungenOptionen
{
    public bool AbsenderPruefen { get; set; }
    public bool ArchivierteDateienLoeschen { get; set; }
    public int ArchivierteDateienLoeschenNach { get; set; }
    public int BackupIntervallInTagen { get; set; }
    public bool BackupMitArchiv { get; set; }
    /// <summary>
    /// Nullable, so an unset timestamp stays null instead of becoming DateTime.MinValue; the other
    /// DateTime? properties work the same way.
    /// </summary>
    public DateTime? BackupZuletztAusgefuehrtAm { get; set; }
    public bool DateienArchivieren { get; set; }
    public bool DateinameKuerzen { get; set; }
    public bool ErzeugeExtraStatusAbfrageBeimProgrammstart { get; set; }
    public bool ErzeugeVersicherungsnummerDatei { get; set; }
    public bool eVPtStatusAbfrage { get; set; }
    public bool HinweisAufBackupDeaktiviert { get; set; }
    public DateTime? HinweisAufBackupZuletztAm { get; set; }
    public DateTime? HinweisAufProgrammupdateZuletztAm { get; set; }
    public int HinweisAufStammdatenupdateAlleTage { get; set; }
    public bool HinweisAufStammdatenupdateDeaktiviert { get; set; }
    public DateTime? HinweisAufStammdatenupdateZuletztAm { get; set; }
    public bool IgnoriereVerfahrensKennungen { get; set; }
    public bool IsANumberAllowed { get; set; }
    public bool IsDavVersion { get; set; }
    public bool IsHNumberAllowed { get; set; }
    public bool IsKV264Enabled  { get; set; }
    /// <summary>
    /// The count properties below default to 0 like every int here, and nothing in this class ties
    /// them to this flag.
    /// </summary>
    public bool KurzprotokollBegrenzen { get; set; }
    public int KurzprotokollMaximaleAnzahl { get; set; }
    public int KurzprotokollRestAnzahl { get; set; }
    public bool KurzprotokollSchreibenDeaktivieren { get; set; }
    public int MaximaleDateiGroesseBeiExtra { get; set; }
    public int MaximaleDateiGroesseBeiMtom { get; set; }
    public bool OstcDebug { get; set; }
    public bool PruefeIdAufGueltigkeit { get; set; }
    public bool PruefeRueckgemeldeteDateien { get; set; }
    public int RueckgemeldeteDateienAelterAls { get; set; }
    public bool RueckmeldungenVerwaltenImMenueAnzeigen { get; set; }
    public bool SendBlindCopy { get; set; }
    /// <summary>
    /// Stays at the enum's zero value unless a caller assigns it.
    /// </summary>
    public CharacterEncoding SourceFileEncoding { get; set; }
    /// <summary>
    /// Starts as an empty list, so callers can add addresses without a null check; SendBlindCopy is
    /// a separate flag that this class does not link to the list.
    /// </summary>
    public List<EmailAdresse> BccReceiver { get; set; } = new();

    public string EubpSchnittstellenVersion { get; set; } = string.Empty;
    public bool StammdatenupdateBeimProgrammstart { get; set; }
    public DateTime? StammdatenupdateZuletztAusgefuehrtAm { get; set; }
    public bool StatusabfrageErstellenImMenueAnzeigen { get; set; }
    public int TageVorAblaufDesZertifikatsHinweisen { get; set; }
    /// <summary>
    /// Also starts empty rather than null.
    /// </summary>
    public List<string> TransmissionVerzeichnisAusgabe { get; set; } = new();
    public bool VerzeichnisAusgabeMitNutzdatenDatei { get; set; }
    public bool ZeigeTextDateiBeiVerzeichnisAusgabe { get; set; }
    public bool ZeigeVersicherungsnummerDialogAn { get; set; }
    /// <summary>
    /// The only boolean here that starts true; every other flag starts false.
    /// </summary>
    public bool ValidateCertificateIssuer { get; set; } = true;

    public string StammdatenVersion { get; set; } = string.Empty;
}
