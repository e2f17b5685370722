using System;
using System.Drawing;
using System.Windows.Forms;

using SOLRATIA.dakota.FunktionenCore;


namespace SOLRATIA.dakota.Formulare
{
    /// <summary>
    /// Formular um den Ansprechpartner für den Antrag zu erfassen.
    /// </summary>
    public partial class AntragAnsprechpartnerForm : Form
    {
        /// <summary>
        /// Aktiviert/Deaktiviert den Dialog-Modus des Formulars.
        /// Soll heißen, dass (temporäre) Benachrichtigungen nur im Dialog-modus angezeigt werden und
        /// der Benutzer somit im normalen Verwendungsmodus des Programmes nicht gestört wird.
        /// </summary>
        public bool DialogModus { private get; set; }


        #region AntragAnsprechpartnerForm Erstellungscode

        /// <summary>
        /// Konstruktor für die Formularoberfläche.
        /// </summary>
        public AntragAnsprechpartnerForm()
        {
            // Systemzeichensatz setzen (wegen Umlaute), ansonsten gibt es Anzeigeprobleme
            Formular.SystemZeichenSatzSetzen(this);

            // Formular initialisieren
       	    this.InitializeComponent();


            // Programm-Icon für das Fenster setzen
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.AG)
                this.Icon = Properties.Resources.solratia_ag_icon;
            else
                this.Icon = Properties.Resources.solratia_le_icon;
        }

        #endregion AntragAnsprechpartnerForm Erstellungscode


        #region Event-Handler

        /// <summary>
        /// Event-Handler um die Eingabefelder und Tooltips einzurichten, wenn das Formular geladen wurde.
        /// </summary>
        private void AntragAnsprechpartnerForm_Load(object sender, EventArgs e)
        {
            // Each field selects its text through Formular.SelectText whenever it gains focus.
            // These handlers are attached in Load, which a form raises only once, so they are
            // never added twice.
            this.cboAnrede.GotFocus += (i, g) =>
            {
                Formular.SelectText(this.cboAnrede, true);
            };

            // The salutation can be typed as well as picked, so it gets the same key filter as the
            // name fields.
            this.cboAnrede.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;

            this.txtVorname.GotFocus += (s, g) =>
            {
                Formular.SelectText(this.txtVorname, true);
            };

            this.txtVorname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;

            this.txtNachname.GotFocus += (x, g) =>
            {
                Formular.SelectText(this.txtNachname, true);
            };

            this.txtNachname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;

            // The e-mail field gets no key filter and no umlaut replacement, so characters such as
            // "@" and "." can be typed.
            this.txtEmailAdresse.GotFocus += (y, g) =>
            {
                Formular.SelectText(this.txtEmailAdresse, true);
            };

            // Pasted text and a picked list entry change Text without a KeyPress, so umlauts are
            // replaced here as well.
            this.cboAnrede.TextChanged += (@as, g) =>
            {
                Formular.ErsetzeUmlaute(this.cboAnrede);
            };
            this.txtVorname.TextChanged += (by, g) =>
            {
                Formular.ErsetzeUmlaute(this.txtVorname);
            };
            this.txtNachname.TextChanged += (@do, g) =>
            {
                Formular.ErsetzeUmlaute(this.txtNachname);
            };

            // tooltips setzen
            this.toolTip.SetToolTip(this.cboAnrede, "Bitte geben Sie die Anrede des Ansprechpartners an oder wählen Sie eine aus.");
            this.toolTip.SetToolTip(this.txtVorname, "Bitte geben Sie den Vornamen des Ansprechpartners an.");
            this.toolTip.SetToolTip(this.txtNachname, "Bitte geben Sie den Nachnamen des Ansprechpartners an.");
            // The text is chosen from Enabled as it stands at Load. Enable or disable the e-mail
            // field before the form loads, or the tooltip will not match the field.
            this.toolTip.SetToolTip(this.txtEmailAdresse,
                (this.txtEmailAdresse.Enabled) ?
                "Bitte geben Sie die E-Mail-Adresse des Ansprechpartners an." :
                "Die E-Mail-Adresse wird aus der Versandart übernommen.");
        }


        /// <summary>
        /// Tastendruck wurde ausgeführt.
        /// Anrede, Vorname und Nachname dürfen nur bestimmte Zeichen enthalten.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern(Object sender, KeyPressEventArgs e)
        {
            // Umlaut replacement runs first. If it handled the key, the character filter and the
            // info balloon are skipped.
            Formular.ErsetzeUmlaute(sender, e);
            if (e.Handled)
                return;

            // This handler is only attached to cboAnrede, txtVorname and txtNachname, so sender is
            // a Control.
            Control control = (Control)sender;

            Formular.NurBuchstabenSlashLeerzeichenMinusKeinZiffern(sender, e);

            // Zeichen Info anzeigen?
            if (this.DialogModus && e.Handled)
            {
                // The balloon points at the field that got the key and closes after 1500 ms.
                this.toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine +
                    string.Format(StringHelper.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!",
                        "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\""),
                    control, 1500);
            }
        }


        /// <summary>
        /// Event-Handle wenn das Formular angezeigt wird.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AntragAnsprechpartnerForm_Shown(object sender, EventArgs e)
        {
            // Fokus setzen
            Formular.SelectFirstEnabledControl(this);
        }


        /// <summary>
        /// Event-Handle für die Unterstützung der Hilfe-Taste (F1).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void AntragAnsprechpartnerForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Each wizard dialog passes its own number: 1040 here, and 1060 and 1075 in the other
            // two.
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1040);
        }

        #endregion Event-Handler
    }
}
