namespace SOLRATIA.dakota.Formulare
{
    partial class KurzprotokollForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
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
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KurzprotokollForm));
            this.listProtokoll = new C1.Win.C1List.C1List();
            ((System.ComponentModel.ISupportInitialize)(this.listProtokoll)).BeginInit();
            this.SuspendLayout();
            // 
            // listProtokoll
            // 
            this.listProtokoll.AddItemSeparator = ';';
            this.listProtokoll.AllowColMove = false;
            this.listProtokoll.AllowSort = false;
            this.listProtokoll.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listProtokoll.Caption = "";
            this.listProtokoll.CellTips = C1.Win.C1List.CellTipEnum.Floating;
            this.listProtokoll.ColumnCaptionHeight = 20;
            this.listProtokoll.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
            this.listProtokoll.DeadAreaBackColor = System.Drawing.Color.White;
            this.listProtokoll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listProtokoll.Images.Add(((System.Drawing.Image)(resources.GetObject("listProtokoll.Images"))));
            this.listProtokoll.Location = new System.Drawing.Point(0, 0);
            this.listProtokoll.MatchEntryTimeout = ((long)(2000));
            this.listProtokoll.Name = "listProtokoll";
            this.listProtokoll.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.listProtokoll.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.listProtokoll.PreviewInfo.ZoomFactor = 75;
            this.listProtokoll.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("listProtokoll.PrintInfo.PageSettings")));
            this.listProtokoll.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.listProtokoll.SelectionMode = C1.Win.C1List.SelectionModeEnum.ExtendedMulti;
            this.listProtokoll.ShowHeaderCheckBox = false;
            this.listProtokoll.Size = new System.Drawing.Size(665, 298);
            this.listProtokoll.SpringMode = true;
            this.listProtokoll.TabIndex = 39;
            this.listProtokoll.Text = "c1List1";
            this.listProtokoll.FetchRowStyle += new C1.Win.C1List.FetchRowStyleEventHandler(this.listProtokoll_FetchRowStyle);
            this.listProtokoll.FetchCellStyle += new C1.Win.C1List.FetchCellStyleEventHandler(this.listProtokoll_FetchCellStyle);
            this.listProtokoll.PropBag = resources.GetString("listProtokoll.PropBag");
            // 
            // KurzprotokollForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(665, 298);
            this.Controls.Add(this.listProtokoll);
            this.Name = "KurzprotokollForm";
            this.Text = "Kurzprotokoll";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.KurzprotokollForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.listProtokoll)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public C1.Win.C1List.C1List listProtokoll;
    }
}
