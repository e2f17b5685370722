using System.Windows.Forms;

using SOLRATIA.dakota.FunktionenCore;


namespace SOLRATIA.dakota.Formulare
{
    /// <summary>
    /// Formular um die Meldung anzuzeigen, dass nun alles fertig ist.
    /// </summary>
    public partial class AntragFertigForm : Form
    {
        /// <summary>
        /// Aktiviert/Deaktiviert den Dialog-Modus des Formulars.
        /// Soll heißen, dass (temporäre) Benachrichtigungen nur im Dialog-modus angezeigt werden und
        /// der Benutzer somit im normalen Verwendungsmodus des Programmes nicht gestört wird.
        /// </summary>
        public bool DialogModus { private get; set; }


        #region AntragFertigForm Erstellungscode

        /// <summary>
        /// Konstruktor für die Formularoberfläche.
        /// </summary>
        public AntragFertigForm()
        {
            // Systemzeichensatz setzen (wegen Umlaute), ansonsten gibt es Anzeigeprobleme
            Formular.SystemZeichenSatzSetzen(this);

            // Formular initialisieren
       	    this.InitializeComponent();
        }

        #endregion AntragFertigForm Erstellungscode


        #region Event-Handler

        /// <summary>
        /// Event-Handle für die Unterstützung der Hilfe-Taste (F1).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void AntragFertigForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // This dialog passes 1075 to Formular.HilfeAnzeigen. The contact dialog uses 1040 and
            // the send confirmation uses 1060. Unlike those two, this form does not set the
            // variant icon, so it shows the default form icon.
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1075);
        }

        #endregion Event-Handler
    }
}
