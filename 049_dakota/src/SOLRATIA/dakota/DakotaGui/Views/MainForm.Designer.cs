namespace SOLRATIA.dakota.DakotaGui.Views
{
    partial class MainForm
    {
        /// <summary>
        /// BenÆtigte Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gel÷scht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode fr die Designerunterstntzung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor ge„ndert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ribMain = new C1.Win.Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.Ribbon.RibbonApplicationMenu();
            this.ribbonBottomToolBar1 = new C1.Win.Ribbon.RibbonBottomToolBar();
            this.ribbonConfigToolBar1 = new C1.Win.Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.Ribbon.RibbonQat();
            this.ribbonTabDakota = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup61 = new C1.Win.Ribbon.RibbonGroup();
            this.ribDakotaHome = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup7 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonDatenVerarbeitenn = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup1 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonKurzprotokollAnzeigen = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup552 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonStammdatenAktualisieren1 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup553 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonSicherungErstellen1 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroupStatusabfrage = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonStatusabfrageErstellen = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup55 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonDakotaBeenden = new C1.Win.Ribbon.RibbonButton();
            this.ribTabKurzProtokoll = new C1.Win.Ribbon.RibbonTab();
            this.ribKurzProtoWork = new C1.Win.Ribbon.RibbonGroup();
            this.ribKurzProtoHome = new C1.Win.Ribbon.RibbonButton();
            this.ribKurzProtoSeparator1 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribKurzProtoDrucken = new C1.Win.Ribbon.RibbonButton();
            this.ribKurzProtoDetails = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator4132 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribKurzProtoFehlerhafteLoeschen = new C1.Win.Ribbon.RibbonButton();
            this.ribKurzProtoMarkierteLoeschen = new C1.Win.Ribbon.RibbonButton();
            this.ribKurzProtoFilter = new C1.Win.Ribbon.RibbonGroup();
            this.vonDatum = new C1.Win.Ribbon.RibbonDatePicker();
            this.bisDatum = new C1.Win.Ribbon.RibbonDatePicker();
            this.ribbonSeparator9 = new C1.Win.Ribbon.RibbonSeparator();
            this.chkNurFehlerhafteAnzeigen = new C1.Win.Ribbon.RibbonCheckBox();
            this.lblAnnahmeStellen = new C1.Win.Ribbon.RibbonLabel();
            this.cboAnnahmeStellen = new C1.Win.Ribbon.RibbonComboBox();
            this.KurzProtoFiltern = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonGroup555 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonKurzProtoBeenden = new C1.Win.Ribbon.RibbonButton();
            this.ribbonTabStammdaten = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup62 = new C1.Win.Ribbon.RibbonGroup();
            this.ribStammdatenHome = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup9 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonStammdatenAktualisieren2 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup8 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonButton2 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator3 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonButton22 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparatorAddAnnahmestelle = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonAddAnnahmestelle = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup53 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonStammdatenBeenden = new C1.Win.Ribbon.RibbonButton();
            this.ribbonTabJournal = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup611 = new C1.Win.Ribbon.RibbonGroup();
            this.ribJournalHome = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup10 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonJournalVersicherungsNummern = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroupJournalRueckmeldungen = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonJournalRueckmeldungen = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroupJournalLoeschauftraege = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonJournalLoeschauftraege = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup11 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonJournalErgebnisdateien = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup13 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonJournalSendearchiv = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup54 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonJournalBeenden = new C1.Win.Ribbon.RibbonButton();
            this.ribbonTabKonfiguration = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup612 = new C1.Win.Ribbon.RibbonGroup();
            this.ribKonfiguartionHome = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup151 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonButton51 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator21 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonButton101 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup551 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonKonfigurationBeenden = new C1.Win.Ribbon.RibbonButton();
            this.ribbonTabZertifikate = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup64 = new C1.Win.Ribbon.RibbonGroup();
            this.ribZertifikateHome = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup12 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonButton4 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup5 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonButton11 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup2 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonSicherungErstellen2 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton61 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup51 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonZertifikateBeenden = new C1.Win.Ribbon.RibbonButton();
            this.ribRueckmeldungen = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup31 = new C1.Win.Ribbon.RibbonGroup();
            this.ribRueckmeldungenHome = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton3 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator41 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribRueckMeldungenArchivieren = new C1.Win.Ribbon.RibbonButton();
            this.ribRueckMeldungenLoeschen = new C1.Win.Ribbon.RibbonButton();
            this.ribVsNrAnzeigen = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup311 = new C1.Win.Ribbon.RibbonGroup();
            this.ribVsNrHome = new C1.Win.Ribbon.RibbonButton();
            this.ribVsNrBack = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator411 = new C1.Win.Ribbon.RibbonSeparator();
            this.vsNrListeDrucken = new C1.Win.Ribbon.RibbonButton();
            this.vsNrEintragDrucken = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator4 = new C1.Win.Ribbon.RibbonSeparator();
            this.vsNrDetailsAnzeigen = new C1.Win.Ribbon.RibbonButton();
            this.vsNrDelete = new C1.Win.Ribbon.RibbonButton();
            this.ribLoeschauftraege = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup312 = new C1.Win.Ribbon.RibbonGroup();
            this.ribLoeschAufHome = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton32 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator412 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribLoeschAuftraegeSenden = new C1.Win.Ribbon.RibbonButton();
            this.ribLoeschAuftraegeLoeschen = new C1.Win.Ribbon.RibbonButton();
            this.ribErgebnisDateien = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup3131 = new C1.Win.Ribbon.RibbonGroup();
            this.ribErgebnisDatHome = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton33 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator4131 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribErgebnisDateienArchivieren = new C1.Win.Ribbon.RibbonButton();
            this.ribErgebnisDateienLoeschen = new C1.Win.Ribbon.RibbonButton();
            this.ribSendearchiv = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup313 = new C1.Win.Ribbon.RibbonGroup();
            this.ribSendeArchivHome = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton34 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator413 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribSendeArchivVerzeichnisAnzeigen = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator7 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribSendeArchiv3MonateArchivieren = new C1.Win.Ribbon.RibbonButton();
            this.ribSendeArchivAlleArchivieren = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator6 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribSendeArchiv3MonateLoeschen = new C1.Win.Ribbon.RibbonButton();
            this.ribSendeArchivAlleLoeschen = new C1.Win.Ribbon.RibbonButton();
            this.ribbonTabHilfe = new C1.Win.Ribbon.RibbonTab();
            this.ribbonGroup6 = new C1.Win.Ribbon.RibbonGroup();
            this.ribHilfeHome = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup14 = new C1.Win.Ribbon.RibbonGroup();
            this.ribHilfeKontakte = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup17 = new C1.Win.Ribbon.RibbonGroup();
            this.ribHilfeHandbuch = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator2 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonButton14 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator1 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonButton12 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonGroup52 = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonHilfeBeenden = new C1.Win.Ribbon.RibbonButton();
            this.ribbonTopToolBar1 = new C1.Win.Ribbon.RibbonTopToolBar();
            this.panelMain = new System.Windows.Forms.Panel();
            this.StatusBar = new C1.Win.Ribbon.C1StatusBar();
            this.lblStatus = new C1.Win.Ribbon.RibbonLabel();
            this.mainProgressBar = new C1.Win.Ribbon.RibbonProgressBar();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.contextMenuKurzProtokoll = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.markierteEintraegeLoeschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listeDruckenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsAnzeigenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.ribMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusBar)).BeginInit();
            this.contextMenuKurzProtokoll.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribMain
            // 
            this.ribMain.AllowMinimize = false;
            this.ribMain.AllowSimplifiedView = false;
            this.ribMain.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.ribMain.BottomToolBarHolder = this.ribbonBottomToolBar1;
            this.ribMain.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.ribMain.Location = new System.Drawing.Point(0, 0);
            this.ribMain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ribMain.Name = "ribMain";
            this.ribMain.QatHolder = this.ribbonQat1;
            this.ribMain.Size = new System.Drawing.Size(1055, 127);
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
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.DropDownWidth = 200;
            this.ribbonApplicationMenu1.Name = "ribbonApplicationMenu1";
            this.ribbonApplicationMenu1.Visible = false;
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
            this.ribDakotaHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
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
            this.ribbonDatenVerarbeitenn.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.datenVerarbeiten));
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
            this.ribbonKurzprotokollAnzeigen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.kurzProtokoll));
            this.ribbonKurzprotokollAnzeigen.Name = "ribbonKurzprotokollAnzeigen";
            this.ribbonKurzprotokollAnzeigen.Tag = "14";
            this.ribbonKurzprotokollAnzeigen.Text = "Kurzprotokoll anzeigen";
            this.ribbonKurzprotokollAnzeigen.ToolTip = "Das Kurzprotokoll anzeigen.";
            this.ribbonKurzprotokollAnzeigen.Click += new System.EventHandler(this.ribbonKurzprotokollAnzeigen_Click);
            // 
            // ribbonGroup552
            // 
            this.ribbonGroup552.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, new System.Drawing.Bitmap(16, 16)));
            this.ribbonGroup552.Items.Add(this.ribbonStammdatenAktualisieren1);
            this.ribbonGroup552.Name = "ribbonGroup552";
            this.ribbonStammdatenAktualisieren1.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.stammdatenAktualisieren));
            this.ribbonStammdatenAktualisieren1.Name = "ribbonStammdatenAktualisieren1";
            this.ribbonStammdatenAktualisieren1.Text = "Stammdaten aktualisieren";
            this.ribbonStammdatenAktualisieren1.ToolTip = "Die Stammdaten aktualisieren.";
            this.ribbonStammdatenAktualisieren1.Click += new System.EventHandler(this.ribbonButton311_Click);
            // 
            // ribbonGroup553
            // 
            this.ribbonGroup553.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, new System.Drawing.Bitmap(16, 16)));
            this.ribbonGroup553.Items.Add(this.ribbonSicherungErstellen1);
            this.ribbonGroup553.Name = "ribbonGroup553";
            this.ribbonSicherungErstellen1.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.sicherungErstellen));
            this.ribbonSicherungErstellen1.Name = "ribbonSicherungErstellen1";
            this.ribbonSicherungErstellen1.Text = "Sicherung erstellen";
            this.ribbonSicherungErstellen1.ToolTip = "Eine Sicherung erstellen.";
            this.ribbonSicherungErstellen1.Click += new System.EventHandler(this.ribbonSicherungErstellen1_Click);
            // 
            // ribbonGroupStatusabfrage
            // 
            this.ribbonGroupStatusabfrage.Items.Add(this.ribbonStatusabfrageErstellen);
            this.ribbonGroupStatusabfrage.Name = "ribbonGroupStatusabfrage";
            this.ribbonStatusabfrageErstellen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.statusabfrageErstellen));
            this.ribbonStatusabfrageErstellen.Name = "ribbonStatusabfrageErstellen";
            this.ribbonStatusabfrageErstellen.Text = "Statusabfrage erstellen";
            this.ribbonStatusabfrageErstellen.ToolTip = "Eine Statusbfrage erstellen.";
            this.ribbonStatusabfrageErstellen.Click += new System.EventHandler(this.ribbonButton1_Click);
            // 
            // ribbonGroup55
            // 
            this.ribbonGroup55.Items.Add(this.ribbonDakotaBeenden);
            this.ribbonGroup55.Name = "ribbonGroup55";
            this.ribbonDakotaBeenden.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.beenden));
            this.ribbonDakotaBeenden.Name = "ribbonDakotaBeenden";
            this.ribbonDakotaBeenden.Tag = "15";
            this.ribbonDakotaBeenden.Text = "Beenden";
            this.ribbonDakotaBeenden.ToolTip = "Das Programm beenden.";
            this.ribbonDakotaBeenden.Click += new System.EventHandler(this.ribbonBeenden_Click);
            // 
            // ribTabKurzProtokoll
            // 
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
            this.ribKurzProtoHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
            this.ribKurzProtoHome.Name = "ribKurzProtoHome";
            this.ribKurzProtoHome.Text = " ";
            this.ribKurzProtoHome.ToolTip = "Die Startseite anzeigen.";
            this.ribKurzProtoHome.Click += new System.EventHandler(this.ribSendeArchivHome1_Click);
            // 
            // ribKurzProtoSeparator1
            // 
            this.ribKurzProtoSeparator1.Name = "ribKurzProtoSeparator1";
            this.ribKurzProtoDrucken.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.listeDrucken));
            this.ribKurzProtoDrucken.Name = "ribKurzProtoDrucken";
            this.ribKurzProtoDrucken.Text = "Liste drucken";
            this.ribKurzProtoDrucken.ToolTip = "Die angezeigte Liste drucken.";
            this.ribKurzProtoDetails.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.eigenschaften));
            this.ribKurzProtoDetails.Name = "ribKurzProtoDetails";
            this.ribKurzProtoDetails.Text = "Details anzeigen";
            this.ribKurzProtoDetails.ToolTip = "Details zum markierten Eintrag anzeigen.";
            // 
            // ribbonSeparator4132
            // 
            this.ribbonSeparator4132.Name = "ribbonSeparator4132";
            this.ribKurzProtoFehlerhafteLoeschen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.fehlerhafteEintraegeLoeschen));
            this.ribKurzProtoFehlerhafteLoeschen.Name = "ribKurzProtoFehlerhafteLoeschen";
            this.ribKurzProtoFehlerhafteLoeschen.Text = "Fehlerhafte Einträge löschen";
            this.ribKurzProtoFehlerhafteLoeschen.ToolTip = "Löscht die fehlerhaften Protokolleinträge.";
            this.ribKurzProtoMarkierteLoeschen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.markierteEintraegeLoeschen));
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
            this.cboAnnahmeStellen.DropDownStyle = C1.Win.Ribbon.RibbonComboBoxStyle.DropDownList;
            this.cboAnnahmeStellen.GripHandleVisible = true;
            this.cboAnnahmeStellen.MaxDropDownItems = 15;
            this.cboAnnahmeStellen.Name = "cboAnnahmeStellen";
            this.cboAnnahmeStellen.TextAreaWidth = 250;
            this.KurzProtoFiltern.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.filter));
            this.KurzProtoFiltern.Name = "KurzProtoFiltern";
            this.KurzProtoFiltern.Text = "Anzeige filtern";
            // 
            // ribbonGroup555
            // 
            this.ribbonGroup555.Items.Add(this.ribbonKurzProtoBeenden);
            this.ribbonGroup555.Name = "ribbonGroup555";
            this.ribbonKurzProtoBeenden.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.beenden));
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
            this.ribStammdatenHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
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
            this.ribbonStammdatenAktualisieren2.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.stammdatenAktualisieren));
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
            this.ribbonButton2.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.annahmestellen));
            this.ribbonButton2.Name = "ribbonButton2";
            this.ribbonButton2.Tag = "13";
            this.ribbonButton2.Text = "Annahmestellen anzeigen";
            this.ribbonButton2.ToolTip = "Die Annahmestellen anzeigen.";
            this.ribbonButton2.Click += new System.EventHandler(this.ribbonButton2_Click);
            // 
            // ribbonSeparator3
            // 
            this.ribbonSeparator3.Name = "ribbonSeparator3";
            this.ribbonButton22.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.annahmestellenEinlesen));
            this.ribbonButton22.Name = "ribbonButton22";
            this.ribbonButton22.Tag = "27";
            this.ribbonButton22.Text = "Annahmestellen einlesen";
            this.ribbonButton22.ToolTip = "Die Annahmestellen einlesen.";
            this.ribbonButton22.Click += new System.EventHandler(this.ribbonButton22_Click);
            // 
            // ribbonSeparatorAddAnnahmestelle
            // 
            this.ribbonSeparatorAddAnnahmestelle.Name = "ribbonSeparatorAddAnnahmestelle";
            this.ribbonAddAnnahmestelle.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.zertifikatHinzufuegen));
            this.ribbonAddAnnahmestelle.Name = "ribbonAddAnnahmestelle";
            this.ribbonAddAnnahmestelle.Text = "Schlüssel hinzufügen";
            this.ribbonAddAnnahmestelle.ToolTip = "Schlüssel <b>zusätzlicher</b> Kommunikationspartner hinzufügen.";
            this.ribbonAddAnnahmestelle.Click += new System.EventHandler(this.ribbonAddAnnahmestelle_Click);
            // 
            // ribbonGroup53
            // 
            this.ribbonGroup53.Items.Add(this.ribbonStammdatenBeenden);
            this.ribbonGroup53.Name = "ribbonGroup53";
            this.ribbonStammdatenBeenden.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.beenden));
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
            this.ribJournalHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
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
            this.ribbonJournalVersicherungsNummern.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.versicherungsNummer));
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
            this.ribbonJournalRueckmeldungen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.rueckMeldungen));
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
            this.ribbonJournalLoeschauftraege.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.loeschauftraegeAnzeigen));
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
            this.ribbonJournalErgebnisdateien.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.ergebnisDateien));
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
            this.ribbonJournalSendearchiv.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.sendearchiv));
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
            this.ribbonJournalBeenden.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.beenden));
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
            this.ribKonfiguartionHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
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
            this.ribbonButton51.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.versandArtAendern));
            this.ribbonButton51.Name = "ribbonButton51";
            this.ribbonButton51.Tag = "12";
            this.ribbonButton51.Text = "Versandart ändern";
            this.ribbonButton51.ToolTip = "Die Versandart ändern.";
            this.ribbonButton51.Click += new System.EventHandler(this.ribbonButton51_Click);
            // 
            // ribbonSeparator21
            // 
            this.ribbonSeparator21.Name = "ribbonSeparator21";
            this.ribbonButton101.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.einstellungen));
            this.ribbonButton101.Name = "ribbonButton101";
            this.ribbonButton101.Tag = "7";
            this.ribbonButton101.Text = "Einstellungen";
            this.ribbonButton101.ToolTip = "Die Einstellungen ändern.";
            this.ribbonButton101.Click += new System.EventHandler(this.ribbonButton101_Click);
            // 
            // ribbonGroup551
            // 
            this.ribbonGroup551.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, new System.Drawing.Bitmap(16, 16)));
            this.ribbonGroup551.Items.Add(this.ribbonKonfigurationBeenden);
            this.ribbonGroup551.Name = "ribbonGroup551";
            this.ribbonKonfigurationBeenden.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.beenden));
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
            this.ribZertifikateHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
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
            this.ribbonButton4.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.zertifikatsListe));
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
            this.ribbonButton11.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.zertifikatHinzufuegen));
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
            this.ribbonSicherungErstellen2.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.sicherungErstellen));
            this.ribbonSicherungErstellen2.Name = "ribbonSicherungErstellen2";
            this.ribbonSicherungErstellen2.Tag = "16";
            this.ribbonSicherungErstellen2.Text = "Sicherung erstellen";
            this.ribbonSicherungErstellen2.ToolTip = "Eine Sicherung erstellen.";
            this.ribbonSicherungErstellen2.Click += new System.EventHandler(this.ribbonSicherungErstellen2_Click);
            this.ribbonButton61.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.sicherungImportieren));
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
            this.ribbonZertifikateBeenden.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.beenden));
            this.ribbonZertifikateBeenden.Name = "ribbonZertifikateBeenden";
            this.ribbonZertifikateBeenden.Tag = "15";
            this.ribbonZertifikateBeenden.Text = "Beenden";
            this.ribbonZertifikateBeenden.ToolTip = "Das Programm beenden.";
            this.ribbonZertifikateBeenden.Click += new System.EventHandler(this.ribbonButton241_Click);
            // 
            // ribRueckmeldungen
            // 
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
            this.ribRueckmeldungenHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
            this.ribRueckmeldungenHome.Name = "ribRueckmeldungenHome";
            this.ribRueckmeldungenHome.Text = " ";
            this.ribRueckmeldungenHome.ToolTip = "Die Startseite anzeigen.";
            this.ribRueckmeldungenHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            this.ribbonButton3.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, new System.Drawing.Bitmap(32, 32)));
            this.ribbonButton3.Name = "ribbonButton3";
            this.ribbonButton3.Text = "Zurück";
            this.ribbonButton3.ToolTip = "Die Journalübersicht anzeigen.";
            this.ribbonButton3.Click += new System.EventHandler(this.ribbonButton3_Click);
            // 
            // ribbonSeparator41
            // 
            this.ribbonSeparator41.Name = "ribbonSeparator41";
            this.ribRueckMeldungenArchivieren.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.rueckMeldungenArchivierenUndLoeschen));
            this.ribRueckMeldungenArchivieren.Name = "ribRueckMeldungenArchivieren";
            this.ribRueckMeldungenArchivieren.Text = "Archivieren und löschen";
            this.ribRueckMeldungenArchivieren.ToolTip = "Die markierten Rückmeldungen archivieren und löschen.";
            this.ribRueckMeldungenLoeschen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.rueckMeldungenLoeschen));
            this.ribRueckMeldungenLoeschen.Name = "ribRueckMeldungenLoeschen";
            this.ribRueckMeldungenLoeschen.Text = "Löschen";
            this.ribRueckMeldungenLoeschen.ToolTip = "Die markierten Rückmeldungen löschen.";
            // 
            // ribVsNrAnzeigen
            // 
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
            this.ribVsNrHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
            this.ribVsNrHome.Name = "ribVsNrHome";
            this.ribVsNrHome.Text = " ";
            this.ribVsNrHome.ToolTip = "Die Startseite anzeigen.";
            this.ribVsNrHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            this.ribVsNrBack.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.zurueck));
            this.ribVsNrBack.Name = "ribVsNrBack";
            this.ribVsNrBack.Text = "Zurück";
            this.ribVsNrBack.ToolTip = "Die Journalübersicht anzeigen.";
            this.ribVsNrBack.Click += new System.EventHandler(this.ribbonButton31_Click);
            // 
            // ribbonSeparator411
            // 
            this.ribbonSeparator411.Name = "ribbonSeparator411";
            this.vsNrListeDrucken.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.listeDrucken));
            this.vsNrListeDrucken.Name = "vsNrListeDrucken";
            this.vsNrListeDrucken.Text = "Liste drucken";
            this.vsNrListeDrucken.ToolTip = "Die angezeigte Liste drucken.";
            this.vsNrEintragDrucken.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.detailDrucken));
            this.vsNrEintragDrucken.Name = "vsNrEintragDrucken";
            this.vsNrEintragDrucken.Text = "Eintrag drucken";
            this.vsNrEintragDrucken.ToolTip = "Den markiertene Eintrag drucken.";
            // 
            // ribbonSeparator4
            // 
            this.ribbonSeparator4.Name = "ribbonSeparator4";
            this.vsNrDetailsAnzeigen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.eigenschaften));
            this.vsNrDetailsAnzeigen.Name = "vsNrDetailsAnzeigen";
            this.vsNrDetailsAnzeigen.Text = "Details anzeigen";
            this.vsNrDetailsAnzeigen.ToolTip = "Die Details des markierten Eintrags anzeigen.";
            this.vsNrDelete.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.loeschen));
            this.vsNrDelete.Name = "vsNrDelete";
            this.vsNrDelete.Text = "Eintrag löschen";
            this.vsNrDelete.ToolTip = "Den markierten Eintrag löschen.";
            // 
            // ribLoeschauftraege
            // 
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
            this.ribLoeschAufHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
            this.ribLoeschAufHome.Name = "ribLoeschAufHome";
            this.ribLoeschAufHome.Text = " ";
            this.ribLoeschAufHome.ToolTip = "Die Startseite anzeigen.";
            this.ribLoeschAufHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            this.ribbonButton32.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.zurueck));
            this.ribbonButton32.Name = "ribbonButton32";
            this.ribbonButton32.Text = "Zurück";
            this.ribbonButton32.ToolTip = "Die Journalübersicht anzeigen.";
            this.ribbonButton32.Click += new System.EventHandler(this.ribbonButton32_Click);
            // 
            // ribbonSeparator412
            // 
            this.ribbonSeparator412.Name = "ribbonSeparator412";
            this.ribLoeschAuftraegeSenden.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.senden));
            this.ribLoeschAuftraegeSenden.Name = "ribLoeschAuftraegeSenden";
            this.ribLoeschAuftraegeSenden.Text = "Senden";
            this.ribLoeschAuftraegeSenden.ToolTip = "Die markierten Löschaufträge senden.";
            this.ribLoeschAuftraegeLoeschen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.loeschauftraegeLoeschen));
            this.ribLoeschAuftraegeLoeschen.Name = "ribLoeschAuftraegeLoeschen";
            this.ribLoeschAuftraegeLoeschen.Text = "Löschen";
            this.ribLoeschAuftraegeLoeschen.ToolTip = "Die markierten Löschaufträge  löschen.";
            // 
            // ribErgebnisDateien
            // 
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
            this.ribErgebnisDatHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
            this.ribErgebnisDatHome.Name = "ribErgebnisDatHome";
            this.ribErgebnisDatHome.Text = " ";
            this.ribErgebnisDatHome.ToolTip = "Die Startseite anzeigen.";
            this.ribErgebnisDatHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            this.ribbonButton33.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.zurueck));
            this.ribbonButton33.Name = "ribbonButton33";
            this.ribbonButton33.Text = "Zurück";
            this.ribbonButton33.ToolTip = "Die Journalübersicht anzeigen.";
            this.ribbonButton33.Click += new System.EventHandler(this.ribbonButton33_Click);
            // 
            // ribbonSeparator4131
            // 
            this.ribbonSeparator4131.Name = "ribbonSeparator4131";
            this.ribErgebnisDateienArchivieren.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.ergebnisDateienArchivierenUndLoeschen));
            this.ribErgebnisDateienArchivieren.Name = "ribErgebnisDateienArchivieren";
            this.ribErgebnisDateienArchivieren.Text = "Archivieren und löschen";
            this.ribErgebnisDateienArchivieren.ToolTip = "Die markierten Ergebnisdateien archivieren und löschen.";
            this.ribErgebnisDateienLoeschen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.ergebnisDateienLoeschen));
            this.ribErgebnisDateienLoeschen.Name = "ribErgebnisDateienLoeschen";
            this.ribErgebnisDateienLoeschen.Text = "Löschen";
            this.ribErgebnisDateienLoeschen.ToolTip = "Die markierten Ergebnisdateien löschen.";
            // 
            // ribSendearchiv
            // 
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
            this.ribSendeArchivHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
            this.ribSendeArchivHome.Name = "ribSendeArchivHome";
            this.ribSendeArchivHome.Text = " ";
            this.ribSendeArchivHome.ToolTip = "Die Startseite anzeigen.";
            this.ribSendeArchivHome.Click += new System.EventHandler(this.ribDakotaHome_Click);
            this.ribbonButton34.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.zurueck));
            this.ribbonButton34.Name = "ribbonButton34";
            this.ribbonButton34.Text = "Zurück";
            this.ribbonButton34.ToolTip = "Die Journalübersicht anzeigen.";
            this.ribbonButton34.Click += new System.EventHandler(this.ribbonButton34_Click);
            // 
            // ribbonSeparator413
            // 
            this.ribbonSeparator413.Name = "ribbonSeparator413";
            this.ribSendeArchivVerzeichnisAnzeigen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, new System.Drawing.Bitmap(32, 32)));
            this.ribSendeArchivVerzeichnisAnzeigen.Name = "ribSendeArchivVerzeichnisAnzeigen";
            this.ribSendeArchivVerzeichnisAnzeigen.Text = "Verzeichnis anzeigen";
            this.ribSendeArchivVerzeichnisAnzeigen.ToolTip = "Das Verzeichnis des Sendearchivs anzeigen.";
            // 
            // ribbonSeparator7
            // 
            this.ribbonSeparator7.Name = "ribbonSeparator7";
            this.ribSendeArchiv3MonateArchivieren.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.sendearchivArchivierenUndLoeschenMonate));
            this.ribSendeArchiv3MonateArchivieren.Name = "ribSendeArchiv3MonateArchivieren";
            this.ribSendeArchiv3MonateArchivieren.Text = "Dateien älter als 3 Monate archivieren und löschen";
            this.ribSendeArchiv3MonateArchivieren.ToolTip = "Die Dateien des Sendearchivs, die älter als 3 Monate sind, archivieren und löschen.";
            this.ribSendeArchivAlleArchivieren.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.sendearchivArchivierenUndLoeschen));
            this.ribSendeArchivAlleArchivieren.Name = "ribSendeArchivAlleArchivieren";
            this.ribSendeArchivAlleArchivieren.Text = "Alle Dateien archivieren und löschen";
            this.ribSendeArchivAlleArchivieren.ToolTip = "Alle Dateien des Sendearchivs archivieren und löschen.";
            // 
            // ribbonSeparator6
            // 
            this.ribbonSeparator6.Name = "ribbonSeparator6";
            this.ribSendeArchiv3MonateLoeschen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.sendearchivLoeschenMonate));
            this.ribSendeArchiv3MonateLoeschen.Name = "ribSendeArchiv3MonateLoeschen";
            this.ribSendeArchiv3MonateLoeschen.Text = "Dateien älter als 3 Monate löschen";
            this.ribSendeArchiv3MonateLoeschen.ToolTip = "Die Dateien des Sendearchivs,, die älter als 3 Monate sind, löschen.";
            this.ribSendeArchivAlleLoeschen.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.sendearchivLoeschen));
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
            this.ribHilfeHome.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.Startseite));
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
            this.ribHilfeKontakte.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.kontakte));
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
            this.ribHilfeHandbuch.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.handbuch));
            this.ribHilfeHandbuch.Name = "ribHilfeHandbuch";
            this.ribHilfeHandbuch.Tag = "8";
            this.ribHilfeHandbuch.Text = "Handbuch";
            this.ribHilfeHandbuch.ToolTip = "Das Handbuch anzeigen.";
            // 
            // ribbonSeparator2
            // 
            this.ribbonSeparator2.Name = "ribbonSeparator2";
            this.ribbonButton14.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.programmInfo));
            this.ribbonButton14.Name = "ribbonButton14";
            this.ribbonButton14.Tag = "29";
            this.ribbonButton14.Text = "Info";
            this.ribbonButton14.ToolTip = "Die Programminformation anzeigen.";
            this.ribbonButton14.Click += new System.EventHandler(this.ribbonButton14_Click);
            // 
            // ribbonSeparator1
            // 
            this.ribbonSeparator1.Name = "ribbonSeparator1";
            this.ribbonButton12.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.analyseDateiErzeugen));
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
            this.ribbonHilfeBeenden.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(32, 32), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.beenden));
            this.ribbonHilfeBeenden.Name = "ribbonHilfeBeenden";
            this.ribbonHilfeBeenden.Tag = "15";
            this.ribbonHilfeBeenden.Text = "Beenden";
            this.ribbonHilfeBeenden.ToolTip = "Das Programm beenden.";
            this.ribbonHilfeBeenden.Click += new System.EventHandler(this.ribbonButton242_Click);
            // 
            // ribbonTopToolBar1
            // 
            this.ribbonTopToolBar1.Name = "ribbonTopToolBar1";
            this.ribbonTopToolBar1.Visible = false;
            // 
            // panelMain
            // 
            this.panelMain.AutoSize = true;
            this.panelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.panelMain.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 127);
            this.panelMain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1055, 383);
            this.panelMain.TabIndex = 26;
            this.panelMain.Visible = false;
            // 
            // StatusBar
            // 
            this.StatusBar.LeftPaneItems.Add(this.lblStatus);
            this.StatusBar.Location = new System.Drawing.Point(0, 510);
            this.StatusBar.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.RightPaneItems.Add(this.mainProgressBar);
            this.StatusBar.Size = new System.Drawing.Size(1055, 22);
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
            this.contextMenuKurzProtokoll.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuKurzProtokoll.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.markierteEintraegeLoeschenToolStripMenuItem,
            this.listeDruckenToolStripMenuItem,
            this.detailsAnzeigenToolStripMenuItem});
            this.contextMenuKurzProtokoll.Name = "contextMenuKurzProtokoll";
            this.contextMenuKurzProtokoll.Size = new System.Drawing.Size(219, 82);
            // 
            // markierteEintraegeLoeschenToolStripMenuItem
            // 
            this.markierteEintraegeLoeschenToolStripMenuItem.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.markierteEintraegeLoeschen;
            this.markierteEintraegeLoeschenToolStripMenuItem.Name = "markierteEintraegeLoeschenToolStripMenuItem";
            this.markierteEintraegeLoeschenToolStripMenuItem.Size = new System.Drawing.Size(218, 26);
            this.markierteEintraegeLoeschenToolStripMenuItem.Text = "Markierte Einträge löschen";
            // 
            // listeDruckenToolStripMenuItem
            // 
            this.listeDruckenToolStripMenuItem.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.listeDrucken;
            this.listeDruckenToolStripMenuItem.Name = "listeDruckenToolStripMenuItem";
            this.listeDruckenToolStripMenuItem.Size = new System.Drawing.Size(218, 26);
            this.listeDruckenToolStripMenuItem.Text = "Liste drucken";
            // 
            // detailsAnzeigenToolStripMenuItem
            // 
            this.detailsAnzeigenToolStripMenuItem.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.eigenschaften;
            this.detailsAnzeigenToolStripMenuItem.Name = "detailsAnzeigenToolStripMenuItem";
            this.detailsAnzeigenToolStripMenuItem.Size = new System.Drawing.Size(218, 26);
            this.detailsAnzeigenToolStripMenuItem.Text = "Details anzeigen";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1055, 532);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.StatusBar);
            this.Controls.Add(this.ribMain);
            this.Icon = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.solratia_ag_icon;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimumSize = new System.Drawing.Size(1071, 571);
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

        public C1.Win.Ribbon.C1Ribbon ribMain;
        public C1.Win.Ribbon.RibbonButton ribJournalHome;
        public C1.Win.Ribbon.RibbonTab ribbonTabDakota;
        public C1.Win.Ribbon.RibbonTab ribbonTabStammdaten;
        public C1.Win.Ribbon.RibbonTab ribbonTabJournal;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup31;
        private C1.Win.Ribbon.RibbonButton ribDakotaHome;
        public C1.Win.Ribbon.RibbonButton ribbonDatenVerarbeitenn;
        public C1.Win.Ribbon.RibbonButton ribbonKurzprotokollAnzeigen;
        public System.Windows.Forms.Panel panelMain;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup552;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup553;
        public C1.Win.Ribbon.RibbonButton ribbonStammdatenAktualisieren1;
        public C1.Win.Ribbon.RibbonButton ribbonSicherungErstellen1;
        public C1.Win.Ribbon.RibbonButton ribbonJournalVersicherungsNummern;
        public C1.Win.Ribbon.RibbonButton ribbonJournalRueckmeldungen;
        public C1.Win.Ribbon.RibbonButton ribbonJournalLoeschauftraege;
        public C1.Win.Ribbon.RibbonButton ribbonJournalErgebnisdateien;
        public C1.Win.Ribbon.RibbonButton ribbonJournalSendearchiv;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator2;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator1;
        public C1.Win.Ribbon.RibbonGroup ribbonGroupStatusabfrage;
        public C1.Win.Ribbon.RibbonButton ribbonStatusabfrageErstellen;
        private C1.Win.Ribbon.C1StatusBar StatusBar;
        public C1.Win.Ribbon.RibbonLabel lblStatus;
        public C1.Win.Ribbon.RibbonTab ribbonTabZertifikate;
        public System.Windows.Forms.OpenFileDialog openFileDialog;
        public C1.Win.Ribbon.RibbonTab ribbonTabKonfiguration;
        public C1.Win.Ribbon.RibbonTab ribRueckmeldungen;
        public C1.Win.Ribbon.RibbonButton ribRueckmeldungenHome;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator41;
        public C1.Win.Ribbon.RibbonButton ribRueckMeldungenArchivieren;
        public C1.Win.Ribbon.RibbonButton ribRueckMeldungenLoeschen;
        public C1.Win.Ribbon.RibbonTab ribVsNrAnzeigen;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup311;
        public C1.Win.Ribbon.RibbonButton ribVsNrHome;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator411;
        public C1.Win.Ribbon.RibbonButton vsNrListeDrucken;
        public C1.Win.Ribbon.RibbonButton vsNrEintragDrucken;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator4;
        public C1.Win.Ribbon.RibbonButton vsNrDetailsAnzeigen;
        public C1.Win.Ribbon.RibbonButton vsNrDelete;
        public C1.Win.Ribbon.RibbonTab ribLoeschauftraege;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup312;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator412;
        public C1.Win.Ribbon.RibbonButton ribLoeschAuftraegeSenden;
        public C1.Win.Ribbon.RibbonButton ribLoeschAuftraegeLoeschen;
        public C1.Win.Ribbon.RibbonTab ribSendearchiv;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup313;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator413;
        public C1.Win.Ribbon.RibbonTab ribErgebnisDateien;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup3131;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator4131;
        public C1.Win.Ribbon.RibbonButton ribErgebnisDateienArchivieren;
        public C1.Win.Ribbon.RibbonButton ribErgebnisDateienLoeschen;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator6;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator7;
        public C1.Win.Ribbon.RibbonButton ribLoeschAufHome;
        public C1.Win.Ribbon.RibbonButton ribErgebnisDatHome;
        public C1.Win.Ribbon.RibbonButton ribSendeArchivHome;
        private C1.Win.Ribbon.RibbonButton ribbonButton3;
        public C1.Win.Ribbon.RibbonButton ribVsNrBack;
        private C1.Win.Ribbon.RibbonButton ribbonButton32;
        private C1.Win.Ribbon.RibbonButton ribbonButton33;
        private C1.Win.Ribbon.RibbonButton ribbonButton34;
        public C1.Win.Ribbon.RibbonTab ribTabKurzProtokoll;
        private C1.Win.Ribbon.RibbonGroup ribKurzProtoWork;
        public C1.Win.Ribbon.RibbonButton ribKurzProtoHome;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator4132;
        public C1.Win.Ribbon.RibbonButton ribKurzProtoFehlerhafteLoeschen;
        public C1.Win.Ribbon.RibbonButton ribKurzProtoMarkierteLoeschen;
        private C1.Win.Ribbon.RibbonGroup ribKurzProtoFilter;
        public C1.Win.Ribbon.RibbonButton ribKurzProtoDrucken;
        public C1.Win.Ribbon.RibbonDatePicker vonDatum;
        public C1.Win.Ribbon.RibbonDatePicker bisDatum;
        public C1.Win.Ribbon.RibbonComboBox cboAnnahmeStellen;
        public C1.Win.Ribbon.RibbonToggleButton KurzProtoFiltern;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup555;
        public C1.Win.Ribbon.RibbonButton ribbonKurzProtoBeenden;
        public C1.Win.Ribbon.RibbonButton ribSendeArchivVerzeichnisAnzeigen;
        public C1.Win.Ribbon.RibbonButton ribHilfeKontakte;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup61;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup7;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup1;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup55;
        private C1.Win.Ribbon.RibbonButton ribbonDakotaBeenden;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup62;
        private C1.Win.Ribbon.RibbonButton ribStammdatenHome;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup9;
        private C1.Win.Ribbon.RibbonButton ribbonStammdatenAktualisieren2;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup8;
        private C1.Win.Ribbon.RibbonButton ribbonButton2;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator3;
        private C1.Win.Ribbon.RibbonButton ribbonButton22;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup53;
        private C1.Win.Ribbon.RibbonButton ribbonStammdatenBeenden;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup611;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup10;
        public C1.Win.Ribbon.RibbonGroup ribbonGroupJournalRueckmeldungen;
        private C1.Win.Ribbon.RibbonGroup ribbonGroupJournalLoeschauftraege;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup11;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup13;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup54;
        private C1.Win.Ribbon.RibbonButton ribbonJournalBeenden;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup612;
        private C1.Win.Ribbon.RibbonButton ribKonfiguartionHome;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup151;
        private C1.Win.Ribbon.RibbonButton ribbonButton51;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator21;
        private C1.Win.Ribbon.RibbonButton ribbonButton101;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup551;
        private C1.Win.Ribbon.RibbonButton ribbonKonfigurationBeenden;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup64;
        private C1.Win.Ribbon.RibbonButton ribZertifikateHome;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup12;
        private C1.Win.Ribbon.RibbonButton ribbonButton4;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup5;
        private C1.Win.Ribbon.RibbonButton ribbonButton11;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup2;
        private C1.Win.Ribbon.RibbonButton ribbonSicherungErstellen2;
        private C1.Win.Ribbon.RibbonButton ribbonButton61;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup51;
        private C1.Win.Ribbon.RibbonButton ribbonZertifikateBeenden;
        public C1.Win.Ribbon.RibbonTab ribbonTabHilfe;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup6;
        public C1.Win.Ribbon.RibbonButton ribHilfeHome;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup14;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup17;
        public C1.Win.Ribbon.RibbonButton ribHilfeHandbuch;
        private C1.Win.Ribbon.RibbonButton ribbonButton12;
        private C1.Win.Ribbon.RibbonButton ribbonButton14;
        private C1.Win.Ribbon.RibbonGroup ribbonGroup52;
        private C1.Win.Ribbon.RibbonButton ribbonHilfeBeenden;
        private C1.Win.Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.Ribbon.RibbonQat ribbonQat1;
        private C1.Win.Ribbon.RibbonTopToolBar ribbonTopToolBar1;
        public C1.Win.Ribbon.RibbonCheckBox chkNurFehlerhafteAnzeigen;
        public System.Windows.Forms.ContextMenuStrip contextMenuKurzProtokoll;
        public System.Windows.Forms.ToolStripMenuItem markierteEintraegeLoeschenToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem listeDruckenToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem detailsAnzeigenToolStripMenuItem;
        public C1.Win.Ribbon.RibbonButton ribKurzProtoDetails;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator9;
        public C1.Win.Ribbon.RibbonLabel lblAnnahmeStellen;
        public C1.Win.Ribbon.RibbonSeparator ribKurzProtoSeparator1;
        public C1.Win.Ribbon.RibbonProgressBar mainProgressBar;
        public C1.Win.Ribbon.RibbonButton ribSendeArchiv3MonateArchivieren;
        public C1.Win.Ribbon.RibbonButton ribSendeArchivAlleLoeschen;
        public C1.Win.Ribbon.RibbonButton ribSendeArchivAlleArchivieren;
        public C1.Win.Ribbon.RibbonButton ribSendeArchiv3MonateLoeschen;
        private C1.Win.Ribbon.RibbonBottomToolBar ribbonBottomToolBar1;
        public C1.Win.Ribbon.RibbonSeparator ribbonSeparatorAddAnnahmestelle;
        public C1.Win.Ribbon.RibbonButton ribbonAddAnnahmestelle;
    }
}
