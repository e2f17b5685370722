/*
 * Edits the folder and checkbox settings used for decryption and reports every change to the
 * owner. The two folder text boxes and chkVsNrAnzeigen are wired to ControlValueChanged.
 * chkVsNrVerarbeiten goes through its own handler first and then reaches the same forwarding. Each
 * browse button opens a folder picker rooted at DakotaGui.GetRootFolder() and writes the choice
 * into its matching text box. chkVsNrAnzeigen stays enabled only while chkVsNrVerarbeiten is
 * checked.
 */
using System;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.FunktionenCore;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public partial class EinstellungenEntschluesselnForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owner's change handler, shared by all four value controls through ControlValueChanged.
        /// </summary>
        private readonly EventHandler _controlValueChanged;
        public EinstellungenEntschluesselnForm(FormularHelper formularHelper, EventHandler controlValueChanged)
        {
            // Checked before InitializeComponent so a null handler fails at construction instead
            // of at the first edit event.
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(controlValueChanged, nameof(controlValueChanged));

            FormularHelper = formularHelper;
            _controlValueChanged = controlValueChanged;

            InitializeComponent();

            FormularHelper.SystemZeichenSatzSetzen(this);
        }

        private FormularHelper FormularHelper { get; }

        private void chkVsNrVerarbeiten_CheckStateChanged(object sender, EventArgs e)
        {
            chkVsNrAnzeigen.Enabled = chkVsNrVerarbeiten.Checked;
            // Clearing a checked chkVsNrAnzeigen raises its own CheckStateChanged, so one click
            // can notify the owner twice.
            if (chkVsNrAnzeigen.Enabled == false)
            {
                chkVsNrAnzeigen.Checked = false;
            }
            // Forwards the original sender, so the owner sees chkVsNrVerarbeiten and not
            // chkVsNrAnzeigen.
            ControlValueChanged(sender, e);
        }

        private void cmdAusgangsVerzeichnis_Click(object sender, EventArgs e)
        {
            var rootFolder = DakotaGui.GetRootFolder();

            FormularHelper.FolderBrowser(this, "Bitte wählen Sie das Ausgangsverzeichnis für entschlüsselte Dateien aus.", txtAusgangsVerzeichnis, rootFolder);
        }

        private void cmdEingangsVerzeichnis_Click(object sender, EventArgs e)
        {
            var rootFolder = DakotaGui.GetRootFolder();

            FormularHelper.FolderBrowser(this,"Bitte wählen Sie das Eingangsverzeichnis für verschlüsselte Dateien  aus.", txtEingangsVerzeichnis, rootFolder);
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Called without a null check because the constructor rejects a null handler.
            _controlValueChanged(sender, e);
        }

        private void EinstellungenEntschluesselnForm_Enter(object sender, EventArgs e)
        {
            FormularHelper.SelectFirstEnabledControl(this);
        }

        private void EinstellungenEntschluesselnForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            // Uses a fixed topic number, unlike EinstellungenForm, which takes its topic from
            // TopicId.
            FormularHelper.HilfeAnzeigen(this, SOLRATIA.dakota.FunktionenCore.FunktionenCore.Hilfedatei, 1172);
        }

        private void EinstellungenEntschluesselnForm_Load(object sender, EventArgs e)
        {
            // Attached at Load rather than in the designer; each lambda captures its own text box.
            txtEingangsVerzeichnis.GotFocus += (a, c) => FormularHelper.SelectText(txtEingangsVerzeichnis, true);
            txtAusgangsVerzeichnis.GotFocus += (a, c) => FormularHelper.SelectText(txtAusgangsVerzeichnis, true);
        }
    }
}
