/*
 * Drives a wizard that changes how data is sent (Kommunikationsserver, Smtp, Mapi or
 * VerzeichnisAusgabe), plus an SMTP or MAPI fallback method. The page forms sit in
 * VersandArtFormulare, indexed by the integer value of FormularIndex. FuelleFormular copies
 * NeueVersandDaten into the current page, and PruefeFormular reads the page back, validates it and
 * then tests or saves. Choosing a method on the first page replaces the form in slot 1 with one
 * that matches the method and wires its change handler; that handler turns the Weiter button of
 * VersandArtAendernFormular on or off. DatenGeaendert compares NeueVersandDaten against
 * AlteVersandDaten to tell whether anything differs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Solratia.dakota.Crypt;
using Solratia.dakota.Datentypen;
using Solratia.dakota.Drucken;
using Solratia.dakota.FunktionenCore;
using Solratia.dakota.Http;
using Solratia.dakota.Kommunikation;
using Solratia.dakota.Konstanten;
using Solratia.dakota.KundenServer;
using Solratia.dakota.Mapi;
using Solratia.dakota.Ostc;
using Solratia.dakota.Protokoll;
using Solratia.dakota.RegistrierungAntraege;
using Solratia.dakota.Smtp;
using Solratia.dakota.UebertragungCore;
using Solratia.dakota.VerzeichnisAusgabe;
using Solratia.dakota.Views;
using Solratia.dakota.VerschlWort;
using Solratia.dakota.ZertifizierungsAntrag;
using Solratia.StammdatenServer.Core;
using Solratia.StammdatenServer.Core.Datentypen;


// ReSharper disable once CheckNamespace
namespace Solratia.dakota
{
  public partial class DakotaGui
  {
    /// <summary>
    /// Pairs one wizard page form with the TransferKind step it serves.
    /// </summary>
    public class VersandArtUnterFormular
    {
      public Form Formular { get; set; }

      public TransferKind Index { get; set; }
    }

    public partial class Versand
    {
      /// <summary>
      /// Settable only from outside. It is read here to reach its cmdWeiter button and to pass it
      /// to the proxy settings dialog.
      /// </summary>
      public VersandArtAendernForm VersandArtAendernFormular { private get; set; }

      public VersandDaten ZuAenderndesZertifikat { get; set; }

      /// <summary>
      /// Working copy that every page fills from and writes back to; pages also create missing
      /// settings objects in it.
      /// </summary>
      public VersandDaten NeueVersandDaten { get; set; }

      /// <summary>
      /// Baseline that DatenGeaendert compares against; it is only read here.
      /// </summary>
      public VersandDaten AlteVersandDaten { get; set; }

      /// <summary>
      /// Current wizard step. Cast to int, it indexes VersandArtFormulare, so the list order has to
      /// follow the enum values.
      /// </summary>
      public TransferKind FormularIndex { get; set; }

      /// <summary>
      /// Page forms per step. Slot 1 is replaced in PruefeVersandArt once a transfer type is
      /// chosen.
      /// </summary>
      public List<VersandArtUnterFormular> VersandArtFormulare { get; set; }

      /// <summary>
      ///   Prüft ob sich die Daten geändert haben.
      /// </summary>
      /// <returns>Flag ob sich die Daten geändert haben</returns>
      public bool DatenGeaendert
      {
        // The checks run from coarse to fine and stop at the first difference. The order is:
        // transfer type; settings present in the old data but missing in the new; the error-mail
        // flag; the contact address, ignoring case; then the field-by-field helpers. For example,
        // old Smtp and new Mapi returns true at the first check without looking at any settings.
        // The fields inside a settings object are compared only when both sides have that object.
        get
        {
          // SMTP oder MAPI oder OSTC
          if (AlteVersandDaten.Zertifikat.UebertragungsArt != NeueVersandDaten.Zertifikat.UebertragungsArt) return true;

          // SMTP Werte auf Änderung prüfen
          if (AlteVersandDaten.Zertifikat.SmtpEinstellungen != null && NeueVersandDaten.Zertifikat.SmtpEinstellungen == null) return true;

          // Mapi Werte auf Änderung prüfen
          if (AlteVersandDaten.Zertifikat.MapiEinstellungen != null && NeueVersandDaten.Zertifikat.MapiEinstellungen == null) return true;

          // Verzeichnis Ausgabe Werte auf Änderung prüfen
          if (AlteVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen != null && NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen == null) return true;

          // Bei einem Fehlerfall per E-Mail senden seinen unterschiedlich
          if (AlteVersandDaten.SendeImFehlerfallPerMail != NeueVersandDaten.SendeImFehlerfallPerMail) return true;

          // Kontakt Email Adresse
          if (string.Compare(AlteVersandDaten.Zertifikat.KontaktEmailAdresse.Adresse, NeueVersandDaten.Zertifikat.KontaktEmailAdresse.Adresse,
            StringComparison.OrdinalIgnoreCase) != 0) return true;

          // The helpers are evaluated left to right and stop at the first true.
          return ErsatzverfahrenGeaendert() || SmtpEinstellungenGeaendert() || MapiEinstellungenGeaendert() || VerzeichnisAusgabeEinstellungenGeaendert();
        }
      }

      /// <summary>
      /// Follows the same pattern for the fallback settings. A setting dropped in the new data
      /// counts as a change. When both sides have SMTP settings, each field is compared in turn;
      /// for MAPI only the e-mail client name is compared.
      /// </summary>
      private bool ErsatzverfahrenGeaendert()
      {
        // SMTP Werte auf Änderung prüfen
        if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen != null && NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen == null)
          return true;

        // Mapi Werte auf Änderung prüfen
        if (AlteVersandDaten.ErsatzverfahrenMapiEinstellungen != null && NeueVersandDaten.ErsatzverfahrenMapiEinstellungen == null)
          return true;

        // SMTP Werte auf Änderung prüfen
        if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen != null && NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen != null)
        {
          // Compares the result of AuthentifizierungNotwendig on both sides, so a switch between
          // authenticated and unauthenticated sending counts before any credential field is read.
          if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig() !=
              NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig())
            return true;

          if (string.Compare(AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse,
            StringComparison.OrdinalIgnoreCase) != 0)
            return true;

          if (string.Compare(AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername,
            StringComparison.OrdinalIgnoreCase) != 0)
            return true;

          if (string.Compare(AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt,
            StringComparison.OrdinalIgnoreCase) != 0)
            return true;

          if (string.Compare(AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Server, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Server,
            StringComparison.OrdinalIgnoreCase) != 0)
            return true;

          // Numeric, flag and type fields are compared exactly. The text fields before and after
          // use ordinal comparison that ignores case.
          if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Port != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Port)
            return true;

          if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Timeout != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Timeout)
            return true;

          if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche)
            return true;

          if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.SPAErforderlich != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.SPAErforderlich)
            return true;

          if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp)
            return true;

          if (string.Compare(AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.HeloDomain, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.HeloDomain,
            StringComparison.OrdinalIgnoreCase) != 0)
            return true;
        }

        // Mapi Werte auf Änderung prüfen
        if (AlteVersandDaten.ErsatzverfahrenMapiEinstellungen != null && NeueVersandDaten.ErsatzverfahrenMapiEinstellungen != null &&
            string.Compare(AlteVersandDaten.ErsatzverfahrenMapiEinstellungen.Einstellungen.EmailClient, NeueVersandDaten.ErsatzverfahrenMapiEinstellungen.Einstellungen.EmailClient,
              StringComparison.OrdinalIgnoreCase) != 0)
          return true;

        // Reached when no check above found a difference, including the case where the old data
        // has no fallback settings at all.
        return false;
      }

      /// <summary>
      /// Compares the primary SMTP settings field by field, in the same order as the fallback
      /// check. If either side lacks SMTP settings, nothing is compared and the result is false;
      /// the case of old present and new missing is caught earlier in DatenGeaendert.
      /// </summary>
      private bool SmtpEinstellungenGeaendert()
      {
        // SMTP Werte auf Änderung prüfen
        if (AlteVersandDaten.Zertifikat.SmtpEinstellungen != null && NeueVersandDaten.Zertifikat.SmtpEinstellungen != null)
        {
          if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig() !=
              NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig())
            return true;

          if (String.Compare(AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse,
            StringComparison.OrdinalIgnoreCase) != 0) return true;
          if (String.Compare(AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername,
            StringComparison.OrdinalIgnoreCase) != 0) return true;
          if (String.Compare(AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt,
            StringComparison.OrdinalIgnoreCase) != 0) return true;
          if (String.Compare(AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Server, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Server,
            StringComparison.OrdinalIgnoreCase) != 0) return true;
          if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Port != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Port) return true;
          if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Timeout != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Timeout) return true;
          if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche) return true;
          if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich) return true;
          if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp) return true;
          if (String.Compare(AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain,
            StringComparison.OrdinalIgnoreCase) != 0) return true;
        }
        return false;
      }

      /// <summary>
      /// Only the chosen e-mail client name is compared, ignoring case, and only when both sides
      /// have MAPI settings.
      /// </summary>
      private bool MapiEinstellungenGeaendert()
      {
        // Mapi Werte auf Änderung prüfen
        if (AlteVersandDaten.Zertifikat.MapiEinstellungen != null && NeueVersandDaten.Zertifikat.MapiEinstellungen != null &&
            string.Compare(AlteVersandDaten.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient, NeueVersandDaten.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient,
              StringComparison.OrdinalIgnoreCase) != 0)
          return true;

        return false;
      }


      /// <summary>
      /// Compares the output directory when both sides have directory settings, ignoring case, so
      /// paths that differ only in letter case count as equal.
      /// </summary>
      private bool VerzeichnisAusgabeEinstellungenGeaendert()
      {
        // Verzeichnis Ausgabe prüfen
        if (AlteVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen != null && 
            NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen != null &&
            string.Compare(AlteVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis, NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis,
              StringComparison.OrdinalIgnoreCase) != 0)
          return true;

        return false;
      }

      /// <summary>
      /// Öffnet das Konfigurationsformular für den Proxy.
      /// </summary>
      private void FuelleProxyVersand(object sender, EventArgs e)
      {
        // Given as handler to the HTTP and SMTP pages in PruefeVersandArt. It opens the proxy
        // settings in dialog mode and passes the wizard form along.
        ProxyEinstellung proxyEinstellung = new ProxyEinstellung { DialogModus = true };
        proxyEinstellung.FuelleProxyFormular(VersandArtAendernFormular);
      }

      /// <summary>
      /// Prüft, ob der Button freigegeben wird.
      /// </summary>
      private void VerzeichnisAusgabeTextChanged(object sender, EventArgs e)
      {
        // Wired to the directory page in PruefeVersandArt. Does nothing when the current page is
        // some other form.
        AntragVerzeichnisAusgabeForm verzeichnisAusgabeForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragVerzeichnisAusgabeForm;
        if (verzeichnisAusgabeForm == null)
          return;

        // Weiter stays disabled while the directory text is empty or only whitespace.
        VersandArtAendernFormular.cmdWeiter.Enabled = !string.IsNullOrWhiteSpace(verzeichnisAusgabeForm.txtVerzeichnis.Text);
      }

      /// <summary>
      /// Testet und legt das E-Mail-Programm fest.
      /// </summary>
      private void MapiProgrammeSelectionChangeCommitted(object sender, EventArgs e)
      {
        // Wired to the program list of the MAPI page. The early returns skip non-MAPI pages, an
        // empty program list and entries that have no image.
        AntragMapiForm antragMapiForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragMapiForm;
        if (antragMapiForm?.ComboItems == null)
          return;

        if (antragMapiForm.ComboItems.Count == 0)
          return;

        if (antragMapiForm.ComboItems[antragMapiForm.cboProgramme.SelectedIndex].Image == null)
          return;

        antragMapiForm.picEmail.Image = antragMapiForm.ComboItems[antragMapiForm.cboProgramme.SelectedIndex].Image;
        // The Weiter button follows the entry's support flag, so an unsupported client blocks the
        // step. The info text below explains either case using the variant's display name.
        VersandArtAendernFormular.cmdWeiter.Enabled = antragMapiForm.ComboItems[antragMapiForm.cboProgramme.SelectedIndex].WirdUnterstuetzt;

        if (!antragMapiForm.ComboItems[antragMapiForm.cboProgramme.SelectedIndex].WirdUnterstuetzt)
          antragMapiForm.lblInfo.Text = "Dieses E-Mail-Programm können Sie mit " +
                                        Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " nicht verwenden." + Environment.NewLine +
                                        Environment.NewLine +
                                        "Die Übergabeschnittstelle  dieses E-Mail-Programms erlaubt es nicht, die notwendigen Einstellungen vorzunehmen. " +
                                        Environment.NewLine + Environment.NewLine +
                                        "Falls es Ihnen nicht möglich ist, Ihr gewünschtes E-Mail-Programm zu verwenden, nutzen Sie die Versandart \"dakota E-Mail (SMTP)\".";
        else
          antragMapiForm.lblInfo.Text = "Dieses E-Mail-Programm können Sie mit " +
                                        Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " verwenden." +
                                        Environment.NewLine + Environment.NewLine +
                                        "Achten Sie darauf, dass in Ihrem E-Mail-Programm das Sendeformat \"Nur-Text\" für Ihre ausgehenden Nachrichten eingestellt ist und dass Ihr eingesetzter Virenscanner " +
                                        Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) +
                                        " die Übergabe an Ihr E-Mail-Programm gestattet.";
      }

      /// <summary>
      /// Copies NeueVersandDaten into the form of the current step and switches that form to dialog
      /// mode. One step can hold one of several form types, so each cast is tried and only the form
      /// that matches is filled. Fertig has no page to fill.
      /// </summary>
      public void FuelleFormular()
      {
        switch (FormularIndex)
        {
          case TransferKind.VersandArtAuswaehlen:
            // The selection step holds either the Ag or the Le selection form; whichever cast
            // fails is skipped.
            VersandArtAgForm versandArtAgForm = VersandArtFormulare[(int)FormularIndex].Formular as VersandArtAgForm;
            if (versandArtAgForm != null)
            {
              versandArtAgForm.DialogModus = true;
              FuelleVersandAg(versandArtAgForm);
            }

            VersandArtLeForm versandArtLeForm = VersandArtFormulare[(int)FormularIndex].Formular as VersandArtLeForm;
            if (versandArtLeForm != null)
            {
              versandArtLeForm.DialogModus = true;
              FuelleVersandLe(versandArtLeForm);
            }
            return;

          case TransferKind.VersandArtKonfigurieren:
            AntragHttpForm antragHttpForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragHttpForm;
            if (antragHttpForm != null)
            {
              antragHttpForm.DialogModus = true;
              FuelleHttp(antragHttpForm);
            }

            AntragSmtpForm antragSmtpForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragSmtpForm;
            if (antragSmtpForm != null)
            {
              antragSmtpForm.DialogModus = true;
              FuelleSmtp(antragSmtpForm, false);
            }

            AntragMapiForm antragMapiForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragMapiForm;
            if (antragMapiForm != null)
            {
              antragMapiForm.DialogModus = true;
              FuelleMapi(antragMapiForm, false);
            }

            AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragVerzeichnisAusgabeForm;
            if (antragVerzeichnisAusgabeForm != null)
            {
              antragVerzeichnisAusgabeForm.DialogModus = true;
              FuelleVerzeichnisAusgabe(antragVerzeichnisAusgabeForm);
            }
            return;

          case TransferKind.ErsatzVerfahrenKonfigurieren:
            // The fallback step reuses the SMTP and MAPI forms with the fallback flag set, so they
            // are filled from the fallback settings instead of the primary ones.
            antragSmtpForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragSmtpForm;
            if (antragSmtpForm != null)
            {
              antragSmtpForm.DialogModus = true;
              FuelleSmtp(antragSmtpForm, true);
            }

            antragMapiForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragMapiForm;
            if (antragMapiForm != null)
            {
              antragMapiForm.DialogModus = true;
              FuelleMapi(antragMapiForm, true);
            }
            return;

          case TransferKind.Fertig:
            return;
        }

        // Reached only for step values without a case, since every case above returns.
        throw new InvalidDataException(string.Format("Der Formularindex {0} ist nicht zulässig.", FormularIndex));
      }

      private void FuelleVersandAg(VersandArtAgForm versandArtAgForm)
      {
        // Each radio button is checked only when it matches the stored transfer type. A type with
        // no button on this form leaves all of them unchecked.
        versandArtAgForm.optKomServer.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == TransmissionType.Kommunikationsserver;
        versandArtAgForm.optVerzeichnisAusgabe.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == TransmissionType.VerzeichnisAusgabe;
      }

      private void FuelleVersandLe(VersandArtLeForm versandArtLeForm)
      {
        versandArtLeForm.optSmtp.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == TransmissionType.Smtp;
        versandArtLeForm.optMapi.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == TransmissionType.Mapi;
        versandArtLeForm.optVerzeichnisAusgabe.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == TransmissionType.VerzeichnisAusgabe;
      }

      private void FuelleHttp(AntragHttpForm antragHttpForm)
      {
        // The HTTP page gets the contact address, the error-mail flag and both fallback flags, so
        // it can show which fallback method is active.
        VersandArt.FuelleHttp(antragHttpForm,
                              NeueVersandDaten.Zertifikat.KontaktEmailAdresse,
                              NeueVersandDaten.SendeImFehlerfallPerMail, NeueVersandDaten.ErsatzverfahrenSmtp, NeueVersandDaten.ErsatzverfahrenMapi);
      }

      private void FuelleSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
      {
        VersandArt versandArt = new VersandArt();

        // Filling any SMTP page, primary or fallback, marks SMTP as the fallback method and clears
        // MAPI; FuelleMapi does the opposite.
        NeueVersandDaten.ErsatzverfahrenSmtp = true;
        NeueVersandDaten.ErsatzverfahrenMapi = false;

        Smtp smtpEinstellungen;
        Smtp smtpErsatzverfahrenEinstellungen;

        // Only the settings for the page's role are passed, and the other reference is null.
        // Example: ersatzVerfahren true passes ErsatzverfahrenSmtpEinstellungen and leaves the
        // primary reference null.
        if (ersatzVerfahren)
        {
          smtpErsatzverfahrenEinstellungen = NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen;
          smtpEinstellungen = null;
        }
        else
        {
          smtpErsatzverfahrenEinstellungen = null;
          smtpEinstellungen = NeueVersandDaten.Zertifikat.SmtpEinstellungen;
        }

        versandArt.FuelleSmtp(antragSmtpForm, ersatzVerfahren, ref smtpEinstellungen, ref smtpErsatzverfahrenEinstellungen);
      }

      private void FuelleMapi(AntragMapiForm antragMapiForm, bool ersatzVerfahren)
      {
        NeueVersandDaten.ErsatzverfahrenSmtp = false;
        NeueVersandDaten.ErsatzverfahrenMapi = true;

        Mapi mapiEinstellungen;
        Mapi mapiErsatzverfahrenEinstellungen;

        if (ersatzVerfahren)
        {
          mapiErsatzverfahrenEinstellungen = NeueVersandDaten.ErsatzverfahrenMapiEinstellungen;
          mapiEinstellungen = null;
        }
        else
        {
          mapiErsatzverfahrenEinstellungen = null;
          mapiEinstellungen = NeueVersandDaten.Zertifikat.MapiEinstellungen;
        }

        // The wizard's Weiter button goes to the shared MAPI helper together with the page, unlike
        // the SMTP path, which goes through an instance.
        VersandArt.FuelleMapi(VersandArtAendernFormular.cmdWeiter, antragMapiForm, ersatzVerfahren, ref mapiEinstellungen, ref mapiErsatzverfahrenEinstellungen);
      }

      private void FuelleVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
      {
        // Missing settings are created before they are read, so the text box can be filled on
        // first use. These empty objects are written into NeueVersandDaten.
        if (NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen == null)
          NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe.VerzeichnisAusgabe();

        if (NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen == null)
          NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen = new VerzeichnisAusgabe.VerzeichnisAusgabe.VerzeichnisEinstellungen();

        // The extra hint is shown only for the Antragsgegner variant. Otherwise the general hint
        // moves up to the hidden label's position to close the gap.
        antragVerzeichnisAusgabeForm.lblHinweisAg.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Antragsgegner;
        if (antragVerzeichnisAusgabeForm.lblHinweisAg.Visible == false)
          antragVerzeichnisAusgabeForm.lblHinweis.Top = antragVerzeichnisAusgabeForm.lblHinweisAg.Top;

        antragVerzeichnisAusgabeForm.txtVerzeichnis.Text = NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
      }

      /// <summary>
      /// Reads back and checks the current step, and reports whether the wizard may move on. On the
      /// configuration steps the connection test runs only after the page's own check passes,
      /// because &amp;&amp; stops at the first false. The selection step always succeeds once the
      /// choice is stored. Fertig returns the result of saving. A configuration step whose form
      /// matches none of the known types falls through to false.
      /// </summary>
      public bool PruefeFormular()
      {
        switch (FormularIndex)
        {
          case TransferKind.VersandArtAuswaehlen:
            PruefeVersandArt();
            return true;

          case TransferKind.VersandArtKonfigurieren:
            AntragHttpForm antragHttpForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragHttpForm;
            if (antragHttpForm != null)
              return PruefeHttp(antragHttpForm) && TesteVersandArt(false);

            AntragSmtpForm antragSmtpForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragSmtpForm;
            if (antragSmtpForm != null)
              return PruefeSmtp(antragSmtpForm, false) && TesteVersandArt(false);

            AntragMapiForm antragMapiForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragMapiForm;
            if (antragMapiForm != null)
              return PruefeMapi(antragMapiForm, false) && TesteVersandArt(false);

            AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragVerzeichnisAusgabeForm;
            if (antragVerzeichnisAusgabeForm != null)
              return PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm) && TesteVersandArt(false);

            break;

          case TransferKind.ErsatzVerfahrenKonfigurieren:
            antragSmtpForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragSmtpForm;
            if (antragSmtpForm != null)
              return PruefeSmtp(antragSmtpForm, true) && TesteVersandArt(true);

            antragMapiForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragMapiForm;
            if (antragMapiForm != null)
              return PruefeMapi(antragMapiForm, true) && TesteVersandArt(true);

            break;

          case TransferKind.Fertig:
            return SpeichereEinstellungen();

          default:
            // Unknown step values throw here, as in FuelleFormular.
            throw new InvalidDataException(String.Format("Der Formularindex {0} ist nicht zulässig.", FormularIndex));
        }

        return false;
      }

      /// <summary>
      /// Stores the chosen transfer type and prepares the next page for it. If several options are
      /// checked, the last matching line wins; if none is checked, the previous type stays.
      /// </summary>
      private void PruefeVersandArt()
      {
        VersandArtAgForm versandArtAgForm = VersandArtFormulare[(int)FormularIndex].Formular as VersandArtAgForm;
        if (versandArtAgForm != null)
        {
          if (versandArtAgForm.optKomServer.Checked) NeueVersandDaten.Zertifikat.UebertragungsArt = TransmissionType.Kommunikationsserver;
          if (versandArtAgForm.optVerzeichnisAusgabe.Checked) NeueVersandDaten.Zertifikat.UebertragungsArt = TransmissionType.VerzeichnisAusgabe;
        }

        VersandArtLeForm versandArtLeForm = VersandArtFormulare[(int)FormularIndex].Formular as VersandArtLeForm;
        if (versandArtLeForm != null)
        {
          if (versandArtLeForm.optSmtp.Checked) NeueVersandDaten.Zertifikat.UebertragungsArt = TransmissionType.Smtp;
          if (versandArtLeForm.optMapi.Checked) NeueVersandDaten.Zertifikat.UebertragungsArt = TransmissionType.Mapi;
          if (versandArtLeForm.optVerzeichnisAusgabe.Checked) NeueVersandDaten.Zertifikat.UebertragungsArt = TransmissionType.VerzeichnisAusgabe;
        }

        // A type outside these four cases leaves slot 1 as it was.
        switch (NeueVersandDaten.Zertifikat.UebertragungsArt)
        {
          case TransmissionType.Kommunikationsserver:
            // Each time, slot 1 gets a fresh form of the matching type, wired to the handler that
            // page needs, so entries made earlier on the old form are not carried over. Example:
            // choosing Mapi on the Le form puts a new AntragMapiForm there, wired to
            // MapiProgrammeSelectionChangeCommitted.
            VersandArtFormulare[1].Formular = new AntragHttpForm(FuelleProxyVersand);
            break;
          case TransmissionType.Smtp:
            VersandArtFormulare[1].Formular = new AntragSmtpForm(FuelleProxyVersand);
            break;
          case TransmissionType.Mapi:
            VersandArtFormulare[1].Formular = new AntragMapiForm(MapiProgrammeSelectionChangeCommitted);
            break;
          case TransmissionType.VerzeichnisAusgabe:
            VersandArtFormulare[1].Formular = new AntragVerzeichnisAusgabeForm(VerzeichnisAusgabeTextChanged);
            break;
        }
      }
    }
  }
}
