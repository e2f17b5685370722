	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.C1SuperTooltip;
	
	namespace SOLRATIA.dakota.DakotaGui.Views
	{
		partial class SendearchivForm
		{
			#region Felder

			private IContainer components;
			public C1SuperLabel lblInfo;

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
				this.lblInfo = new C1SuperLabel();
				this.SuspendLayout();
				// 
				// lblInfo
				// 
				this.lblInfo.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
				this.lblInfo.BackColor = Color.White;
				this.lblInfo.Location = new Point(10, 10);
				this.lblInfo.Name = "lblInfo";
				this.lblInfo.Size = new Size(263, 241);
				this.lblInfo.TabIndex = 0;
				this.lblInfo.Text = "c1SuperLabel1";
				this.lblInfo.UseMnemonic = true;
				// 
				// SendearchivForm
				// 
				this.AutoScaleDimensions = new SizeF(6F, 13F);
				this.AutoScaleMode = AutoScaleMode.Font;
				this.ClientSize = new Size(284, 262);
				this.Controls.Add(this.lblInfo);
				this.Name = "SendearchivForm";
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.CenterParent;
				this.Text = "SendearchivAnzeigenForm";
				this.HelpRequested += new HelpEventHandler(this.SendearchivForm_HelpRequested);
				this.ResumeLayout(false);
			}

			#endregion

			#endregion
		}
	}
