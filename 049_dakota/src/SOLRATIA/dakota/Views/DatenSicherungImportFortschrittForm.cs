/*
 * Runs one of two backup-restore steps on a BackgroundWorker while a marquee progress dialog is
 * shown, then closes itself. Before showing it, the caller sets Funktion, BackupDatei and, for a
 * restore, ZielVerzeichnis and Bezeichnung. The Shown handler starts the worker with a fresh
 * ImportErgebnis. DoWork fills that object according to Funktion, and RunWorkerCompleted copies it
 * into Ergebnis, FehlerMeldung and ExitCode. After the form closes, the caller reads those
 * properties and ZielVerzeichnis.
 */
using Solratia.dakota.Datentypen;
using Solratia.dakota.Properties;
using System;
using System.Windows.Forms;

namespace Solratia.dakota.Views
{
    /// <summary>
    /// Formular zum Einlesen der Sicherung im Hintergund.
    /// </summary>
    public partial class DatenSicherungImportFortschrittForm : Form
    {

        #region Datentypen

        /// <summary>
        /// Mit den Funktionen legt man fest, welche Arbeit der Hintergrund tun soll.
        /// </summary>
        public enum EnmFunktion
        {
            /// <summary>
            /// Nur Zielverzeichnis ermitteln.
            /// </summary>
            ErmittleZielVerzeichnis,
            /// <summary>
            /// Sicherung wiederherstellen.
            /// </summary>
            SicherungWiederherstellen
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Funktion, die im Hintergrund erledigt werden soll.
        /// </summary>
        public EnmFunktion Funktion { private get; set; }

        /// <summary>
        /// Pfad der Sicherung
        /// </summary>
        public string BackupDatei { private get; set; }

        /// <summary>
        /// true: Ergebnis erwartungsgemäß ausgefallen=>true
        /// </summary>
        public bool Ergebnis { get; private set; }

        /// <summary>
        /// Fehlermeldung
        /// </summary>
        public string FehlerMeldung { get; private set; }

        /// <summary>
        /// Exitcode der Wiederherstellung
        /// </summary>
        public int ExitCode { get; private set; }

        /// <summary>
        /// Pfad des Zielverzeichnisses
        /// </summary>
        public string ZielVerzeichnis { get; set; }

        /// <summary>
        /// Bezeichnung der Sicherung
        /// </summary>
        public string Bezeichnung { private get; set; }

        #endregion

        #region Konstruktor

        /// <summary>
        /// Standard-Konstruktor der Klasse, der für die Design-Unterstützung im Form-Designer erforderlich ist.
        /// </summary>
        public DatenSicherungImportFortschrittForm()
        {
            Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();

            // Only the Ag variant gets the Ag icon; every other variant gets the LE icon.
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
        }

        #endregion

        #region Ereignisse

        private void bgWorker_DoWork( object sender, System.ComponentModel.DoWorkEventArgs e )
        {

            try
            {

                // The argument is always the ImportErgebnis passed in the Shown handler. If it is
                // not, only FehlerMeldung is set, e.Result stays null, and Ergebnis keeps its
                // default of false.
                if (!(e.Argument is ImportErgebnis ergebnis))
                {
                    FehlerMeldung = "Der Import ist nicht möglich, da die Ergebnisklasse ungültig ist!";
                    return;
                }

                if (Funktion==EnmFunktion.ErmittleZielVerzeichnis)
                {

                    Restore restore = new Restore(FunktionenCore.Konfiguration);
                    // ZielVerzeichnis is assigned on the worker thread, and the caller reads it
                    // after the dialog closes. The step counts as successful only when the
                    // returned message is null, empty or whitespace.
                    ZielVerzeichnis = restore.ErmittleZielVerzeichnis(BackupDatei, out string ergebnisMeldung);
                    ergebnis.Ergebnis = string.IsNullOrWhiteSpace(ergebnisMeldung);
                    ergebnis.ExitCode = 0;
                    ergebnis.FehlerMeldung = ergebnisMeldung;

                }
                else
                {

                    Restore restore = new Restore(FunktionenCore.Konfiguration);

                    // The restore writes into the current ZielVerzeichnis, so that property must
                    // already be set, for example from an earlier run with
                    // ErmittleZielVerzeichnis.
                    int exitcode = restore.SicherungWiederherstellen(FunktionenCore.ProgrammLogger, BackupDatei, ZielVerzeichnis, Bezeichnung,
                                                                     out string ergebnisMeldung);


                    ergebnis.ExitCode = exitcode;
                    // A zero exit code is the only value treated as success; any other code gives
                    // Ergebnis false, while the message is passed on unchanged.
                    ergebnis.Ergebnis = ergebnis.ExitCode == 0;
                    ergebnis.FehlerMeldung = ergebnisMeldung;
                }

                e.Result = ergebnis;

            }
            catch (Exception ex)
            {
                // The catch writes the public properties directly and leaves e.Result null. The
                // completion handler then finds no ImportErgebnis and keeps these values,
                // including exit code 16 and an empty ZielVerzeichnis.
                Ergebnis = false;
                FehlerMeldung = "Der Import ist nicht möglich! " + ex.Message;
                ExitCode = 16;
                ZielVerzeichnis = string.Empty;
            }

        }

        /// <summary>
        /// Runs after DoWork finishes and copies the worker's result into the public properties
        /// before closing. If the result is not an ImportErgebnis, the properties keep whatever
        /// DoWork set on them.
        /// </summary>
        private void bgWorker_RunWorkerCompleted( object sender, System.ComponentModel.RunWorkerCompletedEventArgs e )
        {

            //Wenn Exit-Code fehlt, auf Sicherung nicht Wiederherstellen (Ergebnis=false) setzen.
            if (e.Error != null)
            {
                Ergebnis = false;
                FehlerMeldung = e.Error.Message;
                ExitCode = 16;
            }
            else if (e.Cancelled == false)
            {
                if (e.Result is ImportErgebnis ergebnis)
                {
                    Ergebnis = ergebnis.Ergebnis;
                    FehlerMeldung = ergebnis.FehlerMeldung;
                    ExitCode = ergebnis.ExitCode;
                }
            }

            // Both the global cursor and the form cursor are reset, because the Shown handler set
            // both to the wait cursor.
            Cursor.Current = Cursors.Default;
            Cursor = Cursors.Default;
            prgBar.Visible = false;
            this.Close();
        }

        private void DatenSicherungImportFortschrittForm_Load( object sender, EventArgs e )
        {
            // The label text depends on Funktion, which must therefore be set before the form
            // loads.
            lblInfo.Text = Funktion == EnmFunktion.ErmittleZielVerzeichnis
                               ? "Das Zielverzeichnis wird ermittelt. "
                               : "Die Sicherung wird importiert. ";
            lblInfo.Text += "Bitte etwas Geduld.";
        }

        /// <summary>
        /// The work starts in Shown rather than Load, so the dialog is already visible while the
        /// worker runs.
        /// </summary>
        private void DatenSicherungImportFortschrittForm_Shown( object sender, EventArgs e )
        {

            Cursor.Current = Cursors.WaitCursor;
            Cursor = Cursors.WaitCursor;
            ImportErgebnis ergebnis = new ImportErgebnis();

            prgBar.Visible = true;
            bgWorker.RunWorkerAsync(ergebnis);
        }

        #endregion

        /// <summary>
        /// Carries the results from the worker thread to the completion handler through the
        /// argument and e.Result.
        /// </summary>
        private class ImportErgebnis
        {
            public bool Ergebnis { get; set; }
            public string FehlerMeldung { get; set; }
            public int ExitCode { get; set; }
        }
    }
}
