using Solratia.dakota;

namespace Solratia.dakota.Views
{
  partial class ErgebnisDateienForm
  {
    private System.ComponentModel.IContainer components = null;
    public System.Windows.Forms.CheckBox chkAlle;
    public C1.Win.C1FlexGrid.C1FlexGrid listEintraege;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErgebnisDateienForm));
      this.chkAlle = new System.Windows.Forms.CheckBox();
      this.listEintraege = new C1.Win.C1FlexGrid.C1FlexGrid();
      ((System.ComponentModel.ISupportInitialize)(this.listEintraege)).BeginInit();
      this.SuspendLayout();
      // 
      // chkAlle
      // 
      this.chkAlle.AutoSize = true;
      this.chkAlle.Location = new System.Drawing.Point(345, 145);
      this.chkAlle.Name = "chkAlle";
      this.chkAlle.Size = new System.Drawing.Size(15, 14);
      this.chkAlle.TabIndex = 21;
      this.chkAlle.ThreeState = true;
      this.chkAlle.UseVisualStyleBackColor = true;
      // 
      // listEintraege
      // 
      this.listEintraege.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.listEintraege.ColumnInfo = resources.GetString("listEintraege.ColumnInfo");
      this.listEintraege.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.listEintraege.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
      this.listEintraege.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.listEintraege.Location = new System.Drawing.Point(3, 3);
      this.listEintraege.Name = "listEintraege";
      this.listEintraege.Rows.Count = 2;
      this.listEintraege.Rows.DefaultSize = 19;
      this.listEintraege.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
      this.listEintraege.Size = new System.Drawing.Size(681, 332);
      this.listEintraege.StyleInfo = resources.GetString("listEintraege.StyleInfo");
      this.listEintraege.TabIndex = 20;
      this.listEintraege.MouseEnterCell += new C1.Win.C1FlexGrid.RowColEventHandler(this.listEintraege_MouseEnterCell);
      this.listEintraege.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.listEintraege_OwnerDrawCell);
      // 
      // ErgebnisDateienForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(686, 340);
      this.Controls.Add(this.chkAlle);
      this.Controls.Add(this.listEintraege);
      this.Name = "ErgebnisDateienForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ErgebnisDateienForm";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ErgebnisDateienForm_HelpRequested);
      ((System.ComponentModel.ISupportInitialize)(this.listEintraege)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
