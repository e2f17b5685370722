using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.SuperTooltip;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public partial class AntragRegistrierungPortal : Form
    {
        private IContainer components;

        public C1.Win.SuperTooltip.C1SuperLabel portalLink;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AntragRegistrierungPortal));
            this.portalLink = new C1.Win.SuperTooltip.C1SuperLabel();
            this.header = new C1.Win.SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // portalLink
            // 
            this.portalLink.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.portalLink.BackColor = Color.Transparent;
            this.portalLink.Location = new Point(12, 50);
            this.portalLink.Name = "portalLink";
            this.portalLink.Size = new Size(752, 310);
            this.portalLink.TabIndex = 10;
            this.portalLink.Text = string.Empty;
            this.portalLink.UseMnemonic = true;
            this.portalLink.LinkClicked += new C1SuperLabelLinkClickedEventHandler(this.portalLink_LinkClicked);
            // 
            // header
            // 
            this.header.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.header.BackColor = Color.Transparent;
            this.header.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.header.Location = new Point(12, 12);
            this.header.Name = "header";
            this.header.Size = new Size(653, 42);
            this.header.TabIndex = 9;
            this.header.Text = "<b>Anmeldung am SOLRATIA Registrierungsportal über Ihren Internetbrowser</b>";
            this.header.UseMnemonic = true;
            // 
            // AntragRegistrierungPortal
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.portalLink);
            this.Controls.Add(this.header);
            this.Name = "AntragRegistrierungPortal";
            this.Text = "Registrierungsportal";
            this.Shown += new System.EventHandler(this.AntragRegistrierungPortal_Shown);
            this.HelpRequested += new HelpEventHandler(this.AntragRegistrierungPortal_HelpRequested);
            this.ResumeLayout(false);
        }
    }
}
