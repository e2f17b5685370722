/*
 * Drives a multi-step dialog that changes how a certificate's data is sent: over HTTP, over SMTP
 * or by writing to a directory, with an optional SMTP fallback for HTTP. The caller sets
 * FormularIndex and the list of page forms. FuelleFormular loads the current page from
 * NeueVersandDaten, and PruefeFormular reads the page back, validates it, runs a transmission test
 * and, at the last step, saves. Three VersandDaten sets form the shared state: AlteVersandDaten is
 * the snapshot before editing, NeueVersandDaten is the working copy, and ZuAenderndesZertifikat is
 * the target. Saving copies the working copy into the target through KopiereVersandDaten and
 * writes Zert.ini; a failed write copies the snapshot back instead. DatenGeaendert compares the
 * snapshot with the working copy.
 */
using System.Text;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.DakotaGui.Controls;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using IsValidEmailAddress = SOLRATIA.dakota.Kommunikation.EmailAdresse;

namespace SOLRATIA.dakota.DakotaGui
{
  /// <summary>
  /// Callers must set VersandArtFormulare, FormularIndex and, for tests and button control,
  /// VersandArtAendernFormular before calling FuelleFormular or PruefeFormular. Most methods throw
  /// InvalidOperationException when a set or page list they need is null.
  /// </summary>
  public class Versand
  {
    /// <summary>
    /// Rejects any null argument with ArgumentNullException, then resolves the logger, the message
    /// box service and FormularHelper from the container. GetRequiredService throws if one of them
    /// is not registered.
    /// </summary>
    public Versand(IServiceProvider serviceProvider, DakotaGui gui, Helper.Helper helper, VersandArt versandArt)
    {
      ArgumentNullException.ThrowIfNull(serviceProvider);
      ArgumentNullException.ThrowIfNull(gui);
      ArgumentNullException.ThrowIfNull(helper);
      ArgumentNullException.ThrowIfNull(versandArt);

      ServiceProvider = serviceProvider;
      Gui = gui;
      Helper = helper;
      VersandArt = versandArt;
      Logger = ServiceProvider.GetRequiredService<ILogger<Versand>>();
      MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
      FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
    }

    /// <summary>
    /// Snapshot of the settings before editing. DatenGeaendert compares it with NeueVersandDaten,
    /// and EinstellungenZurueckSetzen copies it back into the target.
    /// </summary>
    public VersandDaten AlteVersandDaten { get; set; } = new();

    public bool DatenGeaendert => AlteVersandDaten.Zertifikat?.UebertragungsArt != NeueVersandDaten.Zertifikat?.UebertragungsArt
      || AlteVersandDaten.Zertifikat?.SmtpEinstellungen != null && NeueVersandDaten.Zertifikat?.SmtpEinstellungen == null
      || AlteVersandDaten.Zertifikat?.VerzeichnisAusgabeEinstellungen != null && NeueVersandDaten.Zertifikat?.VerzeichnisAusgabeEinstellungen == null
      || AlteVersandDaten.SendeImFehlerfallPerMail != NeueVersandDaten.SendeImFehlerfallPerMail
      || !string.Equals(AlteVersandDaten.Zertifikat?.KontaktEmailAdresse?.Adresse, NeueVersandDaten.Zertifikat?.KontaktEmailAdresse?.Adresse, StringComparison.OrdinalIgnoreCase)
      || ErsatzverfahrenGeaendert() || SmtpEinstellungenGeaendert() || VerzeichnisAusgabeEinstellungenGeaendert();

    /// <summary>
    /// Current wizard step. Its int value also indexes VersandArtFormulare, so the enum values and
    /// the list order must agree.
    /// </summary>
    public TransferKind FormularIndex { get; set; }
    /// <summary>
    /// Working copy that the pages fill and validate. SpeichereEinstellungen copies it into
    /// ZuAenderndesZertifikat.
    /// </summary>
    public VersandDaten NeueVersandDaten { get; set; } = new();
    private FormularHelper FormularHelper { get; }
    private DakotaGui Gui { get; }
    private Helper.Helper Helper { get; }
    private ILogger<Versand> Logger { get; }
    private IMessageBoxService MessageBoxService { get; }
    private IServiceProvider ServiceProvider { get; }
    private VersandArt VersandArt { get; }

    /// <summary>
    /// Owner of the message boxes and of the cmdWeiter button. The getter is private, so callers
    /// can only assign it. TesteVersandArt and VerzeichnisAusgabeTextChanged throw when it is null.
    /// </summary>
    public VersandArtAendernForm? VersandArtAendernFormular { private get; set; }

    /// <summary>
    /// Page forms of the wizard. Entries are replaced, or disposed and cleared, as the chosen
    /// transmission type and the fallback option change.
    /// </summary>
    public List<VersandArtUnterFormular>? VersandArtFormulare { get; set; }

    /// <summary>
    /// Target that receives the result on save or reset. Its ZertifikatsVerzeichnis holds the
    /// Zert.ini that SetUebertragungsArt writes.
    /// </summary>
    public VersandDaten ZuAenderndesZertifikat { get; set; } = new();

    /// <summary>
    /// Restores the target from AlteVersandDaten and writes Zert.ini again. A failed write is only
    /// shown and logged as a warning; the copied values stay in the object and nothing is returned
    /// to the caller.
    /// </summary>
    public void EinstellungenZurueckSetzen()
    {
      if (ZuAenderndesZertifikat == null) { throw new InvalidOperationException(nameof(ZuAenderndesZertifikat) + " ist null."); }
      if (ZuAenderndesZertifikat.Zertifikat == null) { throw new InvalidOperationException(nameof(ZuAenderndesZertifikat) + "." + nameof(ZuAenderndesZertifikat.Zertifikat) + " ist null."); }

      // The copy must come first so that SetUebertragungsArt writes the restored values.
      KopiereVersandDaten(AlteVersandDaten, ZuAenderndesZertifikat);
      string iniKonfigurationsdatei = Path.Combine(ZuAenderndesZertifikat.Zertifikat.ZertifikatsVerzeichnis, "Zert.ini");

      if (!ZuAenderndesZertifikat.Zertifikat.SetUebertragungsArt(iniKonfigurationsdatei, out string fehlermeldung))
      {
        StringBuilder meldung = new("Die Einstellungen können nicht zurückgesetzt werden! " + fehlermeldung);
        _ = MessageBoxService.Show(VersandArtAendernFormular, MessageBoxIcon.Information, meldung.ToString());
        Logger.LogWarning("{Warning}", meldung.ToString());
      }
    }

    /// <summary>
    /// Loads the page for the current step from NeueVersandDaten and puts it in dialog mode. A slot
    /// holding a form of another type, or null, is left untouched. An undefined step throws
    /// InvalidDataException.
    /// </summary>
    public void FuelleFormular()
    {
      if (VersandArtFormulare == null) { throw new InvalidOperationException("Die VersandartFormulare dürfen nicht null sein."); }

      switch (FormularIndex)
      {
        // The selection page depends on the variant. The AG form offers HTTP and directory output;
        // the LE form offers SMTP and directory output.
        case TransferKind.VersandArtAuswaehlen: // Display Versand
          if (VersandArtFormulare[(int)FormularIndex].Formular is VersandArtAgForm versandArtAgForm) // Display Versand AG
          {
            versandArtAgForm.DialogModus = true;
            FuelleVersandAg(versandArtAgForm);
          }

          if (VersandArtFormulare[(int)FormularIndex].Formular is VersandArtLeForm versandArtLeForm) // Display Versand LE
          {
            versandArtLeForm.DialogModus = true;
            FuelleVersandLe(versandArtLeForm);
          }
          break;

        case TransferKind.VersandArtKonfigurieren: // Display Konfiguration
          if (VersandArtFormulare[(int)FormularIndex].Formular is AntragHttpForm antragHttpForm) // Display HTTP
          {
            antragHttpForm.DialogModus = true;
            FuelleHttp(antragHttpForm);
          }

          if (VersandArtFormulare[(int)FormularIndex].Formular is AntragSmtpForm antragSmtpForm) // Display SMTP
          {
            antragSmtpForm.DialogModus = true;
            // false makes FuelleSmtp show the certificate's own SMTP settings rather than the
            // fallback set.
            FuelleSmtp(antragSmtpForm, false);
          }

          if (VersandArtFormulare[(int)FormularIndex].Formular is AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm) // Display Verzeichnisausgabe
          {
            antragVerzeichnisAusgabeForm.DialogModus = true;
            FuelleVerzeichnisAusgabe(antragVerzeichnisAusgabeForm);
          }
          break;

        case TransferKind.ErsatzVerfahrenKonfigurieren: // Display Ersatzverfahren SMTP-Konfiguration
          // The fallback page reuses AntragSmtpForm; true makes FuelleSmtp pass the fallback
          // settings.
          if (VersandArtFormulare[(int)FormularIndex].Formular is AntragSmtpForm eantragSmtpForm) // Display ESSMTP
          {
            eantragSmtpForm.DialogModus = true;
            FuelleSmtp(eantragSmtpForm, true);
          }
          break;

        case TransferKind.Fertig:
          // There is nothing to do here.
          break;

        default: throw new System.IO.InvalidDataException($"Der Formularindex {FormularIndex} ist nicht zulässig.");
      }
    }

    /// <summary>
    /// Copies transmission type, directory, addresses, SMTP settings and directory settings from
    /// quelle into ziel. Addresses and settings are stored as clones or newly built objects. Both
    /// Zertifikat objects must already exist, and ziel's Zertifikat is updated in place. quelle is
    /// modified as well, because its ErsatzverfahrenSmtp flag can be cleared.
    /// </summary>
    public void KopiereVersandDaten(VersandDaten quelle, VersandDaten ziel)
    {
      if (quelle.Zertifikat == null) { throw new InvalidOperationException("Die " + nameof(quelle) + "." + nameof(quelle.Zertifikat) + " ist null."); }
      if (ziel.Zertifikat == null) { throw new InvalidOperationException("Die " + nameof(ziel) + "." + nameof(ziel.Zertifikat) + " ist null."); }

      Zertifikat quelleZert = quelle.Zertifikat;
      Zertifikat zielZert = ziel.Zertifikat;
      // The AG variant has no SMTP option, so an SMTP source becomes HTTP there. Example: on AG
      // with source Smtp, ziel becomes Http and quelleEsNotwendig is false, so both fallback flags
      // end false. The second SMTP branch is then skipped, because the target is neither Http with
      // fallback nor Smtp, and both SMTP settings are cleared.
      zielZert.UebertragungsArt = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG && quelleZert.UebertragungsArt == TransmissionType.Smtp
        ? TransmissionType.Http
        : quelleZert.UebertragungsArt;
      zielZert.ZertifikatsVerzeichnis = quelleZert.ZertifikatsVerzeichnis;
      zielZert.TestEmailAdresse = (EmailAdresse)quelleZert.TestEmailAdresse!.Clone();
      // A blank test address falls back to the configured default test address.
      if (string.IsNullOrWhiteSpace(zielZert.TestEmailAdresse.Adresse))
      {
        zielZert.TestEmailAdresse.Adresse = FunktionenCore.FunktionenCore.KonfigurationGesamt.DefaultWerte.TestEmailAdresse.Adresse;
      }
      zielZert.KontaktEmailAdresse = (EmailAdresse)quelleZert.KontaktEmailAdresse!.Clone();

      // A fallback applies only to HTTP, and Smtp is the standard mode whose own settings are
      // copied. The flags use the source type and the type already written to ziel, which can
      // differ on AG.
      bool quelleEsNotwendig = quelleZert.UebertragungsArt == TransmissionType.Http;
      bool zielEsNotwendig = zielZert.UebertragungsArt == TransmissionType.Http;
      bool zielStandardverfahren = zielZert.UebertragungsArt == TransmissionType.Smtp;
      bool quelleSmtpVorhanden = quelle.ErsatzverfahrenSmtpEinstellungen != null || quelleZert.SmtpEinstellungen != null;
      // This also clears the source's own ErsatzverfahrenSmtp flag unless the source is a
      // DotNetHttps source that has SMTP settings in either place; a flag turned off stays off.
      quelle.ErsatzverfahrenSmtp = quelle.ErsatzverfahrenSmtp && quelleEsNotwendig && quelleSmtpVorhanden;
      // The target's fallback flag needs the source to be HTTP, to have SMTP settings in one of
      // the two places, and to keep its flag after the line above. Sending by mail on failure also
      // needs the target to be HTTP.
      ziel.ErsatzverfahrenSmtp = quelleEsNotwendig && quelleSmtpVorhanden && quelle.ErsatzverfahrenSmtp;
      ziel.SendeImFehlerfallPerMail = ziel.ErsatzverfahrenSmtp && zielEsNotwendig;
      // The dedicated fallback set is preferred, and the certificate's SMTP set is used after it.
      // Example: a source Smtp with settings on a variant other than AG gives
      // zielStandardverfahren true. The second branch then runs with auchZielErsatz false, so only
      // zielZert.SmtpEinstellungen is written and ziel.ErsatzverfahrenSmtpEinstellungen keeps its
      // previous value.
      if (quelle.ErsatzverfahrenSmtpEinstellungen != null && zielEsNotwendig && ziel.ErsatzverfahrenSmtp)
      {
        // DoNet-Https-Übertragung mit Ersatzverfahren und ErsatzverfahrenSmtpEinstellungen vorhanden
        KopiereSmtpEinstellungen(quelle.ErsatzverfahrenSmtpEinstellungen, ziel, zielZert);
      }
      else if (quelleZert.SmtpEinstellungen != null && ((zielEsNotwendig && ziel.ErsatzverfahrenSmtp) || zielStandardverfahren))
      {
        // DoNet-Https-Übertragung mit Ersatzverfahren ohne ErsatzverfahrenSmtpEinstellungen vorhanden und Standard-Übertragung sollen die Einstellungen aus SmtpEinstellungen gelesen werden
        KopiereSmtpEinstellungen(quelleZert.SmtpEinstellungen, ziel, zielZert, zielEsNotwendig);
      }
      else
      {
        // Sind keine Einstellungen im Quelldatensatz vorhanden müssen die Zieldaten gelöscht werden
        ziel.ErsatzverfahrenSmtpEinstellungen = null;
        zielZert.SmtpEinstellungen = null;
      }
      // Directory settings carry over only when the source type is directory output. Any other
      // type clears them in the target, so switching away drops the stored path.
      if (quelleZert.UebertragungsArt == TransmissionType.VerzeichnisAusgabe && quelleZert.VerzeichnisAusgabeEinstellungen != null)
      {
        zielZert.VerzeichnisAusgabeEinstellungen = new()
        {
          Einstellungen = (VerzeichnisEinstellungen)quelleZert.VerzeichnisAusgabeEinstellungen.Einstellungen!.Clone()
        };
      }
      else
      {
        zielZert.VerzeichnisAusgabeEinstellungen = null;
      }
    }

    /// <summary>
    /// Reads and validates the current page and returns whether the wizard may go on. On
    /// configuration pages the transmission test runs only after the page's own checks pass, and a
    /// failed check or test returns false. The last step saves instead of validating.
    /// </summary>
    public bool PruefeFormular()
    {
      if (VersandArtFormulare == null) { throw new InvalidOperationException("Die VersandartFormulare dürfen nicht null sein."); }

      switch (FormularIndex)
      {
        case TransferKind.VersandArtAuswaehlen:
          return PruefeVersandArt();

        case TransferKind.VersandArtKonfigurieren:
          // Dispatches on the form that PruefeVersandArt placed in this slot for the chosen type.
          switch (VersandArtFormulare[(int)FormularIndex].Formular)
          {
            case AntragHttpForm antragHttpForm:
              bool httpCompleted = PruefeHttp(antragHttpForm);
              if (httpCompleted)
              {
                httpCompleted = TesteVersandArt(false);
              }
              return httpCompleted;

            case AntragSmtpForm antragSmtpForm:
              bool smtpCompleted = PruefeSmtp(antragSmtpForm, false);
              if (smtpCompleted)
              {
                smtpCompleted = TesteVersandArt(false);
              }
              return smtpCompleted;

            case AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm:
              bool ausgabeCompleted = PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm);
              if (ausgabeCompleted)
              {
                ausgabeCompleted = TesteVersandArt(false);
              }
              return ausgabeCompleted;

            default:
              break;
          }
          break;

        case TransferKind.ErsatzVerfahrenKonfigurieren:
          if (VersandArtFormulare[(int)FormularIndex].Formular is AntragSmtpForm eantragSmtpForm) // Display ESSMTP
          {
            bool esCompleted = PruefeSmtp(eantragSmtpForm, true);
            if (esCompleted)
            {
              // true passes the fallback mode into the transmission test.
              esCompleted = TesteVersandArt(true);
            }
            return esCompleted;
          }
          break;

        case TransferKind.Fertig:
          return SpeichereEinstellungen();

        default:
          throw new System.IO.InvalidDataException($"Der Formularindex {FormularIndex} ist nicht zulässig.");
      }

      // Reached when the current slot holds no form of the expected type, for example a fallback
      // slot that PruefeHttp disposed and set to null.
      return false;
    }

    /// <summary>
    /// Reports whether the fallback SMTP settings changed. Removing them counts as a change and
    /// adding them does not. With both present, each field is compared: user, sender address,
    /// server and EHLO domain ignore case, while the encrypted password and the OAuth fields must
    /// match exactly.
    /// </summary>
    private bool ErsatzverfahrenGeaendert()
    {
      DakotaSmtp? alteErsatzverfahren = AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen;
      DakotaSmtp? neueErsatzverfahren = NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen;
      if (alteErsatzverfahren != null && neueErsatzverfahren == null)
      {
        return true; // Änderung Ersatzverfahren -> Standard-/Primärverfahren
      }

      if (alteErsatzverfahren == null || neueErsatzverfahren == null)
      {
        return false; // Unverändert Standard-/Primärverfahren oder Änderung Standard-/Primärverfahren -> Ersatzverfahren
      }

      SmtpEinstellungen alteErsatzEinstellung = alteErsatzverfahren.Einstellungen;
      SmtpEinstellungen neueErsatzEinstellung = neueErsatzverfahren.Einstellungen;

      return alteErsatzEinstellung.LogonType != neueErsatzEinstellung.LogonType
        || !string.Equals(alteErsatzEinstellung.LogonData.User, neueErsatzEinstellung.LogonData.User, StringComparison.OrdinalIgnoreCase)
        || !string.Equals(alteErsatzEinstellung.LogonData.Password?.Verschluesselt, neueErsatzEinstellung.LogonData.Password?.Verschluesselt)
        || !string.Equals(alteErsatzEinstellung.LogonData.Password?.Unverschluesselt, neueErsatzEinstellung.LogonData.Password?.Unverschluesselt, StringComparison.OrdinalIgnoreCase)
        || !string.Equals(alteErsatzEinstellung.SenderEmailAdress.Adresse, neueErsatzEinstellung.SenderEmailAdress.Adresse, StringComparison.OrdinalIgnoreCase)
        || !string.Equals(alteErsatzEinstellung.Server, neueErsatzEinstellung.Server, StringComparison.OrdinalIgnoreCase)
        || alteErsatzEinstellung.Port != neueErsatzEinstellung.Port
        || alteErsatzEinstellung.Timeout != neueErsatzEinstellung.Timeout
        || alteErsatzEinstellung.ConnectionSendTries != neueErsatzEinstellung.ConnectionSendTries
        || alteErsatzEinstellung.SPARequired != neueErsatzEinstellung.SPARequired
        || alteErsatzEinstellung.EncryptedConnectionType != neueErsatzEinstellung.EncryptedConnectionType
        || !string.Equals(alteErsatzEinstellung.EhloDomain, neueErsatzEinstellung.EhloDomain, StringComparison.OrdinalIgnoreCase)
        || !string.Equals(alteErsatzEinstellung.OAuthOulook?.ClientId, neueErsatzEinstellung.OAuthOulook?.ClientId)
        || !string.Equals(alteErsatzEinstellung.OAuthOulook?.TenantId, neueErsatzEinstellung.OAuthOulook?.TenantId)
        || !string.Equals(alteErsatzEinstellung.OAuthOulook?.RedirectUri, neueErsatzEinstellung.OAuthOulook?.RedirectUri)
        || !string.Equals(alteErsatzEinstellung.OAuthOulook?.Scopes, neueErsatzEinstellung.OAuthOulook?.Scopes);
    }

    /// <summary>
    /// Hands the contact address and both fallback flags to VersandArt.FuelleHttp, called through
    /// its type name, which fills the HTTP page.
    /// </summary>
    private void FuelleHttp(AntragHttpForm antragHttpForm)
    {
      if (NeueVersandDaten == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + " ist null."); }
      if (NeueVersandDaten.Zertifikat == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + "." + nameof(NeueVersandDaten.Zertifikat) + " ist null."); }

      SOLRATIA.dakota.DakotaGui.VersandArt.FuelleHttp(antragHttpForm, NeueVersandDaten.Zertifikat.KontaktEmailAdresse, NeueVersandDaten.SendeImFehlerfallPerMail, NeueVersandDaten.ErsatzverfahrenSmtp);
    }

    /// <summary>
    /// Fills an SMTP page with exactly one settings set and passes null for the other: the fallback
    /// set when ersatzVerfahren is true, otherwise the certificate's set. The fallback flag in
    /// NeueVersandDaten is set to true in both modes before the branch.
    /// </summary>
    private void FuelleSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
    {
      NeueVersandDaten.ErsatzverfahrenSmtp = true;

      DakotaSmtp? ersatzSmtp, zertifikatSmtp;

      if (ersatzVerfahren)
      {
        ersatzSmtp = NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen;
        zertifikatSmtp = null;
      }
      else
      {
        if (NeueVersandDaten == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + " ist null."); }
        if (NeueVersandDaten.Zertifikat == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + "." + nameof(NeueVersandDaten.Zertifikat) + " ist null."); }

        ersatzSmtp = null;
        zertifikatSmtp = NeueVersandDaten.Zertifikat.SmtpEinstellungen;
      }
      VersandArt.FuelleSmtp(antragSmtpForm, ersatzVerfahren, zertifikatSmtp, ersatzSmtp);
    }

    /// <summary>
    /// Checks the radio button that matches the current type. Any other type, such as Smtp, leaves
    /// both buttons unchecked.
    /// </summary>
    private void FuelleVersandAg(VersandArtAgForm versandArtAgForm)
    {
      if (NeueVersandDaten == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + " ist null."); }
      if (NeueVersandDaten.Zertifikat == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + "." + nameof(NeueVersandDaten.Zertifikat) + " ist null."); }

      versandArtAgForm.optKomServer.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == TransmissionType.Http;
      versandArtAgForm.optVerzeichnisAusgabe.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == TransmissionType.VerzeichnisAusgabe;
    }

    private void FuelleVersandLe(VersandArtLeForm versandArtLeForm)
    {
      if (NeueVersandDaten == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + " ist null."); }
      if (NeueVersandDaten.Zertifikat == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + "." + nameof(NeueVersandDaten.Zertifikat) + " ist null."); }
      if (ZuAenderndesZertifikat == null) { throw new InvalidOperationException(nameof(ZuAenderndesZertifikat) + " ist null."); }
      if (ZuAenderndesZertifikat.Zertifikat == null) { throw new InvalidOperationException(nameof(ZuAenderndesZertifikat) + "." + nameof(ZuAenderndesZertifikat.Zertifikat) + " ist null."); }

      // Only Smtp and directory output have buttons here, so any other current type leaves both
      // unchecked.
      versandArtLeForm.optSmtp.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == TransmissionType.Smtp;
      versandArtLeForm.optVerzeichnisAusgabe.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == TransmissionType.VerzeichnisAusgabe;

      // Checks the stored certificate rather than the working copy. When it still uses Mapi, which
      // this page offers no button for, a notice asks for another choice.
      if (ZuAenderndesZertifikat.Zertifikat.UebertragungsArt == TransmissionType.Mapi)
      {
        _ = MessageBoxService.Show(Gui.Hauptformular, MessageBoxIcon.Information, "Die Versandart \"E-Mail-Standardprogramm\" wird nicht mehr unterstützt! Bitte wählen Sie eine zulässige Versandart aus!");
      }
    }

    /// <summary>
    /// Creates missing directory settings in the working copy so the page always binds to an
    /// object. PruefeVerzeichnisAusgabe later requires these objects.
    /// </summary>
    private void FuelleVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
    {
      if (NeueVersandDaten == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + " ist null."); }
      if (NeueVersandDaten.Zertifikat == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + "." + nameof(NeueVersandDaten.Zertifikat) + " ist null."); }

      if (NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen == null)
      {
        NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe.VerzeichnisAusgabe();
      }
      if (NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen == null)
      {
        NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen = new VerzeichnisEinstellungen();
      }

      // The AG notice shows only on the AG variant. When it is hidden, the general notice moves up
      // to its position.
      antragVerzeichnisAusgabeForm.lblHinweisAg.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;
      if (!antragVerzeichnisAusgabeForm.lblHinweisAg.Visible)
      {
        antragVerzeichnisAusgabeForm.lblHinweis.Top = antragVerzeichnisAusgabeForm.lblHinweisAg.Top;
      }

      antragVerzeichnisAusgabeForm.txtVerzeichnis.Text = NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
    }

    /// <summary>
    /// Builds fresh SMTP settings from quelleSmtp and stores them in the certificate. When
    /// auchZielErsatz is true, it also stores them as a separate fallback set. Logon data, sender
    /// address and OAuth settings are rebuilt as new objects, and each target gets its own
    /// Kommunikation clone, or a new SmtpKommunikation if the source has none.
    /// </summary>
    private void KopiereSmtpEinstellungen(DakotaSmtp quelleSmtp, VersandDaten ziel, Zertifikat zielZertifikat, bool auchZielErsatz = true)
    {
      // Both targets are cleared here, even when auchZielErsatz is false.
      if (quelleSmtp == null)
      {
        // Wenn keine Einstellungen im Quelldatensatz vorhanden sind, müssen die Zieldaten gelöscht werden
        ziel.ErsatzverfahrenSmtpEinstellungen = null;
        zielZertifikat.SmtpEinstellungen = null;
        return;
      }

      ILogger<DakotaSmtp> logger = ServiceProvider.GetRequiredService<ILogger<DakotaSmtp>>();
      // A source without Einstellungen leaves this null. That clears the certificate target and,
      // when auchZielErsatz is true, the fallback target too.
      SmtpEinstellungen? sQuelleEinstellungen = (SmtpEinstellungen?)quelleSmtp.Einstellungen?.Clone();
      // Only the encrypted password is carried over into a new VerschlWort. A missing password
      // becomes a VerschlWort built from an empty string.
      if (sQuelleEinstellungen != null)
        sQuelleEinstellungen.LogonData = new LogonData
        {
          User = quelleSmtp.Einstellungen!.LogonData.User,
          Password = (quelleSmtp.Einstellungen.LogonData.Password?.Verschluesselt) is { } pwv ?
             new VerschlWort(pwv) : new VerschlWort(string.Empty)
        };
      if (sQuelleEinstellungen != null)
        sQuelleEinstellungen.SenderEmailAdress = new EmailAdresse(quelleSmtp.Einstellungen!.SenderEmailAdress.Adresse ?? string.Empty);
      if (sQuelleEinstellungen != null)
        sQuelleEinstellungen.EhloDomain = quelleSmtp.Einstellungen!.EhloDomain;
      if (sQuelleEinstellungen != null)
        sQuelleEinstellungen.OAuthOulook = quelleSmtp.Einstellungen!.OAuthOulook is OAuthOutlookSettings oauth
          ? new OAuthOutlookSettings(oauth.ClientId, oauth.TenantId, oauth.RedirectUri, oauth.Scopes)
          : null;

      // Cloned once here and again for each target below, so the two DakotaSmtp objects never
      // share one Kommunikation instance.
      SmtpKommunikation? sQuelleKommunikation = (SmtpKommunikation?)quelleSmtp.Kommunikation?.Clone();

      if (auchZielErsatz)
      {
        if (sQuelleEinstellungen != null)
        {
          // The fallback set gets a second clone of the settings, so it and the certificate set
          // hold different Einstellungen objects.
          ziel.ErsatzverfahrenSmtpEinstellungen = new DakotaSmtp(logger)
          {
            Einstellungen = (SmtpEinstellungen?)sQuelleEinstellungen.Clone(),
            Kommunikation = sQuelleKommunikation != null ? (SmtpKommunikation)sQuelleKommunikation.Clone() : new SmtpKommunikation()
          };
          ziel.ErsatzverfahrenSmtpEinstellungen.Einstellungen!.LogonData = new LogonData
          {
            User = sQuelleEinstellungen.LogonData.User,
            Password = sQuelleEinstellungen.LogonData.Password is { } pw2 ? new VerschlWort(pw2.Verschluesselt) : new VerschlWort(string.Empty)
          };
          ziel.ErsatzverfahrenSmtpEinstellungen.Einstellungen.SenderEmailAdress = new EmailAdresse(sQuelleEinstellungen.SenderEmailAdress.Adresse ?? string.Empty);
          ziel.ErsatzverfahrenSmtpEinstellungen.Einstellungen.EhloDomain = sQuelleEinstellungen.EhloDomain;
        }
        else
        {
          ziel.ErsatzverfahrenSmtpEinstellungen = null;
        }
      }
      if (sQuelleEinstellungen != null)
      {
        // The certificate set takes sQuelleEinstellungen itself rather than another clone.
        zielZertifikat.SmtpEinstellungen = new DakotaSmtp(logger)
        {
          Einstellungen = sQuelleEinstellungen,
          Kommunikation = sQuelleKommunikation != null ? (SmtpKommunikation)sQuelleKommunikation.Clone() : new SmtpKommunikation()
        };
        zielZertifikat.SmtpEinstellungen.Einstellungen!.LogonData = new LogonData
        {
          User = sQuelleEinstellungen.LogonData.User,
          Password = sQuelleEinstellungen.LogonData.Password is { } pw3 ? new VerschlWort(pw3.Verschluesselt) : new VerschlWort(string.Empty)
        };
        zielZertifikat.SmtpEinstellungen.Einstellungen.SenderEmailAdress = new EmailAdresse(sQuelleEinstellungen.SenderEmailAdress.Adresse ?? string.Empty);
        zielZertifikat.SmtpEinstellungen.Einstellungen.OAuthOulook = sQuelleEinstellungen.OAuthOulook is OAuthOutlookSettings sOAuth
          ? new OAuthOutlookSettings(sOAuth.ClientId, sOAuth.TenantId, sOAuth.RedirectUri, sOAuth.Scopes)
          : null;
      }
      else
      {
        zielZertifikat.SmtpEinstellungen = null;
      }
    }
    /// <summary>
    /// Stores the contact address and the fallback choice in the working copy, then validates the
    /// address. Choosing SMTP as fallback puts a new SMTP form into slot 2 for the fallback step.
    /// Switching the fallback off disposes that step's form and clears its slot.
    /// </summary>
    private bool PruefeHttp(AntragHttpForm antragHttpForm)
    {
      if (VersandArtFormulare == null) { throw new InvalidOperationException("Die VersandartFormulare dürfen nicht null sein."); }
      if (NeueVersandDaten == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + " ist null."); }
      if (NeueVersandDaten.Zertifikat == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + "." + nameof(NeueVersandDaten.Zertifikat) + " ist null."); }

      // Trimming first means the address is stored and validated without surrounding spaces.
      FormularHelper.TextBoxTrim(antragHttpForm);
      NeueVersandDaten.Zertifikat.KontaktEmailAdresse.Adresse = antragHttpForm.txtEmailAdresse.Text;
      NeueVersandDaten.SendeImFehlerfallPerMail = antragHttpForm.chkErsatzverfahren.Checked;

      if (NeueVersandDaten.SendeImFehlerfallPerMail)
      {
        NeueVersandDaten.ErsatzverfahrenSmtp = antragHttpForm.optSmtp.Checked;
        if (antragHttpForm.optSmtp.Checked)
        {
          VersandArtFormulare[2].Formular = new AntragSmtpForm(Helper, FormularHelper, MessageBoxService, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
        }
      }
      else
      {
        // The fallback entry is found by its Index rather than by its position; only the first
        // match is cleared.
        for (int i = 0; i < VersandArtFormulare.Count; i++)
        {
          if (VersandArtFormulare[i].Index == TransferKind.ErsatzVerfahrenKonfigurieren)
          {
            VersandArtFormulare[i].Formular?.Dispose();
            VersandArtFormulare[i].Formular = null;
            break;
          }
        }
        NeueVersandDaten.ErsatzverfahrenSmtp = false;
      }

      StringBuilder meldung;

      // A blank address is rejected before the format check, and focus returns to the field.
      if (string.IsNullOrWhiteSpace(NeueVersandDaten.Zertifikat.KontaktEmailAdresse.Adresse))
      {
        meldung = new StringBuilder("Geben Sie die E-Mail-Adresse an!");
        _ = MessageBoxService.Show(antragHttpForm, MessageBoxIcon.Information, meldung.ToString());
        antragHttpForm.txtEmailAdresse.Select();
        return false;
      }

      // Prüfen, ob E-Mail-Adressen gültig ist
      switch (NeueVersandDaten.Zertifikat.KontaktEmailAdresse.IsValid)
      {
        // NotChecked is handled like Invalid, so an address that was not verified is rejected as
        // well.
        case IsValidEmailAddress.VerifyResult.Invalid:
        case IsValidEmailAddress.VerifyResult.NotChecked:
          meldung = new StringBuilder("Die E-Mail-Adresse ist ungültig! " + NeueVersandDaten.Zertifikat.KontaktEmailAdresse.VerifyHint);
          _ = MessageBoxService.Show(antragHttpForm, MessageBoxIcon.Information, meldung.ToString());
          antragHttpForm.txtEmailAdresse.Select();
          return false;

        // Addresses with umlauts are accepted only after the user answers Yes; No keeps the page
        // open with focus on the field.
        case IsValidEmailAddress.VerifyResult.ValidWithUmlauts:
          meldung = new StringBuilder();
          _ = meldung.AppendLine("Die E-Mail-Adresse enthält Umlaute!");
          _ = meldung.AppendLine();
          _ = meldung.AppendLine("Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!");
          _ = meldung.AppendLine();
          _ = meldung.Append("Wollen Sie die E-Mail-Adresse dennoch übernehmen?");
          if (MessageBoxService.Show(antragHttpForm, MessageBoxIcon.Question, meldung.ToString(), MessageBoxButtons.YesNo) == DialogResult.No)
          {
            antragHttpForm.txtEmailAdresse.Select();
            return false;
          }
          break;

        case IsValidEmailAddress.VerifyResult.Valid:
        default: break; // Nothing to do
      }

      return true;
    }

    /// <summary>
    /// Ensures the chosen settings object exists, creating it with ??= and storing it in the
    /// working copy if needed. The form's values overwrite Einstellungen before
    /// VersandArt.PruefeSmtp checks them, so they stay in the working copy even when the check
    /// fails.
    /// </summary>
    private bool PruefeSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
    {
      if (NeueVersandDaten == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + " ist null."); }
      if (NeueVersandDaten.Zertifikat == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + "." + nameof(NeueVersandDaten.Zertifikat) + " ist null."); }

      DakotaSmtp? dakotaSmtp = ersatzVerfahren
        ? NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen ??= new DakotaSmtp(ServiceProvider.GetRequiredService<ILogger<DakotaSmtp>>())
        : NeueVersandDaten.Zertifikat.SmtpEinstellungen ??= new DakotaSmtp(ServiceProvider.GetRequiredService<ILogger<DakotaSmtp>>());

      dakotaSmtp.Einstellungen = VersandArt.GetSmtpEinstellungen(antragSmtpForm, dakotaSmtp.Einstellungen);

      return VersandArt.PruefeSmtp(antragSmtpForm, true, dakotaSmtp.Einstellungen);
    }

    /// <summary>
    /// Maps the checked radio button to the transmission type and puts the matching configuration
    /// form into slot 1. If no button is checked, the type stays as it was. A type without a form
    /// here, such as Mapi, shows a notice and returns false.
    /// </summary>
    private bool PruefeVersandArt()
    {
      if (VersandArtFormulare == null) { throw new InvalidOperationException("Die VersandartFormulare dürfen nicht null sein."); }
      if (NeueVersandDaten == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + " ist null."); }
      if (NeueVersandDaten.Zertifikat == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + "." + nameof(NeueVersandDaten.Zertifikat) + " ist null."); }

      if (VersandArtFormulare[(int)FormularIndex].Formular is VersandArtAgForm versandArtAgForm) // Display Versand AG
      {
        if (versandArtAgForm.optKomServer.Checked)
        {
          NeueVersandDaten.Zertifikat.UebertragungsArt = TransmissionType.Http;
        }
        if (versandArtAgForm.optVerzeichnisAusgabe.Checked)
        {
          NeueVersandDaten.Zertifikat.UebertragungsArt = TransmissionType.VerzeichnisAusgabe;
        }
      }

      if (VersandArtFormulare[(int)FormularIndex].Formular is VersandArtLeForm versandArtLeForm) // Display Versand LE
      {
        if (versandArtLeForm.optSmtp.Checked)
        {
          NeueVersandDaten.Zertifikat.UebertragungsArt = TransmissionType.Smtp;
        }
        if (versandArtLeForm.optVerzeichnisAusgabe.Checked)
        {
          NeueVersandDaten.Zertifikat.UebertragungsArt = TransmissionType.VerzeichnisAusgabe;
        }
      }

      // Each pass puts a new form into slot 1. The directory form receives
      // VerzeichnisAusgabeTextChanged so it can control the Weiter button.
      switch (NeueVersandDaten.Zertifikat.UebertragungsArt)
      {
        case TransmissionType.Http:
          VersandArtFormulare[1].Formular = new AntragHttpForm(FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
          break;

        case TransmissionType.Smtp:
          VersandArtFormulare[1].Formular = new AntragSmtpForm(Helper, FormularHelper, MessageBoxService, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
          break;

        case TransmissionType.VerzeichnisAusgabe:
          VersandArtFormulare[1].Formular = new AntragVerzeichnisAusgabeForm(FormularHelper, VerzeichnisAusgabeTextChanged, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
          break;

        default:
          _ = MessageBoxService.Show(VersandArtAendernFormular, MessageBoxIcon.Information, "Bitte wählen Sie eine zulässige Versandart aus!");
          return false;
      }
      return true;
    }

    /// <summary>
    /// Stores the trimmed directory path and switches off everything about the fallback: the
    /// mail-on-failure flag, the fallback form and the ErsatzverfahrenSmtp flag.
    /// VersandArt.PruefeVerzeichnisAusgabe then validates the settings.
    /// </summary>
    private bool PruefeVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
    {
      if (VersandArtFormulare == null) { throw new InvalidOperationException("Die VersandartFormulare dürfen nicht null sein."); }
      if (NeueVersandDaten == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + " ist null."); }
      if (NeueVersandDaten.Zertifikat == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + "." + nameof(NeueVersandDaten.Zertifikat) + " ist null."); }
      // FuelleVerzeichnisAusgabe creates these settings, so it must have run for this page first.
      if (NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen == null) { throw new InvalidOperationException("Die " + nameof(NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen) + " dürfen nicht null sein."); }

      FormularHelper.TextBoxTrim(antragVerzeichnisAusgabeForm);
      NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen!.AusgabeVerzeichnis = antragVerzeichnisAusgabeForm.txtVerzeichnis.Text;
      NeueVersandDaten.SendeImFehlerfallPerMail = false;

      // Ersatzverfahren rausnehmen
      for (int i = 0; i < VersandArtFormulare.Count; i++)
      {
        if (VersandArtFormulare[i].Index == TransferKind.ErsatzVerfahrenKonfigurieren)
        {
          VersandArtFormulare[i].Formular?.Dispose();
          VersandArtFormulare[i].Formular = null;
          break;
        }
      }
      NeueVersandDaten.ErsatzverfahrenSmtp = false;

      VerzeichnisAusgabe.VerzeichnisAusgabe verzeichnisAusgabe = NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen;

      return VersandArt.PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm, true, verzeichnisAusgabe);
    }
    /// <summary>
    /// Returns true only when old and new certificate SMTP settings both exist and at least one
    /// compared field differs. If either side is missing it returns false and leaves removal to the
    /// null check in DatenGeaendert.
    /// </summary>
    private bool SmtpEinstellungenGeaendert()
    {
      SmtpEinstellungen? alteEinstellungen = AlteVersandDaten?.Zertifikat?.SmtpEinstellungen?.Einstellungen;
      SmtpEinstellungen? neueEinstellungen = NeueVersandDaten?.Zertifikat?.SmtpEinstellungen?.Einstellungen;

      if (alteEinstellungen == null || neueEinstellungen == null)
      {
        return false;
      }

      if (alteEinstellungen.LogonType == neueEinstellungen.LogonType
        && string.Equals(alteEinstellungen.LogonData.User, neueEinstellungen.LogonData.User, StringComparison.OrdinalIgnoreCase)
        && string.Equals(alteEinstellungen.LogonData.Password?.Verschluesselt, neueEinstellungen.LogonData.Password?.Verschluesselt)
        && string.Equals(alteEinstellungen.LogonData.Password?.Unverschluesselt, neueEinstellungen.LogonData.Password?.Unverschluesselt, StringComparison.OrdinalIgnoreCase)
        && string.Equals(alteEinstellungen.SenderEmailAdress?.Adresse, neueEinstellungen.SenderEmailAdress?.Adresse, StringComparison.OrdinalIgnoreCase)
        && string.Equals(alteEinstellungen.Server, neueEinstellungen.Server, StringComparison.OrdinalIgnoreCase)
        && alteEinstellungen.Port == neueEinstellungen.Port
        && alteEinstellungen.Timeout == neueEinstellungen.Timeout
        && alteEinstellungen.ConnectionSendTries == neueEinstellungen.ConnectionSendTries
        && alteEinstellungen.SPARequired == neueEinstellungen.SPARequired
        && alteEinstellungen.EncryptedConnectionType == neueEinstellungen.EncryptedConnectionType
        && string.Equals(alteEinstellungen.EhloDomain, neueEinstellungen.EhloDomain, StringComparison.OrdinalIgnoreCase)
        && string.Equals(alteEinstellungen.OAuthOulook?.ClientId, neueEinstellungen.OAuthOulook?.ClientId)
        && string.Equals(alteEinstellungen.OAuthOulook?.TenantId, neueEinstellungen.OAuthOulook?.TenantId)
        && string.Equals(alteEinstellungen.OAuthOulook?.RedirectUri, neueEinstellungen.OAuthOulook?.RedirectUri)
        && string.Equals(alteEinstellungen.OAuthOulook?.Scopes, neueEinstellungen.OAuthOulook?.Scopes)
        )
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Commits the working copy: it copies it into the target, writes Zert.ini, then reloads the
    /// global configuration. It returns false on either failure.
    /// </summary>
    private bool SpeichereEinstellungen()
    {
      if (ZuAenderndesZertifikat == null) { throw new InvalidOperationException(nameof(ZuAenderndesZertifikat) + " ist null."); }
      if (ZuAenderndesZertifikat.Zertifikat == null) { throw new InvalidOperationException(nameof(ZuAenderndesZertifikat) + "." + nameof(ZuAenderndesZertifikat.Zertifikat) + " ist null."); }

      KopiereVersandDaten(NeueVersandDaten, ZuAenderndesZertifikat);
      string iniKonfigurationsdatei = Path.Combine(ZuAenderndesZertifikat.Zertifikat.ZertifikatsVerzeichnis, "Zert.ini");

      StringBuilder meldung;

      if (!ZuAenderndesZertifikat.Zertifikat.SetUebertragungsArt(iniKonfigurationsdatei, out string fehlermeldung))
      {
        // After a failed write, the target is rolled back to AlteVersandDaten, which writes
        // Zert.ini once more.
        meldung = new StringBuilder("Die Einstellungen können nicht gespeichert werden! " + fehlermeldung);
        _ = MessageBoxService.Show(VersandArtAendernFormular, MessageBoxIcon.Information, meldung.ToString());
        EinstellungenZurueckSetzen();

        return false;
      }
      // If the configuration cannot be reloaded after a successful write, a warning is shown and
      // the Beenden menu action is triggered, as the message announces.
      if (!FunktionenCore.FunktionenCore.LeseKonfiguration(out fehlermeldung))
      {
        meldung = new StringBuilder();
        _ = meldung.AppendLine("Die Konfiguration konnte nicht gelesen werden!");
        _ = meldung.AppendLine(fehlermeldung);
        _ = meldung.AppendLine();
        _ = meldung.Append(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name + " wird jetzt beendet!");

        _ = MessageBoxService.Show(MessageBoxIcon.Warning, meldung.ToString());
        Gui.MenueSteuerung(MenueSelection.Beenden);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Runs the transmission test with the dialog as owner. It passes the type, the SMTP, fallback
    /// and directory settings with their communication objects (null where absent), the test
    /// address and both fallback flags.
    /// </summary>
    private bool TesteVersandArt(bool testeErsatzVerfahren)
    {
      if (VersandArtAendernFormular == null) { throw new InvalidOperationException("Das " + nameof(VersandArtAendernFormular) + " ist null."); }
      if (NeueVersandDaten == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + " ist null."); }
      if (NeueVersandDaten.Zertifikat == null) { throw new InvalidOperationException(nameof(NeueVersandDaten) + "." + nameof(NeueVersandDaten.Zertifikat) + " ist null."); }

      return VersandArt.TesteVersandArt(VersandArtAendernFormular,
        NeueVersandDaten.Zertifikat.UebertragungsArt,
        testeErsatzVerfahren,
        NeueVersandDaten.Zertifikat.SmtpEinstellungen?.Einstellungen,
        NeueVersandDaten.Zertifikat.SmtpEinstellungen?.Kommunikation,
        NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen?.Einstellungen,
        NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen?.Kommunikation,
        NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen?.Einstellungen,
        NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen?.Kommunikation,
        NeueVersandDaten.Zertifikat.TestEmailAdresse,
        NeueVersandDaten.SendeImFehlerfallPerMail,
        NeueVersandDaten.ErsatzverfahrenSmtp);
    }

    /// <summary>
    /// As in SmtpEinstellungenGeaendert, a missing side counts as unchanged. Paths are compared
    /// ignoring case, so "C:\Out" and "c:\out" count as equal.
    /// </summary>
    private bool VerzeichnisAusgabeEinstellungenGeaendert()
    {
      VerzeichnisEinstellungen? alteEinstellungen = AlteVersandDaten?.Zertifikat?.VerzeichnisAusgabeEinstellungen?.Einstellungen;
      VerzeichnisEinstellungen? neueEinstellungen = NeueVersandDaten?.Zertifikat?.VerzeichnisAusgabeEinstellungen?.Einstellungen;

      return alteEinstellungen != null && neueEinstellungen != null && !string.Equals(alteEinstellungen.AusgabeVerzeichnis, neueEinstellungen.AusgabeVerzeichnis, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Enables Weiter only while the directory box holds text that is not blank. Events that arrive
    /// while another page is current are ignored.
    /// </summary>
    private void VerzeichnisAusgabeTextChanged(object sender, EventArgs e)
    {
      if (VersandArtFormulare == null) { throw new InvalidOperationException("Die VersandartFormulare dürfen nicht null sein."); }

      if (VersandArtFormulare[(int)FormularIndex].Formular is not AntragVerzeichnisAusgabeForm verzeichnissausgabeFormular) { return; }
      if (VersandArtAendernFormular == null) { throw new InvalidOperationException("Das " + nameof(VersandArtAendernFormular) + " ist null."); }
      VersandArtAendernFormular.cmdWeiter.Enabled = !string.IsNullOrWhiteSpace(verzeichnissausgabeFormular.txtVerzeichnis.Text);
    }
  }
}
