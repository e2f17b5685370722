using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Formulare
{
  public partial class AntragVerzeichnisAusgabeForm : Form
  {
    public AntragVerzeichnisAusgabeForm(EventHandler textChanged)
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeber ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
      // Caller is notified of every edit, including a path set by the folder dialog.
      txtVerzeichnis.TextChanged += textChanged;
    }

    public bool DialogModus { private get; set; }

    private void AntragVerzeichnisAusgabeForm_Shown(object sender, EventArgs e)
    {
      Formular.SelectFirstEnabledControl(this);
    }
    
    private void cmdVerzeichnis_Click(object sender, EventArgs e)
    {
      // PC installations root the browser at Documents, others at the desktop; it starts at the
      // current text, or Documents when empty.
      var folderBrowserDialog = new FolderBrowserDialog
      {
        Description = "Bitte wählen Sie das Ausgabeverzeichnis aus.",
        ShowNewFolderButton = true,
        RootFolder = ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp == KonfigurationCore.InstallationsTypEnum.PC ? Environment.SpecialFolder.Personal : Environment.SpecialFolder.Desktop,
        SelectedPath = !string.IsNullOrEmpty(txtVerzeichnis.Text) ? txtVerzeichnis.Text : Environment.GetFolderPath(Environment.SpecialFolder.Personal)
      };
      // Cancel leaves the typed path unchanged.
      if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
      {
        txtVerzeichnis.Text = folderBrowserDialog.SelectedPath;
      }
    }

    private void AntragVerzeichnisAusgabeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1030);
    }
  }
}
