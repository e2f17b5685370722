using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using C1.Win.SuperTooltip;

using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Journal von DaKoTa
/// </summary>
public partial class JournalUebersichtForm : Form
{
    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="JournalUebersichtForm"/>-Klasse.
    /// </summary>
    /// <param name="messageBoxService">Der <see cref="IMessageBoxService"/>.</param>
    /// <param name="formularHelper">Der <see cref="FormularHelper"/>.</param>
    /// <param name="variante">Die <see cref="Variante"/></param>
    public JournalUebersichtForm(IMessageBoxService messageBoxService, FormularHelper formularHelper, Variante.Variante variante)
    {
        // Fails before any control is created if a dependency is missing.
        ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));
        ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
        ArgumentNullException.ThrowIfNull(variante, nameof(variante));

        // Both services are assigned before InitializeComponent, so the event handlers it wires
        // never see them unset.
        MessageBoxService = messageBoxService;
        FormularHelper = formularHelper;
        InitializeComponent();
        FormularHelper.SystemZeichenSatzSetzen(this);
        this.SetVarianteIcon(variante);
    }

    /* ********************************************************** Properties **********************************************************/

    /// <summary>
    /// Holt den <see cref="FormularHelper"/>.
    /// </summary>
    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Holt den <see cref="IMessageBoxService"/>.
    /// </summary>
    private IMessageBoxService MessageBoxService { get; }

    /// <summary>
    /// Löst das HelpRequested-Ereignis aus.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="hlpevent">Die Kontextinformationen zur angeforderten Hilfe.</param>
    private void JournalUebersichtForm_HelpRequested(object sender, HelpEventArgs hlpevent) =>
        FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1130);

    /// <summary>
    /// Löst das LinkClicked-Ereignis aus.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ein <see cref="C1SuperLabelLinkClickedEventArgs"/>, das die Ereignisdaten enthält.</param>
    private void lblInfo_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
    {
        // Any failure, such as a missing target or a file type with no associated program, is
        // shown to the user rather than escaping the event handler.
        try
        {
            using Process process = new();
            // Environment variables in the link are expanded first, so %TEMP%\x.txt opens the file
            // in the user's temp folder. UseShellExecute is needed so that documents, folders and
            // URLs open with their associated program rather than being run as executables.
            process.StartInfo = new(System.Environment.ExpandEnvironmentVariables(e.HRef)) { UseShellExecute = true };
            // Disposing the Process only releases the handle; the started program keeps running.
            _ = process.Start();
        }
        catch (Exception ex)
        {
            // The exception text is appended so the user can see the cause.
            string meldung = "Die Aktion kann nicht gestartet werden! " + ex.Message;
            _ = MessageBoxService.Show(this, meldung);
        }
    }
}
