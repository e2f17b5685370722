/*
 * Settings page for the decryption input and output directories and for reported insurance
 * numbers, meant to sit inside a settings dialog. Paths are typed or picked with a folder browser,
 * and the display check box is usable only while the processing check box is on. The form keeps no
 * settings itself: each edit to a text box or check box is passed on to the callback from the
 * constructor, and the host reads the public controls.
 */
namespace Solratia.dakota.Views
{
    using SolratiaFunctions = Solratia.Common.Functions.Functions;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using Solratia.dakota.BasisFn;
    using static Solratia.dakota.Helper.Helper;

    /// <summary>
    /// Ansicht für die Einstellungen zum Entschlüsseln im Einstellungsdialog
    /// </summary>
    public partial class EinstellungenEntschluesselnForm : Form
    {
        // Event für das Änderns es Controls im Form
        private readonly EventHandler _controlValueChanged;

        /// <summary>
        /// Construktor für das Entschlüsseln Einstellungs Form
        /// </summary>
        /// <param name="controlValueChanged">Event, das bei einer Änderung eines Controls aufgerufen wird</param>
        public EinstellungenEntschluesselnForm(EventHandler controlValueChanged)
        {
            // Zeichensatz aus der Registry in diesem Form einstellen
            Formular.SystemZeichenSatzSetzen(this);

            // Initialisiert sämtliche Steuerelemente
            this.InitializeComponent();

            // Assigned after InitializeComponent; ControlValueChanged invokes it directly, so a
            // null callback would throw on the first edit.
            this._controlValueChanged = controlValueChanged;
        }

        /// <summary>
        /// Runs when focus enters the form and passes it to the first enabled control the helper
        /// finds.
        /// </summary>
        private void EinstellungenEntschluesselnForm_Enter(object sender, EventArgs e)
        {
            // Erstes Control welches Focus bekommt
            Formular.SelectFirstEnabledControl(this);
        }

        private void cmdEingangsVerzeichnis_Click(object sender, EventArgs e)
        {
            // The browser is rooted at the Personal folder for the Solratia installation type and
            // at the Desktop otherwise; the preselected path is the box text, given to IfEmpty
            // with the Personal folder path as fallback.
            var folder = new FolderBrowserDialog
            {
                Description = "Bitte wählen Sie das Eingangsverzeichnis für verschlüsselte Dateien aus.",
                ShowNewFolderButton = true,
                RootFolder = FunktionenCore.Konfiguration.InstallationsTyp == KonfigurationCore.InstallationType.Solratia ? Environment.SpecialFolder.Personal : Environment.SpecialFolder.Desktop,
                SelectedPath = this.txtEingangsVerzeichnis.Text.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal))
            };
            // Only OK writes back; the write raises TextChanged, which notifies the host.
            if (folder.ShowDialog(this) == DialogResult.OK)
            {
                this.txtEingangsVerzeichnis.Text = folder.SelectedPath;
            }
        }

        private void cmdAusgangsVerzeichnis_Click(object sender, EventArgs e)
        {
            var folder = new FolderBrowserDialog
            {
                Description = "Bitte wählen Sie das Ausgangsverzeichnis für entschlüsselte Dateien aus.",
                ShowNewFolderButton = true,
                RootFolder = FunktionenCore.Konfiguration.InstallationsTyp == KonfigurationCore.InstallationType.Solratia ? Environment.SpecialFolder.Personal : Environment.SpecialFolder.Desktop,
                SelectedPath = this.txtAusgangsVerzeichnis.Text.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal))
            };
            if (folder.ShowDialog(this) == DialogResult.OK)
            {
                this.txtAusgangsVerzeichnis.Text = folder.SelectedPath;
            }
        }

        private void EinstellungenEntschluesselnForm_Load(object sender, EventArgs e)
        {
            // Event für den Focus hinzufügen damit der aktuelle Inhalt selected wird
            this.txtEingangsVerzeichnis.GotFocus += (a, b) => Formular.SelectText(this.txtEingangsVerzeichnis, true);
            this.txtAusgangsVerzeichnis.GotFocus += (a, b) => Formular.SelectText(this.txtAusgangsVerzeichnis, true);
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            this._controlValueChanged(sender, e);
        }

        private void chkVsNrVerarbeiten_CheckStateChanged(object sender, EventArgs e)
        {
            // Processing gates display: display is enabled only while processing is checked and is
            // cleared when disabled. Because chkVsNrVerarbeiten is public, a host setting Checked
            // also runs this.
            this.chkVsNrAnzeigen.Enabled = this.chkVsNrVerarbeiten.Checked;
            if ( !this.chkVsNrAnzeigen.Enabled)
            {
                this.chkVsNrAnzeigen.Checked = false;
            }
            // If clearing the display box changed it, its own CheckStateChanged has already
            // notified the host, so this switch reaches the host twice.
            this.ControlValueChanged(sender, e);
        }

        private void EinstellungenEntschluesselnForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1172);
        }
    }
}
