/*
 * Dialog offering a master data update via the server or from a file. Callers set Arbeite to lock
 * the buttons while work runs. When the dialog is shown, focus goes to the server button if it is
 * usable and otherwise to the file button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;


namespace SOLRATIA.dakota.DakotaGui.Views;

public partial class StammdatenUpdateForm : Form
{
    public StammdatenUpdateForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        FormularHelper = formularHelper;

        FormularHelper.SystemZeichenSatzSetzen(this);

        InitializeComponent();

        this.SetVarianteIcon(variante);
    }
    /// <summary>
    /// Hidden so the designer never serialises this write-only setter into InitializeComponent.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Arbeite
    {
        set
        {
            this.Cursor = value ? Cursors.WaitCursor : Cursors.Default;
            cmdAbbrechen.Enabled = value == false;
            cmdDatei.Enabled = value == false;
            // The server button also needs the configuration to allow an online update, so it can
            // stay disabled even when no work is running.
            cmdInternet.Enabled = value == false && FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich;
        }
    }
    private FormularHelper FormularHelper { get; }
    private void cmdAbbrechen_Click(object sender, EventArgs e)
    {
        this.Close();
    }
    private void StammdatenUpdateForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        // Opens the program's help file at topic 1115 in response to a help request.
        this.FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1115);
    }
    private void StammdatenUpdateForm_Shown(object sender, EventArgs e)
    {
        if (cmdInternet.Enabled)
        {
            cmdInternet.Select();
        }
        else
        {
            cmdDatei.Select();
        }
    }
}
