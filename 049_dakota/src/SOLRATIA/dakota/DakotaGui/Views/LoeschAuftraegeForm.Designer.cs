using C1.Win.FlexGrid;

namespace SOLRATIA.dakota.DakotaGui.Views;

partial class LoeschAuftraegeForm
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LoeschAuftraegeForm));
            this.listEintraege = new C1.Win.FlexGrid.C1FlexGrid();
            this.chkAlle = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)this.listEintraege)
            .BeginInit();
            this.SuspendLayout();
            // 
            // listEintraege
            // 
            this.listEintraege.AllowDragging = C1.Win.FlexGrid.AllowDraggingEnum.None;
            this.listEintraege.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listEintraege.ColumnInfo = "6,0,0,0,0,95,Columns:0{Width:500;Caption:\"Datei\";}\t1{Width:90;Caption:\"Datum\";}\t2{Width:25;Caption:\"\";}\t3{Width:25;Caption:\"\";}\t";
            this.listEintraege.DrawMode = C1.Win.FlexGrid.DrawModeEnum.OwnerDraw;
            this.listEintraege.FocusRect = C1.Win.FlexGrid.FocusRectEnum.None;
            this.listEintraege.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.listEintraege.Location = new System.Drawing.Point(3, 2);
            this.listEintraege.Name = "listEintraege";
            this.listEintraege.Rows.Count = 2;
            this.listEintraege.Rows.DefaultSize = 19;
            this.listEintraege.SelectionMode = C1.Win.FlexGrid.SelectionModeEnum.Row;
            this.listEintraege.Size = new System.Drawing.Size(840, 377);
            this.listEintraege.StyleInfo = string.Empty;
            this.listEintraege.TabIndex = 21;
            this.listEintraege.MouseEnterCell += new C1.Win.FlexGrid.RowColEventHandler(this.listEintraege_MouseEnterCell);
            this.listEintraege.OwnerDrawCell += new C1.Win.FlexGrid.OwnerDrawCellEventHandler(this.listEintraege_OwnerDrawCell);
            // 
            // chkAlle
            // 
            this.chkAlle.AutoSize = true;
            this.chkAlle.Location = new System.Drawing.Point(334, 170);
            this.chkAlle.Name = "chkAlle";
            this.chkAlle.Size = new System.Drawing.Size(15, 14);
            this.chkAlle.TabIndex = 22;
            this.chkAlle.UseVisualStyleBackColor = true;
            // 
            // LoeschAuftraegeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(843, 381);
            this.Controls.Add(this.chkAlle);
            this.Controls.Add(this.listEintraege);
            this.Name = "LoeschAuftraegeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LoeschAuftraegeForm";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LoeschAuftraegeForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)this.listEintraege)
            .EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    public C1.Win.FlexGrid.C1FlexGrid listEintraege;
    public System.Windows.Forms.CheckBox chkAlle;
}
