/*
 * Builds and wires the form that reads the key files of the acceptance points, either inside the
 * main window's panel or inside the assistant dialog, whose result becomes the process exit code.
 * The label text and the expected file name depend on the Dakota variant and on whether keys are
 * added or read in full. A file dialog, a download button and a proxy handler are attached to that
 * form, and a successful download closes the form and, when updating master data, the owning
 * assistant too. The outer class also copies transmission settings between two dispatch records
 * and sets up the start and status pages. It runs two one-time startup checks: one warns about old
 * returned files, the other offers to read pending certification answers and then reloads the
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.C1Zip;
using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;
using Solratia.dakota;
using Solratia.dakota.Chiffrieren;
using Solratia.dakota.Funktionen.Protokoll;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Konfiguration;
using Solratia.dakota.Druck;
using Solratia.dakota.Crypt;
using Solratia.dakota.Entschluesseln;
using Solratia.dakota.Exceptions;
using Solratia.dakota.FunktionenCore;
using Solratia.dakota.Kommunikation;
using Solratia.dakota.Helper;
using Solratia.dakota.Lizenz;
using Solratia.dakota.ProgArg;
using Solratia.dakota.Mail;
using Solratia.dakota.IniDatei;
using Solratia.dakota.Protokoll;
using Solratia.dakota.Rueckmeldungen;
using Solratia.dakota.SignaturPruefen;
using Solratia.dakota.StammdatenImport;
using Solratia.dakota.SystemCheck;
using Solratia.dakota.Extra;
using Solratia.dakota.KundenServer;
using Solratia.dakota.Stda;
using Solratia.dakota.Smtp;
using Solratia.dakota.StammdatenXml;
using Solratia.dakota.SyncBackup;
using Solratia.dakota.ZertifizierungsAntrag;
using Solratia.dakota.Models;
using Microsoft.Win32;
using Solratia.dakota.Db.Model;
using NLog;

namespace Solratia.dakota
{
  public partial class DakotaGui
  {
    // ----------------------------------

    public partial class AnnahmeStellen
    {
      /// <summary>
      /// Formular zum Einlesen der Annahmestellen
      /// </summary>
      private Views.AnnahmeStellenEinlesenForm? AnnahmeStellenEinlesenFormular { get; set; }

      /// <summary>
      /// Zertifizierungsantwort wird eingelesen
      /// </summary>
      private bool ZertifizierungsAntwortWirdEingelesen { get; set; }

      /// <summary>
      /// Einlesen
      /// </summary>
      /// <param name="owner">owner</param>
      /// <param name="addCertificates">Hinzufügen von CommunicationPartner</param>
      public void Einlesen(Form owner, bool addCertificates)
      {
        // The owner decides the path: a main form gets the form placed in its panel, an assistant
        // form gets it shown as a modal dialog, and any other owner leaves the method without
        // doing anything.
        var mainForm = owner as Views.MainForm;

        if (mainForm != null)
        {
          // The wait cursor stays on the main window while the form is built and placed, and the
          // default cursor is restored at the end of this branch.
          Hauptformular.Cursor = Cursors.WaitCursor;

          // Passing null twice gives this form no proxy handler and no owner form, unlike the
          // assistant path. The nested initializer only sets the text of the existing label.
          AnnahmeStellenEinlesenFormular = new Views.AnnahmeStellenEinlesenForm(null, null)
          {
            lblInfo =
            {
              Text = SetInfoText(addCertificates),
            },
          };

          // This must come after the assignment above, because SetFormEvents works on the
          // AnnahmeStellenEinlesenFormular property rather than on a parameter.
          SetFormEvents(addCertificates);

          SetzeFormularInHauptPanel(AnnahmeStellenEinlesenFormular);

          Hauptformular.Cursor = Cursors.Default;
        }
        else
        {
          var annahmeStellenAssistentForm = owner as Views.AnnahmeStellenAssistentForm;
          if (annahmeStellenAssistentForm == null)
          {
            return;
          }

          // The assistant is passed as owner only for the StammdatenUpdate function.
          // StammdatenUpdateClick closes that owner with OK only in the same case.
          AnnahmeStellenEinlesenFormular = new Views.AnnahmeStellenEinlesenForm(FuelleProxyFormular, (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenUpdate ? annahmeStellenAssistentForm : null));
          // The lambda reads the AnnahmeStellenEinlesenFormular property when the button is
          // clicked, not when the handler is attached.
          AnnahmeStellenEinlesenFormular.cmdDatei.Click += (a, b) => VerarbeiteZertifikatsDatei(AnnahmeStellenEinlesenFormular, annahmeStellenAssistentForm);

          // False here hooks the internet button to StammdatenUpdateClick and replaces the button
          // caption and label text set by the constructor path.
          FuelleAnnahmeStellenEinlesen(AnnahmeStellenEinlesenFormular, false);

          SetzeFormularInPanel(AnnahmeStellenEinlesenFormular, annahmeStellenAssistentForm.panelMain);

          // ShowDialog blocks until the assistant closes. Only DialogResult.OK maps to the OK exit
          // code, so Cancel or closing the window yields Fehlercode.
          System.Environment.ExitCode = annahmeStellenAssistentForm.ShowDialog() != DialogResult.OK ? (int) DakotaExitCodes.Fehlercode : (int) DakotaExitCodes.OK;
        }
      }

      /// <summary>
      /// Setzt den Infotext des Formulars
      /// </summary>
      /// <param name="addCertificates">Zertifikate hinzufügen</param>
      private static string SetInfoText(bool addCertificates)
      {
        // The file name follows the mode and the variant. For example, adding certificates in the
        // Ag variant names "gesamt.agv", and reading in any other variant names
        // "annahme-pkcs.key".
        var internetseite = GetUrl();
        string? dateiName;
        if (addCertificates)
        {
          dateiName = GetGesamtFileName(FunktionenCore.ProgrammArgumente.DakotaVariante);
        }
        else
        {
          dateiName = GetAnnahmeFileName(FunktionenCore.ProgrammArgumente.DakotaVariante);
        }

        if (!addCertificates)
        {
          // The result is markup for the info label, with an embedded resource image and a link to
          // the key directory URL.
          return string.Format(DakotaConstant.FormatProvider,
                                $"<b>Annahmestellen einlesen</b><br><br>" +
                                $"An dieser Stelle können Sie die Schlüssel der Annahmestellen einlesen.<br>" +
                                $"Wählen Sie hierzu die Datei \"{dateiName}\" nach dem Klicken von \"<img src='res://dateiOeffnenKlein.png'> <b>Einlesen</b>\" aus!<br><br>" +
                                $"Die Datei mit den Annahmestellen finden Sie auch in Ihrer E-Mail vom {DakotaConstant.SolratiaTrustCenter} oder auf den Internetseiten des <a href=\"{internetseite}\">SOLRATIA Trust Centers</a>.");
        }

        // The adding mode points the user to the complete key file and explains that partners can
        // be picked from it afterwards.
        return string.Format(DakotaConstant.FormatProvider,
                              $"<b>Schlüssel hinzufügen</b><br><br>" +
                              $"An dieser Stelle können Sie die Schlüssel <b>zusätzlicher</b> Kommunikationspartner hinzufügen.<br>" +
                              $"Wählen Sie hierzu eine Schlüsseldatei oder die Datei \"{dateiName}\" nach dem Klicken von \"<img src='res://dateiOeffnenKlein.png'> <b>Hinzufügen</b>\" aus!<br>" +
                              $"Aus der Schlüsseldatei können anschließend die Schlüssel der gewünschten Kommunikationspartner ausgewählt werden.<br><br>" +
                              $"Die Datei mit <b>allen</b> Annahmestellen finden Sie auf den Internetseiten des <a href=\"{internetseite}\">{DakotaConstant.SolratiaTrustCenters}</a>.");
      }

      /// <summary>
      /// Liefert den Dateinamen der gesamten Schlüsseldatei
      /// </summary>
      /// <param name="dakotaVariante">Variante</param>
      private static string GetGesamtFileName(Variante.DakotaVariante dakotaVariante)
      {
        // The Ag variant uses the .agv extension and every other variant uses .key.
        // GetAnnahmeFileName and the file dialog filter follow the same rule.
        return dakotaVariante == Variante.DakotaVariante.Ag ? "gesamt.agv" : "gesamt.key";
      }

      /// <summary>
      /// Liefert den Dateinamen der Annahmestellen Schlüsseldatei
      /// </summary>
      /// <param name="dakotaVariante">Variante</param>
      private static string GetAnnahmeFileName(Variante.DakotaVariante dakotaVariante)
      {
        return dakotaVariante == Variante.DakotaVariante.Ag ? "annahme-pkcs.agv" : "annahme-pkcs.key";
      }

      /// <summary>
      /// Liefert die Url zum download der Schlüssel
      /// </summary>
      private static string GetUrl()
      {
        return DakotaConstant.UrlSchluesselVerzeichnis;
      }

      /// <summary>
      /// In adding mode the button is relabelled and its click adds keys from a file. Otherwise the
      /// click processes the file with no assistant form. This needs AnnahmeStellenEinlesenFormular
      /// to be set beforehand.
      /// </summary>
      private void SetFormEvents(bool addCertificates)
      {
        if (addCertificates)
        {
          AnnahmeStellenEinlesenFormular.cmdDatei.Text = "Hinzufügen...";
          AnnahmeStellenEinlesenFormular.toolTip1.SetToolTip(AnnahmeStellenEinlesenFormular.cmdDatei, "Eine Schlüsseldatei auswählen und Schlüssel hinzufügen.");
          AnnahmeStellenEinlesenFormular.cmdDatei.Click += (a, b) => AddZertifikatsDatei(AnnahmeStellenEinlesenFormular);
        }
        else
        {
          AnnahmeStellenEinlesenFormular.cmdDatei.Click += (a, b) => VerarbeiteZertifikatsDatei(AnnahmeStellenEinlesenFormular, null);
        }
      }

      private void FuelleProxyFormular(object sender, EventArgs e)
      {
        // Each call creates a new ProxyEinstellung in dialog mode and fills the proxy form of the
        // form stored in the property, not of the sender.
        new ProxyEinstellung { DialogModus = true}.FuelleProxyFormular(AnnahmeStellenEinlesenFormular);
      }


      public void FuelleAnnahmeStellenEinlesen(Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm, bool zertifizierungsAntwortWirdEingelesen)
      {
        // The flag is kept in the property because StammdatenUpdateClick reads it later, when the
        // internet button is clicked.
        ZertifizierungsAntwortWirdEingelesen = zertifizierungsAntwortWirdEingelesen;
        annahmeStellenEinlesenForm.cmdDatei.Text = "Aus&wählen";
        // The download button is wired only when acceptance points are read. When a certification
        // answer is read, the button is made visible below but gets no handler here.
        if (!zertifizierungsAntwortWirdEingelesen)
        {
          annahmeStellenEinlesenForm.cmdInternet.Click += StammdatenUpdateClick;
        }

        // This is the same text as the reading branch of SetInfoText, but it names the "Auswählen"
        // caption set just above, and the file name and URL are filled in through the {0} and {1}
        // placeholders.
        annahmeStellenEinlesenForm.lblInfo.Text = string.Format(DakotaConstant.FormatProvider,
                                                                 "<b>Annahmestellen einlesen</b><br><br>" +
                                                                 "An dieser Stelle können Sie die Schlüssel der Annahmestellen einlesen.<br>" +
                                                                 "Wählen Sie hierzu die Datei \"{0}\" nach dem Klicken von \"<img src='res://dateiOeffnenKlein.png'> <b>Auswählen</b>\" aus!<br><br>" +
                                                                 "Die Datei mit den Annahmestellen finden Sie auch in Ihrer E-Mail vom " + DakotaConstant.SolratiaTrustCenter + " oder auf den Internetseiten des <a href=\"{1}\">SOLRATIA Trust Centers</a>.",
                                                                 GetAnnahmeFileName(FunktionenCore.ProgrammArgumente.DakotaVariante),
                                                                 GetUrl());
        // These controls for download, proxy and file path are shown here.
        annahmeStellenEinlesenForm.lblInfo2.Visible = true;
        annahmeStellenEinlesenForm.cmdInternet.Visible = true;
        annahmeStellenEinlesenForm.cmdProxy.Visible = true;
        annahmeStellenEinlesenForm.lblDatei.Visible = true;
        annahmeStellenEinlesenForm.txtDatei.Visible = true;
      }

      public void WaehleAnnahmeStellenDateiAus(Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm)
      {
        // Zunächst Dateiauswahl zum Einlesen
        annahmeStellenEinlesenForm.openFileDialog.Title = "Wählen Sie die Annahmestellendatei aus, die Sie einlesen wollen.";
        // The dialog starts in the last folder used in the explorer, and the file name is cleared
        // so no earlier choice is preselected.
        annahmeStellenEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
        annahmeStellenEinlesenForm.openFileDialog.FileName = string.Empty;
        annahmeStellenEinlesenForm.openFileDialog.ShowReadOnly = false;
        annahmeStellenEinlesenForm.openFileDialog.AutoUpgradeEnabled = true;
        // FileOk is routed to AnnahmeStellenDateiOk on a newly created AnnahmeStellen instance,
        // not on the current one.
        var annahmeStellen = new AnnahmeStellen();
        annahmeStellenEinlesenForm.openFileDialog.FileOk -= annahmeStellen.AnnahmeStellenDateiOk;
        annahmeStellenEinlesenForm.openFileDialog.FileOk += annahmeStellen.AnnahmeStellenDateiOk;
        // For the Ag variant this builds "Annahmestellendatei (*.agv)|*.agv", a single filter
        // entry, which is why FilterIndex is 1.
        var filter = "Annahmestellendatei ";
        filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag ? "(*.agv)" : "(*.key)";
        filter += "|";
        filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag ? "*.agv" : "*.key";
        annahmeStellenEinlesenForm.openFileDialog.Filter = filter;
        annahmeStellenEinlesenForm.openFileDialog.FilterIndex = 1;
        // Only Cancel is checked, so any other result counts as a selection. The chosen path is
        // only written into the text box and the file is not read here.
        if (annahmeStellenEinlesenForm.openFileDialog.ShowDialog(annahmeStellenEinlesenForm) == DialogResult.Cancel)
        {
          return;
        }

        var schluesselDatei = annahmeStellenEinlesenForm.openFileDialog.FileName;

        annahmeStellenEinlesenForm.txtDatei.Text = schluesselDatei;
      }

      private void StammdatenUpdateClick(object sender, EventArgs e)
      {
        // If the download fails, the form stays open and nothing else changes.
        if (!LadeStammdatenDateiHerunter(AnnahmeStellenEinlesenFormular, ZertifizierungsAntwortWirdEingelesen))
        {
          return;
        }

        if (AnnahmeStellenEinlesenFormular is null)
        {
          return;
        }

        // Closing with OK ends the einlesen form. In StammdatenUpdate mode the owner, which is the
        // assistant from Einlesen, is closed with OK as well, so its ShowDialog returns OK and the
        // exit code becomes OK.
        AnnahmeStellenEinlesenFormular.DialogResult = DialogResult.OK;
        AnnahmeStellenEinlesenFormular.Close();
        if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenUpdate
            && AnnahmeStellenEinlesenFormular.OwnerForm is not null)
        {
          AnnahmeStellenEinlesenFormular.OwnerForm.DialogResult = DialogResult.OK;
          AnnahmeStellenEinlesenFormular.OwnerForm.Close();
        }

        return;
      }
    }


    // ----------------------------------

    private static void KopiereVersandDaten(Versand.VersandDaten quelle, Versand.VersandDaten ziel)
    {
      // Punkt 5.3.2.2.1
      ziel.Zertifikat.UebertragungsArt = quelle.Zertifikat.UebertragungsArt;
      // Transfers the transmission type, directories, e-mail addresses and SMTP, MAPI and
      // directory output settings from quelle to ziel. Each settings object on ziel is a new
      // wrapper around a Clone() of the source settings, and any kind that does not apply is set
      // to null.
      ziel.Zertifikat.ZertifikatsVerzeichnis = quelle.Zertifikat.ZertifikatsVerzeichnis;

      // Nicht für alle DakotaVarianten einstellbar
      if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag)
      {
        // For Ag, Smtp and Mapi become Extra. The later SMTP and MAPI branches test ziel's type,
        // so this change decides which of them runs.
        if (ziel.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Smtp || ziel.Zertifikat.UebertragungsArt == Solratia.dakota.UebertragungCore.TransmissionType.Mapi)
        {
          ziel.Zertifikat.UebertragungsArt = Solratia.dakota.UebertragungCore.TransmissionType.Extra;
        }
      }

      ziel.Zertifikat.TestEmailAdresse = (EmailAdresse)quelle.Zertifikat.TestEmailAdresse.Clone();
      // A blank test address after cloning falls back to the configured default address.
      if (string.IsNullOrWhiteSpace(ziel.Zertifikat.TestEmailAdresse.Adresse))
      {
        ziel.Zertifikat.TestEmailAdresse.Adresse = FunktionenCore.KonfigurationGesamt.DefaultWerte.TestEmailAdresse.Adresse;
      }
      ziel.Zertifikat.KontaktEmailAdresse = (EmailAdresse)quelle.Zertifikat.KontaktEmailAdresse.Clone();

      // Smtp/Mapi Einstellung ermitteln
      if (quelle.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Extra)
      {
        // A fallback counts as present when either of its settings objects exists on quelle. Only
        // when both SMTP and MAPI are present do quelle's own flags decide. For example, SMTP
        // settings alone give Smtp true and Mapi false, whatever quelle's flags say. When quelle
        // is not Extra, both flags keep ziel's previous values.
        ziel.ErsatzverfahrenSmtp = (quelle.ErsatzverfahrenSmtpEinstellungen is not null || quelle.Zertifikat.SmtpEinstellungen is not null);
        ziel.ErsatzverfahrenMapi = (quelle.ErsatzverfahrenMapiEinstellungen is not null || quelle.Zertifikat.MapiEinstellungen is not null);
        if (ziel.ErsatzverfahrenSmtp && ziel.ErsatzverfahrenMapi)
        {
          ziel.ErsatzverfahrenSmtp = quelle.ErsatzverfahrenSmtp;
          ziel.ErsatzverfahrenMapi = quelle.ErsatzverfahrenMapi;
        }
      }

      // Mail sending on error is enabled only for an Extra source that has at least one fallback
      // flag set.
      ziel.SendeImFehlerfallPerMail = (ziel.ErsatzverfahrenSmtp || ziel.ErsatzverfahrenMapi) && quelle.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Extra;

      // SMTP-Einstellungen
      if (quelle.Zertifikat.SmtpEinstellungen is not null || quelle.ErsatzverfahrenSmtpEinstellungen is not null)
      {
        // For Extra with an SMTP fallback, both ziel fields get their own clone from one source.
        // The fallback settings take precedence over the certificate's SMTP settings.
        if (ziel.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Extra && ziel.ErsatzverfahrenSmtp)
        {
          if (quelle.ErsatzverfahrenSmtpEinstellungen is not null)
          {
            ziel.ErsatzverfahrenSmtpEinstellungen = new Smtp()
                                                    {
                                                      Einstellungen = (Smtp.SmtpEinstellungen)quelle.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Clone(),
                                                    };
            ziel.Zertifikat.SmtpEinstellungen = new Smtp()
                                                {
                                                  Einstellungen = (Smtp.SmtpEinstellungen)quelle.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Clone(),
                                                };
          }
          else if (quelle.Zertifikat.SmtpEinstellungen is not null)
          {
            ziel.ErsatzverfahrenSmtpEinstellungen = new Smtp()
            {
              Einstellungen = (Smtp.SmtpEinstellungen)quelle.Zertifikat.SmtpEinstellungen.Einstellungen.Clone(),
            };

            ziel.Zertifikat.SmtpEinstellungen = new Smtp()
                                                {
                                                  Einstellungen = (Smtp.SmtpEinstellungen)quelle.Zertifikat.SmtpEinstellungen.Einstellungen.Clone(),
                                                };
          }
        }
        else if (ziel.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Smtp && quelle.Zertifikat.SmtpEinstellungen is not null)
        {
          ziel.Zertifikat.SmtpEinstellungen = new Smtp()
                                              {
                                                Einstellungen = (Smtp.SmtpEinstellungen)quelle.Zertifikat.SmtpEinstellungen.Einstellungen.Clone(),
                                              };
        }
        else
        {
          // Any other combination, for example MAPI transmission with SMTP settings present,
          // clears both SMTP fields.
          ziel.Zertifikat.SmtpEinstellungen = null;
          ziel.ErsatzverfahrenSmtpEinstellungen = null;
        }
      }
      else
      {
        ziel.Zertifikat.SmtpEinstellungen = null;
        ziel.ErsatzverfahrenSmtpEinstellungen = null;
      }

      // MAPI-Einstellungen
      if (quelle.Zertifikat.MapiEinstellungen is not null || quelle.ErsatzverfahrenMapiEinstellungen is not null)
      {
        // This follows the same rules as the SMTP block: fallback settings take precedence under
        // Extra, plain Mapi copies only the certificate settings, and anything else clears both.
        if (ziel.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Extra && ziel.ErsatzverfahrenMapi)
        {
          if (quelle.ErsatzverfahrenMapiEinstellungen is not null)
          {
            ziel.ErsatzverfahrenMapiEinstellungen = new Mapi()
                                                    {
                                                      Einstellungen = (Mapi.MapiEinstellungen)quelle.ErsatzverfahrenMapiEinstellungen.Einstellungen.Clone(),
                                                    };
            ziel.Zertifikat.MapiEinstellungen = new Mapi()
                                                {
                                                  Einstellungen = (Mapi.MapiEinstellungen)quelle.ErsatzverfahrenMapiEinstellungen.Einstellungen.Clone(),
                                                };
          }
          else if (quelle.Zertifikat.MapiEinstellungen is not null)
          {
            ziel.ErsatzverfahrenMapiEinstellungen = new Mapi()
            {
              Einstellungen = (Mapi.MapiEinstellungen)quelle.Zertifikat.MapiEinstellungen.Einstellungen.Clone(),
            };

            ziel.Zertifikat.MapiEinstellungen = new Mapi()
                                                {
                                                  Einstellungen = (Mapi.MapiEinstellungen)quelle.Zertifikat.MapiEinstellungen.Einstellungen.Clone(),
                                                };
          }
        }
        else if (ziel.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Mapi && quelle.Zertifikat.MapiEinstellungen is not null)
        {
          ziel.Zertifikat.MapiEinstellungen = new Mapi()
                                              {
                                                Einstellungen = (Mapi.MapiEinstellungen)quelle.Zertifikat.MapiEinstellungen.Einstellungen.Clone(),
                                              };
        }
        else
        {
          ziel.Zertifikat.MapiEinstellungen = null;
          ziel.ErsatzverfahrenMapiEinstellungen = null;
        }
      }
      else
      {
        ziel.Zertifikat.MapiEinstellungen = null;
        ziel.ErsatzverfahrenMapiEinstellungen = null;
      }

      // VerzeichnisAusgabe-Einstellungen
      if (quelle.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Verzeichnis && quelle.Zertifikat.VerzeichnisAusgabeEinstellungen is not null)
      {
        ziel.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe()
                                                          {
                                                            Einstellungen = (VerzeichnisAusgabe.VerzeichnisEinstellungen)quelle.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.Clone(),
                                                          };
      }
      else
      {
        ziel.Zertifikat.VerzeichnisAusgabeEinstellungen = null;
      }
    }

    /// <summary>
    /// Passing true makes the prompt return after the configuration reload, without switching to
    /// the start page.
    /// </summary>
    public void ZeigeHinweisAufZertifizierungsantwortEinlesenAnExtern() => ZeigeHinweisAufZertifizierungsantwortEinlesenAn(true);

    // ----------------------------------

    private static void SetzeStatusAbfrage(Views.StatusAbfrageForm statusAbfrageForm)
    {
      // Eingabefokus aufbauen, damit man per Cursortaste die Elemente im Formular erreicht
      Hauptformular.panelMain.Select();
      statusAbfrageForm.Select();
    }

    // ----------------------------------

    private static void SetzeStartSeite(ref Views.StartseiteForm startseiteForm)
    {
	  // The Ag variant shows its own logo, and every other variant shows the other one.
	  Bitmap imageLogo = (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag) ? Solratia.dakota.Properties.Resources.solratia_ag : Solratia.dakota.Properties.Resources.solratia_le;
	  startseiteForm.picDakota.Image = imageLogo;

      startseiteForm.lblAktivesZertifikat.Text = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Bezeichnung;

      // A missing date shows a "never run" text, which the next step colors red. A set date is
      // shown as day.month.year.
      startseiteForm.lblLetztesStammdatenUpdate.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm is null ? "Stammdatenupdate wurde noch nie ausgeführt!" : string.Format(DakotaConstant.FormatProvider, "Stammdatenupdate zuletzt ausgeführt am: {0:dd.MM.yyyy}", FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm);

      if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm is null)
      {
        startseiteForm.lblLetztesStammdatenUpdate.ForeColor = Color.IndianRed;
      }


	  Bitmap imageLogoSolratia = Solratia.dakota.Properties.Resources.solratia_logo;
	  startseiteForm.picSolratia.Image = imageLogoSolratia;

      // Eingabefokus aufbauen, damit man per Cursortaste die Elemente im Formular erreicht
      Hauptformular.panelMain.Select();
      startseiteForm.Select();
      // The process button is selected last, so it holds the focus when the page appears.
      startseiteForm.cmdVerarbeiten.Select();
    }

    // ----------------------------------

    private static void PruefeRueckgemeldeteDateien()
    {
      // The flag is set before any other condition is checked, so the check runs at most once per
      // process. A first call outside dialog mode or in another function therefore prevents any
      // later check.
      if (RueckgemeldeteDateienGeprueft)
      {
        return;
      }

      RueckgemeldeteDateienGeprueft = true;

      // The scan happens only in dialog mode, for the Dakota program type, in the Starten
      // function, and with both options enabled.
      if (!FunktionenCore.ProgrammArgumente.DialogModus)
      {
        return;
      }

      if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Dakota)
      {
        return;
      }

      if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Starten)
      {
        return;
      }

      if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien)
      {
        return;
      }


      if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen)
      {
        return;
      }

      bool dateienVorhanden = false;
      var rueckgemeldeteDateien = new List<SucheRueckgemeldeteDateien>() { };

      // Three searches are made: every file in the subfolders of the decrypted output folder, and
      // the .qit.xml and .erg.xml files in the Extra folder.
      rueckgemeldeteDateien.Add(
        new SucheRueckgemeldeteDateien()
        {
          Verzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt,
          Muster = "*",
          NurInUnterVerzeichnissenSuchen = true,
        }
      );
      rueckgemeldeteDateien.Add(
        new SucheRueckgemeldeteDateien()
        {
          Verzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
          Muster = "*.qit.xml",
        }
      );
      rueckgemeldeteDateien.Add(
        new SucheRueckgemeldeteDateien()
        {
          Verzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
          Muster = "*.erg.xml",
        }
      );

      // Suche nach rückgemeldeten Dateien
      foreach (var rueckgemeldeteDatei in rueckgemeldeteDateien)
      {
        FunktionenCore.ProgrammLogger.Debug(string.Format(DakotaConstant.FormatProvider, "durchsuche \"{0}\" nach {1}-Dateien, die älter sind als {2} Tage", rueckgemeldeteDatei.Verzeichnis, rueckgemeldeteDatei.Muster, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls));
        try
        {
          // With NurInUnterVerzeichnissenSuchen, only the top-level subfolders are listed and each
          // is then searched recursively, so files lying directly in the decrypted output folder
          // are not counted. The other entries search their folder itself recursively.
          var verzeichnisse = rueckgemeldeteDatei.NurInUnterVerzeichnissenSuchen ? Directory.GetDirectories(rueckgemeldeteDatei.Verzeichnis, "*", SearchOption.TopDirectoryOnly) : new string[] { rueckgemeldeteDatei.Verzeichnis };

          foreach (var verzeichnis in verzeichnisse)
          {
            try
            {
              var qitDateien = Directory.GetFiles(verzeichnis, rueckgemeldeteDatei.Muster, SearchOption.AllDirectories);
              foreach (var qitDatei in qitDateien)
              {
                try
                {
                  var fi = new FileInfo(qitDatei);
                  // Age is compared strictly in days. With a limit of 7, a file last written 7.5
                  // days ago counts and one written 6.9 days ago does not. The first match ends
                  // the file, folder and search loops.
                  if ((DateTime.Now - fi.LastWriteTime).TotalDays > FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls)
                  {
                    dateienVorhanden = true;
                    break;
                  }
                }
                catch (Exception exception)
                {
                  // An unreadable file is logged and the scan goes on with the next file.
                  FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", qitDatei, exception.Message));
                }
              }
            }
            catch (Exception exception)
            {
              // A folder that cannot be searched is logged, and the remaining subfolders are still
              // scanned.
              FunktionenCore.ProgrammLogger.Warn("Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", verzeichnis, exception.Message);
            }

            if (dateienVorhanden)
            {
              break;
            }
          }
        }
        catch (Exception exception)
        {
          // This catches failures of the folder listing itself, for example a configured folder
          // that does not exist, and moves on to the next search entry.
          FunktionenCore.ProgrammLogger.Warn("Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", rueckgemeldeteDatei.Verzeichnis, exception.Message);
        }

        if (dateienVorhanden)
        {
          break;
        }
      }

      if (!dateienVorhanden)
      {
        return;
      }

      var text = string.Format(DakotaConstant.FormatProvider, "Auf Ihrem System befinden sich noch unbearbeitete Dateien!{0}{0}Diese Dateien werden Ihnen nach Auswahl von \"Journal\" angezeigt!", Environment.NewLine);

      // One message is shown at most, regardless of how many old files exist.
      MsgBox.Show(Hauptformular, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Prüfen rückgemeldeter Dateien", text);
    }

    // ----------------------------------


    private static void ZeigeHinweisAufZertifizierungsantwortEinlesenAn(bool externerAufruf)
    {
      // Unlike PruefeRueckgemeldeteDateien, this flag is set only when a prompt is actually shown,
      // so calls that find nothing pending do not block later ones.
      if (HinweisAufZertifizierungsantwortEinlesesenAngezeigt)
      {
        return;
      }

      if (!FunktionenCore.ProgrammArgumente.DialogModus)
      {
        return;
      }

      if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Dakota)
      {
        return;
      }

      // Only the Starten, Konfiguration and ZertifikatsVerwaltung functions may show the prompt.
      if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Starten
          && FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Konfiguration
          && FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.ZertifikatsVerwaltung)
      {
        return;
      }

      // retval stays Fehlercode until at least one answer is read with ExitCode left at OK. Later
      // failures do not turn it back.
      var retvalDefault = (int)DakotaExitCodes.Fehlercode;
      var retval = retvalDefault;

      // Punkt 6.2.8.3
      bool fehlerGemeldet = true;
      var antwortEingelesen = new List<string>();
      // Each pass scans a list of non-deleted certificates whose answer has arrived. Accepting a
      // prompt reads that answer and starts a new pass, because reading may change the
      // configuration. The IDs already asked, compared case-insensitively, are skipped, so each ID
      // is asked at most once. The loop ends after a pass in which nothing was accepted. For
      // example, with A and B pending, A is accepted in pass one, and in pass two A is skipped, B
      // is declined, and the loop ends.
      while (fehlerGemeldet)
      {
        fehlerGemeldet = false;

        foreach (var zert in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.FindAll(x => !x.IstGeloescht && x.Antrag.CertificateStatus == CertificateStatus.ZertifizierungsAntwortErhalten).ToList<Zertifikat>())
        {
          // 2.5.2.5.2.11  ID Grundlage des Antrags
          if (!antwortEingelesen.Any<string>(id => string.Compare(id, zert.Antrag.Id, StringComparison.OrdinalIgnoreCase) == 0))
          {
            HinweisAufZertifizierungsantwortEinlesesenAngezeigt = true;
            antwortEingelesen.Add(zert.Antrag.Id);

            var text = string.Format(DakotaConstant.FormatProvider, "Sie haben am {0:dd.MM.yyyy HH:mm:ss} einen Zertifizierungsantrag für {1} {2} gestellt!{3}{3}Wollen Sie jetzt die Zertifizierungsantwort einlesen?", zert.Antrag.AntragGestelltAm, Solratia.dakota.Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), zert.Antrag.Id, Environment.NewLine);

            if (MsgBox.Show(Hauptformular, MessageBoxIcon.Question, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsantwort einlesen", text, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
              var zertifizierungsAntwortEinlesen = new ZertifizierungsAntwortEinlesen(false);
              // The answer is read with an empty first argument and the matching certificate. Its
              // outcome is judged only through Environment.ExitCode afterwards.
              zertifizierungsAntwortEinlesen.Einlesen(string.Empty, zert);

              if (System.Environment.ExitCode == (int)DakotaExitCodes.OK
                  && retval == (int) DakotaExitCodes.Fehlercode)
              {
                retval = (int)DakotaExitCodes.OK;
              }

              fehlerGemeldet = true;
              break;
            }
          }
        }
      }

      // When no answer was read successfully, the exit code becomes Fehlercode only if at least
      // one prompt was shown. With nothing pending, the existing exit code is left as it is.
      if (retval != (int)DakotaExitCodes.OK)
      {
        if (antwortEingelesen.Count > 0)
        {
          System.Environment.ExitCode = retval;
        }

        return;
      }

      System.Environment.ExitCode = (int)DakotaExitCodes.OK;

      // Konfiguration neu laden
      var ladeFehlender = string.Empty;
      // After a successful read the configuration is loaded again. If that fails, the user is told
      // why and the program is ended through the menu.
      if (!FunktionenCore.LeseKonfiguration(out ladeFehlender))
      {
        var text = string.Format(DakotaConstant.FormatProvider, "Die Konfiguration konnte nicht gelesen werden!{0}{1}{0}{0}{2} wird jetzt beendet!", Environment.NewLine, ladeFehlender, Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
        MsgBox.Show(MessageBoxIcon.Exclamation, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Konfiguration lesen", text);
        MenueSteuerung(MenueSelection.Beenden);
        return;
      }

      // A run that started in Konfiguration or ZertifikatsVerwaltung continues as a normal Dakota
      // start from here on.
      FunktionenCore.ProgrammArgumente.Programmtyp = ProgramKind.Dakota;
      FunktionenCore.ProgrammArgumente.Programmfunktion = ProgramFunction.Starten;

      if (externerAufruf) { return; }

      // Punkt 6.2.8.5 Startseite aufrufen
      MenueAuswahl = MenueSelection.Unbekannt;
      MenueSteuerung(MenueSelection.Startseite);
    }
  }
}
