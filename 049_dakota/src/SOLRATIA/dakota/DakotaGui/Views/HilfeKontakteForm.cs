/*
 * Contact help dialog that shows linked rich text in lblInfo. The OK button, which is also the
 * Accept and Cancel button, closes it. A clicked link is opened through the shell after
 * environment variables in it are expanded. A mailto link with no installed default mail program
 * only shows a message. Any exception while starting is reported through IMessageBoxService and is
 * not thrown.
 */
namespace SOLRATIA.dakota.DakotaGui.Views
{
    using SOLRATIA.dakota.DakotaGui.Core;
    using SOLRATIA.dakota.Helper;
    using SOLRATIA.dakota.Variante;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;

    /// <summary>
    /// Die Hilfe Form Kontakte.
    /// </summary>
    public partial class HilfeKontakteForm : Form
    {
        #region Erstellung und Zerstörung

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="HilfeKontakteForm"/>-Klasse.
        /// </summary>
        /// <param name="messageBoxService">Die Instanz <see cref="IMessageBoxService"/>.</param>
        /// <param name="formularHelper">Die Instanz <see cref="FormularHelper"/>.</param>
        /// <param name="variante">Die Instanz <see cref="Variante"/>.</param>
        public HilfeKontakteForm(IMessageBoxService messageBoxService, FormularHelper formularHelper, Variante variante)
        {
            ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(variante, nameof(variante));

            MessageBoxService = messageBoxService;
            FormularHelper = formularHelper;
            InitializeComponent();
            FormularHelper.SystemZeichenSatzSetzen(this);
            this.SetVarianteIcon(variante);
        }

        #endregion

        #region Eigenschaften

        private FormularHelper FormularHelper { get; }

        private IMessageBoxService MessageBoxService { get; }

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

        [Browsable(false)]
        private void cmdOk_Click(object sender, EventArgs e)
        {
            // Close works whether the dialog is shown modally or not. For a modal call, the result
            // is Cancel, from the button's DialogResult.
            Close();
        }

        [Browsable(false)]
        private void lblInfo_LinkClicked(object sender, C1.Win.SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
        {
            try
            {
                // The check looks for mailto anywhere in the href and is case-sensitive, since
                // string.Contains compares ordinally.
                if (e.HRef.Contains("mailto") && !DakotaGuiUtilities.IstEmailStandardProgrammInstalliert())
                {
                    string text = "Die Aktion kann nicht gestartet werden, da keine E-Mail-Clients installiert sind.";

                    MessageBoxService.Show(this, text);
                }
                else
                {
                    // UseShellExecute makes the shell open the target, such as a web address or
                    // mailto link, with its associated program instead of starting it as an
                    // executable. Disposing the Process afterwards releases only the handle, not
                    // the started program.
                    using (Process process = new Process { StartInfo = new ProcessStartInfo(Environment.ExpandEnvironmentVariables(e.HRef)) { UseShellExecute = true } })
                    {
                        process.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is appended to the text, so the user sees why starting
                // failed.
                string text = "Die Aktion kann nicht gestartet werden! " + ex.Message;
                MessageBoxService.Show(this, text);
            }
        }
        #endregion
    }
}
