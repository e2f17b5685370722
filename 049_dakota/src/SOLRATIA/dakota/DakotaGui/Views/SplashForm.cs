/*
 * Splash window showing the variant's image and a status line: each status text passed to
 * SetInfoText pushes the previous text into a second label, which slides up toward the picture
 * while fading from black to the white background. The animation blocks the calling thread, so
 * repainting relies on explicit Update calls rather than the message loop.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

public partial class SplashForm : Form
{
    public SplashForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);

        FormularHelper = formularHelper;

        InitializeComponent();

        FormularHelper.SystemZeichenSatzSetzen(this);

        this.SetVarianteIcon(variante);
        // Replaces the image set in the designer with the variant's bitmap.
        picDakota.Image = variante.GetBitmap();
    }

    private FormularHelper FormularHelper { get; }

    public void SetInfoText(string info)
    {
        // The new info is assigned only while the label already holds non-blank text; otherwise
        // only the repaint below happens.
        if (String.IsNullOrWhiteSpace(lblInfo.Text) == false)
        {
            lblInfoMove.Text = lblInfo.Text;
            lblInfo.Text = info;
            this.BringToFront();
            MoveLabel();
        }
        this.Update();
    }
    private void MoveLabel()
    {
        lblInfoMove.Location = lblInfo.Location;
        lblInfoMove.Visible = true;

        Color color = Color.Black;
        Color backColor = Color.White;

        // With the designer values, from = 178 - 15 = 163, to = 114 - 1 = 113, and diff = 50; a
        // non-positive diff skips the animation and leaves the moving label visible at the info
        // position.
        int from = lblInfo.Top - lblInfo.Height;
        int to = picDakota.Height - picDakota.Top;
        int diff = from - to;
        if (diff <= 0)
        {
            return;
        }

        // Per-pixel colour steps: black minus white gives -255 / 50 = -5.1 for R, G and B and 0
        // for alpha, so subtracting them each frame raises the channels toward white.
        float stpA = (float)(color.A - backColor.A) / diff;
        float stpR = (float)(color.R - backColor.R) / diff;
        float stpG = (float)(color.G - backColor.G) / diff;
        float stpB = (float)(color.B - backColor.B) / diff;

        float a = color.A;
        float r = color.R;
        float g = color.G;
        float b = color.B;

        lblInfoMove.ForeColor = lblInfo.ForeColor;

        // Moves 3 pixels per frame (163, 160, ... 115: 17 frames of 10 ms), with the channels
        // clamped to 0..255; Update repaints the label at once because the message loop is blocked
        // here.
        for (int j = from; j >= to; j -= 3)
        {
            lblInfoMove.Location = new Point(lblInfoMove.Location.X, j);
            lblInfoMove.ForeColor = Color.FromArgb((int)Math.Clamp(a, 0, 255), (int)Math.Clamp(r, 0, 255), (int)Math.Clamp(g, 0, 255), (int)Math.Clamp(b, 0, 255));
            a -= stpA;
            r -= stpR;
            g -= stpG;
            b -= stpB;
            lblInfoMove.Update();
            Thread.Sleep(10);
        }

    }
    private void SplashForm_Paint(object sender, PaintEventArgs e)
    {
        // The form has no border style, so a flat 3D frame is drawn around the client area.
        ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, Border3DStyle.Flat);
    }
}
