/*
 * Displays one completion message label; the constructor applies the system font before the
 * designer controls are built, and F1 opens a fixed help topic.
 */
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;

namespace Solratia.dakota.Views
{
    public partial class AntragFertigForm : Form
    {
        public bool DialogModus { private get; set; }

        public AntragFertigForm()
        {
            Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();
        }

        private void AntragFertigForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1075);
        }
    }
}
