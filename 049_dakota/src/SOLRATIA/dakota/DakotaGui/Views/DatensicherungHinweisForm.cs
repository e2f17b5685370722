/*
 * Asks whether a backup should be made. The answer comes back as the dialog result of the pressed
 * button: Yes, No or OK for settings, as set on the buttons in the designer. The click handlers
 * only close the form. The caller fills the public lblInfo. On Shown, the title is taken from the
 * message box service and a system sound plays.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Media;
using System.Windows.Forms;

using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Abfrageformular
/// </summary>
public partial class DatensicherungHinweisForm : Form
{

    #region Konstruktor

    [SuppressMessage("Microsoft.Maintainability", "L1006:VisibleConstructorsInInternalClasses", Justification = "False positive")]
    public DatensicherungHinweisForm(FormularHelper formularHelper, IMessageBoxService messageBoxService, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
        ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));
        ArgumentNullException.ThrowIfNull(variante, nameof(variante));

        FormularHelper = formularHelper;
        MessageBoxService = messageBoxService;

        InitializeComponent();

        FormularHelper.SystemZeichenSatzSetzen(this);

        this.SetVarianteIcon(variante);
    }

    #endregion

    #region Private Properties

    private FormularHelper FormularHelper { get; }

    private IMessageBoxService MessageBoxService { get; }

    #endregion

    #region Eventhandler

    /// <summary>
    /// OK und Einstellungen schließen
    /// </summary>
    private void cmdEinstellungen_Click(object? sender, EventArgs e)
    {
        // The button's designer-set DialogResult (OK) stays on the form after Close, so the caller
        // can tell this choice apart from Yes and No.
        Close();
    }

    /// <summary>
    /// OK und Sicherungsverzeichnis wählen
    /// </summary>
    private void cmdJa_Click(object? sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Abbrechen
    /// </summary>
    private void cmdNein_Click(object? sender, EventArgs e)
    {
        Close();
    }

    private void StammdatenHinweisForm_Shown(object? sender, EventArgs e)
    {
        // Replaces the designer's placeholder title once the form is on screen.
        Text = MessageBoxService.Caption;
        SystemSounds.Asterisk.Play();
    }

    #endregion

}
