/*
 * Lets the user choose a backup directory, by typing it into txtVerzeichnis or picking it with a
 * folder browser. The caller passes a TextChanged handler to the constructor and works directly
 * with the public txtVerzeichnis, cmdSichern, cmdAbbrechen and lblInfo. If the program is not the
 * Inhouse type and BackupMitArchiv is set, the constructor adds the current archive size to the
 * info text. When the user closes the form, FormClosing can ask for confirmation, log the abort
 * and write a result file; SchliesseFormular sets a flag first, so closing from code skips all of
 * that.
 */
using C1.Win.C1Input;
using Solratia.dakota.Views.Helper;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input.Formatter;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Datentypen;
using Label = System.Windows.Forms.Label;

namespace Solratia.dakota.Views
{
    /// <summary>
    /// Form zum Erfassen eines Sicherungsverzeichnisses
    /// </summary>
    public partial class DatenSicherungForm : Form
    {
        #region Eigenschaften
        /// <summary>
        /// Ermittelt, ob das Form im Dialogmodus angezeigt werden soll
        /// </summary>
        public bool DialogModus
        {
            get;
            set;
        }

        /// <summary>
        /// Ermittelt, ob das Formular bereits programmgesteuert geschlossen wird
        /// </summary>
        private bool SchliesseFormularProgrammGesteuert
        {
            get;
            set;
        }
        #endregion

        #region Konstruktoren
        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        /// <param name="textChanged">der Event-Handler für das Verzeichnis in der AG-Sendedatei, wenn nicht gesetzt, dann wird der Text nicht im Label angezeigt</param>
        public DatenSicherungForm(EventHandler textChanged)
        {
            // System-Zeichensatz setzen
            Formular.SystemZeichenSatzSetzen(this);

            // System-Initialisierung
            InitializeComponent();

            // Icon setzen
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Aussengateway ? global::Solratia.dakota.Properties.Resources.solratia_ag_icon : global::Solratia.dakota.Properties.Resources.solratia_le_icon;

            // den Event-Handler für das Verzeichnis setzen
            txtVerzeichnis.TextChanged += textChanged;
           
            // Nur zeigen, wenn in der aga
            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Inhouse && FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupMitArchiv)
            {
                // Sendearchiv-Verzeichnisgröße ermitteln
                DakotaGui.Sendearchiv sendearchiv = new DakotaGui.Sendearchiv();
                long anzahlDateien, verzeichnisPruefung, verzeichnisGroesse;
                // Passes this form as owner; of the three out values only the total directory size
                // is used below.
                sendearchiv.ErmittleWerteDesArchivVerzeichnisses(this, out verzeichnisPruefung, out anzahlDateien, out verzeichnisGroesse);
                // The bold tags are formatting for the C1SuperLabel, and FormatiereBytes turns the
                // raw byte count into a readable size.
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, " <b>Das Archiv wird mitgesichert und belegt derzeit {0} Speicherplatz.</b>", Helper.Helper.FormatiereBytes(verzeichnisGroesse));
            }
        }
        #endregion

        #region Events
        private void DatenSicherungForm_Shown(object sender, EventArgs e)
        {
            // Beim Öffnen des Forms wird das erste Control fokussiert und der Text markiert
            Formular.SelectFirstEnabledControl(this);
        }
        #endregion

        #region Button-Events
        /// <summary>
        /// Roots the browser at the Personal folder for client installations and at the Desktop
        /// otherwise, and preselects the text box path, with IfEmpty supplying the Personal folder
        /// path as the alternative.
        /// </summary>
        private void cmdVerzeichnis_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog browserSicherungsverzeichnis = new FolderBrowserDialog
            {
                Description = "Bitte wählen Sie das Sicherungsverzeichnis aus.",
                ShowNewFolderButton = true,
                RootFolder = ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp == KonfigurationCore.InstallationType.Client ? Environment.SpecialFolder.Personal : Environment.SpecialFolder.Desktop,
                SelectedPath = txtVerzeichnis.Text.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal))
            };

            // Den Dialog anzeigen
            if (browserSicherungsverzeichnis.ShowDialog(this) == DialogResult.OK)
            {
                // Only an OK result writes back; a changed Text raises TextChanged, so the handler
                // given to the constructor sees the chosen path.
                txtVerzeichnis.Text = browserSicherungsverzeichnis.SelectedPath;
            }
        }
        #endregion

        #region Form-Eventhandler
        /// <summary>
        /// GotFocus is hooked once here, so every later focus, by mouse or keyboard, selects the
        /// whole path and typing replaces it.
        /// </summary>
        private void DatenSicherungForm_Load(object sender, EventArgs e)
        {
            // das gesamte Textfeld muss markiert werden
            txtVerzeichnis.GotFocus += delegate
            {
                Formular.SelectText(txtVerzeichnis, true); 
            };

            // Titel setzen
            Text = @"Konfigurationsassistent von " + FunktionenCore.ProgrammTitel + @" - Sicherung erstellen";
        }

        /// <summary>
        /// Runs on every close: the Abbrechen button, the title bar or a Close call. The form
        /// closes without a question unless the function is ErstelleEinrichtungsUnterlagen and
        /// Sicherung.SicherungNotwendig reports that a backup is needed.
        /// </summary>
        private void DatenSicherungForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set only by SchliesseFormular just before Close, so a close from code never asks the
            // user.
            if (this.SchliesseFormularProgrammGesteuert)
            {
                return;
            }

            // nur in der AGA
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.ErstelleEinrichtungsUnterlagen)
            {
                return;
            }

            // Sicherung notwendig
            if (!Sicherung.SicherungNotwendig())
            {
                return;
            }

            string frageTextKurz = "Sie haben ein fertig konfiguriertes Zertifikat oder ein Zetifikat kostenpflichtig beantragt! " + Environment.NewLine + Environment.NewLine + "Wenn Sie keine Sicherung erstellen, müssen Sie erneut ein kostenpflichtiges Zertifikat erstellen! " + Environment.NewLine + Environment.NewLine + "Wollen Sie die Sicherung trotzdem abbrechen?";
            // Button2 makes No the default. No cancels the close and keeps the user in the dialog,
            // and Yes goes on to record the abort.
            if (MsgBox.Show(this, MessageBoxIcon.Question, frageTextKurz, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung erstellen",
                frageTextKurz, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                // sicher, dass das Formular nicht geschlossen wird
                e.Cancel = true;
                return;
            }

            // dann den Saveset-Erstellt-Status setzen
            if(!string.IsNullOrWhiteSpace(FunktionenCore.ProgrammArgumente.BackupErgebnisDatei))
            {
                // die Meldung erstellen
                frageTextKurz = "Der Anwender hat die Datensicherung abgebrochen!";
                // Starts from the generic message and replaces it with one naming the Windows
                // account; if reading the identity throws, the generic text is kept.
                try
                {
                    var currentIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                    frageTextKurz = string.Format(DakotaConstant.FormatProvider, "Der Anwender \"{0}\" hat die Datensicherung abgebrochen!", currentIdentity.Name);
                }
                catch
                {
                }

                // und diese schreiben
                FunktionenCore.ProgrammLogger.Warn(frageTextKurz);

                string fehlermeldung;
                // The result file is written only when a path came from the program arguments; an
                // error text is logged as a warning and the close still goes ahead.
                Sicherung.SchreibeSicherungsErgebnisDatei(FunktionenCore.ProgrammArgumente.BackupErgebnisDatei, out fehlermeldung);

                if(!string.IsNullOrWhiteSpace(fehlermeldung))
                {
                    FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                }
            }

            // und das Programm schließen
            Environment.ExitCode = 0;
            // Even after the user aborts, exit code 0 and DialogResult OK are set, the same result
            // SchliesseFormular produces.
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Schließt das Formular ohne Nachfrage
        /// </summary>
        public void SchliesseFormular()
        {
            // The flag must be set before Close, or FormClosing would show the confirmation
            // question.
            SchliesseFormularProgrammGesteuert = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void DatenSicherungForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Die Hilfe anzeigen
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, (int)EnumFormulare.Konfigurationsassistent_SicherungsverzeichnisAuswaehlen);
        }

        /// <summary>
        /// Close goes through DatenSicherungForm_FormClosing, so the confirmation still appears
        /// when a backup is required.
        /// </summary>
        private void cmdAbbrechen_Click(object sender, EventArgs e)
        {
            // Das Formular wird geschlossen
            this.Close();
        }
        #endregion
    }
}
