using C1.Win.C1Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using System;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    /// <summary>
    /// Fenster für die Anzeige, dass eine Registrierung vorhanden ist, die noch nicht freigeschaltet ist.
    /// </summary>
    public partial class AntwortDateiForm : Form
    {

        #region Eigenschaften

        /// <summary>
        /// Pfad inkl. Datei der Registrierungsdatei
        /// </summary>
        public string RegistrierungsDatei { private get; set; }

        /// <summary>
        /// Gibt an, ob die Antwortdatei erfolgreich eingelesen werden konnte (DialogResult= OK).
        /// </summary>
        public bool AntwortDateiEingelesen { get; private set; }

        /// <summary>
        /// Gibt an, dass der Dateiauswahldialog gerade angezeigt wird. Setzt Cursor und Buttons.
        /// </summary>
        private bool Arbeite
        {
            set
            {
                // Setter only: true while the file dialog is open, false again on every way out of
                // cmdDatei_Click.
                Cursor = (value ? Cursors.WaitCursor : Cursors.Default);
                cmdAbbrechen.Enabled = !value;
                cmdDatei.Enabled = !value;
            }
        }

        #endregion

        #region Konstruktor

        /// <summary>
        /// Standard-Konstruktor der Klasse, der für die Design-Unterstützung im Form-Designer erforderlich ist.
        /// </summary>
        public AntwortDateiForm(IServiceProvider serviceProvider, Registrierung registrierung, Variante.Variante variante)
        {
            Registrierung = registrierung;
            Formular = serviceProvider.GetRequiredService<FormularHelper>();
            MessageBoxService = serviceProvider.GetRequiredService<IMessageBoxService>();
            Logger = serviceProvider.GetRequiredService<ILogger<AntwortDateiForm>>();

            Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();

            this.SetVarianteIcon(variante);
        }

        private Registrierung Registrierung { get; }

        private FormularHelper Formular { get; }

        private IMessageBoxService MessageBoxService { get; }

        private ILogger<AntwortDateiForm> Logger { get; }

        #endregion

        /// <summary>
        /// Öffnet bei Klick auf den Link das Verzeichnis, in dem die Registrierungsdatei liegt, wählt die Datei
        /// im Explorer aus.
        /// </summary>
        /// <param name="sender">nicht verwendet</param>
        /// <param name="e">nicht verwendet</param>
        private void lblDatei_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
        {
            try
            {
                // Explorer opens the folder of the registration file with the file selected. If it
                // cannot be started, the exception is shown as a warning instead of being passed
                // on.
                System.Diagnostics.Process.Start("explorer.exe", string.Format(DakotaConstant.FormatProvider, "/e,/select,{0}", RegistrierungsDatei));
            }
            catch (Exception ex)
            {
                string txt = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht im Windows-Explorer angezeigt werden! {1}", this.RegistrierungsDatei, ex.Message);
                MessageBoxService.Show(MessageBoxIcon.Warning, txt);
            }
        }

        /// <summary>
        /// Hilfe anzeigen
        /// </summary>
        /// <param name="sender"> nicht verwendet </param>
        /// <param name="hlpevent"> nicht verwendet</param>
        private void AntwortDateiForm_HelpRequested( object sender, System.Windows.Forms.HelpEventArgs hlpevent )
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1115);
        }

        #region Antwortdatei einlesen / anzeigen

        /// <summary>
        /// Lets the user pick a .ant response file. The dialog only returns OK once
        /// AntwortDateiGueltig has accepted the file, so the form then closes with DialogResult.OK.
        /// </summary>
        private void cmdDatei_Click( object sender, EventArgs e )
        {

            Arbeite = true;
            openFileDialog.Title = "Wählen Sie die Antwortdatei aus, die Sie einlesen wollen.";
            openFileDialog.InitialDirectory = FunktionenCore.FunktionenCore.LastSelectedDirectory;
            openFileDialog.FileName = string.Empty;
            openFileDialog.ShowReadOnly = false;
            openFileDialog.AutoUpgradeEnabled = true;
            // The dialog is a reused field. Removing the handler before adding it keeps the check
            // attached exactly once, however often the button is clicked.
            openFileDialog.FileOk -= AntwortDateiGueltig;
            openFileDialog.FileOk += AntwortDateiGueltig;

            string filter = "Antwortdatei (*.ant)|*.ant";

            openFileDialog.Filter = filter;
            openFileDialog.FilterIndex = 1;
            // Only Cancel is checked, because an invalid file never ends the dialog: the FileOk
            // handler cancels it.
            if (openFileDialog.ShowDialog(this) == DialogResult.Cancel)
            {
                Arbeite = false;
                return;
            }

            Arbeite = false;
            // Set only after the response file has passed the check.
            AntwortDateiEingelesen = true;
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// FileOk handler. It checks the selected file against the registration file; on failure it
        /// shows the message and keeps the dialog open.
        /// </summary>
        private void AntwortDateiGueltig( object sender, System.ComponentModel.CancelEventArgs e )
        {

            //weil Cancel=true, bleibt das Explorerfenster geöffnet, wenn die ausgewählte Datei ungültig ist.

            Cursor.Current = Cursors.WaitCursor;
            OpenFileDialog fld = (OpenFileDialog)sender;
            if (fld == null)
            {
                return;
            }

            string datei = fld.FileName;
            FunktionenCore.FunktionenCore.LastSelectedDirectory = datei;
            Registrierung reg = Registrierung;
            // Needs RegistrierungsDatei to be set by the caller. meldung gives the text shown to
            // the user when the check fails.
            if (reg.AntwortDateiGueltig(datei, RegistrierungsDatei, out string meldung)==false)
            {
                MessageBoxService.Show(this, MessageBoxIcon.Information, meldung);
                e.Cancel=true;
                return;
            }

            Logger.LogInformation("Antwortdatei \"{Datei}\" eingelesen", datei);
            Cursor.Current = Cursors.Default;

        }

        #endregion
    }
}
