/*
 * Notice window with Yes, No and Settings buttons. Each button closes the form, and the
 * DialogResult assigned to each button in the designer (Yes, No, OK) distinguishes the choice. The
 * caption and a system sound are applied only once the window is shown.
 */
using System;
using System.Media;
using System.Windows.Forms;
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;
public partial class StammdatenHinweisForm : Form
{
    public StammdatenHinweisForm(FormularHelper formularHelper, IMessageBoxService messageBoxService, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(variante);

        FormularHelper = formularHelper;    
        MessageBoxService = messageBoxService;

        FormularHelper.SystemZeichenSatzSetzen(this);

        InitializeComponent();

        this.SetVarianteIcon(variante);
    }

    private FormularHelper FormularHelper { get; }
    private IMessageBoxService MessageBoxService { get; }
    /// <summary>
    /// Like Yes and No, Settings only closes the form; its designer DialogResult is OK.
    /// </summary>
    private void cmdEinstellungen_Click(object sender, EventArgs e)
    {
        this.Close();
    }
    private void cmdJa_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void cmdNein_Click(object sender, EventArgs e)
    {
        this.Close();
    }
    private void StammdatenHinweisForm_Shown(object sender, EventArgs e)
    {
        // The caption comes from the message box service, and the asterisk sound is played each
        // time the form is shown.
        this.Text = MessageBoxService.Caption;
        SystemSounds.Asterisk.Play();
    }
}
