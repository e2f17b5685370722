/*
 * Introductory form with four rich-text labels, one of which carries links. Clicking a link starts
 * its target through the shell, and F1 opens a fixed help topic. The font is set on the bare form
 * before InitializeComponent adds any controls.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using System.Diagnostics;
using Solratia.dakota.Konstanten;

namespace Solratia.dakota.Views
{
    public partial class AntragIntroForm : Form
    {
        public bool DialogModus { private get; set; }

        public AntragIntroForm()
        {
            Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();
        }

        private void c1SuperLabel3_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
        {
            //Link starten
            try
            {
                // The link's HRef is passed unchanged to Process.Start; any exception, such as no
                // handler being registered for the target, is caught and reported as a warning box
                // with the exception message, so the form stays open.
                Process.Start(e.HRef);
            }
            catch (Exception ex)
            {
                var msg = string.Format(DakotaConstant.FormatProvider,
                                        "Die Aktion kann nicht gestartet werden! {0}", ex.Message);

                MsgBox.Show(this, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Aktion ausführen", msg);
            }
        }

        private void AntragIntroForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1005);
        }
    }
}
