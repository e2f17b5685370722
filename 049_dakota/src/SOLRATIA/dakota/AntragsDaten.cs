/*
 * Drives a multi-page wizard that collects, validates, creates and sends a certificate request.
 * `ZertifikatBeantragen.FormularIndex` picks the current page, and
 * `AntragsFormulare[(int)FormularIndex]` holds that page's form. `FuelleFormular` copies the
 * shared `Zertifikat` data into the page, and `PruefeFormular` reads it back, validates it and
 * runs the page's action: generating the key, sending over OSTC, saving a backup or confirming.
 * Some steps depend on earlier ones. `PruefeVersandArt` and `PruefeHttp` put the forms for later
 * pages into the list, and `ErzeugeSchluessel` fills `ZertifikatsVerzeichnis` and
 * `OstcRequestSchluessel`, which the sending steps need. `DialogModus` decides whether problems
 * are shown in message boxes or only reported as `false`.
 */
using System;
using System.IO;
using C1.Win.C1Input;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Command;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Datentypen;
using Solratia.dakota.Views;
using Solratia.StammdatenServer;
using ExpertPdf.HtmlToPdf;
using static Solratia.dakota.ProgArg;
using static Solratia.dakota.Crypt;
using static Solratia.dakota.FunktionenCore;
using static Solratia.dakota.DakotaConstant;
using static Solratia.dakota.UebertragungCore;
using Solratia.dakota.Enumeration;
using static Solratia.dakota.KonfigurationCore;
using static Solratia.dakota.Smtp;
using System.Windows.Forms;
using static Solratia.dakota.Variante;
using AntragMapiForm = Solratia.dakota.Views.AntragMapiForm;
using AntragHttpForm = Solratia.dakota.Views.AntragHttpForm;
using AntragSmtpForm = Solratia.dakota.Views.AntragSmtpForm;
using Solratia.Common;
using System.Linq;

namespace Solratia.dakota
{
  using System;

  /// <summary>
  /// Biletet Zugriffsfunktionen zum Anzeigen oder Ändern der
  /// der Zertifizierungsantrag-Daten.
  /// </summary>
  public class AntragsDaten : IAntragsDaten
  {
    /// <summary>
    /// Die Einstellungen für die Zertifizierungsantrags-Daten.
    /// </summary>
    public ZertifikatBeantragen ZertifikatBeantragen { get; }

    /// <summary>
    /// Liefert/Setzt den Dialogmodus.
    /// </summary>
    private bool dialogModus;

    /// <summary>
    /// Liefert/Setzt die Zustand für den Weiter-Button.
    /// </summary>
    private bool weiternabled;

    /// <summary>
    /// Liefert/Setzt die Zustand für den Zurück-Button.
    /// </summary>
    private bool zurueckEnabled;

    /// <summary>
    /// Der Formular für den Assistenten.
    /// </summary>
    public AssistentForm AssistentFormular { get; set; }

    /// <summary>
    /// Legt das <see cref="Solratia.dakota.AntragsDaten"/> Objekt an.
    /// </summary>
    /// <param name="zertifikatBeantragen">Liefert/Setzt die Zertifizierungsantrag-Daten.</param>
    public AntragsDaten(ZertifikatBeantragen zertifikatBeantragen)
    {
      // The wizard reads and writes this same instance for its whole lifetime, so every page sees
      // what the earlier pages stored in it.
      ZertifikatBeantragen = zertifikatBeantragen;
      // Each wizard instance gets its own Guid, and every `ProtokolliereZertifizierungsAntrag`
      // call passes it as the log entry id. All log entries written by one wizard run therefore
      // share this value.
      ZertifikatBeantragen.Guid = Helper.GetGuid();
      // Only the stored flags are set here. The public getters also depend on `FormularIndex`, so
      // the state the buttons actually show is computed each time the getters are read.
      WeiterEnabled = true;
      ZurueckEnabled = true;
    }

    /// <summary>
    /// Liefert/Setzt den Dialogmodus.
    /// </summary>
    public bool DialogModus
    {
      // The getter is private, so only this class reads the mode. Outside code can only switch it.
      private get
      {
        return dialogModus;
      }

      set
      {
        // The value is stored before the null check, so setting the mode still works when no page
        // forms exist yet.
        dialogModus = value;

        // When no forms exist yet, only the field changes. Forms created later get the mode from
        // the `Show*` methods, which copy `DialogModus` onto their form every time a page is
        // filled.
        if (ZertifikatBeantragen.AntragsFormulare == null) return;

        // Passes the new mode on to every page form that already exists, so forms built earlier
        // follow the switch as well.
        foreach (var formular in ZertifikatBeantragen.AntragsFormulare)
        {
          formular.DialogModus = value;
        }
      }
    }

    /// <summary>
    /// Liefert/Setzt die Zustand für den Weiter-Button.
    /// </summary>
    public bool WeiterEnabled
    {
      // Weiter is allowed only while the index still points into the form list. With 5 forms,
      // index 4 gives `true` and index 5 gives `false`, even if the stored flag is `true`.
      get { return weiternabled && (int)ZertifikatBeantragen.FormularIndex < ZertifikatBeantragen.AntragsFormulare.Count; }
      set { weiternabled = value; }
    }

    /// <summary>
    /// Liefert/Setzt die Zustand für den Zurück-Button.
    /// </summary>
    public bool ZurueckEnabled
    {
      // On the first page (index 0) Zurück is always reported as disabled, whatever the stored
      // flag says.
      get { return zurueckEnabled && ZertifikatBeantragen.FormularIndex > 0; }
      private set { zurueckEnabled = value; }
    }

    /// <summary>
    /// Füllt den Formular mit den Proxy-Daten.
    /// </summary>
    /// <param name="sender">Erforderlich für Ereignisbehandlung.</param>
    /// <param name="e">Erforderlich für Ereignisbehandlung.</param>
    public void FuelleProxyAntrag(object sender, EventArgs e)
    {
      // A new `ProxyEinstellung` is created on every call and receives the current dialog mode.
      // `PruefeVersandArt` and `PruefeHttp` pass this method as the callback when they create HTTP
      // and SMTP forms.
      var proxyEinstellung = new ProxyEinstellung
      {
        DialogModus = DialogModus
      };

      // The proxy form filled here belongs to `AssistentFormular`, not to the page form that
      // raised the event.
      proxyEinstellung.FuelleProxyFormular(AssistentFormular);
    }

    /// <summary>
    /// TextChanged-Ereignisbehandlungsroutine für die VerzeichnisAusgabe im Zertifizierungsantrag.
    /// </summary>
    /// <param name="sender">Erforderlich für Ereignisbehandlung.</param>
    /// <param name="e">Erforderlich für Ereignisbehandlung.</param>
    private void VerzeichnisAusgabeTextChanged(object sender, EventArgs e)
    {
      // The handler looks up the form at the current index instead of using `sender`. If the
      // current page is not a directory output form, for example because the event fires after
      // navigating, nothing happens.
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragVerzeichnisAusgabeForm verzeichnisausgabeForm)) return;

      // Weiter is enabled only when the directory text holds at least one non-whitespace
      // character. An entry of just spaces disables it.
      AssistentFormular.cmdWeiter.Enabled = !string.IsNullOrWhiteSpace(verzeichnisausgabeForm.txtVerzeichnis.Text);
    }

    /// <summary>
    ///  Die TextChanged-Ereignisbehandlungsroutine für das Sicherungsverzeichnis im Zertifizierungsantrag.
    /// </summary>
    /// <param name="sender">Erforderlich für Ereignisbehandlung.</param>
    /// <param name="e">Erforderlich für Ereignisbehandlung.</param>
    public void SicherungsVerzeichnisTextChangedAntrag(object sender, EventArgs e)
    {
      // Works like the directory output handler, but for the backup page's directory box. It is
      // public, so it can be wired from outside this class.
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is DatenSicherungForm sicherungForm)) return;

      AssistentFormular.cmdWeiter.Enabled = !string.IsNullOrWhiteSpace(sicherungForm.txtVerzeichnis.Text);
    }

    /// <summary>
    /// SelectionChangeCommitted-Ereignisbehandlungsroutine für die Mapi im Zertifizierungsantrag.
    /// </summary>
    /// <param name="sender">Erforderlich für Ereignisbehandlung.</param>
    /// <param name="e">Erforderlich für Ereignisbehandlung.</param>
    private void MapiProgrammeSelectionChangeCommitted(object sender, EventArgs e)
    {
      // Returns when the current page is not a MAPI form or when the selected client entry has no
      // image. In both cases the picture, Weiter and the info text keep their previous state.
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragMapiForm mapiForm) || mapiForm.ComboItems[mapiForm.cboProgramme.SelectedIndex].Image == null) return;

      // The picture next to the combo box shows the image of the selected client entry.
      mapiForm.picEmail.Image = mapiForm.ComboItems[mapiForm.cboProgramme.SelectedIndex].Image;

      // The user can continue only with a client whose `WirdUnterstuetzt` flag is set.
      AssistentFormular.cmdWeiter.Enabled = mapiForm.ComboItems[mapiForm.cboProgramme.SelectedIndex].WirdUnterstuetzt;

      // The info text depends on the same support flag, so the message always agrees with the
      // state of Weiter.
      if (!mapiForm.ComboItems[mapiForm.cboProgramme.SelectedIndex].WirdUnterstuetzt)
      {
        mapiForm.lblInfo.Text = "Dieses E-Mail-Programm können Sie mit " + GetName(ProgrammArgumente.DakotaVariante) + " nicht verwenden." + Environment.NewLine + Environment.NewLine + "Die Übergabeschnittstelle dieses E-Mail-Programms erlaubt es nicht, die notwendigen Einstellungen vorzunehmen. " + Environment.NewLine + Environment.NewLine + "Falls es Ihnen nicht möglich ist, Ihr gewünschtes E-Mail-Programm zu verwenden, nutzen Sie die Versandart \"dakota E-Mail (SMTP)\".";
      }
      else
      {
        mapiForm.lblInfo.Text = "Dieses E-Mail-Programm können Sie mit " + GetName(ProgrammArgumente.DakotaVariante) + " verwenden." + Environment.NewLine + Environment.NewLine + "Achten Sie darauf, dass in Ihrem E-Mail-Programm das Sendeformat \"Nur-Text\" für Ihre ausgehenden Nachrichten eingestellt ist und dass Ihr eingesetzter Virenscanner " + GetName(ProgrammArgumente.DakotaVariante) + " die Übergabe an Ihr E-Mail-Programm gestattet.";
      }
    }

    /// <summary>
    /// Füllt das Formular.
    /// </summary>
    public void FuelleFormular()
    {
      // The import button is visible only on the Intro page. Every other page hides it whenever
      // the wizard fills a page.
      AssistentFormular.cmdSicherungImportieren.Visible = ZertifikatBeantragen.FormularIndex == RequestSection.Intro;

      // The progress pictures are updated before the page content, so they already match the new
      // index while the page is being filled.
      ZeigeFortschrittAn();

      // Each `Show*` method looks up the form at the current index itself and returns silently if
      // it has a different type.
      switch (ZertifikatBeantragen.FormularIndex)
      {
        case RequestSection.Intro:
          ShowIntro();
          break;

        case RequestSection.VersandArtAuswaehlen:
          ShowDeliverySelect();
          break;

        case RequestSection.VersandArtKonfigurieren:
          ShowDeliveryConfiguration();
          break;

        case RequestSection.ErsatzVerfahrenKonfigurieren:
          ShowDeliveryReplacement();
          break;

        case RequestSection.RegistrierungPortal:
          ShowRegistrierungPortal();
          break;

        case RequestSection.RegistrierungVorgang:
          ShowRegistrierungVorgang();
          break;

        case RequestSection.Firma:
          ShowCompany();
          break;

        case RequestSection.AnsprechPartner:
          ShowContactPerson();
          break;

        case RequestSection.Kennwort:
          ShowPassword();
          break;

        case RequestSection.ZusammenFassung:
          ShowSummary();
          break;

        case RequestSection.Schluessel:
          ShowGenPrivateKey();
          break;

        case RequestSection.OstcVersenden:
          ShowOstcShipping();
          break;

        case RequestSection.VersandErfolgreich:
          ShowShippingSuccess();
          break;

        case RequestSection.Sicherung:
          ShowBackup();
          break;

        case RequestSection.OstcBestaetigen:
          ShowOstcConfirmation();
          break;

        case RequestSection.Fertig:
          ShowFinished();
          break;

        default:
          // Any index without a case here throws. `ZeigeFortschrittAn` and `PruefeFormular` use
          // the same switch, so a new `RequestSection` value needs a case in all three.
          throw new InvalidDataException($"Der Formularindex {ZertifikatBeantragen.FormularIndex} hat einen ungültigen Wert.");
      }
    }

    /// <summary>
    /// Zeigt die Fertig-Seite an.
    /// </summary>
    private void ShowFinished()
    {
      // `as` gives null both for a missing form and for a form of another type, and both cases end
      // the method quietly.
      var antragFertigForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragFertigForm;

      if (antragFertigForm == null) return;

      // The mode is copied onto the form every time the page is shown, so the form follows later
      // `DialogModus` changes.
      antragFertigForm.DialogModus = DialogModus;

      FuelleFertig(antragFertigForm);
    }

    /// <summary>
    /// Zeigt die Bestätigungsseite für den Zertifizierungs-Antrag auf der OSTC-Schnittstelle an.
    /// </summary>
    private void ShowOstcConfirmation()
    {
      // The confirmation page gets only the dialog mode and no text. Its work happens in
      // `IsOstcConfirmed` when the user continues.
      var antragOstcBestaetigenForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragOstcBestaetigenForm;

      if (antragOstcBestaetigenForm == null) return;

      antragOstcBestaetigenForm.DialogModus = DialogModus;
    }

    /// <summary>
    /// Zeigt die Seite für die Sicherung an.
    /// </summary>
    private void ShowBackup()
    {
      // The backup page is looked up like all other pages and skipped if the form has a different
      // type.
      var sicherungsdatenForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as DatenSicherungForm;

      if (sicherungsdatenForm == null) return;

      sicherungsdatenForm.DialogModus = DialogModus;
      // Each time the page is shown, the text box is reset to the configured backup directory, so
      // a value typed earlier on this page is replaced.
      sicherungsdatenForm.txtVerzeichnis.Text = KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
    }

    /// <summary>
    /// Zeigt die VersandErfolgreich-Seite an.
    /// </summary>
    private void ShowShippingSuccess()
    {
      // The success page depends on `AuftragsNummer` and on the way the request was sent, both of
      // which are set during sending.
      var antragVersandErfolgreichForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragVersandErfolgreichForm;

      if (antragVersandErfolgreichForm == null) return;

      antragVersandErfolgreichForm.DialogModus = DialogModus;

      FuelleVersandErfolgreich(antragVersandErfolgreichForm);
    }

    /// <summary>
    /// Zeigt die OstcVersand-Seite an.
    /// </summary>
    private void ShowOstcShipping()
    {
      // The send page gets only the dialog mode. The actual transfer starts in `IsOstcShipped`
      // when the user continues.
      var antragOstcSendenForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragOstcSendenForm;

      if (antragOstcSendenForm == null) return;

      antragOstcSendenForm.DialogModus = DialogModus;
    }

    /// <summary>
    /// Zeigt die GenPrivateKey-Seite an.
    /// </summary>
    private void ShowGenPrivateKey()
    {
      // The key page only shows explanations. The key is created later in `IsPrivateKeyGenerated`.
      var antragSchluesselForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragSchluesselForm;

      if (antragSchluesselForm == null) return;

      antragSchluesselForm.DialogModus = DialogModus;
      FuelleSchluessel(antragSchluesselForm);
    }

    /// <summary>
    /// Zeigt die Summary-Seite an.
    /// </summary>
    private void ShowSummary()
    {
      // The summary is rebuilt from the stored request data every time the page is shown, so it
      // reflects changes made on earlier pages.
      var antragZusammenFassungForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragZusammenFassungForm;

      if (antragZusammenFassungForm == null) return;

      antragZusammenFassungForm.DialogModus = DialogModus;
      FuelleZusammenFassung(antragZusammenFassungForm);
    }

    /// <summary>
    /// Zeigt die Password-Seite an.
    /// </summary>
    private void ShowPassword()
    {
      // The password page reads its defaults from `Zertifikat` and from the program function.
      var antragKennwortForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragKennwortForm;

      if (antragKennwortForm == null) return;

      antragKennwortForm.DialogModus = DialogModus;
      FuelleKennwort(antragKennwortForm);
    }

    /// <summary>
    /// Zeigt die ContactPerson-Seite an.
    /// </summary>
    private void ShowContactPerson()
    {
      // The contact person page is filled differently for a follow-up request (Folgeantrag) and a
      // new request (Neuantrag).
      var antragAnsprechpartnerForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragAnsprechpartnerForm;

      if (antragAnsprechpartnerForm == null) return;

      antragAnsprechpartnerForm.DialogModus = DialogModus;
      FuelleAnsprechpartner(antragAnsprechpartnerForm);
    }

    /// <summary>
    /// Zeigt die Company-Seite an.
    /// </summary>
    private void ShowCompany()
    {
      // The company page changes which fields are visible and which can be edited, depending on
      // the request type.
      var antragFirmaForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragFirmaForm;

      if (antragFirmaForm == null) return;

      antragFirmaForm.DialogModus = DialogModus;
      FuelleFirma(antragFirmaForm);
    }

    /// <summary>
    /// Zeigt die 4.Variante der Versandkonfiguration für den Ersatzversand an.
    /// </summary>
    private void ShowDeliveryReplacement()
    {
      // The form at this index was created by `PruefeHttp` from the fallback option chosen there.
      // Passing `true` marks the form as the fallback form.
      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragSmtpForm antragSmtpForm)
      {
        antragSmtpForm.DialogModus = DialogModus;
        FuelleSmtp(antragSmtpForm, true);
      }

      // The two checks do not return early, but a form has only one type, so at most one branch
      // runs.
      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragMapiForm antragMapiForm)
      {
        antragMapiForm.DialogModus = DialogModus;
        FuelleMapi(antragMapiForm, true);
      }
    }

    /// <summary>
    /// Zeigt die registrierung-Seite gestartet Portal an.
    /// </summary>
    private void ShowRegistrierungPortal()
    {
      // The registration portal page shows only fixed information, and `PruefeFormular` accepts it
      // without checks.
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragRegistrierungPortal antragRegistrierungPortal)) return;

      antragRegistrierungPortal.DialogModus = DialogModus;

      // The page text is rebuilt from the configured constants every time it is shown.
      FuelleRegistrierungPortal(antragRegistrierungPortal);
    }

    /// <summary>
    /// Builds the page text as HTML fragments with `&lt;b&gt;`, `&lt;br&gt;` and `&lt;a href&gt;`
    /// tags. The portal links come from constants, and the product name comes from the current
    /// variant.
    /// </summary>
    private void FuelleRegistrierungPortal(AntragRegistrierungPortal unterFormlar)
    {
      // The heading puts the portal name inside a bold tag.
      unterFormlar.header.Text = "<b>Anmeldung am " + SolratiaRegistrierungsPortal + " über Ihren Internetbrowser</b>";
      // The link text and target are both `UrlRegistrierungsPortal`. The status link points to
      // `UrlOnlineAntragsverfolgung`.
      unterFormlar.portalLink.Text = "Klicken Sie auf den Link <a href=" + UrlRegistrierungsPortal + ">" + UrlRegistrierungsPortal + "</a>, um das Registrierungsportal in Ihrem Internetbrowser zu öffnen.<br>" +
        "Geben Sie zunächst im Registrierungsportal Ihre Antragsdaten ein.<br>" +
        "<br>" +
        "Nach Erhalt einer Guid-Vorgangsnummer können Sie die weiteren Schritte hier in " + GetName(ProgrammArgumente.DakotaVariante) + " fortführen.<br>" +
        "<br>" +
        "Danach können Sie im Registrierungsportal die Schritte zur Identifizierung der Kontaktperson per Postident und die Authentifizierung des Antragstellers abschließen.<br>" +
        "<br>" +
        "Wenn Sie die Beantragungsschritte in " + GetName(ProgrammArgumente.DakotaVariante) + " und im Registrierungsportal erfolgreich abgeschlossen haben und Ihre Daten geprüft wurden, erfolgt die kostenpflichtige Zertifizierung.<br>" +
        "Die Beantragung kann durch postalischen Versand von Antragsdokumenten und diversen Überprüfungen mehrere Werktage dauern.<br>" +
        "Den Status Ihres Antrags können im Registrierungsportal und auf unserer Web-Seite <a href=" + UrlOnlineAntragsverfolgung + ">Online Auftragsverfolgung</a> einsehen.";
    }

    /// <summary>
    /// Zeigt die registrierung-Seite gestartete Vorgang an.
    /// </summary>
    private void ShowRegistrierungVorgang()
    {
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragRegistrierungVorgang antragRegistrierungVorgang)) return;

      antragRegistrierungVorgang.DialogModus = DialogModus;

      FuelleRegistrierungVorgang(antragRegistrierungVorgang);
    }

    /// <summary>
    /// Prepares the input box for the Guid from the registration portal.
    /// </summary>
    private void FuelleRegistrierungVorgang(AntragRegistrierungVorgang antragRegistrierungVorgang)
    {
      // The heading names the portal that supplies the Guid.
      antragRegistrierungVorgang.header.Text = "<b>Geben Sie die Guid-Vorgangsnummer aus dem " + SolratiaRegistrierungsPortal + " an!</b>";
      // 40 characters is the same limit that `PruefeVorgang` enforces, so the box cannot hold more
      // than the check allows.
      antragRegistrierungVorgang.txtGuid.MaxLength = 40;
      // The box is filled from the stored value, so returning to this page shows what was entered
      // before.
      antragRegistrierungVorgang.txtGuid.Text = ZertifikatBeantragen.Zertifikat.Antrag.VorgangsnummerGuid;
    }

    /// <summary>
    /// Zeigt die 2. Variante der Versendungsverfahren an.
    /// </summary>
    private void ShowDeliveryConfiguration()
    {
      // The forms are tested in a fixed order, and the first matching type fills the page and
      // returns. `PruefeVersandArt` placed the form here according to `UebertragungsArt`.
      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragHttpForm antragHttpForm)
      {
        antragHttpForm.DialogModus = DialogModus;
        FuelleHttp(antragHttpForm);
        return;
      }

      // `false` marks the main transport, so `FuelleSmtp` works with the certificate's own SMTP
      // settings.
      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragSmtpForm antragSmtpForm1)
      {
        antragSmtpForm1.DialogModus = DialogModus;
        FuelleSmtp(antragSmtpForm1, false);
        return;
      }

      // The MAPI form is also filled as the main transport here.
      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragMapiForm antragMapiForm)
      {
        antragMapiForm.DialogModus = DialogModus;
        FuelleMapi(antragMapiForm, false);
        return;
      }

      // The last possible type is directory output. Any other type, or no form, leaves the page
      // unchanged.
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)) return;

      antragVerzeichnisAusgabeForm.DialogModus = DialogModus;
      FuelleVerzeichnisAusgabe(antragVerzeichnisAusgabeForm);
    }

    /// <summary>
    /// Zeigt die 1. Variante der Versendungsverfahren an.
    /// </summary>
    private void ShowDeliverySelect()
    {
      // Depending on the variant, the selection page is either the form with Kom server and
      // directory options or the form with SMTP, MAPI and directory options. Only the form
      // actually present is filled.
      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is VersandArtAgForm versandArtAgForm)
      {
        versandArtAgForm.DialogModus = DialogModus;
        FuelleVersandAg(versandArtAgForm);
      }

      // Because the check above does not return, this check also runs after the first form was
      // filled. It only matches a form of the other type.
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is VersandArtLeForm versandArtLeForm)) return;

      versandArtLeForm.DialogModus = DialogModus;
      FuelleVersandLe(versandArtLeForm);
    }

    /// <summary>
    /// Zeigt den Intro an.
    /// </summary>
    private void ShowIntro()
    {
      // The backup button is prepared before the page type is checked, so it is set up even if the
      // intro form is missing.
      DakotaGui.SicherungenVorhanden(AssistentFormular.cmdSicherungImportieren, AssistentFormular.toolTip, AssistentFormular.imageList);
      // Visible and Enabled are forced to `true` after `SicherungenVorhanden`, so importing a
      // backup is always possible from the intro page.
      AssistentFormular.cmdSicherungImportieren.Visible = true;
      AssistentFormular.cmdSicherungImportieren.Enabled = true;
      // The handler is removed before it is subscribed, so showing the intro page again keeps a
      // single subscription on the button.
      AssistentFormular.cmdSicherungImportieren.Click -= SicherungImportierenClick;
      AssistentFormular.cmdSicherungImportieren.Click += SicherungImportierenClick;

      // Weiter gets the focus so that Enter starts the request.
      AssistentFormular.cmdWeiter.Select();
      AssistentFormular.cmdWeiter.Focus();

      // The texts below are set only when the page really holds an intro form.
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragIntroForm antragIntroForm)) return;

      antragIntroForm.DialogModus = DialogModus;
      // The heading says follow-up request only when `IsFolgeAntrag` is true and the request has
      // not been sent the alternative way. For example, `IsFolgeAntrag` = true with
      // `ZertifizierungsAnfrageAlternativVersandt` = true shows the new-request heading.
      antragIntroForm.lblInfo1.Text = ZertifikatBeantragen.IsFolgeAntrag && !ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt ? "<b>Zertifizierungsantrag (Folgeantrag) erstellen</b>" : "<b>Zertifizierungsantrag (Neuantrag) erstellen</b>";
      antragIntroForm.lblInfo1.Text += "<br><br>In den folgenden Schritten werden Sie mit ";
      antragIntroForm.lblInfo1.Text += GetName(ProgrammArgumente.DakotaVariante) + " ein Zertifikat ";
      antragIntroForm.lblInfo1.Text += "beantragen. Dieses Zertifikat dient zur Sicherung Ihrer personenbezogenen Daten ";
      antragIntroForm.lblInfo1.Text += "bei der Datenübertragung.";
      antragIntroForm.lblInfo4.Text = "<br>\r\n<b>Bitte beachten Sie, dass dieses Zertifikat eine kostenpflichtige ";
      antragIntroForm.lblInfo4.Text += "Dienstleistung ist und jeder Antrag von der SOLRATIA GmbH berechnet wird.<br><br>";

      // The note about follow-up request restrictions depends only on `IsFolgeAntrag`, unlike the
      // heading above.
      if (ZertifikatBeantragen.IsFolgeAntrag)
      {
        antragIntroForm.lblInfo4.Text += "Die Antragsvariante Online-Folgeantrag ist nicht für Testbetriebsnummern oder für ";
        antragIntroForm.lblInfo4.Text += "Meldestellen sowie für offizielle Annahmestellen und bei Wechsel des Ansprechpartners ";
        antragIntroForm.lblInfo4.Text += "des Zertifikats zulässig.<br><br>In diesen Fällen brechen Sie bitte den Vorgang ab ";
        antragIntroForm.lblInfo4.Text += "und wählen die Antragsvariante \"Neues Zertifikat beantragen\".</b>";
      }

      antragIntroForm.lblInfo3.Text = "<br>Sie können die AGBs zu diesem Vertrag und den aktuellen Zertifikatspreis stets ";
      antragIntroForm.lblInfo3.Text += "<a href=\"" + UrlTrustcenter + "\">hier</a> einsehen. ";
      antragIntroForm.lblInfo3.Text += "Den Status Ihres Antrags können Sie auf der Web-Seite <a href=\"" + UrlOnlineAntragsverfolgung + "\">Online Antragsverfolgung</a> einsehen.";
      antragIntroForm.lblInfo3.Text += "<br><br>Zum Zweck der Kontrolle über die genutzte Anzahl von verkauften Lizenzen ";
      antragIntroForm.lblInfo3.Text += "des Produktes dakota dürfen Betriebsnummer bzw. Institutionskennzeichen, Firmenname, ";
      antragIntroForm.lblInfo3.Text += "Postleitzahl, Ort und Datum des Antrages an den jeweiligen Masterlizenznehmer (Softwarehaus) ";
      antragIntroForm.lblInfo3.Text += "weitergegeben werden!";
      antragIntroForm.lblInfo2.Text = "Wählen Sie <b>\"Weiter\"</b>, um den Antrag zu beginnen oder \"<b>Sicherung importieren</b>\", um eine Sicherung wiederherzustellen.";

      // The notice about prefilled data appears only when the data came from Anwender.dat or from
      // an existing certificate.
      if (!ZertifikatBeantragen.DatenVonAnwenderDat && !ZertifikatBeantragen.DatenVonZertifikat) return;

      string teilText;
      // The wording depends on whether this run is the administration program's certification
      // function.
      if (ProgrammArgumente.Programmtyp == ProgramKind.Administration && ProgrammArgumente.Programmfunktion == ProgramFunction.ZertifizierungAdministration)
      {
        // When both sources are set, `DatenVonZertifikat` decides the wording and the text names
        // the existing certificate.
        teilText = $"Die Daten für die Übertragungsart wurden {(ZertifikatBeantragen.DatenVonZertifikat ? "von einem bestehenden Zertifikat" : "aus einer Vorbelegung")} übernommen! Kontrollieren Sie, ob die Daten für die Übertragungsart noch gültig sind!";
      }
      else
      {
        teilText = $"Die Daten für diesen Zertifizierungsantrag wurden {(ZertifikatBeantragen.DatenVonZertifikat ? "von einem bestehenden Zertifikat" : "aus einer Vorbelegung")} übernommen! Kontrollieren Sie, ob die Daten für die Übertragungsart noch gültig sind!";
      }

      // The same text is passed as message and as detail.
      MsgBox.Show(AssistentFormular, MessageBoxIcon.Asterisk, teilText, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsantrag erstellen", teilText);
    }

    /// <summary>
    /// Click-Ereignisbehandlungsroutine für den Button Sicherung importieren.
    /// </summary>
    /// <param name="sender">Erforderlich für Ereignisbehandlung.</param>
    /// <param name="e">Erforderlich für Ereignisbehandlung.</param>
    private void SicherungImportierenClick(object sender, EventArgs e)
    {
      // Click handler that `ShowIntro` attaches to the import button.
      ImportiereSicherung();
    }

    /// <summary>
    /// Importiert eine Sicherung.
    /// </summary>
    private void ImportiereSicherung()
    {
      // The dialog object receives the wizard as owner and reuses the wizard's OpenFileDialog.
      var sicherungImportieren = new DakotaGui.SicherungImportieren(AssistentFormular, AssistentFormular.openFileDialog);
      // If the import fails or is cancelled, the wizard stays open unchanged.
      if(!sicherungImportieren.Importiere()) return;

      // The success message tells the user that the program will now end and must be started
      // again.
      var erfolgsmeldung = $"Die Sicherung wurde erfolgreich importiert!{Environment.NewLine}{Environment.NewLine}{GetName(ProgrammArgumente.DakotaVariante)} wird jetzt beendet! Starten Sie {GetName(ProgrammArgumente.DakotaVariante)} anschließend neu!";
      MsgBox.Show(AssistentFormular, MessageBoxIcon.Asterisk, erfolgsmeldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung importieren", erfolgsmeldung);

      // Cleared before closing so that the closing form does not treat the wizard data as unsaved
      // changes.
      ZertifikatBeantragen.DatenGeaendert = false;
      // Marks the close as started by the program, so the form can tell it apart from a close by
      // the user.
      AssistentFormular.ProgrammgesteuertSchliessen = true;
      // `Ignore` is the result the caller of the wizard sees after a successful import.
      AssistentFormular.FormularErgebnis = System.Windows.Forms.DialogResult.Ignore;
      AssistentFormular.Close();
    }

    /// <summary>
    /// Fügt die Informationen in den FertigKontrollAntrag ein.
    /// </summary>
    /// <param name="antragFertigForm"></param>
    private void FuelleFertig(AntragFertigForm antragFertigForm)
    {
      // The text has two versions: one for the alternative directory output, which has no order
      // number, and one for the confirmed OSTC request.
      if (ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
      {
        // `{{0}}` inside the interpolated string becomes the plain placeholder `{0}`, which
        // `string.Format` then replaces with the backup directory. If the braces were written
        // single, the interpolation would try to evaluate them.
        antragFertigForm.lblInfo.Text = string.Format(FormatProvider,
        "<b>Zertifizierungsanfrage übermittelt</b><br><br>Sie haben Ihre Zertifizierungsanfrage erfolgreich per E-Mail an " +
        $"das {SolratiaTrustCenter} übermittelt!<br><br>Ihre Zertifikatsdaten wurden unter \"{{0}}\" gesichert!<br><br>" +
        "Sie können den Konfigurationsassistenten nun durch Auswahl von <b>\"Beenden\"</b> schließen!", KonfigurationGesamt.Allgemein.Verzeichnis.Backup);
      }
      else
      {
        // Here `{0}` is the order number and `{{1}}` becomes `{1}` for the backup directory, so
        // the order of the two format arguments matters.
        antragFertigForm.lblInfo.Text = string.Format(FormatProvider,
        "<b>Zertifizierungsantrag bestätigt</b><br><br>Sie haben Ihre Zertifizierungsanfrage mit der Auftragsnummer \"{0}\" erfolgreich beim " +
        $"{SolratiaTrustCenter} bestätigt!<br><br>Ihre Zertifikatsdaten wurden unter \"{{1}}\" gesichert!<br><br>" +
        "Sie können den Konfigurationsassistenten nun durch Auswahl von <b>\"Beenden\"</b> schließen!", ZertifikatBeantragen.Zertifikat.Antrag.AuftragsNummer, KonfigurationGesamt.Allgemein.Verzeichnis.Backup);
      }
    }

    /// <summary>
    /// Fügt die VersandErfolgreich in den AntragVersandErfolgreichForm ein.
    /// </summary>
    /// <param name="antragVersandErfolgreichForm">Erforderlich für Ereignisbehandlung.</param>
    private void FuelleVersandErfolgreich(AntragVersandErfolgreichForm antragVersandErfolgreichForm)
    {
      // The order number appears only when the request went through OSTC. After the alternative
      // route no number was received, and a single space takes its place.
      antragVersandErfolgreichForm.lblInfo.Text =
        "<b>Zertifizierungsantrag übermittelt</b><br><br>" + GetName(ProgrammArgumente.DakotaVariante) +
        " hat die Zertifizierungsanfrage erfolgreich an das " + SolratiaTrustCenter +
        (ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt ? " " : " unter der Auftragsnummer \"" + ZertifikatBeantragen.Zertifikat.Antrag.AuftragsNummer + "\" ") + "übermittelt!<br><br>";

      // The two paragraphs can both appear. A new request gets only this one, a follow-up request
      // sent over OSTC gets only the next one, and a follow-up request sent the alternative way
      // gets both.
      if (!ZertifikatBeantragen.IsFolgeAntrag || ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
      {
        antragVersandErfolgreichForm.lblInfo.Text += $"<br>Sobald die Beantragung im {SolratiaRegistrierungsPortal} abgeschlossen ist und die Antragsdaten im {SolratiaTrustCenter} erfasst wurden," +
          "erhalten Sie eine E-Mail mit einer Zertifizierungsantwort zu Ihrem Zertifizierungsantrag.";
      }

      // The paragraph about the secured internet connection is added for every follow-up request.
      if (ZertifikatBeantragen.IsFolgeAntrag)
      {
        antragVersandErfolgreichForm.lblInfo.Text += $"<br>Sie haben den Zertifizierungsantrag an das {SolratiaTrustCenter} über eine gesicherte Internetverbindung übertragen.<br>" +
          $"Sobald die Beantragung im {SolratiaRegistrierungsPortal} abgeschlossen ist, erhalten Sie eine E-Mail mit einer Zertifizierungsantwort zu Ihrem Zertifizierungsantrag.";
      }

      // The closing notes are added in every case.
      antragVersandErfolgreichForm.lblInfo.Text += "<br>Das Erfassen Ihres Antrages kann je nach Aufkommen mehrere Tage in Anspruch nehmen.";

      // The link target is `UrlOnlineAntragsverfolgung`.
      antragVersandErfolgreichForm.lblInfo.Text += "<br><br>Unter <a href=" + UrlOnlineAntragsverfolgung + ">Online Auftragsverfolgung</a> können Sie jederzeit den Bearbeitungsstand Ihres Zertifizierungsantrags einsehen.";
      antragVersandErfolgreichForm.lblInfo.Text +=
        "<br><br>Die Zertifizierungsantwort mit Ihrem Zertifikat und die aktuellen Schlüssel der (Krankenkassen-) Annahmestellen " +
        $"können Sie beim {SolratiaTrustCenter} über {GetName(ProgrammArgumente.DakotaVariante)} abholen, sobald Ihr Zertifizierungsantrag bearbeitet wurde.";
    }

    /// <summary>
    /// Fügt die Schluessel in den AntragSchluesselForm ein.
    /// </summary>
    /// <param name="antragSchluesselForm">Erforderlich für Ereignisbehandlung.</param>
    private void FuelleSchluessel(AntragSchluesselForm antragSchluesselForm)
    {
      // The text explains that the key will be created and the request sent once the user
      // continues.
      antragSchluesselForm.lblInfo.Text = "<b>Privaten Schlüssel erzeugen</b><br><br>" + GetName(ProgrammArgumente.DakotaVariante) + " erzeugt nun Ihren privaten Schlüssel und versendet die Zertifizierungsanfrage darauf über eine gesicherte Internetverbindung an das " + SolratiaTrustCenter + ".<br><br>";

      // Once the request has been sent the alternative way, the user is told that a printout
      // follows.
      if (ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
      {
        antragSchluesselForm.lblInfo.Text += "Beachten Sie, dass der Zertifizierungsantrag im Anschluss ausgedruckt wird. Kontrollieren Sie den Ausdruck!<br><br>";
      }

      // The final sentence always asks the user to choose "Fertigstellen".
      antragSchluesselForm.lblInfo.Text += "Wählen Sie <b>\"Fertigstellen\", </b>um den privaten Schlüssel zu erzeugen.";
    }

    /// <summary>
    /// Zeigt im Formular für Sicherung den Fortschritt an.
    /// </summary>
    private void ZeigeFortschrittAn()
    {
      // The progress pictures are changed only in dialog mode.
      if (!DialogModus) return;

      switch (ZertifikatBeantragen.FormularIndex)
      {
        // The intro page hides both progress pictures and their labels.
        case RequestSection.Intro:
          AssistentFormular.picVersandArt.Visible = false;
          AssistentFormular.picZertifizierungsAntrag.Visible = false;
          AssistentFormular.lblVersandart.Visible = false;
          AssistentFormular.lblZertifizierungsAntrag.Visible = false;
          break;

        // For the transport pages all four controls are first made visible and then the second
        // picture is hidden again. The result is both labels visible, the first picture showing
        // image 0, and the second picture hidden.
        case RequestSection.VersandArtAuswaehlen:
        case RequestSection.VersandArtKonfigurieren:
        case RequestSection.ErsatzVerfahrenKonfigurieren:
          AssistentFormular.picVersandArt.Visible = true;
          AssistentFormular.picZertifizierungsAntrag.Visible = true;
          AssistentFormular.lblVersandart.Visible = true;
          AssistentFormular.lblZertifizierungsAntrag.Visible = true;
          AssistentFormular.picVersandArt.Image = AssistentFormular.imgFortschritt.Images[0];
          AssistentFormular.picZertifizierungsAntrag.Visible = false;
          break;

        // All request pages switch the first picture to image 1 and show the second picture with
        // image 0.
        case RequestSection.Firma:
        case RequestSection.AnsprechPartner:
        case RequestSection.Kennwort:
        case RequestSection.ZusammenFassung:
        case RequestSection.RegistrierungPortal:
        case RequestSection.RegistrierungVorgang:
        case RequestSection.Schluessel:
        case RequestSection.OstcVersenden:
        case RequestSection.VersandErfolgreich:
        case RequestSection.Sicherung:
        case RequestSection.OstcBestaetigen:
          AssistentFormular.picZertifizierungsAntrag.Visible = true;
          AssistentFormular.picVersandArt.Image = AssistentFormular.imgFortschritt.Images[1];
          AssistentFormular.picZertifizierungsAntrag.Image = AssistentFormular.imgFortschritt.Images[0];
          break;

        // On the final page both pictures use image 1. Visibility is left as set by earlier pages.
        case RequestSection.Fertig:
          AssistentFormular.picVersandArt.Image = AssistentFormular.imgFortschritt.Images[1];
          AssistentFormular.picZertifizierungsAntrag.Image = AssistentFormular.imgFortschritt.Images[1];
          break;

        default:
          // Reached only for an index without a case, in line with the switch in `FuelleFormular`.
          throw new InvalidDataException($"Der Formularindex {ZertifikatBeantragen.FormularIndex} hat einen ungültigen Wert.");
      }
    }

    /// <summary>
    /// Fügt die Zusammenfassung des Zertifizierungsantrags in den AntragZusammenFassungForm ein.
    /// </summary>
    /// <param name="antragZusammenFassungForm"></param>
    private void FuelleZusammenFassung(AntragZusammenFassungForm antragZusammenFassungForm)
    {
      // Builds the summary as HTML and writes one table row per field through `GetLabelAndText`.
      antragZusammenFassungForm.lblInfo.Text = "<b>Angaben kontrollieren!</b><br><br>" + GetName(ProgrammArgumente.DakotaVariante);
      antragZusammenFassungForm.lblInfo.Text += " hat nun alle erforderlichen Informationen, um einen Zertifizierungsantrag erstellen zu können.<br>";
      antragZusammenFassungForm.lblInfo.Text += "<br>";
      antragZusammenFassungForm.lblInfo.Text += "Kontrollieren Sie noch einmal die nachfolgenden Angaben auf Richtigkeit:<br>";
      // The table is opened here and closed after all rows, so every added row sits inside it.
      antragZusammenFassungForm.lblInfo.Text += "<table>";
      // Only a new request shows the Guid from the registration portal, because follow-up requests
      // do not use it.
      if (!ZertifikatBeantragen.IsFolgeAntrag)
      {
        antragZusammenFassungForm.lblInfo.Text += GetLabelAndText("Guid-Vorgangsnummer", ZertifikatBeantragen.Zertifikat.Antrag.VorgangsnummerGuid);
      }

      // The label for the ID comes from the variant, and the value is the stored `Antrag.Id`.
      antragZusammenFassungForm.lblInfo.Text += GetLabelAndText(GetBezeichnungDerId(ProgrammArgumente.DakotaVariante), ZertifikatBeantragen.Zertifikat.Antrag.Id);
      antragZusammenFassungForm.lblInfo.Text += GetLabelAndText("Institution (Firma)", ZertifikatBeantragen.Zertifikat.Antrag.Institution);
      // The first and last name are joined with a space. If both are empty, the row holds just
      // that space.
      antragZusammenFassungForm.lblInfo.Text += GetLabelAndText("Kontaktperson", ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner + " " + ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner);

      // Address, phone and billing rows are shown only for follow-up requests, because only their
      // forms collect these fields.
      if (ZertifikatBeantragen.IsFolgeAntrag)
      {
        antragZusammenFassungForm.lblInfo.Text += GetLabelAndText("Straße", ZertifikatBeantragen.Zertifikat.Antrag.Strasse + " " + ZertifikatBeantragen.Zertifikat.Antrag.HausNummer);
        // Country, postal code and place are joined as "country-postcode place". For example "DE",
        // "12345" and "Musterstadt" give "DE-12345 Musterstadt".
        antragZusammenFassungForm.lblInfo.Text += GetLabelAndText("Ort", ZertifikatBeantragen.Zertifikat.Antrag.Land + "-" + ZertifikatBeantragen.Zertifikat.Antrag.Postleitzahl + " " + ZertifikatBeantragen.Zertifikat.Antrag.Ort);
        antragZusammenFassungForm.lblInfo.Text += GetLabelAndText("Telefon", ZertifikatBeantragen.Zertifikat.Antrag.Telefon.Nummer);

        // Returns an empty string when the billing address is empty, so no extra rows appear.
        antragZusammenFassungForm.lblInfo.Text += GetAbweichendeRechnungsadresse(ZertifikatBeantragen.Zertifikat.RechnungsAdresse);
        antragZusammenFassungForm.lblInfo.Text += GetLabelAndText("Rechnung per E-Mail an", ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Email);
      }

      antragZusammenFassungForm.lblInfo.Text += "</table>";
      // The closing sentence points to the next step, which creates the key.
      antragZusammenFassungForm.lblInfo.Text += "<br><br>Wählen Sie jetzt <b>\"Weiter\"</b> aus, um Ihren privaten Schlüssel zu erzeugen!";
    }

    /// <summary>
    /// Baut den Zeile-Tag für ein Eintrag in der Zusammenfassung.
    /// </summary>
    /// <param name="label">Der Eintragname.</param>
    /// <param name="txt">Der Textwert.</param>
    /// <returns>Den Zeile-Tag.</returns>
    private string GetLabelAndText(string label, string txt)
    {
      // Example: ("Ort", "Bonn") gives
      // `<tr><td><ul><li><b>Ort:</b></li></ul></td><td>Bonn</td></tr>`. The label gets a colon and
      // a bullet, and both strings are inserted unchanged.
      return "<tr><td><ul><li><b>" + label + ":</b></li></ul></td><td>" + txt + "</td></tr>";
    }

    /// <summary>
    /// Liefert die Text für abweichende Rechnungsadresse.
    /// </summary>
    /// <param name="rechnungsAdresse"></param>
    /// <returns></returns>
    private string GetAbweichendeRechnungsadresse(Ostc.Rechnungsadresse rechnungsAdresse)
    {
      // `IsEmpty` receives the address itself as its argument. An empty address produces no rows
      // at all.
      if (rechnungsAdresse.IsEmpty(rechnungsAdresse)) return string.Empty;
      
      // The heading row has an empty second cell. The address lines follow in a nested table that
      // spans both columns.
      var mitWrapper = "<tr><td><ul><li><b>Abweichende Rechnungsadresse</b></li></ul></td><td></td></tr>";
      mitWrapper += "<tr><td colspan=\"2\">";
      mitWrapper += "<table>";
      // Each address line is added if at least one of its parts is not blank. A first name alone
      // still produces a line, with a trailing space.
      if (!string.IsNullOrWhiteSpace(rechnungsAdresse.Vorname) || !string.IsNullOrWhiteSpace(rechnungsAdresse.Nachname))
      {
        mitWrapper += "<tr><td><ul>" + rechnungsAdresse.Vorname + " " + rechnungsAdresse.Nachname + "</ul></td></tr>";
      }
      // The company gets its own line only when it is not blank.
      if (!string.IsNullOrWhiteSpace(rechnungsAdresse.Firma))
      {
        mitWrapper += "<tr><td><ul>" + rechnungsAdresse.Firma + "</ul></td></tr>";
      }
      // Street and house number share one line, in the same way as the name line.
      if (!string.IsNullOrWhiteSpace(rechnungsAdresse.Strasse) || !string.IsNullOrWhiteSpace(rechnungsAdresse.Hausnummer))
      {
        mitWrapper += "<tr><td><ul>" + rechnungsAdresse.Strasse + " " + rechnungsAdresse.Hausnummer + "</ul></td></tr>";
      }
      // The post office box line is prefixed with the word Postfach.
      if (!string.IsNullOrWhiteSpace(rechnungsAdresse.Postfach))
      {
        mitWrapper += "<tr><td><ul>Postfach " + rechnungsAdresse.Postfach + "</ul></td></tr>";
      }
      // Postal code and place also share one line.
      if (!string.IsNullOrWhiteSpace(rechnungsAdresse.Postleitzahl) || !string.IsNullOrWhiteSpace(rechnungsAdresse.Ort))
      {
        var landPlzOrt = string.Empty;
        // The country prefix is checked with `IsNullOrEmpty`, not `IsNullOrWhiteSpace`, so a value
        // of only spaces still adds the prefix and the dash.
        if (!string.IsNullOrEmpty(rechnungsAdresse.Laenderkennzeichen))
        {
          landPlzOrt += rechnungsAdresse.Laenderkennzeichen + "-";
        }
        // Example: "DE", "50667" and "Köln" give "DE-50667 Köln". Without a country code it is
        // just "50667 Köln".
        landPlzOrt += rechnungsAdresse.Postleitzahl + " " + rechnungsAdresse.Ort;
        mitWrapper += "<tr><td><ul>" + landPlzOrt + "</ul></td></tr>";
      }

      // The nested table and the row around it are closed here.
      mitWrapper += "</table>";
      mitWrapper += "</td></tr>";

      return mitWrapper;
    }

    /// <summary>
    /// Fügt die Kennwort-Daten in den AntragKennwortForm ein.
    /// </summary>
    /// <param name="antragKennwortForm">Erforderlich für Ereignisbehandlung.</param>
    private void FuelleKennwort(AntragKennwortForm antragKennwortForm)
    {
      // Replaces the `$VARIANTE$` placeholder in the label text with the product name. After the
      // first call the placeholder is gone, so later calls leave the text unchanged.
      antragKennwortForm.lblInfo.Text = antragKennwortForm.lblInfo.Text.Replace("$VARIANTE$", GetName(ProgrammArgumente.DakotaVariante));
      // The second label uses the same placeholder and is replaced the same way.
      antragKennwortForm.lblInfo2.Text = antragKennwortForm.lblInfo2.Text.Replace("$VARIANTE$", GetName(ProgrammArgumente.DakotaVariante));

      // The own question may have up to 128 characters.
      antragKennwortForm.txtEigeneFrage.MaxLength = 128;
      // The answer limit of 20 matches the upper limit checked in `PruefeKennwort`.
      antragKennwortForm.txtAntwort.MaxLength = 20;
      // The password is filled in only when the data came from Anwender.dat or the program runs
      // the password change function. Otherwise the user must type it again.
      antragKennwortForm.txtKennwort.Text = ZertifikatBeantragen.DatenVonAnwenderDat || ProgrammArgumente.Programmfunktion == ProgramFunction.Kennwortaenderung ? ZertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt : string.Empty;
      // The confirmation box gets the same value, so prefilled data passes the equality check in
      // `PruefeKennwort`.
      antragKennwortForm.txtKennwortBestaetigen.Text = ZertifikatBeantragen.DatenVonAnwenderDat || ProgrammArgumente.Programmfunktion == ProgramFunction.Kennwortaenderung ? ZertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt : string.Empty;
      // The list is cleared before it is filled, so showing the page again does not duplicate the
      // questions.
      antragKennwortForm.cboSicherheitsfrage.Items.Clear();
      foreach (var frage in Sicherheitsfragen)
      {
        antragKennwortForm.cboSicherheitsfrage.Items.Add(frage);
      }

      // Index 0 is the default. The next call tries to select the stored question instead.
      antragKennwortForm.cboSicherheitsfrage.SelectedIndex = 0;
      // The stored question is matched against the list entries.
      Formular.SetSelectedIndex(antragKennwortForm.cboSicherheitsfrage, ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt, false);
      // The box for an own question starts hidden and is shown again only in the case handled
      // below.
      antragKennwortForm.txtEigeneFrage.Visible = false;

      // Continues only when the last entry is selected and a question is stored. `PruefeKennwort`
      // also treats the last index as the own-question entry.
      if (antragKennwortForm.cboSicherheitsfrage.SelectedIndex != antragKennwortForm.cboSicherheitsfrage.Items.Count - 1 || string.IsNullOrWhiteSpace(ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt)) return;

      // The stored text is shown in the combo box and the last entry stays selected.
      antragKennwortForm.cboSicherheitsfrage.Text = ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt;
      antragKennwortForm.cboSicherheitsfrage.SelectedIndex = antragKennwortForm.cboSicherheitsfrage.Items.Count - 1;
      // The own-question box becomes visible for the last entry.
      antragKennwortForm.txtEigeneFrage.Visible = true;

      // The own question and its answer are filled in only for data from Anwender.dat.
      if (!ZertifikatBeantragen.DatenVonAnwenderDat) return;
      antragKennwortForm.txtEigeneFrage.Text = ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt;
      antragKennwortForm.txtAntwort.Text = ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt;
    }

    /// <summary>
    /// Fügt die Ansprechpartner-Daten in den AntragAnsprechpartnerForm ein.
    /// </summary>
    /// <param name="antragAnsprechpartnerForm">Erforderlich für Ereignisbehandlung.</param>
    private void FuelleAnsprechpartner(AntragAnsprechpartnerForm antragAnsprechpartnerForm)
    {
      // The information text is built in parts. The `<font color='red'>` star matches the marking
      // of the required fields.
      antragAnsprechpartnerForm.lblInfo.Text = "<b>Kontaktperson erfassen</b><br><br>Geben Sie einen verantwortliche Kontaktperson " +
        $"für das Zertifikat an. Die mit <font color='red'>*</font> " +
        "gekennzeichneten Felder müssen erfasst werden.<br><br>";
      
      // For a new request, or after sending the alternative way, the user is told to enter the
      // contact person exactly as in the registration portal.
      if (!ZertifikatBeantragen.IsFolgeAntrag || ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
      {
        antragAnsprechpartnerForm.lblInfo.Text +=
          $"Beachten Sie, dass die angegebene Kontaktperson <b>wie im {SolratiaRegistrierungsPortal}</b> angegegeben werden muss!<br><br>";
      }

      // The warning about special characters and umlauts is added for every request type.
      antragAnsprechpartnerForm.lblInfo.Text +=
        "Achten Sie darauf, keine Sonderzeichen oder Umlaute (z.B. &amp;&, + ,ü ,ä etc.) zu verwenden!";

      // For follow-up requests the whole text built above is replaced, because the contact person
      // cannot be changed there.
      if (ZertifikatBeantragen.IsFolgeAntrag)
      {
        antragAnsprechpartnerForm.lblInfo.Text = "<b>Kontaktperson erfassen</b><br><br>Die Kontaktperson kann bei einem Folgeantrag nicht geändert werden." +
          "<br><br>Wenn eine andere Kontaktperson den Antrag stellen soll, brechen Sie den aktuellen Vorgang ab und wählen Sie bitte die Antragsvariante \"Neues Zertifikat beantragen\".";
      }

      // Length limits: 30 characters for the first name, 100 for the last name and 255 for the
      // email address.
      antragAnsprechpartnerForm.txtVorname.MaxLength = 30;
      antragAnsprechpartnerForm.txtNachname.MaxLength = 100;
      antragAnsprechpartnerForm.txtEmailAdresse.MaxLength = 255;

      // The names are always taken from the stored request.
      antragAnsprechpartnerForm.txtVorname.Text = ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner;
      antragAnsprechpartnerForm.txtNachname.Text = ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner;
      // Only follow-up requests show and fill the email address.
      if (ZertifikatBeantragen.IsFolgeAntrag)
      {
        antragAnsprechpartnerForm.lblEmailAdresse.Visible = true;
        antragAnsprechpartnerForm.txtEmailAdresse.Visible = true;
        // The address is looked up in order: the request's own email address, then the contact
        // email address, and, for SMTP transport, the SMTP sender address. The first non-blank
        // value is used.
        var emailAdr = ZertifikatBeantragen.Zertifikat.Antrag.EmailAdresse.Adresse;
        if (string.IsNullOrWhiteSpace(emailAdr))
        {
          emailAdr = ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse;
        }

        // The SMTP sender address is used as a last resort and only when the transport type is
        // SMTP.
        if (string.IsNullOrWhiteSpace(emailAdr) && ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
        {      
          emailAdr = ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse;
        }

        antragAnsprechpartnerForm.txtEmailAdresse.Text = emailAdr;
      }
      else
      {
        // New requests hide the email box and clear it, so `PruefeAnsprechpartner` stores an empty
        // address.
        antragAnsprechpartnerForm.lblEmailAdresse.Visible = false;
        antragAnsprechpartnerForm.txtEmailAdresse.Visible = false;
        antragAnsprechpartnerForm.txtEmailAdresse.Text = string.Empty;
      }

      // Both name boxes are first enabled and then locked again for follow-up requests, so a page
      // reused for another request type gets the right state.
      antragAnsprechpartnerForm.txtVorname.Enabled = true;
      antragAnsprechpartnerForm.txtNachname.Enabled = true;
      if (ZertifikatBeantragen.IsFolgeAntrag)
      {
        antragAnsprechpartnerForm.txtVorname.Enabled = false;
        antragAnsprechpartnerForm.txtNachname.Enabled = false;
      }
    }

    /// <summary>
    /// Fügt die Firma besitzende Daten in den AntragFirmaForm ein.
    /// </summary>
    /// <param name="antragFirmaForm">Erforderlich für Ereignisbehandlung.</param>
    private void FuelleFirma(AntragFirmaForm antragFirmaForm)
    {
      // The label comes from the variant, and the red star marks the field as required.
      antragFirmaForm.lblId.Text = GetBezeichnungDerIdLabel(ProgrammArgumente.DakotaVariante) + " <font color='red'>*</font>:";

      // The ID length is 8 characters for `DakotaVariante.Dakosy` and 9 for every other variant.
      // This matches the lengths used by `VerifyId` and `GetTestNumber`.
      if (ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy)
      {
        antragFirmaForm.txtId.MaxLength = 8;
      }
      else
      {
        antragFirmaForm.txtId.MaxLength = 9;
      }

      // The extra ID hint is shown only for `DakotaVariante.Dakosy`.
      antragFirmaForm.lblIdHinweis.Visible = ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy;
      // Length limits for the company and address fields.
      antragFirmaForm.txtInstitution.MaxLength = 80;
      antragFirmaForm.txtStrasse.MaxLength = 50;
      antragFirmaForm.txtHausNummer.MaxLength = 10;
      antragFirmaForm.txtLand.MaxLength = 3;
      antragFirmaForm.txtPLZ.MaxLength = 10;
      antragFirmaForm.txtOrt.MaxLength = 40;
      antragFirmaForm.txtTelefon.MaxLength = 25;
      antragFirmaForm.txtEmailRechnung.MaxLength = 255;

      // `GetIdEnabled` locks the ID for developer versions and for follow-up requests.
      antragFirmaForm.txtId.Enabled = GetIdEnabled();
      // Developer versions always show the test number instead of the stored ID. The box is
      // locked, so that number is what `PruefeFirma` will store.
      if (KonfigurationGesamt.IstEntwicklerVersion)
      {
        antragFirmaForm.txtId.Text = GetTestNumber();
      }
      else
      {
        antragFirmaForm.txtId.Text = ZertifikatBeantragen.Zertifikat.Antrag.Id;
      }

      // The company name is always filled from the stored request.
      antragFirmaForm.txtInstitution.Text = ZertifikatBeantragen.Zertifikat.Antrag.Institution;

      // The address, phone and billing email fields, with their labels, are visible only for
      // follow-up requests.
      antragFirmaForm.lblStrasse.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.txtStrasse.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.lblHausNummer.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.txtHausNummer.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.lblLandPlz.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.txtLand.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.txtPLZ.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.lblOrt.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.txtOrt.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.lblTelefon.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.txtTelefon.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.lblEmailRechnung.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.txtEmailRechnung.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      antragFirmaForm.infoEmailRechnung.Visible = ZertifikatBeantragen.IsFolgeAntrag;

      // The billing recipient button is also offered only for follow-up requests.
      antragFirmaForm.cmdRechnungsEmpfaenger.Visible = ZertifikatBeantragen.IsFolgeAntrag;
      if (ZertifikatBeantragen.IsFolgeAntrag)
      {
        // For follow-up requests the fields are filled from the stored request, and the billing
        // email comes from `Zertifikat.RechnungsAdresse`.
        antragFirmaForm.txtStrasse.Text = ZertifikatBeantragen.Zertifikat.Antrag.Strasse;
        antragFirmaForm.txtHausNummer.Text = ZertifikatBeantragen.Zertifikat.Antrag.HausNummer;
        antragFirmaForm.txtLand.Text = ZertifikatBeantragen.Zertifikat.Antrag.Land;
        antragFirmaForm.txtPLZ.Text = ZertifikatBeantragen.Zertifikat.Antrag.Postleitzahl;
        antragFirmaForm.txtOrt.Text = ZertifikatBeantragen.Zertifikat.Antrag.Ort;
        antragFirmaForm.txtTelefon.Text = ZertifikatBeantragen.Zertifikat.Antrag.Telefon.Nummer;
        antragFirmaForm.txtEmailRechnung.Text = ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Email;
      }
      else
      {
        // New requests get empty address fields, so `PruefeFirma` stores empty strings for them.
        antragFirmaForm.txtStrasse.Text = string.Empty;
        antragFirmaForm.txtHausNummer.Text = string.Empty;
        antragFirmaForm.txtLand.Text = string.Empty;
        antragFirmaForm.txtPLZ.Text = string.Empty;
        antragFirmaForm.txtOrt.Text = string.Empty;
        antragFirmaForm.txtTelefon.Text = string.Empty;
        antragFirmaForm.txtEmailRechnung.Text = string.Empty;
      }

      // The form gets the certificate. `PruefeFirma` later reads the form's `RechnungsAdresse`
      // back from it.
      antragFirmaForm.Zertifikat = ZertifikatBeantragen.Zertifikat;
    }

    /// <summary>
    /// Returns a fixed test ID whose length (8 or 9) fits the `MaxLength` that `FuelleFirma` sets
    /// for the same variant.
    /// </summary>
    private string GetTestNumber()
    {
      return ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? "12345678" : "123456789";
    }

    /// <summary>
    /// In developer versions the ID is always locked, because the test number is used. Otherwise
    /// the ID can be edited only for new requests.
    /// </summary>
    private bool GetIdEnabled()
    {
      if (KonfigurationGesamt.IstEntwicklerVersion)
      {
        return false;
      }

      return !ZertifikatBeantragen.IsFolgeAntrag;
    }

    /// <summary>
    /// Fügt die Verzeichnis-Daten in den AntragVerzeichnisAusgabeForm ein.
    /// </summary>
    /// <param name="antragVerzeichnisAusgabeForm">Erforderlich für Ereignisbehandlung.</param>
    private void FuelleVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
    {
      // Settings that do not exist yet are created here, so the text box and
      // `PruefeVerzeichnisAusgabe` can use them without null checks.
      if (ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen == null)
      {
        ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe();
      }

      // The inner settings object is created separately, because an outer object may exist without
      // it.
      if (ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen == null)
      {
        ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen = new VerzeichnisAusgabe.VerzeichnisEinstellungen();
      }

      // The extra hint appears only for `DakotaVariante.Dakosy`.
      antragVerzeichnisAusgabeForm.lblHinweisAg.Visible = ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy;
      if (!antragVerzeichnisAusgabeForm.lblHinweisAg.Visible)
      {
        // When the extra hint is hidden, the general hint moves up to its position, so no gap is
        // left.
        antragVerzeichnisAusgabeForm.lblHinweis.Top = antragVerzeichnisAusgabeForm.lblHinweisAg.Top;
      }

      // The directory box shows the stored output directory.
      antragVerzeichnisAusgabeForm.txtVerzeichnis.Text = ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
    }

    /// <summary>
    /// Fügt die MAPI-Daten in den AntragMapiForm ein.
    /// </summary>
    /// <param name="antragMapiForm">Erforderlich für Ereignisbehandlung.</param>
    /// <param name="ersatzVerfahren"></param>
    private void FuelleMapi(AntragMapiForm antragMapiForm, bool ersatzVerfahren)
    {
      // Both fallback flags are set here whatever `ersatzVerfahren` says, so showing a MAPI page
      // marks MAPI as the fallback transport.
      ZertifikatBeantragen.ErsatzverfahrenSmtp = false;
      ZertifikatBeantragen.ErsatzverfahrenMapi = true;
      // Properties cannot be passed by `ref`, so locals are used. If `VersandArt.FuelleMapi`
      // assigns a new object to one of them, `ZertifikatBeantragen` keeps the old one.
      Mapi mapiEinstellungen = ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen;
      Mapi einstellungen = ZertifikatBeantragen.Zertifikat.MapiEinstellungen;
      // The Weiter button is passed on so the MAPI filling can enable or disable it.
      VersandArt.FuelleMapi(AssistentFormular.cmdWeiter, antragMapiForm, ersatzVerfahren, ref einstellungen, ref mapiEinstellungen);
    }

    /// <summary>
    /// Fügt die Smtp-Daten in den AntragSmtp-Form ein.
    /// </summary>
    /// <param name="antragSmtpForm">Erforderlich für Ereignisbehandlung.</param>
    /// <param name="ersatzVerfahren"></param>
    private void FuelleSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
    {
      // Unlike `FuelleMapi`, this goes through a new `VersandArt` instance.
      var versandArt = new VersandArt();
      // Showing an SMTP page sets SMTP as the fallback flag and clears the MAPI flag, whatever
      // `ersatzVerfahren` says.
      ZertifikatBeantragen.ErsatzverfahrenSmtp = true;
      ZertifikatBeantragen.ErsatzverfahrenMapi = false;
      // The same `ref` local rule applies as in `FuelleMapi`: a replacement object stays in the
      // local variable.
      Smtp smtpEinstellungen = ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen;
      Smtp einstellungen = ZertifikatBeantragen.Zertifikat.SmtpEinstellungen;
      versandArt.FuelleSmtp(antragSmtpForm, ersatzVerfahren, ref einstellungen, ref smtpEinstellungen);
    }

    /// <summary>
    /// Fügt die Http-Daten in den AntragHTTP-Form ein.
    /// </summary>
    /// <param name="antragHttpForm">Erforderlich für Ereignisbehandlung.</param>
    private void FuelleHttp(AntragHttpForm antragHttpForm)
    {
      // The current fallback flags are passed along, so the form can show the earlier choice.
      VersandArt.FuelleHttp(antragHttpForm, ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse, ZertifikatBeantragen.SendeImFehlerfallAlternativ, ZertifikatBeantragen.ErsatzverfahrenSmtp, ZertifikatBeantragen.ErsatzverfahrenMapi);
    }

    /// <summary>
    /// Fügt die Versandart-Daten in den AntragVersandAg-Form ein.
    /// </summary>
    /// <param name="versandArtAgForm">Erforderlich für Ereignisbehandlung.</param>
    private void FuelleVersandAg(VersandArtAgForm versandArtAgForm)
    {
      // Each option is checked only for its own transport type. With any other type both options
      // stay unchecked.
      versandArtAgForm.optKomServer.Checked = ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.Kom;
      versandArtAgForm.optVerzeichnisAusgabe.Checked = ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.Verzeichnis;
    }

    /// <summary>
    /// Fügt die Versandart-Daten in den AntragVersandLe-Form ein.
    /// </summary>
    /// <param name="versandArtLeForm">Erforderlich für Ereignisbehandlung.</param>
    private void FuelleVersandLe(VersandArtLeForm versandArtLeForm)
    {
      // Same rule for the form with SMTP, MAPI and directory options.
      versandArtLeForm.optSmtp.Checked = ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.Smtp;
      versandArtLeForm.optMapi.Checked = ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.Mapi;
      versandArtLeForm.optVerzeichnisAusgabe.Checked = ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.Verzeichnis;
    }

    /// <summary>
    /// Prüft die Formular.
    /// </summary>
    /// <returns></returns>
    public bool PruefeFormular()
    {
      // Returns `true` when the current page accepts its input. `false` means the user stays on
      // the page.
      switch (ZertifikatBeantragen.FormularIndex)
      {
        //Meldungsinformation
        case RequestSection.Intro:
        // Pages without input are accepted after the progress display is updated.
        case RequestSection.ZusammenFassung:
        case RequestSection.Fertig:
          ZeigeFortschrittAn();
          return true;

        case RequestSection.VersandArtAuswaehlen:
          // Choosing a transport type marks the data as changed, so the choice is saved along with
          // the request.
          ZertifikatBeantragen.DatenGeaendert = true; // wenn Versandart ausgewählt wurde, dann diese speichern, wenn Zertifkat beantragt wird
          // `PruefeVersandArt` stores the choice and places the matching form on the configuration
          // page. This has to happen before that page is shown.
          PruefeVersandArt();
          ZeigeFortschrittAn();
          return true;

        // A failed check breaks out of the switch and reaches the final `return false`.
        case RequestSection.VersandArtKonfigurieren:
          if (VerifyDeliveryConfiguration())
            return true;
          break;

        // The fallback page is checked and its transport tested the same way as the main
        // transport.
        case RequestSection.ErsatzVerfahrenKonfigurieren:
          if (VerifyDeliveryReplacement())
            return true;
          break;

        // This page only links to the portal, so it is accepted without checks.
        case RequestSection.RegistrierungPortal:
          // hier ist der Button Weiter ohne Funktion
          return true;

        // Requires a non-blank Guid of at most 40 characters.
        case RequestSection.RegistrierungVorgang:
          if (VerifyVorgang())
            return true;
          break;

        case RequestSection.Firma:
          if (VerifyCompany())
            return true;
          break;

        case RequestSection.AnsprechPartner:
          if (VerifyContactPerson())
            return true;
          break;

        case RequestSection.Kennwort:
          if (VerifyPassWord())
            return true;
          break;

        // Accepting this page creates the private key and the certificate request.
        case RequestSection.Schluessel:
          if (IsPrivateKeyGenerated())
            return true;
          break;

        // Accepting this page sends the request.
        case RequestSection.OstcVersenden:
          if (IsOstcShipped())
            return true;
          break;

        // The success page only shows information.
        case RequestSection.VersandErfolgreich:
          //Meldungsinformation
          return true;
        // Accepting this page checks the backup directory and writes the backup.
        case RequestSection.Sicherung:
          if (IsBackupComplete())
            return true;
          break;

        // Accepting this page confirms the request with the trust center.
        case RequestSection.OstcBestaetigen:
          if (IsOstcConfirmed())
            return true;
          break;

        default:
          // Same default behaviour as in `FuelleFormular`.
          throw new InvalidDataException($"Der Formularindex {ZertifikatBeantragen.FormularIndex} hat einen ungültigen Wert.");
      }

      // Reached only when a check in one of the cases above failed.
      return false;
    }

    /// <summary>
    /// Prüft, ob der Formular auf dem ausgewählten Index die Vorgangsdaten
    /// korrekt enthält.
    /// </summary>
    /// <returns>true, wenn korrekt,
    /// false sonst</returns>
    private bool VerifyVorgang()
    {
      // A missing form or one of another type counts as not valid.
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragRegistrierungVorgang antragRegistrierungVorgang)) return false;

      // The progress pictures are updated after the check, whatever its result.
      var verified = PruefeVorgang(antragRegistrierungVorgang);
      ZeigeFortschrittAn();
      return verified;
    }

    /// <summary>
    /// Prüft die Vorgang-Daten.
    /// </summary>
    /// <param name="antragRegistrierungVorgangForm">Erforderlich für Ereignisbehandlung.</param>
    private bool PruefeVorgang(AntragRegistrierungVorgang antragRegistrierungVorgangForm)
    {
      // The form runs through `Formular.TextBoxTrim` before its boxes are read.
      Formular.TextBoxTrim(antragRegistrierungVorgangForm);
      // The value is stored before it is checked, so invalid input is also kept in `Zertifikat`.
      ZertifikatBeantragen.Zertifikat.Antrag.VorgangsnummerGuid = antragRegistrierungVorgangForm.txtGuid.Text;

      string info;
      // An empty or whitespace-only Guid is rejected.
      if (string.IsNullOrWhiteSpace(antragRegistrierungVorgangForm.txtGuid.Text))
      {
        info = "Geben Sie die Guid-Vorgangsnummer aus dem " + SolratiaRegistrierungsPortal + " an!";
        // Without dialog mode the method returns `false` and shows no message.
        if (!DialogModus)
          return false;

        MsgBox.Show(antragRegistrierungVorgangForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
        // In dialog mode the message is shown and the Guid box gets the focus.
        antragRegistrierungVorgangForm.txtGuid.Select();
        return false;
      }

      // The 40-character limit matches `MaxLength` in `FuelleRegistrierungVorgang`. A standard
      // 36-character Guid string passes, 41 characters fail.
      if (antragRegistrierungVorgangForm.txtGuid.Text.Length > 40)
      {
        info = $"Die Guid-Vorgangsnummer darf nicht mehr als {40} Zeichen enthalten!";
        if (!DialogModus)
          return false;

        MsgBox.Show(antragRegistrierungVorgangForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
        antragRegistrierungVorgangForm.txtGuid.Select();
        return false;
      }

      // Only blank or over-long values are rejected. The Guid format itself is not checked here.
      return true;
    }

    /// <summary>
    /// Prüft, ob der Formular auf dem ausgewählten Index die Ostc-Bestätigung
    /// korrekt vorliegt.
    /// </summary>
    /// <returns>true, wenn korrekt,
    /// false sonst</returns>
    private bool IsOstcConfirmed()
    {
      // The confirmation runs only when the page really holds the confirmation form.
      var antragOstcBestaetigenForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragOstcBestaetigenForm;

      if (antragOstcBestaetigenForm == null) return false;

      // The form is used as owner for the dialogs shown while confirming.
      var confirmation = BestaetigeZertifizierungsAntrag(antragOstcBestaetigenForm);
      ZeigeFortschrittAn();

      return confirmation;
    }

    /// <summary>
    /// Prüft, ob der Formular auf dem ausgewählten Index erfolgreich gesichert wurde.
    /// </summary>
    /// <returns>true, wenn korrekt,
    /// false sonst</returns>
    private bool IsBackupComplete()
    {
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is DatenSicherungForm sicherungsdatenForm)) return false;

      // The directory is checked first. The backup is written only if that check passes.
      var backup = DakotaGui.PruefeDatenSicherung(sicherungsdatenForm, DialogModus);

      if (backup)
      {
        // If writing fails, `backup` becomes `false` and the page does not advance.
        backup = DakotaGui.SichereZertifikatsDaten(sicherungsdatenForm, DialogModus, ZertifikatBeantragen.Zertifikat);
      }

      ZeigeFortschrittAn();

      return backup;
    }

    /// <summary>
    /// Prüft, ob der Formular auf dem ausgewählten Index erfolgreich versendet wurde.
    /// </summary>
    /// <returns>true, wenn korrekt,
    /// false sonst</returns>
    private bool IsOstcShipped()
    {
      var antragVersenden = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragOstcSendenForm;
      if (antragVersenden == null) return false;

      // The transfer result is logged before the progress display is updated.
      var versendet = VersendeSchluessel(antragVersenden);
      FunktionenCore.ProgrammLogger.Info("VersendeSchluessel: {0}", versendet);
      ZeigeFortschrittAn();

      return versendet;
    }

    /// <summary>
    /// Prüft, ob der Formular auf dem ausgewählten Index erfolgreich generiert wurde.
    /// </summary>
    /// <returns>true, wenn korrekt,
    /// false sonst</returns>
    private bool IsPrivateKeyGenerated()
    {
      var antragSchluesselForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragSchluesselForm;

      if (antragSchluesselForm == null) return false;

      // A failure here deletes the certificate directory created for it.
      var generated = ErzeugeSchluessel(antragSchluesselForm);

      ZeigeFortschrittAn();

      return generated;
    }

    /// <summary>
    /// Prüft, ob der Formular auf dem ausgewählten Index die Kennwort-Daten
    /// korrekt enthält.
    /// </summary>
    /// <returns>true, wenn korrekt,
    /// false sonst</returns>
    private bool VerifyPassWord()
    {
      var antragKennwortForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragKennwortForm;

      if (antragKennwortForm == null) return false;

      // `PruefeKennwort` may also print the configuration as part of the check.
      var verified = PruefeKennwort(antragKennwortForm);
      ZeigeFortschrittAn();

      return verified;
    }

    /// <summary>
    /// Prüft, ob der Formular auf dem ausgewählten Index die Ansprechpartner-Daten
    /// korrekt enthält.
    /// </summary>
    /// <returns>true, wenn korrekt,
    /// false sonst</returns>
    private bool VerifyContactPerson()
    {
      var antragAnsprechpartnerForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragAnsprechpartnerForm;

      if (antragAnsprechpartnerForm == null) return false;

      // `PruefeAnsprechpartner` may also ask for a billing address.
      var verified = PruefeAnsprechpartner(antragAnsprechpartnerForm);

      ZeigeFortschrittAn();

      return verified;
    }

    /// <summary>
    /// Prüft, ob der Formular auf dem ausgewählten Index die Firma-Daten
    /// korrekt enthält.
    /// </summary>
    /// <returns>true, wenn korrekt,
    /// false sonst</returns>
    private bool VerifyCompany()
    {
      var antragFirmaForm = ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular as AntragFirmaForm;

      if (antragFirmaForm == null) return false;

      // The company check includes the ID checks and the certificate count limits.
      var verified = PruefeFirma(antragFirmaForm);

      ZeigeFortschrittAn();

      return verified;
    }

    /// <summary>
    /// Prüft, ob der Formular auf dem ausgewählten Index die Ersatzversand-Daten
    /// korrekt enthält.
    /// </summary>
    /// <returns>true, wenn korrekt,
    /// false sonst</returns>
    private bool VerifyDeliveryReplacement()
    {
      // The fallback form was created by `PruefeHttp`. `true` selects the fallback settings for
      // checking and testing.
      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragSmtpForm antragSmtpForm)
      {
        var verified = PruefeSmtp(antragSmtpForm, true);
        // The progress display is updated after the check and again after the test.
        ZeigeFortschrittAn();

        if (verified)
        {
          // The transport is tested only after the settings check passes.
          verified = TesteVersandArt(true);
        }

        ZeigeFortschrittAn();

        return verified;
      }

      // The MAPI fallback form follows the same check-then-test order.
      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragMapiForm antragMapiForm)
      {
        var verified = PruefeMapi(antragMapiForm, true);

        if (verified)
        {
          verified = TesteVersandArt(true);
        }

        ZeigeFortschrittAn();

        return verified;
      }

      // No SMTP or MAPI form at the index means the fallback page cannot be accepted.
      return false;
    }

    /// <summary>
    /// Prüft, ob der Formular auf dem ausgewählten Index die Versandkonfigurations-Daten
    /// korrekt enthält.
    /// </summary>
    /// <returns>true, wenn korrekt,
    /// false sonst</returns>
    private bool VerifyDeliveryConfiguration()
    {
      // The form at this index matches the type chosen in `PruefeVersandArt`. Each branch checks
      // the settings, then tests the main transport with `false`.
      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragHttpForm antragHttpForm)
      {
        var verified = PruefeHttp(antragHttpForm);

        if (verified)
        {
          // The connection test runs only for settings that passed the check.
          verified = TesteVersandArt(false);
        }

        ZeigeFortschrittAn();

        return verified;
      }

      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragSmtpForm antragSmtpForm1)
      {
        var verified = PruefeSmtp(antragSmtpForm1, false);

        if (verified)
        {
          verified = TesteVersandArt(false);
        }

        ZeigeFortschrittAn();

        return verified;
      }

      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragMapiForm antragMapiForm)
      {
        var verified = PruefeMapi(antragMapiForm, false);

        if (verified)
        {
          verified = TesteVersandArt(false);
        }

        ZeigeFortschrittAn();

        return verified;
      }

      // Directory output is the last possible type. Any other form, or none, rejects the page.
      if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)) return false;

      {
        // The braces only limit the scope of `verified`.
        var verified = PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm);

        if (verified)
        {
          verified = TesteVersandArt(false);
        }
        ZeigeFortschrittAn();

        return verified;
      }

    }

    /// <summary>
    /// Bestätigt den Zertifizierungsantrag.
    /// </summary>
    /// <param name="owner">Erforderlich, um modales Meldungsfenster anzuzeigen.</param>   
    private bool BestaetigeZertifizierungsAntrag(IWin32Window owner)
    {
      // Order: confirm with the trust center, save the request, log success, write the backup,
      // then send registration data. Each failure before the backup stops the chain.
      FunktionenCore.ProgrammLogger.Info("BestaetigeZertifizierungsAntrag");
      var ostcAnbindung = new OstcAnbindung();
      // A failed confirmation is logged with its error and stops before anything is saved.
      if (!ostcAnbindung.BestaetigeZertifizierungsAntrag(owner, ZertifikatBeantragen.Zertifikat, out string err))
      {
        ProtokolliereZertifizierungsAntrag(DakotaConstant.ActionType.ZertifizierungsAntragBestaetigen, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.Guid, err, false);
        return false;
      }

      // The confirmed request is saved to the certificate directory and the certificate list.
      if (!ZertifizierungsAntragSpeichern(owner, ZertifikatBeantragen.Zertifikat, out err))
      {
        FunktionenCore.ProgrammLogger.Warn(err);
        ProtokolliereZertifizierungsAntrag(DakotaConstant.ActionType.ZertifizierungsAntragBestaetigen, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.Guid, err, false);
        // After a failed save the in-memory request is left without a confirmation date.
        ZertifikatBeantragen.Zertifikat.Antrag.AntragBestaetigtAm = null;
        return false;
      }

      // Success is logged before the backup. A later backup failure still returns `false`, but the
      // confirmation entry stays in the log.
      ProtokolliereZertifizierungsAntrag(DakotaConstant.ActionType.ZertifizierungsAntragBestaetigen, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.Guid, string.Empty, true);

      // The backup uses the dialog mode, so the backup routine decides itself whether to show
      // messages.
      if (!DakotaGui.SichereZertifikatsDaten(owner, DialogModus, ZertifikatBeantragen.Zertifikat))
        return false;

      // Problems while sending registration data are only logged and do not change the result.
      RegistrierungAntragGestelltBestaetigt();

      return true;
    }

    /// <summary>
    /// RegistrierungAntragGestellt/Bestätigt (299) beim Stammdatenserver durchführen.
    /// </summary>
    private void RegistrierungAntragGestelltBestaetigt()
    {
      // A new `RegistrierungCore` is built over the current certificate list, with logger, system
      // directory and license number.
      var registrierung = new RegistrierungCore(KonfigurationGesamt.Zertifikate.ZertifikatsListe)
      {
        Logger = FunktionenCore.ProgrammLogger,
        SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.Path,
        Lizenznummer = KonfigurationGesamt.Lizenznummer
      };

      // The call returns a registration date, a prepared server request and an error text. Any
      // non-blank error text stops the method.
      registrierung.AktualisiereRegistrierDaten(ZertifikatBeantragen.Zertifikat.Antrag, out StammdatenServerResponse stammdatenServerResponse, out var registrierDatum, out var serverAnfrage, out var err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        FunktionenCore.ProgrammLogger.Warn(err);
        return;
      }
      
      // The registration date is stored in a static property of `FunktionenCore`, so it is visible
      // program-wide.
      FunktionenCore.RegistrierDatum = registrierDatum;

      // `ServerAnbindungIstNotwendig` is set to `true` for this request.
      var anbindung = new StammdatenServerAnbindung
      {
        ServerAnbindungIstNotwendig = true
      };

      // The request prepared above is sent to `FunktionenCore.KundenServer`. A failure is logged
      // and nothing else changes.
      if (!anbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, serverAnfrage, out StammdatenServerResponse stammdatenServerResponseOstc, out var _, out err))
      {
        FunktionenCore.ProgrammLogger.Warn(err);
        return;
      }
      
      // The global response is replaced only when the server actually returned one.
      if (stammdatenServerResponseOstc != null)
      {
        FunktionenCore.StammdatenServerResponse = stammdatenServerResponseOstc;
      }
    }

    /// <summary>
    /// Protokolliert die Ereignisse um Antragsprozess.
    /// </summary>
    /// <param name="aktion"></param>
    /// <param name="aktivesZertifikat"></param>
    /// <param name="guidDesProtokollEintrags"></param>
    /// <param name="information"></param>
    /// <param name="aktionErfolgreichAusgefuehrt"></param>
    private void ProtokolliereZertifizierungsAntrag(DakotaConstant.ActionType aktion, Zertifikat aktivesZertifikat, string guidDesProtokollEintrags, string information, bool aktionErfolgreichAusgefuehrt)
    {
      // A new protocol writer is created for each entry. All entries go through this method with
      // the wizard's Guid.
      var antragProtokollieren = new AntragProtokollieren();
      antragProtokollieren.ProtokolliereZertifizierungsAntrag(aktion, aktivesZertifikat, guidDesProtokollEintrags, information, aktionErfolgreichAusgefuehrt);
    }

    /// <summary>
    /// Versendet den Schlüssel über die OSTC-Schnittstelle.
    /// </summary>
    /// <param name="antragOstcForm">Erforderlich für Ereignisbehandlung.</param>
    /// <returns></returns>
    private bool VersendeSchluessel(AntragOstcSendenForm antragOstcForm)
    {
      // Sends the request over OSTC if needed, offers the directory route when the transfer fails,
      // then saves the request and writes the log.
      FunktionenCore.ProgrammLogger.Info("VersendeSchluessel");
      // The OSTC transfer runs only when no order number exists and nothing was sent the
      // alternative way. When the user presses Weiter again after a failed save, the send is
      // skipped and only saving is retried.
      if (!ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt && string.IsNullOrWhiteSpace(ZertifikatBeantragen.Zertifikat.Antrag.AuftragsNummer))
      {
        // The proxy button is shown while a transfer can still happen.
        antragOstcForm.cmdProxy.Visible = true;

        if (!VersendeAntragAnOstc(antragOstcForm, out var uebertragungFehlGeschlagen))
        {
          // Only a real transfer failure offers the directory route. Other failures, such as
          // building the request, end here.
          if (uebertragungFehlGeschlagen)
          {
            // Without dialog mode the question cannot be asked, so the method gives up.
            if (!DialogModus) return false;

            // `SendeImFehlerfallAlternativ` can switch the option on for the supported transport
            // types before it is read.
            if (SendeImFehlerfallAlternativ())
            {
              var abfrage = string.Format(FormatProvider, "Sie können die Zertifizierungsanfrage alternativ auch per Verzeichnisausgabe übertragen." + Environment.NewLine + "Führen Sie diese Alternative nur in Absprache mit Ihrem Softwarehaus aus!" + Environment.NewLine + Environment.NewLine + "Wollen Sie die Zertifizierungsanfrage per Verzeichnisausgabe übertragen?");
              // The default button is "No", so pressing Enter does not start the directory route.
              if (MsgBox.Show(antragOstcForm, MessageBoxIcon.Question, abfrage, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage per Verzeichnisausgabe senden", abfrage, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                return false;

              // If writing the files fails or the folder selection is cancelled, the page stays
              // open.
              if (!SendeZertifizierungsAnfrageAlternativ(antragOstcForm))
                return false;
              FunktionenCore.ProgrammLogger.Info("Zertifizierungsanfrage alternativ versandt");
              // The flag changes later texts and log action types. The confirmation date is set at
              // once, because no trust center confirmation follows on this route.
              ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt = true;
              ZertifikatBeantragen.Zertifikat.Antrag.AntragBestaetigtAm = DateTime.Now;

            }
            else
            {
              return false;
            }
          }
          else return false;
        }
      }
      else
      {
        // A request that was already sent needs no proxy settings, so the button is hidden.
        antragOstcForm.cmdProxy.Visible = false;
      }

      // Saving also runs on the skip path, which makes retrying after a failed save possible.
      if (!ZertifizierungsAntragSpeichern(antragOstcForm, ZertifikatBeantragen.Zertifikat, out string err))
      {
        FunktionenCore.ProgrammLogger.Warn(err);
        // The action type is the follow-up type only for a follow-up request sent over OSTC. A
        // follow-up request sent the alternative way is logged as a new request.
        ProtokolliereZertifizierungsAntrag(
          ZertifikatBeantragen.IsFolgeAntrag && !ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt
            ? DakotaConstant.ActionType.ZertifizierungsAntragFolgeantragDurchgefuehrt
            : DakotaConstant.ActionType.ZertifizierungsAntragNeuDurchgefuehrt, ZertifikatBeantragen.Zertifikat,
          ZertifikatBeantragen.Guid, err, false);
        // The page text now says the request was sent but not saved and asks the user to press
        // Weiter, which repeats only the save.
        antragOstcForm.lblInfo.Text = "<b>Zertifizierungsdaten speichern</b><br><br>";
        antragOstcForm.lblInfo.Text += $"Ihre Zertifizierungsanfrage wurde erfolgreich an das {SolratiaTrustCenter} übertragen!</b><br>";
        antragOstcForm.lblInfo.Text += "Ihre Zertifizierungsdaten müssen noch gespeichert werden.<br><br>";
        antragOstcForm.lblInfo.Text += "Wählen Sie jetzt <b>\"Weiter\"</b> aus, um dies zu tun.";
        return false;
      }

      // The action type is chosen as in the failure branch.
      ProtokolliereZertifizierungsAntrag(
        ZertifikatBeantragen.IsFolgeAntrag && !ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt
          ? DakotaConstant.ActionType.ZertifizierungsAntragFolgeantragDurchgefuehrt
          : DakotaConstant.ActionType.ZertifizierungsAntragNeuDurchgefuehrt, ZertifikatBeantragen.Zertifikat,
        ZertifikatBeantragen.Guid, string.Empty, true);

      // Registration data is sent only after a successful save.
      RegistrierungAntragGestelltBestaetigt();

      return true;
    }

    /// <summary>
    /// Liefert ein Wert, ob ersatzweise die Versendung angeboten wird.
    /// </summary>
    /// <returns></returns>
    private bool SendeImFehlerfallAlternativ()
    {
      // The option is switched on for SMTP, MAPI, directory and Kom transport. For any other type
      // it stays as it is.
      if (!ZertifikatBeantragen.SendeImFehlerfallAlternativ)
      {
        var u = ZertifikatBeantragen.Zertifikat.UebertragungsArt;
        if (u == TransmissionType.Smtp || u == TransmissionType.Mapi || u == TransmissionType.Verzeichnis || u == TransmissionType.Kom)
        {
          // Once set, the flag stays `true` on `ZertifikatBeantragen`, and later calls return it
          // directly.
          ZertifikatBeantragen.SendeImFehlerfallAlternativ = true;
        }
      }

      return ZertifikatBeantragen.SendeImFehlerfallAlternativ;
    }

    /// <summary>
    /// Sendet die Zertifizierungsanfrage alternativ.
    /// </summary>
    /// <param name="owner">Erforderlich für Ereignisbehandlung.</param>
    /// <returns></returns>
    private bool SendeZertifizierungsAnfrageAlternativ(IWin32Window owner)
    {
      FunktionenCore.ProgrammLogger.Info("SendeZertifizierungsAnfrageAlternativ");
      // All files for the directory route live in the CertReqs subfolder of the certificate
      // directory.
      var ausgangsVerzeichnis = Path.Combine(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, "CertReqs");
      // The .p10 file name uses the first 8 characters of the ID, while HTML and PDF use the full
      // ID. ID "123456789" gives 12345678.p10, 123456789.html and 123456789.pdf. An ID shorter
      // than 8 characters makes `Substring` throw `ArgumentOutOfRangeException`.
      var zertifizierungsAntragsDatei = Path.Combine(ausgangsVerzeichnis, string.Format(FormatProvider, "{0}.p10", ZertifikatBeantragen.Zertifikat.Antrag.Id.Substring(0, 8)));
      var certRequestHtmlFile = Path.Combine(ausgangsVerzeichnis, string.Format(FormatProvider, "{0}.html", ZertifikatBeantragen.Zertifikat.Antrag.Id));
      var certRequestPdfFile = Path.Combine(ausgangsVerzeichnis, string.Format(FormatProvider, "{0}.pdf", ZertifikatBeantragen.Zertifikat.Antrag.Id));

      FunktionenCore.ProgrammLogger.Info("per VerzeichnisAusgabe");

      // Settings that do not exist yet are created, so the output directory can be read.
      if (ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen == null)
      {
        ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe();
      }

      var ausgabeVerzeichnis = ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;

      // The folder dialog repeats until a non-empty directory is chosen. Cancelling ends the
      // alternative send with `false`.
      while (ausgabeVerzeichnis.IsEmpty())
      {
        var folderBrowser = new FolderBrowserDialog
        {
          Description = "Bitte wählen Sie das Ausgabeverzeichnis aus.",
          ShowNewFolderButton = true,
          RootFolder = ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp == KonfigurationCore.InstallationType.Standalone ? Environment.SpecialFolder.Personal : Environment.SpecialFolder.Desktop,
          SelectedPath = ausgabeVerzeichnis.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal))
        };

        if (folderBrowser.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
        {
          ausgabeVerzeichnis = folderBrowser.SelectedPath;
          // The chosen folder is stored in the certificate's settings, so the dialog is not shown
          // again next time.
          ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = ausgabeVerzeichnis;
        }
        else
        {
          return false;
        }
      }

      // The error text is not passed on. On failure the method only returns `false`.
      if (!SendeZertifizierungsAnfragePerVerzeichnisAusgabe(certRequestHtmlFile, certRequestPdfFile, zertifizierungsAntragsDatei, out var hinweis, out var err)) return false;

      // The notice with file links is shown only after the files were copied successfully.
      ZeigeVerzeichnisAusgabeHinweisAn(owner, hinweis);

      return true;
    }

    /// <summary>
    /// Zeigt den Hinweis zu für das Verzeichnis Ausgabe an.
    /// </summary>
    /// <param name="owner">Erforderlich, um modales Meldungsfenster anzuzeigen.</param>
    /// <param name="hinweis"></param>
    private void ZeigeVerzeichnisAusgabeHinweisAn(IWin32Window owner, string hinweis)
    {
      // The notice text is HTML built by `SendeZertifizierungsAnfragePerVerzeichnisAusgabe`, and
      // the form is shown modally.
      var hinweisForm = new VerzeichnisAusgabeHinweisForm { lblInfo = { Text = hinweis } };
      hinweisForm.ShowDialog(owner);
    }

    /// <summary>
    /// Sendet per VerzeichnisAusgabe.
    /// </summary>
    /// <param name="certRequestHtmlFile"></param>
    /// <param name="certRequestPdfFile"></param>
    /// <param name="zertifizierungsAntragsDatei"></param>
    /// <param name="hinweis"></param>
    /// <param name="err"></param>
    /// <returns></returns>
    private bool SendeZertifizierungsAnfragePerVerzeichnisAusgabe(string certRequestHtmlFile, string certRequestPdfFile, string zertifizierungsAntragsDatei, out string hinweis, out string err)
    {
      // Set first so that every early return leaves a defined value.
      hinweis = string.Empty;

      // das notoige um die dateiInfo zu erzeugen
      var certRequestDateiName = string.Empty;
      // Only the bare file name appears in the information text. If `GetFileName` throws, the name
      // stays empty and the text is still built.
      try
      {
        // Beim  Server suchen nach der Dateiname wird mit dem Fullpath ein Problem
        certRequestDateiName = Path.GetFileName(zertifizierungsAntragsDatei);
      }
      catch
      { // ignorieren können
      }

      // Same handling for the PDF file name.
      var certRequestPdfDateiName = string.Empty;
      try
      {
        // Beim  Server suchen nach der Dateiname wird ein Problem mit dem Fullpath
        certRequestPdfDateiName = Path.GetFileName(certRequestPdfFile);
      }
      catch
      { // ignorieren können
      }
      
      // das notige um das informationsdatei zu erzeugen
      VerzeichnisAusgabe verzeichnisAusgabe;
      try
      {
        // A separate `VerzeichnisAusgabe` object is built, so the copy job does not change the
        // certificate's own settings. Only the output directory is taken over.
        verzeichnisAusgabe = new VerzeichnisAusgabe()
        {
          Einstellungen =
          {
            AusgabeVerzeichnis = ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis
          }
        };

        // The output directory is created first, and a failure returns the error from
        // `CreateDirectory`.
        if (!Helper.CreateDirectory(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, out err))
        {
          return false;
        }

        // The subdirectory is a timestamp folder in the form yyyyMMdd_HHmmss followed by
        // TrustCenter. Each send therefore writes to a new folder, unless two sends fall in the
        // same second.
        verzeichnisAusgabe.Kommunikation.UnterVerzeichnis = Path.Combine(string.Format("{0:yyyyMMdd_HHmmss}", DateTime.Now), "TrustCenter");
        // `InformationsDatei` holds the target folder here for now and is changed to the text file
        // path further down.
        verzeichnisAusgabe.Kommunikation.InformationsDatei = Path.Combine(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, verzeichnisAusgabe.Kommunikation.UnterVerzeichnis);

        // The folder path is kept for the notice links.
        var sendePfad = verzeichnisAusgabe.Kommunikation.InformationsDatei;

        // An existing folder with the same name is deleted first, so no files from an earlier run
        // remain.
        if(!Helper.DeleteDirectory(sendePfad, true, out err))
        {
          return false;
        }

        // From here on the same property holds the path of the text file inside the folder.
        verzeichnisAusgabe.Kommunikation.InformationsDatei = Path.Combine(verzeichnisAusgabe.Kommunikation.InformationsDatei, "Zertifizierungsantrag.txt");

        // The information text names both file names and the upload address.
        verzeichnisAusgabe.Kommunikation.InformationsText = string.Format(FormatProvider,
            "Wenn die OSTC-Onlineschnittstelle des " + SolratiaTrustCenters + " nicht genutzt werden kann, dann sind die beiden Dateien mit der Zertifikatsanfrage (" + certRequestDateiName + ") und dem SHA256-Hashcode (" + certRequestPdfDateiName + ") manuell an das " + SolratiaTrustCenter + " zu übertragen." + Environment.NewLine + Environment.NewLine +
            "Rufen Sie die Web-Adresse " +
            AntragsuploadUrl + " auf und laden Sie die Dateien über den Menüpunkt \"Dokumentenupload –> Request\" mit Angabe der GUID-Vorgangsnummer hoch." + Environment.NewLine +
            "Zur eindeutigen Zuordnung der Dateien ist die GUID aus dem SOLRATIA-Registrierungsportal anzugeben." + Environment.NewLine +
            "Es wird ein manuelles Kopieren und Einfügen der langen GUID empfohlen, um Schreibfehler oder Zeichendreher zu vermeiden." + Environment.NewLine + Environment.NewLine +
            "Melden Sie sich nach dem Hochladen wieder am " + SolratiaRegistrierungsPortal + " an, um die Registrierung fortzuführen.");

        // For the notice, line breaks become `<br>` and the upload address becomes a link. The
        // plain text file keeps the original text.
        var pdfInformationsText = verzeichnisAusgabe.Kommunikation.InformationsText.Replace(Environment.NewLine, "<br>");
        pdfInformationsText = pdfInformationsText.Replace(AntragsuploadUrl,  "<a href=\"" + AntragsuploadUrl + "\">" + AntragsuploadUrl + "</a>");

        // The notice ends with links to the folder and to the information file.
        hinweis = string.Format(FormatProvider, pdfInformationsText + "Die Dateien finden Sie unter: <br><br><a href=\"" + sendePfad + "\">" + sendePfad +
          "</a><br><br>Die Informationsdatei können Sie sich <a href=\"" + verzeichnisAusgabe.Kommunikation.InformationsDatei + "\">hier</a> anzeigen lassen.");
      }
      catch (Exception e)
      {
        // Any exception while preparing is turned into an error text with its message.
        err = "Die Zertifizierungsanfrage kann nicht per Verzeichnisausgabe versandt werden! " + e.Message;
        return false;
      }

      // das notige um die ZertifizierungsAnfragePdfDatei zu überprüfen
      try
      {
        // The HTML file must already exist, because it is the source for the PDF.
        if (!File.Exists(certRequestHtmlFile))
        {
          err = "Die HTML-Datei " + certRequestHtmlFile + " für die Zertifizierungsanfrage per Verzeichnisausgabe existiert nicht!";
          return false;
        }

        // Loescht alte Datei
        Helper.LoescheDatei(certRequestPdfFile);

        // `PdfConverter` renders the HTML file into PDF bytes, which are written over the old PDF
        // file deleted just before.
        var pdfConverter = new PdfConverter();
        byte[] pdfBytes = pdfConverter.GetPdfBytesFromHtmlFile(certRequestHtmlFile);

        File.WriteAllBytes(certRequestPdfFile, pdfBytes);

        // Only the .p10 request and the PDF are queued for copying. The HTML file stays behind.
        verzeichnisAusgabe.Kommunikation.Dateien.Add(zertifizierungsAntragsDatei);
        verzeichnisAusgabe.Kommunikation.Dateien.Add(certRequestPdfFile);
      }
      catch (Exception e)
      {
        err = "Die PDF-Datei für die Zertifizierungsanfrage per Verzeichnisausgabe kann nicht erzeugt werden! " + e.Message;
        return false;
      }

      // Only the result `KopierErgebnis.Erfolgreich` counts as success. Every other result returns
      // `false` together with the copy error.
      return verzeichnisAusgabe.KopiereDatei(true, out err) == KopierErgebnis.Erfolgreich;
    }

    /// <summary>
    /// Versendet die Zertifizierungsantrag an die AG.
    /// </summary>
    /// <param name="owner">Erforderlich, um modales Meldungsfenster anzuzeigen.</param>   
    /// <param name="uebertragungFehlGeschlagen"></param>
    /// <returns></returns>
    private bool VersendeAntragAnOstc(IWin32Window owner, out bool uebertragungFehlGeschlagen)
    {
      FunktionenCore.ProgrammLogger.Info("VersendeAntragAnOstc");
      // Set first so that every early return reports "no transfer failure", which tells
      // `VersendeSchluessel` not to offer the directory route.
      uebertragungFehlGeschlagen = false;

      // This one timestamp feeds the date and time fields of the request and both XML file names.
      ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm = DateTime.Now;
      var ostc = new Ostc(FunktionenCore.ProgrammLogger);

      // Antrag
      object antrag;
      // New requests are built as `Erstantrag` with applicant name and Guid only. Follow-up
      // requests are built as `Folgeantrag` with a full address.
      if (!ZertifikatBeantragen.IsFolgeAntrag)
      {
        // In this branch `IsFolgeAntrag` is false, so `VorgangsnummerGuid` always receives the
        // stored Guid. `GetValueOrNull` turns a blank first name into null.
        antrag = new Ostc.Erstantrag
        {
          Antrag = new Ostc.OstcErstAntrag
          {
            Antragsteller = new Ostc.Antragsteller
            {
              Id = ZertifikatBeantragen.Zertifikat.Antrag.Id,
              Firma = ZertifikatBeantragen.Zertifikat.Antrag.Institution,
              Vorname = GetValueOrNull(ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner),
              Nachname = ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner
            },
            Antragsinfo = new Ostc.Antragsinfo
            {
              VorgangsnummerGuid = ZertifikatBeantragen.IsFolgeAntrag
                ? null
                : ZertifikatBeantragen.Zertifikat.Antrag.VorgangsnummerGuid,
              Lizenznummer = ZertifikatBeantragen.Zertifikat.LizenzNummer,
              Datum = string.Format(FormatProvider, "{0:dd.MM.yyyy}", ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm),
              Uhrzeit = string.Format(FormatProvider, "{0:HH:mm:ss}", ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm),
              RequestSchluessel = ZertifikatBeantragen.OstcRequestSchluessel
            }
          }
        };
      }
      else
      {
        // In this branch `IsFolgeAntrag` is true, so `VorgangsnummerGuid` is always null. Country,
        // house number and first name become null when they are blank.
        var folgeAntrag = new Ostc.Folgeantrag
        {
          Antrag = new Ostc.OstcFolgeAntrag
          {
            Antragsteller = new Ostc.Antragsteller
            {
              Id = ZertifikatBeantragen.Zertifikat.Antrag.Id,
              Firma = ZertifikatBeantragen.Zertifikat.Antrag.Institution,
              Vorname = GetValueOrNull(ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner),
              Nachname = ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner,
              Laenderkennzeichen = GetValueOrNull(ZertifikatBeantragen.Zertifikat.Antrag.Land),
              Postleitzahl = ZertifikatBeantragen.Zertifikat.Antrag.Postleitzahl,
              Ort = ZertifikatBeantragen.Zertifikat.Antrag.Ort,
              Strasse = ZertifikatBeantragen.Zertifikat.Antrag.Strasse,
              Hausnummer = GetValueOrNull(ZertifikatBeantragen.Zertifikat.Antrag.HausNummer),
              Telefon = ZertifikatBeantragen.Zertifikat.Antrag.Telefon.Nummer,
              Email = ZertifikatBeantragen.Zertifikat.Antrag.EmailAdresse.Adresse,
            },
            Antragsinfo = new Ostc.Antragsinfo
            {
              VorgangsnummerGuid = ZertifikatBeantragen.IsFolgeAntrag
                ? null
                : ZertifikatBeantragen.Zertifikat.Antrag.VorgangsnummerGuid,
              Lizenznummer = ZertifikatBeantragen.Zertifikat.LizenzNummer,
              Datum = string.Format(FormatProvider, "{0:dd.MM.yyyy}", ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm),
              Uhrzeit = string.Format(FormatProvider, "{0:HH:mm:ss}", ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm),
              RequestSchluessel = ZertifikatBeantragen.OstcRequestSchluessel
            }
          }
        };

        // An existing but empty billing address is sent as null. Otherwise every field is copied,
        // with blank values turned into null.
        if (ZertifikatBeantragen.Zertifikat.RechnungsAdresse != null && ZertifikatBeantragen.Zertifikat.RechnungsAdresse.IsEmpty(ZertifikatBeantragen.Zertifikat.RechnungsAdresse))
        {
          folgeAntrag.Antrag.Rechnungsadresse = null;
        }
        else
        {
          folgeAntrag.Antrag.Rechnungsadresse = new Ostc.Rechnungsadresse
          {
            Vorname = GetValueOrNull(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Vorname),
            Nachname = GetValueOrNull(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Nachname),
            Firma = GetValueOrNull(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Firma),
            Strasse = GetValueOrNull(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Strasse),
            Hausnummer = GetValueOrNull(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Hausnummer),
            Postfach = GetValueOrNull(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postfach),
            Laenderkennzeichen = GetValueOrNull(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Laenderkennzeichen),
            Postleitzahl = GetValueOrNull(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postleitzahl),
            Ort = GetValueOrNull(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Ort),
            Email = GetValueOrNull(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Email)
          };
        }
        // Both branches store their object in `antrag` as `object`, and `ostc.AntragErzeugen`
        // receives it that way.
        antrag = folgeAntrag;
      }

      // Transportdaten
      var transport = new Ostc.TransportDaten
      {
        Absender = new Ostc.Absender
        {
          Id = ZertifikatBeantragen.Zertifikat.Antrag.Id,
          Name = ZertifikatBeantragen.Zertifikat.Antrag.Institution
        },
        Empfaenger = new Ostc.Empfaenger
        {
          Id = KonfigurationGesamt.OstcKonfiguration.TrustCenterId
        },
        Application = new Ostc.Application
        {
          Product = KonfigurationGesamt.DakotaApplication.Product,
          Manufacturer = KonfigurationGesamt.DakotaApplication.Manufacturer,
          RegistrationId = KonfigurationGesamt.OstcKonfiguration.RegistrationId,
        }
      };

      // Request- und ResponseDatei
      string requestDatei;
      string responseDatei;
      try
      {
        // File names combine ID and a UTC date derived from `AntragGestelltAm`, for example
        // OstcAntragRequest_<Id>_<date>.xml. Any exception while building them ends the transfer
        // before anything is written.
        requestDatei = Path.Combine(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, string.Format(FormatProvider, "OstcAntragRequest_{0}_{1}.xml", ZertifikatBeantragen.Zertifikat.Antrag.Id, SolratiaFunctions.GetUtcDateForFileName(ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm)));
        responseDatei = Path.Combine(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, string.Format(FormatProvider, "OstcAntragResponse_{0}_{1}.xml", ZertifikatBeantragen.Zertifikat.Antrag.Id, SolratiaFunctions.GetUtcDateForFileName(ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm)));
      }
      catch (Exception ex)
      {
        // The message is shown only in dialog mode. The warning is logged in both modes.
        if (DialogModus)
        {
          var info = "Die Zertifizierungsanfrage kann nicht übertragen werden! " + ex.Message;
          MsgBox.Show(owner, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage übertragen", info);
        }

        FunktionenCore.ProgrammLogger.Warn(ex.Message);
        return false;
      }

      // VerschluesselungsParameter für Folgeantrag
      Crypt.VerschluesselungsParameter folgeAntragCryptParam = null;
      // The encryption parameters for a follow-up request come from
      // `KonfigurationGesamt.Zertifikate.AktivesZertifikat`, the certificate currently active, not
      // from the request being built. New requests pass null.
      if (ZertifikatBeantragen.IsFolgeAntrag)
      {
        folgeAntragCryptParam = new Crypt.VerschluesselungsParameter
        {
          AbsenderId = KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
          EmpfaengerId = KonfigurationGesamt.OstcKonfiguration.TrustCenterId,
          Kennwort = new VerschlWort { Unverschluesselt = KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Kennwort.Unverschluesselt },
          ZertifikatsVerzeichnis = KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis,
          Protokollierung = new Crypt.CryptProtokollierung(KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt),
          VerfahrensPraefix = ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? ProcedurePrefix.Dakosy : ProcedurePrefix.Dakonta,
          CryptCore = FunktionenCore.Crypt
        };
      }

      // AntragErzeugen
      var ostcAnbindung = new OstcAnbindung();
      // The OSTC procedure follows the program variant, in the same way as the procedure prefix
      // used for the key.
      var ostcProcedure = ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? Ostc.OstcProcedure.Dakosy : Ostc.OstcProcedure.Dakonta;
      // `AntragErzeugen` writes the request file. On failure both files are removed, and the
      // method returns without a transfer failure.
      if (!ostc.AntragErzeugen(requestDatei, ostcProcedure, antrag, transport, folgeAntragCryptParam, out string err))
      {
        if (DialogModus)
        {
          var info = "Die Zertifizierungsanfrage kann nicht übertragen werden! " + err;
          MsgBox.Show(owner, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage übertragen", info);
        }

        FunktionenCore.ProgrammLogger.Warn(err);
        // Cleanup happens even though the response file may not exist yet.
        ostcAnbindung.LoescheRequestUndResponseDatei(requestDatei, responseDatei);
        return false;
      }

      // VersandForm
      var versandForm = new Views.OstcVersandForm
      {
        Text = "Zertifizierungsanfrage übertragen",
        OstcFunktion = Views.OstcVersandForm.OstcFunktionEnum.AntragSenden,
        Url = KonfigurationGesamt.OstcKonfiguration.UrlAntragSenden,
        Port = KonfigurationGesamt.OstcKonfiguration.PortAntragSenden,
        Ssl = KonfigurationGesamt.OstcKonfiguration.SslAntragSenden,
        Proxy = KonfigurationGesamt.ProxyKonfiguration.GetHttpHttpsProxy(KonfigurationGesamt.OstcKonfiguration.UrlAntragSenden),
        RegistrationId = KonfigurationGesamt.OstcKonfiguration.RegistrationId,
        Benutzername = KonfigurationGesamt.OstcKonfiguration.Benutzername,
        Kennwort = KonfigurationGesamt.OstcKonfiguration.Kennwort,
        RequestDatei = requestDatei,
        ResponseDatei = responseDatei,               
      };
      // The transfer itself runs inside `OstcVersandForm`, which gets URL, port, SSL, proxy and
      // credentials. It reports `Ergebnis`, `UebertragungFehlGeschlagen`, `FehlerMeldung` and
      // `AuftragsNummer` after closing.
      versandForm.ShowDialog(owner);
      
      // Ergebnis
      uebertragungFehlGeschlagen = versandForm.UebertragungFehlGeschlagen;
      // A failed transfer is logged with the dialog's error text and the temporary files are
      // deleted.
      if (!versandForm.Ergebnis)
      {
        FunktionenCore.ProgrammLogger.Warn(versandForm.FehlerMeldung);
        // The action type here depends only on `IsFolgeAntrag`, because the alternative route has
        // not been used at this point.
        ProtokolliereZertifizierungsAntrag(ZertifikatBeantragen.IsFolgeAntrag ? DakotaConstant.ActionType.ZertifizierungsAntragFolgeantragDurchgefuehrt : DakotaConstant.ActionType.ZertifizierungsAntragNeuDurchgefuehrt, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.Guid, versandForm.FehlerMeldung, false);
        ostcAnbindung.LoescheRequestUndResponseDatei(requestDatei, responseDatei);
        return false;
      }

      // The stored order number is what makes `VersendeSchluessel` skip sending again on a retry.
      ZertifikatBeantragen.Zertifikat.Antrag.AuftragsNummer = versandForm.AuftragsNummer;

      // Request and response files are also deleted after a successful transfer.
      ostcAnbindung.LoescheRequestUndResponseDatei(requestDatei, responseDatei);
      FunktionenCore.ProgrammLogger.Info("VersendeAntragAnOstc: ok");
      return true;
    }

    /// <summary>
    /// Liefert den Wert oder null, wenn er leer ist.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private string GetValueOrNull(string value)
    {
      // Example: "  " and "" become null, while "Bonn" stays "Bonn". This lets blank optional
      // fields be left out of the OSTC request.
      if (string.IsNullOrWhiteSpace(value))
      {
        return null;
      }
      return value;
    }

    /// <summary>
    /// Speichert den Zertifizierungsantrag.
    /// </summary>
    /// <param name="owner">Erforderlich, um modales Meldungsfenster anzuzeigen.</param>   
    /// <param name="aktivesZertifikat"></param>
    /// <param name="err"></param>
    /// <returns></returns>
    private bool ZertifizierungsAntragSpeichern(IWin32Window owner, Zertifikat aktivesZertifikat, out string err)
    {
      // The request is written to Zert.ini in its own certificate directory.
      var zertIni = Path.Combine(aktivesZertifikat.ZertifikatsVerzeichnis, "Zert.ini");

      // The first failure stops the method, so the certificate list is not changed either.
      if (!aktivesZertifikat.SetZertifikat(zertIni, out err))
      {
        if (DialogModus)
        {
          var info = "Der Zertifizierungsantrag kann nicht gespeichert werden! " + err;
          MsgBox.Show(owner, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsantrag speichern", info);
        }

        return false;
      }

      // A second store step writes designation, security question and answer for the certificate
      // directory.
      var zertifikate = new Zertifikate(FunktionenCore.Konfiguration) { ProxyKonfiguration = KonfigurationGesamt.ProxyKonfiguration };
      if (
        !zertifikate.SetzeZertifikat(
          aktivesZertifikat.ZertifikatsVerzeichnis,
          aktivesZertifikat.Bezeichnung,
          aktivesZertifikat.Sicherheitsfrage,
          aktivesZertifikat.Sicherheitsantwort, out err))
      {
        if (DialogModus)
        {
          var info = "Der Zertifizierungsantrag kann nicht gespeichert werden! " + err;
          MsgBox.Show(owner, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsantrag speichern", info);
        }

        return false;
      }

      // Alten Eintrag suchen und entfernen
      foreach (var z in KonfigurationGesamt.Zertifikate.ZertifikatsListe)
      {
        // Only the first non-deleted entry with the same certificate number is replaced. The
        // `break` is needed because removing an item inside `foreach` would make the next
        // iteration throw `InvalidOperationException`.
        if (!z.IstGeloescht && z.ZertifikatsNummer == aktivesZertifikat.ZertifikatsNummer)
        {
          KonfigurationGesamt.Zertifikate.ZertifikatsListe.Remove(z);
          // The counter is kept in step with the list by hand.
          KonfigurationGesamt.Zertifikate.AnzahlZertifikate--;
          break;
        }
      }

      // Neuen Eintrag hinzufügen
      KonfigurationGesamt.Zertifikate.ZertifikatsListe.Add(aktivesZertifikat);
      // Example: 3 entries, one of them matching, gives 2 after removal and 3 again after adding.
      // Without a match the count goes from 3 to 4.
      KonfigurationGesamt.Zertifikate.AnzahlZertifikate++;
      return true;
    }

    /// <summary>
    /// Erzeugt den privaten Schlüssel.
    /// </summary>
    /// <param name="antragSchluesselForm">Erforderlich für Ereignisbehandlung.</param>
    /// <returns></returns>
    private bool ErzeugeSchluessel(AntragSchluesselForm antragSchluesselForm)
    {
      // Every exit path below resets the wait cursor in dialog mode. After the certificate
      // directory is created, every failure deletes it again.
      FunktionenCore.ProgrammLogger.Info("ErzeugeSchluessel");
      // The wait cursor is set on the form and globally, only in dialog mode.
      if (DialogModus)
      {
        antragSchluesselForm.Cursor = Cursors.WaitCursor;
        Cursor.Current = Cursors.WaitCursor;
      }

      // 1. OstcAntragsdaten prüfen
      if (!OstcAntragsdatenGueltig(out string err))
      {
        // Invalid applicant data stops the method before any directory or key exists.
        FunktionenCore.ProgrammLogger.Warn(err);
        if (DialogModus)
        {
          antragSchluesselForm.Cursor = Cursors.Default;
          Cursor.Current = Cursors.Default;
          var info = string.Format(FormatProvider, "Die Zertifizierungsanfrage kann nicht erstellt werden! {0}", err);
          MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Antragsdaten prüfen", info);
        }

        return false;
      }

      // The key from an earlier attempt is cleared, so a failed run cannot leave an old key behind
      // for sending.
      ZertifikatBeantragen.OstcRequestSchluessel = string.Empty;
      // The protocol object is created once and used both for creating the request and for
      // computing the hash.
      var protokollierung = new Crypt.CryptProtokollierung(KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, ZertifikatBeantragen.Zertifikat.Antrag.Id, KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

      // Starts at 1. Each certificate number larger than the current value raises it to that
      // number plus one. Numbers 1 and 2 give 3, and a single number 1 leaves 1.
      int startIndex = 1;
      foreach (var c in KonfigurationGesamt.Zertifikate.ZertifikatsListe)
      {
        // Nummer prüfen
        if (c.ZertifikatsNummer > startIndex)
        {
          startIndex = c.ZertifikatsNummer + 1;
        }
      }

      // Each pass builds SystemVerzeichnis\Zert{n} and moves on while that directory exists. With
      // `startIndex` 3 and an existing Zert3, the certificate gets number 4 and Zert4.
      do
      {
        // Reset to the system directory on each pass, because the folder name is appended to this
        // property further down.
        ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis = KonfigurationGesamt.Allgemein.SystemVerzeichnis;
        try
        {
          ZertifikatBeantragen.Zertifikat.ZertifikatsNummer = startIndex;
          // The folder name has the form Zert plus the certificate number.
          ZertifikatBeantragen.Zertifikat.VerzeichnisName = string.Format(FormatProvider, "Zert{0}", ZertifikatBeantragen.Zertifikat.ZertifikatsNummer);
          ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis = Path.Combine(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, ZertifikatBeantragen.Zertifikat.VerzeichnisName);
        }
        catch (Exception ex)
        {
          FunktionenCore.ProgrammLogger.Warn(ex.Message);
          if (DialogModus)
          {
            antragSchluesselForm.Cursor = Cursors.Default;
            Cursor.Current = Cursors.Default;
            var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + ex.Message;
            MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
          }
          // An exception while building the path ends the method before any directory is created.
          return false;
        }

        // After the loop `ZertifikatsNummer` matches the free directory, and `startIndex` is one
        // higher.
        startIndex += 1;
      } while (Directory.Exists(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis));

      // Deletes and recreates the chosen directory, then copies the license file into it.
      if (!LegeZertifikatsVerzeichnisAnUndKopiereLizenzdatei(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, out err))
      {
        FunktionenCore.ProgrammLogger.Warn(err);
        if (DialogModus)
        {
          antragSchluesselForm.Cursor = Cursors.Default;
          Cursor.Current = Cursors.Default;
          var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + err;
          MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
        }

        return false;
      }

      string requestFileName = null;
      // Creates the key and the PKCS#10 request in the new directory, with "DE" as country and
      // SHA-256 as signature algorithm. The path of the request file comes back through `ref
      // requestFileName`.
      if (!FunktionenCore.Crypt.ZertifizierungsanfrageErstellen(
            ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis,
            ZertifikatBeantragen.Zertifikat.TrustCenterName,
            "DE",
            ZertifikatBeantragen.Zertifikat.Antrag.Id,
            ZertifikatBeantragen.Zertifikat.Antrag.Kennwort,
            ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? ProcedurePrefix.Dakosy : ProcedurePrefix.Dakonta,
            ZertifikatBeantragen.Zertifikat.Antrag.Institution,
            ZertifikatBeantragen.Zertifikat.Antrag.AnsprechPartner,
            SignatureAlgorithm.Sha256,
            ref requestFileName,
            protokollierung,
            ref err))
      {
        FunktionenCore.ProgrammLogger.Warn(err);
        if (DialogModus)
        {
          antragSchluesselForm.Cursor = Cursors.Default;
          Cursor.Current = Cursors.Default;
          var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + err;
          MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
        }

        // The half-created directory is removed. If removing it fails, that is only logged.
        if (!Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
        {
          FunktionenCore.ProgrammLogger.Warn(err);
        }
        return false;
      }

      // The request file is read back as bytes so it can be embedded in the OSTC request.
      var requestByteArray = new byte[] { };
      if (!Helper.FileToByteArray(requestFileName, out requestByteArray, out err))
      {
        FunktionenCore.ProgrammLogger.Warn(err);
        if (DialogModus)
        {
          antragSchluesselForm.Cursor = Cursors.Default;
          Cursor.Current = Cursors.Default;
          var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + err;
          MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
        }

        if (!Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
        {
          FunktionenCore.ProgrammLogger.Warn(err);
        }

        return false;
      }

      try
      {
        // The PKCS#10 file is sent as Base64 text in the OSTC request. Errors are caught as
        // SolratiaException and checked through err below.
        ZertifikatBeantragen.OstcRequestSchluessel = Solratia.Common.Base64.ToBase64(requestByteArray);
      }
      catch (SolratiaException ex)
      {
        // The exception message becomes the error, which the check below treats like any other
        // error.
        err = ex.Message;
      }

      // The check looks at any non-blank `err`, so the directory is cleaned up the same way as for
      // the other failures.
      if (!string.IsNullOrWhiteSpace(err))
      {
        FunktionenCore.ProgrammLogger.Warn(err);
        if (DialogModus)
        {
          antragSchluesselForm.Cursor = Cursors.Default;
          Cursor.Current = Cursors.Default;
          var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + err;
          MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
        }

        if (!Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
        {
          FunktionenCore.ProgrammLogger.Warn(err);
        }

        return false;
      }

      // The hash of the public key is stored in the request. It is checked both for an error and
      // for an empty value.
      ZertifikatBeantragen.Zertifikat.Antrag.HashCode = FunktionenCore.Crypt.ErmittleHashWertDesOeffentlichenSchluessels(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, ZertifikatBeantragen.Zertifikat.Antrag.Id, ZertifikatBeantragen.Zertifikat.Antrag.Kennwort, protokollierung, out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        FunktionenCore.ProgrammLogger.Warn(err);
        if (DialogModus)
        {
          antragSchluesselForm.Cursor = Cursors.Default;
          Cursor.Current = Cursors.Default;
          var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + err;
          MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
        }

        if (!Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
        {
          FunktionenCore.ProgrammLogger.Warn(err);
        }

        return false;
      }

      // An empty hash without an error text is still treated as a failure.
      if (string.IsNullOrWhiteSpace(ZertifikatBeantragen.Zertifikat.Antrag.HashCode))
      {
        FunktionenCore.ProgrammLogger.Warn("Hashcode des öffentlichen Schlüssels ist leer");
        if (DialogModus)
        {
          antragSchluesselForm.Cursor = Cursors.Default;
          Cursor.Current = Cursors.Default;
          MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, "Die Zertifizierungsanfrage kann nicht erstellt werden, da der Hashcode des öffentlichen Schlüssels leer ist!", ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", "Die Zertifizierungsanfrage kann nicht erstellt werden, da der Hashcode des öffentlichen Schlüssels leer ist!");
        }

        if (!Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
        {
          FunktionenCore.ProgrammLogger.Warn(err);
        }

        return false;
      }

      // Reaching this point means the directory, the key, `OstcRequestSchluessel` and the hash are
      // all set.
      if (DialogModus)
      {
        antragSchluesselForm.Cursor = Cursors.Default;
        Cursor.Current = Cursors.Default;
      }

      return true;
    }

    /// <summary>
    /// Prüft die Ostc-Antragsdaten auf Gültigkeit.
    /// </summary>
    /// <param name="err"></param>
    /// <returns></returns>
    private bool OstcAntragsdatenGueltig(out string err)
    {
      // The applicant is always built in the follow-up shape, with all address fields and without
      // `GetValueOrNull`. The request type goes to the validator as the `IsFolgeAntrag` argument.
      var ostc = new Ostc(FunktionenCore.ProgrammLogger);
      var antrag = new Ostc.Folgeantrag
      {
        Antrag = new Ostc.OstcFolgeAntrag
        {
          Antragsteller = new Ostc.Antragsteller
          {
            Id = ZertifikatBeantragen.Zertifikat.Antrag.Id,
            Firma = ZertifikatBeantragen.Zertifikat.Antrag.Institution,
            Vorname = ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner,
            Nachname = ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner,
            Laenderkennzeichen = ZertifikatBeantragen.Zertifikat.Antrag.Land,
            Postleitzahl = ZertifikatBeantragen.Zertifikat.Antrag.Postleitzahl,
            Ort = ZertifikatBeantragen.Zertifikat.Antrag.Ort,
            Strasse = ZertifikatBeantragen.Zertifikat.Antrag.Strasse,
            Hausnummer = ZertifikatBeantragen.Zertifikat.Antrag.HausNummer,
            Telefon = ZertifikatBeantragen.Zertifikat.Antrag.Telefon.Nummer,
            Email = ZertifikatBeantragen.Zertifikat.Antrag.EmailAdresse.Adresse
          }
        }
      };

      // The procedure follows the program variant, as in `VersendeAntragAnOstc`.
      return ostc.AntragstellerDatenGueltig(antrag.Antrag.Antragsteller, ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? Ostc.OstcProcedure.Dakosy : Ostc.OstcProcedure.Dakonta, ZertifikatBeantragen.IsFolgeAntrag, out err);
    }

    /// <summary>
    /// Löscht und legt das Zertifikatsverzeichnis/zertifizierung an und kopiert die aktuelle Lizenz.
    /// </summary>
    /// <param name="zertifikatsVerzeichnis"></param>
    /// <param name="err"></param>
    /// <returns></returns>
    private bool LegeZertifikatsVerzeichnisAnUndKopiereLizenzdatei(string zertifikatsVerzeichnis, out string err)
    {
      // Delete and create use `ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis`, while the
      // license copy uses the parameter. The caller passes that same path, so both refer to one
      // directory.
      if (!Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err)) return false;

      if (!Helper.CreateDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, out err)) return false;

      // The result of the license copy is the method's result.
      return FunktionenCore.KopiereLizenzDatei(zertifikatsVerzeichnis, ref err);
    }

    /// <summary>
    /// Sendet eine Test E-Mail.
    /// </summary>
    /// <param name="testeErsatzVerfahren"></param>
    /// <returns></returns>
    private bool TesteVersandArt(bool testeErsatzVerfahren)
    {
      // The test is chosen from the main `UebertragungsArt`. The test dialog's title says what is
      // being tested.
      var testForm = new Views.TestVersandForm();
      string err;
      switch (ZertifikatBeantragen.Zertifikat.UebertragungsArt)
      {
        // SMTP and MAPI each send a test mail with the certificate's own settings, whatever
        // `testeErsatzVerfahren` says.
        case TransmissionType.Smtp:
          testForm.Text = "Postausgangsserver prüfen";
          return VersandArt.SendeTestEmail(
                testForm,
                AssistentFormular,
                ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen,
                ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Kommunikation,
                ZertifikatBeantragen.Zertifikat.TestEmailAdresse, out err);

        case TransmissionType.Mapi:
          testForm.Text = "E-Mail-Programm prüfen";
          return VersandArt.SendeTestEmail(
                testForm,
                AssistentFormular,
                ZertifikatBeantragen.Zertifikat.MapiEinstellungen.Einstellungen,
                ZertifikatBeantragen.Zertifikat.MapiEinstellungen.Kommunikation,
                ZertifikatBeantragen.Zertifikat.TestEmailAdresse, out err);

        // For Kom the main test checks the HTTP connection to the Kom server. The fallback test
        // sends a mail through whichever of SMTP or MAPI was chosen as fallback.
        case TransmissionType.Kom:
          if (!testeErsatzVerfahren)
          {
            testForm.Text = "Kommunikationsserver prüfen";
            return VersandArt.TesteHttpVerbindung(testForm, VersandArt.HttpServer.KomServer, out err);
          }

          // When the fallback option is off, or neither fallback flag is set, the code falls
          // through to `break` and the test fails.
          if (ZertifikatBeantragen.SendeImFehlerfallAlternativ)
          {
            if (ZertifikatBeantragen.ErsatzverfahrenSmtp)
            {
              testForm.Text = "Postausgangsserver prüfen";

              return VersandArt.SendeTestEmail(testForm, AssistentFormular, ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen, ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Kommunikation, ZertifikatBeantragen.Zertifikat.TestEmailAdresse, out err);
            }
            if (ZertifikatBeantragen.ErsatzverfahrenMapi)
            {
              testForm.Text = "E-Mail-Programm prüfen";

              return VersandArt.SendeTestEmail(testForm, AssistentFormular, ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen.Einstellungen, ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen.Kommunikation, ZertifikatBeantragen.Zertifikat.TestEmailAdresse, out err);
            }
          }
          // Leaving the switch here reaches the final `return false`.
          break;

        // Directory output tests the output directory with the certificate's own settings.
        case TransmissionType.Verzeichnis:
          testForm.Text = "Ausgabeverzeichnis prüfen";

          return VersandArt.TesteAusgangsverzeichnis(testForm, AssistentFormular, ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen, ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Kommunikation, out err);
      }

      // Also reached for any transport type without a case.
      return false;
    }

    /// <summary>
    /// Prüft die Verzeichnisausgaben - Daten.
    /// </summary>
    /// <param name="antragVerzeichnisAusgabeForm">Erforderlich für Ereignisbehandlung.</param>
    /// <returns></returns>
    private bool PruefeVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
    {
      // The form runs through `Formular.TextBoxTrim` before the directory is read, and the
      // directory is stored before it is checked.
      Formular.TextBoxTrim(antragVerzeichnisAusgabeForm);
      ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = antragVerzeichnisAusgabeForm.txtVerzeichnis.Text;

      // Directory output has no fallback transport, so the fallback option is switched off.
      ZertifikatBeantragen.SendeImFehlerfallAlternativ = false;

      // The fallback page form is found through its `Index` property, then disposed and removed,
      // so a form created earlier is not shown any more.
      for (var i = 0; i < ZertifikatBeantragen.AntragsFormulare.Count; i++)
      {
        var antragFormular = ZertifikatBeantragen.AntragsFormulare[i];
        if (antragFormular.Index != RequestSection.ErsatzVerfahrenKonfigurieren) continue;

        antragFormular.Formular?.Dispose();
        antragFormular.Formular = null;
        break;
      }

      // Both fallback flags are cleared so that `TesteVersandArt` and `FuelleHttp` see no
      // fallback.
      ZertifikatBeantragen.ErsatzverfahrenSmtp = false;
      ZertifikatBeantragen.ErsatzverfahrenMapi = false;

      // The `ref` local follows the same rule as in `FuelleMapi`: a replacement object stays in
      // the local variable.
      VerzeichnisAusgabe verzeichnisAusgabeEinstellungen = ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen;
      return VersandArt.PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm, DialogModus, ref verzeichnisAusgabeEinstellungen);
    }

    /// <summary>
    /// Prüft die MAPI-Daten.
    /// </summary>
    /// <param name="antragMapiForm">Erforderlich für Ereignisbehandlung.</param>
    /// <param name="ersatzVerfahren"></param>
    /// <returns></returns>
    private bool PruefeMapi(AntragMapiForm antragMapiForm, bool ersatzVerfahren)
    {
      // The form runs through `Formular.TextBoxTrim` before the client name is read.
      Formular.TextBoxTrim(antragMapiForm);
      Mapi.MapiEinstellungen mapiEinstellungen;
      if (ersatzVerfahren)
      {
        // Fallback MAPI settings are created when they do not exist yet.
        if (ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen == null)
        {
          ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen = new Mapi();
        }
        // The email client is stored as the combo box text, not as an index.
        ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen.Einstellungen.EmailClient = antragMapiForm.cboProgramme.Text;
        mapiEinstellungen = ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen.Einstellungen;
      }
      else
      {
        // The certificate's own MAPI settings are likewise created when missing.
        if (ZertifikatBeantragen.Zertifikat.MapiEinstellungen == null)
        {
          ZertifikatBeantragen.Zertifikat.MapiEinstellungen = new Mapi();
        }

        ZertifikatBeantragen.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient = antragMapiForm.cboProgramme.Text;
        mapiEinstellungen = ZertifikatBeantragen.Zertifikat.MapiEinstellungen.Einstellungen;
      }

      // `VersandArt.PruefeMapi` decides validity and whether to show messages in dialog mode.
      return VersandArt.PruefeMapi(antragMapiForm, DialogModus, ref mapiEinstellungen);
    }

    /// <summary>
    /// Prüft die Smtp-Daten.
    /// </summary>
    /// <param name="antragSmtpForm">Erforderlich für Ereignisbehandlung.</param>
    /// <param name="ersatzVerfahren"></param>
    /// <returns></returns>
    private bool PruefeSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
    {
      // The form runs through `Formular.TextBoxTrim` before the server, address and credentials
      // are read.
      Formular.TextBoxTrim(antragSmtpForm);

      SmtpEinstellungen smtpEinstellungen;
      // The same fields are written either to the fallback settings or to the certificate's own
      // SMTP settings.
      if (ersatzVerfahren)
      {
        ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Server = antragSmtpForm.txtServer.Text;
        ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.HeloDomain = antragSmtpForm.txtVollQualifizierterHostname.Text;
        ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = antragSmtpForm.txtEmailAdresse.Text;
        // User name and password are stored only with authentication checked, otherwise as empty
        // strings. SPA needs both boxes checked.
        ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtBenutzer.Text : string.Empty;
        ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtKennwort.Text : string.Empty;
        ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.SPAErforderlich = antragSmtpForm.chkAuthentifizierung.Checked && antragSmtpForm.chkSpa.Checked;

        // A port that cannot be parsed, such as "abc", leaves the previously stored port
        // unchanged.
        if (int.TryParse(antragSmtpForm.txtPort.Text, out int port))
        {
          ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Port = port;
        }

        // Looks for the connection type whose display name equals the combo box text, ignoring
        // case. The first match is used, and without a match the old type stays.
        var ssl = Enum.GetValues(typeof(EncryptedConnectionType)).Cast<EncryptedConnectionType>().Where(verbindungsTyp => string.Compare(antragSmtpForm.cboSsl.Text, ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(verbindungsTyp), StringComparison.OrdinalIgnoreCase) == 0).ToList();
        if (ssl.Count > 0)
        {
          ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = ssl[0];
        }

        smtpEinstellungen = ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen;
      }
      else
      {
        // The main transport branch uses the same rules for authentication, port and connection
        // type.
        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Server = antragSmtpForm.txtServer.Text;
        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain = antragSmtpForm.txtVollQualifizierterHostname.Text;
        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = antragSmtpForm.txtEmailAdresse.Text;
        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtBenutzer.Text : string.Empty;
        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtKennwort.Text : string.Empty;
        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich = antragSmtpForm.chkAuthentifizierung.Checked && antragSmtpForm.chkSpa.Checked;

        if (int.TryParse(antragSmtpForm.txtPort.Text, out int port))
        {
          ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Port = port;
        }

        var ssl = Enum.GetValues(typeof(EncryptedConnectionType)).Cast<EncryptedConnectionType>().Where(verbindungsTyp => string.Compare(antragSmtpForm.cboSsl.Text, ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(verbindungsTyp), StringComparison.OrdinalIgnoreCase) == 0).ToList();
        if (ssl.Count > 0)
        {
          ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = ssl[0];
        }

        smtpEinstellungen = ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen;
      }

      // `VersandArt.PruefeSmtp` does the final check with dialog mode and transport role.
      return VersandArt.PruefeSmtp(antragSmtpForm, DialogModus, ersatzVerfahren, ref smtpEinstellungen);
    }

    /// <summary>
    /// Prüft die Kennwort-Daten.
    /// </summary>
    /// <param name="antragKennwortForm">Erforderlich für Ereignisbehandlung.</param>
    /// <returns></returns>
    private bool PruefeKennwort(AntragKennwortForm antragKennwortForm)
    {
      // All values are stored before they are checked, so rejected input is also kept in
      // `Zertifikat`.
      Formular.TextBoxTrim(antragKennwortForm);
      ZertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt = antragKennwortForm.txtKennwort.Text;
      ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt = antragKennwortForm.cboSicherheitsfrage.Text;
      ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt = antragKennwortForm.txtAntwort.Text;

      string info;
      // The checks run in this order: password present, length, allowed characters, match with the
      // confirmation, question present, answer present, answer length. The first failure returns.
      if (string.IsNullOrWhiteSpace(ZertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt))
      {
        if (DialogModus)
        {
          info = "Geben Sie das Passwort an!";
          MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
          antragKennwortForm.txtKennwort.Select();
        }

        return false;
      }

      // Allowed length is 6 to 9 characters. "abc12" (5) fails, "abc123" (6) passes, "abcdefghij"
      // (10) fails.
      if (ZertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt.Length > 9 || ZertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt.Length < 6)
      {
        if (DialogModus)
        {
          info = string.Format(FormatProvider, "Das Passwort darf nicht länger als {0} und nicht kürzer als {1} Zeichen sein!", 9, 6);
          MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
          antragKennwortForm.txtKennwort.Select();
        }

        return false;
      }

      // The message for this check names only A–Z, a–z and 0–9 as allowed characters.
      if (!Formular.KennwortKonform(ZertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt))
      {
        if (DialogModus)
        {
          info = "Das Passwort darf keine Sonderzeichen enthalten! Es sind nur die Zeichen 'A'-'Z', 'a'-'z' und '0'-'9' zugelassen.";
          MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
          antragKennwortForm.txtKennwort.Select();
        }

        return false;
      }

      // The comparison is ordinal and therefore case-sensitive: "Abc123" and "abc123" do not
      // match.
      if (string.Compare(ZertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt, antragKennwortForm.txtKennwortBestaetigen.Text, StringComparison.Ordinal) != 0)
      {
        if (DialogModus)
        {
          info = "Die Passnwörter stimmen nicht überein!";
          MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
          // After a mismatch the confirmation box is cleared and the focus goes to the password
          // box.
          antragKennwortForm.txtKennwortBestaetigen.Text = string.Empty;
          antragKennwortForm.txtKennwort.Select();
        }

        return false;
      }

      // The question is read from the combo box text, so it can be a listed question or an own
      // one.
      if (string.IsNullOrWhiteSpace(ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt))
      {
        if (DialogModus)
        {
          // The last index counts as the own-question entry. It decides the message and whether
          // the combo box or the own-question box gets the focus.
          info = antragKennwortForm.cboSicherheitsfrage.SelectedIndex != Sicherheitsfragen.Length - 1 ? "Wählen Sie Sie eine Frage aus!" : "Geben Sie die Frage an!";
          MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
          if (antragKennwortForm.cboSicherheitsfrage.SelectedIndex != Sicherheitsfragen.Length - 1)
          {
            antragKennwortForm.cboSicherheitsfrage.Select();
          }
          else
          {
            antragKennwortForm.txtEigeneFrage.Select();
          }
        }

        return false;
      }

      if (string.IsNullOrWhiteSpace(ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt))
      {
        if (DialogModus)
        {
          info = "Geben Sie die Antwort an!";
          MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
          antragKennwortForm.txtAntwort.Select();
        }

        return false;
      }

      // The answer must have 3 to 20 characters. The upper limit matches `MaxLength` in
      // `FuelleKennwort`.
      if (ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt.Length > 20 || ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt.Length < 3)
      {
        if (DialogModus)
        {
          info = string.Format(FormatProvider, "Die Antwort darf nicht länger als {0} und nicht kürzer als {1} Zeichen sein!", 20, 3);
          MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
          antragKennwortForm.txtAntwort.Select();
        }

        return false;
      }

      // Printing is optional, and an aborted print does not always block the page.
      if (antragKennwortForm.chkDruck.Checked)
      {
        var drucken = new Drucken();
        var dialogResult = System.Windows.Forms.DialogResult.Cancel;
        // The loop repeats the print as long as the result is Cancel. A "Yes" to the dialog
        // question keeps that state, so printing starts again.
        while (dialogResult == System.Windows.Forms.DialogResult.Cancel)
        {
          dialogResult = drucken.Konfiguration(antragKennwortForm, ProgrammArgumente.DakotaVariante, KonfigurationGesamt.ProxyKonfiguration, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.IsFolgeAntrag, ProgrammTitel, out string err);
          if (dialogResult == System.Windows.Forms.DialogResult.Cancel && DialogModus)
          {
            info = string.Format(FormatProvider, "Sie haben den Druck der Konfiguration abgebrochen!{0}{0}Die Konfiguration können Sie zwar zu einem späteren Zeitpunkt erneut ausdrucken, es empfiehlt sich aber, die Konfiguration jetzt auszudrucken!{0}{0}Wollen Sie die Konfiguration jetzt ausdrucken?", Environment.NewLine);
            // Answering "No" to the reminder accepts the page without printing.
            if (MsgBox.Show(antragKennwortForm, MessageBoxIcon.Question, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Konfiguration drucken", info, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No) return true;
          }
          else
          {
            // Any result other than Abort, or any result outside dialog mode, leaves the loop and
            // accepts the page. Abort in dialog mode asks whether to try again, and "No" rejects
            // the page.
            if (dialogResult != System.Windows.Forms.DialogResult.Abort || !DialogModus) break;
            
            info = string.Format(FormatProvider, "{0}{1}{1}Wollen Sie den Ausdruck noch einmal probieren?", err, Environment.NewLine);

            if (MsgBox.Show(antragKennwortForm, MessageBoxIcon.Question, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Konfiguration drucken", info, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
              return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Prüft das Versandart.
    /// </summary>
    private void PruefeVersandArt()
    {
      // The selection form has one of two types depending on the variant. The checked option
      // becomes the new transport type, and with no option checked the old type is kept.
      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is VersandArtAgForm versandArtAgForm)
      {
        if (versandArtAgForm.optKomServer.Checked)
        {
          ZertifikatBeantragen.Zertifikat.UebertragungsArt = TransmissionType.Kom;
        }

        if (versandArtAgForm.optVerzeichnisAusgabe.Checked)
        {
          ZertifikatBeantragen.Zertifikat.UebertragungsArt = TransmissionType.Verzeichnis;
        }
      }

      if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is VersandArtLeForm versandArtLeForm)
      {
        if (versandArtLeForm.optSmtp.Checked)
        {
          ZertifikatBeantragen.Zertifikat.UebertragungsArt = TransmissionType.Smtp;
        }

        if (versandArtLeForm.optMapi.Checked)
        {
          ZertifikatBeantragen.Zertifikat.UebertragungsArt = TransmissionType.Mapi;
        }

        if (versandArtLeForm.optVerzeichnisAusgabe.Checked)
        {
          ZertifikatBeantragen.Zertifikat.UebertragungsArt = TransmissionType.Verzeichnis;
        }
      }

      // The configuration page gets a new form that matches the type. This relies on the list
      // position of that page equalling the numeric value of
      // `RequestSection.VersandArtKonfigurieren`.
      switch (ZertifikatBeantragen.Zertifikat.UebertragungsArt)
      {
        case TransmissionType.Kom:
          // The HTTP and SMTP forms get `FuelleProxyAntrag`, the MAPI form gets the client
          // selection handler, and the directory form gets the text change handler.
          ZertifikatBeantragen.AntragsFormulare[(int)RequestSection.VersandArtKonfigurieren].Formular = new AntragHttpForm(FuelleProxyAntrag);
          break;

        case TransmissionType.Smtp:
          ZertifikatBeantragen.AntragsFormulare[(int)RequestSection.VersandArtKonfigurieren].Formular = new AntragSmtpForm(FuelleProxyAntrag);
          break;

        case TransmissionType.Mapi:
          ZertifikatBeantragen.AntragsFormulare[(int)RequestSection.VersandArtKonfigurieren].Formular = new AntragMapiForm(MapiProgrammeSelectionChangeCommitted);
          break;

        case TransmissionType.Verzeichnis:
          ZertifikatBeantragen.AntragsFormulare[(int)RequestSection.VersandArtKonfigurieren].Formular = new AntragVerzeichnisAusgabeForm(VerzeichnisAusgabeTextChanged);
          break;
      }
    }

    /// <summary>
    /// Prüft die Http-Daten.
    /// </summary>
    /// <param name="antragHttpForm">Erforderlich für Ereignisbehandlung.</param>
    /// <returns></returns>
    private bool PruefeHttp(AntragHttpForm antragHttpForm)
    {
      // The form runs through `Formular.TextBoxTrim` first. The email address and the fallback
      // option are stored before any check.
      Formular.TextBoxTrim(antragHttpForm);
      ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse = antragHttpForm.txtEmailAdresse.Text;
      ZertifikatBeantragen.SendeImFehlerfallAlternativ = antragHttpForm.chkErsatzverfahren.Checked;

      // With the fallback on, the flags follow the options and the fallback page gets a new form
      // of the chosen type.
      if (ZertifikatBeantragen.SendeImFehlerfallAlternativ)
      {
        ZertifikatBeantragen.ErsatzverfahrenSmtp = antragHttpForm.optSmtp.Checked;
        ZertifikatBeantragen.ErsatzverfahrenMapi = antragHttpForm.optMapi.Checked;

        if (antragHttpForm.optSmtp.Checked)
        {
          ZertifikatBeantragen.AntragsFormulare[(int)RequestSection.ErsatzVerfahrenKonfigurieren].Formular = new AntragSmtpForm(FuelleProxyAntrag);
        }

        if (antragHttpForm.optMapi.Checked)
        {
          ZertifikatBeantragen.AntragsFormulare[(int)RequestSection.ErsatzVerfahrenKonfigurieren].Formular = new AntragMapiForm(MapiProgrammeSelectionChangeCommitted);
        }
      }
      else
      {
        // With the fallback off, the fallback page form is disposed and removed, and both flags
        // are cleared. This matches `PruefeVerzeichnisAusgabe`.
        for (var i = 0; i < ZertifikatBeantragen.AntragsFormulare.Count; i++)
        {
          var antragFormular = ZertifikatBeantragen.AntragsFormulare[i];
          if (antragFormular.Index != RequestSection.ErsatzVerfahrenKonfigurieren) continue;

          antragFormular.Formular?.Dispose();
          antragFormular.Formular = null;
          break;
        }

        ZertifikatBeantragen.ErsatzverfahrenSmtp = false;
        ZertifikatBeantragen.ErsatzverfahrenMapi = false;
      }

      // An email address is required for this transport.
      if (string.IsNullOrWhiteSpace(ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse))
      {
        if (!DialogModus) return false;

        var info = "Geben Sie die E-Mail-Adresse an!";
        MsgBox.Show(antragHttpForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
        antragHttpForm.txtEmailAdresse.Select();
        return false;
      }

      // The check result is read once and compared against each outcome.
      var emailAdresse = ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.IstGueltig;
      // Implausible and invalid addresses are both rejected, with the check's hint in the message.
      if (emailAdresse == EmailAdresse.PruefErgebnis.NichtPlausibel || emailAdresse == EmailAdresse.PruefErgebnis.Ungueltig)
      {
        if (!DialogModus) return false;

        var info = string.Format(FormatProvider, "Die E-Mail-Adresse ist ungültig! {0}", ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.PruefHinweis);
        MsgBox.Show(antragHttpForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
        antragHttpForm.txtEmailAdresse.Select();
        return false;
      }

      // Umlauts are allowed only after the user confirms. Outside dialog mode they are rejected.
      if (emailAdresse == EmailAdresse.PruefErgebnis.Umlaute)
      {
        if (!DialogModus) return false;

        var info = string.Format(FormatProvider, "Die E-Mail-Adresse enthält Umlaute!{0}{0}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{0}{0}Wollen Sie die E-Mail-Adresse dennoch übernehmen?", Environment.NewLine);
        if (MsgBox.Show(antragHttpForm, MessageBoxIcon.Question, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info, MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
        {
          antragHttpForm.txtEmailAdresse.Select();
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Prüft die Firma-Daten.
    /// </summary>
    /// <param name="antragFirmaForm"></param>
    /// <returns></returns>
    private bool PruefeFirma(AntragFirmaForm antragFirmaForm)
    {
      // The form runs through `Formular.TextBoxTrim` first, and all fields are stored before any
      // check, including empty address fields of a new request.
      Formular.TextBoxTrim(antragFirmaForm);
      ZertifikatBeantragen.Zertifikat.Antrag.Id = antragFirmaForm.txtId.Text;
      ZertifikatBeantragen.Zertifikat.Antrag.Institution = antragFirmaForm.txtInstitution.Text;
      ZertifikatBeantragen.Zertifikat.Antrag.Strasse = antragFirmaForm.txtStrasse.Text;
      ZertifikatBeantragen.Zertifikat.Antrag.HausNummer = antragFirmaForm.txtHausNummer.Text;
      ZertifikatBeantragen.Zertifikat.Antrag.Land = antragFirmaForm.txtLand.Text;
      ZertifikatBeantragen.Zertifikat.Antrag.Postleitzahl = antragFirmaForm.txtPLZ.Text;
      ZertifikatBeantragen.Zertifikat.Antrag.Ort = antragFirmaForm.txtOrt.Text;
      ZertifikatBeantragen.Zertifikat.Antrag.Telefon.Nummer = antragFirmaForm.txtTelefon.Text;
      // The request gets a `Clone` of the address held by the form. The billing email is then set
      // on that copy.
      ZertifikatBeantragen.Zertifikat.RechnungsAdresse = (Ostc.Rechnungsadresse)antragFirmaForm.RechnungsAdresse.Clone();
      ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Email = antragFirmaForm.txtEmailRechnung.Text;

      // The ID checks come first and show their own messages, so a rejected ID skips the field
      // checks below.
      if (!IdGueltig(antragFirmaForm))
        return false;

      string info;
      var errorWert = default(FieldCompany);
      string err = null;
      // A passing field check still needs a valid billing email. If that check fails, the focus
      // goes to the billing email box.
      if (new ZertifizierungsAntragPruefung().PruefeFirma(ZertifikatBeantragen.Zertifikat.Antrag, ZertifikatBeantragen.IsFolgeAntrag, ref errorWert, ref err))
      {
        if (PruefeRechnungsEmail(antragFirmaForm, ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Email, out err))
          return true;

        errorWert = FieldCompany.EmailRechnung;
      }

      // Outside dialog mode the page is rejected without a message.
      if (!DialogModus) return false;

      info = err;
      MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
      // The focus moves to the field reported in `errorWert`. Values without a case leave the
      // focus where it is.
      switch (errorWert)
      {
        case FieldCompany.Institution:
          antragFirmaForm.txtInstitution.Select();
          break;
        case FieldCompany.Strasse:
          antragFirmaForm.txtStrasse.Select();
          break;
        case FieldCompany.Hausnummer:
          antragFirmaForm.txtHausNummer.Select();
          break;
        case FieldCompany.Land:
          antragFirmaForm.txtLand.Select();
          break;
        case FieldCompany.Plz:
          antragFirmaForm.txtPLZ.Select();
          break;
        case FieldCompany.Ort:
          antragFirmaForm.txtOrt.Select();
          break;
        case FieldCompany.Telefon:
          antragFirmaForm.txtTelefon.Select();
          break;
        case FieldCompany.EmailRechnung:
          antragFirmaForm.txtEmailRechnung.Select();
          break;
      }

      return false;
    }

    /// <summary>
    /// Prüft die RechnungsEmail auf Gültigkeit.
    /// </summary>
    /// <param name="form"></param>
    /// <param name="value"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    private bool PruefeRechnungsEmail(Form form, string value, out string info)
    {
      info = string.Empty;
      // A blank billing email is allowed, because the field is optional.
      if (string.IsNullOrWhiteSpace(value))
        return true;

      // Addresses longer than 255 characters are rejected, the same limit as `MaxLength` on the
      // form.
      if (value.Length > 255)
      {
        info = string.Format(FormatProvider, "Die E-Mail-Adresse darf nicht länger als {0} Zeichen sein!", 255);
        return false;
      }

      var result = new EmailAdresse(value);
      // For implausible or invalid addresses, the check's own hint becomes the error text.
      if (result.IstGueltig == EmailAdresse.PruefErgebnis.NichtPlausibel || result.IstGueltig == EmailAdresse.PruefErgebnis.Ungueltig)
      {
        info = result.PruefHinweis;

        return false;
      }

      // Umlauts are accepted only after the user confirms. Outside dialog mode they are rejected.
      // After "No" the error text is the question itself.
      if (result.IstGueltig == EmailAdresse.PruefErgebnis.Umlaute)
      {
        if (!DialogModus) return false;

        info = string.Format(FormatProvider, "Die E-Mail-Adresse enthält Umlaute!{0}{0}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{0}{0}Wollen Sie die E-Mail-Adresse dennoch übernehmen?", Environment.NewLine);
        if (MsgBox.Show(form, MessageBoxIcon.Question, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info, MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Prüft die Id auf Gültigkeit.
    /// </summary>
    /// <param name="antragFirmaForm"></param>
    /// <returns></returns>
    private bool IdGueltig(AntragFirmaForm antragFirmaForm)
    {
      // Developer versions skip every ID check, in line with the fixed test number.
      if (KonfigurationGesamt.IstEntwicklerVersion) return true;

      string info;
      // 1. prüfen ob gültig
      if (!VerifyId(out bool isZahlStelle))
      {
        // The message wording follows the variant: it names the accepted kinds of numbers and adds
        // a pointer to SVI when the variant is not `DakotaVariante.Dakosy`.
        if (!DialogModus) return false;

        info = string.Format(FormatProvider, "{0} ist ungültig! Geben Sie {1} {2} ein! {3}",
                                                            GetNameMitArtikelGrossDerId(ProgrammArgumente.DakotaVariante),
                                                            ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? "eine gültige" : "ein gültiges",
                                                            ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? "Betriebsnummer, gesonderte Absendernummer, Hochschulnummer oder Zahlstellennummer" : GetBezeichnungDerId(ProgrammArgumente.DakotaVariante),
                                                            ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? string.Empty : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.");
        MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
        antragFirmaForm.txtId.Select();
        return false;
      }

      // 2. wenn Zahlstelle, dann nachfragen
      if (isZahlStelle)
      {
        // A payment office number (Zahlstelle) is accepted only after explicit confirmation. The
        // default button is "No", and outside dialog mode it is rejected.
        if (!DialogModus) return false;

        info = "Bei der Betriebsnummer handelt es sich um eine Zahlstellennummer! Ist dies richtig?";
        if (MsgBox.Show(antragFirmaForm, MessageBoxIcon.Question, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
        {
          antragFirmaForm.txtId.Select();
          return false;
        }
      }

      // 3. reservierte Empfänger-Ids und Testnummernprüfung
      if (IsReservedReceiver(out info))
      {
        // An ID that belongs to a receiving office or to a communication server is rejected.
        if (!DialogModus) return false;

        MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
        antragFirmaForm.txtId.Select();
        return false;
      }

      // 4. prüfen, ob ein weiteres Zertifikat beantragt werden kann
      string wildcardtext;
      // The last step checks whether another certificate for this ID is allowed.
      if (!CanCertificateAdded(antragFirmaForm, out wildcardtext))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Prüft ob der Zertifikat gelegt werden kann.
    /// </summary>
    /// <param name="antragFirmaForm"></param>
    /// <param name="info"></param>
    /// <returns>true - Zertifikat kann erstellt werden, false Zertifikat kann nicht erstellt werden</returns>
    private bool CanCertificateAdded(AntragFirmaForm antragFirmaForm, out string info)
    {
      // Set first so that every return leaves a defined value.
      info = string.Empty;

      // Without a certificate list nothing can block the request.
      if (KonfigurationGesamt.Zertifikate == null || KonfigurationGesamt.Zertifikate.ZertifikatsListe == null)
        return true;

      var anzahlZertifikate = 0;
      // Only non-deleted certificates whose ID matches without regard to case are considered.
      foreach (var z in KonfigurationGesamt.Zertifikate.ZertifikatsListe.Where(zertifikat => string.Compare(ZertifikatBeantragen.Zertifikat.Antrag.Id, zertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase) == 0).Where(zertifikat => !zertifikat.IstGeloescht))
      {
        // Expired certificates are skipped. A missing end date counts as still valid.
        if (z.Antrag.ZertifikatGueltigBis != null && z.Antrag.ZertifikatGueltigBis <= DateTime.Now) continue;

        // Valid certificates are counted. For a new request the user must also confirm that
        // another one is wanted.
        if (z.Antrag.CertificateStatus == CertificateStatus.Authentic)
        {
          anzahlZertifikate += 1;
          if (!ZertifikatBeantragen.IsFolgeAntrag)
          {
            if (!DialogModus) return false;

            info = string.Format(FormatProvider, "Für {0} angegebene {1} ist bereits ein fertig konfiguriertes Zertifikat vorhanden!{2}{2}Wollen Sie trotzdem eine neues Zertifikat beantragen?", ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? "die" : "das", GetBezeichnungDerId(ProgrammArgumente.DakotaVariante), Environment.NewLine);
            if (MsgBox.Show(antragFirmaForm, MessageBoxIcon.Question, info, ProgrammTitel, TaskDialogCommonIcon.ShieldWarningYellowBar, "Eingabe prüfen", info, MessageBoxButtons.YesNo) !=
                System.Windows.Forms.DialogResult.Yes)
            {
              antragFirmaForm.txtId.Select();
              return false;
            }
          }
        }

        // A certificate that is still requested blocks any new request for the same ID until its
        // response has been read in.
        if (z.Antrag.CertificateStatus == CertificateStatus.Requested)
        {
          if (!DialogModus) return false;

          info = string.Format(FormatProvider, "Für {0} angegebene {1} ist bereits ein Zertifikat beantragt worden! Sie können erst ein weiteres Zertifikat betragen, wenn Sie die Zertifizierungsantwort zu dem beantragten Zertifikat erfolgreich eingelesen haben!", ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? "die" : "das", GetBezeichnungDerId(ProgrammArgumente.DakotaVariante));
          MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
          antragFirmaForm.txtId.Select();
          return false;
        }
      }

      // Example: with a maximum of 2, one valid certificate gives 1 < 2 and the request is
      // allowed. With two valid certificates the message is shown and the request is blocked.
      if (anzahlZertifikate < KonfigurationGesamt.DefaultWerte.MaximaleAnzahlZertifikate) return true;

      if (!DialogModus) return false;

      // The message picks articles from the variant and uses "ist" or "sind" depending on the
      // number of certificates.
      info = string.Format(FormatProvider, "Für {0} angegebene {1} {2} bereits {3} Zertifikat konfiguriert! Sie können kein weiteres Zertifikat beantragen, denn für {4} {1} dürfen nur {5} Zertifikate konfiguriert sein.{6}{6}Wenn Sie trotzdem ein Zertifikat für {7} {1} beantragen möchten, müssen Sie ein Zertifikat entfernen!", ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? "die" : "das", GetBezeichnungDerId(ProgrammArgumente.DakotaVariante), Helper.GetSingularPlural(anzahlZertifikate, "ist", "sind"), anzahlZertifikate, ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? "jede" : "jedes", KonfigurationGesamt.DefaultWerte.MaximaleAnzahlZertifikate, Environment.NewLine, ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? "diese" : "dieses");

      MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, info, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", info);
      antragFirmaForm.txtId.Select();
      return false;
    }

    /// <summary>
    /// Prüft ob die ID ein reservierter Empfänger-ID ist.
    /// </summary>
    /// <param name="info"></param>
    /// <returns>true- wenn der ID ein reservierter Empfängen-ID ist; sonst false</returns>
    private bool IsReservedReceiver(out string info)
    {
      // Set first so that every return leaves a defined value.
      info = string.Empty;
      // Matches the ID without regard to case against each receiving office's ID and its physical
      // receiver ID.
      if (KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Any(annahmestelle => string.Compare(ZertifikatBeantragen.Zertifikat.Antrag.Id, annahmestelle.Id, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ZertifikatBeantragen.Zertifikat.Antrag.Id, annahmestelle.IdPhysikalischerEmpfaenger, StringComparison.OrdinalIgnoreCase) == 0))
      {
        // Outside dialog mode the method returns `true` with an empty text, and the caller returns
        // without a message.
        if (!DialogModus) return true;

        info = string.Format(FormatProvider, "{0} angegebene {1} ist einer Annahmestelle zugeordnet! Prüfen Sie Ihre Angaben! {2}",
            ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? "Die" : "Das", GetBezeichnungDerId(ProgrammArgumente.DakotaVariante), 
            ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? string.Empty : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.");
        return true;
      }

      // IDs of the extra communication servers are reserved in the same way.
      if (KonfigurationGesamt.Extra.KommunikationsEinstellungen.Any(extraServer => string.Compare(ZertifikatBeantragen.Zertifikat.Antrag.Id, extraServer.Id, StringComparison.OrdinalIgnoreCase) == 0))
      {
        if (!DialogModus) return true;

        info = string.Format(FormatProvider, "{0} angegebene {1} ist einem Kommunikationnsserver zugeordnet! Prüfen Sie Ihre Angaben! {2}",
          ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? "Die" : "Das", GetBezeichnungDerId(ProgrammArgumente.DakotaVariante),
          ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy ? string.Empty : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.");
        return true;
      }
      return false;
    }

    /// <summary>
    /// Prüft die ID auf Gültigkeit.
    /// </summary>
    /// <param name="isZahlStelle"></param>
    /// <returns></returns>
    private bool VerifyId(out bool isZahlStelle)
    {
      // Both values start at `false`. A variant other than the two handled below therefore returns
      // invalid.
      isZahlStelle = false;
      bool isValid = false;
      if (ProgrammArgumente.DakotaVariante == DakotaVariante.Dakosy)
      {
        // With the validity option on, the ID is tested against several number kinds. With it off,
        // only a generic check for length 8 is done.
        if (KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit)
        {

          // If A numbers (Absendernummer) are not allowed, an ID that is a valid A number is
          // rejected at once.
          if (!KonfigurationGesamt.Allgemein.Optionen.IsANumberAllowed)
          {
            var sut = AbsenderNummer.IsValid(ZertifikatBeantragen.Zertifikat.Antrag.Id);
            if (sut)
            {
              return false;
            }
          }
          // The same rule applies to H numbers (Hochschulnummer).
          if (!KonfigurationGesamt.Allgemein.Optionen.IsHNumberAllowed)
          {
            var sut = HochschulNummer.IsValid(ZertifikatBeantragen.Zertifikat.Antrag.Id);
            if (sut)
            {
              return false;
            }
          }

          // The kinds are tried in this order: Betriebsnummer, Absendernummer, Hochschulnummer,
          // Zahlstellennummer. `isZahlStelle` is `true` only when the first three fail and the
          // Zahlstelle check passes.
          isValid = BetriebsNummer.IsValid(ZertifikatBeantragen.Zertifikat.Antrag.Id);
          if (!isValid)
          {
            isValid = AbsenderNummer.IsValid(ZertifikatBeantragen.Zertifikat.Antrag.Id);
          }

          if (!isValid)
          {
            isValid = HochschulNummer.IsValid(ZertifikatBeantragen.Zertifikat.Antrag.Id);
          }

          if (!isValid)
          {
            isValid = isZahlStelle = ZahlstellenNummer.IsValid(ZertifikatBeantragen.Zertifikat.Antrag.Id);
          }
        }
        else
        {
          // The length 8 matches `MaxLength` and the test number for this variant.
          isValid = IdNummer.IsValid(ZertifikatBeantragen.Zertifikat.Antrag.Id, 8, GetNameMitArtikelGrossDerId(ProgrammArgumente.DakotaVariante));
        }
      }

      if (ProgrammArgumente.DakotaVariante == DakotaVariante.Dakonta)
      {
        // This variant either checks an Institutionskennzeichen or, with the option off, does a
        // generic check for length 9.
        if (KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit)
        {
          isValid = InstitutionsKennzeichen.IsValid(ZertifikatBeantragen.Zertifikat.Antrag.Id);
        }
        else
        {
          isValid = IdNummer.IsValid(ZertifikatBeantragen.Zertifikat.Antrag.Id, 9, GetNameMitArtikelGrossDerId(ProgrammArgumente.DakotaVariante));
        }
      }
      return isValid;
    }

    /// <summary>
    /// Prüft die Ansprechpartner-Daten.
    /// </summary>
    /// <param name="antragAnsprechpartnerForm">Erforderlich für Ereignisbehandlung.</param>
    /// <returns></returns>
    private bool PruefeAnsprechpartner(AntragAnsprechpartnerForm antragAnsprechpartnerForm)
    {
      // The form runs through `Formular.TextBoxTrim` first, and the names and email are stored
      // before they are checked.
      Formular.TextBoxTrim(antragAnsprechpartnerForm);
      ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner = antragAnsprechpartnerForm.txtVorname.Text;
      ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner = antragAnsprechpartnerForm.txtNachname.Text;
      ZertifikatBeantragen.Zertifikat.Antrag.EmailAdresse.Adresse = antragAnsprechpartnerForm.txtEmailAdresse.Text;

      var errorWert = default(FieldContactPerson);
      string err = null;
      // On failure, `errorWert` names the field that gets the focus after the message.
      if (!new ZertifizierungsAntragPruefung().PruefeAnsprechpartner(ZertifikatBeantragen.Zertifikat.Antrag, ZertifikatBeantragen.IsFolgeAntrag, ref errorWert, ref err))
      {
        if (!DialogModus) return false;
        MsgBox.Show(antragAnsprechpartnerForm, MessageBoxIcon.Asterisk, err, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", err);
        switch (errorWert)
        {
          case FieldContactPerson.Vorname:
            antragAnsprechpartnerForm.txtVorname.Select();
            break;

          case FieldContactPerson.Nachname:
            antragAnsprechpartnerForm.txtNachname.Select();
            break;

          case FieldContactPerson.EmailAdresse:
            antragAnsprechpartnerForm.txtEmailAdresse.Select();
            break;
        }

        return false;
      }

      // Without umlauts in the address, the billing address check decides the result.
      if (ZertifikatBeantragen.Zertifikat.Antrag.EmailAdresse.IstGueltig != EmailAdresse.PruefErgebnis.Umlaute)
      {
        if (!VerifyRechnungsAdresse())
          return false;
        return true;
      }

      // With umlauts the user must confirm the address. Outside dialog mode it is rejected.
      if (!DialogModus) return false;

      err = string.Format(FormatProvider, "Die E-Mail-Adresse der Kontaktperson enthält Umlaute!{0}{0}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{0}{0}Wollen Sie die E-Mail-Adresse dennoch übernehmen?", Environment.NewLine);
      if (MsgBox.Show(antragAnsprechpartnerForm, MessageBoxIcon.Question, err, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", err, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
        return true;

      antragAnsprechpartnerForm.txtEmailAdresse.Select();
      return false;
    }

    /// <summary>
    /// Prüft die Rechnungsadresse. Gibt false wenn DialogModus false ist
    /// im RechnungEmpfaengerForm der Anwender muss die Daten
    /// ergänzen. Gibt ok wenn RechnungEmpfaengerForm effolgreich 
    /// ausgefüllt wurde.
    /// </summary>
    /// <returns></returns>
    private bool VerifyRechnungsAdresse()
    {
      // nur bei Folgeantrag relevant
      if (!ZertifikatBeantragen.IsFolgeAntrag)
      {
        // Only follow-up requests check a billing address.
        return true;
      }

      // evtl. wurden die Daten schon manuell ausgefüllt
      if (string.IsNullOrEmpty(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Email))
      {
        return true;
      }

      var isValid = false;
      var errorWert = default(Ostc.FieldType);
      string info = null;
      var errorValue2 = default(Ostc.FieldType);
      // Each pass first validates the address. If that fails, blank fields are filled from the
      // request data, and if the address is still invalid the user edits it in a dialog. A valid
      // address or a cancelled dialog ends the loop.
      while (!isValid)
      {
        // wenn vorhanden dann validieren
        if (!string.IsNullOrEmpty(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Email))
        {
          // `IsValid` receives the address itself as its argument and reports the faulty field and
          // a hint.
          if (ZertifikatBeantragen.Zertifikat.RechnungsAdresse.IsValid(ZertifikatBeantragen.Zertifikat.RechnungsAdresse, ref errorWert, ref info))
          {
            isValid = true;
            break;
          }
        }

        // erst mal die Antragsdaten in die Rechnungsadresse übernehmen
        // alles was schon geändert wurde wird nicht überschrieben
        Trace.Debug("VerifyRechnungsAdresse: " + info + " -> Antragdaten in die Rechnungsadresse übernehmen");
        // An address object is created when none exists, so the fields below can be set.
        if (ZertifikatBeantragen.Zertifikat.RechnungsAdresse == null)
        {
          ZertifikatBeantragen.Zertifikat.RechnungsAdresse = new Ostc.Rechnungsadresse();
        }

        // `GetFirstOrSecondValue` keeps values the user already entered and fills only blank
        // fields from the request data.
        ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Vorname = GetFirstOrSecondValue(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Vorname, ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner);
        ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Nachname = GetFirstOrSecondValue(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Nachname, ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner);
        ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Firma = GetFirstOrSecondValue(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Firma, ZertifikatBeantragen.Zertifikat.Antrag.Institution);
        ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Strasse = GetFirstOrSecondValue(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Strasse, ZertifikatBeantragen.Zertifikat.Antrag.Strasse);
        ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Hausnummer = GetFirstOrSecondValue(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Hausnummer, ZertifikatBeantragen.Zertifikat.Antrag.HausNummer);
        ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Laenderkennzeichen = GetFirstOrSecondValue(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Laenderkennzeichen, ZertifikatBeantragen.Zertifikat.Antrag.Land);
        ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postleitzahl = GetFirstOrSecondValue(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postleitzahl, ZertifikatBeantragen.Zertifikat.Antrag.Postleitzahl);
        ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Ort = GetFirstOrSecondValue(ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Ort, ZertifikatBeantragen.Zertifikat.Antrag.Ort);

        // If filling the blanks makes the address valid, the next pass confirms that and leaves
        // the loop.
        if (ZertifikatBeantragen.Zertifikat.RechnungsAdresse.IsValid(ZertifikatBeantragen.Zertifikat.RechnungsAdresse, ref errorValue2, ref info))
        {
          continue;
        }

        // Without dialog mode the user cannot add the missing data, so the page is rejected.
        if (!DialogModus)
        {
          // ohne Dialog kann der Anwender die fehlenden Daten nicht ergänzen
          Trace.Error("VerifyRechnungsAdresse: " + info + " -> Anwender muss Daten ergänzen");
          return false;
        }

        // der Anwender muss Daten korrigieren
        var rechnungsEmpfaengerForm = new RechnungsEmpfaengerForm();
        rechnungsEmpfaengerForm.txtVorname.Text = ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Vorname;
        rechnungsEmpfaengerForm.txtNachname.Text = ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Nachname;
        rechnungsEmpfaengerForm.txtInstitution.Text = ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Firma;
        rechnungsEmpfaengerForm.txtStrasse.Text = ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Strasse;
        rechnungsEmpfaengerForm.txtHausNummer.Text = ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Hausnummer;
        rechnungsEmpfaengerForm.txtLand.Text = ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Laenderkennzeichen;
        rechnungsEmpfaengerForm.txtPLZ.Text = ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postleitzahl;
        rechnungsEmpfaengerForm.txtOrt.Text = ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Ort;
        rechnungsEmpfaengerForm.HasError(info, errorWert);

        // The current page form is the owner of the dialog.
        var dialogResult = rechnungsEmpfaengerForm.ShowDialog(this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular);
        Trace.Error($"VerifyRechnungsAdresse, dialogResult: {dialogResult}");
        // After OK the entered values are taken over, blank boxes become empty strings, and the
        // loop checks them again.
        if (dialogResult == System.Windows.Forms.DialogResult.OK)
        {
          ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Vorname = GetFirstOrSecondValue(rechnungsEmpfaengerForm.txtVorname.Text, string.Empty);
          ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Nachname = GetFirstOrSecondValue(rechnungsEmpfaengerForm.txtNachname.Text, string.Empty);
          ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Firma = GetFirstOrSecondValue(rechnungsEmpfaengerForm.txtInstitution.Text, string.Empty);
          ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Strasse = GetFirstOrSecondValue(rechnungsEmpfaengerForm.txtStrasse.Text, string.Empty);
          ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Hausnummer = GetFirstOrSecondValue(rechnungsEmpfaengerForm.txtHausNummer.Text, string.Empty);
          ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postfach = GetFirstOrSecondValue(rechnungsEmpfaengerForm.txtPostfach.Text, string.Empty);
          ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Laenderkennzeichen = GetFirstOrSecondValue(rechnungsEmpfaengerForm.txtLand.Text, string.Empty);
          ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postleitzahl = GetFirstOrSecondValue(rechnungsEmpfaengerForm.txtPLZ.Text, string.Empty);
          ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Ort = GetFirstOrSecondValue(rechnungsEmpfaengerForm.txtOrt.Text, string.Empty);
          continue;
        }

        // der Anwender möchte den RechnungsEmpfaengerForm abbrechen
        isValid = false;
        break;
      }

      return isValid;
    }

    private string GetFirstOrSecondValue(string first, string second)
    {
      // Example: ("  ", "Bonn") gives "Bonn", and ("Köln", "Bonn") gives "Köln". Whitespace-only
      // first values count as blank.
      if (!string.IsNullOrWhiteSpace(first))
      {
        return first;
      }

      return second;
    }
  }
}
