/*
 * Settings page for the protocol and dispatch directories, the character set and two menu entries;
 * it reports every edit to its owner rather than saving anything itself. The text boxes'
 * TextChanged, the combo box's SelectionChangeCommitted and both check boxes' CheckStateChanged
 * events all end in ControlValueChanged, which forwards them to the delegate handed to the
 * constructor. The two folder buttons open a folder dialog and write the chosen path back into
 * their text box, so a picked folder reaches the owner by the same route as typing.
 */
using System;
using System.Windows.Forms;
using Solratia.dakota.Properties;
using Solratia.dakota.Variante;

namespace Solratia.dakota.Views
{
  public partial class EinstellungenWeitereForm : Form
  {
    #region Deklarationen

    /// <summary>
    /// Owner's change callback, set once in the constructor; every input event of the page is
    /// passed on to it with the original sender and arguments.
    /// </summary>
    private readonly EventHandler _controlValueChanged;

    #endregion

    #region Konstruktor

    /// <summary>
    /// Konstruktor für das Formular EinstellungenVerzeichnisse.
    /// </summary>
    /// <param name="controlValueChanged"></param>
    public EinstellungenWeitereForm(EventHandler controlValueChanged)
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      // Only the DakotaAg variant gets the ag icon; every other variant gets the le icon.
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaAg ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
      // Must not be null, because ControlValueChanged invokes it without a check.
      _controlValueChanged = controlValueChanged;
    }

    #endregion Konstruktor

    #region Events

    /// <summary>
    /// Wird ausgeführt, wenn auf das Formular gesetzt wird.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void EinstellungenVerzeichnisseForm_Enter(object sender, EventArgs e)
    {
      Formular.SelectFirstEnabledControl(this);
    }

    #endregion Events

    #region Laden

    /// <summary>
    /// Beim Laden wird das Formular initialisiert.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void EinstellungenWeitereForm_Load(object sender, EventArgs e)
    {
      txtProtokollVerzeichnis.GotFocus += delegate { Formular.SelectText(txtProtokollVerzeichnis, true); };
      txtVersandVerzeichnis.GotFocus += delegate { Formular.SelectText(txtVersandVerzeichnis, true); };
    }

    #endregion

    #region Eingaben

    /// <summary>
    /// Eine Eingabe in einem Feld erfolgte.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ControlValueChanged(object sender, EventArgs e)
    {
      _controlValueChanged(sender, e);
    }

    #endregion Eingaben

    #region Buttons

    private void cmdProtokollVerzeichnis_Click(object sender, EventArgs e)
    {
      FolderBrowserDialog fb = new FolderBrowserDialog
      {
        Description = "Bitte wählen Sie das Protokollverzeichnis aus.",
        ShowNewFolderButton = true,
        RootFolder = ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp == KonfigurationCore.InstallationType.Server ? Environment.SpecialFolder.Personal : Environment.SpecialFolder.Desktop,
        SelectedPath = txtProtokollVerzeichnis.Text.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal)),
      };
      // Cancelling leaves the text box untouched, so no change is reported to the owner.
      if (fb.ShowDialog(this) == DialogResult.OK)
      {
        txtProtokollVerzeichnis.Text = fb.SelectedPath;
      }
    }

    private void cmdVersandVerzeichnis_Click(object sender, EventArgs e)
    {
      FolderBrowserDialog fb = new FolderBrowserDialog
      {
        Description = "Bitte wählen Sie das Versandverzeichnis aus.",
        ShowNewFolderButton = true,
        RootFolder = ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp == KonfigurationCore.InstallationType.Server ? Environment.SpecialFolder.Personal : Environment.SpecialFolder.Desktop,
        SelectedPath = txtVersandVerzeichnis.Text.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal)),
      };
      if (fb.ShowDialog(this) == DialogResult.OK)
      {
        txtVersandVerzeichnis.Text = fb.SelectedPath;
      }
    }

    #endregion Buttons
  }
}
