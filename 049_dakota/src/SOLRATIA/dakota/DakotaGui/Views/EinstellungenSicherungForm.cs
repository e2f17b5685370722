using System;
using System.Windows.Forms;
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.FunktionenCore;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    /// <summary>
    /// Formular EinstellungenSicherungForm. <br />
    /// Stellt den Bereich Sicherung der Einstellungen dar.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form" />
    public partial class EinstellungenSicherungForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EinstellungenSicherungForm"/> class.
        /// </summary>
        /// <param name="helper">Instanz des <see cref="Helper"/>.</param>
        /// <param name="formularHelper">Instanz des <see cref="FormularHelper"/>.</param>
        /// <param name="controlValueChanged">Die Methode für Steuerelement ValueChanged Event.</param>
        public EinstellungenSicherungForm(Helper.Helper helper, FormularHelper formularHelper, EventHandler controlValueChanged)
        {
            // Checked before anything is stored, so the handlers wired in InitializeComponent
            // never forward to a null delegate.
            ArgumentNullException.ThrowIfNull(helper, nameof(helper));
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(controlValueChanged, nameof(controlValueChanged));

            // Assigned before InitializeComponent, because the handlers wired there use these
            // members.
            Helper = helper;
            FormularHelper = formularHelper;
            _controlValueChanged = controlValueChanged;

            InitializeComponent();
            // Runs after InitializeComponent, once all child controls exist.
            FormularHelper.SystemZeichenSatzSetzen(this);
        }

        private FormularHelper FormularHelper { get; }
        private Helper.Helper Helper { get; }
        private readonly EventHandler _controlValueChanged;

        /// <summary>
        /// Handles the Click event of the cmdVerzeichnis control. <br />
        /// Speicherort der Datensicherung auswählen.
        /// </summary>
        /// <param name="sender">Die Quelle des Events.</param>
        /// <param name="e">
        ///     Die <see cref="EventArgs"/> Instanz, die die Ereignisdaten enthält.
        /// </param>
        private void cmdVerzeichnis_Click(object? sender, EventArgs e)
        {
            var rootFolder = DakotaGui.GetRootFolder();
            // txtVerzeichnis is the target for the chosen folder; if its text changes, TextChanged
            // forwards that like typing.
            FormularHelper.FolderBrowser(this, "Bitte wählen Sie das Sicherungsverzeichnis aus.", txtVerzeichnis, rootFolder);
        }

        /// <summary>
        /// Schickt ValueChanged Event an die Startseite weiter.
        /// </summary>
        private void ControlValueChanged(object? sender, EventArgs e)
        {
            // Folder, archive, option and day changes all pass through here to the hosting page.
            _controlValueChanged.Invoke(sender, e);
        }

        /// <summary>
        /// Handles the Enter event of the EinstellungenSicherungForm control. <br />
        /// Die Methode zur Initialisierung.
        /// </summary>
        /// <param name="sender">Die Quelle des Events.</param>
        /// <param name="e">
        ///     Die <see cref="EventArgs"/> Instanz, die die Ereignisdaten enthält.
        /// </param>
        private void EinstellungenSicherungForm_Enter(object? sender, EventArgs e)
        {
            // The day box is disabled unless optHinweis is checked, so focus goes to the first
            // enabled control.
            FormularHelper.SelectFirstEnabledControl(this);
        }

        /// <summary>
        /// Handles the HelpRequested event of the EinstellungenSicherungForm control. <br />
        /// Anzeige des Hilfedokuments für Einstellungen DakOTA (Sicherung).
        /// </summary>
        /// <param name="sender">
        ///     Die Quelle des Ereignisses.
        /// </param>
        /// <param name="hlpevent">
        ///     Die <see cref="HelpEventArgs"/> Instanz, die das Ereignis enthält.
        /// </param>
        private void EinstellungenSicherungForm_HelpRequested(object? sender, HelpEventArgs hlpevent)
        {
            // Help topic of this page, converted to int for HilfeAnzeigen.
            string nodeId = "1176";
            FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, Convert.ToInt32(nodeId));
        }

        /// <summary>
        /// Handles the Load event of the EinstellungenSicherungForm control. <br />
        /// Der Text wird in den Textboxen ausgewählt (Die Textbox bekommt Fokus).<br />
        /// Ohne <see cref="EventHandler"/> wird der Text in den Textboxen nicht ausgewählt.
        /// </summary>
        /// <param name="sender">Die Quelle des Events.</param>
        /// <param name="e">
        ///     Die <see cref="EventArgs"/> Instanz, die die Ereignisdaten enthält.
        /// </param>
        private void EinstellungenSicherungForm_Load(object? sender, EventArgs e)
        {
            txtVerzeichnis.GotFocus += (a, c) =>
            {
                FormularHelper.SelectText(txtVerzeichnis);
            };
        }

        /// <summary>
        /// Aktivierung der Steuerelemente abhängig von der gewählten Option.
        /// </summary>
        private void EnableControl()
        {
            // Day controls are usable only while optHinweis is checked.
            lblTage1.Enabled = optHinweis.Checked;
            udTage.Enabled = optHinweis.Checked;
            lblTage2.Enabled = optHinweis.Checked;

            // An empty day box that becomes usable gets a default of 30 days.
            if (udTage.Enabled && string.IsNullOrWhiteSpace(udTage.Text))
            {
                udTage.Value = FormularHelper.SetUpDownValue(udTage, 30);
                // Text is set too, because assigning an unchanged Value does not redraw the box,
                // e.g. empty text while Value is already 30.
                udTage.Text = udTage.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Aktivierung der Steuerelemente abhängig von der gewählten Option.<br />
        /// Das CheckedChanged Event wird für <see cref="RadioButton"/> verwendet.
        /// </summary>
        /// <param name="sender">Die Quelle des Events.</param>
        /// <param name="e">
        ///     Die <see cref="EventArgs"/> Instanz, die die Ereignisdaten enthält.
        /// </param>
        private void option_CheckedChanged(object? sender, EventArgs e)
        {
            // Switching radio buttons raises CheckedChanged on both, so enabling and forwarding
            // run twice per switch.
            EnableControl();
            ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Aktualisierung der DakOTA-Hinweismeldung bei Änderung der Tage.
        /// </summary>
        /// <param name="sender">Die Quelle des Events.</param>
        /// <param name="e">
        ///     Die <see cref="EventArgs"/> Instanz, die die Ereignisdaten enthält.
        /// </param>
        private void udTage_ValueChanged(object? sender, EventArgs e)
        {
            // udTage stays within 1 to 120; the noun follows the value, "Tag" or "Tage".
            lblTage2.Text = $"{this.Helper.GetSingularPlural((long)udTage.Value, "Tag", "Tage")} auf das Durchführen der Sicherung hinweisen.";

            ControlValueChanged(sender, e);
        }
    }
}
