/*
 * Validates the contents of several settings dialogs before they are accepted, with one Pruefe
 * method per dialog that returns true to accept and false to reject. Each method trims the form's
 * text boxes and then walks its fields in a fixed order. It stops at the first problem, shows a
 * message box with the form as owner and selects the offending text box. Directory fields follow a
 * shared sequence: a non-empty check that is skipped in processing-simulation mode, then a
 * VerzeichnisPruefen call for the matching VerzeichnisEnum kind and the configured installation
 * type, then DeleteDirectory calls on the path when it fails or when it did not exist beforehand.
 * Where a configured directory is being replaced, the user is asked to confirm if it still holds
 * files.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;

namespace SOLRATIA.dakota
{
  public partial class DakotaGui
  {
    private partial class EinstellungsFormulare
    {
      /// <summary>
      /// Get-only, so the list reference can only be assigned from a constructor or initializer of
      /// this class; none of the checks here read it.
      /// </summary>
      public List<EinstellungsFormular> Formulare { get; }

      /// <summary>
      /// Checks the encryption settings: the data directory first, then the Bcc address list, which
      /// on success is written back to txtBcc in normalized form.
      /// </summary>
      private static bool PruefeEinstellungenVerschluesseln(EinstellungenVerschluesselnForm einstellungenVerschluesselnForm)
      {
        // Trimming comes first so that a box holding only spaces counts as empty in the
        // IsNullOrEmpty checks below.
        Formular.TextBoxTrim(einstellungenVerschluesselnForm);

        string hinweis;

        // In Verarbeitungssimulation mode an empty path is let through here, but it still goes on
        // to VerzeichnisPruefen below.
        if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Verarbeitungssimulation && string.IsNullOrEmpty(einstellungenVerschluesselnForm.txtVerzeichnis.Text))
        {
          hinweis = "Geben Sie das Datenverzeichnis an oder wählen Sie eines aus!";
          MsgBox.Show(einstellungenVerschluesselnForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenVerschluesselnForm.txtVerzeichnis.Select();
          return false;
        }

        // Captured before VerzeichnisPruefen runs, so it reflects whether the path existed before
        // the check, not after it.
        var istNeu = !System.IO.Directory.Exists(einstellungenVerschluesselnForm.txtVerzeichnis.Text);

        string fehler;
        // fehler carries the reason for rejection and is appended to the message shown to the
        // user.
        if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenVerschluesselnForm.txtVerzeichnis.Text, Verzeichnis.VerzeichnisEnum.Daten, FunktionenCore.Konfiguration.InstallationsTyp, out fehler))
        {
          hinweis = "Das Datenverzeichnis ist nicht zulässig! " + fehler;
          MsgBox.Show(einstellungenVerschluesselnForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenVerschluesselnForm.txtVerzeichnis.Select();
          Helper.DeleteDirectory(einstellungenVerschluesselnForm.txtVerzeichnis.Text, false);
          return false;
        }

        // Only a path that did not exist before the check is passed to DeleteDirectory here; a
        // directory that was already present is left alone once it passes.
        if (istNeu)
          Helper.DeleteDirectory(einstellungenVerschluesselnForm.txtVerzeichnis.Text, false);

        // The prompt only appears when the configured data directory exists and the new path
        // differs from it. The comparison ignores case, so changing "C:\Daten" to "c:\daten"
        // counts as unchanged and asks nothing.
        if (System.IO.Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten) && string.Compare(einstellungenVerschluesselnForm.txtVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, StringComparison.OrdinalIgnoreCase) != 0)
        {
          try
          {
            // GetFiles with "*" lists only files directly inside the directory, so a directory
            // holding nothing but subdirectories yields zero and no prompt.
            if (System.IO.Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "*").Length > 0)
            {
              hinweis = string.Format(StringHelper.FormatProvider, "Im aktuellen Datenverzeichnis \"{0}\" befinden sich noch unverarbeitete Dateien! Wollen Sie das Datenverzeichnis trotzdem ändern?", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten);
              // Button2 makes "No" the default, so pressing Enter keeps the old directory and
              // rejects the input.
              if (MsgBox.Show(einstellungenVerschluesselnForm, MessageBoxIcon.Question, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
              {
                einstellungenVerschluesselnForm.txtVerzeichnis.Select();
                return false;
              }
            }
          }
          catch (Exception ex)
          {
            // A failure to list the old directory is only logged as a warning; validation then
            // continues as if the user had confirmed the change.
            FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, ex.Message));
          }
        }

        // An empty address list is only an error when the Bcc checkbox is ticked; the label text
        // is added to the message as guidance.
        if (einstellungenVerschluesselnForm.chkBcc.Checked && string.IsNullOrEmpty(einstellungenVerschluesselnForm.txtBcc.Text))
        {
          hinweis = "Geben Sie die E-Mail-Adressen an! " + einstellungenVerschluesselnForm.lblBcc.Text;
          MsgBox.Show(einstellungenVerschluesselnForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenVerschluesselnForm.txtBcc.Select();
          return false;
        }

        string[] kommunikationsPartner = einstellungenVerschluesselnForm.txtBcc.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        string eMailAdressen = string.Empty;
        foreach (string adresseString in kommunikationsPartner)
        {
          var adresse = new EmailAdresse(adresseString);

          var pruefErgebnis = adresse.IstGueltig;
          // Leer and Ungueltig reject the whole input at the first bad address; PruefHinweis adds
          // the specific reason.
          if (pruefErgebnis == EmailAdresse.PruefErgebnisEnum.Leer || pruefErgebnis == EmailAdresse.PruefErgebnisEnum.Ungueltig)
          {
            hinweis = string.Format(StringHelper.FormatProvider, "Die E-Mail-Adresse \"{0}\" ist ungültig! {1}", adresse.Adresse, adresse.PruefHinweis);
            MsgBox.Show(einstellungenVerschluesselnForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
            einstellungenVerschluesselnForm.txtBcc.Select();
            return false;
          }

          // Umlaute is a soft failure: answering Yes keeps the address and the loop moves on to
          // the next one, while No rejects the input.
          if (pruefErgebnis == EmailAdresse.PruefErgebnisEnum.Umlaute)
          {
            hinweis = string.Format(StringHelper.FormatProvider, "Die E-Mail-Adresse \"{0}\"enthält Umlaute!{1}{1}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{1}{1}Wollen Sie die E-Mail-Adresse dennoch übernehmen?", adresse.Adresse, Environment.NewLine);
            if (MsgBox.Show(einstellungenVerschluesselnForm, MessageBoxIcon.Question, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis, MessageBoxButtons.YesNo) == DialogResult.No)
            {
              einstellungenVerschluesselnForm.txtBcc.Select();
              return false;
            }
          }

          // Builds a ';'-separated list from adresse.Adresse values without a leading or trailing
          // separator; for two accepted entries the result is "first;second".
          if (!string.IsNullOrEmpty(eMailAdressen))
            eMailAdressen += ";";
          eMailAdressen += adresse.Adresse;
        }
        // Written back only after every address has passed, so a rejected input leaves the box as
        // the user typed it, apart from trimming.
        einstellungenVerschluesselnForm.txtBcc.Text = eMailAdressen;

        return true;
      }

      /// <summary>
      /// Checks the decryption settings: first the input directory for encrypted files, which has
      /// the remaining-files prompt, then the output directory for decrypted files, which has no
      /// such prompt.
      /// </summary>
      private static bool PruefeEinstellungenEntschluesseln(EinstellungenEntschluesselnForm einstellungenEntschluesselnForm)
      {
        Formular.TextBoxTrim(einstellungenEntschluesselnForm);

        string hinweis;
        string fehler;

        if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Verarbeitungssimulation && string.IsNullOrEmpty(einstellungenEntschluesselnForm.txtEingangsVerzeichnis.Text))
        {
          hinweis = "Geben Sie das Eingangsverzeichnis für verschlüsselte Dateien an oder wählen Sie eines aus!";
          MsgBox.Show(einstellungenEntschluesselnForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenEntschluesselnForm.txtEingangsVerzeichnis.Select();
          return false;
        }

        // As in the other checks, existence is captured before VerzeichnisPruefen so that a newly
        // named path can be handed to DeleteDirectory after it passes.
        var istNeuEingang = !System.IO.Directory.Exists(einstellungenEntschluesselnForm.txtEingangsVerzeichnis.Text);
        if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenEntschluesselnForm.txtEingangsVerzeichnis.Text, Verzeichnis.VerzeichnisEnum.EingangVerschluesselt, FunktionenCore.Konfiguration.InstallationsTyp, out fehler))
        {
          hinweis = "Das Eingangsverzeichnis für verschlüsselte Dateien ist nicht zulässig! " + fehler;
          MsgBox.Show(einstellungenEntschluesselnForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenEntschluesselnForm.txtEingangsVerzeichnis.Select();
          Helper.DeleteDirectory(einstellungenEntschluesselnForm.txtEingangsVerzeichnis.Text, false);
          return false;
        }

        if (istNeuEingang)
          Helper.DeleteDirectory(einstellungenEntschluesselnForm.txtEingangsVerzeichnis.Text, false);

        // The prompt compares against the configured EingangVerschluesselt directory; an unchanged
        // path (ignoring case) or a missing old directory skips it.
        if (System.IO.Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt) && string.Compare(einstellungenEntschluesselnForm.txtEingangsVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt, StringComparison.OrdinalIgnoreCase) != 0)
        {
          try
          {
            if (System.IO.Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt, "*").Length > 0)
            {
              hinweis = string.Format(StringHelper.FormatProvider, "Im aktuellen Eingangsverzeichnis für verschlüsselte Dateien \"{0}\" befinden sich noch unverarbeitete Dateien! Wollen Sie das Eingangsverzeichnis für verschlüsselte Dateien trotzdem ändern?", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt);
              if (MsgBox.Show(einstellungenEntschluesselnForm, MessageBoxIcon.Question, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
              {
                einstellungenEntschluesselnForm.txtEingangsVerzeichnis.Select();
                return false;
              }
            }
          }
          catch (Exception ex)
          {
            FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt, ex.Message));
          }
        }

        // The output directory is only checked once the input directory has passed, so at most one
        // message is shown per attempt.
        if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Verarbeitungssimulation && string.IsNullOrEmpty(einstellungenEntschluesselnForm.txtAusgangsVerzeichnis.Text))
        {
          hinweis = "Geben Sie das Ausgangsverzeichnis für entschlüsselte Dateien an oder wählen Sie eines aus!";
          MsgBox.Show(einstellungenEntschluesselnForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenEntschluesselnForm.txtAusgangsVerzeichnis.Select();
          return false;
        }

        var istNeuAusgang = !System.IO.Directory.Exists(einstellungenEntschluesselnForm.txtAusgangsVerzeichnis.Text);
        if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenEntschluesselnForm.txtAusgangsVerzeichnis.Text, Verzeichnis.VerzeichnisEnum.AusgangEntschluesselt, FunktionenCore.Konfiguration.InstallationsTyp, out fehler))
        {
          hinweis = "Das Ausgangsverzeichnis für entschlüsselte Dateien ist nicht zulässig! " + fehler;
          MsgBox.Show(einstellungenEntschluesselnForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenEntschluesselnForm.txtAusgangsVerzeichnis.Select();
          Helper.DeleteDirectory(einstellungenEntschluesselnForm.txtAusgangsVerzeichnis.Text, false);
          return false;
        }

        if (istNeuAusgang)
          Helper.DeleteDirectory(einstellungenEntschluesselnForm.txtAusgangsVerzeichnis.Text, false);

        return true;
      }

      /// <summary>
      /// Only trims the text boxes; this dialog has no field that can make it fail, so the result
      /// is always true.
      /// </summary>
      private static bool PruefeEinstellungenStammdatenUpdate(EinstellungenStammdatenUpdateForm einstellungenStammdatenUpdateForm)
      {
        Formular.TextBoxTrim(einstellungenStammdatenUpdateForm);

        return true;
      }

      /// <summary>
      /// Checks the eXTra directory of the communication server dialog. It follows the same
      /// sequence as the data directory check but has no e-mail handling.
      /// </summary>
      private bool PruefeEinstellungenKommunikationsserver(EinstellungenKommunikationsserverForm einstellungenKommunikationsserverForm)
      {
        // For the DakotaStammdatenPortal variant the dialog is accepted at once, before trimming,
        // so none of its fields are checked.
        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaStammdatenPortal)
          return true;

        Formular.TextBoxTrim(einstellungenKommunikationsserverForm);

        string hinweis;

        if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Verarbeitungssimulation && string.IsNullOrEmpty(einstellungenKommunikationsserverForm.txtVerzeichnis.Text))
        {
          hinweis = "Geben Sie das eXTra-Verzeichnis an oder wählen Sie eines aus!";
          MsgBox.Show(einstellungenKommunikationsserverForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenKommunikationsserverForm.txtVerzeichnis.Select();
          return false;
        }

        var istNeu = !System.IO.Directory.Exists(einstellungenKommunikationsserverForm.txtVerzeichnis.Text);

        string fehler;
        if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenKommunikationsserverForm.txtVerzeichnis.Text, Verzeichnis.VerzeichnisEnum.Extra, FunktionenCore.Konfiguration.InstallationsTyp, out fehler))
        {
          hinweis = "Das eXTra-Verzeichnis ist nicht zulässig! " + fehler;
          MsgBox.Show(einstellungenKommunikationsserverForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenKommunikationsserverForm.txtVerzeichnis.Select();
          Helper.DeleteDirectory(einstellungenKommunikationsserverForm.txtVerzeichnis.Text, false);
          return false;
        }

        if (istNeu)
          Helper.DeleteDirectory(einstellungenKommunikationsserverForm.txtVerzeichnis.Text, false);

        // This prompt warns about any remaining files rather than unprocessed ones, but the
        // decision logic is the same as in the other prompts, with "No" as the default answer.
        if (System.IO.Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra) && string.Compare(einstellungenKommunikationsserverForm.txtVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, StringComparison.OrdinalIgnoreCase) != 0)
        {
          try
          {
            if (System.IO.Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, "*").Length > 0)
            {
              hinweis = string.Format(StringHelper.FormatProvider, "Im aktuellen eXTra-Verzeichnis \"{0}\" befinden sich noch Dateien! Wollen Sie das eXTra-Verzeichnis trotzdem ändern?", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra);
              if (MsgBox.Show(einstellungenKommunikationsserverForm, MessageBoxIcon.Question, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
              {
                einstellungenKommunikationsserverForm.txtVerzeichnis.Select();
                return false;
              }
            }
          }
          catch (Exception ex)
          {
            FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, ex.Message));
          }
        }

        return true;
      }

      /// <summary>
      /// Checks the backup directory for presence, runs VerzeichnisPruefen with kind Sicherung and
      /// calls DeleteDirectory for a path that was new; there is no prompt about files in the old
      /// backup directory.
      /// </summary>
      private static bool PruefeEinstellungenSicherung(EinstellungenSicherungForm einstellungenSicherungForm)
      {
        Formular.TextBoxTrim(einstellungenSicherungForm);

        string hinweis;

        if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Verarbeitungssimulation && string.IsNullOrEmpty(einstellungenSicherungForm.txtVerzeichnis.Text))
        {
          hinweis = "Geben Sie das Sicherungsverzeichnis an oder wählen Sie eines aus!";
          MsgBox.Show(einstellungenSicherungForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenSicherungForm.txtVerzeichnis.Select();
          return false;
        }

        var istNeu = !System.IO.Directory.Exists(einstellungenSicherungForm.txtVerzeichnis.Text);

        string fehler;
        if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenSicherungForm.txtVerzeichnis.Text, Verzeichnis.VerzeichnisEnum.Sicherung, FunktionenCore.Konfiguration.InstallationsTyp, out fehler))
        {
          hinweis = "Das Sicherungsverzeichnis ist nicht zulässig! " + fehler;
          MsgBox.Show(einstellungenSicherungForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenSicherungForm.txtVerzeichnis.Select();
          Helper.DeleteDirectory(einstellungenSicherungForm.txtVerzeichnis.Text, false);
          return false;
        }

        if (istNeu)
          Helper.DeleteDirectory(einstellungenSicherungForm.txtVerzeichnis.Text, false);

        return true;
      }

      /// <summary>
      /// Checks the further settings dialog, whose log and dispatch directories are only validated
      /// in expert mode.
      /// </summary>
      private bool PruefeEinstellungenWeitere(EinstellungenWeitereForm einstellungenWeitereForm)
      {
        // Outside expert mode the method returns true before trimming, so whatever the boxes hold
        // is accepted without any check.
        if (!ExpertenModus)
          return true;

        Formular.TextBoxTrim(einstellungenWeitereForm);

        string hinweis;

        if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Verarbeitungssimulation && string.IsNullOrEmpty(einstellungenWeitereForm.txtProtokollVerzeichnis.Text))
        {
          hinweis = "Geben Sie das Protokollverzeichnis an oder wählen Sie eines aus!";
          MsgBox.Show(einstellungenWeitereForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenWeitereForm.txtProtokollVerzeichnis.Select();
          return false;
        }

        // The log directory is fully checked, including the DeleteDirectory call for a new path,
        // before the dispatch directory is looked at; a failure here stops before the second
        // field.
        var istNeuProtokoll = !System.IO.Directory.Exists(einstellungenWeitereForm.txtProtokollVerzeichnis.Text);

        string fehler;
        if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenWeitereForm.txtProtokollVerzeichnis.Text, Verzeichnis.VerzeichnisEnum.Protokoll, FunktionenCore.Konfiguration.InstallationsTyp, out fehler))
        {
          hinweis = "Das Protokollverzeichnis ist nicht zulässig! " + fehler;
          MsgBox.Show(einstellungenWeitereForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenWeitereForm.txtProtokollVerzeichnis.Select();
          Helper.DeleteDirectory(einstellungenWeitereForm.txtProtokollVerzeichnis.Text, false);
          return false;
        }

        if (istNeuProtokoll)
          Helper.DeleteDirectory(einstellungenWeitereForm.txtProtokollVerzeichnis.Text, false);

        // The same simulation exemption applies to the dispatch directory, so in
        // Verarbeitungssimulation both paths may be empty when they reach VerzeichnisPruefen.
        if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Verarbeitungssimulation && string.IsNullOrEmpty(einstellungenWeitereForm.txtVersandVerzeichnis.Text))
        {
          hinweis = "Geben Sie das Versandverzeichnis an oder wählen Sie eines aus!";
          MsgBox.Show(einstellungenWeitereForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenWeitereForm.txtVersandVerzeichnis.Select();
          return false;
        }

        // fehler is reused from the log directory check, but the out parameter is assigned again
        // by this call, so no earlier reason leaks into the message.
        var istNeuVersand = !System.IO.Directory.Exists(einstellungenWeitereForm.txtVersandVerzeichnis.Text);

        if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenWeitereForm.txtVersandVerzeichnis.Text, Verzeichnis.VerzeichnisEnum.Versand, FunktionenCore.Konfiguration.InstallationsTyp, out fehler))
        {
          hinweis = "Das Versandverzeichnis ist nicht zulässig! " + fehler;
          MsgBox.Show(einstellungenWeitereForm, MessageBoxIcon.Asterisk, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", hinweis);
          einstellungenWeitereForm.txtVersandVerzeichnis.Select();
          Helper.DeleteDirectory(einstellungenWeitereForm.txtVersandVerzeichnis.Text, false);
          return false;
        }

        if (istNeuVersand)
          Helper.DeleteDirectory(einstellungenWeitereForm.txtVersandVerzeichnis.Text, false);

        return true;
      }
    }
  }
}
