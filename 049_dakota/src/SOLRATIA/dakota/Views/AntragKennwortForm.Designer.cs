namespace Solratia.dakota.Views
{
    partial class AntragKennwortForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntragKennwortForm));
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtKennwortBestaetigen = new System.Windows.Forms.TextBox();
            this.lblKennwortBestaetigen = new System.Windows.Forms.Label();
            this.txtKennwort = new System.Windows.Forms.TextBox();
            this.lblKennwort = new System.Windows.Forms.Label();
            this.lblInfo2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.chkDruck = new System.Windows.Forms.CheckBox();
            this.cboSicherheitsfrage = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtEigeneFrage = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAntwort = new System.Windows.Forms.TextBox();
            this.lblHinweis1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblInfo3 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Location = new System.Drawing.Point(10, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(601, 89);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            this.lblInfo.UseMnemonic = true;
            // 
            // txtKennwortBestaetigen
            // 
            this.txtKennwortBestaetigen.Location = new System.Drawing.Point(123, 129);
            this.txtKennwortBestaetigen.Name = "txtKennwortBestaetigen";
            this.txtKennwortBestaetigen.PasswordChar = '*';
            this.txtKennwortBestaetigen.Size = new System.Drawing.Size(160, 20);
            this.txtKennwortBestaetigen.TabIndex = 4;
            // 
            // lblKennwortBestaetigen
            // 
            this.lblKennwortBestaetigen.AutoSize = true;
            this.lblKennwortBestaetigen.Location = new System.Drawing.Point(10, 133);
            this.lblKennwortBestaetigen.Name = "lblKennwortBestaetigen";
            this.lblKennwortBestaetigen.Size = new System.Drawing.Size(105, 13);
            this.lblKennwortBestaetigen.TabIndex = 3;
            this.lblKennwortBestaetigen.Text = "Passwort &bestätigen:";
            // 
            // txtKennwort
            // 
            this.txtKennwort.Location = new System.Drawing.Point(123, 105);
            this.txtKennwort.Name = "txtKennwort";
            this.txtKennwort.PasswordChar = '*';
            this.txtKennwort.Size = new System.Drawing.Size(160, 20);
            this.txtKennwort.TabIndex = 2;
            // 
            // lblKennwort
            // 
            this.lblKennwort.AutoSize = true;
            this.lblKennwort.Location = new System.Drawing.Point(10, 108);
            this.lblKennwort.Name = "lblKennwort";
            this.lblKennwort.Size = new System.Drawing.Size(53, 13);
            this.lblKennwort.TabIndex = 1;
            this.lblKennwort.Text = "&Passwort:";
            // 
            // lblInfo2
            // 
            this.lblInfo2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo2.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo2.Location = new System.Drawing.Point(10, 155);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(601, 35);
            this.lblInfo2.TabIndex = 5;
            this.lblInfo2.Text = "Sollten Sie Ihr Passwort vergessen, können Sie es sich nach Beantworten einer Siche" +
    "rheitsabfrage in $VARIANTE$ anzeigen lassen.";
            this.lblInfo2.UseMnemonic = true;
            // 
            // chkDruck
            // 
            this.chkDruck.AutoSize = true;
            this.chkDruck.Checked = true;
            this.chkDruck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDruck.Location = new System.Drawing.Point(10, 363);
            this.chkDruck.Name = "chkDruck";
            this.chkDruck.Size = new System.Drawing.Size(267, 17);
            this.chkDruck.TabIndex = 14;
            this.chkDruck.Text = "&Druck der eingegebenen Daten für Ihre Unterlagen";
            this.chkDruck.UseVisualStyleBackColor = true;
            // 
            // cboSicherheitsfrage
            // 
            this.cboSicherheitsfrage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSicherheitsfrage.FormattingEnabled = true;
            this.cboSicherheitsfrage.Location = new System.Drawing.Point(64, 225);
            this.cboSicherheitsfrage.Name = "cboSicherheitsfrage";
            this.cboSicherheitsfrage.Size = new System.Drawing.Size(439, 21);
            this.cboSicherheitsfrage.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 228);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "&Frage:";
            // 
            // txtEigeneFrage
            // 
            this.txtEigeneFrage.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.txtEigeneFrage.Location = new System.Drawing.Point(64, 250);
            this.txtEigeneFrage.Name = "txtEigeneFrage";
            this.txtEigeneFrage.Size = new System.Drawing.Size(439, 20);
            this.txtEigeneFrage.TabIndex = 9;
            this.txtEigeneFrage.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 284);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "A&ntwort:";
            // 
            // txtAntwort
            // 
            this.txtAntwort.Location = new System.Drawing.Point(64, 281);
            this.txtAntwort.Name = "txtAntwort";
            this.txtAntwort.Size = new System.Drawing.Size(439, 20);
            this.txtAntwort.TabIndex = 11;
            // 
            // lblHinweis1
            // 
            this.lblHinweis1.AutoSize = true;
            this.lblHinweis1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHinweis1.Location = new System.Drawing.Point(10, 318);
            this.lblHinweis1.Name = "lblHinweis1";
            this.lblHinweis1.Size = new System.Drawing.Size(55, 13);
            this.lblHinweis1.TabIndex = 12;
            this.lblHinweis1.Text = "Hinweis:";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
             | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(62, 318);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(549, 36);
            this.label3.TabIndex = 13;
            this.label3.Text = "Bei einer selbst formulierten Sicherheitsfrage, werden Ihre Eingaben automatisch" +
                " in Kleinbuchstaben umgewandelt.";
            // 
            // lblInfo3
            // 
            this.lblInfo3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo3.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo3.Location = new System.Drawing.Point(10, 196);
            this.lblInfo3.Name = "lblInfo3";
            this.lblInfo3.Size = new System.Drawing.Size(601, 23);
            this.lblInfo3.TabIndex = 6;
            this.lblInfo3.Text = "Wählen Sie eine <b>Sicherheitsfrage</b> aus oder formulieren Sie eine eigene und g" +
                "eben Sie anschließend die Antwort ein.";
            this.lblInfo3.UseMnemonic = true;
            // 
            // AntragKennwortForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(615, 397);
            this.Controls.Add(this.lblInfo3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblHinweis1);
            this.Controls.Add(this.txtAntwort);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtEigeneFrage);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cboSicherheitsfrage);
            this.Controls.Add(this.chkDruck);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.txtKennwortBestaetigen);
            this.Controls.Add(this.lblKennwortBestaetigen);
            this.Controls.Add(this.txtKennwort);
            this.Controls.Add(this.lblKennwort);
            this.Controls.Add(this.lblInfo);
            this.Name = "AntragKennwortForm";
            this.Text = "AntragKennwortForm";
            this.Load += new System.EventHandler(this.AntragKennwortForm_Load);
            this.Shown += new System.EventHandler(this.AntragKennwortForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntragKennwortForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
        public System.Windows.Forms.TextBox txtKennwortBestaetigen;
        private System.Windows.Forms.Label lblKennwortBestaetigen;
        public System.Windows.Forms.TextBox txtKennwort;
        private System.Windows.Forms.Label lblKennwort;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo2;
        public System.Windows.Forms.ComboBox cboSicherheitsfrage;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox txtEigeneFrage;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox txtAntwort;
        private System.Windows.Forms.Label lblHinweis1;
        private System.Windows.Forms.Label label3;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo3;
        private System.Windows.Forms.ToolTip toolTip;
        public System.Windows.Forms.CheckBox chkDruck;
    }
}
