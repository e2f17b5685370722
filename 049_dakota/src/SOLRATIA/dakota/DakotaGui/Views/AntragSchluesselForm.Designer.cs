using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.SuperTooltip;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public partial class AntragSchluesselForm : Form
    {
        private IContainer components;

        public C1.Win.SuperTooltip.C1SuperLabel lblInfo;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AntragSchluesselForm));
            this.lblInfo = new C1.Win.SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblInfo.BackColor = Color.Transparent;
            this.lblInfo.Location = new Point(10, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(504, 129);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = string.Empty;
            this.lblInfo.UseMnemonic = true;
            // 
            // AntragSchluesselForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(525, 243);
            this.Controls.Add(this.lblInfo);
            this.Name = "AntragSchluesselForm";
            this.Text = "AntragSchluesselForm";
            this.HelpRequested += new HelpEventHandler(this.AntragSchluesselForm_HelpRequested);
            this.ResumeLayout(false);
        }
    }
}
