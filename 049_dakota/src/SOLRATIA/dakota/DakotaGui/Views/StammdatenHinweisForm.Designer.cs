using System;
using System.Media;
using System.Windows.Forms;
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

partial class StammdatenHinweisForm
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

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StammdatenHinweisForm));
        this.cmdNein = new System.Windows.Forms.Button();
        this.cmdJa = new System.Windows.Forms.Button();
        this.cmdEinstellungen = new System.Windows.Forms.Button();
        this.lblInfo = new C1.Win.SuperTooltip.C1SuperLabel();
        this.picLogo = new C1.Win.Input.C1PictureBox();
        this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
        this.SuspendLayout();
        // 
        // cmdNein
        // 
        this.cmdNein.BackColor = System.Drawing.SystemColors.Control;
        this.cmdNein.DialogResult = System.Windows.Forms.DialogResult.No;
        this.cmdNein.Location = new System.Drawing.Point(145, 183);
        this.cmdNein.Name = "cmdNein";
        this.cmdNein.Size = new System.Drawing.Size(85, 26);
        this.cmdNein.TabIndex = 7;
        this.cmdNein.Text = "&Nein";
        this.cmdNein.UseVisualStyleBackColor = false;
        this.cmdNein.Click += new System.EventHandler(this.cmdNein_Click);
        // 
        // cmdJa
        // 
        this.cmdJa.BackColor = System.Drawing.SystemColors.Control;
        this.cmdJa.DialogResult = System.Windows.Forms.DialogResult.Yes;
        this.cmdJa.Location = new System.Drawing.Point(50, 183);
        this.cmdJa.Name = "cmdJa";
        this.cmdJa.Size = new System.Drawing.Size(85, 26);
        this.cmdJa.TabIndex = 6;
        this.cmdJa.Text = "&Ja";
        this.cmdJa.UseVisualStyleBackColor = false;
        this.cmdJa.Click += new System.EventHandler(this.cmdJa_Click);
        // 
        // cmdEinstellungen
        // 
        this.cmdEinstellungen.BackColor = System.Drawing.SystemColors.Control;
        this.cmdEinstellungen.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.cmdEinstellungen.Location = new System.Drawing.Point(238, 183);
        this.cmdEinstellungen.Name = "cmdEinstellungen";
        this.cmdEinstellungen.Size = new System.Drawing.Size(89, 26);
        this.cmdEinstellungen.TabIndex = 8;
        this.cmdEinstellungen.Text = "&Einstellungen...";
        this.toolTip1.SetToolTip(this.cmdEinstellungen, "Die Einstellungen für das Aktualisieren der Stammdaten ändern.");
        this.cmdEinstellungen.UseVisualStyleBackColor = false;
        this.cmdEinstellungen.Click += cmdEinstellungen_Click;
        // 
        // lblInfo
        // 
        this.lblInfo.BackColor = System.Drawing.Color.Transparent;
        this.lblInfo.Location = new System.Drawing.Point(60, 10);
        this.lblInfo.Name = "lblInfo";
        this.lblInfo.Size = new System.Drawing.Size(283, 167);
        this.lblInfo.TabIndex = 9;
        this.lblInfo.Text = string.Empty;
        this.lblInfo.UseMnemonic = true;
        // 
        // picLogo
        // 
        this.picLogo.BackColor = System.Drawing.Color.White;
        this.picLogo.Cursor = System.Windows.Forms.Cursors.Arrow;
        this.picLogo.Image = Resources.programmInfo;
        this.picLogo.Location = new System.Drawing.Point(9, 10);
        this.picLogo.Name = "picLogo";
        this.picLogo.Size = new System.Drawing.Size(48, 48);
        this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.picLogo.TabIndex = 64;
        this.picLogo.TabStop = false;
        // 
        // StammdatenHinweisForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(356, 225);
        this.Controls.Add(this.picLogo);
        this.Controls.Add(this.lblInfo);
        this.Controls.Add(this.cmdEinstellungen);
        this.Controls.Add(this.cmdNein);
        this.Controls.Add(this.cmdJa);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "StammdatenHinweisForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "StammdatenHinweisForm";
        this.Shown += StammdatenHinweisForm_Shown;
        ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion

    private System.Windows.Forms.Button cmdNein;
    private System.Windows.Forms.Button cmdJa;
    public System.Windows.Forms.Button cmdEinstellungen;
    public C1.Win.SuperTooltip.C1SuperLabel lblInfo;
    private C1.Win.Input.C1PictureBox picLogo;
    private System.Windows.Forms.ToolTip toolTip1;
}
