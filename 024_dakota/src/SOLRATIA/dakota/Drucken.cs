/*
 * Prints four kinds of report through the Windows Forms print pipeline: a configuration summary, a
 * Kurzprotokoll, the list of RueckgemeldeteVersicherungsNummer entries and a single such entry.
 * Each public method follows the same order: check for an installed printer, build a named
 * PrintDocument, create the renderer object that holds the data, show the print dialog, then
 * attach the renderer's page handler to PrintPage and call Print. Failures are reported through
 * the err out parameter rather than as exceptions, and only Konfiguration also returns a
 * DialogResult. The document is disposed on both the success path and the failure path.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Solratia.dakota.Protokoll;
using Solratia.dakota.Variante;
using Solratia.dakota.VersicherungsNummern;

namespace Solratia.dakota
{
    public class Drucken
    {
        /// <summary>
        /// Hundredths of an inch per millimetre (1 mm = 0.03937 in). PrintDocument margins are
        /// given in hundredths of an inch, so the margins below are written as millimetres times
        /// this factor.
        /// </summary>
        private const double MilliMeterInHunderstelZoll = 3.937;

        /// <summary>
        /// Returns Abort when no printer is found or printing throws, Cancel when the dialog closes
        /// without OK, and OK after Print returns. err carries the message in the Abort cases.
        /// </summary>
        public DialogResult Konfiguration(IWin32Window owner, DakotaVariante dakotaVariante, ProxyKonfiguration proxyKonfiguration, Zertifikat zertifikat, bool isFolgeAntrag, string dakotaVersion, out string err)
        {
            err = string.Empty;

            // HasPrinter can also return true with a logged warning in err, and in that case
            // printing is still attempted.
            if (!HasPrinter(out err))
            {
                return DialogResult.Abort;
            }

            // The renderer keeps the data its PrintPage handler reads. isFolgeAntrag decides
            // whether the address and phone rows are printed.
            var konfigurationDrucken = new KonfigurationDrucken(isFolgeAntrag) { DakotaVariante = dakotaVariante, DakotaVersion = dakotaVersion, ProxyKonfiguration = proxyKonfiguration, Zertifikat = zertifikat };

            // Portrait orientation, which matches the fixed coordinates the renderer draws at,
            // such as the footer row at y 1120.
            var ausdruck = new PrintDocument
            {
                DocumentName = string.Format(DakotaConstant.FormatProvider, "Zusammenfassung Ihrer {0} Konfiguration", dakotaVariante.GetName()),
                DefaultPageSettings = { Landscape = false }
            };

            var ausdruckDialog = PrintDialogEinstellen(ausdruck);

            // Nothing is printed unless the dialog closes with OK. Because Document is set, the
            // dialog writes the chosen printer and range into ausdruck.PrinterSettings.
            if (ausdruckDialog.ShowDialog(owner) != DialogResult.OK)
            {
                return DialogResult.Cancel;
            }

            try
            {
                // The handler is attached only after the dialog, so a cancelled dialog leaves no
                // subscription. Print raises PrintPage synchronously, so exceptions from the
                // handler reach the catch below.
                ausdruck.PrintPage += konfigurationDrucken.DruckeSeiten;
                ausdruck.Print();
            }
            catch (Exception exception)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Konfiguration kann nicht geduckt werden! {0}", exception.Message);
                // Dispose here as well, because the return skips the Dispose after the try block.
                ausdruck.Dispose();
                return DialogResult.Abort;
            }
            ausdruck.Dispose();
            return DialogResult.OK;
        }

        /// <summary>
        /// Returns false only when the installed-printer list can be read and is empty. If reading
        /// the list throws, the exception text goes into err and is logged as a warning, and true
        /// is returned so the caller still tries to print.
        /// </summary>
        private bool HasPrinter(out string err)
        {
            err = string.Empty;
            try
            {
                if (PrinterSettings.InstalledPrinters.Count == 0)
                {
                    err = "Sie haben keinen Drucker installiert! Bitte installieren Sie einen Drucker und wiederholen Sie den Ausdruck!";
                    return false;
                }
            }
            catch (Exception exception)
            {
                err = "Es kann nicht festgestellt werden, ob ein Drucker installiert ist! " + Environment.NewLine + exception;
                FunktionenCore.ProgrammLogger.Warn(err);
            }
            return true;
        }

        /// <summary>
        /// Follows the same flow as Konfiguration, but prints landscape with fixed margins and has
        /// no return value. The caller learns of a missing printer or a failed print only through
        /// err, so a cancelled dialog looks like success when err is empty.
        /// </summary>
        public void Kurzprotokoll(IWin32Window owner, DakotaVariante variante, List<ProtokollEintrag> protokollEintraege, string dakotaVersion, KurzprotokollDrucken.ErmittleNameDesAbsendersOderEmpfaengers ermittleName, out string err)
        {
            err = string.Empty;

            if (!HasPrinter(out err))
            {
                return;
            }

            var ausdruck = new PrintDocument
            {
                DocumentName = "Kurzprotokoll",
                DefaultPageSettings = { Landscape = true }
            };
            var kurzprotokoll = new KurzprotokollDrucken { DakotaVersion = dakotaVersion, ProtokollEintraege = protokollEintraege, DakotaVariante = variante, ErmittleName = ermittleName };
            var ausdruckDialog = PrintDialogEinstellen(ausdruck);

            if (ausdruckDialog.ShowDialog(owner) != DialogResult.OK)
            {
                return;
            }

            try
            {
                // Margins are set after the dialog and before Print, so they are in effect for
                // MarginBounds in the handler. 10 mm gives floor(3.937 × 10) = 39 hundredths of an
                // inch, and the 20 mm left margin gives floor(78.74) = 78.
                ausdruck.DefaultPageSettings.Margins.Top = (int)Math.Floor(MilliMeterInHunderstelZoll * 10);
                ausdruck.DefaultPageSettings.Margins.Bottom = (int)Math.Floor(MilliMeterInHunderstelZoll * 10);
                ausdruck.DefaultPageSettings.Margins.Left = (int)Math.Floor(MilliMeterInHunderstelZoll * 20);
                ausdruck.DefaultPageSettings.Margins.Right = (int)Math.Floor(MilliMeterInHunderstelZoll * 10);

                ausdruck.PrintPage += kurzprotokoll.DruckeSeiten;

                ausdruck.Print();
            }
            catch (Exception exception)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Kurzprotokoll kann nicht geduckt werden! {0}", exception.Message);
                ausdruck.Dispose();
                return;
            }
            ausdruck.Dispose();
        }

        public void VersicherungsNummernListe(IWin32Window owner, List<RueckgemeldeteVersicherungsNummer> rueckgemeldeteVersicherungsNummern, string dakotaVersion, out string err)
        {
            err = string.Empty;

            if (!HasPrinter(out err))
            {
                return;
            }

            var ausdruck = new PrintDocument
            {
                DocumentName = "Rückgemeldete Versicherungsnummern",
                DefaultPageSettings = { Landscape = true }
            };

            // Entries flagged IsDeleted are dropped. ToList builds a separate list, so later
            // additions to or removals from the caller's list do not change what is printed.
            var vnListeDrucken = new VersicherungsNummernListeDrucken { DakotaVersion = dakotaVersion, RueckgemeldeteVersicherungsNummern = rueckgemeldeteVersicherungsNummern.Where(x => !x.IsDeleted).ToList() };

            var ausdruckDialog = PrintDialogEinstellen(ausdruck);

            if (ausdruckDialog.ShowDialog(owner) != DialogResult.OK)
            {
                return;
            }

            try
            {
                // Uses the same margins as the Kurzprotokoll: 39 at the top, bottom and right and
                // 78 at the left, in hundredths of an inch.
                ausdruck.DefaultPageSettings.Margins.Top = (int)Math.Floor(MilliMeterInHunderstelZoll * 10);
                ausdruck.DefaultPageSettings.Margins.Bottom = (int)Math.Floor(MilliMeterInHunderstelZoll * 10);
                ausdruck.DefaultPageSettings.Margins.Left = (int)Math.Floor(MilliMeterInHunderstelZoll * 20);
                ausdruck.DefaultPageSettings.Margins.Right = (int)Math.Floor(MilliMeterInHunderstelZoll * 10);

                ausdruck.PrintPage += vnListeDrucken.DruckeSeiten;

                ausdruck.Print();
            }
            catch (Exception exception)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Liste kann nicht geduckt werden! {0}", exception.Message);
                ausdruck.Dispose();
                return;
            }
            ausdruck.Dispose();
        }

        public void VersicherungsNummernEintrag(IWin32Window owner, RueckgemeldeteVersicherungsNummer rueckgemeldeteVersicherungsNummer, string dakotaVersion, out string err)
        {
            err = string.Empty;

            if (!HasPrinter(out err))
            {
                return;
            }

            // No orientation or margins are set here, so the page uses the printer's defaults.
            var ausdruck = new PrintDocument
            {
                DocumentName = "Rückgemeldete Versicherungsnummer"
            };

            var vnEintragDrucken = new VersicherungsNummernEintragDrucken { DakotaVersion = dakotaVersion, RueckgemeldeteVersicherungsNummer = rueckgemeldeteVersicherungsNummer };

            var ausdruckDialog = PrintDialogEinstellen(ausdruck);

            if (ausdruckDialog.ShowDialog(owner) != DialogResult.OK)
            {
                return;
            }

            try
            {
                ausdruck.PrintPage += vnEintragDrucken.DruckeSeite;

                ausdruck.Print();
            }
            catch (Exception exception)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Liste kann nicht geduckt werden! {0}", exception.Message);
                ausdruck.Dispose();
                return;
            }
            ausdruck.Dispose();
        }

        /// <summary>
        /// Builds the dialog bound to the given document. AllowSelection and AllowSomePages enable
        /// the Selection and Pages range options, UseEXDialog selects the newer Windows print
        /// dialog, and ShowNetwork shows the network button.
        /// </summary>
        private PrintDialog PrintDialogEinstellen(PrintDocument ausdruck)
        {
            return new PrintDialog
            {
                Document = ausdruck,
                AllowSelection = true,
                AllowSomePages = true,
                UseEXDialog = true,
                ShowNetwork = true
            };
        }
    }
}
