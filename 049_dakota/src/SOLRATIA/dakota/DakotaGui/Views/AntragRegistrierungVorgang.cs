/*
 * Shows a dialog with a required text box for a Guid process number under a bold header. The
 * constructor checks and stores the helper, builds the controls, then applies the helper's font
 * setting and the variant icon.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public partial class AntragRegistrierungVorgang : Form
    {
        public AntragRegistrierungVorgang(FormularHelper formularHelper, Variante.Variante variante)
        {
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(variante, nameof(variante));
            FormularHelper = formularHelper;
            InitializeComponent();
            FormularHelper.SystemZeichenSatzSetzen(this);
            FormExtension.SetVarianteIcon(this, variante);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DialogModus { private get; set; }

        private FormularHelper FormularHelper { get; }

        /// <summary>
        /// Lets the helper choose the first enabled control to focus when the form appears.
        /// </summary>
        private void AntragRegistrierungVorgang_Shown(object sender, EventArgs e)
        {
            FormularHelper.SelectFirstEnabledControl(this);
        }
    }
}
