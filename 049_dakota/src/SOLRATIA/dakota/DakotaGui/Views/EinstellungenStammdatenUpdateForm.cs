using System;
using System.Windows.Forms;
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.FunktionenCore;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    /// <summary>
    /// Formular EinstellungenStammdatenUpdateForm. <br />
    /// Stellt den Bereich Stammdaten Update der Einstellungen dar.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form" />
    public partial class EinstellungenStammdatenUpdateForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EinstellungenStammdatenUpdateForm"/> class.
        /// </summary>
        /// <param name="helper">Instanz des <see cref="Helper"/>.</param>
        /// <param name="formularHelper">Instanz des <see cref="FormularHelper"/>.</param>
        /// <param name="controlValueChanged">Die Methode für Steuerelement ValueChanged Event.</param>
        public EinstellungenStammdatenUpdateForm(Helper.Helper helper, FormularHelper formularHelper, EventHandler controlValueChanged)
        {
            // Checked first, so no handler wired during InitializeComponent can forward to a null
            // delegate.
            ArgumentNullException.ThrowIfNull(helper, nameof(helper));
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(controlValueChanged, nameof(controlValueChanged));

            // Assigned before InitializeComponent, because the handlers wired there rely on these
            // members.
            Helper = helper;
            FormularHelper = formularHelper;
            _controlValueChanged = controlValueChanged;

            InitializeComponent();
            // Needs the child controls, so it follows InitializeComponent.
            FormularHelper.SystemZeichenSatzSetzen(this);
        }

        private FormularHelper FormularHelper { get; }
        private Helper.Helper Helper { get; }
        private readonly EventHandler _controlValueChanged;

        /// <summary>
        /// Schickt ValueChanged Event an die Startseite weiter.
        /// </summary>
        private void ControlValueChanged(object? sender, EventArgs e)
        {
            // The single path by which option and day changes reach the hosting page.
            _controlValueChanged.Invoke(sender, e);
        }

        /// <summary>
        /// Handles the Enter event of the EinstellungenStammdatenUpdateForm control. <br />
        /// Die Methode zur Initialisierung.
        /// </summary>
        /// <param name="sender">Die Quelle des Events.</param>
        /// <param name="e">
        ///     Die <see cref="EventArgs"/> Instanz, die die Ereignisdaten enthält.
        /// </param>
        private void EinstellungenStammdatenUpdateForm_Enter(object? sender, EventArgs e)
        {
           // With automatic update or no reminder chosen, udTage is disabled, so the first enabled
           // control gets focus.
           FormularHelper.SelectFirstEnabledControl(this);
        }

        /// <summary>
        /// Handles the HelpRequested event of the EinstellungenStammdatenUpdateForm control. <br />
        /// Anzeige des Hilfedokuments für Einstellungen DakOTA (Stammdaten Update).
        /// </summary>
        /// <param name="sender">
        ///     Die Quelle des Ereignisses.
        /// </param>
        /// <param name="hlpevent">
        ///     Die <see cref="HelpEventArgs"/> Instanz, die das Ereignis enthält.
        /// </param>
        private void EinstellungenStammdatenUpdateForm_HelpRequested(object? sender, HelpEventArgs hlpevent)
        {
            // Help topic of this page, converted to int for HilfeAnzeigen.
            string nodeId = "1174";
            FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, Convert.ToInt32(nodeId));
        }

        /// <summary>
        /// Handles the Load event of the EinstellungenStammdatenUpdateForm control. <br />
        /// Die Zahl in <see cref="udTage"/> wird ausgewählt (Die NumericUpDown-Box bekommt Fokus).<br />
        /// Ohne <see cref="EventHandler"/> wird der Text in der NumericUpDown-Box nicht ausgewählt.
        /// </summary>
        /// <param name="sender">Die Quelle des Events.</param>
        /// <param name="e">
        ///     Die <see cref="EventArgs"/> Instanz, die die Ereignisdaten enthält.
        /// </param>
        private void EinstellungenStammdatenUpdateForm_Load(object? sender, EventArgs e)
        {
            udTage.GotFocus += (a, c) =>
            {
                // Selects the number whenever the box gets focus, so typing replaces it.
                FormularHelper.SelectText(udTage);
            };
        }

        /// <summary>
        /// Aktivierung der Steuerelemente abhängig von der gewählten Option.
        /// </summary>
        private void EnableControl()
        {
            // Both optAutomatischDurchfuehren and optDeaktivieren disable the day controls; only
            // optHinweis enables them.
            lblTage1.Enabled = optHinweis.Checked;
            udTage.Enabled = optHinweis.Checked;
            lblTage2.Enabled = optHinweis.Checked;

            // An empty day box that becomes usable gets a default of 10 days.
            if (udTage.Enabled && string.IsNullOrWhiteSpace(udTage.Text))
            {
                udTage.Value = FormularHelper.SetUpDownValue(udTage, 10);
                // Value alone does not redraw the box when it already holds 10, so the text is
                // written as well.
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
            // Runs for the unchecked and the newly checked button, so twice per switch.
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
            // Value stays between 1 and 120; the noun switches between "Tag" and "Tage".
            lblTage2.Text = $"{this.Helper.GetSingularPlural((long)udTage.Value, "Tag", "Tage")} auf das Aktualisieren der Stammdaten hinweisen.";

            ControlValueChanged(sender, e);
        }
    }
}
