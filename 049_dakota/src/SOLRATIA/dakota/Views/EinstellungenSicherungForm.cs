/*
 * Settings page for data backup: a target directory, whether archived files are included, and a
 * reminder every 1 to 120 days or none. The two radio buttons decide whether the day controls are
 * usable. Each edit is passed to the callback from the constructor so the host can react.
 */
namespace Solratia.dakota.Views
{
    using SolratiaFunctions = Solratia.Common.Functions.Functions;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using System.Globalization;
    using Solratia.dakota.BasisFn;
    using static Solratia.dakota.Helper.Helper;

    /// <summary>
    /// Ansicht für die Einstellungen der Datensicherung im Einstellungsdialog
    /// </summary>
    public partial class EinstellungenSicherungForm : Form
    {
        // Event für das Änderns es Controls im Form
        private readonly EventHandler _controlValueChanged;

        /// <summary>
        /// Construktor für das Sicherungs Einstellungs Form
        /// </summary>
        /// <param name="controlValueChanged">Event, das bei einer Änderung eines Controls aufgerufen wird</param>
        public EinstellungenSicherungForm(EventHandler controlValueChanged)
        {
            // Zeichensatz aus der Registry in diesem Form einstellen
            Formular.SystemZeichenSatzSetzen(this);

            // Initialisiert sämtliche Steuerelemente
            this.InitializeComponent();

            this._controlValueChanged = controlValueChanged;
        }

        private void EinstellungenSicherungForm_Enter(object sender, EventArgs e)
        {
            // Erstes Control welches Focus bekommt
            Formular.SelectFirstEnabledControl(this);
        }

        private void cmdVerzeichnis_Click(object sender, EventArgs e)
        {
            // Same root and preselection rules as the decryption pickers: Personal for the
            // Solratia installation type, Desktop otherwise.
            var folder = new FolderBrowserDialog
            {
                Description = "Bitte wählen Sie das Sicherungsverzeichnis aus.",
                ShowNewFolderButton = true,
                RootFolder = FunktionenCore.Konfiguration.InstallationsTyp == KonfigurationCore.InstallationType.Solratia ? Environment.SpecialFolder.Personal : Environment.SpecialFolder.Desktop,
                SelectedPath = this.txtVerzeichnis.Text.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal))
            };
            if (folder.ShowDialog(this) == DialogResult.OK)
            {
                this.txtVerzeichnis.Text = folder.SelectedPath;
            }
        }

        private void udTage_ValueChanged(object sender, EventArgs e)
        {
            // Rebuilds the sentence after the day box, letting GetSingularPlural choose between
            // the forms "Tag" and "Tage" for the count.
            this.lblTage2.Text = $"{GetSingularPlural(this.udTage.Value, "Tag", "Tage")} auf das Durchführen der Sicherung hinweisen.";
            this.ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Both radio buttons share this handler, and switching between them raises CheckedChanged
        /// on each, so one switch notifies the host twice.
        /// </summary>
        private void option_CheckedChanged(object sender, EventArgs e)
        {
            this.EnableControl();
            this.ControlValueChanged(sender, e);
        }

        private void EnableControl()
        {
            this.lblTage1.Enabled = this.optHinweis.Checked;
            this.udTage.Enabled = this.optHinweis.Checked;
            this.lblTage2.Enabled = this.optHinweis.Checked;

            // Refills a blank day box once it is usable: SetUpDownValue gets 30, inside the
            // designer range of 1 to 120, and the Text is written back in invariant culture so the
            // number shows again. A changed Value also runs udTage_ValueChanged.
            if (this.udTage.Enabled && string.IsNullOrWhiteSpace(this.udTage.Text))
            {
                this.udTage.Value = Formular.SetUpDownValue(this.udTage, 30);
                this.udTage.Text = this.udTage.Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private void EinstellungenSicherungForm_Load(object sender, EventArgs e)
        {
            // Event für den Focus hinzufügen damit der aktuelle Inhalt selected wird
            this.txtVerzeichnis.GotFocus += (a, b) => Formular.SelectText(this.txtVerzeichnis, true);
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            this._controlValueChanged(sender, e);
        }

        private void EinstellungenSicherungForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1176);
        }
    }
}
