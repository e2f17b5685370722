/*
 * Shows a borderless, centered splash window whose logo and icon depend on the program variant.
 * The constructor picks those resources. MoveLabel, when called outside a remote desktop session,
 * slides a visible copy of the hidden info label upward toward the logo while its text color steps
 * from black toward white. The Paint handler draws the frame the borderless window lacks.
 */
using Solratia.dakota.Properties;

namespace Solratia.dakota.Views
{
  using Solratia.dakota.FunktionenCore;

  using System;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Class that allows a user-defined splash window to be shown while an applicationis loading.
  /// </summary>
  public class SplashForm : Form
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SplashForm" /> class.
    /// Constructs and initializes a splash screen to display program information
    /// while the program loads.
    /// </summary>
    public SplashForm()
    {
      Formular.SystemZeichenSatzSetzen(this);

      this.InitializeComponent();

      // The designer loads the AG image. Here icon and picture are replaced by the variant's pair,
      // with the LE resources for every variant other than AG.
      this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AG ? Resources.solratia_ag_icon : Resources.solratia_le_icon;

      Bitmap bitmap = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AG ? Resources.solratia_ag : Resources.solratia_le;

      this.picDakota.Image = bitmap;
    }

    /// <summary>
    /// Moves the copyright info.
    /// </summary>
    public void MoveLabel()
    {
      /* Move copyright label when no remote connection */
      if (!SystemInformation.TerminalServerSession)
      {
        this.lblInfoMove.Location = this.lblInfo.Location;
        this.lblInfoMove.Visible = true;

        // Farbe setzen
        Color colorStart = Color.Black;
        Color colorEnde = Color.White;

        // Distance the color change is spread over. With the designer sizes it is (178 - 15) - 114
        // - 1 = 48. A value of zero makes the decimal divisions below throw DivideByZeroException.
        int defsplash = (this.lblInfo.Top - this.lblInfo.Height) - this.picDakota.Height - this.picDakota.Top;

        // Per-pass change of each channel is start minus end. Alpha is 255 - 255 = 0, so the label
        // stays opaque. Each color channel gets (0 - 255) / 48 = -5.3125, which the loop
        // subtracts, so the channels rise.
        decimal alphaValue = ((decimal)colorStart.A - colorEnde.A) / defsplash;
        decimal redStep = ((decimal)colorStart.R - colorEnde.R) / defsplash;
        // blueStep comes from the green channel and greenStep from the blue one. tempValue3
        // carries green and tempValue2 blue, so each step still meets its own channel in FromArgb.
        decimal blueStep = ((decimal)colorStart.G - colorEnde.G) / defsplash;
        decimal greenStep = ((decimal)colorStart.B - colorEnde.B) / defsplash;

        decimal tempValue0 = colorStart.A;
        decimal tempValue1 = colorStart.R;
        decimal tempValue2 = colorStart.B;
        decimal tempValue3 = colorStart.G;

        this.lblInfoMove.ForeColor = this.lblInfo.ForeColor;

        // Moves up 3 pixels per pass, from lblInfo.Top - lblInfo.Height down to picDakota.Height -
        // picDakota.Top. With the designer sizes that is 17 passes (163, 160, … 115), so the last
        // color drawn is (85, 85, 85).
        for (int i = this.lblInfo.Top - this.lblInfo.Height; i >= this.picDakota.Height - this.picDakota.Top; i -= 3)
        {
          this.lblInfoMove.Location = new Point(this.lblInfoMove.Location.X, i);

          // The color is set before the values advance, so the first pass shows plain black.
          // Convert.ToInt32 rounds each decimal to the nearest integer.
          this.lblInfoMove.ForeColor = Color.FromArgb(Convert.ToInt32(tempValue0), Convert.ToInt32(tempValue1), Convert.ToInt32(tempValue3), Convert.ToInt32(tempValue2));
          tempValue0 = tempValue0 - alphaValue;
          /* Max 255 */
          tempValue1 = tempValue1 - redStep;
          if (tempValue1 > 255)
          {
            tempValue1 = Convert.ToInt32(255);
          }

          /* Max 255 */
          tempValue3 = tempValue3 - blueStep;
          if (tempValue3 > 255)
          {
            tempValue3 = Convert.ToInt32(255);
          }

          /* Max 255 */
          tempValue2 = tempValue2 - greenStep;
          if (tempValue2 > 255)
          {
            tempValue2 = Convert.ToInt32(255);
          }

          // The loop blocks the UI thread, so Update paints each new position before the 10 ms
          // pause. Without it only the final state would appear.
          this.Update();
          System.Threading.Thread.Sleep(10);
        }
      }
    }

    #region MANAGE-FORM-BORDER

    private void SplashForm_Paint(object sender, PaintEventArgs e)
    {
      // Draws a flat frame around the client area, since FormBorderStyle is None.
      ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, Border3DStyle.Flat);
    }

    #endregion

    #region LIFECYCLE

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposes; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region VISUAL-COMPONENTS

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.picDakota = new System.Windows.Forms.PictureBox();
      this.lblInfo = new System.Windows.Forms.Label();
      this.lblInfoMove = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.picDakota)).BeginInit();
      this.SuspendLayout();
      // 
      // picDakota
      // 
      this.picDakota.Image = global::Solratia.dakota.Properties.Resources.solratia_ag;
      this.picDakota.Location = new System.Drawing.Point(12, 1);
      this.picDakota.Name = "picDakota";
      this.picDakota.Size = new System.Drawing.Size(353, 114);
      this.picDakota.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.picDakota.TabIndex = 15;
      this.picDakota.TabStop = false;
      // 
      // lblInfo
      // 
      this.lblInfo.AutoSize = true;
      this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
      this.lblInfoMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblInfoMove.Location = new System.Drawing.Point(78, 131);
      this.lblInfoMove.Name = "lblInfoMove";
      this.lblInfoMove.Size = new System.Drawing.Size(70, 15);
      this.lblInfoMove.TabIndex = 17;
      this.lblInfoMove.Text = "lblInfoMove";
      this.lblInfoMove.Visible = false;
      // 
      // SplashForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(377, 200);
      this.ControlBox = false;
      this.Controls.Add(this.lblInfo);
      this.Controls.Add(this.lblInfoMove);
      this.Controls.Add(this.picDakota);
      this.Cursor = System.Windows.Forms.Cursors.AppStarting;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SplashForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "SplashForm";
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.SplashForm_Paint);
      ((System.ComponentModel.ISupportInitialize)(this.picDakota)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The picture.
    /// </summary>
    public System.Windows.Forms.PictureBox picDakota;

    /// <summary>
    /// The info.
    /// </summary>
    public System.Windows.Forms.Label lblInfo;

    /// <summary>
    /// The info move.
    /// </summary>
    public System.Windows.Forms.Label lblInfoMove;
    
    #endregion
  }
}
