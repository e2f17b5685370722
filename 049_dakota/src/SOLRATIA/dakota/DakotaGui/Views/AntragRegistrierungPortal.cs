/*
 * Shows a bold header and a link label for the registration portal. Clicking a link starts its
 * target through the shell, and any failure is shown through the injected message box service. The
 * constructor checks and stores its dependencies, builds the controls, then passes the form to the
 * helper and sets the variant icon.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using C1.Win.SuperTooltip;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public partial class AntragRegistrierungPortal : Form
    {
        /// <summary>
        /// Throws ArgumentNullException for any null argument before any control is built; the
        /// helper calls come after InitializeComponent so they act on the created controls.
        /// </summary>
        public AntragRegistrierungPortal(IMessageBoxService messageBoxService, FormularHelper formularHelper, Variante.Variante variante)
        {
            ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(variante, nameof(variante));
            FormularHelper = formularHelper;
            MessageBoxService = messageBoxService;
            InitializeComponent();
            FormularHelper.SystemZeichenSatzSetzen(this);
            FormExtension.SetVarianteIcon(this, variante);
        }

        /// <summary>
        /// Hidden keeps the designer from writing this property into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DialogModus { private get; set; }

        private FormularHelper FormularHelper { get; }

        private IMessageBoxService MessageBoxService { get; }

        private void AntragRegistrierungPortal_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            FormularHelper.HilfeAnzeigen(this, SOLRATIA.dakota.FunktionenCore.FunktionenCore.Hilfedatei, 1006);
        }

        /// <summary>
        /// Puts keyboard focus on the link label once the form is first displayed.
        /// </summary>
        private void AntragRegistrierungPortal_Shown(object sender, EventArgs e)
        {
            portalLink.Select();
            portalLink.Focus();
        }

        /// <summary>
        /// Expands environment variables in the link target first, so %TEMP% becomes the temp
        /// folder path. UseShellExecute lets the shell pick the handler, such as the default
        /// browser for an http address. Disposing the Process releases only the object, not the
        /// started program. Any exception is shown as a message instead of propagating.
        /// </summary>
        private void portalLink_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
        {
            try
            {
                Process prozess = new Process();
                prozess.StartInfo = new ProcessStartInfo(Environment.ExpandEnvironmentVariables(e.HRef)) { UseShellExecute = true };
                using (Process gestartet = prozess)
                {
                    gestartet.Start();
                }
            }
            catch (Exception ex)
            {
                string meldung = "Die Aktion kann nicht gestartet werden! " + ex.Message;
                MessageBoxService.Show(this, meldung);
            }
        }
    }
}
