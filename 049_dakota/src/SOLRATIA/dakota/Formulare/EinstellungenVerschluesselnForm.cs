/*
 * Edits the data directory, the BCC address list and the archive deletion settings. The designer
 * wires every editable control's change event to ControlValueChanged. That method first forwards
 * the event to the handler given to the constructor. It then updates the day label, keeps the two
 * archive check boxes from both being checked and enables the day spinner only while deletion is
 * checked.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Formulare
{
	public partial class EinstellungenVerschluesselnForm : Form
	{
		private readonly EventHandler _controlValueChanged;
		private bool _inControlValueChanged;
        #region public EinstellungenVerschluesselnForm(EventHandler controlValueChanged)
        /// <summary>
        /// The handler is called on every control change without a null check, so a null argument
        /// throws on the first edit.
        /// </summary>
        public EinstellungenVerschluesselnForm(EventHandler controlValueChanged)
        {
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();

            _controlValueChanged = controlValueChanged;
        }
        #endregion

        #region private void cmdVerzeichnis_Click(object sender, EventArgs e)
        private void cmdVerzeichnis_Click(object sender, EventArgs e)
        {
            // Service installations start browsing at the personal folder, others at the desktop.
            // The current text is preselected if present, otherwise the personal folder.
            var fbd = new FolderBrowserDialog
            {
                Description = "Bitte wählen Sie das Datenverzeichnis aus.",
                ShowNewFolderButton = true,
                RootFolder = (FunktionenCore.Konfiguration.InstallationsTyp == KonfigurationCore.InstallationsTypEnum.Service)
                   ? Environment.SpecialFolder.Personal
                   : Environment.SpecialFolder.Desktop,
                SelectedPath = (!string.IsNullOrEmpty(txtVerzeichnis.Text))
                   ? txtVerzeichnis.Text
                   : Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            };
            if (fbd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // Only an OK result changes the text; its TextChanged event then reaches
                // ControlValueChanged like a manual edit.
                txtVerzeichnis.Text = fbd.SelectedPath;
            }
        }
        #endregion

        #region private void chkBcc_Click(object sender, EventArgs e)
        private void chkBcc_Click(object sender, EventArgs e)
        {
            // This runs only on Click, so the BCC field and its note follow the box only after
            // user interaction.
            txtBcc.Enabled = chkBcc.Checked;
            lblBcc.Enabled = chkBcc.Checked;

            if (chkBcc.Checked)
            {
                txtBcc.Select();
            }
        }
        #endregion

        #region private void EinstellungenVerschluesselnForm_Load(object sender, EventArgs e)
        private void EinstellungenVerschluesselnForm_Load(object sender, EventArgs e)
        {
            // Selecting the whole content on focus lets a tab or click into these fields overwrite
            // the value at once.
            txtVerzeichnis.GotFocus += (i, g) => Formular.SelectText(txtVerzeichnis, true);

            txtBcc.GotFocus += (s, g) => Formular.SelectText(txtBcc, true);

            udArchivLoeschenTage.GotFocus += (x, g) => Formular.SelectText(udArchivLoeschenTage, true);
        }
        #endregion

        #region private void EinstellungenVerschluesselnForm_Enter(object sender, EventArgs e)
        private void EinstellungenVerschluesselnForm_Enter(object sender, EventArgs e)
        {
            Formular.SelectFirstEnabledControl(this);
        }
        #endregion

        #region private void ControlValueChanged(object sender, EventArgs e)
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (_inControlValueChanged)
            {
                return;
            }

            _controlValueChanged(sender, e);

            // The spinner value is limited to 1..240, so this gives "Tag löschen" for 1 and "Tage
            // löschen" for 30, for example.
            lblArchivLoeschenTage.Text = this.SingularPlural("Tag", udArchivLoeschenTage.Value.ToString(CultureInfo.InvariantCulture), "e") + " löschen";

            var numericUpDown = sender as NumericUpDown;
            if (numericUpDown != null)
            {
                SetUpDownText(numericUpDown);
            }

            var checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                // Unchecking the opposite box raises its CheckStateChanged, which enters this
                // method again and forwards that change to the outer handler as well.
                if (checkBox == chkNichtArchivieren && chkNichtArchivieren.CheckState == CheckState.Checked)
                {
                    chkArchivLoeschen.CheckState = CheckState.Unchecked;
                }
                if (checkBox == chkArchivLoeschen && chkArchivLoeschen.CheckState == CheckState.Checked)
                {
                    chkNichtArchivieren.CheckState = CheckState.Unchecked;
                }
            }

            // The day count matters only while deletion is checked, so both the spinner and its
            // label follow that box.
            udArchivLoeschenTage.Enabled = (chkArchivLoeschen.CheckState == CheckState.Checked);
            lblArchivLoeschenTage.Enabled = (chkArchivLoeschen.CheckState == CheckState.Checked);

            if (sender == chkArchivLoeschen && chkArchivLoeschen.CheckState == CheckState.Checked)
            {
                udArchivLoeschenTage.Select();
            }

            _inControlValueChanged = false;
        }
        #endregion

        #region private void EinstellungenVerschluesselnForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        private void EinstellungenVerschluesselnForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1171);
        }
        #endregion

        #region private string SingularPlural(string singular, string wert, string plural = "n")
        private string SingularPlural(string singular, string wert, string plural = "n")
        {
            decimal anzahl;
            // Text that does not parse counts as one, so the singular form is returned.
            if (!decimal.TryParse(wert, out anzahl))
            {
                anzahl = decimal.One;
            }

            return (anzahl == decimal.One) ? singular : singular + plural;
        }
        #endregion

        #region private static void SetUpDownText(NumericUpDown numericUpDown)
        private static void SetUpDownText(NumericUpDown numericUpDown)
        {
            // When the user has cleared the spinner text, the current Value is written back so the
            // field is not left blank.
            if (numericUpDown.Text.Trim().Length == 0)
            {
                numericUpDown.Text = numericUpDown.Value.ToString(CultureInfo.InvariantCulture);
            }
        }
        #endregion
	}
}
