namespace Solratia.dakota.Views
{
    /// <summary>
    /// Hauptseite
    /// </summary>
    public class MainForm: System.Windows.Forms.Form
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// mit "true" können die Events in der View zwischenzeitlich ausgesetzt werden.
        /// </summary>
        public bool IgnoriereEvents { private get; set; }

        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup61;
        private C1.Win.C1Ribbon.RibbonButton ribDakotaHome;
        public C1.Win.C1Ribbon.RibbonTab ribbonTabDakota;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup7;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup1;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup55;
        private C1.Win.C1Ribbon.RibbonButton ribbonDakotaBeenden;
        public C1.Win.C1Ribbon.RibbonTab ribbonTabStammdaten;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup62;
        private C1.Win.C1Ribbon.RibbonButton ribStammdatenHome;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup9;
        private C1.Win.C1Ribbon.RibbonButton ribbonStammdatenAktualisieren2;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup8;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton2;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator3;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton22;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup53;
        private C1.Win.C1Ribbon.RibbonButton ribbonStammdatenBeenden;
        public C1.Win.C1Ribbon.RibbonTab ribbonTabJournal;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup611;
        public C1.Win.C1Ribbon.RibbonButton ribJournalHome;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup10;
        public C1.Win.C1Ribbon.RibbonGroup ribbonGroupJournalRueckmeldungen;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupJournalLoeschauftraege;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup11;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup13;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup54;
        private C1.Win.C1Ribbon.RibbonButton ribbonJournalBeenden;
        public C1.Win.C1Ribbon.RibbonTab ribbonTabKonfiguration;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup612;
        private C1.Win.C1Ribbon.RibbonButton ribKonfiguartionHome;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup151;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton51;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator21;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton101;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup551;
        private C1.Win.C1Ribbon.RibbonButton ribbonKonfigurationBeenden;
        public C1.Win.C1Ribbon.RibbonTab ribbonTabZertifikate;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup64;
        private C1.Win.C1Ribbon.RibbonButton ribZertifikateHome;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup12;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton4;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup5;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton11;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup2;
        private C1.Win.C1Ribbon.RibbonButton ribbonSicherungErstellen2;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton61;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup51;
        private C1.Win.C1Ribbon.RibbonButton ribbonZertifikateBeenden;
        public C1.Win.C1Ribbon.RibbonTab ribbonTabHilfe;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup6;
        public C1.Win.C1Ribbon.RibbonButton ribHilfeHome;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup14;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup17;
        public C1.Win.C1Ribbon.RibbonButton ribHilfeHandbuch;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton12;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton14;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup52;
        private C1.Win.C1Ribbon.RibbonButton ribbonHilfeBeenden;
        public C1.Win.C1Ribbon.C1Ribbon ribMain;
        public System.Windows.Forms.Panel panelMain;
        public C1.Win.C1Ribbon.RibbonButton ribbonDatenVerarbeitenn;
        public C1.Win.C1Ribbon.RibbonButton ribbonKurzprotokollAnzeigen;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup552;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup553;
        public C1.Win.C1Ribbon.RibbonButton ribbonStammdatenAktualisieren1;
        public C1.Win.C1Ribbon.RibbonButton ribbonSicherungErstellen1;
        public C1.Win.C1Ribbon.RibbonButton ribbonJournalVersicherungsNummern;
        public C1.Win.C1Ribbon.RibbonButton ribbonJournalRueckmeldungen;
        public C1.Win.C1Ribbon.RibbonButton ribbonJournalLoeschauftraege;
        public C1.Win.C1Ribbon.RibbonButton ribbonJournalErgebnisdateien;
        public C1.Win.C1Ribbon.RibbonButton ribbonJournalSendearchiv;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator2;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator1;
        public C1.Win.C1Ribbon.RibbonGroup ribbonGroupStatusabfrage;
        public C1.Win.C1Ribbon.RibbonButton ribbonStatusabfrageErstellen;
        private C1.Win.C1Ribbon.C1StatusBar StatusBar;
        /// <summary>
        /// Hauptstatus der Anwendung
        /// </summary>
        public C1.Win.C1Ribbon.RibbonLabel lblStatus;
        public C1.Win.C1Ribbon.RibbonTab ribTabKurzProtokoll;
        private C1.Win.C1Ribbon.RibbonGroup ribKurzProtoWork;
        public C1.Win.C1Ribbon.RibbonButton ribKurzProtoHome;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator9;
        public C1.Win.C1Ribbon.RibbonLabel lblAnnahmeStellen;
        public C1.Win.C1Ribbon.RibbonSeparator ribKurzProtoSeparator1;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup555;
        public C1.Win.C1Ribbon.RibbonButton ribbonKurzProtoBeenden;
        public C1.Win.C1Ribbon.RibbonButton ribSendeArchivVerzeichnisAnzeigen;
        public C1.Win.C1Ribbon.RibbonButton ribHilfeKontakte;
        public C1.Win.C1Ribbon.RibbonTab ribSendearchiv;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup313;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton34;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator413;
        public C1.Win.C1Ribbon.RibbonButton ribSendeArchiv3MonateArchivieren;
        public C1.Win.C1Ribbon.RibbonButton ribSendeArchivAlleLoeschen;
        public C1.Win.C1Ribbon.RibbonButton ribSendeArchivAlleArchivieren;
        public C1.Win.C1Ribbon.RibbonButton ribSendeArchiv3MonateLoeschen;
        /// <summary>
        /// Hauptfortschrittsbalken
        /// </summary>
        public C1.Win.C1Ribbon.RibbonProgressBar mainProgressBar;
        public System.Windows.Forms.OpenFileDialog openFileDialog;
        public C1.Win.C1Ribbon.RibbonTab ribRueckmeldungen;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup31;
        public C1.Win.C1Ribbon.RibbonButton ribRueckmeldungenHome;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator41;
        public C1.Win.C1Ribbon.RibbonButton ribRueckMeldungenArchivieren;
        public C1.Win.C1Ribbon.RibbonButton ribRueckMeldungenLoeschen;
        public C1.Win.C1Ribbon.RibbonTab ribVsNrAnzeigen;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup311;
        public C1.Win.C1Ribbon.RibbonButton ribVsNrHome;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator411;
        public C1.Win.C1Ribbon.RibbonButton vsNrListeDrucken;
        public C1.Win.C1Ribbon.RibbonButton vsNrEintragDrucken;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator4;
        public C1.Win.C1Ribbon.RibbonButton vsNrDetailsAnzeigen;
        public C1.Win.C1Ribbon.RibbonButton vsNrDelete;
        public C1.Win.C1Ribbon.RibbonTab ribLoeschauftraege;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup312;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator412;
        public C1.Win.C1Ribbon.RibbonButton ribLoeschAuftraegeSenden;
        public C1.Win.C1Ribbon.RibbonButton ribLoeschAuftraegeLoeschen;
        public C1.Win.C1Ribbon.RibbonTab ribErgebnisDateien;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup3131;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator4131;
        public C1.Win.C1Ribbon.RibbonButton ribErgebnisDateienArchivieren;
        public C1.Win.C1Ribbon.RibbonButton ribErgebnisDateienLoeschen;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator6;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator7;
        public C1.Win.C1Ribbon.RibbonButton ribLoeschAufHome;
        public C1.Win.C1Ribbon.RibbonButton ribErgebnisDatHome;
        public C1.Win.C1Ribbon.RibbonButton ribSendeArchivHome;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton3;
        public C1.Win.C1Ribbon.RibbonButton ribVsNrBack;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton32;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton33;
        public C1.Win.C1Ribbon.RibbonDatePicker vonDatum;
        public C1.Win.C1Ribbon.RibbonDatePicker bisDatum;
        public C1.Win.C1Ribbon.RibbonComboBox cboAnnahmeStellen;
        public C1.Win.C1Ribbon.RibbonToggleButton KurzProtoFiltern;
        private C1.Win.C1Ribbon.RibbonGroup ribKurzProtoFilter;
        public C1.Win.C1Ribbon.RibbonButton ribKurzProtoDrucken;
        public C1.Win.C1Ribbon.RibbonCheckBox chkNurFehlerhafteAnzeigen;
        public System.Windows.Forms.ContextMenuStrip contextMenuKurzProtokoll;
        public System.Windows.Forms.ToolStripMenuItem markierteEintraegeLoeschenToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem listeDruckenToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem detailsAnzeigenToolStripMenuItem;
        public C1.Win.C1Ribbon.RibbonButton ribKurzProtoDetails;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator4132;
        public C1.Win.C1Ribbon.RibbonButton ribKurzProtoMarkierteLoeschen;
        public C1.Win.C1Ribbon.RibbonButton ribKurzProtoFehlerhafteLoeschen;
        private C1.Win.C1Win7Pack.C1TaskbarButton taskbarButton;
        public C1.Win.C1Ribbon.RibbonSeparator ribbonSeparatorAddAnnahmestelle;
        public C1.Win.C1Ribbon.RibbonButton ribbonAddAnnahmestelle;
        private C1.Win.C1Ribbon.RibbonBottomToolBar ribbonBottomToolBar1;
        private C1.Win.C1Ribbon.RibbonTopToolBar ribbonTopToolBar1;


        #region Windows Form Designer generated code

        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        public MainForm()
        {
            // Systemzeichensatz setzen
            Formular.SystemZeichenSatzSetzen(this);

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Icon = ((FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AB) ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon);
        }

        #region Hauptseite

        #region ribDakotaHome

        /// <summary>
        /// Starseite
        /// </summary>
        private void ribDakotaHome_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Startseite);
        }
        #endregion

        #endregion

        #region Stammdaten


        #region ribStammdatenHome

        /// <summary>
        /// Stammdaten
        /// </summary>
        private void ribStammdatenHome_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Startseite);
        }
        #endregion

        #endregion

        #region Journal


        #region ribJournalHome

        /// <summary>
        /// Klick bei Home im Tab Journal
        /// </summary>
        private void ribJournalHome_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Startseite);
        }

        #endregion

        #endregion

        #region Optionen

        #region ribOptionenHome

        /// <summary>
        /// Optionen
        /// </summary>
        private void ribOptionenHome_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Startseite);
        }
        #endregion

        #endregion

        #region Zertifikate

        #region ribZertifikateHome

        /// <summary>
        /// Zertifikate
        /// </summary>
        private void ribZertifikateHome_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Startseite);
        }
        #endregion

        #endregion

        #region Hilfe

        #region ribHilfeHome

        /// <summary>
        /// Hilfe
        /// </summary>
        private void ribHilfeHome_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Startseite);
        }
        #endregion

        #endregion

        #region Tab Ereignisse

        /// <summary>
        /// Ereignis Tab "Dakota" (ribbonTabDakota)
        /// </summary>
        private void ribbonTabDakota_Select(object sender, System.EventArgs e)
        {
            if (this.IgnoriereEvents) return;

            DakotaGui.MenueSteuerung(MenueSelection.Startseite);
        }

        /// <summary>
        /// Ereignis Tab "Stammdaten" (ribbonTabStammdaten)
        /// </summary>
        private void ribbonTabStammdaten_Select(object sender, System.EventArgs e)
        {
            if (this.IgnoriereEvents) return;

            DakotaGui.MenueSteuerung(MenueSelection.Stammdaten);
        }

        /// <summary>
        /// Ereignis Tab "Journal" (ribbonTabJournal)
        /// </summary>
        private void ribbonTabJournal_Select(object sender, System.EventArgs e)
        {
            if (this.IgnoriereEvents) return;

            DakotaGui.MenueSteuerung(MenueSelection.Journal);
        }

        /// <summary>
        /// Ereignis Tab "Zertifikate" (ribbonTabZertifikate)
        /// </summary>
        private void ribbonTabZertifikate_Select(object sender, System.EventArgs e)
        {
            if (this.IgnoriereEvents) return;

            DakotaGui.MenueSteuerung(MenueSelection.ZertifikateAnzeigen);
        }

        /// <summary>
        /// Ereignis Tab "Hilfe" (ribbonTabHilfe)
        /// </summary>
        private void ribbonTabHilfe_Select(object sender, System.EventArgs e)
        {
            if (this.IgnoriereEvents) return;

            DakotaGui.MenueSteuerung(MenueSelection.Hilfe);
        }
        #endregion

        #region DAKOTA


        #region ribbonDatenVerarbeitenn

        /// <summary>
        /// Daten verarbeiten
        /// </summary>
        private void ribbonDatenVerarbeitenn_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.DatenVerarbeiten);
        }

        #endregion

        #region ribbonKurzprotokollAnzeigen

        /// <summary>
        /// Kurzprotokoll
        /// </summary>
        private void ribbonKurzprotokollAnzeigen_Click(object sender, System.EventArgs e)
        {
            // Kurzprotokoll anzeigen
            DakotaGui.MenueSteuerung(MenueSelection.KurzprotokollAnzeigen);
        }

        #endregion

        #region Beenden

        /// <summary>
        /// Beenden
        /// </summary>
        private void ribbonBeenden_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Beenden);
        }

        #endregion

        #endregion

        #region STAMMDATEN

        #region Beenden

        /// <summary>
        /// Beenden
        /// </summary>
        private void ribbonButton243_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Beenden);
        }

        #endregion

        #endregion

        #region JOURNAL

        #region ribbonJournalBeenden

        /// <summary>
        /// Beenden
        /// </summary>
        private void ribbonButton244_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Beenden);
        }
        #endregion

        #endregion

        #region KONFIGURATION


        #region ribbonKonfigurationBeenden

        /// <summary>
        /// Beenden
        /// </summary>
        private void ribbonButton2451_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Beenden);
        }
        #endregion

        #endregion

        #region ZERTIFIKATE


        #region ribbonZertifikateBeenden

        /// <summary>
        /// Beenden
        /// </summary>
        private void ribbonButton241_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Beenden);
        }
        #endregion

        #endregion

        #region HILFE


        #region ribbonHilfeBeenden

        /// <summary>
        /// Beenden
        /// </summary>
        private void ribbonButton242_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Beenden);
        }
        #endregion

        #endregion

        #region ribbonButton311

        /// <summary>
        /// Stammdaten aktualisieren
        /// </summary>
        private void ribbonButton311_Click(object sender, System.EventArgs e)
        {
            // Stammdaten aktualisieren
            DakotaGui.MenueSteuerung(MenueSelection.Stammdaten);
        }
        #endregion

        private void ribbonButton1_Click(object sender, System.EventArgs e)
        {
            // Statusabfrage erstellen
            DakotaGui.MenueSteuerung(MenueSelection.Statusabfrage);
        }

        #region MainForm

        /// <summary>
        /// Form Load-Event
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            this.panelMain.Top = this.ribMain.Top + this.ribMain.Height;
            this.panelMain.Height = this.StatusBar.Top - this.panelMain.Top;
            this.lblStatus.Text = "bereit";
            this.Text = FunktionenCore.ProgrammTitel;
        }
        #endregion

        #region ribbonButton14

        /// <summary>
        /// Informationname anzeigen
        /// </summary>
        private void ribbonButton14_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.ProgrammInformation);
        }

        #endregion

        #region ribbonSicherungErstellen2

        /// <summary>
        /// Sicherung erstellen
        /// </summary>
        private void ribbonSicherungErstellen2_Click(object sender, System.EventArgs e)
        {
            // Sicherung erstellen
            DakotaGui.MenueSteuerung(MenueSelection.SicherungErstellen);
        }

        #endregion

        #region ribbonSicherungErstellen1

        /// <summary>
        /// Sicherung erstellen
        /// </summary>
        private void ribbonSicherungErstellen1_Click(object sender, System.EventArgs e)
        {
            // Sicherung erstellen
            DakotaGui.MenueSteuerung(MenueSelection.SicherungErstellen);
        }

        #endregion

        #region ribbonButton61

        /// <summary>
        /// Sicherung importieren
        /// </summary>
        private void ribbonButton61_Click(object sender, System.EventArgs e)
        {
            // Sicherung importieren
            DakotaGui.MenueSteuerung(MenueSelection.SicherungImportieren);
        }

        #endregion

        #region ribbonButton51

        /// <summary>
        /// Versandart aendern
        /// </summary>
        private void ribbonButton51_Click(object sender, System.EventArgs e)
        {
            //  Versandart aendern
            DakotaGui.MenueSteuerung(MenueSelection.VersandArtAendern);
        }

        #endregion

        #region ribbonStammdatenAktualisieren2

        /// <summary>
        /// Stammdaten aktualisieren
        /// </summary>
        private void ribbonStammdatenAktualisieren2_Click(object sender, System.EventArgs e)
        {
            // stammdaten aktualisieren
            DakotaGui.MenueSteuerung(MenueSelection.Stammdaten);
        }

        #endregion

        #region ribbonButton2

        /// <summary>
        /// AnnahmeStellen anzeigen
        /// </summary>
        private void ribbonButton2_Click(object sender, System.EventArgs e)
        {
            // AnnahmeStellen anzeigen
            DakotaGui.MenueSteuerung(MenueSelection.AnnahmeStellenAnzeigen);
        }

        #endregion

        #region ribbonButton4

        /// <summary>
        /// Zertifikate anzeigen
        /// </summary>
        private void ribbonButton4_Click(object sender, System.EventArgs e)
        {
            // Zertifikate anzeigen
            DakotaGui.MenueSteuerung(MenueSelection.ZertifikateAnzeigen);
        }

        #endregion

        #region ribbonTabKonfiguration

        /// <summary>
        /// Select-Ereignis
        /// </summary>
        private void ribbonTabKonfiguration_Select(object sender, System.EventArgs e)
        {
            if (this.IgnoriereEvents) return;

            DakotaGui.MenueSteuerung(MenueSelection.EinstellungenUebersicht);
        }

        #endregion

        #region ribbonButton101

        /// <summary>
        /// Einstellungen aendern
        /// </summary>
        private void ribbonButton101_Click(object sender, System.EventArgs e)
        {
            // Einstellungen aendern
            DakotaGui.MenueSteuerung(MenueSelection.Einstellungen);
        }

        #endregion

        #region ribbonButton22

        /// <summary>
        /// AnnahmeStellen einlesen
        /// </summary>
        private void ribbonButton22_Click(object sender, System.EventArgs e)
        {
            // AnnahmeStellen einlesen
            DakotaGui.MenueSteuerung(MenueSelection.AnnahmeStellenEinlesen);
        }

        #endregion

        #region ribbonJournalversicherungsnummern_Click

        /// <summary>
        /// Versicherungsnummern anzeigen
        /// </summary>
        private void ribbonJournalVersicherungsNummern_Click(object sender, System.EventArgs e)
        {
            // Versicherungsnummern anzeigen
            DakotaGui.MenueSteuerung(MenueSelection.VersicherungsNummernAnzeigen);
        }
        #endregion

        #region Hilfe Tab

        #region ribbonJournalRueckmeldungen

        /// <summary>
        /// Rueckmeldungen anzeigen
        /// </summary>
        private void ribbonJournalRueckmeldungen_Click(object sender, System.EventArgs e)
        {
            // Rückmeldungen anzeigen
            DakotaGui.MenueSteuerung(MenueSelection.RueckmeldungeAnzeigen);
        }
        #endregion
        #endregion
        #region ribbonButton12

        /// <summary>
        /// Analysedatei erzeugen
        /// </summary>
        private void ribbonButton12_Click(object sender, System.EventArgs e)
        {

            #region Analysedatei erstellen

            // ermitteln des Programmpfades
            string commonDataPath = FunktionenCore.ProgrammPfad(FunktionenCore.ProgrammArgumente.DakotaVariante, out string msg);

            // ermittlung prüfen
            if (!string.IsNullOrWhiteSpace(msg)) {
                FunktionenCore.ProgrammLogger.Warn(msg);

                string rueck = string.Format(DakotaConstant.FormatProvider, "Das Programmverzeichnis kann nicht ermittelt werden! {0}", msg);
                MsgBox.Show(this, rueck, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Programmverzeichnis ermitteln", rueck);
            }

            // prüfen
            if (string.IsNullOrWhiteSpace(commonDataPath)) {
                MsgBox.Show(this, "Das Programmverzeichnis enthält keinen Wert! {0}",
                    FunktionenCore.ProgrammTitel,
                    C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning,
                    "Programmverzeichnis ermitteln",
                    "Das Programmverzeichnis enthält keinen Wert! {0}");
                return;
            }

            // Pfad zum Programm "SupportAssistent.exe" im Programmverzeichnis
            string diagProcess = System.IO.Path.Combine(commonDataPath, "SupportAssistent.exe");

            // prüfen, ob die datei existiert
            if (!System.IO.File.Exists(diagProcess)) {
                string rueck = string.Format(DakotaConstant.FormatProvider, "Das Programm zum Erzeugen der Analysedatei ist nicht unter \"{0}\" installiert!", commonDataPath);
                MsgBox.Show(this, rueck, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Analysedatei erstellen", rueck);
                return;
            }

            try {
                // erstmal nachfragen, ob das Programm gestartet werden soll
                if (System.Windows.Forms.MessageBox.Show(this, "Möchten Sie die Analysedatei jetzt erzeugen?",
                        FunktionenCore.ProgrammTitel, System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes) {

                    // nun das progrmm starten - parameter für "ohne dialog im nachgang"
                    System.Diagnostics.Process.Start(diagProcess, "-ohneDialog");
                }
            } catch (System.Exception ex) {
                string rueck = string.Format(DakotaConstant.FormatProvider, "Das Programm zum Erzeugen der Analysedatei kann nicht gestartet werden! {0}", ex.Message);
                MsgBox.Show(this, rueck, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Analysedatei erstellen", rueck);
            }
            #endregion
        }
        #endregion

        #region RUECKMELDUNGEN-Ribbon

        #region RIBBON-Schaltflächenaktionen

        #region ribbonButton3

        /// <summary>
        /// Zurück zum Journal-Tab
        /// </summary>
        private void ribbonButton3_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Journal);
        }
        #endregion

        #region ribbonButton31

        /// <summary>
        /// Zurück zum Journal-Tab
        /// </summary>
        private void ribbonButton31_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Journal);
        }

        #endregion

        #region ribbonButton32

        /// <summary>
        /// Zurück zum Journal-Tab
        /// </summary>
        private void ribbonButton32_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Journal);
        }

        #endregion

        #region ribbonButton33

        /// <summary>
        /// Zurück zum Journal-Tab
        /// </summary>
        private void ribbonButton33_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Journal);
        }

        #endregion

        #region ribbonButton34

        /// <summary>
        /// Zurück zum Journal-Tab
        /// </summary>
        private void ribbonButton34_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Journal);
        }

        #endregion

        #endregion

        #endregion

        #region JOURNAL-Ribbon

        #region TAB-Ereignisse

        #region ribbonJournalErgebnisdateien

        /// <summary>
        /// Ergebnisdateien anzeigen
        /// </summary>
        private void ribbonJournalErgebnisdateien_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.ErgebnisdateienAnzeigen);
        }
        #endregion

        #region ribbonJournalLoeschauftraege

        /// <summary>
        /// Löschaufträge anzeigen
        /// </summary>
        private void ribbonJournalLoeschauftraege_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.LoeschauftraegeAnzeigen);
        }
        #endregion

        #region ribbonJournalSendearchiv

        /// <summary>
        /// Sendearchiv anzeigen
        /// </summary>
        private void ribbonJournalSendearchiv_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.SendearchivAnzeigen);
        }
        #endregion
        #endregion

        #endregion

        #region ANDERE

        /// <summary>
        /// Wählt einen Tab aus, ohne die Events zu triggern
        /// </summary>
        /// <param name="ribbonTab">Tab, der ausgewählt werden soll (ohne Eventtrigger)</param>
        public void SelectTab(C1.Win.C1Ribbon.RibbonTab ribbonTab)
        {
            this.IgnoriereEvents = true;
            ribbonTab.Selected = true;
            this.IgnoriereEvents = false;
        }
        #endregion

        #region ribTabKurzProtokoll_Select

        /// <summary>
        /// Select auf den Kurzprotokoll-Tab
        /// </summary>
        private void ribTabKurzProtokoll_Select(object sender, System.EventArgs e)
        {
            // Menüsteuerungen
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.Dakota) return;
            DakotaGui.MenueSteuerung(MenueSelection.KurzprotokollAnzeigen);
        }

        #endregion

        #region ribSendeArchivHome1_Click

        /// <summary>
        /// Startseite
        /// </summary>
        private void ribSendeArchivHome1_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Startseite);
        }

        #endregion

        #region ribbonKurzProteBeenden_Click

        private void ribbonKurzProtoBeenden_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Beenden);
        }

        #endregion

        #region ribbonButton11_Click

        /// <summary>
        /// Neues Zertifikat beantragen
        /// </summary>
        private void ribbonButton11_Click(object sender, System.EventArgs e)
        {
            // Zertifikat beantragen
            DakotaGui.MenueSteuerung(MenueSelection.ZertifikatBeantragen);
        }

        #endregion

        #region MainForm_HelpRequested

        /// <summary>
        /// Ueber die MainForm aufgerufene Hilfe
        /// </summary>
        private void MainForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            // Hilfe Kontext bezogen anzeigen
            if (DakotaGui.MenueAuswahl == MenueSelection.Startseite)
            {
                // Hilfe anzeigen
                Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1100);
            }
        }
        #endregion

        #region AktualisiereProgressIndicator

        /// <summary>
        /// Taskbar-Button mit dem Fortschritt aktualisieren
        /// </summary>
        /// <param name="value">aktuell</param>
        /// <param name="maximum">gesamt</param>
        /// <param name="anzeigen">Ein- oder ausblenden</param>
        public void AktualisiereProgressIndicator(int value, int maximum, bool anzeigen)
        {
            if (C1.Win.C1Win7Pack.C1TaskbarButton.IsPlatformSupported == false) return;

            // anzeige ?
            if (anzeigen == false)
            {
                // ausblenden
                this.taskbarButton.ProgressIndicator.Hide();
                return;
            }

            // noch nicht gestartet --> anzeigeeinstellungen laden
            if (this.taskbarButton.ProgressIndicator.Visible == false)
            {
                this.taskbarButton.ProgressIndicator.Maximum = maximum;
                this.taskbarButton.ProgressIndicator.Value = 0;
                this.taskbarButton.ProgressIndicator.Show();
            }

            // aktuellen Stand setzen
            this.taskbarButton.ProgressIndicator.Value = value;
        }
        #endregion

        #region ribbonAddAnnahmestelle_Click

        /// <summary>
        /// Zertifikate für neue Annahmestelle einspielen
        /// </summary>
        private void ribbonAddAnnahmestelle_Click(object sender, System.EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.AnnahmeStellenHinzufuegen);
        }

        #endregion



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ribMain = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonBottomToolBar1 = new C1.Win.C1Ribbon.RibbonBottomToolBar();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.ribbonTabDakota = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup61 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribDakotaHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup7 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonDatenVerarbeitenn = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup1 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonKurzprotokollAnzeigen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup552 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonStammdatenAktualisieren1 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup553 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonSicherungErstellen1 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupStatusabfrage = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonStatusabfrageErstellen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup55 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonDakotaBeenden = new C1.Win.C1Ribbon.RibbonButton();
            this.ribTabKurzProtokoll = new C1.Win.C1Ribbon.RibbonTab();
            this.ribKurzProtoWork = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribKurzProtoHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribKurzProtoSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribKurzProtoDrucken = new C1.Win.C1Ribbon.RibbonButton();
            this.ribKurzProtoDetails = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator4132 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribKurzProtoFehlerhafteLoeschen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribKurzProtoMarkierteLoeschen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribKurzProtoFilter = new C1.Win.C1Ribbon.RibbonGroup();
            this.vonDatum = new C1.Win.C1Ribbon.RibbonDatePicker();
            this.bisDatum = new C1.Win.C1Ribbon.RibbonDatePicker();
            this.ribbonSeparator9 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.chkNurFehlerhafteAnzeigen = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.lblAnnahmeStellen = new C1.Win.C1Ribbon.RibbonLabel();
            this.cboAnnahmeStellen = new C1.Win.C1Ribbon.RibbonComboBox();
            this.KurzProtoFiltern = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonGroup555 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonKurzProtoBeenden = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonTabStammdaten = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup62 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribStammdatenHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup9 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonStammdatenAktualisieren2 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup8 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButton2 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator3 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribbonButton22 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparatorAddAnnahmestelle = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribbonAddAnnahmestelle = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup53 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonStammdatenBeenden = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonTabJournal = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup611 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribJournalHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup10 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonJournalVersicherungsNummern = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupJournalRueckmeldungen = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonJournalRueckmeldungen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupJournalLoeschauftraege = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonJournalLoeschauftraege = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup11 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonJournalErgebnisdateien = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup13 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonJournalSendearchiv = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup54 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonJournalBeenden = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonTabKonfiguration = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup612 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribKonfiguartionHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup151 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButton51 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator21 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribbonButton101 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup551 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonKonfigurationBeenden = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonTabZertifikate = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup64 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribZertifikateHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup12 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButton4 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup5 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButton11 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup2 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonSicherungErstellen2 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton61 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup51 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonZertifikateBeenden = new C1.Win.C1Ribbon.RibbonButton();
            this.ribRueckmeldungen = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup31 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribRueckmeldungenHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton3 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator41 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribRueckMeldungenArchivieren = new C1.Win.C1Ribbon.RibbonButton();
            this.ribRueckMeldungenLoeschen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribVsNrAnzeigen = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup311 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribVsNrHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribVsNrBack = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator411 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.vsNrListeDrucken = new C1.Win.C1Ribbon.RibbonButton();
            this.vsNrEintragDrucken = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator4 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.vsNrDetailsAnzeigen = new C1.Win.C1Ribbon.RibbonButton();
            this.vsNrDelete = new C1.Win.C1Ribbon.RibbonButton();
            this.ribLoeschauftraege = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup312 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribLoeschAufHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton32 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator412 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribLoeschAuftraegeSenden = new C1.Win.C1Ribbon.RibbonButton();
            this.ribLoeschAuftraegeLoeschen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribErgebnisDateien = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup3131 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribErgebnisDatHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton33 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator4131 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribErgebnisDateienArchivieren = new C1.Win.C1Ribbon.RibbonButton();
            this.ribErgebnisDateienLoeschen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribSendearchiv = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup313 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribSendeArchivHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton34 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator413 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribSendeArchivVerzeichnisAnzeigen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator7 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribSendeArchiv3MonateArchivieren = new C1.Win.C1Ribbon.RibbonButton();
            this.ribSendeArchivAlleArchivieren = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator6 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribSendeArchiv3MonateLoeschen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribSendeArchivAlleLoeschen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonTabHilfe = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup6 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribHilfeHome = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup14 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribHilfeKontakte = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup17 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribHilfeHandbuch = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator2 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribbonButton14 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribbonButton12 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup52 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonHilfeBeenden = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonTopToolBar1 = new C1.Win.C1Ribbon.RibbonTopToolBar();
            this.panelMain = new System.Windows.Forms.Panel();
            this.StatusBar = new C1.Win.C1Ribbon.C1StatusBar();
            this.lblStatus = new C1.Win.C1Ribbon.RibbonLabel();
            this.mainProgressBar = new C1.Win.C1Ribbon.RibbonProgressBar();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.contextMenuKurzProtokoll = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.markierteEintraegeLoeschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listeDruckenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsAnzeigenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taskbarButton = new C1.Win.C1Win7Pack.C1TaskbarButton(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ribMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusBar)).BeginInit();
            this.contextMenuKurzProtokoll.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribMain
            // 
            this.ribMain.AllowMinimize = false;
            this.ribMain.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.ribMain.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.ribMain.BottomToolBarHolder = this.ribbonBottomToolBar1;
            this.ribMain.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.ribMain.Location = new System.Drawing.Point(0, 0);
            this.ribMain.Name = "ribMain";
            this.ribMain.QatHolder = this.ribbonQat1;
            this.ribMain.Size = new System.Drawing.Size(904, 131);
            this.ribMain.Tabs.Add(this.ribbonTabDakota);
            this.ribMain.Tabs.Add(this.ribTabKurzProtokoll);
            this.ribMain.Tabs.Add(this.ribbonTabStammdaten);
            this.ribMain.Tabs.Add(this.ribbonTabJournal);
            this.ribMain.Tabs.Add(this.ribbonTabKonfiguration);
            this.ribMain.Tabs.Add(this.ribbonTabZertifikate);
            this.ribMain.Tabs.Add(this.ribRueckmeldungen);
            this.ribMain.Tabs.Add(this.ribVsNrAnzeigen);
            this.ribMain.Tabs.Add(this.ribLoeschauftraege);
            this.ribMain.Tabs.Add(this.ribErgebnisDateien);
            this.ribMain.Tabs.Add(this.ribSendearchiv);
            this.ribMain.Tabs.Add(this.ribbonTabHilfe);
            this.ribMain.TopToolBarHolder = this.ribbonTopToolBar1;
            this.ribMain.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Office2013;
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.DropDownWidth = 200;
            this.ribbonApplicationMenu1.Name = "ribbonApplicationMenu1";
            this.ribbonApplicationMenu1.Visible = false;
            this.ribbonApplicationMenu1.Win7Look = true;
            // 
            // ribbonBottomToolBar1
            // 
            this.ribbonBottomToolBar1.Name = "ribbonBottomToolBar1";
            // 
            // ribbonConfigToolBar1
            // 
            this.ribbonConfigToolBar1.Name = "ribbonConfigToolBar1";
            // 
            // ribbonQat1
            // 
            this.ribbonQat1.Name = "ribbonQat1";
            this.ribbonQat1.Visible = false;
            // 
            // ribbonTabDakota
            // 
            this.ribbonTabDakota.Groups.Add(this.ribbonGroup61);
            this.ribbonTabDakota.Groups.Add(this.ribbonGroup7);
            this.ribbonTabDakota.Groups.Add(this.ribbonGroup1);
            this.ribbonTabDakota.Groups.Add(this.ribbonGroup552);
            this.ribbonTabDakota.Groups.Add(this.ribbonGroup553);
            this.ribbonTabDakota.Groups.Add(this.ribbonGroupStatusabfrage);
            this.ribbonTabDakota.Groups.Add(this.ribbonGroup55);
            this.ribbonTabDakota.Name = "ribbonTabDakota";
            this.ribbonTabDakota.Tag = "1";
            this.ribbonTabDakota.Text = "DAKOTA";
            this.ribbonTabDakota.ToolTip = "Die Startseite anzeigen.";
            this.ribbonTabDakota.Select += new System.EventHandler(this.ribbonTabDakota_Select);
            // 
            // ribbonGroup61
            // 
            this.ribbonGroup61.Items.Add(this.ribDakotaHome);
            this.ribbonGroup61.Name = "ribbonGroup61";
            // 
            // ribDakotaHome
            // 
            this.ribDakotaHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribDakotaHome.Name = "ribDakotaHome";
            this.ribDakotaHome.Tag = "1";
            this.ribDakotaHome.Text = " ";
            this.ribDakotaHome.ToolTip = "Die Startseite anzeigen.";
            this.ribDakotaHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            // 
            // ribbonGroup7
            // 
            this.ribbonGroup7.Items.Add(this.ribbonDatenVerarbeitenn);
            this.ribbonGroup7.Name = "ribbonGroup7";
            // 
            // ribbonDatenVerarbeitenn
            // 
            this.ribbonDatenVerarbeitenn.LargeImage = global::Solratia.dakota.Properties.Resources.datenVerarbeiten;
            this.ribbonDatenVerarbeitenn.Name = "ribbonDatenVerarbeitenn";
            this.ribbonDatenVerarbeitenn.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.V;
            this.ribbonDatenVerarbeitenn.Tag = "5";
            this.ribbonDatenVerarbeitenn.Text = "Daten verarbeiten";
            this.ribbonDatenVerarbeitenn.ToolTip = "Die Daten verarbeiten.";
            this.ribbonDatenVerarbeitenn.Click += new System.EventHandler(this.ribbonDatenVerarbeitenn_Click);
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.Items.Add(this.ribbonKurzprotokollAnzeigen);
            this.ribbonGroup1.Name = "ribbonGroup1";
            // 
            // ribbonKurzprotokollAnzeigen
            // 
            this.ribbonKurzprotokollAnzeigen.LargeImage = global::Solratia.dakota.Properties.Resources.kurzProtokoll;
            this.ribbonKurzprotokollAnzeigen.Name = "ribbonKurzprotokollAnzeigen";
            this.ribbonKurzprotokollAnzeigen.Tag = "14";
            this.ribbonKurzprotokollAnzeigen.Text = "Kurzprotokoll anzeigen";
            this.ribbonKurzprotokollAnzeigen.ToolTip = "Das Kurzprotokoll anzeigen.";
            this.ribbonKurzprotokollAnzeigen.Click += new System.EventHandler(this.ribbonKurzprotokollAnzeigen_Click);
            // 
            // ribbonGroup552
            // 
            this.ribbonGroup552.Image = ((System.Drawing.Image)(resources.GetObject("ribbonGroup552.Image")));
            this.ribbonGroup552.Items.Add(this.ribbonStammdatenAktualisieren1);
            this.ribbonGroup552.Name = "ribbonGroup552";
            // 
            // ribbonStammdatenAktualisieren1
            // 
            this.ribbonStammdatenAktualisieren1.LargeImage = global::Solratia.dakota.Properties.Resources.stammdatenAktualisieren;
            this.ribbonStammdatenAktualisieren1.Name = "ribbonStammdatenAktualisieren1";
            this.ribbonStammdatenAktualisieren1.Text = "Stammdaten aktualisieren";
            this.ribbonStammdatenAktualisieren1.ToolTip = "Die Stammdaten aktualisieren.";
            this.ribbonStammdatenAktualisieren1.Click += new System.EventHandler(this.ribbonButton311_Click);
            // 
            // ribbonGroup553
            // 
            this.ribbonGroup553.Image = ((System.Drawing.Image)(resources.GetObject("ribbonGroup553.Image")));
            this.ribbonGroup553.Items.Add(this.ribbonSicherungErstellen1);
            this.ribbonGroup553.Name = "ribbonGroup553";
            // 
            // ribbonSicherungErstellen1
            // 
            this.ribbonSicherungErstellen1.LargeImage = global::Solratia.dakota.Properties.Resources.sicherungErstellen;
            this.ribbonSicherungErstellen1.Name = "ribbonSicherungErstellen1";
            this.ribbonSicherungErstellen1.Text = "Sicherung erstellen";
            this.ribbonSicherungErstellen1.ToolTip = "Eine Sicherung erstellen.";
            this.ribbonSicherungErstellen1.Click += new System.EventHandler(this.ribbonSicherungErstellen1_Click);
            // 
            // ribbonGroupStatusabfrage
            // 
            this.ribbonGroupStatusabfrage.Items.Add(this.ribbonStatusabfrageErstellen);
            this.ribbonGroupStatusabfrage.Name = "ribbonGroupStatusabfrage";
            // 
            // ribbonStatusabfrageErstellen
            // 
            this.ribbonStatusabfrageErstellen.LargeImage = global::Solratia.dakota.Properties.Resources.statusabfrageErstellen;
            this.ribbonStatusabfrageErstellen.Name = "ribbonStatusabfrageErstellen";
            this.ribbonStatusabfrageErstellen.Text = "Statusabfrage erstellen";
            this.ribbonStatusabfrageErstellen.ToolTip = "Eine Statusbfrage erstellen.";
            this.ribbonStatusabfrageErstellen.Click += new System.EventHandler(this.ribbonButton1_Click);
            // 
            // ribbonGroup55
            // 
            this.ribbonGroup55.Items.Add(this.ribbonDakotaBeenden);
            this.ribbonGroup55.Name = "ribbonGroup55";
            // 
            // ribbonDakotaBeenden
            // 
            this.ribbonDakotaBeenden.LargeImage = global::Solratia.dakota.Properties.Resources.beenden;
            this.ribbonDakotaBeenden.Name = "ribbonDakotaBeenden";
            this.ribbonDakotaBeenden.Tag = "15";
            this.ribbonDakotaBeenden.Text = "Beenden";
            this.ribbonDakotaBeenden.ToolTip = "Das Programm beenden.";
            this.ribbonDakotaBeenden.Click += new System.EventHandler(this.ribbonBeenden_Click);
            // 
            // ribTabKurzProtokoll
            // 
            this.ribTabKurzProtokoll.Color = C1.Win.C1Ribbon.RibbonTabColor.YellowGreen;
            this.ribTabKurzProtokoll.Groups.Add(this.ribKurzProtoWork);
            this.ribTabKurzProtokoll.Groups.Add(this.ribKurzProtoFilter);
            this.ribTabKurzProtokoll.Groups.Add(this.ribbonGroup555);
            this.ribTabKurzProtokoll.Name = "ribTabKurzProtokoll";
            this.ribTabKurzProtokoll.Text = "KURZPROTOKOLL";
            this.ribTabKurzProtokoll.ToolTip = "Das Kurzprotokoll anzeigen.";
            this.ribTabKurzProtokoll.Select += new System.EventHandler(this.ribTabKurzProtokoll_Select);
            // 
            // ribKurzProtoWork
            // 
            this.ribKurzProtoWork.CanBeAddedToQat = false;
            this.ribKurzProtoWork.Items.Add(this.ribKurzProtoHome);
            this.ribKurzProtoWork.Items.Add(this.ribKurzProtoSeparator1);
            this.ribKurzProtoWork.Items.Add(this.ribKurzProtoDrucken);
            this.ribKurzProtoWork.Items.Add(this.ribKurzProtoDetails);
            this.ribKurzProtoWork.Items.Add(this.ribbonSeparator4132);
            this.ribKurzProtoWork.Items.Add(this.ribKurzProtoFehlerhafteLoeschen);
            this.ribKurzProtoWork.Items.Add(this.ribKurzProtoMarkierteLoeschen);
            this.ribKurzProtoWork.Name = "ribKurzProtoWork";
            // 
            // ribKurzProtoHome
            // 
            this.ribKurzProtoHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribKurzProtoHome.Name = "ribKurzProtoHome";
            this.ribKurzProtoHome.Text = " ";
            this.ribKurzProtoHome.ToolTip = "Die Startseite anzeigen.";
            this.ribKurzProtoHome.Click += new System.EventHandler(this.ribSendeArchivHome1_Click);
            // 
            // ribKurzProtoSeparator1
            // 
            this.ribKurzProtoSeparator1.Name = "ribKurzProtoSeparator1";
            // 
            // ribKurzProtoDrucken
            // 
            this.ribKurzProtoDrucken.LargeImage = global::Solratia.dakota.Properties.Resources.listeDrucken;
            this.ribKurzProtoDrucken.Name = "ribKurzProtoDrucken";
            this.ribKurzProtoDrucken.Text = "Liste drucken";
            this.ribKurzProtoDrucken.ToolTip = "Die angezeigte Liste drucken.";
            // 
            // ribKurzProtoDetails
            // 
            this.ribKurzProtoDetails.LargeImage = global::Solratia.dakota.Properties.Resources.eigenschaften;
            this.ribKurzProtoDetails.Name = "ribKurzProtoDetails";
            this.ribKurzProtoDetails.Text = "Details anzeigen";
            this.ribKurzProtoDetails.ToolTip = "Details zum markierten Eintrag anzeigen.";
            // 
            // ribbonSeparator4132
            // 
            this.ribbonSeparator4132.Name = "ribbonSeparator4132";
            // 
            // ribKurzProtoFehlerhafteLoeschen
            // 
            this.ribKurzProtoFehlerhafteLoeschen.LargeImage = global::Solratia.dakota.Properties.Resources.fehlerhafteEintraegeLoeschen;
            this.ribKurzProtoFehlerhafteLoeschen.Name = "ribKurzProtoFehlerhafteLoeschen";
            this.ribKurzProtoFehlerhafteLoeschen.Text = "Fehlerhafte Einträge löschen";
            this.ribKurzProtoFehlerhafteLoeschen.ToolTip = "Löscht die fehlerhaften Protokolleinträge.";
            // 
            // ribKurzProtoMarkierteLoeschen
            // 
            this.ribKurzProtoMarkierteLoeschen.LargeImage = global::Solratia.dakota.Properties.Resources.markierteEintraegeLoeschen;
            this.ribKurzProtoMarkierteLoeschen.Name = "ribKurzProtoMarkierteLoeschen";
            this.ribKurzProtoMarkierteLoeschen.Text = "Markierte Einträge löschen";
            this.ribKurzProtoMarkierteLoeschen.ToolTip = "Löscht die markierten Einträge";
            // 
            // ribKurzProtoFilter
            // 
            this.ribKurzProtoFilter.Items.Add(this.vonDatum);
            this.ribKurzProtoFilter.Items.Add(this.bisDatum);
            this.ribKurzProtoFilter.Items.Add(this.ribbonSeparator9);
            this.ribKurzProtoFilter.Items.Add(this.chkNurFehlerhafteAnzeigen);
            this.ribKurzProtoFilter.Items.Add(this.lblAnnahmeStellen);
            this.ribKurzProtoFilter.Items.Add(this.cboAnnahmeStellen);
            this.ribKurzProtoFilter.Items.Add(this.KurzProtoFiltern);
            this.ribKurzProtoFilter.Name = "ribKurzProtoFilter";
            // 
            // vonDatum
            // 
            this.vonDatum.Label = "von:";
            this.vonDatum.Name = "vonDatum";
            this.vonDatum.TextAreaWidth = 80;
            // 
            // bisDatum
            // 
            this.bisDatum.GapBeforeTextArea = 5;
            this.bisDatum.Label = "bis:";
            this.bisDatum.Name = "bisDatum";
            this.bisDatum.TextAreaWidth = 80;
            // 
            // ribbonSeparator9
            // 
            this.ribbonSeparator9.HiddenMode = true;
            this.ribbonSeparator9.Name = "ribbonSeparator9";
            // 
            // chkNurFehlerhafteAnzeigen
            // 
            this.chkNurFehlerhafteAnzeigen.Name = "chkNurFehlerhafteAnzeigen";
            this.chkNurFehlerhafteAnzeigen.Text = "Nur fehlerhafte Einträge anzeigen";
            // 
            // lblAnnahmeStellen
            // 
            this.lblAnnahmeStellen.Name = "lblAnnahmeStellen";
            this.lblAnnahmeStellen.Text = "Annahmestelle:";
            // 
            // cboAnnahmeStellen
            // 
            this.cboAnnahmeStellen.DropDownStyle = C1.Win.C1Ribbon.RibbonComboBoxStyle.DropDownList;
            this.cboAnnahmeStellen.GripHandleVisible = true;
            this.cboAnnahmeStellen.MaxDropDownItems = 15;
            this.cboAnnahmeStellen.Name = "cboAnnahmeStellen";
            this.cboAnnahmeStellen.TextAreaWidth = 250;
            // 
            // KurzProtoFiltern
            // 
            this.KurzProtoFiltern.LargeImage = global::Solratia.dakota.Properties.Resources.filter;
            this.KurzProtoFiltern.Name = "KurzProtoFiltern";
            this.KurzProtoFiltern.Text = "Anzeige filtern";
            // 
            // ribbonGroup555
            // 
            this.ribbonGroup555.Items.Add(this.ribbonKurzProtoBeenden);
            this.ribbonGroup555.Name = "ribbonGroup555";
            // 
            // ribbonKurzProtoBeenden
            // 
            this.ribbonKurzProtoBeenden.LargeImage = global::Solratia.dakota.Properties.Resources.beenden;
            this.ribbonKurzProtoBeenden.Name = "ribbonKurzProtoBeenden";
            this.ribbonKurzProtoBeenden.Text = "Beenden";
            this.ribbonKurzProtoBeenden.ToolTip = "Das Programm beenden.";
            this.ribbonKurzProtoBeenden.Click += new System.EventHandler(this.ribbonKurzProtoBeenden_Click);
            // 
            // ribbonTabStammdaten
            // 
            this.ribbonTabStammdaten.Groups.Add(this.ribbonGroup62);
            this.ribbonTabStammdaten.Groups.Add(this.ribbonGroup9);
            this.ribbonTabStammdaten.Groups.Add(this.ribbonGroup8);
            this.ribbonTabStammdaten.Groups.Add(this.ribbonGroup53);
            this.ribbonTabStammdaten.Name = "ribbonTabStammdaten";
            this.ribbonTabStammdaten.Tag = "2";
            this.ribbonTabStammdaten.Text = "STAMMDATEN";
            this.ribbonTabStammdaten.ToolTip = "Die Stammdaten anzeigen.";
            this.ribbonTabStammdaten.Select += new System.EventHandler(this.ribbonTabStammdaten_Select);
            // 
            // ribbonGroup62
            // 
            this.ribbonGroup62.Items.Add(this.ribStammdatenHome);
            this.ribbonGroup62.Name = "ribbonGroup62";
            // 
            // ribStammdatenHome
            // 
            this.ribStammdatenHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribStammdatenHome.Name = "ribStammdatenHome";
            this.ribStammdatenHome.Tag = "1";
            this.ribStammdatenHome.Text = " ";
            this.ribStammdatenHome.ToolTip = "Die Startseite anzeigen.";
            this.ribStammdatenHome.Click += new System.EventHandler(this.ribStammdatenHome_Click);
            // 
            // ribbonGroup9
            // 
            this.ribbonGroup9.Items.Add(this.ribbonStammdatenAktualisieren2);
            this.ribbonGroup9.Name = "ribbonGroup9";
            // 
            // ribbonStammdatenAktualisieren2
            // 
            this.ribbonStammdatenAktualisieren2.LargeImage = global::Solratia.dakota.Properties.Resources.stammdatenAktualisieren;
            this.ribbonStammdatenAktualisieren2.Name = "ribbonStammdatenAktualisieren2";
            this.ribbonStammdatenAktualisieren2.Tag = "3";
            this.ribbonStammdatenAktualisieren2.Text = "Stammdaten aktualisieren";
            this.ribbonStammdatenAktualisieren2.ToolTip = "Die Stammdaten aktualisieren.";
            this.ribbonStammdatenAktualisieren2.Click += new System.EventHandler(this.ribbonStammdatenAktualisieren2_Click);
            // 
            // ribbonGroup8
            // 
            this.ribbonGroup8.Items.Add(this.ribbonButton2);
            this.ribbonGroup8.Items.Add(this.ribbonSeparator3);
            this.ribbonGroup8.Items.Add(this.ribbonButton22);
            this.ribbonGroup8.Items.Add(this.ribbonSeparatorAddAnnahmestelle);
            this.ribbonGroup8.Items.Add(this.ribbonAddAnnahmestelle);
            this.ribbonGroup8.Name = "ribbonGroup8";
            // 
            // ribbonButton2
            // 
            this.ribbonButton2.LargeImage = global::Solratia.dakota.Properties.Resources.annahmestellen;
            this.ribbonButton2.Name = "ribbonButton2";
            this.ribbonButton2.Tag = "13";
            this.ribbonButton2.Text = "Annahmestellen anzeigen";
            this.ribbonButton2.ToolTip = "Die Annahmestellen anzeigen.";
            this.ribbonButton2.Click += new System.EventHandler(this.ribbonButton2_Click);
            // 
            // ribbonSeparator3
            // 
            this.ribbonSeparator3.Name = "ribbonSeparator3";
            // 
            // ribbonButton22
            // 
            this.ribbonButton22.LargeImage = global::Solratia.dakota.Properties.Resources.annahmestellenEinlesen;
            this.ribbonButton22.Name = "ribbonButton22";
            this.ribbonButton22.Tag = "27";
            this.ribbonButton22.Text = "Annahmestellen einlesen";
            this.ribbonButton22.ToolTip = "Die Annahmestellen einlesen.";
            this.ribbonButton22.Click += new System.EventHandler(this.ribbonButton22_Click);
            // 
            // ribbonSeparatorAddAnnahmestelle
            // 
            this.ribbonSeparatorAddAnnahmestelle.Name = "ribbonSeparatorAddAnnahmestelle";
            // 
            // ribbonAddAnnahmestelle
            // 
            this.ribbonAddAnnahmestelle.LargeImage = global::Solratia.dakota.Properties.Resources.zertifikatHinzufuegen;
            this.ribbonAddAnnahmestelle.Name = "ribbonAddAnnahmestelle";
            this.ribbonAddAnnahmestelle.Text = "Schlüssel hinzufügen";
            this.ribbonAddAnnahmestelle.ToolTip = "Schlüssel <b>zusätzlicher</b> Kommunikationspartner hinzufügen.";
            this.ribbonAddAnnahmestelle.Click += new System.EventHandler(this.ribbonAddAnnahmestelle_Click);
            // 
            // ribbonGroup53
            // 
            this.ribbonGroup53.Items.Add(this.ribbonStammdatenBeenden);
            this.ribbonGroup53.Name = "ribbonGroup53";
            // 
            // ribbonStammdatenBeenden
            // 
            this.ribbonStammdatenBeenden.LargeImage = global::Solratia.dakota.Properties.Resources.beenden;
            this.ribbonStammdatenBeenden.Name = "ribbonStammdatenBeenden";
            this.ribbonStammdatenBeenden.Tag = "15";
            this.ribbonStammdatenBeenden.Text = "Beenden";
            this.ribbonStammdatenBeenden.ToolTip = "Das Programm beenden.";
            this.ribbonStammdatenBeenden.Click += new System.EventHandler(this.ribbonButton243_Click);
            // 
            // ribbonTabJournal
            // 
            this.ribbonTabJournal.Groups.Add(this.ribbonGroup611);
            this.ribbonTabJournal.Groups.Add(this.ribbonGroup10);
            this.ribbonTabJournal.Groups.Add(this.ribbonGroupJournalRueckmeldungen);
            this.ribbonTabJournal.Groups.Add(this.ribbonGroupJournalLoeschauftraege);
            this.ribbonTabJournal.Groups.Add(this.ribbonGroup11);
            this.ribbonTabJournal.Groups.Add(this.ribbonGroup13);
            this.ribbonTabJournal.Groups.Add(this.ribbonGroup54);
            this.ribbonTabJournal.Name = "ribbonTabJournal";
            this.ribbonTabJournal.Tag = "3";
            this.ribbonTabJournal.Text = "JOURNAL";
            this.ribbonTabJournal.ToolTip = "Das Journal anzeigen.";
            this.ribbonTabJournal.Select += new System.EventHandler(this.ribbonTabJournal_Select);
            // 
            // ribbonGroup611
            // 
            this.ribbonGroup611.Items.Add(this.ribJournalHome);
            this.ribbonGroup611.Name = "ribbonGroup611";
            // 
            // ribJournalHome
            // 
            this.ribJournalHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribJournalHome.Name = "ribJournalHome";
            this.ribJournalHome.Tag = "1";
            this.ribJournalHome.Text = " ";
            this.ribJournalHome.ToolTip = "Die Startseite anzeigen.";
            this.ribJournalHome.Click += new System.EventHandler(this.ribJournalHome_Click);
            // 
            // ribbonGroup10
            // 
            this.ribbonGroup10.Items.Add(this.ribbonJournalVersicherungsNummern);
            this.ribbonGroup10.Name = "ribbonGroup10";
            // 
            // ribbonJournalVersicherungsNummern
            // 
            this.ribbonJournalVersicherungsNummern.LargeImage = global::Solratia.dakota.Properties.Resources.versicherungsNummer;
            this.ribbonJournalVersicherungsNummern.Name = "ribbonJournalVersicherungsNummern";
            this.ribbonJournalVersicherungsNummern.Tag = "26";
            this.ribbonJournalVersicherungsNummern.Text = "Versicherungsnummern anzeigen";
            this.ribbonJournalVersicherungsNummern.ToolTip = "Die rückgemeldeten Versicherungsnummern anzeigen.";
            this.ribbonJournalVersicherungsNummern.Click += new System.EventHandler(this.ribbonJournalVersicherungsNummern_Click);
            // 
            // ribbonGroupJournalRueckmeldungen
            // 
            this.ribbonGroupJournalRueckmeldungen.Items.Add(this.ribbonJournalRueckmeldungen);
            this.ribbonGroupJournalRueckmeldungen.Name = "ribbonGroupJournalRueckmeldungen";
            // 
            // ribbonJournalRueckmeldungen
            // 
            this.ribbonJournalRueckmeldungen.LargeImage = global::Solratia.dakota.Properties.Resources.rueckMeldungen;
            this.ribbonJournalRueckmeldungen.Name = "ribbonJournalRueckmeldungen";
            this.ribbonJournalRueckmeldungen.Tag = "17";
            this.ribbonJournalRueckmeldungen.Text = "Rückmeldungen anzeigen";
            this.ribbonJournalRueckmeldungen.ToolTip = "Die rückgemeldeten Dateien anzeigen.";
            this.ribbonJournalRueckmeldungen.Click += new System.EventHandler(this.ribbonJournalRueckmeldungen_Click);
            // 
            // ribbonGroupJournalLoeschauftraege
            // 
            this.ribbonGroupJournalLoeschauftraege.Items.Add(this.ribbonJournalLoeschauftraege);
            this.ribbonGroupJournalLoeschauftraege.Name = "ribbonGroupJournalLoeschauftraege";
            // 
            // ribbonJournalLoeschauftraege
            // 
            this.ribbonJournalLoeschauftraege.LargeImage = global::Solratia.dakota.Properties.Resources.loeschauftraegeAnzeigen;
            this.ribbonJournalLoeschauftraege.Name = "ribbonJournalLoeschauftraege";
            this.ribbonJournalLoeschauftraege.Tag = "18";
            this.ribbonJournalLoeschauftraege.Text = "Löschaufträge anzeigen";
            this.ribbonJournalLoeschauftraege.ToolTip = "Die vorhandenen Löschaufträge anzeigen.";
            this.ribbonJournalLoeschauftraege.Click += new System.EventHandler(this.ribbonJournalLoeschauftraege_Click);
            // 
            // ribbonGroup11
            // 
            this.ribbonGroup11.Items.Add(this.ribbonJournalErgebnisdateien);
            this.ribbonGroup11.Name = "ribbonGroup11";
            // 
            // ribbonJournalErgebnisdateien
            // 
            this.ribbonJournalErgebnisdateien.LargeImage = global::Solratia.dakota.Properties.Resources.ergebnisDateien;
            this.ribbonJournalErgebnisdateien.Name = "ribbonJournalErgebnisdateien";
            this.ribbonJournalErgebnisdateien.Tag = "19";
            this.ribbonJournalErgebnisdateien.Text = "Ergebnisdateien anzeigen";
            this.ribbonJournalErgebnisdateien.ToolTip = "Die vorhandenen Ergebnisdateien anzeigen.";
            this.ribbonJournalErgebnisdateien.Click += new System.EventHandler(this.ribbonJournalErgebnisdateien_Click);
            // 
            // ribbonGroup13
            // 
            this.ribbonGroup13.Items.Add(this.ribbonJournalSendearchiv);
            this.ribbonGroup13.Name = "ribbonGroup13";
            // 
            // ribbonJournalSendearchiv
            // 
            this.ribbonJournalSendearchiv.LargeImage = global::Solratia.dakota.Properties.Resources.sendearchiv;
            this.ribbonJournalSendearchiv.Name = "ribbonJournalSendearchiv";
            this.ribbonJournalSendearchiv.Tag = "20";
            this.ribbonJournalSendearchiv.Text = "Sendearchiv anzeigen";
            this.ribbonJournalSendearchiv.ToolTip = "Die archivierten und versendeten Dateien anzeigen.";
            this.ribbonJournalSendearchiv.Click += new System.EventHandler(this.ribbonJournalSendearchiv_Click);
            // 
            // ribbonGroup54
            // 
            this.ribbonGroup54.Items.Add(this.ribbonJournalBeenden);
            this.ribbonGroup54.Name = "ribbonGroup54";
            // 
            // ribbonJournalBeenden
            // 
            this.ribbonJournalBeenden.LargeImage = global::Solratia.dakota.Properties.Resources.beenden;
            this.ribbonJournalBeenden.Name = "ribbonJournalBeenden";
            this.ribbonJournalBeenden.Tag = "15";
            this.ribbonJournalBeenden.Text = "Beenden";
            this.ribbonJournalBeenden.ToolTip = "Das Programm beenden.";
            this.ribbonJournalBeenden.Click += new System.EventHandler(this.ribbonButton244_Click);
            // 
            // ribbonTabKonfiguration
            // 
            this.ribbonTabKonfiguration.Groups.Add(this.ribbonGroup612);
            this.ribbonTabKonfiguration.Groups.Add(this.ribbonGroup151);
            this.ribbonTabKonfiguration.Groups.Add(this.ribbonGroup551);
            this.ribbonTabKonfiguration.Name = "ribbonTabKonfiguration";
            this.ribbonTabKonfiguration.Tag = "4";
            this.ribbonTabKonfiguration.Text = "KONFIGURATION";
            this.ribbonTabKonfiguration.ToolTip = "Die Konfiguration ändern.";
            this.ribbonTabKonfiguration.Select += new System.EventHandler(this.ribbonTabKonfiguration_Select);
            // 
            // ribbonGroup612
            // 
            this.ribbonGroup612.Items.Add(this.ribKonfiguartionHome);
            this.ribbonGroup612.Name = "ribbonGroup612";
            // 
            // ribKonfiguartionHome
            // 
            this.ribKonfiguartionHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribKonfiguartionHome.Name = "ribKonfiguartionHome";
            this.ribKonfiguartionHome.Tag = "1";
            this.ribKonfiguartionHome.Text = " ";
            this.ribKonfiguartionHome.ToolTip = "Die Startseite anzeigen.";
            this.ribKonfiguartionHome.Click += new System.EventHandler(this.ribOptionenHome_Click);
            // 
            // ribbonGroup151
            // 
            this.ribbonGroup151.Items.Add(this.ribbonButton51);
            this.ribbonGroup151.Items.Add(this.ribbonSeparator21);
            this.ribbonGroup151.Items.Add(this.ribbonButton101);
            this.ribbonGroup151.Name = "ribbonGroup151";
            // 
            // ribbonButton51
            // 
            this.ribbonButton51.LargeImage = global::Solratia.dakota.Properties.Resources.versandArtAendern;
            this.ribbonButton51.Name = "ribbonButton51";
            this.ribbonButton51.Tag = "12";
            this.ribbonButton51.Text = "Versandart ändern";
            this.ribbonButton51.ToolTip = "Die Versandart ändern.";
            this.ribbonButton51.Click += new System.EventHandler(this.ribbonButton51_Click);
            // 
            // ribbonSeparator21
            // 
            this.ribbonSeparator21.Name = "ribbonSeparator21";
            // 
            // ribbonButton101
            // 
            this.ribbonButton101.LargeImage = global::Solratia.dakota.Properties.Resources.einstellungen;
            this.ribbonButton101.Name = "ribbonButton101";
            this.ribbonButton101.Tag = "7";
            this.ribbonButton101.Text = "Einstellungen";
            this.ribbonButton101.ToolTip = "Die Einstellungen ändern.";
            this.ribbonButton101.Click += new System.EventHandler(this.ribbonButton101_Click);
            // 
            // ribbonGroup551
            // 
            this.ribbonGroup551.Image = ((System.Drawing.Image)(resources.GetObject("ribbonGroup551.Image")));
            this.ribbonGroup551.Items.Add(this.ribbonKonfigurationBeenden);
            this.ribbonGroup551.Name = "ribbonGroup551";
            // 
            // ribbonKonfigurationBeenden
            // 
            this.ribbonKonfigurationBeenden.LargeImage = global::Solratia.dakota.Properties.Resources.beenden;
            this.ribbonKonfigurationBeenden.Name = "ribbonKonfigurationBeenden";
            this.ribbonKonfigurationBeenden.Tag = "15";
            this.ribbonKonfigurationBeenden.Text = "Beenden";
            this.ribbonKonfigurationBeenden.ToolTip = "Das Programm beenden.";
            this.ribbonKonfigurationBeenden.Click += new System.EventHandler(this.ribbonButton2451_Click);
            // 
            // ribbonTabZertifikate
            // 
            this.ribbonTabZertifikate.Groups.Add(this.ribbonGroup64);
            this.ribbonTabZertifikate.Groups.Add(this.ribbonGroup12);
            this.ribbonTabZertifikate.Groups.Add(this.ribbonGroup5);
            this.ribbonTabZertifikate.Groups.Add(this.ribbonGroup2);
            this.ribbonTabZertifikate.Groups.Add(this.ribbonGroup51);
            this.ribbonTabZertifikate.Name = "ribbonTabZertifikate";
            this.ribbonTabZertifikate.Tag = "5";
            this.ribbonTabZertifikate.Text = "ZERTIFIKATE";
            this.ribbonTabZertifikate.ToolTip = "Die Zertifikate anzeigen.";
            this.ribbonTabZertifikate.Select += new System.EventHandler(this.ribbonTabZertifikate_Select);
            // 
            // ribbonGroup64
            // 
            this.ribbonGroup64.Items.Add(this.ribZertifikateHome);
            this.ribbonGroup64.Name = "ribbonGroup64";
            // 
            // ribZertifikateHome
            // 
            this.ribZertifikateHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribZertifikateHome.Name = "ribZertifikateHome";
            this.ribZertifikateHome.Tag = "1";
            this.ribZertifikateHome.Text = " ";
            this.ribZertifikateHome.ToolTip = "Die Startseite anzeigen.";
            this.ribZertifikateHome.Click += new System.EventHandler(this.ribZertifikateHome_Click);
            // 
            // ribbonGroup12
            // 
            this.ribbonGroup12.Items.Add(this.ribbonButton4);
            this.ribbonGroup12.Name = "ribbonGroup12";
            // 
            // ribbonButton4
            // 
            this.ribbonButton4.LargeImage = global::Solratia.dakota.Properties.Resources.zertifikatsListe;
            this.ribbonButton4.Name = "ribbonButton4";
            this.ribbonButton4.Tag = "11";
            this.ribbonButton4.Text = "Zertifikate anzeigen";
            this.ribbonButton4.ToolTip = "Die Zertifikate anzeigen.";
            this.ribbonButton4.Click += new System.EventHandler(this.ribbonButton4_Click);
            // 
            // ribbonGroup5
            // 
            this.ribbonGroup5.Items.Add(this.ribbonButton11);
            this.ribbonGroup5.Name = "ribbonGroup5";
            // 
            // ribbonButton11
            // 
            this.ribbonButton11.LargeImage = global::Solratia.dakota.Properties.Resources.zertifikatHinzufuegen;
            this.ribbonButton11.Name = "ribbonButton11";
            this.ribbonButton11.Tag = "6";
            this.ribbonButton11.Text = "Neues Zertifikat beantragen";
            this.ribbonButton11.ToolTip = "Ein neues Zertifikat beantragen.";
            this.ribbonButton11.Click += new System.EventHandler(this.ribbonButton11_Click);
            // 
            // ribbonGroup2
            // 
            this.ribbonGroup2.Items.Add(this.ribbonSicherungErstellen2);
            this.ribbonGroup2.Items.Add(this.ribbonButton61);
            this.ribbonGroup2.Name = "ribbonGroup2";
            // 
            // ribbonSicherungErstellen2
            // 
            this.ribbonSicherungErstellen2.LargeImage = global::Solratia.dakota.Properties.Resources.sicherungErstellen;
            this.ribbonSicherungErstellen2.Name = "ribbonSicherungErstellen2";
            this.ribbonSicherungErstellen2.Tag = "16";
            this.ribbonSicherungErstellen2.Text = "Sicherung erstellen";
            this.ribbonSicherungErstellen2.ToolTip = "Eine Sicherung erstellen.";
            this.ribbonSicherungErstellen2.Click += new System.EventHandler(this.ribbonSicherungErstellen2_Click);
            // 
            // ribbonButton61
            // 
            this.ribbonButton61.LargeImage = global::Solratia.dakota.Properties.Resources.sicherungImportieren;
            this.ribbonButton61.Name = "ribbonButton61";
            this.ribbonButton61.Tag = "21";
            this.ribbonButton61.Text = "Sicherung importieren";
            this.ribbonButton61.ToolTip = "Eine Sicherung importieren.";
            this.ribbonButton61.Click += new System.EventHandler(this.ribbonButton61_Click);
            // 
            // ribbonGroup51
            // 
            this.ribbonGroup51.Items.Add(this.ribbonZertifikateBeenden);
            this.ribbonGroup51.Name = "ribbonGroup51";
            this.ribbonGroup51.Text = "  ";
            // 
            // ribbonZertifikateBeenden
            // 
            this.ribbonZertifikateBeenden.LargeImage = global::Solratia.dakota.Properties.Resources.beenden;
            this.ribbonZertifikateBeenden.Name = "ribbonZertifikateBeenden";
            this.ribbonZertifikateBeenden.Tag = "15";
            this.ribbonZertifikateBeenden.Text = "Beenden";
            this.ribbonZertifikateBeenden.ToolTip = "Das Programm beenden.";
            this.ribbonZertifikateBeenden.Click += new System.EventHandler(this.ribbonButton241_Click);
            // 
            // ribRueckmeldungen
            // 
            this.ribRueckmeldungen.Color = C1.Win.C1Ribbon.RibbonTabColor.YellowGreen;
            this.ribRueckmeldungen.Groups.Add(this.ribbonGroup31);
            this.ribRueckmeldungen.Name = "ribRueckmeldungen";
            this.ribRueckmeldungen.Text = "RÜCKMELDUNGEN";
            this.ribRueckmeldungen.ToolTip = "Die Rückmeldungen anzeigen.";
            // 
            // ribbonGroup31
            // 
            this.ribbonGroup31.CanBeAddedToQat = false;
            this.ribbonGroup31.Items.Add(this.ribRueckmeldungenHome);
            this.ribbonGroup31.Items.Add(this.ribbonButton3);
            this.ribbonGroup31.Items.Add(this.ribbonSeparator41);
            this.ribbonGroup31.Items.Add(this.ribRueckMeldungenArchivieren);
            this.ribbonGroup31.Items.Add(this.ribRueckMeldungenLoeschen);
            this.ribbonGroup31.Name = "ribbonGroup31";
            // 
            // ribRueckmeldungenHome
            // 
            this.ribRueckmeldungenHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribRueckmeldungenHome.Name = "ribRueckmeldungenHome";
            this.ribRueckmeldungenHome.Text = " ";
            this.ribRueckmeldungenHome.ToolTip = "Die Startseite anzeigen.";
            this.ribRueckmeldungenHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            // 
            // ribbonButton3
            // 
            this.ribbonButton3.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton3.LargeImage")));
            this.ribbonButton3.Name = "ribbonButton3";
            this.ribbonButton3.Text = "Zurück";
            this.ribbonButton3.ToolTip = "Die Journalübersicht anzeigen.";
            this.ribbonButton3.Click += new System.EventHandler(this.ribbonButton3_Click);
            // 
            // ribbonSeparator41
            // 
            this.ribbonSeparator41.Name = "ribbonSeparator41";
            // 
            // ribRueckMeldungenArchivieren
            // 
            this.ribRueckMeldungenArchivieren.LargeImage = global::Solratia.dakota.Properties.Resources.rueckMeldungenArchivierenUndLoeschen;
            this.ribRueckMeldungenArchivieren.Name = "ribRueckMeldungenArchivieren";
            this.ribRueckMeldungenArchivieren.Text = "Archivieren und löschen";
            this.ribRueckMeldungenArchivieren.ToolTip = "Die markierten Rückmeldungen archivieren und löschen.";
            // 
            // ribRueckMeldungenLoeschen
            // 
            this.ribRueckMeldungenLoeschen.LargeImage = global::Solratia.dakota.Properties.Resources.rueckMeldungenLoeschen;
            this.ribRueckMeldungenLoeschen.Name = "ribRueckMeldungenLoeschen";
            this.ribRueckMeldungenLoeschen.Text = "Löschen";
            this.ribRueckMeldungenLoeschen.ToolTip = "Die markierten Rückmeldungen löschen.";
            // 
            // ribVsNrAnzeigen
            // 
            this.ribVsNrAnzeigen.Color = C1.Win.C1Ribbon.RibbonTabColor.YellowGreen;
            this.ribVsNrAnzeigen.Groups.Add(this.ribbonGroup311);
            this.ribVsNrAnzeigen.Name = "ribVsNrAnzeigen";
            this.ribVsNrAnzeigen.Text = "VERSICHERUNGSNUMMERN";
            this.ribVsNrAnzeigen.ToolTip = "Die Versicherungsnummern anzeigen.";
            // 
            // ribbonGroup311
            // 
            this.ribbonGroup311.CanBeAddedToQat = false;
            this.ribbonGroup311.Items.Add(this.ribVsNrHome);
            this.ribbonGroup311.Items.Add(this.ribVsNrBack);
            this.ribbonGroup311.Items.Add(this.ribbonSeparator411);
            this.ribbonGroup311.Items.Add(this.vsNrListeDrucken);
            this.ribbonGroup311.Items.Add(this.vsNrEintragDrucken);
            this.ribbonGroup311.Items.Add(this.ribbonSeparator4);
            this.ribbonGroup311.Items.Add(this.vsNrDetailsAnzeigen);
            this.ribbonGroup311.Items.Add(this.vsNrDelete);
            this.ribbonGroup311.Name = "ribbonGroup311";
            // 
            // ribVsNrHome
            // 
            this.ribVsNrHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribVsNrHome.Name = "ribVsNrHome";
            this.ribVsNrHome.Text = " ";
            this.ribVsNrHome.ToolTip = "Die Startseite anzeigen.";
            this.ribVsNrHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            // 
            // ribVsNrBack
            // 
            this.ribVsNrBack.LargeImage = global::Solratia.dakota.Properties.Resources.zurueck;
            this.ribVsNrBack.Name = "ribVsNrBack";
            this.ribVsNrBack.Text = "Zurück";
            this.ribVsNrBack.ToolTip = "Die Journalübersicht anzeigen.";
            this.ribVsNrBack.Click += new System.EventHandler(this.ribbonButton31_Click);
            // 
            // ribbonSeparator411
            // 
            this.ribbonSeparator411.Name = "ribbonSeparator411";
            // 
            // vsNrListeDrucken
            // 
            this.vsNrListeDrucken.LargeImage = global::Solratia.dakota.Properties.Resources.listeDrucken;
            this.vsNrListeDrucken.Name = "vsNrListeDrucken";
            this.vsNrListeDrucken.Text = "Liste drucken";
            this.vsNrListeDrucken.ToolTip = "Die angezeigte Liste drucken.";
            // 
            // vsNrEintragDrucken
            // 
            this.vsNrEintragDrucken.LargeImage = global::Solratia.dakota.Properties.Resources.detailDrucken;
            this.vsNrEintragDrucken.Name = "vsNrEintragDrucken";
            this.vsNrEintragDrucken.Text = "Eintrag drucken";
            this.vsNrEintragDrucken.ToolTip = "Den markiertene Eintrag drucken.";
            // 
            // ribbonSeparator4
            // 
            this.ribbonSeparator4.Name = "ribbonSeparator4";
            // 
            // vsNrDetailsAnzeigen
            // 
            this.vsNrDetailsAnzeigen.LargeImage = global::Solratia.dakota.Properties.Resources.eigenschaften;
            this.vsNrDetailsAnzeigen.Name = "vsNrDetailsAnzeigen";
            this.vsNrDetailsAnzeigen.Text = "Details anzeigen";
            this.vsNrDetailsAnzeigen.ToolTip = "Die Details des markierten Eintrags anzeigen.";
            // 
            // vsNrDelete
            // 
            this.vsNrDelete.LargeImage = global::Solratia.dakota.Properties.Resources.loeschen;
            this.vsNrDelete.Name = "vsNrDelete";
            this.vsNrDelete.Text = "Eintrag löschen";
            this.vsNrDelete.ToolTip = "Den markierten Eintrag löschen.";
            // 
            // ribLoeschauftraege
            // 
            this.ribLoeschauftraege.Color = C1.Win.C1Ribbon.RibbonTabColor.YellowGreen;
            this.ribLoeschauftraege.Groups.Add(this.ribbonGroup312);
            this.ribLoeschauftraege.Name = "ribLoeschauftraege";
            this.ribLoeschauftraege.Text = "LÖSCHAUFTRÄGE";
            this.ribLoeschauftraege.ToolTip = "Die Löschaufträge anzeigen.";
            // 
            // ribbonGroup312
            // 
            this.ribbonGroup312.CanBeAddedToQat = false;
            this.ribbonGroup312.Items.Add(this.ribLoeschAufHome);
            this.ribbonGroup312.Items.Add(this.ribbonButton32);
            this.ribbonGroup312.Items.Add(this.ribbonSeparator412);
            this.ribbonGroup312.Items.Add(this.ribLoeschAuftraegeSenden);
            this.ribbonGroup312.Items.Add(this.ribLoeschAuftraegeLoeschen);
            this.ribbonGroup312.Name = "ribbonGroup312";
            // 
            // ribLoeschAufHome
            // 
            this.ribLoeschAufHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribLoeschAufHome.Name = "ribLoeschAufHome";
            this.ribLoeschAufHome.Text = " ";
            this.ribLoeschAufHome.ToolTip = "Die Startseite anzeigen.";
            this.ribLoeschAufHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            // 
            // ribbonButton32
            // 
            this.ribbonButton32.LargeImage = global::Solratia.dakota.Properties.Resources.zurueck;
            this.ribbonButton32.Name = "ribbonButton32";
            this.ribbonButton32.Text = "Zurück";
            this.ribbonButton32.ToolTip = "Die Journalübersicht anzeigen.";
            this.ribbonButton32.Click += new System.EventHandler(this.ribbonButton32_Click);
            // 
            // ribbonSeparator412
            // 
            this.ribbonSeparator412.Name = "ribbonSeparator412";
            // 
            // ribLoeschAuftraegeSenden
            // 
            this.ribLoeschAuftraegeSenden.LargeImage = global::Solratia.dakota.Properties.Resources.senden;
            this.ribLoeschAuftraegeSenden.Name = "ribLoeschAuftraegeSenden";
            this.ribLoeschAuftraegeSenden.Text = "Senden";
            this.ribLoeschAuftraegeSenden.ToolTip = "Die markierten Löschaufträge senden.";
            // 
            // ribLoeschAuftraegeLoeschen
            // 
            this.ribLoeschAuftraegeLoeschen.LargeImage = global::Solratia.dakota.Properties.Resources.loeschauftraegeLoeschen;
            this.ribLoeschAuftraegeLoeschen.Name = "ribLoeschAuftraegeLoeschen";
            this.ribLoeschAuftraegeLoeschen.Text = "Löschen";
            this.ribLoeschAuftraegeLoeschen.ToolTip = "Die markierten Löschaufträge  löschen.";
            // 
            // ribErgebnisDateien
            // 
            this.ribErgebnisDateien.Color = C1.Win.C1Ribbon.RibbonTabColor.YellowGreen;
            this.ribErgebnisDateien.Groups.Add(this.ribbonGroup3131);
            this.ribErgebnisDateien.Name = "ribErgebnisDateien";
            this.ribErgebnisDateien.Text = "ERGEBNISDATEIEN";
            this.ribErgebnisDateien.ToolTip = "Die Ergebnisdateien anzeigen.";
            // 
            // ribbonGroup3131
            // 
            this.ribbonGroup3131.CanBeAddedToQat = false;
            this.ribbonGroup3131.Items.Add(this.ribErgebnisDatHome);
            this.ribbonGroup3131.Items.Add(this.ribbonButton33);
            this.ribbonGroup3131.Items.Add(this.ribbonSeparator4131);
            this.ribbonGroup3131.Items.Add(this.ribErgebnisDateienArchivieren);
            this.ribbonGroup3131.Items.Add(this.ribErgebnisDateienLoeschen);
            this.ribbonGroup3131.Name = "ribbonGroup3131";
            // 
            // ribErgebnisDatHome
            // 
            this.ribErgebnisDatHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribErgebnisDatHome.Name = "ribErgebnisDatHome";
            this.ribErgebnisDatHome.Text = " ";
            this.ribErgebnisDatHome.ToolTip = "Die Startseite anzeigen.";
            this.ribErgebnisDatHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            // 
            // ribbonButton33
            // 
            this.ribbonButton33.LargeImage = global::Solratia.dakota.Properties.Resources.zurueck;
            this.ribbonButton33.Name = "ribbonButton33";
            this.ribbonButton33.Text = "Zurück";
            this.ribbonButton33.ToolTip = "Die Journalübersicht anzeigen.";
            this.ribbonButton33.Click += new System.EventHandler(this.ribbonButton33_Click);
            // 
            // ribbonSeparator4131
            // 
            this.ribbonSeparator4131.Name = "ribbonSeparator4131";
            // 
            // ribErgebnisDateienArchivieren
            // 
            this.ribErgebnisDateienArchivieren.LargeImage = global::Solratia.dakota.Properties.Resources.ergebnisDateienArchivierenUndLoeschen;
            this.ribErgebnisDateienArchivieren.Name = "ribErgebnisDateienArchivieren";
            this.ribErgebnisDateienArchivieren.Text = "Archivieren und löschen";
            this.ribErgebnisDateienArchivieren.ToolTip = "Die markierten Ergebnisdateien archivieren und löschen.";
            // 
            // ribErgebnisDateienLoeschen
            // 
            this.ribErgebnisDateienLoeschen.LargeImage = global::Solratia.dakota.Properties.Resources.ergebnisDateienLoeschen;
            this.ribErgebnisDateienLoeschen.Name = "ribErgebnisDateienLoeschen";
            this.ribErgebnisDateienLoeschen.Text = "Löschen";
            this.ribErgebnisDateienLoeschen.ToolTip = "Die markierten Ergebnisdateien löschen.";
            // 
            // ribSendearchiv
            // 
            this.ribSendearchiv.Color = C1.Win.C1Ribbon.RibbonTabColor.YellowGreen;
            this.ribSendearchiv.Groups.Add(this.ribbonGroup313);
            this.ribSendearchiv.Name = "ribSendearchiv";
            this.ribSendearchiv.Text = "SENDEARCHIV";
            this.ribSendearchiv.ToolTip = "Das Sendearchiv anzeigen.";
            // 
            // ribbonGroup313
            // 
            this.ribbonGroup313.CanBeAddedToQat = false;
            this.ribbonGroup313.Items.Add(this.ribSendeArchivHome);
            this.ribbonGroup313.Items.Add(this.ribbonButton34);
            this.ribbonGroup313.Items.Add(this.ribbonSeparator413);
            this.ribbonGroup313.Items.Add(this.ribSendeArchivVerzeichnisAnzeigen);
            this.ribbonGroup313.Items.Add(this.ribbonSeparator7);
            this.ribbonGroup313.Items.Add(this.ribSendeArchiv3MonateArchivieren);
            this.ribbonGroup313.Items.Add(this.ribSendeArchivAlleArchivieren);
            this.ribbonGroup313.Items.Add(this.ribbonSeparator6);
            this.ribbonGroup313.Items.Add(this.ribSendeArchiv3MonateLoeschen);
            this.ribbonGroup313.Items.Add(this.ribSendeArchivAlleLoeschen);
            this.ribbonGroup313.Name = "ribbonGroup313";
            // 
            // ribSendeArchivHome
            // 
            this.ribSendeArchivHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribSendeArchivHome.Name = "ribSendeArchivHome";
            this.ribSendeArchivHome.Text = " ";
            this.ribSendeArchivHome.ToolTip = "Die Startseite anzeigen.";
            this.ribSendeArchivHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            // 
            // ribbonButton34
            // 
            this.ribbonButton34.LargeImage = global::Solratia.dakota.Properties.Resources.zurueck;
            this.ribbonButton34.Name = "ribbonButton34";
            this.ribbonButton34.Text = "Zurück";
            this.ribbonButton34.ToolTip = "Die Journalübersicht anzeigen.";
            this.ribbonButton34.Click += new System.EventHandler(this.ribbonButton34_Click);
            // 
            // ribbonSeparator413
            // 
            this.ribbonSeparator413.Name = "ribbonSeparator413";
            // 
            // ribSendeArchivVerzeichnisAnzeigen
            // 
            this.ribSendeArchivVerzeichnisAnzeigen.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribSendeArchivVerzeichnisAnzeigen.LargeImage")));
            this.ribSendeArchivVerzeichnisAnzeigen.Name = "ribSendeArchivVerzeichnisAnzeigen";
            this.ribSendeArchivVerzeichnisAnzeigen.Text = "Verzeichnis anzeigen";
            this.ribSendeArchivVerzeichnisAnzeigen.ToolTip = "Das Verzeichnis des Sendearchivs anzeigen.";
            // 
            // ribbonSeparator7
            // 
            this.ribbonSeparator7.Name = "ribbonSeparator7";
            // 
            // ribSendeArchiv3MonateArchivieren
            // 
            this.ribSendeArchiv3MonateArchivieren.LargeImage = global::Solratia.dakota.Properties.Resources.sendearchivArchivierenUndLoeschenMonate;
            this.ribSendeArchiv3MonateArchivieren.Name = "ribSendeArchiv3MonateArchivieren";
            this.ribSendeArchiv3MonateArchivieren.Text = "Dateien älter als 3 Monate archivieren und löschen";
            this.ribSendeArchiv3MonateArchivieren.ToolTip = "Die Dateien des Sendearchivs, die älter als 3 Monate sind, archivieren und löschen" +
    ".";
            // 
            // ribSendeArchivAlleArchivieren
            // 
            this.ribSendeArchivAlleArchivieren.LargeImage = global::Solratia.dakota.Properties.Resources.sendearchivArchivierenUndLoeschen;
            this.ribSendeArchivAlleArchivieren.Name = "ribSendeArchivAlleArchivieren";
            this.ribSendeArchivAlleArchivieren.Text = "Alle Dateien archivieren und löschen";
            this.ribSendeArchivAlleArchivieren.ToolTip = "Alle Dateien des Sendearchivs archivieren und löschen.";
            // 
            // ribbonSeparator6
            // 
            this.ribbonSeparator6.Name = "ribbonSeparator6";
            // 
            // ribSendeArchiv3MonateLoeschen
            // 
            this.ribSendeArchiv3MonateLoeschen.LargeImage = global::Solratia.dakota.Properties.Resources.sendearchivLoeschenMonate;
            this.ribSendeArchiv3MonateLoeschen.Name = "ribSendeArchiv3MonateLoeschen";
            this.ribSendeArchiv3MonateLoeschen.Text = "Dateien älter als 3 Monate löschen";
            this.ribSendeArchiv3MonateLoeschen.ToolTip = "Die Dateien des Sendearchivs,, die älter als 3 Monate sind, löschen.";
            // 
            // ribSendeArchivAlleLoeschen
            // 
            this.ribSendeArchivAlleLoeschen.LargeImage = global::Solratia.dakota.Properties.Resources.sendearchivLoeschen;
            this.ribSendeArchivAlleLoeschen.Name = "ribSendeArchivAlleLoeschen";
            this.ribSendeArchivAlleLoeschen.Text = "Alle Dateien löschen";
            this.ribSendeArchivAlleLoeschen.ToolTip = "Alle Dateien des Sendearchivs löschen.";
            // 
            // ribbonTabHilfe
            // 
            this.ribbonTabHilfe.Groups.Add(this.ribbonGroup6);
            this.ribbonTabHilfe.Groups.Add(this.ribbonGroup14);
            this.ribbonTabHilfe.Groups.Add(this.ribbonGroup17);
            this.ribbonTabHilfe.Groups.Add(this.ribbonGroup52);
            this.ribbonTabHilfe.Name = "ribbonTabHilfe";
            this.ribbonTabHilfe.Tag = "6";
            this.ribbonTabHilfe.Text = "HILFE";
            this.ribbonTabHilfe.ToolTip = "Die Hilfe anzeigen.";
            this.ribbonTabHilfe.Select += new System.EventHandler(this.ribbonTabHilfe_Select);
            // 
            // ribbonGroup6
            // 
            this.ribbonGroup6.Items.Add(this.ribHilfeHome);
            this.ribbonGroup6.Name = "ribbonGroup6";
            // 
            // ribHilfeHome
            // 
            this.ribHilfeHome.LargeImage = global::Solratia.dakota.Properties.Resources.Startseite;
            this.ribHilfeHome.Name = "ribHilfeHome";
            this.ribHilfeHome.Tag = "1";
            this.ribHilfeHome.Text = " ";
            this.ribHilfeHome.ToolTip = "Die Startseite anzeigen.";
            this.ribHilfeHome.Click += new System.EventHandler(this.ribHilfeHome_Click);
            // 
            // ribbonGroup14
            // 
            this.ribbonGroup14.Items.Add(this.ribHilfeKontakte);
            this.ribbonGroup14.Name = "ribbonGroup14";
            // 
            // ribHilfeKontakte
            // 
            this.ribHilfeKontakte.LargeImage = global::Solratia.dakota.Properties.Resources.kontakte;
            this.ribHilfeKontakte.Name = "ribHilfeKontakte";
            this.ribHilfeKontakte.Tag = "2";
            this.ribHilfeKontakte.Text = "Kontakte";
            this.ribHilfeKontakte.ToolTip = "Die Kontakte anzeigen.";
            // 
            // ribbonGroup17
            // 
            this.ribbonGroup17.Items.Add(this.ribHilfeHandbuch);
            this.ribbonGroup17.Items.Add(this.ribbonSeparator2);
            this.ribbonGroup17.Items.Add(this.ribbonButton14);
            this.ribbonGroup17.Items.Add(this.ribbonSeparator1);
            this.ribbonGroup17.Items.Add(this.ribbonButton12);
            this.ribbonGroup17.Name = "ribbonGroup17";
            // 
            // ribHilfeHandbuch
            // 
            this.ribHilfeHandbuch.LargeImage = global::Solratia.dakota.Properties.Resources.handbuch;
            this.ribHilfeHandbuch.Name = "ribHilfeHandbuch";
            this.ribHilfeHandbuch.Tag = "8";
            this.ribHilfeHandbuch.Text = "Handbuch";
            this.ribHilfeHandbuch.ToolTip = "Das Handbuch anzeigen.";
            // 
            // ribbonSeparator2
            // 
            this.ribbonSeparator2.Name = "ribbonSeparator2";
            // 
            // ribbonButton14
            // 
            this.ribbonButton14.LargeImage = global::Solratia.dakota.Properties.Resources.programmInfo;
            this.ribbonButton14.Name = "ribbonButton14";
            this.ribbonButton14.Tag = "29";
            this.ribbonButton14.Text = "Info";
            this.ribbonButton14.ToolTip = "Die Programminformation anzeigen.";
            this.ribbonButton14.Click += new System.EventHandler(this.ribbonButton14_Click);
            // 
            // ribbonSeparator1
            // 
            this.ribbonSeparator1.Name = "ribbonSeparator1";
            // 
            // ribbonButton12
            // 
            this.ribbonButton12.LargeImage = global::Solratia.dakota.Properties.Resources.analyseDateiErzeugen;
            this.ribbonButton12.Name = "ribbonButton12";
            this.ribbonButton12.Tag = "4";
            this.ribbonButton12.Text = "Analysedatei erzeugen";
            this.ribbonButton12.ToolTip = "Eine Analysedatei erzeugen.";
            this.ribbonButton12.Click += new System.EventHandler(this.ribbonButton12_Click);
            // 
            // ribbonGroup52
            // 
            this.ribbonGroup52.Items.Add(this.ribbonHilfeBeenden);
            this.ribbonGroup52.Name = "ribbonGroup52";
            // 
            // ribbonHilfeBeenden
            // 
            this.ribbonHilfeBeenden.LargeImage = global::Solratia.dakota.Properties.Resources.beenden;
            this.ribbonHilfeBeenden.Name = "ribbonHilfeBeenden";
            this.ribbonHilfeBeenden.Tag = "15";
            this.ribbonHilfeBeenden.Text = "Beenden";
            this.ribbonHilfeBeenden.ToolTip = "Das Programm beenden.";
            this.ribbonHilfeBeenden.Click += new System.EventHandler(this.ribbonButton242_Click);
            // 
            // ribbonTopToolBar1
            // 
            this.ribbonTopToolBar1.Name = "ribbonTopToolBar1";
            // 
            // panelMain
            // 
            this.panelMain.AutoSize = true;
            this.panelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelMain.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 131);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(904, 308);
            this.panelMain.TabIndex = 26;
            this.panelMain.Visible = false;
            // 
            // StatusBar
            // 
            this.StatusBar.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.StatusBar.LeftPaneItems.Add(this.lblStatus);
            this.StatusBar.Location = new System.Drawing.Point(0, 439);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.RightPaneItems.Add(this.mainProgressBar);
            this.StatusBar.Size = new System.Drawing.Size(904, 22);
            this.StatusBar.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Office2013;
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Text = "bereit";
            // 
            // mainProgressBar
            // 
            this.mainProgressBar.Name = "mainProgressBar";
            this.mainProgressBar.Step = 1;
            this.mainProgressBar.Visible = false;
            this.mainProgressBar.Width = 300;
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog1";
            this.openFileDialog.ShowReadOnly = true;
            // 
            // contextMenuKurzProtokoll
            // 
            this.contextMenuKurzProtokoll.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.markierteEintraegeLoeschenToolStripMenuItem,
            this.listeDruckenToolStripMenuItem,
            this.detailsAnzeigenToolStripMenuItem});
            this.contextMenuKurzProtokoll.Name = "contextMenuKurzProtokoll";
            this.contextMenuKurzProtokoll.Size = new System.Drawing.Size(215, 70);
            // 
            // markierteEintraegeLoeschenToolStripMenuItem
            // 
            this.markierteEintraegeLoeschenToolStripMenuItem.Image = global::Solratia.dakota.Properties.Resources.markierteEintraegeLoeschen;
            this.markierteEintraegeLoeschenToolStripMenuItem.Name = "markierteEintraegeLoeschenToolStripMenuItem";
            this.markierteEintraegeLoeschenToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.markierteEintraegeLoeschenToolStripMenuItem.Text = "Markierte Einträge löschen";
            // 
            // listeDruckenToolStripMenuItem
            // 
            this.listeDruckenToolStripMenuItem.Image = global::Solratia.dakota.Properties.Resources.listeDrucken;
            this.listeDruckenToolStripMenuItem.Name = "listeDruckenToolStripMenuItem";
            this.listeDruckenToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.listeDruckenToolStripMenuItem.Text = "Liste drucken";
            // 
            // detailsAnzeigenToolStripMenuItem
            // 
            this.detailsAnzeigenToolStripMenuItem.Image = global::Solratia.dakota.Properties.Resources.eigenschaften;
            this.detailsAnzeigenToolStripMenuItem.Name = "detailsAnzeigenToolStripMenuItem";
            this.detailsAnzeigenToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.detailsAnzeigenToolStripMenuItem.Text = "Details anzeigen";
            // 
            // taskbarButton
            // 
            this.taskbarButton.ContainerForm = this;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(904, 461);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.StatusBar);
            this.Controls.Add(this.ribMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(920, 500);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "dakota";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.ribMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusBar)).EndInit();
            this.contextMenuKurzProtokoll.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
