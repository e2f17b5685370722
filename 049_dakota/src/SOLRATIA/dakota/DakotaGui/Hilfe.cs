/*
 * Builds the help overview page and connects the ribbon's help buttons to it. UebersichtAnzeigen
 * works out the program directory and stores it in programmPfad. It then creates a fresh
 * HilfeUebersichtForm, wires the Kontakte and Handbuch buttons of the main form, and places the
 * form in the main panel. The two click handlers depend on programmPfad, so UebersichtAnzeigen has
 * to run first. Until then the path is empty. Most problems are logged or shown in message boxes
 * rather than thrown; the one exception is a missing main form.
 */
using System.Diagnostics;

using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.DakotaGui.Views;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Hilfe
/// </summary>
internal class Hilfe
{
    #region "Felder"

    #region "private"

    /// <summary>
    /// Written only by UebersichtAnzeigen and read by both click handlers to build file paths. It
    /// stays empty until the overview has been shown.
    /// </summary>
    private string programmPfad = string.Empty;

    #endregion "private"

    #endregion "Felder"


    #region "Konstruktor"

    /// <summary>
    /// All four dependencies are required; passing null for any of them throws
    /// ArgumentNullException.
    /// </summary>
    public Hilfe(ILogger<Hilfe> logger, IMessageBoxService messageBoxService, FormularHelper formularHelper, DakotaGui gui)
    {
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(gui);

        Logger = logger;
        MessageBoxService = messageBoxService;
        FormularHelper = formularHelper;
        Gui = gui;
    }

    #endregion "Konstruktor"


    #region "Eigenschaften"

    #region "Settable"

    private FormularHelper FormularHelper { get; }

    private DakotaGui Gui { get; }

    private HilfeUebersichtForm HilfeUebersichtFormular { get; set; }

    private ILogger<Hilfe> Logger { get; }

    private IMessageBoxService MessageBoxService { get; }

    #endregion "Settable"

    #endregion "Eigenschaften"

    #region "Methoden"

    public void UebersichtAnzeigen()
    {
        // The method returns the directory and reports problems through infoText. A non-empty
        // infoText is logged and shown, but execution continues, so the page is still built.
        programmPfad = FunktionenCore.FunktionenCore.ProgrammPfad(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante, out string infoText);

        if (!infoText.IsEmpty())
        {
            Logger.LogWarning("{Warning}", infoText);
            string message = $"Das Programmverzeichnis kann nicht ermittelt werden! {infoText}";
            MessageBoxService.Show(HilfeUebersichtFormular, message);
        }

        // An empty path only produces a message. The page still opens, and later the contacts
        // handler returns early while the manual is looked up by its bare file name.
        if (programmPfad.IsEmpty())
        {
            MessageBoxService.Show(HilfeUebersichtFormular, "Das Programmverzeichnis enthält keinen Wert! {0}");
        }

        // Wichtig, erst hier das Formular initiieren, da die Variante benötigt wird
        HilfeUebersichtFormular = new HilfeUebersichtForm(FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
        {
            lblInfo =
            {
                Text = $"<b>{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} Hilfe</b><br><br>Zeigen Sie sich die Kontakte Ihres Softwarehaus an, öffnen Sie das Benutzerhandbuch von {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} oder lassen Sie sich die Programminformation anzeigen.<br><br>Im Supportfall erzeugen Sie eine Analysedatei, um Ihrem Softwarehaus Ihre Konfiguration mitzuteilen."
            }
        };

        // Without a main form there are no ribbon buttons to wire and no panel to place the page
        // in, so this throws.
        if (Gui.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null.");
        }

        // Each handler is removed before it is added so it stays subscribed exactly once, however
        // often the overview is shown. Without the removal, every call would add another
        // subscription, and a single click would open the manual or the contacts dialog several
        // times.
        Gui.Hauptformular.ribHilfeKontakte.Click -= HilfeKontakteClick;
        Gui.Hauptformular.ribHilfeKontakte.Click += HilfeKontakteClick;
        Gui.Hauptformular.ribHilfeHandbuch.Click -= HilfeHandbuchClick;
        Gui.Hauptformular.ribHilfeHandbuch.Click += HilfeHandbuchClick;

        Gui.SetzeFormularInHauptPanel(HilfeUebersichtFormular);
    }

    #region "Steuerelemente"

    /// <summary>
    /// Builds the path to Handbuch.pdf, checks that the file exists, and opens it. Every failure is
    /// logged and shown in a message box and ends the handler.
    /// </summary>
    private void HilfeHandbuchClick(object sender, EventArgs e)
    {
        string pfadUndName;
        try
        {
            pfadUndName = Path.Combine(programmPfad, "Handbuch.pdf");
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "Das Handbuch kann nicht angezeigt werden");
            var infoText = $"Das Handbuch kann nicht angezeigt werden! {ex.Message}";
            MessageBoxService.Show(HilfeUebersichtFormular, infoText);
            return;
        }

        // With an empty programmPfad, Path.Combine returns just "Handbuch.pdf". The existence
        // check is then made relative to the current working directory.
        if (!File.Exists(pfadUndName))
        {
            MessageBoxService.Show(HilfeUebersichtFormular, "Das Handbuch befindet sich nicht im Programmverzeichnis!");
            return;
        }

        try
        {
            // Disposing the Process object only releases its handle; it does not close the viewer
            // that was started.
            using var öffneHandbuch = new Process();
            // ExpandEnvironmentVariables resolves %NAME% tokens in the path. UseShellExecute hands
            // the PDF to the application the system associates with it, rather than trying to run
            // it as an executable.
            öffneHandbuch.StartInfo = new ProcessStartInfo(Environment.ExpandEnvironmentVariables(pfadUndName))
            {
                UseShellExecute = true
            };
            öffneHandbuch.Start();
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "Das Handbuch kann nicht angezeigt werden");
            var infoText = $"Das Handbuch kann nicht angezeigt werden! {ex.Message}";
            MessageBoxService.Show(HilfeUebersichtFormular, infoText);
        }
    }

    /// <summary>
    /// Returns silently when no program directory is known. Otherwise the dialog opens even after a
    /// read error; after an exception kontaktText keeps its empty start value.
    /// </summary>
    private void HilfeKontakteClick(object sender, EventArgs e)
    {
        if (programmPfad.IsEmpty())
        {
            return;
        }

        string kontaktText = string.Empty;
        try
        {
            kontaktText = FunktionenCore.FunktionenCore.LiesTextDatei(Path.Combine(programmPfad, "Kontakte.txt"), out string infoText);
            if (!infoText.IsEmpty())
            {
                Logger.LogWarning("{Warning}", infoText);
                string message = $"Die Kontakte können nicht gelesen werden! {infoText}";
                MessageBoxService.Show(HilfeUebersichtFormular, message);
            }
        }
        catch (Exception ex)
        {
            string message = $"Die Kontakte können nicht gelesen werden! {ex.Message}";
            MessageBoxService.Show(HilfeUebersichtFormular, message);
        }

        // ShowDialog blocks until the dialog is closed, with the overview form as its owner. The
        // using statement disposes the dialog afterwards.
        using var formAnzeigen = new HilfeKontakteForm(MessageBoxService, FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
        {
            lblInfo =
            {
                Text = kontaktText
            }
        };
        formAnzeigen.ShowDialog(HilfeUebersichtFormular);
    }

    #endregion "Steuerelemente"

    #endregion "Methoden"

}
