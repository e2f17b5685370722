using System.Windows.Forms;
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

partial class StammdatenUpdateForm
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
        this.components = new System.ComponentModel.Container();
        this.lblInfo = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.cmdInternet = new C1.Win.Input.C1Button();
        this.cmdDatei = new C1.Win.Input.C1Button();
        this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
        this.cmdAbbrechen = new System.Windows.Forms.Button();
        this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.cmdInternet)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.cmdDatei)).BeginInit();
        this.SuspendLayout();
        // 
        // lblInfo
        // 
        this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.lblInfo.Location = new System.Drawing.Point(12, 40);
        this.lblInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblInfo.Name = "lblInfo";
        this.lblInfo.Size = new System.Drawing.Size(590, 54);
        this.lblInfo.TabIndex = 1;
        this.lblInfo.Text = "Aktualisieren Sie die Stammdaten über den Stammdaten-Server (empfohlen) oder " +
    "lesen Sie eine Stammdatendatei ein. Derzeit sind die Stammdaten vom 01.01.2014" +
    " installiert.";
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label1.Location = new System.Drawing.Point(12, 9);
        this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(152, 13);
        this.label1.TabIndex = 0;
        this.label1.Text = "Stammdaten aktualisieren";
        // 
        // cmdInternet
        // 
        this.cmdInternet.Icon = new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, Resources.herunterLadenKlein);
        this.cmdInternet.Location = new System.Drawing.Point(14, 115);
        this.cmdInternet.Name = "cmdInternet";
        this.cmdInternet.Size = new System.Drawing.Size(295, 32);
        this.cmdInternet.TabIndex = 2;
        this.cmdInternet.Text = "  über den &Stammdaten-Server herunterladen";
        this.cmdInternet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.toolTip1.SetToolTip(this.cmdInternet, "Die Stammdaten über den Stammdaten-Server herunterladen und aktualisieren.");
        // 
        // cmdDatei
        // 
        this.cmdDatei.Icon = new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, Resources.dateiOeffnenKlein);
        this.cmdDatei.Location = new System.Drawing.Point(384, 115);
        this.cmdDatei.Name = "cmdDatei";
        this.cmdDatei.Size = new System.Drawing.Size(206, 32);
        this.cmdDatei.TabIndex = 3;
        this.cmdDatei.Text = "Stammdatendatei &einlesen";
        this.cmdDatei.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.toolTip1.SetToolTip(this.cmdDatei, "Eine Stammdatendatei auswählen und die Stammdaten aktualisieren.");
        // 
        // openFileDialog
        // 
        this.openFileDialog.FileName = "openFileDialog1";
        this.openFileDialog.ShowReadOnly = true;
        // 
        // cmdAbbrechen
        // 
        this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdAbbrechen.Location = new System.Drawing.Point(491, 226);
        this.cmdAbbrechen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.cmdAbbrechen.Name = "cmdAbbrechen";
        this.cmdAbbrechen.Size = new System.Drawing.Size(99, 30);
        this.cmdAbbrechen.TabIndex = 4;
        this.cmdAbbrechen.Text = "&Abbrechen";
        this.cmdAbbrechen.UseVisualStyleBackColor = true;
        this.cmdAbbrechen.Visible = false;
        this.cmdAbbrechen.Click += cmdAbbrechen_Click;
        // 
        // StammdatenUpdateForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoScroll = true;
        this.BackColor = System.Drawing.Color.White;
        this.CancelButton = this.cmdAbbrechen;
        this.ClientSize = new System.Drawing.Size(632, 268);
        this.Controls.Add(this.cmdAbbrechen);
        this.Controls.Add(this.cmdDatei);
        this.Controls.Add(this.cmdInternet);
        this.Controls.Add(this.lblInfo);
        this.Controls.Add(this.label1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "StammdatenUpdateForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "StammdatenUpdate";
        this.Shown += StammdatenUpdateForm_Shown;
        this.HelpRequested += StammdatenUpdateForm_HelpRequested;
        ((System.ComponentModel.ISupportInitialize)(this.cmdInternet)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.cmdDatei)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label label1;
    public C1.Win.Input.C1Button cmdInternet;
    public C1.Win.Input.C1Button cmdDatei;
    public System.Windows.Forms.OpenFileDialog openFileDialog;
    public System.Windows.Forms.Button cmdAbbrechen;
    private System.Windows.Forms.ToolTip toolTip1;
    public System.Windows.Forms.Label lblInfo;
}
