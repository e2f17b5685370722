namespace Solratia.dakota.Views
{
    partial class AntragRegistrierungVorgang
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.header = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtGuid = new System.Windows.Forms.TextBox();
            this.lblId = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // header
            // 
            this.header.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.header.BackColor = System.Drawing.Color.Transparent;
            this.header.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.header.Location = new System.Drawing.Point(12, 12);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(653, 42);
            this.header.TabIndex = 10;
            this.header.Text = "<b>Geben Sie die Guid-Vorgangsnummer aus dem SOLRATIA Registrierungsportal an!</b>";
            this.header.UseMnemonic = true;
            // 
            // txtGuid
            // 
            this.txtGuid.Location = new System.Drawing.Point(148, 58);
            this.txtGuid.Name = "txtGuid";
            this.txtGuid.Size = new System.Drawing.Size(300, 20);
            this.txtGuid.TabIndex = 12;
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.BackColor = System.Drawing.Color.Transparent;
            this.lblId.Location = new System.Drawing.Point(12, 60);
            this.lblId.Name = "lblId";
            this.lblId.Size = new System.Drawing.Size(95, 19);
            this.lblId.TabIndex = 11;
            this.lblId.Text = "Guid-&Vorgangsnummer<font color='red'>*</font>:";
            this.lblId.UseMnemonic = true;
            // 
            // AntragRegistrierungVorgang
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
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
