	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.C1FlexGrid;
	
	namespace SOLRATIA.dakota.DakotaGui.Views
	{
		partial class RuckmeldungenForm
		{
			#region Felder

			private IContainer components;
			public C1FlexGrid listEintraege;
			public CheckBox chkAlle;

			#endregion

			#region Dispose

			/// <summary> 
			/// Verwendete Ressourcen bereinigen. 
			/// </summary> 
			/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
			protected override void Dispose(bool disposing)
			{
				if (disposing && (this.components != null))
				{
					this.components.Dispose();
				}
				base.Dispose(disposing);
			}

			#endregion

			#region sonstige Methode

			#region Windows Form-Designer generierter Code

			/// <summary> 
			/// Erforderliche Methode für die Designerunterstützung. 
			/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
			/// </summary>
			private void InitializeComponent()
			{
				this.listEintraege = new C1FlexGrid();
				this.chkAlle = new CheckBox();
				((System.ComponentModel.ISupportInitialize) (this.listEintraege)).BeginInit();
				this.SuspendLayout();
				// 
				// listEintraege
				// 
				this.listEintraege.AllowDragging = AllowDraggingEnum.None;
				this.listEintraege.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
				this.listEintraege.ColumnInfo = "7,0,0,0,0,95,Columns:0{Width:200;Caption:\"Kasse\";}\t1{Width:350;Caption:\"Datei\";}\t2{Width:90;Caption:\"Datum\";}\t3{Width:25;Caption:\"\";}\t4{Width:25;Caption:\"\";}\t";
				this.listEintraege.DrawMode = DrawModeEnum.OwnerDraw;
				this.listEintraege.FocusRect = FocusRectEnum.None;
				this.listEintraege.Font = new Font("Microsoft Sans Serif", 8.25F);
				this.listEintraege.Location = new Point(3, 3);
				this.listEintraege.Name = "listEintraege";
				this.listEintraege.Rows.Count = 2;
				this.listEintraege.Rows.DefaultSize = 19;
				this.listEintraege.SelectionMode = SelectionModeEnum.CellRange;
				this.listEintraege.Size = new Size(842, 282);
				this.listEintraege.StyleInfo = string.Empty;
				this.listEintraege.TabIndex = 0;
				this.listEintraege.MouseEnterCell += new RowColEventHandler(this.listEintraege_MouseEnterCell);
				this.listEintraege.OwnerDrawCell += new OwnerDrawCellEventHandler(this.listEintraege_OwnerDrawCell);
				// 
				// chkAlle
				// 
				this.chkAlle.AutoSize = true;
				this.chkAlle.Location = new Point(338, 10);
				this.chkAlle.Name = "chkAlle";
				this.chkAlle.Size = new Size(15, 14);
				this.chkAlle.TabIndex = 19;
				this.chkAlle.ThreeState = true;
				this.chkAlle.UseVisualStyleBackColor = true;
				// 
				// RuckmeldungenForm
				// 
				this.AutoScaleDimensions = new SizeF(6F, 13F);
				this.AutoScaleMode = AutoScaleMode.Font;
				this.ClientSize = new Size(847, 289);
				this.Controls.Add(this.chkAlle);
				this.Controls.Add(this.listEintraege);
				this.Name = "RuckmeldungenForm";
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.CenterParent;
				this.Text = "Rückmeldungen";
				this.HelpRequested += new HelpEventHandler(this.RuckmeldungenForm_HelpRequested);
				((System.ComponentModel.ISupportInitialize) (this.listEintraege)).EndInit();
				this.ResumeLayout(false);
				this.PerformLayout();
			}

			#endregion

			#endregion
		}
	}
