/*
 * Form asking for a Guid process number: the constructor prepares the form through Formular,
 * builds its controls and picks the window icon by program variant; once the form is shown, focus
 * moves to its first enabled control.
 */
using C1.Win.C1SuperTooltip;
using FunktionenCore;
using System;
using System.Windows.Forms;

namespace Solratia.dakota.Views
{
    public partial class AntragRegistrierungVorgang : Form
    {
        public bool DialogModus { private get; set; }

        public AntragRegistrierungVorgang()
        {
            Formular.SystemZeichenSatzSetzen(this);
            this.InitializeComponent();

            // Only the AG variant gets the AG icon; every other variant falls back to the LE icon.
            this.Icon = ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DakotaAg ? global::Solratia.dakota.Properties.Resources.solratia_ag_icon : global::Solratia.dakota.Properties.Resources.solratia_le_icon;
        }

        private void AntragRegistrierungVorgang_Shown(object sender, EventArgs e)
        {
            // Runs on Shown rather than in the constructor, since focus only takes effect once the
            // form is visible.
            Formular.SelectFirstEnabledControl(this);
        }

        public C1SuperLabel lblId;
        public C1SuperLabel header;
        public TextBox txtGuid;
    }
}
