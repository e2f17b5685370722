/*
 * Adds backup detection and the main file-processing flow to the main form's class.
 * SicherungenVorhanden probes up to three backup folders in turn and marks the import button with
 * an icon and tooltip as soon as one holds backup files. DatenVerarbeiten searches for input files
 * and stops with a message and exit code on search errors, an expired certificate or a failed
 * password prompt. Otherwise it logs each found file and has FuelleDatenVerarbeiten turn the files
 * into rows for the transfer and decryption lists. It then shows the processing dialog, or sends
 * the extra receipts and status queries directly when both lists are empty, and finally may open
 * the insurance-number dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Crypt;
using Solratia.dakota.Extra;
using Solratia.dakota.KundenServerApi;
using Solratia.dakota.Kommunikation;
using Solratia.dakota.Konfiguration;
using Solratia.dakota.Konstanten;
using Solratia.dakota.ProgArg;
using Solratia.dakota.Protokoll;
using Solratia.dakota.Proxy;
using Solratia.dakota.RegHelper;
using Solratia.dakota.StammDatenServer;
using Solratia.dakota.Ostc;
using Solratia.dakota.UebertragungCore;
using Solratia.dakota.Views;
using Solratia.dakota.ZertifizierungsAntrag;
using Solratia.dakota.FunktionenCore;
using Solratia.dakota.Helper;
using Solratia.dakota.Variante;
using Solratia.dakota.Registrierung;
using ephtmltopdf;

namespace Solratia.dakota
{
    /// <summary>
    /// Diese Klasse enthält alle Funktionen der Benutzeroberfläche
    /// </summary>
    public partial class DakotaGui
    {
        #region private Konstanten

        /// <summary>
        /// Rückgabewerte der Suche nach zu verarbeitenden Dateien
        /// </summary>
        private const int SucheOhneFehler = 0;
        /// <summary>
        /// Return codes of SucheZuVerarbeitendeDateien that DatenVerarbeiten tells apart: the "no
        /// files" and "invalid configuration" codes each get their own message and exit code 2, and
        /// any other non-zero code falls through to a generic message with exit code 16.
        /// </summary>
        private const int SucheKeineDateienGefunden = 2;
        private const int SucheKonfigurationUngueltig = 14;
        #endregion

        #region Öffentliche Methoden

        /// <summary>
        /// Sicherungsverzeichnisse hinsichtlich, Dateien suchen und gegebenenfalls den Button visualisieren
        /// </summary>
        public static void SicherungenVorhanden(Button cmdSicherungImportieren, ToolTip toolTip, ImageList imageList)
        {
            // Text naming the folder that holds the backups; it is switched together with the path
            // so the tooltip names the folder that was actually found.
            var bedienung = "Ihr Backupverzeichnis";
            var sicherung = KonfigurationGesamt.Allgemein.Verzeichnis.Backup;

            //Sicherungsverzeichnis suchen
            var anzahlGefunden = SicherungsDateienVorhanden(sicherung);

            // First fallback, tried only when the configured backup folder is missing or holds no
            // backups; the subfolder name depends on the program variant.
            if (anzahlGefunden == 0)
            {
                // Any exception while resolving or scanning this folder is swallowed, so
                // anzahlGefunden stays 0 and the next fallback is tried; the first probe above has
                // no such guard, so its exceptions reach the caller.
                try
                {
                    bedienung = "Ihre eigenen Dateien";
                    // Backup im Dokumenten Verzeichnis
                    sicherung = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    sicherung = Path.Combine(sicherung, ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaS ? "dakota_s" : "dakota_le");

                    anzahlGefunden = SicherungsDateienVorhanden(sicherung);
                }
                catch {/*ignore*/}
            }

            // Second fallback under the common application data folder, reached only when both
            // earlier probes found nothing.
            if (anzahlGefunden == 0)
            {
                try
                {
                    bedienung = "Ihr öffentlicher Ordner";
                    // Backup im öffentlichen Verzeichnis
                    sicherung = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    sicherung = Path.Combine(sicherung, ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaS ? "dakota_s" : "dakota_le");

                    anzahlGefunden = SicherungsDateienVorhanden(sicherung);
                }
                catch {/*ignore*/}
            }

            // The first folder with at least one backup wins, and its path becomes the start
            // folder for the next file dialog.
            if (anzahlGefunden > 0)
            {
                // letztes Backupverzeichnis setzen
                FunktionenCore.LetztesExplorerVerzeichnis = sicherung;

                // With anzahlGefunden = 3 and the backup folder found first, the text reads "Ihr
                // Backupverzeichnis enthält 3 Sicherungen, die Sie importieren können!"; the
                // helper receives "eine Sicherung" and the plural text with digit grouping as its
                // two choices.
                var toolTipText = string.Format(DakotaConstant.FormatProvider, "{0} enthält {1}, die Sie importieren können!", bedienung,
                                Helper.Helper.GetSingularPlural(anzahlGefunden, "eine Sicherung", string.Format(DakotaConstant.FormatProvider, "{0:#,0} Sicherungen", anzahlGefunden)));
                toolTip.SetToolTip(cmdSicherungImportieren, toolTipText);
                cmdSicherungImportieren.ImageList = imageList;
                cmdSicherungImportieren.ImageIndex = 0;
            }
            else
            {
                // Clearing the image list removes the icon; the tooltip set by an earlier call is
                // left unchanged.
                cmdSicherungImportieren.ImageList = null;
            }
        }

        /// <summary>
        /// Anzahl der Sicherungsdateien in einem Verzeichnis ermitteln
        /// </summary>
        private static int SicherungsDateienVorhanden(string verzeichnis)
        {
            // A missing folder counts as zero backups, so GetBackupFiles is never called with a
            // path that does not exist.
            if (!Directory.Exists(verzeichnis))
                return 0;

            return GetBackupFiles(verzeichnis).Count;
        }

        /// <summary>
        /// Hier werden die Dateien entschlüsselt, übertragen und verschoben
        /// </summary>
        private static void DatenVerarbeiten()
        {
            Hauptformular.Cursor = Cursors.WaitCursor;
            // The send object shows its progress window owned by the main form and is shared by
            // the Verarbeiten instance for the search, the logging and the list filling below.
            var datenVersand = new DateiVersand { ZeigeFortschrittsFormularAn = true, FortschrittFormularOwner = Hauptformular };
            var verarbeiten = new Verarbeiten(datenVersand);
            var startZeit = DateTime.Now;

            //Dateien im Eingang suchen
            Hauptformular.lblStatus.Text = "durchsuche Verzeichnisse";
            List<GefundeneDatei> gefundeneDateien;
            string fehlerMeldung;
            // The search returns a status code, fills the found-file list and, on failure, an
            // error text; the list's Count is read right below for the status line before the code
            // is checked.
            int rueckgabe = verarbeiten.SucheZuVerarbeitendeDateien(out gefundeneDateien, out fehlerMeldung);

            var endZeit = DateTime.Now;
            var diff = endZeit.Subtract(startZeit);
            // The elapsed time is turned into a DateTime and formatted as seconds plus
            // milliseconds; 1.25 s shows as "1,250", and because only the seconds part is shown,
            // 61.5 s would show as "1,500".
            Hauptformular.lblStatus.Text = string.Format(DakotaConstant.FormatProvider, "{0:#,0} {1} in {2} Sek. gefunden",
                            gefundeneDateien.Count, Helper.Helper.GetSingularPlural(gefundeneDateien.Count, "Datei", "Dateien"),
                            new DateTime(diff.Ticks).ToString("s,fff"));

            Hauptformular.Cursor = Cursors.Default;

            switch (rueckgabe)
            {
                // Nothing to process: the user is told which input folder is empty, the exit code
                // is set to 2 and the method ends before any certificate or password check.
                case SucheKeineDateienGefunden:
                    ProgrammLogger.Info("keine Dateien gefunden");
                    var meldung =
                        $"Es sind keine Daten zur Verarbeitung in dem Eingangsverzeichnis \"{KonfigurationGesamt.Allgemein.Verzeichnis.Daten}\" vorhanden.";
                    MsgBox.Show(Hauptformular, meldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Daten verarbeiten", meldung);
                    Environment.ExitCode = 2;
                    Hauptformular.lblStatus.Text = "bereit";
                    return;
                // For an invalid configuration, the search's error text is logged as a warning and
                // shown; the exit code is also 2.
                case SucheKonfigurationUngueltig:
                    ProgrammLogger.Warn(fehlerMeldung);
                    var meldung1 = $"Die Daten können nicht verarbeitet werden!{Environment.NewLine}{Environment.NewLine}{fehlerMeldung}";
                    MsgBox.Show(Hauptformular, meldung1, ProgrammTitel, TaskDialogCommonIcon.Warning, "Daten verarbeiten", meldung1);
                    Environment.ExitCode = 2;
                    Hauptformular.lblStatus.Text = "bereit";
                    return;
            }

            // The expired-certificate check comes before the generic error check, so it also
            // catches unknown non-zero codes; this path sets no exit code.
            if (KonfigurationGesamt.Zertifikate.AktivesZertifikat != null &&
                KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus == CertificateStatus.Expired)
            {
                var certMeldung = string.Format(DakotaConstant.FormatProvider,
                    "Ihr Zertifikat ist am {0:dd.MM.yyyy HH:mm:ss} abgelaufen!{1}{1}Sie müssen ein neues, kostenpflichtiges Zertifikat beim " + DakotaConstant.SolratiaTrustCenter + " beantragen, bevor Sie die Daten verarbeiten können!",
                    KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis, Environment.NewLine);
                MsgBox.Show(Hauptformular, MessageBoxIcon.Asterisk, certMeldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifikat ist abgelaufen", certMeldung);
                Hauptformular.lblStatus.Text = "bereit";
                return;
            }

            //Textausgabe
            if (rueckgabe != SucheOhneFehler)
            {
                var meldung = !string.IsNullOrWhiteSpace(fehlerMeldung)
                                ? $"Die Daten können nicht verarbeitet werden!{Environment.NewLine}{Environment.NewLine}{fehlerMeldung}"
                                : $"Die Daten können nicht verarbeitet werden, da der unbekannte Wert \"{rueckgabe}\" zurückgeliefert wurde!";
                MsgBox.Show(Hauptformular, meldung, ProgrammTitel, TaskDialogCommonIcon.Warning, "Daten verarbeiten", meldung);
                Environment.ExitCode = 16;
                Hauptformular.lblStatus.Text = "bereit";
                return;
            }

            //Passwortdialog anzeigen, wenn beim Start noch nicht abgefragt
            if (!KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt)
            {
                if (KonfigurationGesamt.Zertifikate.AktivesZertifikat != null)
                {
                    var kennwortDlg = new KennwortForm(KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Kennwort
                                                        , KonfigurationGesamt.Zertifikate.AktivesZertifikat.Sicherheitsfrage
                                                        , KonfigurationGesamt.Zertifikate.AktivesZertifikat.Sicherheitsantwort);
                    kennwortDlg.ShowDialog(Hauptformular);

                    KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt = kennwortDlg.KennwortKorrektEingegeben;
                } else
                {
                    // Without an active certificate there is no password to check, so processing
                    // stops with a warning.
                    var meldung = "Das aktive Zertifikat ist Null!";
                    MsgBox.Show(Hauptformular, meldung, ProgrammTitel, TaskDialogCommonIcon.Warning, "Daten verarbeiten", meldung);
                    Hauptformular.lblStatus.Text = "bereit";
                    return;
                }

            }
            // Stops here when the password dialog just failed; the flag stays false and no file is
            // touched.
            if (!KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt)
            {
                Hauptformular.lblStatus.Text = "bereit";
                return;
            }

            Hauptformular.Cursor = Cursors.WaitCursor;

            //gefundene Dateien in Log schreiben
            foreach (var gefundeneDatei in gefundeneDateien)
            {
                // Every found file is logged as a search action; it counts as successful exactly
                // when it has no check error, whose text is logged with it.
                verarbeiten.ProtokolliereDatei(gefundeneDatei, DakotaConstant.ActionType.Suche, string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler), gefundeneDatei.PruefFehler);
            }

            //Aufnahmeformular füllen für weitere Prüfungen nach vorliegen der Datei
            var datenVerarbeitenForm = new DatenVerarbeitenForm();

            // Header columns depend on the variant, and FuelleDatenVerarbeiten builds its rows to
            // match the variant's column layout.
            if (ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaS)
                SetzeHeaderVerarbeitenAg(datenVerarbeitenForm);
            else
                SetzeHeaderVerarbeitenLe(datenVerarbeitenForm);

            // FuelleDatenVerarbeiten has already reported its own failure to the user, so only the
            // cursor and status are reset here.
            if (!FuelleDatenVerarbeiten(datenVerarbeitenForm, gefundeneDateien, verarbeiten))
            {
                Hauptformular.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
                Hauptformular.lblStatus.Text = "bereit";
                return;
            }

            //gefundene Dateien merken
            datenVerarbeitenForm.GefundeneDateien = gefundeneDateien;

            datenVerarbeitenForm.lblExtraInformation.Visible = ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaS;
            // Both counters are raised while the rows are built, including for receipts and status
            // queries that end up without a row.
            datenVerarbeitenForm.lblExtraInformation.Text = string.Format(DakotaConstant.FormatProvider, "Anzahl Quittungen: {0:#,0}, Anzahl Statusabfragen: {1:#,0}", datenVerarbeitenForm.AnzahlExtraQuittungen, datenVerarbeitenForm.AnzahlExtraStatusabfragen);

            Hauptformular.Cursor = Cursors.Default;
            Cursor.Current = Cursors.Default;

            // The dialog is shown only when at least one list has rows; otherwise pending extra
            // receipts and status queries are sent right away without asking.
            if (datenVerarbeitenForm.listUebertragen.ListCount > 0 || datenVerarbeitenForm.listEntschluesseln.ListCount > 0)
            {
                datenVerarbeitenForm.ShowDialog(Hauptformular);
            }
            else
            {
                if (datenVerarbeitenForm.AnzahlExtraQuittungen > 0)
                {
                    datenVerarbeitenForm.UebertrageExtraQuittungen(Hauptformular);
                }
                if (datenVerarbeitenForm.AnzahlExtraStatusabfragen > 0)
                {
                    datenVerarbeitenForm.UebertrageExtraStatusAbfragen(Hauptformular);
                }
            }

            Hauptformular.lblStatus.Text = "bereit";

            #region VermasterDaten

            // The insurance-number step runs only when the option is on and at least one found
            // file contains insurance numbers.
            if (!KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn) return;
            if (!gefundeneDateien.Any(gefundeneDatei => gefundeneDatei.EnthaeltVersicherungsNummern)) return;

            // The file names of all found files are passed, not only those flagged as containing
            // insurance numbers.
            var vermasterDateinamenErstellteDatenDatei = gefundeneDateien.Select(gefundeneDatei => gefundeneDatei.VersicherungsNummernDatei).ToList();

            var vermasterDaten = new VersicherungsNummer();
            vermasterDaten.Anzeigen(vermasterDateinamenErstellteDatenDatei);

            #endregion

        }

        #region Daten verarbeiten

        /// <summary>
        /// Alle Daten für die Datenverarbeitungsform aufbereiten
        /// </summary>
        private static bool FuelleDatenVerarbeiten(DatenVerarbeitenForm datenVerarbeitenForm, List<GefundeneDatei> gefundeneDateien, Verarbeiten verarbeiten)
        {
            // Any exception while building rows, including a column-count mismatch, is caught
            // below and turned into a warning and a false result.
            try
            {
                #region Dateien fuellen

                // Files of any type not listed in the switch get no row in either list.
                foreach (var gefundeneDatei in gefundeneDateien)
                {
                    switch (gefundeneDatei.DateiTyp)
                    {
                        case DakotaConstant.FileType.Datei:
                        case DakotaConstant.FileType.DateiGeprueft:
                        case DakotaConstant.FileType.DateiNichtGeprueft:
                        case DakotaConstant.FileType.KommServerStatusabfrage:
                        case DakotaConstant.FileType.KommServerQuittung:
                        case DakotaConstant.FileType.VermasterQuittung:
                        case DakotaConstant.FileType.VermasterStatusabfrage:
                            // Counters are raised before any row is rejected, so they count every
                            // receipt and status query found.
                            if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.KommServerStatusabfrage)
                                datenVerarbeitenForm.AnzahlExtraStatusabfragen++;
                            if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.KommServerQuittung)
                                datenVerarbeitenForm.AnzahlExtraQuittungen++;
                            // The Guid is the first column; the marking loops below match list
                            // rows back to found files by it.
                            var dateiZeile = gefundeneDatei.Guid;

                            if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.KommServerStatusabfrage) // Statusabfrage
                            {
                                // Char 1 separates the columns inside a list row; the column
                                // checks below split the row on it.
                                dateiZeile += $"{(char)1}{"Statusabfrage"}";
                            }
                            else if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.KommServerQuittung) // Quittung
                            {
                                // Only the first receipt gets a row labelled "Löschauftrag"; from
                                // the second receipt on, the case is left before a row is built,
                                // but the counter has already been raised.
                                if (datenVerarbeitenForm.AnzahlExtraQuittungen > 1) break;
                                dateiZeile += $"{(char)1}{"Löschauftrag"}";
                            }
                            else
                                dateiZeile += $"{(char)1}{gefundeneDatei.Dateiname}";


                            // Receipts and status queries show "KomServer" in the third column;
                            // otherwise DakotaS shows the fund type and the other variant shows
                            // the active certificate's institution.
                            if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.KommServerStatusabfrage ||
                                gefundeneDatei.DateiTyp == DakotaConstant.FileType.KommServerQuittung) // KomServer Quittung und Statusabfrage
                                dateiZeile += $"{(char)1}{"KomServer"}";
                            else if (ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaS)
                                dateiZeile += $"{(char)1}{gefundeneDatei.KassenArt}";
                            else
                                dateiZeile += $"{(char)1}{KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Institution}";

                            if (ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaS)
                                dateiZeile += $"{(char)1}{gefundeneDatei.DateifolgeNummer}";
                            else
                                dateiZeile += $"{(char)1}{KonfigurationGesamt.Annahmestellen.GetName(gefundeneDatei.EmpfaengerNutzer, verarbeiten.GetVerschluesselungsVerfahren())}";

                            // Without a check error, only DateiGeprueft rows go on and get the
                            // check time; every other type leaves the switch here and gets no
                            // transfer row.
                            if (string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler))
                            {
                                if (gefundeneDatei.DateiTyp != DakotaConstant.FileType.DateiGeprueft) break;
                                dateiZeile += (char)1 + string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.PruefZeitpunkt);
                            }
                            else
                            {
                                // With a check error, DateiNichtGeprueft files get no row; every
                                // other type shows the error text in this column.
                                if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.DateiNichtGeprueft) break;
                                dateiZeile += $"{(char)1}{gefundeneDatei.PruefFehler}";
                            }

                            // Two empty columns fill the row up to the header's layout.
                            dateiZeile += $"{(char)1}{""}";
                            dateiZeile += $"{(char)1}{""}";

                            // Files with a check error get an empty transfer-type column; the
                            // others get the transfer type's short label from a new
                            // UebertragungCore per row.
                            if (!string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler))
                                dateiZeile += $"{(char)1}{""}";
                            else
                            {
                                var uebertragungCore = new UebertragungCore.UebertragungCore();
                                dateiZeile += $"{(char)1}{uebertragungCore.UebertragungsartKurzBezeichnung(gefundeneDatei.UebertragungsArt)}";
                            }

                            // The row here has eight fields. A mismatch with the variant's header
                            // throws, and so does any field text that itself contains char 1,
                            // because the extra separator adds a column.
                            if (ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaS)
                            {
                                if (UeberschriftUebertragenAg.Split(';').Length != dateiZeile.Split((char)1).Length)
                                    throw new InvalidDataException("Die Anzahl der Spalten in der Überschriften und der Zeile stimmen nicht überein");
                            }
                            else
                            {
                                if (UeberschriftUebertragenLe.Split(';').Length != dateiZeile.Split((char)1).Length)
                                    throw new InvalidDataException("Die Anzahl der Spalten in der Überschriften und der Zeile stimmen nicht überein");
                            }

                            datenVerarbeitenForm.listUebertragen.AddItem(dateiZeile);
                            break;
                        case DakotaConstant.FileType.Crypt:
                        case DakotaConstant.FileType.Identifikation:
                            // Decryption rows show the Guid, the sender, the fund type, the
                            // provider name, the check time or error, an empty column and the file
                            // name, giving the seven columns of the fixed header below.
                            var crptZeile = gefundeneDatei.Guid;
                            crptZeile += $"{(char)1}{gefundeneDatei.AbsenderEigner}";
                            crptZeile += $"{(char)1}{gefundeneDatei.KassenArt}";

                            // Only Crypt files look up the sender's name; identification files
                            // keep an empty name column.
                            var anbieterNummer = "";
                            if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.Crypt)
                                anbieterNummer = KonfigurationGesamt.Annahmestellen.GetName(gefundeneDatei.AbsenderEigner, FunktionenCore.Crypt.VerschluesselungsVerfahren);

                            crptZeile += $"{(char)1}{anbieterNummer}";

                            if (string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler))
                            {
                                // Without a check error, only Crypt files get a row;
                                // identification files without an error leave the switch here.
                                if (gefundeneDatei.DateiTyp != DakotaConstant.FileType.Crypt) break;
                                crptZeile += (char)1 + string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.PruefZeitpunkt);
                            }
                            else
                                crptZeile += $"{(char)1}{gefundeneDatei.PruefFehler}";

                            crptZeile += $"{(char)1}{""}";
                            crptZeile += $"{(char)1}{gefundeneDatei.Dateiname}";

                            if (ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaS)
                            {
                                // Both variants check against the same seven-column header for the
                                // decryption list.
                                if ("Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei".Split(';').Length != crptZeile.Split((char)1).Length)
                                    throw new InvalidDataException("Die Anzahl der Spalten in der Überschriften und der Zeile stimmen nicht überein");
                            }
                            else
                            {
                                if ("Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei".Split(';').Length != crptZeile.Split((char)1).Length)
                                    throw new InvalidDataException("Die Anzahl der Spalten in der Überschriften und der Zeile stimmen nicht überein");

                            }

                            datenVerarbeitenForm.listEntschluesseln.AddItem(crptZeile);
                            break;
                    }
                }
                #endregion

                #region Daten markieren

                // Preselects every transfer row whose first column matches, ignoring case, the
                // Guid of a found file without a check error, so rows for files with errors stay
                // unselected; each row is compared with every file.
                for (var i = 0; i < datenVerarbeitenForm.listUebertragen.ListCount; i++)
                {
                    foreach (var gefundeneDatei in gefundeneDateien)
                    {
                        if (!string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler)) continue;
                        if (string.Compare(datenVerarbeitenForm.listUebertragen.GetDisplayText(i, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0)
                            datenVerarbeitenForm.listUebertragen.SetSelected(i, true);
                    }
                }

                // Uses the same Guid-based preselection for the decryption list.
                for (var i = 0; i < datenVerarbeitenForm.listEntschluesseln.ListCount; i++)
                {
                    foreach (var gefundeneDatei in gefundeneDateien)
                    {
                        if (!string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler)) continue;
                        if (string.Compare(datenVerarbeitenForm.listEntschluesseln.GetDisplayText(i, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0)
                            datenVerarbeitenForm.listEntschluesseln.SetSelected(i, true);
                    }
                }
                #endregion

                // An empty list and its button are disabled, so neither action can start without
                // rows.
                datenVerarbeitenForm.listUebertragen.Enabled = (datenVerarbeitenForm.listUebertragen.ListCount > 0);
                datenVerarbeitenForm.cmdUebertragen.Enabled = (datenVerarbeitenForm.listUebertragen.ListCount > 0);
                datenVerarbeitenForm.listEntschluesseln.Enabled = (datenVerarbeitenForm.listEntschluesseln.ListCount > 0);
                datenVerarbeitenForm.cmdEntschluesseln.Enabled = (datenVerarbeitenForm.listEntschluesseln.ListCount > 0);

                // Focus moves to the transfer tab if it has rows, else to the decryption tab; with
                // both empty, focus is not changed.
                if (datenVerarbeitenForm.listUebertragen.Enabled)
                {
                    datenVerarbeitenForm.tabUebertragen.Select();
                    datenVerarbeitenForm.listUebertragen.Select();
                }
                else if (datenVerarbeitenForm.listEntschluesseln.Enabled)
                {
                    datenVerarbeitenForm.tabEntschluesseln.Select();
                    datenVerarbeitenForm.listEntschluesseln.Select();
                }
                return true;
            }
            catch (Exception e)
            {
                // The exception text is both logged and shown to the user; the false result tells
                // DatenVerarbeiten to reset its state and stop.
                ProgrammLogger.Warn($"Die Formularliste kann nicht gefüllt werden! {e.Message}");
                var meldung =
                    $"Die Daten können nicht verarbeitet werden!{Environment.NewLine}{Environment.NewLine}{$"Die Formularliste kann nicht gefüllt werden! {e.Message}"}";
                MsgBox.Show(Hauptformular, meldung, ProgrammTitel, TaskDialogCommonIcon.Warning, "Daten verarbeiten", meldung);
                return false;
            }
        }
        #endregion

        #endregion
    }
}
