/*
 * Edits the data directory, BCC addresses and archive settings on a page whose owner supplies a
 * change callback. Every text, checkbox and up-down change goes through ControlValueChanged. That
 * method forwards the change to the owner, then keeps dependent controls consistent: the day label
 * text, the mutual exclusion of the two archive checkboxes, and the enabled state of the day
 * controls. A reentrancy flag stops the state changes made there from re-entering it. Load
 * attaches focus handlers for text selection, and Enter focuses the first enabled control.
 */
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Einstellungen für Datenverzeichnis, E-Mail-Blindkopien und Archivierung
/// </summary>
public partial class EinstellungenVerschluesselnForm : Form
{
    private readonly EventHandler _controlValueChanged;
    /// <summary>
    /// True while ControlValueChanged runs. Checkbox states set inside it raise CheckStateChanged
    /// again, and those nested calls return at once.
    /// </summary>
    private bool _inControlValueChanged;

    /// <summary>
    /// Generierung des Formulars
    /// </summary>
    public EinstellungenVerschluesselnForm(Helper.Helper helper, FormularHelper formularHelper, EventHandler controlValueChanged) : base()
    {
        ArgumentNullException.ThrowIfNull(helper, nameof(helper));
        ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
        // All three dependencies are required; a null argument throws before any control is
        // created.
        ArgumentNullException.ThrowIfNull(controlValueChanged, nameof(controlValueChanged));

        Helper = helper;
        FormularHelper = formularHelper;
        _controlValueChanged = controlValueChanged;

        InitializeComponent();
        FormularHelper.SystemZeichenSatzSetzen(this);
    }

    #region Properties

    private FormularHelper FormularHelper { get; }

    private Helper.Helper Helper { get; }

#endregion Properties

    #region Methods

    private void chkBcc_Click(object sender, EventArgs e)
    {
        // Wired to Click, so the BCC box and hint follow the checkbox only on user clicks, not on
        // programmatic changes to Checked.
        txtBcc.Enabled = chkBcc.Checked;
        lblBcc.Enabled = chkBcc.Checked;

        if (chkBcc.Checked)
        {
            txtBcc.Select();
        }
    }

    private void cmdVerzeichnis_Click(object sender, EventArgs e)
    {
        // Standard-Verzeichnis im Dialog
        var folder = DakotaGui.GetRootFolder();

        // Passes txtVerzeichnis as the target text box. Any text written there raises TextChanged
        // and thus ControlValueChanged.
        FormularHelper.FolderBrowser(
                                     parent: this,
                                     beschreibung: "Bitte wählen Sie das Datenverzeichnis aus.",
                                     rueckgabeTextBox: txtVerzeichnis,
                                     rootSpecialFolder: folder
                                    );
    }

    private void ControlValueChanged(object? sender, EventArgs e)
    {
        // Doppelte Ereignisauslösung verhindern
        if (_inControlValueChanged)
        {
            return;
        }
        // Set before the owner callback runs, so that every event raised during this call is
        // ignored.
        _inControlValueChanged = true;

        // The owner is notified first, with the original sender, before this form adjusts its own
        // controls.
        _controlValueChanged.Invoke(sender, e);
        // Rebuilt on every change, not only the up-down's. The decimal value is cast to long, and
        // the designer limits it to 1 through 240.
        lblArchivLoeschenTage.Text = $"{Helper.GetSingularPlural((long)udArchivLoeschenTage.Value, "Tag", "Tage")} löschen";

        // Spezielle Änderungen am Formular vornehmen
        if (sender is NumericUpDown numericUpDown)
        {
            SetUpDownText(numericUpDown);
        }
        if (sender is CheckBox checkBox)
        {
            if (checkBox == chkNichtArchivieren && (chkNichtArchivieren.CheckState == CheckState.Checked))
            {
                // This assignment re-raises CheckStateChanged, but the flag makes that call return
                // early, so the owner's callback is not invoked a second time for this implicit
                // change.
                chkArchivLoeschen.CheckState = CheckState.Unchecked;
            }
            if (checkBox == chkArchivLoeschen && (chkArchivLoeschen.CheckState == CheckState.Checked))
            {
                chkNichtArchivieren.CheckState = CheckState.Unchecked;
            }
        }
        // The day count and its label are enabled only while deletion of old archive files is
        // checked. This is recomputed on every change.
        udArchivLoeschenTage.Enabled = chkArchivLoeschen.CheckState == CheckState.Checked;
        lblArchivLoeschenTage.Enabled = chkArchivLoeschen.CheckState == CheckState.Checked;

        if (sender == chkArchivLoeschen && chkArchivLoeschen.CheckState == CheckState.Checked)
        {
            // Focus jumps to the day count only when the user checks the delete box itself.
            udArchivLoeschenTage.Select();
        }

        _inControlValueChanged = false;
    }

    private void EinstellungenVerschluesselnForm_Enter(object sender, EventArgs e)
    {
        FormularHelper.SelectFirstEnabledControl(this);
    }

    private void EinstellungenVerschluesselnForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1171);
    }

    private void EinstellungenVerschluesselnForm_Load(object sender, EventArgs e)
    {
        // Attached in Load, so each text box, and the up-down, gets one handler per Load.
        txtVerzeichnis.GotFocus += (_, _) => FormularHelper.SelectText(txtVerzeichnis, suppressHighlighting: true);
        txtBcc.GotFocus += (_, _) => FormularHelper.SelectText(txtBcc, suppressHighlighting: true);
        udArchivLoeschenTage.GotFocus += (_, _) => FormularHelper.SelectText(udArchivLoeschenTage, suppressHighlighting: true);
    }

    private void SetUpDownText(NumericUpDown numericUpDown)
    {
        // A user can clear the up-down's text while Value keeps its last number. The text is then
        // restored from Value in invariant culture, so 30 becomes "30".
        if (numericUpDown.Text.Trim().Length == 0)
        {
            numericUpDown.Text = numericUpDown.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

#endregion Methods
}
