using System.ComponentModel;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Formular zur Eingabe des Ansprechpartners.
/// </summary>
public partial class AntragAnsprechpartnerForm : Form
{
  /// <summary>
  /// Verwaltet den FormularHelper.
  /// </summary>
  private FormularHelper FormularHelper { get; }

  /// <summary>
  /// Initialisiert eine neue Instanz der <see cref="AntragAnsprechpartnerForm"/> Klasse.
  /// </summary>
  /// <param name="formularHelper">Der FormularHelper</param>
  /// <param name="variante">Die Variante</param>
  public AntragAnsprechpartnerForm(FormularHelper formularHelper, Variante.Variante variante)
  {
    ArgumentNullException.ThrowIfNull(formularHelper);
    ArgumentNullException.ThrowIfNull(variante);

    this.FormularHelper = formularHelper;

    InitializeComponent();

    // Runs after InitializeComponent so it applies to the controls the designer has created.
    this.FormularHelper.SystemZeichenSatzSetzen(this);
    this.SetVarianteIcon(variante);
  }

  /// <summary>
  /// Läuft im Popup-Modus
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public bool DialogModus
  {
    // Callers can set the mode, but only this class reads it. It defaults to false, so no hint is
    // shown unless it is set.
    private get;
    set;
  }

  /// <summary>
  /// Die Hilfe soll angezeigt werden.
  /// </summary>
  private void AntragAnsprechpartnerForm_HelpRequested(object? sender, HelpEventArgs hlpevent)
  {
    this.FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1040);
  }

  /// <summary>
  /// Das Formular wird geladen.
  /// </summary>
  private void AntragAnsprechpartnerForm_Load(object? sender, EventArgs e)
  {
    this.txtVorname.GotFocus += (a, c) =>
    {
      // Den Text in den Textboxen markieren
      this.FormularHelper.SelectText(this.txtVorname, true);
    };
    this.txtVorname.KeyPress += this.KeyPressNurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash;
    this.txtNachname.GotFocus += (a, c) =>
    {
      // Den Text in den Textboxen markieren
      this.FormularHelper.SelectText(this.txtNachname, true);
    };
    this.txtNachname.KeyPress += this.KeyPressNurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash;
    // The e-mail field gets only the focus selection, with no umlaut replacement and no character
    // filter.
    this.txtEmailAdresse.GotFocus += (a, c) =>
    {
      // Den Text in den Textboxen markieren
      this.FormularHelper.SelectText(this.txtEmailAdresse, true);
    };

    // Umlaute aufloesen
    this.txtVorname.TextChanged += (a, c) =>
    {
      // This also catches text that arrives without a KeyPress, such as pasted text.
      FormularHelper.ErsetzeUmlaute(this.txtVorname);
    };
    this.txtNachname.TextChanged += (a, c) =>
    {
      FormularHelper.ErsetzeUmlaute(this.txtNachname);
    };

    // Tooltip
    this.toolTip.SetToolTip(this.txtVorname, "Bitte geben Sie optional den Vornamen der Kontaktperson an.");
    this.toolTip.SetToolTip(this.txtNachname, "Bitte geben Sie den Nachnamen der Kontaktperson an.");
    // The text is chosen from Enabled once, at load; enabling or disabling the field later keeps
    // the old tooltip.
    this.toolTip.SetToolTip(
      this.txtEmailAdresse,
      this.txtEmailAdresse.Enabled ? "Bitte geben Sie die E-Mail-Adresse der Kontaktperson an." : "Die E-Mail-Adresse wird aus der Versandart übernommen.");
  }

  /// <summary>
  /// Das Formular wird angezeigt.
  /// </summary>
  private void AntragAnsprechpartnerForm_Shown(object? sender, EventArgs e)
  {
    // Focus is set in Shown rather than Load because controls cannot take focus before the form is
    // visible.
    this.FormularHelper.SelectFirstEnabledControl(this);
  }

  /// <summary>
  /// Event, wenn eine Taste gedrückt wird.
  /// </summary>
  private void KeyPressNurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash(object? sender, KeyPressEventArgs e)
  {
    if (sender == null)
    {
      return;
    }

    // Umlaute aufloesen
    this.FormularHelper.ErsetzeUmlaute(sender, e);
    // When the umlaut replacement has already handled the key, the character filter and the hint
    // are skipped for it.
    if (e.Handled)
    {
      return;
    }

    // This handler is attached only to the two name text boxes, so sender is always a Control
    // here.
    var txt = (Control)sender;

    // Nur das erlaubte Zeichen aendern
    this.FormularHelper.NurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash(sender, e);

    // Hinweis anzeigen
    if (this.DialogModus && e.Handled)
    {
      // The hint appears only in dialog mode and closes after 1500 ms.
      this.toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine + "Es sind nur die Zeichen \"A\"-\"Z\", \"a\"-\"z\", Leerzeichen, \"(\", \")\", \"-\" \".\" und \"/\" zugelassen!", txt, 1500);
    }
  }
}
