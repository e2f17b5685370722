using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;

namespace SOLRATIA.dakota.Formulare
{
  /// <summary>
  /// First wizard page. It explains the paid certificate application and opens help and links.
  /// </summary>
  public class AntragIntroForm : Form
  {
    #region Member

    private System.ComponentModel.IContainer components;
    private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
    private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel4;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo1;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo2;

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Codegenerator"),
    SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed", Justification = "eXTrakt")]
    public AntragIntroForm()
    {
      Formular.SystemZeichenSatzSetzen(this);

      InitializeComponent();
    }

    #endregion

    #region Interface

    public bool DialogModus
    {
      private get;
      set;
    }

    #endregion

    #region Ereignisbehandlungsroutinen

    private void AntragIntroForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // F1 opens topic 1005 of the program help file.
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1005);
    }

    private void c1SuperLabel3_LinkClicked(object sender, C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
    {
      try
      {
        // The href from the label markup goes to the shell, so it opens with its default program.
        System.Diagnostics.Process.Start(e.HRef);
      }
      catch (Exception ex)
      {
        // A link that cannot be opened only raises a warning. The exception is not rethrown, and
        // the wizard stays open.
        string meldung = string.Format(StringHelper.FormatProvider, "Die Aktion kann nicht gestartet werden! {0}", ex.Message);
        MsgBox.Show(this, meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Aktion ausführen", meldung);
      }
    }

    #endregion

    #region Designer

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntragIntroForm));
      c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      c1SuperLabel4 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      lblInfo1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      lblInfo2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      SuspendLayout();
      // 
      // c1SuperLabel1
      // 
      c1SuperLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      c1SuperLabel1.BackColor = Color.Transparent;
      c1SuperLabel1.Location = new Point(10, 111);
      c1SuperLabel1.Name = "c1SuperLabel1";
      c1SuperLabel1.Size = new Size(653, 98);
      c1SuperLabel1.TabIndex = 8;
      c1SuperLabel1.Text = resources.GetString("c1SuperLabel1.Text");
      c1SuperLabel1.UseMnemonic = true;
      c1SuperLabel1.LinkClicked += c1SuperLabel3_LinkClicked;
      // 
      // c1SuperLabel4
      // 
      c1SuperLabel4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      c1SuperLabel4.BackColor = Color.Transparent;
      c1SuperLabel4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      c1SuperLabel4.Location = new Point(10, 73);
      c1SuperLabel4.Name = "c1SuperLabel4";
      c1SuperLabel4.Size = new Size(653, 42);
      c1SuperLabel4.TabIndex = 7;
      c1SuperLabel4.Text = "<br>\r\n<b>Beachten Sie, dass dieses Zertifikat eine kostenpflichtige Leistung ist und jeder Antrag berechnet wird.</b>";
      c1SuperLabel4.UseMnemonic = true;
      // 
      // lblInfo1
      // 
      lblInfo1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      lblInfo1.BackColor = Color.Transparent;
      lblInfo1.Location = new Point(10, 10);
      lblInfo1.Name = "lblInfo1";
      lblInfo1.Size = new Size(653, 57);
      lblInfo1.TabIndex = 6;
      lblInfo1.Text = "In den folgenden Schritten wird dakota nun einen Antrag auf Zertifizierung erstellen. Dieses Zertifikat dient der Sicherheit bei der Übertragung Ihrer personenbezogenen Daten.";
      lblInfo1.UseMnemonic = true;
      // 
      // lblInfo2
      // 
      lblInfo2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      lblInfo2.BackColor = Color.Transparent;
      lblInfo2.Location = new Point(10, 214);
      lblInfo2.Name = "lblInfo2";
      lblInfo2.Size = new Size(653, 39);
      lblInfo2.TabIndex = 9;
      lblInfo2.Text = "Wählen Sie <b>\"Weiter\"</b>, um den Antrag zu beginnen.\n\n";
      lblInfo2.UseMnemonic = true;
      // 
      // AntragIntroForm
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(662, 270);
      Controls.Add(lblInfo2);
      Controls.Add(c1SuperLabel1);
      Controls.Add(c1SuperLabel4);
      Controls.Add(lblInfo1);
      Name = "AntragIntroForm";
      Text = "AntragIntroForm";
      HelpRequested += AntragIntroForm_HelpRequested;
      ResumeLayout(false);
    }

    #endregion
  }
}
