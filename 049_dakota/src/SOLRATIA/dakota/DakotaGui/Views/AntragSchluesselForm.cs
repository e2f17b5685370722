/*
 * Shows a single rich-text info label that starts empty. The constructor checks and stores the
 * helper, builds the control, then applies the helper's font setting and the variant icon. F1 help
 * requests go to the same helper.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public partial class AntragSchluesselForm : Form
    {
        public AntragSchluesselForm(FormularHelper formularHelper, Variante.Variante variante)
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
        /// Opens help for this form with the shared help file and topic 1055 when F1 is pressed.
        /// </summary>
        private void AntragSchluesselForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            FormularHelper.HilfeAnzeigen(this, SOLRATIA.dakota.FunktionenCore.FunktionenCore.Hilfedatei, 1055);
        }
    }
}
