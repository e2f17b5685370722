using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.Variante;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Views;

partial class SplashForm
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
        this.picDakota = new PictureBox();
        this.lblInfo = new Label();
        this.lblInfoMove = new Label();
        ((System.ComponentModel.ISupportInitialize)(this.picDakota)).BeginInit();
        this.SuspendLayout();
        // 
        // picDakota
        // 
        this.picDakota.Image = Resources.solratia_ag;
        this.picDakota.Location = new System.Drawing.Point(12, 1);
        this.picDakota.Name = "picDakota";
        this.picDakota.Size = new System.Drawing.Size(353, 114);
        this.picDakota.SizeMode = PictureBoxSizeMode.Zoom;
        this.picDakota.TabIndex = 15;
        this.picDakota.TabStop = false;
        // 
        // lblInfo
        // 
        this.lblInfo.AutoSize = true;
        this.lblInfo.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.lblInfo.Location = new System.Drawing.Point(10, 178);
        this.lblInfo.Name = "lblInfo";
        this.lblInfo.Size = new System.Drawing.Size(40, 15);
        this.lblInfo.TabIndex = 16;
        this.lblInfo.Text = "lblInfo";
        this.lblInfo.Visible = false;
        // 
        // lblInfoMove
        // 
        this.lblInfoMove.AutoSize = true;
        this.lblInfoMove.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.lblInfoMove.Location = new System.Drawing.Point(78, 131);
        this.lblInfoMove.Name = "lblInfoMove";
        this.lblInfoMove.Size = new System.Drawing.Size(70, 15);
        this.lblInfoMove.TabIndex = 17;
        this.lblInfoMove.Text = "lblInfoMove";
        this.lblInfoMove.Visible = false;
        // 
        // SplashForm
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new System.Drawing.Size(377, 200);
        this.Controls.Add(this.lblInfo);
        this.Controls.Add(this.lblInfoMove);
        this.Controls.Add(this.picDakota);
        this.Cursor = Cursors.AppStarting;
        this.ControlBox = false;
        this.Text = "SplashForm";
        this.FormBorderStyle = FormBorderStyle.None;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SplashForm";
        this.Paint += SplashForm_Paint;
        ((System.ComponentModel.ISupportInitialize)(this.picDakota)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion

    public PictureBox picDakota;
    public Label lblInfo;
    public Label lblInfoMove;
}
