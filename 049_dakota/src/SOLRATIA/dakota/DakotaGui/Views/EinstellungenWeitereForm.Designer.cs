namespace SOLRATIA.dakota.DakotaGui.Views
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class EinstellungenWeitereForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
#pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
        private IContainer components;
#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        [Browsable(false)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmdProtokollVerzeichnis = new System.Windows.Forms.Button();
            this.txtProtokollVerzeichnis = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.c1SuperLabel2 = new C1.Win.SuperTooltip.C1SuperLabel();
            this.cmdVersandVerzeichnis = new System.Windows.Forms.Button();
            this.txtVersandVerzeichnis = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cboSourceEncoding = new System.Windows.Forms.ComboBox();
            this.label34 = new System.Windows.Forms.Label();
            this.c1SuperLabel1 = new C1.Win.SuperTooltip.C1SuperLabel();
            this.lblMenueUeberschrift = new C1.Win.SuperTooltip.C1SuperLabel();
            this.chkStatusabfrageErstellenImMenueAnzeigen = new System.Windows.Forms.CheckBox();
            this.chkRueckmeldungenVerwaltenImMenueAnzeigen = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // cmdProtokollVerzeichnis
            // 
            this.cmdProtokollVerzeichnis.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmdProtokollVerzeichnis.Image = Core.Properties.Resources.dateiOeffnenKlein;
            this.cmdProtokollVerzeichnis.Location = new System.Drawing.Point(485, 39);
            this.cmdProtokollVerzeichnis.Name = "cmdProtokollVerzeichnis";
            this.cmdProtokollVerzeichnis.Size = new System.Drawing.Size(26, 26);
            this.cmdProtokollVerzeichnis.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cmdProtokollVerzeichnis, "Ein Verzeichnis auswählen.");
            this.cmdProtokollVerzeichnis.UseVisualStyleBackColor = true;
            this.cmdProtokollVerzeichnis.Click += new System.EventHandler(this.cmdProtokollVerzeichnis_Click);
            // 
            // txtProtokollVerzeichnis
            // 
            this.txtProtokollVerzeichnis.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.txtProtokollVerzeichnis.Location = new System.Drawing.Point(124, 42);
            this.txtProtokollVerzeichnis.Name = "txtProtokollVerzeichnis";
            this.txtProtokollVerzeichnis.Size = new System.Drawing.Size(356, 20);
            this.txtProtokollVerzeichnis.TabIndex = 2;
            this.txtProtokollVerzeichnis.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 44);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "&Protokollverzeichnis:";
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(485, 26);
            this.c1SuperLabel2.TabIndex = 0;
            this.c1SuperLabel2.Text = "<b>Einstellungen weiterer Verzeichnisse</b>";
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // cmdVersandVerzeichnis
            // 
            this.cmdVersandVerzeichnis.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmdVersandVerzeichnis.Image = Core.Properties.Resources.dateiOeffnenKlein;
            this.cmdVersandVerzeichnis.Location = new System.Drawing.Point(485, 71);
            this.cmdVersandVerzeichnis.Name = "cmdVersandVerzeichnis";
            this.cmdVersandVerzeichnis.Size = new System.Drawing.Size(26, 26);
            this.cmdVersandVerzeichnis.TabIndex = 6;
            this.toolTip1.SetToolTip(this.cmdVersandVerzeichnis, "Ein Verzeichnis auswählen.");
            this.cmdVersandVerzeichnis.UseVisualStyleBackColor = true;
            this.cmdVersandVerzeichnis.Click += new System.EventHandler(this.cmdVersandVerzeichnis_Click);
            // 
            // txtVersandVerzeichnis
            // 
            this.txtVersandVerzeichnis.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.txtVersandVerzeichnis.Location = new System.Drawing.Point(124, 74);
            this.txtVersandVerzeichnis.Name = "txtVersandVerzeichnis";
            this.txtVersandVerzeichnis.Size = new System.Drawing.Size(356, 20);
            this.txtVersandVerzeichnis.TabIndex = 5;
            this.txtVersandVerzeichnis.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "&Versandverzeichnis:";
            // 
            // cboSourceEncoding
            // 
            this.cboSourceEncoding.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.cboSourceEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSourceEncoding.DropDownWidth = 650;
            this.cboSourceEncoding.FormattingEnabled = true;
            this.cboSourceEncoding.Location = new System.Drawing.Point(180, 129);
            this.cboSourceEncoding.Name = "cboSourceEncoding";
            this.cboSourceEncoding.Size = new System.Drawing.Size(300, 21);
            this.cboSourceEncoding.TabIndex = 9;
            this.cboSourceEncoding.SelectionChangeCommitted += new System.EventHandler(this.ControlValueChanged);
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(14, 132);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(160, 13);
            this.label34.TabIndex = 8;
            this.label34.Tag = "BodyText";
            this.label34.Text = "&Encoding der Nutzdatendateien:";
            // 
            // c1SuperLabel1
            // 
            this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel1.Location = new System.Drawing.Point(10, 104);
            this.c1SuperLabel1.Name = "c1SuperLabel1";
            this.c1SuperLabel1.Size = new System.Drawing.Size(226, 19);
            this.c1SuperLabel1.TabIndex = 7;
            this.c1SuperLabel1.Text = "<b>Einstellung für die Nutzdatendatei</b>";
            this.c1SuperLabel1.UseMnemonic = true;
            // 
            // lblMenueUeberschrift
            // 
            this.lblMenueUeberschrift.AutoSize = true;
            this.lblMenueUeberschrift.BackColor = System.Drawing.Color.Transparent;
            this.lblMenueUeberschrift.Location = new System.Drawing.Point(10, 154);
            this.lblMenueUeberschrift.Name = "lblMenueUeberschrift";
            this.lblMenueUeberschrift.Size = new System.Drawing.Size(160, 19);
            this.lblMenueUeberschrift.TabIndex = 10;
            this.lblMenueUeberschrift.Text = "<b>Einstellungen für das Menü</b>";
            this.lblMenueUeberschrift.UseMnemonic = true;
            // 
            // chkStatusabfrageErstellenImMenueAnzeigen
            // 
            this.chkStatusabfrageErstellenImMenueAnzeigen.AutoSize = true;
            this.chkStatusabfrageErstellenImMenueAnzeigen.Location = new System.Drawing.Point(18, 185);
            this.chkStatusabfrageErstellenImMenueAnzeigen.Name = "chkStatusabfrageErstellenImMenueAnzeigen";
            this.chkStatusabfrageErstellenImMenueAnzeigen.Size = new System.Drawing.Size(233, 17);
            this.chkStatusabfrageErstellenImMenueAnzeigen.TabIndex = 11;
            this.chkStatusabfrageErstellenImMenueAnzeigen.Text = "\"&Statusabfrage erstellen\" im Menü anzeigen";
            this.chkStatusabfrageErstellenImMenueAnzeigen.UseVisualStyleBackColor = true;
            this.chkStatusabfrageErstellenImMenueAnzeigen.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // chkRueckmeldungenVerwaltenImMenueAnzeigen
            // 
            this.chkRueckmeldungenVerwaltenImMenueAnzeigen.AutoSize = true;
            this.chkRueckmeldungenVerwaltenImMenueAnzeigen.Location = new System.Drawing.Point(18, 208);
            this.chkRueckmeldungenVerwaltenImMenueAnzeigen.Name = "chkRueckmeldungenVerwaltenImMenueAnzeigen";
            this.chkRueckmeldungenVerwaltenImMenueAnzeigen.Size = new System.Drawing.Size(159, 17);
            this.chkRueckmeldungenVerwaltenImMenueAnzeigen.TabIndex = 12;
            this.chkRueckmeldungenVerwaltenImMenueAnzeigen.Text = "\"&Journal\" im Menü anzeigen";
            this.chkRueckmeldungenVerwaltenImMenueAnzeigen.UseVisualStyleBackColor = true;
            this.chkRueckmeldungenVerwaltenImMenueAnzeigen.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // EinstellungenWeitereForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 235);
            this.Controls.Add(this.cboSourceEncoding);
            this.Controls.Add(this.chkRueckmeldungenVerwaltenImMenueAnzeigen);
            this.Controls.Add(this.chkStatusabfrageErstellenImMenueAnzeigen);
            this.Controls.Add(this.lblMenueUeberschrift);
            this.Controls.Add(this.c1SuperLabel1);
            this.Controls.Add(this.label34);
            this.Controls.Add(this.cmdVersandVerzeichnis);
            this.Controls.Add(this.txtVersandVerzeichnis);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.cmdProtokollVerzeichnis);
            this.Controls.Add(this.txtProtokollVerzeichnis);
            this.Controls.Add(this.label3);
            this.Name = "EinstellungenWeitereForm";
            this.Text = "EinstellungenVerzeichnisseForm";
            this.Load += new System.EventHandler(this.EinstellungenWeitereForm_Load);
            this.Enter += new System.EventHandler(this.EinstellungenVerzeichnisseForm_Enter);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private Button cmdProtokollVerzeichnis;
        /// <summary>
        /// Pfad der NPR-Dateien
        /// </summary>
        public TextBox txtProtokollVerzeichnis;
        private Label label3;
        private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel2;
        private Button cmdVersandVerzeichnis;
        /// <summary>
        /// Pfad der EPF-Dateien
        /// </summary>
        public TextBox txtVersandVerzeichnis;
        private Label label1;
        private Label label34;
        private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel1;
        /// <summary>
        /// lblMenueUeberschrift
        /// </summary>
        public C1.Win.SuperTooltip.C1SuperLabel lblMenueUeberschrift;
        /// <summary>
        /// chkStatusabfrageErstellenImMenueAnzeigen
        /// </summary>
        public CheckBox chkStatusabfrageErstellenImMenueAnzeigen;
        /// <summary>
        /// chkRueckmeldungenVerwaltenImMenueAnzeigen
        /// </summary>
        public CheckBox chkRueckmeldungenVerwaltenImMenueAnzeigen;
        /// <summary>
        /// Source Encoding für NPD
        /// </summary>
        public ComboBox cboSourceEncoding;
        private ToolTip toolTip1;
    }
}
