/*
 * Handles three screen workflows: reading an Annahmestellen certificate file, importing a backup,
 * and listing result files in a grid. For the certificate file, a path from the text box or the
 * file dialog is checked by AnnahmeStellenDateiGueltig (extension, then size). It is then handed
 * to a StammdatenUpdate, and for DAV versions a "Zusatz" file from the system directory is added.
 * The backup import uses the dialog's FileOk handler to store the label and id, runs two
 * progress-form passes (target directory, then restore), asks for a name, and refreshes
 * registration and master data. The result-file view reads the entries, fills and sorts the grid,
 * then wires the ribbon and grid events.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1Ribbon;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using Solratia.dakota;
using Solratia.dakota.Views;
using Solratia.dakota.Konfiguration;
using System.Collections.Generic;
using Solratia.dakota.VerzeichnisAusgabe;
using Solratia.dakota.Protokoll;
using Solratia.dakota.Http;
using Solratia.StammdatenServer;
using Solratia.dakota.ZertifizierungsAntrag;
using Solratia.dakota.Kommunikation;
namespace Solratia.dakota {
  public partial class DakotaGui {
    ///<summary>Allgemeines</summary>
    public partial class AnnahmeStellen {
      /// <summary>
      /// Führt den Kompletten Ablauf der Verarbeitung einer Zertifikatsdatei aus.
      /// </summary>
      private void VerarbeiteZertifikatsDatei(
        Solratia.dakota.Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm,
        Form owner = null) {
        // Holds exactly one path in either branch; it is passed by ref to
        // LadeZertifikatsDateiHerunter, so the update call gets whatever list that call leaves
        // behind.
        List<string> dateiPfade;

        // If the text box already names an existing, non-empty file with the right extension, no
        // dialog is shown; otherwise the shared dialog is set up and opened.
        if (!IsValidAnnahmeStellenFile(annahmeStellenEinlesenForm)) {
          SetAnnahmeStellenEinlesenForm(ref annahmeStellenEinlesenForm);

          // Cancel returns before Arbeite or the exit code are touched. A file accepted here has
          // already passed AnnahmeStellenDateiGueltig through the FileOk handler.
          if (annahmeStellenEinlesenForm.openFileDialog.ShowDialog(annahmeStellenEinlesenForm)
            == DialogResult.Cancel) {
            return;
          }
          annahmeStellenEinlesenForm.txtDatei.Text =
            annahmeStellenEinlesenForm.openFileDialog.FileName;
          annahmeStellenEinlesenForm.txtDatei.Refresh();

          dateiPfade = new List<string> {
            annahmeStellenEinlesenForm.openFileDialog.FileName
          };
        }
        else {
          dateiPfade = new List<string> {
            annahmeStellenEinlesenForm.txtDatei.Text
          };
        }
        // Arbeite stays true for the whole processing; each of the three exits below sets it back
        // to false.
        annahmeStellenEinlesenForm.Arbeite = true;
        // The same temporary directory is used by the main file and by ProcessAdditionalFile.
        string tempVerzeichnis = Helper.GetTempDirectory();

        StammdatenUpdate stammdatenUpdate = new StammdatenUpdate();
        Solratia.dakota.StammdatenUpdate.LadeZertifikatsDateiHerunter(ref dateiPfade);
        string err;

        // On failure err is shown to the user and written to the log as a warning.
        if (!stammdatenUpdate.VerarbeiteZertifikatsDatei(
          dateiPfade,
          // 150/07
          FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
          string.Empty, // 152/07
          tempVerzeichnis,
          out err)) {

          annahmeStellenEinlesenForm.Arbeite = false;
          MsgBox.Show(annahmeStellenEinlesenForm, err, FunktionenCore.ProgrammTitel,
            TaskDialogCommonIcon.Warning, "Annahmestellen einlesen", err);
          FunktionenCore.ProgrammLogger.Warn(err);
          // Exit code 6 is set only outside api mode; in api mode the process exit code is left
          // unchanged. Both failure paths use the same code.
          if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.api) {
            Environment.ExitCode = 6;
          }
          return; // 147/04
        }

        // The additional file is tried only after the main file succeeded; ProcessAdditionalFile
        // shows its own message, so none is shown here.
        if (!ProcessAdditionalFile(annahmeStellenEinlesenForm, stammdatenUpdate, tempVerzeichnis)) {
          annahmeStellenEinlesenForm.Arbeite = false;
          if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.api) {
            Environment.ExitCode = 6;
          }
          return;
        }
        annahmeStellenEinlesenForm.Arbeite = false;
        MsgBox.Show(annahmeStellenEinlesenForm,
          "Die Annahmestellendatei wurde erfolgreich eingelesen!",
          FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
          "Annahmestellen einlesen", "Die Annahmestellendatei wurde erfolgreich eingelesen!");
        // owner is optional; when given, it is closed with OK only on the success path.
        if (owner != null) {
          owner.DialogResult = DialogResult.OK;
          owner.Close();
        }
      }

      /// <summary>
      /// Liest bei DAV-Versionen zusätzlich die Zusatzdatei aus dem Systemverzeichnis ein,
      /// sofern sie vorhanden ist.
      /// </summary>
      private bool ProcessAdditionalFile(
        Solratia.dakota.Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm,
        StammdatenUpdate stammdatenUpdate, string verzeichnis) {
        // Non-DAV versions return true, which the caller treats as success.
        if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion) {
          return true;
        }
        // Gives "Zusatz.agv" for the Agv variant and "Zusatz.key" for every other variant.
        string dateiname = "Zusatz" + (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agv
          ? ".agv"
          : ".key");

        string dateiPfad = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, dateiname);

        // A missing Zusatz file is not an error; the method then returns true.
        if (File.Exists(dateiPfad)) {
          var dateiPfade = new List<string> { dateiPfad };
          string err;

          // Uses AddZertifikatsDatei on the same StammdatenUpdate instance and temp directory that
          // processed the main file.
          if (!stammdatenUpdate.AddZertifikatsDatei(
              dateiPfade, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
              string.Empty, verzeichnis, out err)) {
            annahmeStellenEinlesenForm.Arbeite = false;
            MsgBox.Show(annahmeStellenEinlesenForm, err, FunktionenCore.ProgrammTitel,
              TaskDialogCommonIcon.Warning, "Annahmestellen einlesen", err);
            FunktionenCore.ProgrammLogger.Warn(err);
            return false;
          }
        }
        return true;
      }

      /// <summary>
      /// Prüft, ob die im Textfeld angegebene Datei existiert und eine gültige
      /// Annahmestellendatei ist.
      /// </summary>
      private bool IsValidAnnahmeStellenFile(Solratia.dakota.Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm) {
        // The && chain stops early, so the extension and size checks run only for a non-empty path
        // to an existing file; the error text is discarded.
        return !string.IsNullOrEmpty(annahmeStellenEinlesenForm.txtDatei.Text)
          && File.Exists(annahmeStellenEinlesenForm.txtDatei.Text)
          && AnnahmeStellenDateiGueltig(annahmeStellenEinlesenForm.txtDatei.Text, out string err);
      }

      /// <summary>
      /// Prepares the shared dialog. The FileOk handler is removed before it is added, so repeated
      /// calls leave one subscription and the handler runs once per accepted file.
      /// </summary>
      private void SetAnnahmeStellenEinlesenForm(ref Solratia.dakota.Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm) {
        annahmeStellenEinlesenForm.openFileDialog.Title = "Wählen Sie die Annahmestellendatei aus, die Sie einlesen wollen.";
        annahmeStellenEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
        annahmeStellenEinlesenForm.openFileDialog.FileName = string.Empty;
        annahmeStellenEinlesenForm.openFileDialog.ShowReadOnly = false;
        annahmeStellenEinlesenForm.openFileDialog.AutoUpgradeEnabled = true;
        annahmeStellenEinlesenForm.openFileDialog.FileOk
          -= AnnahmeStellenDateiOk;
        annahmeStellenEinlesenForm.openFileDialog.FileOk +=
          AnnahmeStellenDateiOk;
        // For Agv the result is "Annahmestellendatei (*.agv)|*.agv", a single filter pair, so
        // FilterIndex 1 (1-based) selects it.
        string filter = "Annahmestellendatei ";      // 152/08
        filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agv
          ? "(*.agv)"
          : "(*.key)";
        filter += "|";
        filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agv
          ? "*.agv"
          : "*.key";
        annahmeStellenEinlesenForm.openFileDialog.Filter = filter;
        annahmeStellenEinlesenForm.openFileDialog.FilterIndex = 1;
      }

      /// <summary>
      /// Same dialog setup as SetAnnahmeStellenEinlesenForm but with another title. The chosen path
      /// goes to the form's ReadZertifikatsDatei instead of a StammdatenUpdate.
      /// </summary>
      private void AddZertifikatsDatei(Solratia.dakota.Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm) {
        List<string> dateiPfade;
        if (string.IsNullOrEmpty(annahmeStellenEinlesenForm.txtDatei.Text) || !File.Exists(annahmeStellenEinlesenForm.txtDatei.Text) ||
          !AnnahmeStellenDateiGueltig(annahmeStellenEinlesenForm.txtDatei.Text, out string err)) {
          annahmeStellenEinlesenForm.openFileDialog.Title = "Wählen Sie die Annahmestellendatei aus, deren Schlüssel Sie hinzufügen wollen.";
          annahmeStellenEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
          annahmeStellenEinlesenForm.openFileDialog.FileName = string.Empty;
          annahmeStellenEinlesenForm.openFileDialog.ShowReadOnly = false;
          annahmeStellenEinlesenForm.openFileDialog.AutoUpgradeEnabled = true;
          annahmeStellenEinlesenForm.openFileDialog.FileOk -= AnnahmeStellenDateiOk;
          annahmeStellenEinlesenForm.openFileDialog.FileOk += AnnahmeStellenDateiOk;
          string filter = "Annahmestellendatei ";      // 152/08
          filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agv
            ? "(*.agv)"
            : "(*.key)";
          filter += "|";
          filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agv
            ? "*.agv"
            : "*.key";
          annahmeStellenEinlesenForm.openFileDialog.Filter = filter;
          annahmeStellenEinlesenForm.openFileDialog.FilterIndex = 1;
          if (annahmeStellenEinlesenForm.openFileDialog.ShowDialog(annahmeStellenEinlesenForm) == DialogResult.Cancel) {
            return;
          }
          annahmeStellenEinlesenForm.txtDatei.Text = annahmeStellenEinlesenForm.openFileDialog.FileName;
          annahmeStellenEinlesenForm.txtDatei.Refresh();
          dateiPfade = new List<string> { annahmeStellenEinlesenForm.openFileDialog.FileName };
        } else {
          dateiPfade = new List<string> { annahmeStellenEinlesenForm.txtDatei.Text };
        }
        // Arbeite is set true here and not reset in this method; only the first list entry is
        // passed on.
        annahmeStellenEinlesenForm.Arbeite = true;
        annahmeStellenEinlesenForm.ReadZertifikatsDatei(dateiPfade[0]);
      }

      /// <summary>
      /// Checks the extension first, then the file length. Example in the Key variant: "daten.Key"
      /// passes because the comparison ignores case, while "daten.agv" fails with a message naming
      /// the variant.
      /// </summary>
      public bool AnnahmeStellenDateiGueltig(string datei, out string err) {
        err = string.Empty;
        string ext = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agv
          ? ".AGV"
          : ".KEY";

        if (string.Compare(Path.GetExtension(datei), ext,
          StringComparison.OrdinalIgnoreCase) != 0) {
          err = string.Format(DakotaConstant.FormatProvider,
            "Dies ist keine Annahmestellendatei von {0}!", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
          return false;
        }

        // A missing or inaccessible file makes the FileInfo access throw; the exception is caught
        // and its message is added to err.
        try {
          var fileInfo = new FileInfo(datei);

          // Zero-byte files are rejected even when the extension matches.
          if (fileInfo.Length == 0) {
            err = string.Format(DakotaConstant.FormatProvider,
              "Die Annahmestellendatei \"{0}\" ist nicht zulässig, da sie leer ist!", datei);
            return false;
          }
        }
        catch (Exception ex) {
          err = string.Format(DakotaConstant.FormatProvider,
            "Die Dateiinformation der Annahmestellendatei \"{0}\" kann nicht ermittelt werden! {1}",
            datei, ex.Message);
          return false;
        }
        return true;
      }

      /// <summary>
      /// Runs when the user confirms the dialog, before it closes. Setting e.Cancel keeps the
      /// dialog open so another file can be picked.
      /// </summary>
      private void AnnahmeStellenDateiOk(object sender, CancelEventArgs e) {
        Cursor.Current = Cursors.WaitCursor;
        var openFileDialog = (OpenFileDialog)sender;
        // A null sender casts to null and ends the handler here.
        if (openFileDialog == null) {
          return;
        }
        string datei = openFileDialog.FileName;
        // Stores the full file path, not its folder, and does so even when the file is then
        // rejected.
        FunktionenCore.LetztesExplorerVerzeichnis = datei;
        if (AnnahmeStellenDateiGueltig(datei, out string err)) { // 152/07
          Cursor.Current = Cursors.Default;
        }
        else {
          MsgBox.Show(AnnahmeStellenEinlesenFormular, MessageBoxIcon.Asterisk, err,
            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
            "Annahmestellen einlesen", err);
          e.Cancel = true;
        }
      }
    }


    ///<summary>Importieren einer Sicherung</summary>
    public class SicherungImportieren {
      /// <summary>
      /// owner is the parent of every dialog and message this class shows; the file dialog is
      /// supplied by the caller.
      /// </summary>
      private readonly Form owner;
      private readonly OpenFileDialog openFileDialog;
      /// <summary>
      /// Label and id are set by the FileOk handler from the Restore check and read by Importiere
      /// after the dialog closes; this shared state links the two methods.
      /// </summary>
      private string BezeichnungDesZertifikats { get; set; }
      private string IdDesZertifikats { get; set; }

      public SicherungImportieren(Form owner, OpenFileDialog openFileDialog) {
        this.owner = owner;
        // The validation handler is attached only when a dialog is given; removing it first keeps
        // at most one subscription of this instance's handler.
        if (openFileDialog == null) {
          return;
        }
        this.openFileDialog = openFileDialog;
        this.openFileDialog.FileOk -= BackupDateiGueltig;
        this.openFileDialog.FileOk += BackupDateiGueltig;
      }

      /// <summary>
      /// On a valid backup the label and id are kept; otherwise a message is shown and e.Cancel
      /// keeps the dialog open.
      /// </summary>
      private void BackupDateiGueltig(object sender, CancelEventArgs e) {
        Cursor.Current = Cursors.WaitCursor;
        string datei = openFileDialog.FileName;
        Restore restore = new Restore(FunktionenCore.Konfiguration);
        if (restore.BackupDateiGueltig(datei, out string err)) {
          Cursor.Current = Cursors.Default;
          BezeichnungDesZertifikats = restore.Bezeichnung;
          IdDesZertifikats = restore.IdSicherung;
        } else {
          MsgBox.Show(owner, MessageBoxIcon.Asterisk, err, FunktionenCore.ProgrammTitel,
            TaskDialogCommonIcon.Information, "Sicherung importieren", err);
          e.Cancel = true;
        }
      }

      /// <summary>
      /// Returns false on cancel or on a failed pass or naming step. Once the restore succeeds it
      /// returns true, even if the config reload or registration steps below fail, because those
      /// are only logged.
      /// </summary>
      public bool Importiere() {
        openFileDialog.Title = "Wählen Sie die Sicherung aus, die Sie importieren wollen.";
        openFileDialog.InitialDirectory = GetInitialDirectory();
        openFileDialog.FileName = string.Empty;
        openFileDialog.ShowReadOnly = false;
        openFileDialog.AutoUpgradeEnabled = true;
        openFileDialog.Filter = GetImportFilter();
        openFileDialog.FilterIndex = 1;
        if (openFileDialog.ShowDialog(owner) == DialogResult.Cancel) {
          return false;
        }
        string datei = openFileDialog.FileName;
        // The full file path is stored as the last explorer location.
        FunktionenCore.LetztesExplorerVerzeichnis = datei;

        // Ziel-Verzeichnis ermitteln und im Formular prüfen
        var datenSicherungImportFortschrittForm = new DatenSicherungImportFortschrittForm {
          Funktion = DatenSicherungImportFortschrittForm.EnmFunktion.ErmittleZielVerzeichnis,
          BackupDatei = datei,
          ShowInTaskbar = false
        };
        // First pass only determines the target directory. ShowDialog blocks until the form
        // finishes, then the error, target and result are read from it.
        datenSicherungImportFortschrittForm.ShowDialog(owner);
        string error = datenSicherungImportFortschrittForm.FehlerMeldung;
        string ziel = datenSicherungImportFortschrittForm.ZielVerzeichnis;

        if (!datenSicherungImportFortschrittForm.Ergebnis) {
          MsgBox.Show(owner, MessageBoxIcon.Asterisk, error, FunktionenCore.ProgrammTitel,
            TaskDialogCommonIcon.Information, "Sicherung importieren", error);
          return false;
        }

        // With a blank label the id becomes the suggestion; for example label "" and id "123"
        // prefill the naming dialog with "123".
        if (string.IsNullOrWhiteSpace(this.BezeichnungDesZertifikats)) { // 152/07
          this.BezeichnungDesZertifikats = this.IdDesZertifikats;
        }

        // Die Bezeichung des Zertifikats bestimmen
        if (!ErfrageDieBezeichnungDesZertfikats(this.BezeichnungDesZertifikats, this.IdDesZertifikats, out string zertifikatsBezeichnung)) {
          return false;
        }

        // Second pass restores the same file into the directory found in the first pass, under the
        // chosen name.
        var ds = new DatenSicherungImportFortschrittForm {
          Funktion = DatenSicherungImportFortschrittForm.EnmFunktion.SicherungWiederherstellen,
          BackupDatei = datei,
          ZielVerzeichnis = ziel,
          Bezeichnung = zertifikatsBezeichnung,
          ShowInTaskbar = false
        };
        ds.ShowDialog(owner);
        error = ds.FehlerMeldung;
        if (!ds.Ergebnis) {
          MsgBox.Show(owner, MessageBoxIcon.Asterisk, error, FunktionenCore.ProgrammTitel,
            TaskDialogCommonIcon.Information, "Sicherung importieren", error);
          return false;
        }

        // The configuration is reloaded before registration, since RegistrierungCore is built from
        // its certificate list and license number.
        if (FunktionenCore.LeseKonfiguration(out error)) {
          // Registrierdaten und Stammdaten-Update prüfen/abholen
          RegistrierungCore registrierung = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe) {
            Logger = FunktionenCore.ProgrammLogger,
            SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.Path,
            Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
          };
          // Two registration updates run in sequence. A non-blank error from the first skips the
          // second through the || short-circuit and logs the first's error. Otherwise the date
          // from the second replaces the first's.
          registrierung.AktualisiereRegistrierDaten(out string maschine, out DateTime? registrierDatum, out error);

          Registrierung registrierungFunktion = new Registrierung();
          if (!String.IsNullOrWhiteSpace(error) || !registrierungFunktion.AktualisiereRegistrierDaten(out registrierDatum, out error)) {
            FunktionenCore.ProgrammLogger.Warn(error);
          } else {
            FunktionenCore.RegistrierDatum = registrierDatum;

            // The master data server is contacted only when both registration steps succeeded,
            // using the machine value from the first; a null response leaves the stored response
            // unchanged.
            StammdatenServerAnbindung stammdatenServerAnbindung = new StammdatenServerAnbindung {ServerAnbindungIstNotwendig = true};
            if (!stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, maschine,
                out StammdatenServerResponse response, out bool hatSichDerZertifikatsVerzeichnisGeaendert, out error)) {
              FunktionenCore.ProgrammLogger.Warn(error);
            } else if (null != response) {
              FunktionenCore.StammdatenServerResponse = response;
            }
          }
        }
        return true;
      }

      /// <summary>
      /// Prefers the configured backup directory and falls back to the last explorer path when it
      /// is blank.
      /// </summary>
      private static string GetInitialDirectory() {
        return string.IsNullOrWhiteSpace(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup)
          ? FunktionenCore.LetztesExplorerVerzeichnis
          : FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
      }

      /// <summary>
      /// Builds "Sicherung (*.dag)|*.dag" for Agv and "Sicherung (*.dle)|*.dle" otherwise.
      /// </summary>
      private static string GetImportFilter() {
        string filter = "Sicherung " + (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agv
          ? "(*.dag)"
          : "(*.dle)");         // 152/08
        filter += "|";
        filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agv
          ? "*.dag"
          : "*.dle";            // 152/08
        return filter;
      }

      /// <summary>
      /// Bestimmt die Bezeichnung des Zertifikats.
      /// </summary>
      /// <param name="zertifikatsBezeichnung">Vorgeschlagene Bezeichnung des Zertifikats</param>
      /// <param name="id">Kennung des Zertifikats</param>
      /// <param name="bezeichnung">Gewählte Bezeichnung des Zertifikats</param>
      private bool ErfrageDieBezeichnungDesZertfikats(string zertifikatsBezeichnung, string id, out string bezeichnung) {
        // 152/07
        var dialog = new ZertifikatsNameForm(zertifikatsBezeichnung) {
          lblInfo = {
            Text = string.Format(DakotaConstant.FormatProvider,
              "Das Zertifikat für {0} {1} wird mit folgender Bezeichnung importiert:",
              Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), id)
          }
        };

        // In import mode the dialog is centered on the screen and its window activated before it
        // is shown.
        if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.import) {
          dialog.StartPosition = FormStartPosition.CenterScreen;
          Formular.FensterAktivieren(dialog.Handle);
        }

        DialogResult result = dialog.ShowDialog(owner);
        // The entered text is trimmed, and blank input falls back to the suggestion. The out value
        // is set even on cancel, so callers must check the return value.
        bezeichnung = dialog.txtBezeichnung.Text.Trim();
        if (string.IsNullOrWhiteSpace(bezeichnung)) {
          bezeichnung = zertifikatsBezeichnung;
        }
        return result == DialogResult.OK;
      }
    }


    ///<summary>Formularfunktionen</summary>
    public partial class ErgebnisDateien {
      /// <summary>
      /// Filled by LiesErgebnisDateienEintraege and read by FuelleErgebnisDateienListe to build the
      /// grid rows.
      /// </summary>
      private List<ErgebnisDateiEintrag> ergebnisDateienEintraege;

      private Solratia.dakota.Views.ErgebnisDateienForm ErgebnisDateienFormular { get; set; }
      /// <summary>
      /// Raised only while DisableControls unchecks chkAlle, marking that change as made by code.
      /// </summary>
      private bool IgnoriereEreignis { get; set; }
      private int AnzahlAusgewaehlteEintraege { get; set; }

      /// <summary>
      /// Anzeigen der Ergebnis-Dateien.
      /// </summary>
      public void Anzeigen() {
        // A new form is created on every call, so each call gets a fresh grid.
        // SetzeErgebnisDateien fills it before the tab is selected and the form is placed in the
        // main panel.
        Cursor.Current = Cursors.WaitCursor;
        Hauptformular.Cursor = Cursors.WaitCursor;                // 151/09

        // 147/04 Der Dialog muss vorher in DakotaGui instanziiert werden
        ErgebnisDateienFormular = new Solratia.dakota.Views.ErgebnisDateienForm();

        // 147/04 Aktivieren der Buttons muss in DakotaGui stattfinden
        Hauptformular.ribErgebnisDateienArchivieren.Enabled = false;
        Hauptformular.ribErgebnisDateienLoeschen.Enabled = false;

        // 147/04 Den Tab muss anschließend auch in DakotaGui aktiviert werden
        Hauptformular.ribErgebnisDateien.Visible = true;
        SetzeErgebnisDateien();
        Hauptformular.SelectTab(Hauptformular.ribErgebnisDateien);
        DakotaGui.SetzeFormularInHauptPanel(ErgebnisDateienFormular);
      }

      // 147/04
      private void SetzeErgebnisDateien() {
        ErgebnisDateienFormular.Select();
        // On a read failure the user sees the message and the controls are disabled; no events are
        // wired.
        if (!LiesErgebnisDateienEintraege(out ergebnisDateienEintraege, out string err)) {
          Hauptformular.Cursor = Cursors.Default;                // 151/09
          MsgBox.Show(MessageBoxIcon.Exclamation, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Ergebnisdateien anzeigen", err);
          DisableControls();
          return;
        }
        FuelleErgebnisDateienListe();
        // Events are wired only after a successful fill. The ribbon buttons outlive the form, so
        // their handlers are removed first; the grid and checkbox belong to the new form and get
        // their first subscription here.
        SetzeEreignisse();
        Hauptformular.Cursor = Cursors.Default;                   // 151/09
        System.Windows.Forms.Cursor.Current = Cursors.Default;    // 151/09
        this.ErgebnisDateienFormular.listEintraege.Select();      // 151/09 Fokus auf Grid setzen
      }

      /// <summary>
      /// Fuellt die Liste mit den eigentlichen Eintraegen.
      /// </summary>
      private void FuelleErgebnisDateienListe() {
        Hauptformular.Cursor = Cursors.WaitCursor;                  // 147/04, 151/09
        // Columns: 0 file name, 1 date, 2 image column, 3 checkbox, 4 hidden full path, 5 hidden
        // date-time used for sorting.
        ErgebnisDateienFormular.listEintraege.Cols[4].Visible = false;
        ErgebnisDateienFormular.listEintraege.Cols[5].Visible = false;
        ErgebnisDateienFormular.listEintraege.Cols[2].Style.BackgroundImage =
          Properties.Resources.explorer;
        ErgebnisDateienFormular.listEintraege.Cols[2].Style.BackgroundImageLayout = ImageAlignEnum.Scale;

        // Starts with archive and delete disabled; chkAlle is enabled again below only when
        // entries exist.
        DisableControls();

        // Löschen der Einträge
        ErgebnisDateienFormular.listEintraege.BeginUpdate();
        // Removes data rows one by one from the first non-fixed index until only the fixed header
        // rows remain.
        while (ErgebnisDateienFormular.listEintraege.Rows.Count > ErgebnisDateienFormular.listEintraege.Rows.Fixed) {
          ErgebnisDateienFormular.listEintraege.Rows.Remove(ErgebnisDateienFormular.listEintraege.Rows.Fixed);
        }
        ErgebnisDateienFormular.listEintraege.EndUpdate();

        if (ergebnisDateienEintraege.Count > 0) {
          ErgebnisDateienFormular.listEintraege.BeginUpdate();
          ErgebnisDateienFormular.listEintraege.Rows.Add(ergebnisDateienEintraege.Count);
          // Writing starts at row 1, the first row after a single fixed header row.
          int i = 1;

          foreach (ErgebnisDateiEintrag eintrag in ergebnisDateienEintraege) { // 147/04
            ErgebnisDateienFormular.listEintraege[i, 0] = eintrag.Datei;
            ErgebnisDateienFormular.listEintraege[i, 1] = eintrag.Datum;
            ErgebnisDateienFormular.listEintraege[i, 2] = string.Empty;
            ErgebnisDateienFormular.listEintraege[i, 3] = false;
            ErgebnisDateienFormular.listEintraege[i, 4] = eintrag.DateiPfad;
            ErgebnisDateienFormular.listEintraege[i, 5] = eintrag.DatumUhrzeit;
            i++;
          }
          ErgebnisDateienFormular.listEintraege.Select(ErgebnisDateienFormular.listEintraege.Rows.Fixed, 0);
          // Sorting column 5 descending puts the newest result file first; the first data row is
          // selected before and after the sort.
          ErgebnisDateienFormular.listEintraege.Sort(SortFlags.Descending, 5);
          ErgebnisDateienFormular.listEintraege.Select(ErgebnisDateienFormular.listEintraege.Rows.Fixed, 0);
          ErgebnisDateienFormular.listEintraege.EndUpdate();
          ErgebnisDateienFormular.listEintraege.Enabled = true;
          this.ErgebnisDateienFormular.listEintraege.Enabled = true;
          // i starts at 1 and only grows, so this is always true here; chkAlle is enabled whenever
          // entries exist.
          ErgebnisDateienFormular.chkAlle.Enabled = i > 0;
        }
        else {
          // With no entries a single row holds the message; spill merging lets the text run across
          // the empty cells beside column 0, and the grid is disabled.
          ErgebnisDateienFormular.listEintraege.Rows.Add(1);
          ErgebnisDateienFormular.listEintraege.AllowMerging = AllowMergingEnum.Spill;
          ErgebnisDateienFormular.listEintraege[ErgebnisDateienFormular.listEintraege.Rows.Fixed, 0] = "Es sind keine Ergebnisdateien vorhanden.";
          ErgebnisDateienFormular.listEintraege.Enabled = false;
          Hauptformular.Cursor = Cursors.Default;                  // 151/09
        }
        Hauptformular.Cursor = Cursors.Default;                    // 151/09
      }

      /// <summary>
      /// Setzt die entsprechenden Felder auf Standard-Werte und deaktiviert sie.
      /// </summary>
      private void DisableControls() {
        // The flag is set only around the checkbox reset, so the uncheck is marked as coming from
        // code.
        IgnoriereEreignis = true;
        ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Unchecked;
        IgnoriereEreignis = false;
        Hauptformular.ribErgebnisDateienArchivieren.Enabled = false;
        Hauptformular.ribErgebnisDateienLoeschen.Enabled = false;
        ErgebnisDateienFormular.chkAlle.Enabled = false;
        this.ErgebnisDateienFormular.listEintraege.Enabled = false;
      }

      /// <summary>
      /// Setzt die Ereignisse für die Formular-Elemente.
      /// </summary>
      private void SetzeEreignisse() { // 147/04
        Hauptformular.ribErgebnisDateienArchivieren.Click -= ErgebnisDateienArchivierenClick;
        Hauptformular.ribErgebnisDateienArchivieren.Click += ErgebnisDateienArchivierenClick;
        Hauptformular.ribErgebnisDateienLoeschen.Click -= ErgebnisDateienLoeschenClick;
        Hauptformular.ribErgebnisDateienLoeschen.Click += ErgebnisDateienLoeschenClick;
        ErgebnisDateienFormular.listEintraege.CellChecked += EintragCellChecked;
        this.ErgebnisDateienFormular.listEintraege.MouseClick -= EintragClick; // 151/06
        this.ErgebnisDateienFormular.listEintraege.MouseClick += EintragClick; // 151/06
        ErgebnisDateienFormular.chkAlle.CheckStateChanged += AuswahlAlleCheckStateChanged;
      }
    }
  }
}
