using System;
using System.ComponentModel;
using System.Windows.Forms;

using Solratia.dakota.Views.Helper;

namespace Solratia.dakota.Views
{
    /// <summary>
    /// Form, um den Sicherungsfortschritt anzuzeigen
    /// </summary>
    public partial class DatenSicherungFortschrittForm : Form
    {
        #region Konstruktoren
        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        public DatenSicherungFortschrittForm()
        {
            // System-Zeichensatz setzen
            Formular.SystemZeichenSatzSetzen(this);

            // System-Initialisierung
            InitializeComponent();

            // Icon setzen
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Aussengateway ? global::Solratia.dakota.Properties.Resources.solratia_ag_icon : global::Solratia.dakota.Properties.Resources.solratia_le_icon;

        }
        #endregion

        #region Background-Worker-Eventhandler
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // das Ergebnis-Argument
                SicherungsErgebnis argument = e.Argument as SicherungsErgebnis;
                // Only reached if RunWorkerAsync gets no SicherungsErgebnis; Ergebnis then stays
                // false.
                if (argument == null)
                {
                    FehlerMeldung = "Die Sicherung ist nicht möglich, da die Ergebnisklasse ungültig ist!";
                    return;
                }

                // zuallererst das Verzeichnis zum Sichern ermitteln, evtl. überschreiben wir die aktuelle auch
                string verzeichnisSicherung = FunktionenCore.ProgrammArgumente.BackupVerzeichnis;
                // A backup directory from the program arguments takes precedence; null, empty or
                // whitespace falls back to the configured backup directory.
                if (string.IsNullOrWhiteSpace(verzeichnisSicherung))
                {
                    verzeichnisSicherung = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
                }

                // Die Datensicherung
                Sicherung sicherung = new Sicherung();

                // den Progress-Event
                sicherung.ProgressChangedGesamt += delegate(object s, ProgressChangedEventArgs pe)
                {
                    // ReportProgress raises ProgressChanged on the UI thread; the UserState tells
                    // that handler which bar to move.
                    bgWorker.ReportProgress(pe.ProgressPercentage, ProgressBarKind.Gesamt);
                };

                // den Progress-Event
                sicherung.ProgressChangedZertifikat += delegate(object s, ProgressChangedEventArgs pe)
                {
                    bgWorker.ReportProgress(pe.ProgressPercentage, ProgressBarKind.Zertifikat);
                };

                // die verwendete Ergebnisdatei abhängig von der Programmfunktion
                string ergebnisDatei = string.Empty;
                // Only ErstelleEinrichtungsUnterlagen writes a result file; otherwise an empty
                // name is passed.
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.ErstelleEinrichtungsUnterlagen)
                {
                     ergebnisDatei = FunktionenCore.ProgrammArgumente.BackupErgebnisDatei;
                }

                // die Fehlermeldung
                string fehlermeldung;

                // dann die Datensicherung
                argument.Ergebnis = sicherung.ErstelleSicherung(this, verzeichnisSicherung, ergebnisDatei, true, this.ZuSicherndesZertifikat, out fehlermeldung);
                // The outcome travels in the argument and is copied to the form properties in
                // RunWorkerCompleted, on the UI thread.
                argument.FehlerMeldung = fehlermeldung;
                
                // und das Ergebnis übertragen
                e.Result = argument;
            }
            catch (Exception ex)
            {
                // e.Result stays null here, so RunWorkerCompleted keeps these values instead of
                // overwriting them.
                this.Ergebnis = false;
                this.FehlerMeldung = "Die Sicherung ist nicht möglich! " + ex.Message;
            }
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Set only for exceptions that escape DoWork; those inside its try block are handled
            // there.
            if (e.Error != null)
            {
                this.Ergebnis = false;
                this.FehlerMeldung = e.Error.Message;
            }
            else if (!e.Cancelled)
            {
                SicherungsErgebnis argument = e.Result as SicherungsErgebnis;
                if (argument != null)
                {
                    this.Ergebnis = argument.Ergebnis;
                    this.FehlerMeldung = argument.FehlerMeldung;
                }
            }

            // ProgressBar auf den Endstand setzen (Ergebnis wird evtl. auch als Thread zurückgeliefert)
            this.pgbBarGesamt.Value = this.pgbBarGesamt.Maximum;
            // Both bars end full even if the last reported value was below 100.
            this.pgbBarZertifkat.Value = this.pgbBarZertifkat.Maximum;

            // Cursor wiederherstellen
            Cursor.Current = Cursors.Default;
            // By now IsBusy is false, so the Close below is not cancelled by FormClosing.
            this.Cursor = Cursors.Default;

            // Das Fortschrittsform schließen
            this.Close();
        }
        #endregion

        #region Form-Events
        private void DatenSicherungFortschrittForm_Load(object sender, EventArgs e)
        {
            // ProgessBar setzen
            this.pgbBarGesamt.Maximum = 100;
            this.pgbBarGesamt.Minimum = 0;
            this.pgbBarGesamt.Value = 0;

            // ProgessBar Zertifikat (falls zusätzlich benötigt)
            this.pgbBarZertifkat.Maximum = 100;
            this.pgbBarZertifkat.Minimum = 0;
            this.pgbBarZertifkat.Value = 0;
        }

        private void DatenSicherungFortschrittForm_Shown(object sender, EventArgs e)
        {
            // Das Shown ist nur beim ersten Mal gesetzt, wenn der BackgroundWorker bereits gestartet ist, kommt kein Shown mehr

            // den Cursor initial setzen (wird auch bei asynchronen Aktionen weiter verwendet)
            Cursor.Current = Cursors.WaitCursor;
            this.Cursor = Cursors.WaitCursor;

            // ProgressBar anzeigen
            this.pgbBarGesamt.Visible = true;
            this.pgbBarZertifkat.Visible = true;

            // Starting the worker in Shown rather than Load lets the form appear before the backup
            // begins. Shown fires only once, so RunWorkerAsync is never called while the worker is
            // busy.
            SicherungsErgebnis argument = new SicherungsErgebnis();

            // Den Background Worker starten
            this.bgWorker.RunWorkerAsync(argument);
        }

        private void DatenSicherungFortschrittForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // falls noch der BackgroundWorker läuft, dann darf der User das nicht schließen
            e.Cancel = bgWorker.IsBusy;
        }
        #endregion

        #region ProgressChanged-Eventhandler

        /// <summary>
        /// Any UserState other than Gesamt moves the certificate bar. A percentage outside 0 to
        /// 100, the range set in Load, would make setting Value throw.
        /// </summary>
        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressBar heraussuchen
            ProgressBar bar = e.UserState is ProgressBarKind && (ProgressBarKind)e.UserState == ProgressBarKind.Gesamt ? this.pgbBarGesamt : this.pgbBarZertifkat;
            if (bar == null)
            {
                return;
            }

            // Den Fortschrittsbalken anpassen
            bar.Value = e.ProgressPercentage;
        }

        #endregion

    }
}
