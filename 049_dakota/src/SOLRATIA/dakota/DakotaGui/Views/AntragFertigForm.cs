using System.ComponentModel;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Die Antrag-Fertig-Form.
/// </summary>
public partial class AntragFertigForm : Form
{
  /// <summary>
  /// Verwaltet den FormularHelper.
  /// </summary>
  private FormularHelper FormularHelper { get; }

  /// <summary>
  /// Läuft im Popup-Modus
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public bool DialogModus
  {
    private get;
    set;
  }

  /// <summary>
  /// Initialisiert eine neue Instanz der <see cref="AntragFertigForm"/> Klasse.
  /// </summary>
  /// <param name="formularHelper">Der FormularHelper</param>
  /// <param name="variante">Die Variante</param>
  public AntragFertigForm(FormularHelper formularHelper, Variante.Variante variante)
  {
    // Both arguments are checked first, so a null throws ArgumentNullException before the form is
    // built.
    ArgumentNullException.ThrowIfNull(formularHelper);
    ArgumentNullException.ThrowIfNull(variante);

    this.FormularHelper = formularHelper;

    InitializeComponent();

    // Runs after InitializeComponent so it applies to the controls the designer has created.
    this.FormularHelper.SystemZeichenSatzSetzen(this);
    this.SetVarianteIcon(variante);
  }

  #region Lebenszyklus

  /// <summary>
  /// Die Hilfe soll angezeigt werden.
  /// </summary>
  private void AntragFertigForm_HelpRequested(object? sender, HelpEventArgs hlpevent)
  {
    this.FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1075);
  }

  #endregion Lebenszyklus
}
