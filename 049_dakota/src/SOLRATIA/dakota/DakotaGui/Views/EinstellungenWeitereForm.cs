/*
 * Settings page whose directory text boxes, encoding combo box and menu check boxes are public
 * fields that the owner reads and fills. Every change event wired in the designer ends in
 * ControlValueChanged, which forwards it to the handler given to the constructor. The browse
 * buttons open a folder dialog through FormularHelper for their matching text box.
 */
namespace SOLRATIA.dakota.DakotaGui.Views
{
    using SOLRATIA.dakota.DakotaGui.Core;
    using SOLRATIA.dakota.Helper;
    using SOLRATIA.dakota.Konstanten;
    using SOLRATIA.dakota.Variante;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Die Form Einstellungen weiterer Verzeichnisse
    /// </summary>
    public partial class EinstellungenWeitereForm : Form
    {
        #region Felder

        private readonly EventHandler _controlValueChanged;

        #endregion

        #region Erstellung und Zerstörung

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="EinstellungenWeitereForm"/>-Klasse.
        /// </summary>
        /// <param name="formularHelper"><see cref="FormularHelper"/></param>
        /// <param name="controlValueChanged"><see cref="EventHandler"/></param>
        /// <param name="variante">Die Instanz <see cref="Variante"/>.</param>
        public EinstellungenWeitereForm(FormularHelper formularHelper, EventHandler controlValueChanged, Variante variante)
        {
            // All three arguments are checked before any field is set, so a null argument throws
            // ArgumentNullException before InitializeComponent runs.
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(controlValueChanged, nameof(controlValueChanged));
            ArgumentNullException.ThrowIfNull(variante, nameof(variante));

            FormularHelper = formularHelper;
            _controlValueChanged = controlValueChanged;
            // FormularHelper is assigned before InitializeComponent and used after it, so the two
            // calls below run on a form whose controls already exist.
            InitializeComponent();
            FormularHelper.SystemZeichenSatzSetzen(this);
            this.SetVarianteIcon(variante);
        }

        #endregion

        #region Eigenschaften

        private FormularHelper FormularHelper { get; }

        #endregion

        #region Methoden

        /// <inheritdoc cref="Control.Dispose(bool)"/>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void cmdProtokollVerzeichnis_Click(object sender, EventArgs e)
        {
            // The log directory browser starts at the folder that DakotaGui.GetRootFolder returns,
            // while the dispatch directory browser below always starts at the desktop.
            Environment.SpecialFolder startordner = DakotaGui.GetRootFolder();
            FormularHelper.FolderBrowser(this, "Bitte wählen Sie das Protokollverzeichnis aus.", txtProtokollVerzeichnis, startordner);
        }

        private void cmdVersandVerzeichnis_Click(object sender, EventArgs e)
        {
            Environment.SpecialFolder startordner = Environment.SpecialFolder.Desktop;
            FormularHelper.FolderBrowser(this, "Bitte wählen Sie das Versandverzeichnis aus.", txtVersandVerzeichnis, startordner);
        }

        [Browsable(false)]
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // The original sender is passed on, so the owner can tell which control changed.
            // TextChanged and CheckStateChanged also fire when the owner sets values in code.
            // SelectionChangeCommitted on the combo box fires only for choices the user makes.
            _controlValueChanged(sender, e);
        }

        [Browsable(false)]
        private void EinstellungenVerzeichnisseForm_Enter(object sender, EventArgs e)
        {
            FormularHelper.SelectFirstEnabledControl(this);
        }

        [Browsable(false)]
        private void EinstellungenWeitereForm_Load(object sender, EventArgs e)
        {
            // These lambdas are attached once in Load and never detached. Whenever its box gains
            // focus, each one passes that box to FormularHelper.SelectText with true.
            txtProtokollVerzeichnis.GotFocus += (a, c) => FormularHelper.SelectText(txtProtokollVerzeichnis, true);
            txtVersandVerzeichnis.GotFocus += (a, c) => FormularHelper.SelectText(txtVersandVerzeichnis, true);
        }

        #endregion
    }
}
