/*
 * Lets the user set an output folder, either by typing it into the text box or by choosing it in a
 * folder dialog. The caller's TextChanged handler is attached to the text box, so it sees every
 * change, including the ones the dialog makes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views
{
  public partial class AntragVerzeichnisAusgabeForm : Form
  {
    public AntragVerzeichnisAusgabeForm(FormularHelper formularHelper, EventHandler textChanged, Variante.Variante variante)
    {
      FormularHelper = formularHelper;
      FormularHelper.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      this.SetVarianteIcon(variante);
      // This must come after InitializeComponent, which creates the text box; before that call the
      // field is still null.
      txtVerzeichnis.TextChanged += textChanged;
    }

    public bool DialogModus { private get; set; }

    private FormularHelper FormularHelper { get; }

    private void AntragVerzeichnisAusgabeForm_Shown(object sender, EventArgs e)
    {
      FormularHelper.SelectFirstEnabledControl(this);
    }
    
    private void cmdVerzeichnis_Click(object sender, EventArgs e)
    {
      var folderBrowserDialog = new FolderBrowserDialog
      {
        Description = "Bitte wählen Sie das Ausgabeverzeichnis aus.",
        ShowNewFolderButton = true,
        RootFolder = DakotaGui.GetRootFolder(),
        SelectedPath = !string.IsNullOrEmpty(txtVerzeichnis.Text) ? txtVerzeichnis.Text : Environment.GetFolderPath(Environment.SpecialFolder.Personal)
      };
      // Cancelling leaves the text unchanged, so the caller's handler does not fire.
      if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
      {
        txtVerzeichnis.Text = folderBrowserDialog.SelectedPath;
      }
    }

    private void AntragVerzeichnisAusgabeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1030);
    }
  }
}
