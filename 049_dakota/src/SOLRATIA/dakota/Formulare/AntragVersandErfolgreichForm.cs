using System;
using System.Drawing;
using System.Windows.Forms;

using SOLRATIA.dakota.Helper;


namespace SOLRATIA.dakota.DakotaGui.Views
{
    /// <summary>
    /// Formular um die Meldung anzuzeigen, dass das Versenden des Antrages erfolgreich war.
    /// </summary>
    public partial class AntragVersandErfolgreichForm : Form
    {
        /// <summary>
        /// Aktiviert/Deaktiviert den Dialog-Modus des Formulars.
        /// Soll heißen, dass (temporäre) Benachrichtigungen nur im Dialog-modus angezeigt werden und
        /// der Benutzer somit im normalen Verwendungsmodus des Programmes nicht gestört wird.
        /// </summary>
        public bool DialogModus { private get; set; }


        #region AntragVersandErfolgreichForm Erstellungscode

        /// <summary>
        /// Konstruktor für die Formularoberfläche.
        /// </summary>
        public AntragVersandErfolgreichForm(IMessageBoxService messageBoxService, FormularHelper formularHelper, Variante.Variante variante)
        {
            MessageBoxService = messageBoxService;
            FormularHelper = formularHelper;

            // Systemzeichensatz setzen (wegen Umlaute), ansonsten gibt es Anzeigeprobleme
            FormularHelper.SystemZeichenSatzSetzen(this);

            // Formular initialisieren
       	    this.InitializeComponent();


            // Programm-Icon für das Fenster setzen
            this.SetVarianteIcon(variante);
        }

        private IMessageBoxService MessageBoxService { get; }

        private FormularHelper FormularHelper { get; }

        #endregion AntragVersandErfolgreichForm Erstellungscode


        #region Event-Handler

        /// <summary>
        /// Öffnet die Link-Adresse im Web-Browser oder per Mail-Client.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblInfo_LinkClicked(object sender, C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
        {
            // Verknüpfung im Standard-Browser bzw. Standard-Mail-Programm öffnen

            try
            {
                // Process.Start with a bare string opens it through the shell. An http link goes
                // to the default browser and a mailto link to the default mail client. Whatever
                // href lblInfo's text contains is started as given.
                System.Diagnostics.Process.Start(e.HRef);
            }
            catch (Exception ex)
            {
                // Any failure, such as no program registered for the link's scheme, is caught and
                // shown as a warning, so the dialog stays open.
                string s = string.Format(StringHelper.FormatProvider, "Die Aktion kann nicht gestartet werden! {0}", ex.Message);
                MessageBoxService.Show(this, MessageBoxIcon.Warning, s);
            }
        }


        /// <summary>
        /// Event-Handle für die Unterstützung der Hilfe-Taste (F1).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void AntragVersandErfolgreichForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // This is the help number for this dialog. The others use 1040 and 1075.
            FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1060);
        }

        #endregion Event-Handler
    }
}
