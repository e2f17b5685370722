namespace SOLRATIA.dakota.DakotaGui.Views
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class ErgebnisDateienForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
#pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
        private IContainer components;
#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        [Browsable(false)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErgebnisDateienForm));
            this.chkAlle = new System.Windows.Forms.CheckBox();
            this.listEintraege = new C1.Win.FlexGrid.C1FlexGrid();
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
            this.listEintraege.AllowDragging = C1.Win.FlexGrid.AllowDraggingEnum.None;
            this.listEintraege.ColumnInfo = "6,0,0,0,0,95,Columns:0{Width:450;Caption:\"Datei\";}\t1{Width:90;Caption:\"Datum\";}\t2{Width:25;Caption:\"\";}\t3{Width:25;Caption:\"\";}\t";
            this.listEintraege.DrawMode = C1.Win.FlexGrid.DrawModeEnum.OwnerDraw;
            this.listEintraege.FocusRect = C1.Win.FlexGrid.FocusRectEnum.None;
            this.listEintraege.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.listEintraege.Location = new System.Drawing.Point(3, 3);
            this.listEintraege.Name = "listEintraege";
            this.listEintraege.Rows.Count = 2;
            this.listEintraege.Rows.DefaultSize = 19;
            this.listEintraege.SelectionMode = C1.Win.FlexGrid.SelectionModeEnum.Row;
            this.listEintraege.Size = new System.Drawing.Size(681, 332);
            this.listEintraege.StyleInfo = string.Empty;
            this.listEintraege.TabIndex = 20;
            this.listEintraege.MouseEnterCell += new C1.Win.FlexGrid.RowColEventHandler(this.listEintraege_MouseEnterCell);
            this.listEintraege.OwnerDrawCell += new C1.Win.FlexGrid.OwnerDrawCellEventHandler(this.listEintraege_OwnerDrawCell);
            // 
            // ErgebnisDateienForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(686, 340);
            this.Controls.Add(this.chkAlle);
            this.Controls.Add(this.listEintraege);
            this.Name = "ErgebnisDateienForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ErgebnisDateienForm";
            this.HelpRequested += new HelpEventHandler(this.ErgebnisDateienForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.listEintraege)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// chkAlle
        /// </summary>
        public CheckBox chkAlle;
        /// <summary>
        /// listEintraege
        /// </summary>
        public C1.Win.FlexGrid.C1FlexGrid listEintraege;
    }
}
