/*
 * Code-behind for the main ribbon window. It turns each ribbon button click and each tab selection
 * into a single call to Gui.MenueSteuerung with a MenueSelection value, so all navigation logic
 * stays in DakotaGui. The tab Select handlers check IgnoriereEvents, which SelectTab raises around
 * a tab change made from code, so that change does not start a second navigation.
 * AktualisiereProgressIndicator can be called from any thread and mirrors progress on the Windows
 * taskbar button. The analysis-file button is the one handler with its own logic: it locates and
 * starts an external helper program.
 */
using C1.Win.Ribbon;
using SOLRATIA.ExtraGenerator.Generator;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;
using Microsoft.WindowsAPICodePack.Taskbar;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Used only to record the warning when the program directory cannot be determined in
        /// ribbonButton12_Click.
        /// </summary>
        ILogger<MainForm> Logger { get; }

        /// <summary>
        /// Shows every dialog of this form, and its Caption becomes the window title in
        /// MainForm_Load.
        /// </summary>
        IMessageBoxService MessageBoxService { get; }

        /// <summary>
        /// Sets the system font on the form in the constructor and opens the help file on F1.
        /// </summary>
        private FormularHelper FormularHelper { get; }

        /// <summary>
        /// Receives every menu selection; its MenueAuswahl is also read to decide whether F1 opens
        /// help.
        /// </summary>
        private DakotaGui Gui { get; }

        /// <summary>
        /// Other classes can only set this flag, because the getter is private. While it is true,
        /// the tab Select handlers return without navigating. Hidden serialization keeps the
        /// designer from writing a value for it into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IgnoriereEvents { private get; set; } = false;

        public MainForm(
            ILogger<MainForm> logger,
            IMessageBoxService messageBoxService,
            DakotaGui dakotaGui,
            FormularHelper formularHelper,
            Variante.Variante variante)
        {
            // Each missing dependency raises ArgumentNullException before any control is created.
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            MessageBoxService = messageBoxService ?? throw new ArgumentNullException(nameof(messageBoxService));
            Gui = dakotaGui ?? throw new ArgumentNullException(nameof(dakotaGui));
            FormularHelper = formularHelper ?? throw new ArgumentNullException(nameof(formularHelper));

            // variante is checked but not stored; it is needed only once, for the window icon.
            if (variante is null) {
                throw new ArgumentNullException(nameof(variante));
            }

            // Must come before the two calls below. InitializeComponent assigns a fixed Icon and
            // builds the controls that the font change walks, so running it later would overwrite
            // or miss their effect.
            InitializeComponent();

            // System-Zeichensatz in das Form setzen, wenn der konfigurierte abweicht.
            FormularHelper.SystemZeichenSatzSetzen(this);
            this.SetVarianteIcon(variante);
        }   // public MainForm(...)

        /// <summary>
        /// Invoke is synchronous, so a worker thread that calls this method waits until the UI
        /// thread has applied the state. Only the taskbar button shows progress; the status-bar
        /// mainProgressBar is not touched here. Example: value 30 with maximum 120 shows the
        /// taskbar button a quarter filled.
        /// </summary>
        public void AktualisiereProgressIndicator(int value, int maximum, bool anzeigen)
        {
            if (InvokeRequired) {
                this.Invoke(new Action(() => AktualisiereProgressIndicator(value, maximum, anzeigen)));
                return;
            }

            // On systems without taskbar progress support the call does nothing at all.
            if (TaskbarManager.IsPlatformSupported) {
                if (!anzeigen) {
                    // Hiding also resets the value to 0 of maximum, so the taskbar keeps no stale
                    // fill.
                    TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
                    TaskbarManager.Instance.SetProgressValue(0, maximum);
                } else {
                    TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal);
                    TaskbarManager.Instance.SetProgressValue(value, maximum);
                }   // else/if (!anzeigen)
            }   // if (TaskbarManager.IsPlatformSupported)
        }   // public void AktualisiereProgressIndicator(...)

        /// <summary>
        /// Selecting a tab raises its Select event. Raising the flag around the change stops the
        /// Dakota, Stammdaten, Journal, Konfiguration, Zertifikate and Hilfe handlers from calling
        /// MenueSteuerung again for a switch that code already made. The KURZPROTOKOLL handler does
        /// not read this flag and relies on its own program-function check.
        /// </summary>
        public void SelectTab(RibbonTab ribbonTab)
        {
            IgnoriereEvents = true;
            ribbonTab.Selected = true;
            IgnoriereEvents = false;
        }   // public void SelectTab(...)

        #region Handle events

        /// <summary>
        /// F1 opens the help file with the topic number 1100, but only while the start page is the
        /// current menu selection. Inside any other function the request is ignored here.
        /// </summary>
        private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Anzeige der Hilfe nur, wenn außerhalb von Dakota-Funktionen geklickt wurde.
            if (Gui.MenueAuswahl == MenueSelection.Startseite) {
                // The topic number 1100 is passed unchanged to FormularHelper.HilfeAnzeigen.
                FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1100);
            }   // if (Gui.MenueAuswahl == MenueSelection.Startseite)
        }   // private void MainForm_HelpRequested(...)

        /// <summary>
        /// Places panelMain between the ribbon and the status bar. With the designer sizes, a
        /// ribbon at top 0 with height 127 gives the panel top 127, and a status bar at top 510
        /// gives height 510 - 127 = 383.
        /// </summary>
        private void MainForm_Load(object? sender, EventArgs e)
        {
            // Panel nach den statusleisten und der Ribbon-Gruppe ausrichten.
            panelMain.Top = ribMain.Top + ribMain.Height;
            panelMain.Height = StatusBar.Top - panelMain.Top;

            // Statusleiste initialisieren.
            lblStatus.Text = "bereit";

            // Überschrift des Fensters setzen.
            Text = MessageBoxService.Caption;

        }   // private void MainForm_Load(...)

        /// <summary>
        /// Wired to "Schlüssel hinzufügen" on the STAMMDATEN tab, despite the Annahmestelle name.
        /// </summary>
        private void ribbonAddAnnahmestelle_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.AnnahmeStellenHinzufuegen);
        }   // private void ribbonAddAnnahmestelle_Click(...)

        /// <summary>
        /// Each tab has its own Beenden button with its own handler; all of them send
        /// MenueSelection.Beenden, so closing is handled by DakotaGui.
        /// </summary>
        private void ribbonBeenden_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Beenden);
        }   // private void ribbonBeenden_Click(...)

        /// <summary>
        /// Wired to "Statusabfrage erstellen" on the DAKOTA tab.
        /// </summary>
        private void ribbonButton1_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Statusabfrage);
        }   // private void ribbonButton1_Click(...)

        private void ribbonButton101_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Einstellungen);
        }   // private void ribbonButton101_Click(...)

        private void ribbonButton11_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.ZertifikatBeantragen);
        }   // private void ribbonButton11_Click(...)

        /// <summary>
        /// Produces the analysis file by starting SupportAssistent.exe from the program directory.
        /// If ProgrammPfad reports an error text, it is logged and shown, but the method goes on.
        /// It stops only when the returned directory is blank or the program file is missing there.
        /// </summary>
        private void ribbonButton12_Click(object sender, EventArgs e)
        {
            var softwareVerzeichnis = FunktionenCore.FunktionenCore.ProgrammPfad(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante, out string fehler);
            if (!fehler.IsEmpty()) {
                Logger.LogWarning("{Warning}", fehler);

                string sMessage = "Das Programmverzeichnis kann nicht ermittelt werden! " + fehler;
                MessageBoxService.Show(this, sMessage);
            }

            if (string.IsNullOrWhiteSpace(softwareVerzeichnis)) {
                MessageBoxService.Show(this, "Das Programmverzeichnis enthält keinen Wert! {0}");
                return;
            }

            // The helper is expected directly in the resolved program directory, not in a
            // subfolder.
            var exePath = Path.Combine(softwareVerzeichnis, "SupportAssistent.exe");
            if (!System.IO.File.Exists(exePath)) {
                string sMessage = "Das Programm zum Erzeugen der Analysedatei ist nicht unter \"" + softwareVerzeichnis + "\" installiert!";

                MessageBoxService.Show(this, sMessage);

                return;
            }

            // The try covers both the Yes/No question and the process start, so a failure in
            // either one ends in a message box instead of an unhandled exception.
            try {
                DialogResult result = MessageBoxService.Show(this, MessageBoxIcon.Question, "Möchten Sie die Analysedatei jetzt erzeugen?", MessageBoxButtons.YesNo);

                if (result == DialogResult.Yes) {
                    // The helper is started with "-ohneDialog", and this form does not wait for it
                    // to finish.
                    System.Diagnostics.Process.Start(exePath, "-ohneDialog");
                }   // if (result == DialogResult.Yes)
            } catch (Exception exp) {
                string sMessage = "Das Programm zum Erzeugen der Analysedatei kann nicht gestartet werden! " + exp.Message;

                MessageBoxService.Show(this, sMessage);
            }
        }   // private void ribbonButton12_Click(...)

        private void ribbonButton14_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.ProgrammInformation);
        }   // private void ribbonButton14_Click(...)

        private void ribbonButton2_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.AnnahmeStellenAnzeigen);
        }   // private void ribbonButton2_Click(...)

        private void ribbonButton22_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.AnnahmeStellenEinlesen);
        }   // private void ribbonButton22_Click(...)

        /// <summary>
        /// This handler and the next four are the Beenden handlers of the ZERTIFIKATE, HILFE,
        /// STAMMDATEN, JOURNAL and KONFIGURATION tabs.
        /// </summary>
        private void ribbonButton241_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Beenden);
        }   // private void ribbonButton241_Click(...)

        private void ribbonButton242_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Beenden);
        }   // private void ribbonButton242_Click(...)

        private void ribbonButton243_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Beenden);
        }   // private void ribbonButton243_Click(...)

        private void ribbonButton244_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Beenden);
        }   // private void ribbonButton244_Click(...)

        private void ribbonButton2451_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Beenden);
        }   // private void ribbonButton2451_Click(...)

        /// <summary>
        /// This and the other Zurück handlers below (ribbonButton31 to ribbonButton34) return from
        /// a journal detail tab to the JOURNAL overview.
        /// </summary>
        private void ribbonButton3_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Journal);
        }   // private void ribbonButton3_Click(...)

        private void ribbonButton31_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Journal);
        }   // private void ribbonButton31_Click(...)

        /// <summary>
        /// Wired to "Stammdaten aktualisieren" on the DAKOTA tab. It sends the same selection as
        /// the STAMMDATEN tab's own update button and the selection of that tab.
        /// </summary>
        private void ribbonButton311_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Stammdaten);
        }   // private void ribbonButton311_Click(...)

        private void ribbonButton32_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Journal);
        }   // private void ribbonButton32_Click(...)

        private void ribbonButton33_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Journal);
        }   // private void ribbonButton33_Click(...)

        private void ribbonButton34_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Journal);
        }   // private void ribbonButton34_Click(...)

        private void ribbonButton4_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.ZertifikateAnzeigen);
        }   // private void ribbonButton4_Click(...)

        private void ribbonButton51_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.VersandArtAendern);
        }   // private void ribbonButton51_Click(...)

        private void ribbonButton61_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.SicherungImportieren);
        }   // private void ribbonButton61_Click(...)

        private void ribbonDatenVerarbeitenn_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.DatenVerarbeiten);
        }   // private void ribbonDatenVerarbeitenn_Click(...)

        private void ribbonJournalErgebnisdateien_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.ErgebnisdateienAnzeigen);
        }   // private void ribbonJournalErgebnisdateien_Click(...)

        private void ribbonJournalLoeschauftraege_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.LoeschauftraegeAnzeigen);
        }   // private void ribbonJournalLoeschauftraege_Click(...)

        private void ribbonJournalRueckmeldungen_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.RueckmeldungeAnzeigen);
        }   // private void ribbonJournalRueckmeldungen_Click(...)

        private void ribbonJournalSendearchiv_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.SendearchivAnzeigen);
        }   // private void ribbonJournalSendearchiv_Click(...)

        private void ribbonJournalVersicherungsNummern_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.VersicherungsNummernAnzeigen);
        }   // private void ribbonJournalVersicherungsNummern_Click(...)

        private void ribbonKurzProtoBeenden_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Beenden);
        }   // private void ribbonKurzProtoBeenden_Click(...)

        private void ribbonKurzprotokollAnzeigen_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.KurzprotokollAnzeigen);
        }   // private void ribbonKurzprotokollAnzeigen_Click(...)

        private void ribbonSicherungErstellen1_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.SicherungErstellen);
        }   // private void ribbonSicherungErstellen1_Click(...)

        private void ribbonSicherungErstellen2_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.SicherungErstellen);
        }   // private void ribbonSicherungErstellen2_Click(...)

        private void ribbonStammdatenAktualisieren2_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Stammdaten);
        }   // private void ribbonStammdatenAktualisieren2_Click(...)

        /// <summary>
        /// Returns early while SelectTab is switching tabs from code. A tab the user clicks leads
        /// to the start page.
        /// </summary>
        private void ribbonTabDakota_Select(object sender, EventArgs e)
        {
            if (IgnoriereEvents) {
                return;
            }

            Gui.MenueSteuerung(MenueSelection.Startseite);
        }   // private void ribbonTabDakota_Select(...)

        private void ribbonTabHilfe_Select(object sender, EventArgs e)
        {
            if (IgnoriereEvents) {
                return;
            }

            Gui.MenueSteuerung(MenueSelection.Hilfe);
        }   // private void ribbonTabHilfe_Select(...)

        private void ribbonTabJournal_Select(object sender, EventArgs e)
        {
            if (IgnoriereEvents) {
                return;
            }

            Gui.MenueSteuerung(MenueSelection.Journal);
        }   // private void ribbonTabJournal_Select(...)

        private void ribbonTabKonfiguration_Select(object sender, EventArgs e)
        {
            if (IgnoriereEvents) {
                return;
            }

            // Selecting the KONFIGURATION tab opens the settings overview, not the Einstellungen
            // dialog that ribbonButton101 opens.
            Gui.MenueSteuerung(MenueSelection.EinstellungenUebersicht);
        }   // private void ribbonTabKonfiguration_Select(...)

        private void ribbonTabStammdaten_Select(object sender, EventArgs e)
        {
            if (IgnoriereEvents) {
                return;
            }

            Gui.MenueSteuerung(MenueSelection.Stammdaten);
        }   // private void ribbonTabStammdaten_Select(...)

        private void ribbonTabZertifikate_Select(object sender, EventArgs e)
        {
            if (IgnoriereEvents) {
                return;
            }

            // Selecting the ZERTIFIKATE tab goes straight to the certificate list, the same
            // selection that ribbonButton4 sends.
            Gui.MenueSteuerung(MenueSelection.ZertifikateAnzeigen);
        }   // private void ribbonTabZertifikate_Select(...)

        /// <summary>
        /// Also wired to the home buttons of the RÜCKMELDUNGEN, VERSICHERUNGSNUMMERN,
        /// LÖSCHAUFTRÄGE, ERGEBNISDATEIEN and SENDEARCHIV tabs.
        /// </summary>
        private void ribDakotaHome_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Startseite);
        }   // private void ribDakotaHome_Click(...)

        private void ribHilfeHome_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Startseite);
        }   // private void ribHilfeHome_Click(...)

        private void ribJournalHome_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Startseite);
        }   // private void ribJournalHome_Click(...)

        private void ribOptionenHome_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Startseite);
        }   // private void ribOptionenHome_Click(...)

        /// <summary>
        /// Wired to the home button of the KURZPROTOKOLL tab, not the SENDEARCHIV one.
        /// </summary>
        private void ribSendeArchivHome1_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Startseite);
        }   // private void ribSendeArchivHome1_Click(...)

        private void ribStammdatenHome_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Startseite);
        }   // private void ribStammdatenHome_Click(...)

        /// <summary>
        /// Selecting this tab loads the short log only when the program was started with the
        /// KurzprotokollAnzeigen program function. In any other mode the selection does nothing
        /// here, and IgnoriereEvents is not consulted.
        /// </summary>
        private void ribTabKurzProtokoll_Select(object sender, EventArgs e)
        {
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.KurzprotokollAnzeigen) {
                return;
            }
            Gui.MenueSteuerung(MenueSelection.KurzprotokollAnzeigen);
        }   // private void ribTabKurzProtokoll_Select(...)

        private void ribZertifikateHome_Click(object sender, EventArgs e)
        {
            Gui.MenueSteuerung(MenueSelection.Startseite);
        }   // private void ribZertifikateHome_Click(...)

        #endregion Handle events
    }   // public partial class MainForm : Form
}   // namespace SOLRATIA.dakota.DakotaGui.Views
