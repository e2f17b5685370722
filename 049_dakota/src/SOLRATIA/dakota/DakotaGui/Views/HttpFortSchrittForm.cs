using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Anzeige Fortschritt bei Downloads.
/// </summary>
public partial class HttpFortSchrittForm : Form
{
    /// <summary>
    /// Parameter für den Download der vorhandenen Stammdaten vom Server.
    /// </summary>
    private readonly StammdatenDownloadParameter _stammdatenDownloadParameter;

    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="HttpFortSchrittForm"/>-Klasse.
    /// </summary>
    /// <param name="doWorkEventHandler"></param>
    /// <param name="runWorkerCompletedEventHandler"></param>
    /// <param name="stammdatenDownloadParameter">Parameter für den Download der vorhandenen Stammdaten vom Server.</param>
    /// <param name="formularHelper">Der <see cref="FormularHelper"/>.</param>
    /// <param name="variante">Die <see cref="Variante"/></param>
    public HttpFortSchrittForm(DoWorkEventHandler doWorkEventHandler,
                               RunWorkerCompletedEventHandler runWorkerCompletedEventHandler,
                               StammdatenDownloadParameter stammdatenDownloadParameter,
                               FormularHelper formularHelper,
                               Variante.Variante variante)
    {
        // All arguments are checked before the worker is wired, so the form never starts a
        // download with a missing handler or parameter.
        ArgumentNullException.ThrowIfNull(doWorkEventHandler, nameof(doWorkEventHandler));
        ArgumentNullException.ThrowIfNull(runWorkerCompletedEventHandler, nameof(runWorkerCompletedEventHandler));
        ArgumentNullException.ThrowIfNull(stammdatenDownloadParameter, nameof(stammdatenDownloadParameter));
        ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
        ArgumentNullException.ThrowIfNull(variante, nameof(variante));

        InitializeComponent();
        // The form does not perform the download itself. The caller supplies the work and the
        // completion handler, and BackgroundWorker raises RunWorkerCompleted on the UI thread.
        bgWorker.DoWork += doWorkEventHandler;
        bgWorker.RunWorkerCompleted += runWorkerCompletedEventHandler;
        _stammdatenDownloadParameter = stammdatenDownloadParameter;
        FormularHelper = formularHelper;
        FormularHelper.SystemZeichenSatzSetzen(this);
        this.SetVarianteIcon(variante);
    }

    /* ********************************************************** Properties **********************************************************/

    /// <summary>
    /// Holt den <see cref="FormularHelper"/>.
    /// </summary>
    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Löst das FormClosing-Ereignis aus.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ein <see cref="FormClosingEventArgs"/>, das die Ereignisdaten enthält.</param>
    private void HttpFortSchrittForm_FormClosing(object sender, FormClosingEventArgs e) => e.Cancel = bgWorker.IsBusy;

    /// <summary>
    /// Löst das Shown-Ereignis aus.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ein <see cref="EventArgs"/>, das die Ereignisdaten enthält.</param>
    private void HttpFortSchrittForm_Shown(object sender, EventArgs e)
    {
        // Cursor.Current changes the cursor at once, while the form's Cursor keeps it over this
        // dialog until it is reset.
        Cursor.Current = Cursors.WaitCursor;
        Cursor = Cursors.WaitCursor;
        pgbMarquee.Visible = true;
        // Starting in Shown means the dialog is already visible before the work begins. The
        // parameter arrives in DoWork as DoWorkEventArgs.Argument. While the worker is busy,
        // FormClosing cancels every close, so the dialog can only close once IsBusy is false, for
        // example from the completion handler.
        bgWorker.RunWorkerAsync(_stammdatenDownloadParameter);
    }
}
