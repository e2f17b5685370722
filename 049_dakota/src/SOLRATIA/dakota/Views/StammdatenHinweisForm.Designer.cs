	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.C1Input;
	using C1.Win.C1List;
	using C1.Win.C1SuperTooltip;
	using Solratia.dakota.Properties;
	
	namespace Solratia.dakota.Views
	{
		partial class StammdatenHinweisForm
		{
			#region Felder

			private IContainer components;
			private Button cmdNein;
			private Button cmdJa;
			public Button cmdEinstellungen;
			public C1SuperLabel lblInfo;
			private C1PictureBox picLogo;
			private ToolTip toolTip1;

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
				var resources = new ComponentResourceManager(typeof(StammdatenHinweisForm));
				this.cmdNein = new Button();
				this.cmdJa = new Button();
				this.cmdEinstellungen = new Button();
				this.lblInfo = new C1SuperLabel();
				this.picLogo = new C1PictureBox();
				this.toolTip1 = new ToolTip(this.components);
				((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
				this.SuspendLayout();
				// 
				// cmdNein
				// 
				this.cmdNein.BackColor = SystemColors.Control;
				this.cmdNein.DialogResult = DialogResult.No;
				this.cmdNein.Location = new Point(145, 183);
				this.cmdNein.Name = "cmdNein";
				this.cmdNein.Size = new Size(85, 26);
				this.cmdNein.TabIndex = 7;
				this.cmdNein.Text = "&Nein";
				this.cmdNein.UseVisualStyleBackColor = false;
				this.cmdNein.Click += new System.EventHandler(this.cmdNein_Click);
				// 
				// cmdJa
				// 
				this.cmdJa.BackColor = SystemColors.Control;
				this.cmdJa.DialogResult = DialogResult.Yes;
				this.cmdJa.Location = new Point(50, 183);
				this.cmdJa.Name = "cmdJa";
				this.cmdJa.Size = new Size(85, 26);
				this.cmdJa.TabIndex = 6;
				this.cmdJa.Text = "&Ja";
				this.cmdJa.UseVisualStyleBackColor = false;
				this.cmdJa.Click += new System.EventHandler(this.cmdJa_Click);
				// 
				// cmdEinstellungen
				// 
				this.cmdEinstellungen.BackColor = SystemColors.Control;
				this.cmdEinstellungen.DialogResult = DialogResult.OK;
				this.cmdEinstellungen.Location = new Point(238, 183);
				this.cmdEinstellungen.Name = "cmdEinstellungen";
				this.cmdEinstellungen.Size = new Size(89, 26);
				this.cmdEinstellungen.TabIndex = 8;
				this.cmdEinstellungen.Text = "&Einstellungen...";
				this.toolTip1.SetToolTip(this.cmdEinstellungen, "Die Einstellungen für das Aktualisieren der Stammdaten ändern.");
				this.cmdEinstellungen.UseVisualStyleBackColor = false;
				this.cmdEinstellungen.Click += new System.EventHandler(this.cmdEinstellungen_Click);
				// 
				// lblInfo
				// 
				this.lblInfo.BackColor = Color.Transparent;
				this.lblInfo.Location = new Point(60, 10);
				this.lblInfo.Name = "lblInfo";
				this.lblInfo.Size = new Size(283, 167);
				this.lblInfo.TabIndex = 9;
				this.lblInfo.Text = resources.GetString("lblInfo.Text");
				this.lblInfo.UseMnemonic = true;
				// 
				// picLogo
				// 
				this.picLogo.BackColor = Color.White;
				this.picLogo.Cursor = Cursors.Arrow;
				this.picLogo.Image = global::Solratia.dakota.Properties.Resources.programmInfo;
				this.picLogo.Location = new Point(9, 10);
				this.picLogo.Name = "picLogo";
				this.picLogo.Size = new Size(48, 48);
				this.picLogo.SizeMode = PictureBoxSizeMode.AutoSize;
				this.picLogo.TabIndex = 64;
				this.picLogo.TabStop = false;
				// 
				// StammdatenHinweisForm
				// 
				this.AutoScaleDimensions = new SizeF(6F, 13F);
				this.AutoScaleMode = AutoScaleMode.Font;
				this.BackColor = Color.White;
				this.ClientSize = new Size(356, 225);
				this.Controls.Add(this.picLogo);
				this.Controls.Add(this.lblInfo);
				this.Controls.Add(this.cmdEinstellungen);
				this.Controls.Add(this.cmdNein);
				this.Controls.Add(this.cmdJa);
				this.FormBorderStyle = FormBorderStyle.FixedSingle;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "StammdatenHinweisForm";
				this.StartPosition = FormStartPosition.CenterParent;
				this.Text = "StammdatenHinweisForm";
				this.Shown += new System.EventHandler(this.StammdatenHinweisForm_Shown);
				((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
				this.ResumeLayout(false);
				this.PerformLayout();
			}

			#endregion

			#endregion
		}
	}
