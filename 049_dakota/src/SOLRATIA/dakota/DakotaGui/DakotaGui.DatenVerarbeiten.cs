/*
 * Runs an interactive processing pass from the main form. A Verarbeiten instance searches the
 * input directories, and the result code and elapsed time go to the status label. The pass stops
 * early when no data is found, when the search reports a warning or unknown code, when the active
 * certificate is unusable, or when the certificate password is not confirmed. Otherwise
 * DatenVerarbeiten logs each file's check outcome and passes the files to FuelleDatenVerarbeiten.
 * That method builds U+0001-separated rows for the transfer and decrypt lists of a
 * DatenVerarbeitenForm and preselects the error-free rows. The dialog is then shown, or receipts
 * and status queries are sent directly. Shared state lives in the static
 * FunktionenCore.KonfigurationGesamt, including the flag that records a confirmed password.
 */
using C1.Win.Command;
using C1.Win.Input;
using C1.Win.Ribbon;
using SOLRATIA.ExtraGenerator.Generator;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.FunktionenCore.Services;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System.IO.Compression;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui
{
    public partial class DakotaGui : IDisposable
    {
        #region Verarbeiten

        /// <summary>
        /// Gate sequence: directory search, result codes 2 and 14, three certificate-status checks,
        /// any other nonzero code, the password prompt, and finally list filling. Each failing gate
        /// resets the status label to "bereit" and returns. Only codes 2, 14 and the unknown-code
        /// branch set Environment.ExitCode.
        /// </summary>
        private void DatenVerarbeiten()
        {
            // Every step below uses the main form as cursor owner, status label and message-box
            // parent, so it must exist before anything starts.
            if (Hauptformular == null)
            {
                throw new InvalidOperationException("Hauptformular ist null.");
            }

            // The wait cursor covers only the directory search. It is reset before the first
            // message box can appear.
            Hauptformular.Cursor = Cursors.WaitCursor;

            // Progress windows raised by DateiVersand during sending are made visible and owned by
            // the main form, so they stay tied to it.
            DateiVersand.ZeigeFortschrittsFormularAn = true;
            DateiVersand.FortschrittsFormularOwner = Hauptformular;

            // This one instance is used for the search, the per-file logging and the row building
            // in FuelleDatenVerarbeiten. The search results stay consistent across those steps.
            var pruefen = new Verarbeiten(ServiceProvider, DateiVersand, ExtraRequestBuilderService, CryptServices, ExtraGeneratorService, VerarbeitenService, Helper);

            // Only the search call is timed; the clock is read on either side of it.
            var startTime = DateTime.Now;
            Hauptformular.lblStatus.Text = "durchsuche Verzeichnisse";

            var result = pruefen.SucheZuVerarbeitendeDateien(out var gefundeneDateien, out var warning);

            var endTime = DateTime.Now;
            var diff = endTime.Subtract(startTime);
            // The elapsed TimeSpan becomes a DateTime, and the custom format "s,fff" prints its
            // seconds component and milliseconds with a literal comma. For example, 2.25 s shows
            // "2,250"; whole minutes are not part of the format. The count is read before the
            // result code is checked, so the search must return a list even when it fails.
            Hauptformular.lblStatus.Text = $"{gefundeneDateien.Count:#,0} {Helper.GetSingularPlural(gefundeneDateien.Count, "Datei", "Dateien")} in {new DateTime(diff.Ticks):s,fff} Sek. gefunden";

            Hauptformular.Cursor = Cursors.Default;

            string text;
            // Only codes 2 and 14 are handled here. Code 0 and any other value fall through to the
            // certificate checks, so certificate messages take precedence over an unknown code.
            switch (result)
            {
                case 2:
                    //Keine Dateien vorhanden

                    Logger.LogInformation("keine Dateien gefunden");
                    text = $"Es sind keine Daten zur Verarbeitung in dem Eingangsverzeichnis \"{FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten}\" vorhanden.";
                    MessageBoxService.Show(Hauptformular, text);

                    // Both the "no data" and the warning case leave exit code 2 for the process.
                    Environment.ExitCode = 2;
                    Hauptformular.lblStatus.Text = "bereit";
                    return;

                // Code 14 carries a text in warning, which is logged and appended to the message
                // after a blank line.
                case 14:
                    Logger.LogWarning("{Warning}", warning);
                    text = "Die Daten können nicht verarbeitet werden!" + Environment.NewLine + Environment.NewLine + warning;
                    MessageBoxService.Show(Hauptformular, text);

                    Environment.ExitCode = 2;
                    Hauptformular.lblStatus.Text = "bereit";
                    return;
            }

            // The null-conditional makes the three status checks pass silently when there is no
            // active certificate. That case is caught later, at the password step.
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat?.Antrag.CertificateStatus == CertificateStatus.Abgelaufen)
            {
                text = $"Ihr Zertifikat ist am {FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis:dd.MM.yyyy HH:mm:ss} abgelaufen!" + Environment.NewLine + Environment.NewLine + "Sie müssen ein neues, kostenpflichtiges Zertifikat beim " + DakotaConstant.SolratiaTrustCenter + " beantragen, bevor Sie die Daten verarbeiten können!";
                MessageBoxService.Show(Hauptformular, MessageBoxIcon.Information, text);

                Hauptformular.lblStatus.Text = "bereit";
                return;
            }

            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat?.Antrag.CertificateStatus == CertificateStatus.ZertifizierungsAntwortNichtEingelesen)
            {
                text = "Sie müssen die Zertifizierungsantwort für das aktive Zertifikat einlesen, bevor Sie die Daten verarbeiten können!";
                MessageBoxService.Show(Hauptformular, MessageBoxIcon.Information, text);

                Hauptformular.lblStatus.Text = "bereit";
                return;
            }

            // Any status other than FertigKonfiguriert that the two checks above did not catch
            // ends up here, with a generic setup message.
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null && FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus != CertificateStatus.FertigKonfiguriert)
            {
                text = "Sie müssen das Zertifikat fertig einrichten, bevor Sie die Daten verarbeiten können!";
                MessageBoxService.Show(Hauptformular, MessageBoxIcon.Information, text);

                Hauptformular.lblStatus.Text = "bereit";
                return;
            }

            // Any nonzero code other than 2 and 14 ends here with exit code 16. The search warning
            // is shown if one exists; otherwise the raw code is shown, for example "unbekannte
            // Wert \"7\"".
            if (result != 0)
            {
                text = !warning.IsEmpty()
                    ? "Die Daten können nicht verarbeitet werden!" + Environment.NewLine + Environment.NewLine + warning
                    : $"Die Daten können nicht verarbeitet werden, da der unbekannte Wert \"{result}\" zurückgeliefert wurde!";
                MessageBoxService.Show(Hauptformular, text);

                Environment.ExitCode = 16;
                Hauptformular.lblStatus.Text = "bereit";
                return;
            }

            // The password dialog appears only while the configuration flag is false. The stored
            // password, security question and answer of the active certificate are passed into the
            // dialog.
            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt)
            {
                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null)
                {
                    using var kennwortForm = new KennwortForm(ServiceProvider, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Kennwort, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Sicherheitsfrage, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Sicherheitsantwort, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante, DruckService);
                    kennwortForm.ShowDialog(Hauptformular);

                    // The flag takes the dialog's outcome, so a cancelled or wrong entry leaves it
                    // false and brings the prompt back on the next run.
                    FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt = kennwortForm.KennwortKorrektEingegeben;
                }
                else
                {
                    text = "Das aktive Zertifikat ist Null!";
                    MessageBoxService.Show(Hauptformular, text);

                    Hauptformular.lblStatus.Text = "bereit";
                    return;
                }
            }

            // Repeated outside the block above so that a failed password entry ends the run
            // quietly, without a message. It also covers a flag that was already false.
            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt)
            {
                Hauptformular.lblStatus.Text = "bereit";
                return;
            }

            Hauptformular.Cursor = Cursors.WaitCursor;

            // Each found file's check result is logged through Verarbeiten before any list is
            // built. Success means PruefFehler is empty, and the error text goes with it.
            foreach (var gefundeneDatei in gefundeneDateien)
            {
                pruefen.ProtokolliereDatei(gefundeneDatei, DakotaConstant.ActionType.DateiGeprueft, gefundeneDatei.PruefFehler.IsEmpty(), gefundeneDatei.PruefFehler);
            }

            // The form is disposed at the end of this method, after its dialog or the direct sends
            // below have finished.
            using var datenVerarbeitenForm = new DatenVerarbeitenForm(ServiceProvider, Helper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante, ExtraGeneratorService, CryptServices, Verarbeiten, VerarbeitenService, this, ExtraRequestBuilderService);
            
            #region Header Datenverarbeiten

            // The header is chosen by variant, AG or otherwise. The row layout in
            // FuelleDatenVerarbeiten must have as many columns as the header strings checked
            // there.
            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
            {
                SetzeHeaderVerarbeitenAg(datenVerarbeitenForm);
            }
            else
            {
                SetzeHeaderVerarbeitenLe(datenVerarbeitenForm);
            }

            #endregion

            // False means an exception during list filling, which has already been logged and
            // shown. The cursors are reset and the run ends.
            var listeGefuellt = FuelleDatenVerarbeiten(datenVerarbeitenForm, gefundeneDateien, pruefen);
            if (!listeGefuellt)
            {
                Hauptformular.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
                Hauptformular.lblStatus.Text = "bereit";
                return;
            }

            // The counters read for the label were incremented on this form during
            // FuelleDatenVerarbeiten. Its lblExtraInformation is shown only for the AG variant.
            datenVerarbeitenForm.GefundeneDateien = gefundeneDateien;
            datenVerarbeitenForm.lblExtraInformation.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;
            datenVerarbeitenForm.lblExtraInformation.Text = $"Anzahl Quittungen: {datenVerarbeitenForm.AnzahlExtraQuittungen:#,0}, Anzahl Statusabfragen: {datenVerarbeitenForm.AnzahlExtraStatusabfragen:#,0}";

            Hauptformular.Cursor = Cursors.Default;
            Cursor.Current = Cursors.Default;

            // Error-free receipts and status queries never become list rows, because
            // FuelleDatenVerarbeiten skips them. If both lists are empty, those items can still be
            // pending, and they are sent below without the dialog.
            if (datenVerarbeitenForm.listUebertragen.ListCount > 0 || datenVerarbeitenForm.listEntschluesseln.ListCount > 0)
            {
                //Es sind Nutzdaten zum Übertragen oder Entschlüsseln vorhanden
                datenVerarbeitenForm.ShowDialog(Hauptformular);
            }
            else
            {
                // Each call only runs when its counter is positive, for example one status query
                // and no receipts sends just the status queries.
                if (datenVerarbeitenForm.AnzahlExtraQuittungen > 0)
                    datenVerarbeitenForm.UebertrageExtraQuittungen(Hauptformular);

                if (datenVerarbeitenForm.AnzahlExtraStatusabfragen > 0)
                    datenVerarbeitenForm.UebertrageExtraStatusAbfragen(Hauptformular);
            }

            Hauptformular.lblStatus.Text = "bereit";

            // The VersicherungsNummer view needs both the option switch and at least one file
            // flagged with numbers. The list then takes the VersicherungsNummernDatei entry of
            // every found file.
            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn)
                return;

            if (!gefundeneDateien.Any(gefundeneDatei => gefundeneDatei.EnthaeltVersicherungsNummern))
                return;

            var liste = gefundeneDateien.Select(gefundeneDatei => gefundeneDatei.VersicherungsNummernDatei).ToList();
            // The view comes from the service container and is not disposed here.
            var versicherungsNummernForm = ServiceProvider.GetRequiredService<VersicherungsNummer>();
            versicherungsNummernForm.Anzeigen(liste);
        }

        /// <summary>
        /// Converts found files into rows for the two list controls, checks each row's column
        /// count, preselects error-free rows and enables or focuses the non-empty list. Any
        /// exception, including the column check and the missing-certificate check, is caught,
        /// logged and shown, and false is returned. True means the lists are ready.
        /// </summary>
        private bool FuelleDatenVerarbeiten(DatenVerarbeitenForm datenVerarbeitenForm, List<GefundeneDatei> gefundeneDateien, Verarbeiten verarbeiten)
        {
            try
            {
                // Both lists are cleared first so rows never pile up when the form is filled
                // again. The extra counters on the form are not reset.
                datenVerarbeitenForm.listUebertragen.ClearItems();
                datenVerarbeitenForm.listEntschluesseln.ClearItems();

                foreach (var gefundeneDatei in gefundeneDateien)
                {
                    // File types that neither case group names are ignored and produce no row.
                    switch (gefundeneDatei.DateiTyp)
                    {
                        case DakotaConstant.FileType.NutzdatenDateiOhneAuftragssatzDatei:
                        case DakotaConstant.FileType.NutzdatenDatei:
                        case DakotaConstant.FileType.AuftragsSatzDateiDerNutzdatenDatei:
                        case DakotaConstant.FileType.ExtraStatusabfrage:
                        case DakotaConstant.FileType.ExtraQuittung:
                        case DakotaConstant.FileType.TechnischerFehler:
                        case DakotaConstant.FileType.AuftragsSatzDateiOhneNutzdatenDatei:
                            // Status queries and receipts are counted before the skip rules below.
                            // The form's counters therefore include items that never appear as
                            // rows.
                            if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.ExtraStatusabfrage)
                            {
                                datenVerarbeitenForm.AnzahlExtraStatusabfragen++;
                            }

                            if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.ExtraQuittung)
                            {
                                datenVerarbeitenForm.AnzahlExtraQuittungen++;
                            }

                            // A transfer row starts with the file Guid as column 0. The
                            // preselection loops later match against that column.
                            var zeile = gefundeneDatei.Guid;

                            if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.ExtraStatusabfrage)
                            {
                                zeile += "\u0001Statusabfrage";
                            }
                            else if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.ExtraQuittung)
                            {
                                // Only the first counted receipt can form a row, labelled
                                // "Löschauftrag". Later receipts are skipped while still counted:
                                // with three receipts the counter reads 3 and at most one row
                                // exists.
                                if (datenVerarbeitenForm.AnzahlExtraQuittungen > 1)
                                {
                                    continue;
                                }
                                else
                                {
                                    zeile += "\u0001Löschauftrag";
                                }
                            }
                            else
                            {
                                zeile += $"\u0001{gefundeneDatei.Dateiname}";
                            }

                            switch (gefundeneDatei.DateiTyp)
                            {
                                case DakotaConstant.FileType.ExtraStatusabfrage:
                                case DakotaConstant.FileType.ExtraQuittung:
                                    zeile += "\u0001KomServer";
                                    break;

                                default:
                                    // For the non-AG variant, column 2 holds the active
                                    // certificate's institution. A missing certificate throws here
                                    // and is caught below.
                                    zeile += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? $"\u0001{gefundeneDatei.KassenArt}" : $"\u0001{(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ?? throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.")).Antrag.Institution}";
                                    break;
                            }

                            // Column 3 is the sequence number for AG. For other variants it is the
                            // receiver's name, looked up with the encryption method that
                            // Verarbeiten reports.
                            zeile += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? $"\u0001{gefundeneDatei.DateifolgeNummer}" : $"\u0001{FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetName(gefundeneDatei.EmpfaengerNutzer, verarbeiten.GetVerschluesselungsVerfahren())}";

                            // An error-free file keeps a row only if it is a NutzdatenDatei, shown
                            // with its check time. Error-free order files, status queries,
                            // receipts and technical-error entries are skipped with continue.
                            if (gefundeneDatei.PruefFehler.IsEmpty())
                            {
                                switch (gefundeneDatei.DateiTyp)
                                {
                                    case DakotaConstant.FileType.NutzdatenDatei:
                                        zeile += $"\u0001{gefundeneDatei.PruefZeitpunkt:dd.MM.yyyy HH:mm:ss}";
                                        break;

                                    default:
                                        continue;
                                }
                            }
                            else
                            {
                                // A faulty file shows its error text in place of the check time.
                                // The exception is the order file that belongs to a data file,
                                // which never gets a row.
                                switch (gefundeneDatei.DateiTyp)
                                {
                                    case DakotaConstant.FileType.AuftragsSatzDateiDerNutzdatenDatei:
                                        continue;

                                    default:
                                        zeile += $"\u0001{gefundeneDatei.PruefFehler}";
                                        break;
                                }
                            }

                            // Two empty columns are reserved. The last column shows the transfer
                            // type only for error-free rows, so a transfer row always has 8
                            // fields.
                            zeile += $"\u0001{string.Empty}";
                            zeile += $"\u0001{string.Empty}";
                            zeile += gefundeneDatei.PruefFehler.IsEmpty()
                                ? $"\u0001{SOLRATIA.dakota.Datentypen.Transmission.GetShortDescription(gefundeneDatei.UebertragungsArt)}"
                                : $"\u0001{string.Empty}";

                            // The row is split on U+0001 and its field count must match the
                            // ';'-separated header for the variant. A mismatch throws
                            // InvalidDataException, which fails the whole fill.
                            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
                            {
                                var ueberschriftenSpalten = UeberschriftUebertragenAg.Split(';');
                                var datenSpalten = zeile.Split('\u0001');
                                if (ueberschriftenSpalten.Length != datenSpalten.Length)
                                {
                                    throw new InvalidDataException("Die Anzahl der Spalten in der Überschriften und der Zeile stimmen nicht überein");
                                }
                            }
                            else
                            {
                                var ueberschriftenSpalten = UeberschriftUebertragenLe.Split(';');
                                var datenSpalten = zeile.Split('\u0001');
                                if (ueberschriftenSpalten.Length != datenSpalten.Length)
                                {
                                    throw new InvalidDataException("Die Anzahl der Spalten in der Überschriften und der Zeile stimmen nicht überein");
                                }
                            }

                            datenVerarbeitenForm.listUebertragen.AddItem(zeile);
                            break;

                        // A decrypt row is Guid, sender, Kassenart, receiver name, check time or
                        // error, an empty column, and the file name, which makes 7 fields.
                        case DakotaConstant.FileType.VerschluesselteDatei:
                        case DakotaConstant.FileType.AuftragsSatzDateiDerVerschluesseltenDatei:
                            var entschluesselnZeile = gefundeneDatei.Guid;
                            entschluesselnZeile += $"\u0001{gefundeneDatei.AbsenderEigner}";
                            entschluesselnZeile += $"\u0001{gefundeneDatei.KassenArt}";

                            // The receiver name is looked up only for the encrypted file itself,
                            // using the crypt service's encryption type. Its order file gets an
                            // empty name.
                            var kasse = string.Empty;
                            if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.VerschluesselteDatei)
                            {
                                kasse = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetName(gefundeneDatei.AbsenderEigner, CryptServices.CryptService.EncryptionType);
                            }

                            entschluesselnZeile += $"\u0001{kasse}";

                            // An error-free order file of an encrypted file is skipped. A faulty
                            // one of either type keeps a row showing its error text.
                            if (gefundeneDatei.PruefFehler.IsEmpty())
                            {
                                switch (gefundeneDatei.DateiTyp)
                                {
                                    case DakotaConstant.FileType.VerschluesselteDatei:
                                        entschluesselnZeile += $"\u0001{gefundeneDatei.PruefZeitpunkt:dd.MM.yyyy HH:mm:ss}";
                                        break;

                                    default:
                                        continue;
                                }
                            }
                            else
                            {
                                entschluesselnZeile += $"\u0001{gefundeneDatei.PruefFehler}";
                            }

                            entschluesselnZeile += $"\u0001{string.Empty}";
                            entschluesselnZeile += $"\u0001{gefundeneDatei.Dateiname}";

                            // Both variants check against the same 7-column header, so adding a
                            // field means changing both strings.
                            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
                            {
                                var ueberschriftenSpalten = "Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei".Split(';');
                                var datenSpalten = entschluesselnZeile.Split('\u0001');
                                if (ueberschriftenSpalten.Length != datenSpalten.Length)
                                {
                                    throw new InvalidDataException("Die Anzahl der Spalten in der Überschriften und der Zeile stimmen nicht überein");
                                }
                            }
                            else
                            {
                                var ueberschriftenSpalten = "Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei".Split(';');
                                var datenSpalten = entschluesselnZeile.Split('\u0001');
                                if (ueberschriftenSpalten.Length != datenSpalten.Length)
                                {
                                    throw new InvalidDataException("Die Anzahl der Spalten in der Überschriften und der Zeile stimmen nicht überein");
                                }
                            }

                            datenVerarbeitenForm.listEntschluesseln.AddItem(entschluesselnZeile);
                            break;
                    }
                }

                // A row is preselected when its column 0 equals, ignoring case, the Guid of an
                // error-free file. Rows showing check errors therefore start unselected.
                for (var i = 0; i < datenVerarbeitenForm.listUebertragen.ListCount; i++)
                {
                    foreach (var gefundeneDatei in gefundeneDateien.Where(gefundeneDatei => gefundeneDatei.PruefFehler.IsEmpty() && string.Equals(datenVerarbeitenForm.listUebertragen.GetDisplayText(i, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase)))
                    {
                        datenVerarbeitenForm.listUebertragen.SetSelected(i, true);
                    }
                }

                for (var i = 0; i < datenVerarbeitenForm.listEntschluesseln.ListCount; i++)
                {
                    foreach (var gefundeneDatei in gefundeneDateien.Where(gefundeneDatei => gefundeneDatei.PruefFehler.IsEmpty() && string.Equals(datenVerarbeitenForm.listEntschluesseln.GetDisplayText(i, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase)))
                    {
                        datenVerarbeitenForm.listEntschluesseln.SetSelected(i, true);
                    }
                }

                // Each list and its command button are enabled only when the list has rows, so an
                // empty tab cannot start an action.
                datenVerarbeitenForm.listUebertragen.Enabled = datenVerarbeitenForm.listUebertragen.ListCount > 0;
                datenVerarbeitenForm.cmdUebertragen.Enabled = datenVerarbeitenForm.listUebertragen.ListCount > 0;
                datenVerarbeitenForm.listEntschluesseln.Enabled = datenVerarbeitenForm.listEntschluesseln.ListCount > 0;
                datenVerarbeitenForm.cmdEntschluesseln.Enabled = datenVerarbeitenForm.listEntschluesseln.ListCount > 0;

                // Focus goes to the transfer tab when it has rows, otherwise to the decrypt tab.
                // If both are empty, the focus is left unchanged.
                if (datenVerarbeitenForm.listUebertragen.Enabled)
                {
                    datenVerarbeitenForm.tabUebertragen.Select();
                    datenVerarbeitenForm.listUebertragen.Select();
                }
                else
                {
                    if (datenVerarbeitenForm.listEntschluesseln.Enabled)
                    {
                        datenVerarbeitenForm.tabEntschluesseln.Select();
                        datenVerarbeitenForm.listEntschluesseln.Select();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged as a warning, and its message is appended to the text
                // shown to the user.
                Logger.LogWarning("Die Formularliste kann nicht gefüllt werden! {Exception}", ex);

                var text = $"Die Daten können nicht verarbeitet werden!{Environment.NewLine}{Environment.NewLine}Die Formularliste kann nicht gefüllt werden! {ex.Message}";
                MessageBoxService.Show(Hauptformular, text);
            }

            // Reached only through the catch block; every normal path returns true above.
            return false;
        }

        #endregion
    }
}
