/*
 * Shows a modal progress dialog while a backup is processed on a BackgroundWorker, in one of two
 * modes picked by Funktion: finding the target directory of a backup file, or restoring the
 * backup. Before showing it, the caller sets Funktion, BackupDatei, Bezeichnung and, for a
 * restore, ZielVerzeichnis. Load sets the label text for the mode, and Shown starts the worker
 * with a fresh ImportErgebnis. DoWork fills that object off the UI thread. RunWorkerCompleted
 * copies it into Ergebnis, ExitCode and FehlerMeldung and closes the form, so the caller reads
 * these after the dialog returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Variante;

using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Datensicherung importieren
/// </summary>
public partial class DatenSicherungImportFortschrittForm : Form
{
    #region Nested

    /// <summary>
    /// Funktionsaufruf
    /// </summary>
    public enum EnmFunktion
    {
        /// <summary>
        /// Runs only the target-directory lookup, which writes ZielVerzeichnis.
        /// </summary>
        ErmittleZielVerzeichnis,
        /// <summary>
        /// Any value other than ErmittleZielVerzeichnis takes the restore branch in DoWork.
        /// </summary>
        SicherungWiederherstellen
    }

    /// <summary>
    /// Carries results from the worker thread to RunWorkerCompleted, where the public result
    /// properties are set from it on the UI thread.
    /// </summary>
    private class ImportErgebnis
    {
        public bool Ergebnis { get; set; }

        public int ExitCode { get; set; }

        public string FehlerMeldung { get; set; } = string.Empty;
    }

    #endregion

    #region Konstruktor

    /// <summary>
    /// Initialisiert eine neue instanz von FrmDatenSicherungImport
    /// </summary>
    public DatenSicherungImportFortschrittForm(IServiceProvider serviceProvider, Helper.Helper helper, CryptServices.CryptServices cryptServices, KonfigHelper konfigHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));
        ArgumentNullException.ThrowIfNull(helper, nameof(helper));
        ArgumentNullException.ThrowIfNull(cryptServices, nameof(cryptServices));
        ArgumentNullException.ThrowIfNull(konfigHelper, nameof(konfigHelper));
        ArgumentNullException.ThrowIfNull(variante, nameof(variante));

        ServiceProvider = serviceProvider;
        Helper = helper;
        CryptServices = cryptServices;
        KonfigHelper = konfigHelper;
        // FormularHelper comes from the container, not from a constructor parameter.
        FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();

        InitializeComponent();

        // Runs after InitializeComponent because it works on the controls that call creates.
        FormularHelper.SystemZeichenSatzSetzen(this);

        this.SetVarianteIcon(variante);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Sicherungsverzeichnis
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string BackupDatei { private get; set; } = string.Empty;

    /// <summary>
    /// Sicherungsbezeichnung
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Bezeichnung { private get; set; } = string.Empty;

    /// <summary>
    /// Liefert das Ergebnis
    /// </summary>
    public bool Ergebnis { get; private set; }

    /// <summary>
    /// Liefert die Exit-Code
    /// </summary>
    public int ExitCode { get; private set; }

    /// <summary>
    /// Liefert den Fehlertext
    /// </summary>
    public string FehlerMeldung { get; private set; } = string.Empty;

    /// <summary>
    /// Liefert/Setzt ob Restore, ZielverzeichnisErmitteln aufgerufen wird
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public EnmFunktion Funktion { private get; set; }

    /// <summary>
    /// Dient den Dateioperationen
    /// </summary>
    private CryptServices.CryptServices CryptServices { get; }

    /// <summary>
    /// Dient dem Umgang mit Formularen
    /// </summary>
    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Arbeitsklasse mit Hilfsfunktionen
    /// </summary>
    private Helper.Helper Helper { get; }

    /// <summary>
    /// Dient dem Konfigurationszugriff
    /// </summary>
    private KonfigHelper KonfigHelper { get; }

    /// <summary>
    /// Der ServiceProvider
    /// </summary>
    private IServiceProvider ServiceProvider { get; }

    /// <summary>
    /// Liefert/Setzt das ZielVerzeichnis
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ZielVerzeichnis { get; set; } = string.Empty;

    #endregion

    #region Eventhandler

    /// <summary>
    /// Runs on a thread-pool thread, so it touches no controls and passes its results back through
    /// e.Result.
    /// </summary>
    private void bgWorker_DoWork(object? sender, DoWorkEventArgs e)
    {
        try
        {
            // If the argument is not an ImportErgebnis, e.Result stays null, so the completion
            // handler copies nothing and only FehlerMeldung carries the message.
            if (e.Argument is not ImportErgebnis ergebnis)
            {
                FehlerMeldung = "Der Import ist nicht möglich, da die Ergebnisklasse ungültig ist!";

                return;
            }
            else
            {
                var kennwort = string.Empty;

                if (Funktion == EnmFunktion.ErmittleZielVerzeichnis)
                {
                    var restore = new Restore(ServiceProvider, FunktionenCore.FunktionenCore.GetSystemVerzeichnis, CryptServices, Helper, KonfigHelper);

                    // Ermittle ZielVerzeichnis
                    ZielVerzeichnis = restore.ErmittleZielVerzeichnis(BackupDatei, out var fehlerMeldung);

                    // Success here means the lookup produced an empty error text, and ExitCode is
                    // 0 either way.
                    ergebnis.Ergebnis = fehlerMeldung.IsEmpty();
                    ergebnis.ExitCode = 0;
                    ergebnis.FehlerMeldung = fehlerMeldung;
                }
                else
                {
                    var restore = new Restore(ServiceProvider, FunktionenCore.FunktionenCore.GetSystemVerzeichnis, CryptServices, Helper, KonfigHelper);

                    // Sicherung wiederherstellen
                    var exitCode = restore.SicherungWiederherstellen(BackupDatei, ZielVerzeichnis, Bezeichnung, kennwort, out var fehlerMeldung);

                    ergebnis.ExitCode = exitCode;
                    // For a restore, success is taken only from the exit code: 0 is success, and
                    // any other value fails even if fehlerMeldung is empty.
                    ergebnis.Ergebnis = ergebnis.ExitCode == 0;
                    ergebnis.FehlerMeldung = fehlerMeldung;
                }
            }

            e.Result = ergebnis;
        }
        catch (Exception ex)
        {
            // The exception is handled here, so RunWorkerCompleted sees no e.Error and a null
            // e.Result. These directly set values therefore stay as the final result.
            Ergebnis = false;
            FehlerMeldung = "Der Import ist nicht möglich! " + ex.Message;
            ExitCode = 16;
            ZielVerzeichnis = string.Empty;
        }
    }

    private void bgWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
    {
        // Uses the full exception text rather than only the message, as the catch in DoWork does.
        if (e.Error != null)
        {
            Ergebnis = false;
            FehlerMeldung = e.Error.ToString();
            ExitCode = 16;
        }
        else if (!e.Cancelled)
        {
            // A null result, from an invalid argument or a caught exception, leaves the properties
            // as DoWork set them.
            if (e.Result is ImportErgebnis ergebnis)
            {
                Ergebnis = ergebnis.Ergebnis;
                FehlerMeldung = ergebnis.FehlerMeldung;
                ExitCode = ergebnis.ExitCode;
            }
        }

        // Undoes both cursor changes made in Shown, for the application and for this form.
        Cursor.Current = Cursors.Default;
        Cursor = Cursors.Default;
        prgBar.Visible = false;

        // Closing ends the modal dialog, and the caller then reads the result properties.
        Close();
    }

    private void DatenSicherungImportFortschrittForm_Load(object? sender, EventArgs e)
    {
        // Set in Load because Funktion is assigned after construction. This text replaces the
        // designer's fixed restore wording.
        lblInfo.Text = Funktion == EnmFunktion.ErmittleZielVerzeichnis ? "Das Zielverzeichnis wird ermittelt. " : "Die Sicherung wird importiert. ";
        lblInfo.Text += "Bitte etwas Geduld.";
    }

    private void DatenSicherungImportFortschrittForm_Shown(object? sender, EventArgs e)
    {
        // Work starts in Shown rather than Load, so the dialog is already visible while the worker
        // runs.
        Cursor.Current = Cursors.WaitCursor;
        Cursor = Cursors.WaitCursor;

        var ergebnis = new ImportErgebnis();

        prgBar.Visible = true;
        // Each run gets its own result object as the worker argument, which DoWork checks by type.
        bgWorker.RunWorkerAsync(ergebnis);
    }

    #endregion
}
