/*
 * Shows a backup notice with Ja, Nein and Einstellungen buttons, which the designer gives the
 * dialog results Yes, No and OK. Each click handler only closes the form, so the caller reads the
 * chosen button from the dialog result. When shown, the form uses the program title as its caption
 * and plays the system asterisk sound.
 */
using System;
using System.Windows.Forms;

using Solratia.dakota.Views.Helper;

namespace Solratia.dakota.Views
{
    /// <summary>
    /// Der Sicherungshinweis bzw. vorher auch der Stammdatenhinweis
    /// </summary>
    public partial class DatensicherungHinweisForm : Form
    {
        #region Konstruktor
        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        public DatensicherungHinweisForm()
        {
            // System-Zeichensatz setzen
            Formular.SystemZeichenSatzSetzen(this);

            // System-Initialisierung
            InitializeComponent();

            // Icon setzen
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Aussengateway ? global::Solratia.dakota.Properties.Resources.solratia_ag_icon : global::Solratia.dakota.Properties.Resources.solratia_le_icon;
        }
        #endregion

        #region Button-Events
        /// <summary>
        /// In a modal dialog the button's DialogResult already ends it, and Close also closes the
        /// form when it is shown modelessly.
        /// </summary>
        private void cmdJa_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void cmdNein_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void cmdEinstellungen_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region Form-Events
        private void StammdatenHinweisForm_Shown(object sender, EventArgs e)
        {
            // Titel setzen
            Text = FunktionenCore.ProgrammTitel;

            // Ton abspielen...
            System.Media.SystemSounds.Asterisk.Play();
        }
        #endregion
    }
}
