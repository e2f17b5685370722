/*
 * A settings dialog offers four mutually exclusive ways to send encrypted data: direct mail, the
 * default mail program, directory output and FTP. The caller can preset one option and read the
 * public radio buttons after closing. Each radio button's CheckedChanged handler passes itself to
 * SetzeOption, which clears the other three. When the form is shown, focus moves to the preset
 * choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;

namespace SOLRATIA.dakota.Formulare
{
  public class VersandArtLeForm : Form
  {
    private IContainer components;
    private Label label4;
    private Label label3;
    private Label label2;
    public RadioButton optVerzeichnisAusgabe;
    public RadioButton optMapi;
    public RadioButton optSmtp;
    public RadioButton optFtp;
    public Label lblFtp;
    private C1SuperLabel c1SuperLabel1;

    public bool DialogModus { private get; set; }

    public VersandArtLeForm()
    {
      Formular.SystemZeichenSatzSetzen(this);

      InitializeComponent();

      // The DakotaAgLe variant gets the AG icon; every other variant gets the LE icon.
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaAgLe
        ? Properties.Resources.solratia_ag_icon
        : Properties.Resources.solratia_le_icon;
    }

    /// <summary>
    /// Acts only when the sender has just become checked. Setting the other buttons to false raises
    /// their own CheckedChanged events. Those calls arrive here with Checked false, match no branch
    /// and return, so the clearing does not loop.
    /// </summary>
    private void SetzeOption(object sender)
    {
      if (sender == optSmtp && optSmtp.Checked)
      {
        optMapi.Checked = false;
        optVerzeichnisAusgabe.Checked = false;
        optFtp.Checked = false;
      }
      else
      {
        if (sender == optMapi && optMapi.Checked)
        {
          optSmtp.Checked = false;
          optVerzeichnisAusgabe.Checked = false;
          optFtp.Checked = false;
        }
        else
        {
          if (sender == optVerzeichnisAusgabe && optVerzeichnisAusgabe.Checked)
          {
            optSmtp.Checked = false;
            optMapi.Checked = false;
            optFtp.Checked = false;
          }
          else
          {
            if (sender == optFtp && optFtp.Checked)
            {
              optSmtp.Checked = false;
              optMapi.Checked = false;
              optVerzeichnisAusgabe.Checked = false;
            }
          }
        }
      }
    }

    private void optSmtp_CheckedChanged(object sender, EventArgs e)
    {
      SetzeOption(sender);
    }

    private void optMapi_CheckedChanged(object sender, EventArgs e)
    {
      SetzeOption(sender);
    }

    private void optVerzeichnisAusgabe_CheckedChanged(object sender, EventArgs e)
    {
      SetzeOption(sender);
    }

    private void optFtp_CheckedChanged(object sender, EventArgs e)
    {
      SetzeOption(sender);
    }

    /// <summary>
    /// Gives keyboard focus to whichever option the caller preset. If several are checked, the last
    /// test that matches wins, so FTP beats directory output.
    /// </summary>
    private void VersandArtLeForm_Shown(object sender, EventArgs e)
    {
      if (optSmtp.Checked) { optSmtp.Select(); }
      if (optMapi.Checked) { optMapi.Select(); }
      if (optVerzeichnisAusgabe.Checked) { optVerzeichnisAusgabe.Select(); }
      if (optFtp.Checked) { optFtp.Select(); }
    }

    /// <summary>
    /// Releases only the designer's component container and then the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(VersandArtLeForm));
      label4 = new Label();
      label3 = new Label();
      label2 = new Label();
      optVerzeichnisAusgabe = new RadioButton();
      optMapi = new RadioButton();
      optSmtp = new RadioButton();
      lblFtp = new Label();
      optFtp = new RadioButton();
      c1SuperLabel1 = new C1SuperLabel();
      SuspendLayout();
      //
      // label4
      //
      label4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      label4.Location = new Point(23, 250);
      label4.Name = "label4";
      label4.Size = new Size(478, 39);
      label4.TabIndex = 6;
      label4.Text = resources.GetString("label4.Text");
      //
      // label3
      //
      label3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      label3.Location = new Point(23, 172);
      label3.Name = "label3";
      label3.Size = new Size(478, 34);
      label3.TabIndex = 4;
      label3.Text = "Die verschlüsselten Dateien werden als E-Mail in den Postausgang Ihres E-Mail-Standardprogramms abgelegt und können von dort aus z.B. mit Outlook versandt werden.";
      //
      // label2
      //
      label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      label2.Location = new Point(23, 94);
      label2.Name = "label2";
      label2.Size = new Size(478, 34);
      label2.TabIndex = 2;
      label2.Text = "Die verschlüsselten Dateien werden ohne Verwendung eines E-Mail-Programms direkt über das Internet versandt. dakota.le benötigt hierzu weitere Angaben zu Ihrem Postfach.";
      //
      // optVerzeichnisAusgabe
      //
      optVerzeichnisAusgabe.AutoSize = true;
      optVerzeichnisAusgabe.Location = new Point(7, 222);
      optVerzeichnisAusgabe.Name = "optVerzeichnisAusgabe";
      optVerzeichnisAusgabe.Size = new Size(120, 17);
      optVerzeichnisAusgabe.TabIndex = 5;
      optVerzeichnisAusgabe.TabStop = true;
      optVerzeichnisAusgabe.Text = "&Verzeichnisausgabe";
      optVerzeichnisAusgabe.UseVisualStyleBackColor = true;
      optVerzeichnisAusgabe.CheckedChanged += optVerzeichnisAusgabe_CheckedChanged;
      //
      // optMapi
      //
      optMapi.AutoSize = true;
      optMapi.Location = new Point(7, 144);
      optMapi.Name = "optMapi";
      optMapi.Size = new Size(146, 17);
      optMapi.TabIndex = 3;
      optMapi.TabStop = true;
      optMapi.Text = "E-Mail &Standardprogramm";
      optMapi.UseVisualStyleBackColor = true;
      optMapi.CheckedChanged += optMapi_CheckedChanged;
      //
      // optSmtp
      //
      optSmtp.AutoSize = true;
      optSmtp.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      optSmtp.Location = new Point(7, 66);
      optSmtp.Name = "optSmtp";
      optSmtp.Size = new Size(173, 17);
      optSmtp.TabIndex = 1;
      optSmtp.TabStop = true;
      optSmtp.Text = "&dakota E-Mail (empfohlen)";
      optSmtp.UseVisualStyleBackColor = true;
      optSmtp.CheckedChanged += optSmtp_CheckedChanged;
      //
      // lblFtp
      //
      lblFtp.AutoSize = true;
      lblFtp.Location = new Point(23, 328);
      lblFtp.Name = "lblFtp";
      lblFtp.Size = new Size(275, 13);
      lblFtp.TabIndex = 8;
      lblFtp.Text = "Die verschlüsselten Dateien werden per FTP übertragen.";
      //
      // optFtp
      //
      optFtp.AutoSize = true;
      optFtp.Location = new Point(7, 300);
      optFtp.Name = "optFtp";
      optFtp.Size = new Size(45, 17);
      optFtp.TabIndex = 7;
      optFtp.TabStop = true;
      optFtp.Text = "&FTP";
      optFtp.UseVisualStyleBackColor = true;
      optFtp.CheckedChanged += optFtp_CheckedChanged;
      //
      // c1SuperLabel1
      //
      c1SuperLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      c1SuperLabel1.BackColor = Color.Transparent;
      c1SuperLabel1.Location = new Point(10, 8);
      c1SuperLabel1.Name = "c1SuperLabel1";
      c1SuperLabel1.Size = new Size(491, 47);
      c1SuperLabel1.TabIndex = 9;
      c1SuperLabel1.Text = "<b>Einstellen der Versandart</b><br>\r\n<br>\r\nGeben Sie an, wie dakota.le verschlüsselte Daten versenden soll.<br>\r\n<br>\r\n";
      c1SuperLabel1.UseMnemonic = true;
      //
      // VersandArtLeForm
      //
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      ClientSize = new Size(505, 357);
      Controls.Add(c1SuperLabel1);
      Controls.Add(lblFtp);
      Controls.Add(optFtp);
      Controls.Add(label4);
      Controls.Add(label3);
      Controls.Add(label2);
      Controls.Add(optVerzeichnisAusgabe);
      Controls.Add(optMapi);
      Controls.Add(optSmtp);
      FormBorderStyle = FormBorderStyle.FixedSingle;
      Name = "VersandArtLeForm";
      Text = "VersandArtLeForm";
      Shown += VersandArtLeForm_Shown;
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
