/*
 * Shows a form page that collects FTP settings: server, optional subdirectory, port, credentials,
 * passive mode and transfer under a temporary file name. The fields are public controls that the
 * caller reads and fills. The constructor applies the system font through the helper before
 * building the controls, then sets the variant icon and hands the proxy button to a
 * caller-supplied handler. Load attaches focus handlers and tooltips, and Shown places the focus.
 * The authentication checkbox turns the credentials group on or off.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using SOLRATIA.dakota.DakotaGui;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.Formulare
{
  public class AntragFtpForm : Form
  {
    #region Member

    private System.ComponentModel.IContainer components;
    public TextBox txtKennwort;
    private GroupBox groupBox1;
    private Button button1;
    public TextBox txtPort;
    private Label label8;
    public TextBox txtBenutzer;
    private Label label5;
    private Label label4;
    private Label label1;
    public CheckBox chkAuthentifizierung;
    private Label label6;
    public TextBox txtUnterverzeichnis;
    private ToolTip toolTip;
    public TextBox txtServer;
    private Label label2;
    private Label label7;
    public GroupBox grpAuthentifizierung;
    private Button cmdProxy;
    public CheckBox chkPassiveMode;
    public CheckBox chkUebertragungMitTemporaeremNamen;

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Sehr einfach aufgebaute Methoden")]
    public AntragFtpForm(FormularHelper formularHelper, EventHandler proxyEinstellung, Variante.Variante variante)
    {
      Formular = formularHelper;
      // Runs before InitializeComponent, so it acts on the bare form before any child control
      // exists.
      Formular.SystemZeichenSatzSetzen(this);

      InitializeComponent();
      this.SetVarianteIcon(variante);
      // The proxy button has no handler of its own, so the caller's handler is the only thing a
      // click runs.
      cmdProxy.Click += proxyEinstellung;
    }

    #endregion

    #region Interface

    public bool DialogModus
    {
      private get;
      set;
    }

    private FormularHelper Formular { get; }

    #endregion

    #region Ereignisbehandlungsroutinen

    private void AntragFtpForm_Shown(object sender, EventArgs e)
    {
      Formular.SelectFirstEnabledControl(this);
      // After the helper picks a control, focus is moved to the server box anyway, so the server
      // box wins whenever it can take focus.
      txtServer.Select();
    }

    private void chkAuthentifizierung_CheckedChanged(object sender, EventArgs e)
    {
      // Only Checked enables the group; both Unchecked and Indeterminate disable it.
      grpAuthentifizierung.Enabled = (chkAuthentifizierung.CheckState == CheckState.Checked);
    }

    private void txtKennwort_TextChanged(object sender, EventArgs e)
    {
      // Sets the mask again on every change, although the designer already sets '*'.
      txtKennwort.PasswordChar = '*';
    }

    private void AntragFtpForm_Load(object sender, EventArgs e)
    {
      // Attached at Load rather than in the designer; the subdirectory box gets no such handler.
      txtServer.GotFocus += (i, g) => Formular.SelectText(txtServer, true);
      txtBenutzer.GotFocus += (s, g) => Formular.SelectText(txtBenutzer, true);
      txtKennwort.GotFocus += (x, g) => Formular.SelectText(txtKennwort, true);
      txtPort.GotFocus += (y, g) => Formular.SelectText(txtPort, true);

      toolTip.SetToolTip(txtServer, "Geben Sie Ihren Server an.");
      toolTip.SetToolTip(txtUnterverzeichnis, "Geben Sie optional ein Unterverzeichnis an.");
      toolTip.SetToolTip(txtBenutzer, "Geben Sie Ihren Benutzernamen für die Anmeldung an.");
      toolTip.SetToolTip(txtKennwort, "Geben Sie Ihr Kennwort für die Anmeldung an.");
      toolTip.SetToolTip(txtPort, "Geben Sie die Anschlussnummer (Port) des Servers an.");
    }

    private void button1_Click(object sender, EventArgs e)
    {
      // 21 is the standard FTP control port.
      txtPort.Text = "21";
    }

    #endregion

    #region Designer

    protected override void Dispose(bool disposing)
    {
      // components owns the tooltip, so disposing it also releases the tooltip.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      txtKennwort = new TextBox();
      groupBox1 = new GroupBox();
      chkUebertragungMitTemporaeremNamen = new CheckBox();
      cmdProxy = new Button();
      chkPassiveMode = new CheckBox();
      button1 = new Button();
      txtPort = new TextBox();
      label8 = new Label();
      txtBenutzer = new TextBox();
      label5 = new Label();
      label4 = new Label();
      label1 = new Label();
      chkAuthentifizierung = new CheckBox();
      label6 = new Label();
      txtUnterverzeichnis = new TextBox();
      toolTip = new ToolTip(components);
      txtServer = new TextBox();
      label2 = new Label();
      label7 = new Label();
      grpAuthentifizierung = new GroupBox();
      groupBox1.SuspendLayout();
      grpAuthentifizierung.SuspendLayout();
      SuspendLayout();
      // 
      // txtKennwort
      // 
      txtKennwort.Location = new Point(108, 45);
      txtKennwort.Name = "txtKennwort";
      txtKennwort.PasswordChar = '*';
      txtKennwort.Size = new Size(300, 20);
      txtKennwort.TabIndex = 3;
      txtKennwort.TextChanged += txtKennwort_TextChanged;
      // 
      // groupBox1
      // 
      groupBox1.Controls.Add(chkUebertragungMitTemporaeremNamen);
      groupBox1.Controls.Add(cmdProxy);
      groupBox1.Controls.Add(chkPassiveMode);
      groupBox1.Controls.Add(button1);
      groupBox1.Controls.Add(txtPort);
      groupBox1.Controls.Add(label8);
      groupBox1.Location = new Point(17, 222);
      groupBox1.Name = "groupBox1";
      groupBox1.Size = new Size(435, 122);
      groupBox1.TabIndex = 8;
      groupBox1.TabStop = false;
      groupBox1.Text = "Erweiterte Einstellungen";
      // 
      // chkUebertragungMitTemporaeremNamen
      // 
      chkUebertragungMitTemporaeremNamen.AutoSize = true;
      chkUebertragungMitTemporaeremNamen.Location = new Point(28, 89);
      chkUebertragungMitTemporaeremNamen.Name = "chkUebertragungMitTemporaeremNamen";
      chkUebertragungMitTemporaeremNamen.Size = new Size(219, 17);
      chkUebertragungMitTemporaeremNamen.TabIndex = 5;
      chkUebertragungMitTemporaeremNamen.Text = "Übertragung mit temporärem Dateinamen";
      chkUebertragungMitTemporaeremNamen.UseVisualStyleBackColor = true;
      // 
      // cmdProxy
      // 
      cmdProxy.Location = new Point(309, 48);
      cmdProxy.Name = "cmdProxy";
      cmdProxy.Size = new Size(120, 26);
      cmdProxy.TabIndex = 7;
      cmdProxy.Text = "Pro&xy einstellen...";
      cmdProxy.UseVisualStyleBackColor = true;
      // 
      // chkPassiveMode
      // 
      chkPassiveMode.AutoSize = true;
      chkPassiveMode.Location = new Point(28, 57);
      chkPassiveMode.Name = "chkPassiveMode";
      chkPassiveMode.Size = new Size(168, 17);
      chkPassiveMode.TabIndex = 4;
      chkPassiveMode.Text = "Übertragung im Passive Mode";
      chkPassiveMode.UseVisualStyleBackColor = true;
      // 
      // button1
      // 
      button1.Location = new Point(309, 16);
      button1.Name = "button1";
      button1.Size = new Size(120, 26);
      button1.TabIndex = 6;
      button1.Text = "S&tandard verwenden";
      button1.UseVisualStyleBackColor = true;
      button1.Click += button1_Click;
      // 
      // txtPort
      // 
      txtPort.Location = new Point(211, 19);
      txtPort.Name = "txtPort";
      txtPort.Size = new Size(71, 20);
      txtPort.TabIndex = 1;
      // 
      // label8
      // 
      label8.AutoSize = true;
      label8.Location = new Point(14, 23);
      label8.Name = "label8";
      label8.Size = new Size(182, 13);
      label8.TabIndex = 0;
      label8.Text = "Anschlussnummer (P&ort) des Servers:";
      // 
      // txtBenutzer
      // 
      txtBenutzer.Location = new Point(108, 19);
      txtBenutzer.Name = "txtBenutzer";
      txtBenutzer.Size = new Size(300, 20);
      txtBenutzer.TabIndex = 1;
      // 
      // label5
      // 
      label5.AutoSize = true;
      label5.Location = new Point(14, 82);
      label5.Name = "label5";
      label5.Size = new Size(86, 13);
      label5.TabIndex = 4;
      label5.Text = "&Unterverzeichnis";
      // 
      // label4
      // 
      label4.AutoSize = true;
      label4.Location = new Point(14, 57);
      label4.Name = "label4";
      label4.Size = new Size(41, 13);
      label4.TabIndex = 2;
      label4.Text = "&Server:";
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      label1.Location = new Point(12, 7);
      label1.Name = "label1";
      label1.Size = new Size(129, 13);
      label1.TabIndex = 0;
      label1.Text = "Einstellungen für FTP";
      // 
      // chkAuthentifizierung
      // 
      chkAuthentifizierung.AutoSize = true;
      chkAuthentifizierung.Location = new Point(15, 116);
      chkAuthentifizierung.Name = "chkAuthentifizierung";
      chkAuthentifizierung.Size = new Size(223, 17);
      chkAuthentifizierung.TabIndex = 6;
      chkAuthentifizierung.Text = "Der Se&rver erfordert eine AuthentifizierungNotwendig";
      chkAuthentifizierung.UseVisualStyleBackColor = true;
      chkAuthentifizierung.CheckedChanged += chkAuthentifizierung_CheckedChanged;
      // 
      // label6
      // 
      label6.AutoSize = true;
      label6.Location = new Point(16, 23);
      label6.Name = "label6";
      label6.Size = new Size(78, 13);
      label6.TabIndex = 0;
      label6.Text = "B&enutzername:";
      // 
      // txtUnterverzeichnis
      // 
      txtUnterverzeichnis.Location = new Point(159, 80);
      txtUnterverzeichnis.Name = "txtUnterverzeichnis";
      txtUnterverzeichnis.Size = new Size(244, 20);
      txtUnterverzeichnis.TabIndex = 5;
      // 
      // txtServer
      // 
      txtServer.Location = new Point(159, 55);
      txtServer.Name = "txtServer";
      txtServer.Size = new Size(244, 20);
      txtServer.TabIndex = 3;
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.Location = new Point(12, 28);
      label2.Name = "label2";
      label2.Size = new Size(228, 13);
      label2.TabIndex = 1;
      label2.Text = "Geben Sie die Einstellungen für den Server an.";
      // 
      // label7
      // 
      label7.AutoSize = true;
      label7.Location = new Point(16, 48);
      label7.Name = "label7";
      label7.Size = new Size(55, 13);
      label7.TabIndex = 2;
      label7.Text = "&Kennwort:";
      // 
      // grpAuthentifizierung
      // 
      grpAuthentifizierung.Controls.Add(txtKennwort);
      grpAuthentifizierung.Controls.Add(txtBenutzer);
      grpAuthentifizierung.Controls.Add(label7);
      grpAuthentifizierung.Controls.Add(label6);
      grpAuthentifizierung.Location = new Point(17, 139);
      grpAuthentifizierung.Name = "grpAuthentifizierung";
      grpAuthentifizierung.Size = new Size(435, 77);
      grpAuthentifizierung.TabIndex = 7;
      grpAuthentifizierung.TabStop = false;
      // 
      // AntragFtpForm
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(574, 374);
      Controls.Add(groupBox1);
      Controls.Add(label5);
      Controls.Add(label4);
      Controls.Add(label1);
      Controls.Add(chkAuthentifizierung);
      Controls.Add(txtUnterverzeichnis);
      Controls.Add(txtServer);
      Controls.Add(label2);
      Controls.Add(grpAuthentifizierung);
      Name = "AntragFtpForm";
      Text = "AntragFtpForm";
      Load += AntragFtpForm_Load;
      Shown += AntragFtpForm_Shown;
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      grpAuthentifizierung.ResumeLayout(false);
      grpAuthentifizierung.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }

    #endregion
  }
}
