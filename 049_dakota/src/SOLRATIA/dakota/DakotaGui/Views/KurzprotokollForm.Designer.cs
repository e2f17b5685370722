using C1.Win.List;

namespace SOLRATIA.dakota.DakotaGui.Views;

partial class KurzprotokollForm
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(KurzprotokollForm));
            this.listProtokoll = new C1.Win.List.C1List();
            ((System.ComponentModel.ISupportInitialize)this.listProtokoll)
            .BeginInit();
            this.SuspendLayout();
            // 
            // listProtokoll
            // 
            this.listProtokoll.AllowColMove = false;
            this.listProtokoll.AllowSort = false;
            this.listProtokoll.Caption = "";
            this.listProtokoll.CellTips = C1.Win.List.CellTipEnum.Floating;
            this.listProtokoll.DataMode = C1.Win.List.DataModeEnum.AddItem;
            this.listProtokoll.DeadAreaBackColor = System.Drawing.Color.White;
            this.listProtokoll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listProtokoll.Location = new System.Drawing.Point(0, 0);
            this.listProtokoll.MatchEntryTimeout = ((long)(2000));
            this.listProtokoll.Name = "listProtokoll";
            this.listProtokoll.PreviewInfo.Caption = "DruckVorschau Fenster";
            this.listProtokoll.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.listProtokoll.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.listProtokoll.PreviewInfo.ZoomFactor = 75D;
            this.listProtokoll.PropBag = string.Empty;
            this.listProtokoll.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.listProtokoll.SelectionMode = C1.Win.List.SelectionModeEnum.MultiExtended;
            this.listProtokoll.Size = new System.Drawing.Size(634, 297);
            this.listProtokoll.SpringMode = true;
            this.listProtokoll.TabIndex = 1;
            this.listProtokoll.Text = "c1List1";
            this.listProtokoll.FetchRowStyle += new C1.Win.List.FetchRowStyleEventHandler(this.listProtokoll_FetchRowStyle);
            this.listProtokoll.FetchCellStyle += new C1.Win.List.FetchCellStyleEventHandler(this.listProtokoll_FetchCellStyle);
            // 
            // KurzprotokollForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(665, 298);
            this.Controls.Add(this.listProtokoll);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "KurzprotokollForm";
            this.Text = "Kurzprotokoll";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.KurzprotokollForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)this.listProtokoll)
            .EndInit();
            this.ResumeLayout(false);

    }

    #endregion

    public C1.Win.List.C1List listProtokoll;
}
