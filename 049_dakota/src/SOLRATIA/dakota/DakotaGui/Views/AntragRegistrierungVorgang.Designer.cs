using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.SuperTooltip;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public partial class AntragRegistrierungVorgang : Form
    {
        private IContainer components;

        public System.Windows.Forms.TextBox txtGuid;

        public C1.Win.SuperTooltip.C1SuperLabel lblId;

        public C1.Win.SuperTooltip.C1SuperLabel header;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.header = new C1.Win.SuperTooltip.C1SuperLabel();
            this.txtGuid = new System.Windows.Forms.TextBox();
            this.lblId = new C1.Win.SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // header
            // 
            this.header.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.header.BackColor = Color.Transparent;
            this.header.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.header.Location = new Point(12, 12);
            this.header.Name = "header";
            this.header.Size = new Size(653, 42);
            this.header.TabIndex = 10;
            this.header.Text = "<b>Geben Sie die Guid-Vorgangsnummer aus dem SOLRATIA Registrierungsportal an!</b>";
            this.header.UseMnemonic = true;
            // 
            // txtGuid
            // 
            this.txtGuid.Location = new Point(148, 58);
            this.txtGuid.Name = "txtGuid";
            this.txtGuid.Size = new Size(300, 20);
            this.txtGuid.TabIndex = 12;
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.BackColor = Color.Transparent;
            this.lblId.Location = new Point(12, 60);
            this.lblId.Name = "lblId";
            this.lblId.Size = new Size(95, 19);
            this.lblId.TabIndex = 11;
            this.lblId.Text = "Guid-&Vorgangsnummer<font color='red'>*</font>:";
            this.lblId.UseMnemonic = true;
            // 
            // AntragRegistrierungVorgang
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.txtGuid);
            this.Controls.Add(this.lblId);
            this.Controls.Add(this.header);
            this.Name = "AntragRegistrierungVorgang";
            this.Text = "AntragRegistrierungVorgang";
            this.Shown += new System.EventHandler(this.AntragRegistrierungVorgang_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
