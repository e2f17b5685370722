using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;
using System.Drawing.Printing;

namespace SOLRATIA.dakota.Drucken;

/// <summary>
/// Entry point for all printouts: each public method builds a page renderer, hands its Print
/// handler to the shared Print routine and reports failures through err instead of throwing.
/// </summary>
public class DruckService
{
    /// <summary>
    /// One millimetre expressed in hundredths of an inch, the unit System.Drawing printing uses for
    /// margins and page sizes.
    /// </summary>
    private const double MilliMeterInHunderstelZoll = 3.937;

    public DruckService(ILogger<DruckService> logger)
    {
        ArgumentNullException.ThrowIfNull(logger);
        Logger = logger;
    }

    private ILogger<DruckService> Logger { get; }

    /// <summary>
    /// Druckt die Konfiguration für Dakota Anwendungen. 
    /// Dieser Ausdruck dient ausdrücklich der Vorlage/Ablage, mit nachträglicher Ergänzung (Unterschrift, Zertifizierungsstelle) für die Landessozialversicherung
    /// </summary>
    /// <param name="owner">Das Fenster dem die modal bleibenden Druckdialoge zugeordnet werden sollen</param>
    /// <param name="variante">Die Dakota-Variante deren Name an verschiedenen Stellen der Seiten ausgegeben werden soll</param>
    /// <param name="zertifikat">Das Zertifikat des Konfigurationsexport's</param>
    /// <param name="isFolgeAntrag">Gibt an ob es sich um den Folge/Erstantrag (true/false) handelt</param>
    /// <param name="dakotaVersion">Die Versionskennung der Dakota-Anwendung für die Protokollierung</param>
    /// <param name="err">Gefüllt mit einer Fehlermeldung falls err gleich Abort</param>
    /// <returns>Das <see cref="DialogResult"/> der Druckanforderung</returns>
    public DialogResult Konfiguration(
        System.Windows.Forms.IWin32Window owner,
        Variante.Variante variante,
        Zertifikat zertifikat,
        bool isFolgeAntrag,
        string dakotaVersion,
        out string err)
    {
        err = string.Empty;

        // The renderer is built per call, so its line cursor and page counters start fresh for
        // every print job.
        var kpd = new Konfiguration(isFolgeAntrag)
        {
            Variante = variante,
            DakotaVersion = dakotaVersion,
            Zertifikat = zertifikat
        };

        var documentName = $"Zusammenfassung Ihrer {variante.Name} Konfiguration";
        // Portrait page; the configuration summary is laid out for a single portrait sheet.
        return Print(owner, kpd.Print, documentName, false, out err);
    }

    /// <summary>
    /// Druckt das Kurzprotokoll einer Sitzung der Dakota-Anwendung(en)
    /// </summary>
    /// <param name="owner">Das Fenster dem die modal bleibenden Druckdialoge zugeordnet werden sollen</param>
    /// <param name="protokollEintraege">Die im Kurzprotokoll zu protokoliierendenEintraege</param>
    /// <param name="dakotaVersion">Die Versionskennung der Dakota-Anwendung für die Protokollierung</param>
    /// <param name="err">Gefüllt mit einer Fehlermeldung falls err gleich Abort</param>
    public void Kurzprotokoll(
        System.Windows.Forms.IWin32Window owner,
        Variante.Variante variante,
        List<ProtokollItem> protokollEintraege,
        string dakotaVersion,
        Kurzprotokoll.ErmittleNameDesAbsendersOderEmpfaengers ermittleName,
        out string err)
    {
        err = string.Empty;

        var kpd = new Kurzprotokoll
        {
            DakotaVersion = dakotaVersion,
            ProtokollEintraege = protokollEintraege,
            Variante = variante,
            ErmittleName = ermittleName,
        };

        // The short log is printed in landscape, so its renderer expects the wider page.
        Print(owner, kpd.Print, "Kurzprotokoll", true, out err);
    }

    /// <summary>
    /// Druckt Eintrag für eine VEsA
    /// </summary>
    /// <param name="owner">Das Fenster dem die modal bleibenden Druckdialoge zugeordnet werden sollen</param>
    /// <param name="rueckgemeldeteVersicherungsNummer">Die zu druckende VEsA</param>
    /// <param name="dakotaVersion">Die Versionskennung der Dakota-Anwendung für die Protokollierung</param>
    /// <param name="err">Gefüllt mit einer Fehlermeldung falls err gleich Abort</param>
    public void VersicherungsNummernEintrag(
        System.Windows.Forms.IWin32Window owner,
        VersicherungsNummerRueckmeldung rueckgemeldeteVersicherungsNummer,
        string dakotaVersion,
        out string err)
    {
        err = string.Empty;
        var kpd = new VersicherungsNummernEintrag
        {
            DakotaVersion = dakotaVersion,
            RueckgemeldeteVersicherungsNummer = rueckgemeldeteVersicherungsNummer,
        };
        Print(owner, kpd.Print, "Rückgemeldete Versicherungsnummer", false, out err);
    }

    /// <summary>
    /// Druckt eine Liste von VEsA's
    /// </summary>
    /// <param name="owner">Das Fenster dem die modal bleibenden Druckdialoge zugeordnet werden sollen</param>
    /// <param name="rueckgemeldeteVersicherungsNummern">Die zu druckenden VEsA's</param>
    /// <param name="dakotaVersion">Die Versionskennung der Dakota-Anwendung für die Protokollierung</param>
    /// <param name="err">Gefüllt mit einer Fehlermeldung falls err gleich Abort</param>
    public void VersicherungsNummernListe(
        System.Windows.Forms.IWin32Window owner,
        List<VersicherungsNummerRueckmeldung> rueckgemeldeteVersicherungsNummern,
        string dakotaVersion,
        out string err)
    {
        err = string.Empty;
        var kpd = new VersicherungsNummernListe
        {
            DakotaVersion = dakotaVersion,
            RueckgemeldeteVersicherungsNummern =
                [.. rueckgemeldeteVersicherungsNummern.Where(x => x.IsDeleted is false)],
        };
        // The list is printed in landscape.
        Print(owner, kpd.Print, "Rückgemeldete Versicherungsnummern", true, out err);
    }
    private Margins GetStandardMargins()
    {
        // 39 hundredths of an inch on every side, roughly 10 mm (10 × 3.937 ≈ 39).
        return new Margins(39, 39, 39, 39);
    }
    /// <summary>
    /// Returns false only when the installed-printer list is readable and empty; if enumerating
    /// printers throws, err is filled and the warning logged, but true is returned so printing is
    /// still attempted.
    /// </summary>
    private bool HasPrinter(out string err)
    {
        err = string.Empty;
        try
        {
            if (!PrinterSettings.InstalledPrinters.Cast<string?>().Any())
            {
                err = "Kein Drucker installiert. Bitte installieren Sie einen Drucker und versuchen Sie es erneut.";
                return false;
            }
        }
        catch (Exception ex)
        {
            err = "Fehler beim Überprüfen der Drucker: " + ex.Message;
            Logger.LogWarning(ex, "Fehler bei Druckerprüfung");
        }
        return true;
    }
    /// <summary>
    /// Shared print flow: printer check, then dialog, then printing. The result is Abort with err
    /// set on failure, Cancel when the dialog is dismissed, and OK after a successful print.
    /// </summary>
    private DialogResult Print(System.Windows.Forms.IWin32Window owner, PrintPageEventHandler printHandler, string documentName, bool landscape, out string err)
    {
        if (!HasPrinter(out err))
        {
            return DialogResult.Abort;
        }
        // The document and dialog are disposed when the method returns, so the handler must finish
        // all pages inside doc.Print.
        using var doc = new System.Drawing.Printing.PrintDocument
        {
            DocumentName = documentName
        };
        // Orientation is set before the dialog opens, so the dialog starts with it and the user
        // can still change it.
        doc.DefaultPageSettings.Landscape = landscape;
        doc.PrintPage += printHandler;
        using var pd = new System.Windows.Forms.PrintDialog
        {
            Document = doc,
            AllowSelection = true,
            AllowSomePages = true,
            UseEXDialog = false,
            ShowNetwork = true,
        };
        // The dialog is modal to owner; anything other than OK counts as a user cancel and err
        // stays empty.
        if (pd.ShowDialog(owner) != DialogResult.OK)
        {
            // Abgebrochen durch den Benutzer
            return DialogResult.Cancel;
        }
        // Both cursor states are saved so the finally block can restore them even when printing
        // throws.
        var oldCursor = System.Windows.Forms.Cursor.Current;
        var oldWait = System.Windows.Forms.Application.UseWaitCursor;
        try
        {
            System.Windows.Forms.Application.UseWaitCursor = true;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Schreibt direkt in den StandardPrintController, ohne ein System.Windows.Form als Printcontroller zu verwenden und um ein flackernden Druckfensters zu vermeiden.
            doc.PrintController = new StandardPrintController();
            // Printing is synchronous on the calling UI thread; the wait cursor is the only
            // feedback while pages render.
            doc.Print();
            Logger.LogInformation("Druckauftrag '{DocumentName}' erfolgreich abgeschlossen.", documentName);

            return DialogResult.OK;
        }
        catch (Exception ex)
        {
            // Print exceptions are turned into an Abort result with a message, so callers only
            // have to check the result and err.
            err = "Drucken fehlgeschlagen: " + ex.Message;
            Logger.LogError(ex, "Fehler beim Drucken von '{DocumentName}'", documentName);
            return DialogResult.Abort;
        }
        finally
        {
            System.Windows.Forms.Application.UseWaitCursor = oldWait;
            System.Windows.Forms.Cursor.Current = oldCursor;
        }
    }
}
