/*
 * Confirms that the certification request was sent, in a form kept out of the taskbar. The
 * constructor sets the font, builds the label, then picks the form icon: the trust-center variant
 * gets the ag icon and any other variant the le icon. Links in the label start through the shell,
 * and F1 opens a fixed help topic.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Properties;
using System.Diagnostics;
using Solratia.dakota.Konstanten;

namespace Solratia.dakota.Views
{
    public partial class AntragVersandErfolgreichForm : Form
    {
        public bool DialogModus { private get; set; }

        public AntragVersandErfolgreichForm()
        {
            Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();

            //Icon-Name der Form entsprechend der verwendeten Variante setzen
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.SOLRATIATrustCenterVariante
                       ? Resources.solratia_ag_icon
                       : Resources.solratia_le_icon;
        }

        private void lblInfo_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
        {
            //Link starten
            try
            {
                // HRef is passed unchanged to Process.Start; a failure is caught and shown as a
                // warning box with the exception message instead of escaping the event handler.
                Process.Start(e.HRef);
            }
            catch (Exception ex)
            {
                string msg = string.Format(DakotaConstant.FormatProvider,
                                           "Die Aktion kann nicht gestartet werden! {0}", ex.Message);
                MsgBox.Show(this, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Aktion ausführen", msg);
            }
        }

        private void AntragVersandErfolgreichForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1060);
        }
    }
}
