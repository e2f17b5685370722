	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.C1Input;
	using C1.Win.C1List;
	using C1.Win.C1SuperTooltip;
	using SOLRATIA.dakota.DakotaGui.Core.Properties;
	
	namespace SOLRATIA.dakota.DakotaGui.Views
	{
		partial class RegistrierungNichtMoeglichForm
		{
			#region Felder

			private IContainer components;
			private C1PictureBox picLogo;
			public C1SuperLabel lblInfo;
			public Button cmdProxy;
			private ToolTip toolTip1;
			private Button cmdOk;

			#endregion

			#region Dispose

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

			#endregion

			#region sonstige Methode

			#region Windows Form-Designer generierter Code

			/// <summary> 
				/// Erforderliche Methode für die Designerunterstützung. 
				/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
				/// </summary>
			private void InitializeComponent()
			{
				this.components = new System.ComponentModel.Container();
				this.picLogo = new C1PictureBox();
				this.lblInfo = new C1SuperLabel();
				this.cmdProxy = new Button();
				this.cmdOk = new Button();
				this.toolTip1 = new ToolTip(this.components);
				((System.ComponentModel.ISupportInitialize) (this.picLogo)).BeginInit();
				this.SuspendLayout();
				// 
				// picLogo
				// 
				this.picLogo.BackColor = Color.White;
				this.picLogo.Cursor = Cursors.Arrow;
				this.picLogo.Image = Resources.programmInfo;
				this.picLogo.Location = new Point(14, 12);
				this.picLogo.Name = "picLogo";
				this.picLogo.Size = new Size(48, 48);
				this.picLogo.SizeMode = PictureBoxSizeMode.AutoSize;
				this.picLogo.TabIndex = 69;
				this.picLogo.TabStop = false;
				// 
				// lblInfo
				// 
				this.lblInfo.BackColor = Color.Transparent;
				this.lblInfo.Location = new Point(65, 12);
				this.lblInfo.Name = "lblInfo";
				this.lblInfo.Size = new Size(501, 180);
				this.lblInfo.TabIndex = 68;
				this.lblInfo.Text = string.Empty;
				this.lblInfo.UseMnemonic = true;
				// 
				// cmdProxy
				// 
				this.cmdProxy.BackColor = SystemColors.Control;
				this.cmdProxy.Location = new Point(453, 198);
				this.cmdProxy.Name = "cmdProxy";
				this.cmdProxy.Size = new Size(113, 26);
				this.cmdProxy.TabIndex = 67;
				this.cmdProxy.Text = "Pro&xy einstellen...";
				this.toolTip1.SetToolTip(this.cmdProxy, "Die Einstellungen für den Proxy ändern.");
				this.cmdProxy.UseVisualStyleBackColor = false;
				// 
				// cmdOk
				// 
				this.cmdOk.BackColor = SystemColors.Control;
				this.cmdOk.DialogResult = DialogResult.OK;
				this.cmdOk.Location = new Point(247, 198);
				this.cmdOk.Name = "cmdOk";
				this.cmdOk.Size = new Size(85, 26);
				this.cmdOk.TabIndex = 65;
				this.cmdOk.Text = "OK";
				this.cmdOk.UseVisualStyleBackColor = false;
				// 
				// RegistrierungNichtMoeglichForm
				// 
				this.AutoScaleDimensions = new SizeF(6F, 13F);
				this.AutoScaleMode = AutoScaleMode.Font;
				this.BackColor = Color.White;
				this.ClientSize = new Size(578, 235);
				this.Controls.Add(this.picLogo);
				this.Controls.Add(this.lblInfo);
				this.Controls.Add(this.cmdProxy);
				this.Controls.Add(this.cmdOk);
				this.FormBorderStyle = FormBorderStyle.FixedSingle;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "RegistrierungNichtMoeglichForm";
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.CenterParent;
				this.Text = "Lizenzprüfung";
				((System.ComponentModel.ISupportInitialize) (this.picLogo)).EndInit();
				this.ResumeLayout(false);
				this.PerformLayout();
			}

			#endregion

			#endregion
		}
	}
