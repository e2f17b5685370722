using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.SuperTooltip;
using SOLRATIA.dakota.DakotaGui.Core.Properties;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public partial class ZertifikatsListeForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components;

        public ListView listZertifikate;
        public Button cmdEntfernen;
        public Button cmdEigenschaften;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem contextEigenschaften;
        private ToolTip toolTip1;
        private ToolStripMenuItem contextStandard;
        private ToolStripMenuItem contextAktiv;
        private ToolStripMenuItem contextEntfernen;
        public ComboBox cboStandard;
        public ComboBox cboAktiv;
        private C1SuperLabel c1SuperLabel1;
        private C1SuperLabel c1SuperLabel2;
        public C1SuperLabel lblStandard;
        private C1SuperLabel c1SuperLabel4;
        public Button cmdAbbrechen;
        public Button cmdOk;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(ZertifikatsListeForm));
            this.listZertifikate = new ListView();
            this.cmdEntfernen = new Button();
            this.cmdEigenschaften = new Button();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.contextEigenschaften = new ToolStripMenuItem();
            this.contextStandard = new ToolStripMenuItem();
            this.contextAktiv = new ToolStripMenuItem();
            this.contextEntfernen = new ToolStripMenuItem();
            this.toolTip1 = new ToolTip(this.components);
            this.cboStandard = new ComboBox();
            this.cboAktiv = new ComboBox();
            this.c1SuperLabel1 = new C1SuperLabel();
            this.c1SuperLabel2 = new C1SuperLabel();
            this.lblStandard = new C1SuperLabel();
            this.c1SuperLabel4 = new C1SuperLabel();
            this.cmdAbbrechen = new Button();
            this.cmdOk = new Button();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();

            // listZertifikate
            this.listZertifikate.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listZertifikate.FullRowSelect = true;
            this.listZertifikate.Location = new Point(2, 77);
            this.listZertifikate.MultiSelect = false;
            this.listZertifikate.Name = "listZertifikate";
            this.listZertifikate.Size = new Size(624, 193);
            this.listZertifikate.TabIndex = 6;
            this.listZertifikate.UseCompatibleStateImageBehavior = false;
            this.listZertifikate.View = View.Details;
            this.listZertifikate.ColumnClick += this.listZertifikate_ColumnClick;
            this.listZertifikate.SelectedIndexChanged += this.listZertifikate_SelectedIndexChanged;
            this.listZertifikate.KeyDown += this.listZertifikate_KeyDown;
            this.listZertifikate.MouseClick += this.listZertifikate_MouseClick;
            this.listZertifikate.MouseDoubleClick += this.listZertifikate_MouseDoubleClick;

            // cmdEntfernen
            this.cmdEntfernen.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdEntfernen.DialogResult = DialogResult.Cancel;
            this.cmdEntfernen.Image = Resources.loeschenKlein;
            this.cmdEntfernen.ImageAlign = ContentAlignment.MiddleLeft;
            this.cmdEntfernen.Location = new Point(630, 121);
            this.cmdEntfernen.Name = "cmdEntfernen";
            this.cmdEntfernen.Size = new Size(113, 26);
            this.cmdEntfernen.TabIndex = 8;
            this.cmdEntfernen.Text = "     Ent&fernen...";
            this.toolTip1.SetToolTip(this.cmdEntfernen, "Das markierte Zertifikat entfernen.");
            this.cmdEntfernen.UseVisualStyleBackColor = true;
            this.cmdEntfernen.Click += this.cmdEntfernen_Click;

            // cmdEigenschaften
            this.cmdEigenschaften.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdEigenschaften.DialogResult = DialogResult.Cancel;
            this.cmdEigenschaften.Image = Resources.eigenschaftenKlein;
            this.cmdEigenschaften.ImageAlign = ContentAlignment.MiddleLeft;
            this.cmdEigenschaften.Location = new Point(630, 89);
            this.cmdEigenschaften.Name = "cmdEigenschaften";
            this.cmdEigenschaften.Size = new Size(113, 26);
            this.cmdEigenschaften.TabIndex = 7;
            this.cmdEigenschaften.Text = "     &Eigenschaften...";
            this.toolTip1.SetToolTip(this.cmdEigenschaften, "Die Eigenschaften des markierten Zertifikats anzeigen.");
            this.cmdEigenschaften.UseVisualStyleBackColor = true;
            this.cmdEigenschaften.Click += this.cmdEigenschaften_Click;

            // contextMenuStrip1
            this.contextMenuStrip1.ImageScalingSize = new Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[]
            {
                this.contextEigenschaften,
                this.contextStandard,
                this.contextAktiv,
                this.contextEntfernen
            });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(241, 108);

            // contextEigenschaften
            this.contextEigenschaften.Image = Resources.eigenschaftenKlein;
            this.contextEigenschaften.Name = "contextEigenschaften";
            this.contextEigenschaften.Size = new Size(240, 26);
            this.contextEigenschaften.Text = "Eigenschaften anzeigen";
            this.contextEigenschaften.Click += this.toolStripMenuItem1_Click;

            // contextStandard
            this.contextStandard.Image = Resources.zertifikatKleinStandard;
            this.contextStandard.Name = "contextStandard";
            this.contextStandard.Size = new Size(240, 26);
            this.contextStandard.Text = "Als Standardzertifikat festlegen";
            this.contextStandard.Click += this.contextStandard_Click;

            // contextAktiv
            this.contextAktiv.Image = Resources.zertifikatKleinAktiv;
            this.contextAktiv.Name = "contextAktiv";
            this.contextAktiv.Size = new Size(240, 26);
            this.contextAktiv.Text = "Als aktives Zertifikat festlegen";
            this.contextAktiv.Click += this.contextAktiv_Click;

            // contextEntfernen
            this.contextEntfernen.Image = Resources.loeschenKlein;
            this.contextEntfernen.Name = "contextEntfernen";
            this.contextEntfernen.Size = new Size(240, 26);
            this.contextEntfernen.Text = "Zertifikat entfernen..";
            this.contextEntfernen.Click += this.contextEntfernen_Click;

            // cboStandard
            this.cboStandard.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboStandard.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboStandard.FormattingEnabled = true;
            this.cboStandard.Location = new Point(500, 10);
            this.cboStandard.Name = "cboStandard";
            this.cboStandard.Size = new Size(126, 23);
            this.cboStandard.TabIndex = 2;
            this.toolTip1.SetToolTip(this.cboStandard, "Das Zertifikat auswählen, dass beim Programmstart immer genutzt werden soll.");

            // cboAktiv
            this.cboAktiv.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboAktiv.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboAktiv.FormattingEnabled = true;
            this.cboAktiv.Location = new Point(500, 39);
            this.cboAktiv.Name = "cboAktiv";
            this.cboAktiv.Size = new Size(126, 23);
            this.cboAktiv.TabIndex = 5;
            this.toolTip1.SetToolTip(this.cboAktiv, "Das Zertifikat auswählen, dass für die aktuelle Verarbeitung genutzt werden soll.");

            // c1SuperLabel1
            this.c1SuperLabel1.AutoSize = true;
            this.c1SuperLabel1.BackColor = Color.Transparent;
            this.c1SuperLabel1.Images.Add(new ImageEntry("zertifikatKleinStandard.png", new Bitmap(16, 16)));
            this.c1SuperLabel1.Location = new Point(377, 8);
            this.c1SuperLabel1.Name = "c1SuperLabel1";
            this.c1SuperLabel1.Size = new Size(117, 26);
            this.c1SuperLabel1.TabIndex = 1;
            this.c1SuperLabel1.Text = "<img src='res://zertifikatKleinStandard.png'> &Standardzertifikat:";
            this.c1SuperLabel1.UseMnemonic = true;

            // c1SuperLabel2
            this.c1SuperLabel2.AutoSize = true;
            this.c1SuperLabel2.BackColor = Color.Transparent;
            this.c1SuperLabel2.Images.Add(new ImageEntry("zertifikatKleinAktiv.png", new Bitmap(16, 16)));
            this.c1SuperLabel2.Location = new Point(377, 37);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new Size(113, 26);
            this.c1SuperLabel2.TabIndex = 4;
            this.c1SuperLabel2.Text = "<img src='res://zertifikatKleinAktiv.png'> &Aktives Zertifikat:";
            this.c1SuperLabel2.UseMnemonic = true;

            // lblStandard
            this.lblStandard.AutoSize = true;
            this.lblStandard.BackColor = Color.Transparent;
            this.lblStandard.Location = new Point(11, 11);
            this.lblStandard.Name = "lblStandard";
            this.lblStandard.Size = new Size(360, 21);
            this.lblStandard.TabIndex = 0;
            this.lblStandard.Text = "<b>Beim Start von dakota.ag immer folgendes Zertifikat benutzen:</b>";
            this.lblStandard.UseMnemonic = true;

            // c1SuperLabel4
            this.c1SuperLabel4.AutoSize = true;
            this.c1SuperLabel4.BackColor = Color.Transparent;
            this.c1SuperLabel4.Location = new Point(11, 40);
            this.c1SuperLabel4.Name = "c1SuperLabel4";
            this.c1SuperLabel4.Size = new Size(341, 21);
            this.c1SuperLabel4.TabIndex = 3;
            this.c1SuperLabel4.Text = "<b>Für die aktuelle Verarbeitung folgendes Zertifikat benutzen:</b>";
            this.c1SuperLabel4.UseMnemonic = true;

            // cmdAbbrechen
            this.cmdAbbrechen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdAbbrechen.DialogResult = DialogResult.Cancel;
            this.cmdAbbrechen.Location = new Point(630, 212);
            this.cmdAbbrechen.Name = "cmdAbbrechen";
            this.cmdAbbrechen.Size = new Size(113, 26);
            this.cmdAbbrechen.TabIndex = 9;
            this.cmdAbbrechen.Text = "&Abbrechen";
            this.cmdAbbrechen.UseVisualStyleBackColor = true;
            this.cmdAbbrechen.Visible = false;

            // cmdOk
            this.cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOk.DialogResult = DialogResult.OK;
            this.cmdOk.Location = new Point(630, 244);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new Size(113, 26);
            this.cmdOk.TabIndex = 10;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Visible = false;

            // ZertifikatsListeForm
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(750, 284);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cmdAbbrechen);
            this.Controls.Add(this.c1SuperLabel4);
            this.Controls.Add(this.lblStandard);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.c1SuperLabel1);
            this.Controls.Add(this.cboAktiv);
            this.Controls.Add(this.cboStandard);
            this.Controls.Add(this.cmdEigenschaften);
            this.Controls.Add(this.cmdEntfernen);
            this.Controls.Add(this.listZertifikate);
            this.Margin = new Padding(5, 6, 5, 6);
            this.Name = "ZertifikatsListeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ZertifikatsListeForm";
            this.Load += this.ZertifikatsListeForm_Load;
            this.Shown += this.ZertifikatsListeForm_Shown;
            this.ResizeEnd += this.ZertifikatsListeForm_ResizeEnd;
            this.HelpRequested += this.ZertifikatsListeForm_HelpRequested;
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
