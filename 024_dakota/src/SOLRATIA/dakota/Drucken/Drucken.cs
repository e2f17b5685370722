using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Drucken
{
    /// <summary>
    /// Hilfsklasse für das Drucken von Informationen aus dakota
    /// </summary>
    public class Drucken
    {
        /// <summary>
        /// Converts millimetres to the hundredths of an inch that System.Drawing margins use; for
        /// example, 10 mm * 3.937 = 39.37, truncated to 39.
        /// </summary>
        private const double MilliMeterInHunderstelZoll = 3.937;

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="logger">Der Logger</param>
        public Drucken(ILogger<Drucken> logger)
        {
            this.Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private ILogger<Drucken> Logger { get; }

        /// <summary>
        /// Hilfsmethode für das Drucken der Konfiguration von Zertifikatsanträgen
        /// </summary>
        /// <param name="owner">Der aufrufende Owner</param>
        /// <param name="dakotaVariante">Die aktuelle Version von dakota</param>
        /// <param name="zertifikat">Das Zertifikat, das gedruckt werden soll</param>
        /// <param name="isFolgeAntrag">Gibt an, ob die Konfiguration (auch von einem Folgeantrag) gedruckt wurde. 
        /// Dies wird benötigt, da nach dem Drucken die Konfiguration von bestehenden Zertifikaten zurückgesetzt wird auf Standardwerte.
        /// Patch 7.6.0.0: Laut Fachbereich soll die Seite 2 im Folgeantrag bzw.es soll der Firmenteil nicht mehr gedruckt werden.
        /// </param>
        /// <param name="dakotaVersion">Die aktuelle Dakotaversion</param>
        /// <param name="err">Meldung beim Auftreten eines Fehlers</param>
        /// <param name="printerSettings">Der PrinterSettings, die aus eine Methode mitgegeben werden.</param>
        /// <returns>DialogResult.OK wenn die Datei gedruckt wurde, bzw. DialogResult.Cancel wenn der Vorgang abgebrochen wurde.</returns>
        public DialogResult Konfiguration(
            IWin32Window owner,
            DakotaVariante dakotaVariante,
            Zertifikat zertifikat,
            bool isFolgeAntrag,
            string dakotaVersion,
            out string err,
            PrinterSettings printerSettings = null)
        {
            err = string.Empty;
            // Every public print method stops before building a document when HasPrinter reports
            // no printer, and err then carries the message for the caller.
            if (!HasPrinter(out err))
            {
                // Abort, not Cancel, tells the caller that printing could not start, as opposed to
                // the user closing the dialog.
                return DialogResult.Abort;
            }

            // The caller's isFolgeAntrag flag controls whether the address block is printed; the
            // remaining properties are assigned here because KonfigurationDrucken reads them only
            // while drawing the page.
            var konfigurationDrucken = new KonfigurationDrucken(isFolgeAntrag)
            {
                DakotaVariante = dakotaVariante,
                DakotaVersion = dakotaVersion,
                Zertifikat = zertifikat
            };

            // This is the same title that KonfigurationDrucken draws on the page, so the spooler
            // name and the printed heading match.
            var documentName = "Zusammenfassung Ihrer " + new Variante.Variante(new DakotaVariantenContext(dakotaVariante)).Name + " Konfiguration";

            return this.Drucke(
                owner,
                konfigurationDrucken.DruckeSeiten,
                documentName,
                false,
                out err,
                printerSettings);
        }

        /// <summary>
        /// Druckt das Kurzprotokoll.
        /// </summary>
        /// <param name="owner">Der aufrufende Owner</param>
        /// <param name="variante">die Variante von dakota (konfiguriertes Zertifikat)</param>
        /// <param name="protokollEintraege">alle zu druckenden Protokolleinträge</param>
        /// <param name="dakotaVersion">die Dakota Version</param>
        /// <param name="ermittleName">methode um den Namen des Absenders bzw. der Empfänger zu ermitteln</param>
        /// <param name="err">Meldung beim Auftreten eines Fehlers</param>
        /// <param name="printerSettings">Der PrinterSettings, die aus eine Methode mitgegeben werden.</param>
        public void Kurzprotokoll(
            IWin32Window owner,
            DakotaVariante variante,
            List<ProtokollItem> protokollEintraege,
            string dakotaVersion,
            KurzprotokollDrucken.ErmittleNameDesAbsendersOderEmpfaengers ermittleName,
            out string err,
            PrinterSettings printerSettings = null)
        {
            err = string.Empty;
            if (!HasPrinter(out err))
            {
                return;
            }

            // Unlike the summary, this and the list print in landscape with the standard margins.
            var diplomDrucken = new KurzprotokollDrucken
            {
                DakotaVersion = dakotaVersion,
                ProtokollEintraege = protokollEintraege,
                DakotaVariante = variante,
                ErmittleName = ermittleName
            };

            // A new Margins instance is created for each call, so changing it cannot affect
            // another print job.
            var margins = this.GetStandardMargins();
            this.Drucke(
                owner,
                diplomDrucken.DruckeSeiten,
                "Kurzprotokoll",
                true,
                out err,
                printerSettings,
                margins);
        }

        /// <summary>
        /// Hilfsmethode für das Drucken des Einzeldatensatz der rückgemeldeten Versicherungsnummer
        /// </summary>
        /// <param name="owner">Der aufrufende Owner</param>
        /// <param name="rueckgemeldeteVersicherungsNummer">Der rückgemeldete Datensatz</param>
        /// <param name="dakotaVersion">Die aktuelle Dakotaversion</param>
        /// <param name="err">Meldung beim Auftreten eines Fehlers</param>
        /// <param name="printerSettings">Der PrinterSettings, die aus eine Methode mitgegeben werden.</param>
        public void VersicherungsNummernEintrag(
            IWin32Window owner,
            VersicherungsNummerRueckmeldung rueckgemeldeteVersicherungsNummer,
            string dakotaVersion,
            out string err,
            PrinterSettings printerSettings = null)
        {
            err = string.Empty;
            if (!HasPrinter(out err))
            {
                return;
            }

            var vnnDribletFolgeAntrag = new VersicherungsNummernEintragDrucken
            {
                DakotaVersion = dakotaVersion,
                RueckgemeldeteVersicherungsNummer = rueckgemeldeteVersicherungsNummer
            };

            this.Drucke(
                owner,
                vnnDribletFolgeAntrag.DruckeSeite,
                "Rückgemeldete Versicherungsnummer",
                false,
                out err,
                printerSettings);
        }

        /// <summary>
        /// Hilfsmethode für das Drucken der Liste der rückgemeldeten Datensätze.
        /// </summary>
        /// <param name="owner">Der aufrufende Owner</param>
        /// <param name="rueckgemeldeteVersicherungsNummern">Die rückgemeldeten Datensätze</param>
        /// <param name="dakotaVersion">Die aktuelle Dakotaversion</param>
        /// <param name="err">Meldung beim Auftreten eines Fehlers</param>
        /// <param name="printerSettings">Der PrinterSettings, die aus eine Methode mitgegeben werden.</param>
        public void VersicherungsNummernListe(
            IWin32Window owner,
            List<VersicherungsNummerRueckmeldung> rueckgemeldeteVersicherungsNummern,
            string dakotaVersion,
            out string err,
            PrinterSettings printerSettings = null)
        {
            err = string.Empty;
            if (!HasPrinter(out err))
            {
                return;
            }

            // Entries flagged IsDeleted are filtered out before printing, so a list containing
            // only deleted entries still prints an empty document.
            var vnnDribletFolgeAntrag = new VersicherungsNummernListeDrucken
            {
                DakotaVersion = dakotaVersion,
                RueckgemeldeteVersicherungsNummern = rueckgemeldeteVersicherungsNummern.Where(x => !x.IsDeleted).ToList()
            };

            // Only the list enables "print to file" in the dialog, through the last argument.
            var margins = this.GetStandardMargins();
            this.Drucke(
                owner,
                vnnDribletFolgeAntrag.DruckeSeiten,
                "Rückgemeldete Versicherungsnummern",
                true,
                out err,
                printerSettings,
                margins,
                true);
        }

        /// <summary>
        /// Druckt Inhalt, die mithilfe der <paramref name="printHandler"/> erzeugt wird.
        /// </summary>
        /// <param name="owner">Der aufrufende Owner</param>
        /// <param name="printHandler">Handler, um den Druckvorgang zu erstellen.</param>
        /// <param name="documentName">Name des zu druckenden Dokuments.</param>
        /// <param name="landscape">Querformat (landscape) wenn true, ansonsten im Hochformat (portrait)</param>
        /// <param name="err">Meldung beim Auftreten eines Fehlers</param>
        /// <param name="printerSettings">Der PrinterSettings, die aus eine Methode mitgegeben werden.</param>
        /// <param name="margins">Optional die Margins.</param>
        /// <param name="allowPrintToFile">Optional, um im Druckdialog die Option "in Datei drucken" zu aktivieren.</param>
        /// <returns>DialogResult.OK wenn die Datei gedruckt wurde, bzw. DialogResult.Cancel wenn der Vorgang abgebrochen wurde.</returns>
        private DialogResult Drucke(
            IWin32Window owner,
            PrintPageEventHandler printHandler,
            string documentName,
            bool landscape,
            out string err,
            PrinterSettings printerSettings = null,
            Margins margins = null,
            bool allowPrintToFile = false)
        {
            // Every return path leaves err empty except the exception path.
            err = string.Empty;

            using var ausdruck = new PrintDocument
            {
                DocumentName = documentName,
                DefaultPageSettings =
                {
                    Landscape = landscape,
                }
            };
            // Without margins the default Margins constructor is used, which is one inch (100
            // hundredths) on every side.
            ausdruck.DefaultPageSettings.Margins = margins ?? new Margins();

            //hier Einstellungen setzen
            if (printerSettings != null)
            {
                // Settings passed in by the caller skip the dialog entirely, and
                // StandardPrintController prints without showing the progress window.
                ausdruck.PrinterSettings = printerSettings;
                ausdruck.PrintController = new StandardPrintController();
            }
            else
            {
                using (var printDialog = this.PrintDialogEinstellen(ausdruck))
                {
                    // This suggests a timestamped .pdf name in the Personal folder, but only when
                    // the dialog already starts with PrintToFile set.
                    if (allowPrintToFile && printDialog.PrinterSettings.PrintToFile)
                    {
                        var fileName = $"{documentName}_{DateTime.Now:yyyyMMdd_HHmmss}.pdf";
                        printDialog.PrinterSettings.PrintFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), fileName);
                    }
                    if (printDialog.ShowDialog(owner) != DialogResult.OK)
                    {
                        // Returning here leaves printHandler unattached, so nothing is drawn or
                        // spooled.
                        return DialogResult.Cancel;
                    }

                    // The settings chosen in the dialog are copied back before printing, so the
                    // selected printer and page range take effect.
                    ausdruck.PrinterSettings = printDialog.PrinterSettings;
                }
            }

            try
            {
                //druckvorgang auslösen
                ausdruck.PrintPage += printHandler;
                ausdruck.Print();
                return DialogResult.OK;
            }
            catch (Exception e)
            {
                // Any printing exception is turned into err plus Abort, so callers never see it
                // thrown.
                err = "Drucken fehlgeschlagen: " + e.Message;
                this.Logger?.LogError(e, "Fehler beim Drucken von '{DocumentName}'", documentName);
                return DialogResult.Abort;
            }
        }

        /// <summary>
        /// Left 20 mm and the other sides 10 mm: 20 * 3.937 = 78 and 10 * 3.937 = 39 hundredths of
        /// an inch.
        /// </summary>
        private Margins GetStandardMargins() => new Margins(
            (int)(20 * MilliMeterInHunderstelZoll),
            (int)(10 * MilliMeterInHunderstelZoll),
            (int)(10 * MilliMeterInHunderstelZoll),
            (int)(10 * MilliMeterInHunderstelZoll));

        private bool HasPrinter(out string err)
        {
            err = string.Empty;
            try
            {
                // Reading InstalledPrinters queries the print spooler, which can throw, for
                // example when the spooler service is not running.
                var installedPrinters = PrinterSettings.InstalledPrinters;
                if (installedPrinters.Count == 0)
                {
                    err = "Kein Drucker installiert. Bitte installieren Sie einen Drucker und versuchen Sie es erneut.";
                    return false;
                }
            }
            catch (Exception e)
            {
                // A failed check still returns true, so printing is attempted; err is overwritten
                // with the message anyway.
                err = "Fehler beim Überprüfen der Drucker: " + e.Message;
                this.Logger?.LogWarning(e, "Fehler bei Druckerprüfung");
            }

            return true;
        }

        /// <summary>
        /// Printdialog mit allen angezeigten Optionen, außer "in Datei drucken" (muss aktiviert werden)
        /// </summary>
        /// <param name="ausdruck">das Druckdokument</param>
        /// <returns>PrintDialog</returns>
        private PrintDialog PrintDialogEinstellen(
            PrintDocument ausdruck)
        {
            // The dialog is handed back to the caller, which disposes it. "Print to file" stays
            // hidden because AllowPrintToFile is not set here.
            return new PrintDialog
            {
                Document = ausdruck,
                AllowSelection = true,
                AllowSomePages = true,
                UseEXDialog = true,
                ShowNetwork = true,
            };
        }
    }
}
