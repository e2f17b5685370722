/*
 * Provides the settings dialog shell, with a tree of categories on the left and panelMain on the
 * right. Its buttons, tree and panel are public so that other code can fill the panel and wire OK
 * and Apply. On Shown, the title is built from MessageBoxService.Caption and, in
 * configuration-tool mode, from a shortened path of KonfigIni. F1 on the tree opens the help topic
 * given in TopicId, which must be set before that.
 */
using System;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Datentypen;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public partial class EinstellungenForm : Form
    {
        /// <summary>
        /// Zu öffnendes Thema in der Online-Hilfe
        /// </summary>
        /// <value>Zu öffnendes Thema in der Online-Hilfe</value>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int TopicId { private get; set; }
        public EinstellungenForm(FormularHelper formularHelper, IMessageBoxService messageBoxService, SOLRATIA.dakota.Variante.Variante variante)
        {
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));
            // variante is only used for the window icon and is not stored.
            ArgumentNullException.ThrowIfNull(variante, nameof(variante));

            FormularHelper = formularHelper;
            MessageBoxService = messageBoxService;

            InitializeComponent();

            FormularHelper.SystemZeichenSatzSetzen(this);

            FormExtension.SetVarianteIcon(this, variante);
        }

        private FormularHelper FormularHelper { get; }

        private IMessageBoxService MessageBoxService { get; }

        private void cmdAbbrechen_Click(object sender, EventArgs e)
        {
            // cmdAbbrechen is also the form's CancelButton, so pressing Escape leads here as well.
            Close();
        }

        private void EinstellungenForm_Shown(object sender, EventArgs e)
        {
            var title = MessageBoxService.Caption + " - Einstellungen";
           
            Text = MessageBoxService.Caption + " - Einstellungen";
            if (SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.KonfigurationsTool) 
            {
                // lblSize is never visible; its font and size (479 by 23) only serve as the bounds
                // passed to PathWithEllipsis.
                title += " " + FormularHelper.PathWithEllipsis(SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigIni, lblSize.Font, lblSize.Size);
            }
            Text = title;
        }

        private void treeView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // TopicId is 0 if the caller never set it.
            FormularHelper.HilfeAnzeigen(this, SOLRATIA.dakota.FunktionenCore.FunktionenCore.Hilfedatei, TopicId);
        }
    }
}
