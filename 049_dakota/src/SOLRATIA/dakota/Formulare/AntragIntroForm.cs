/*
 * Shows the introductory page of a certificate application as rich-text labels, with a fixed cost
 * notice and a prompt to continue. The labels are public so that other code can set their text;
 * lblInfo3 starts empty. The constructor applies the system font through the helper before
 * building the controls, then sets the variant icon. F1 opens a fixed help topic. Links clicked in
 * lblInfo3 are started through the shell, and any failure is shown as a warning through the
 * injected message box service.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views
{
  public class AntragIntroForm : Form
  {
    #region Member

    private System.ComponentModel.IContainer components;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo3;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo4;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo1;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo2;

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Codegenerator"),
    SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed", Justification = "eXTrakt")]
    public AntragIntroForm(IMessageBoxService messageBoxService, FormularHelper formularHelper, Variante.Variante variante)
    {
      MessageBoxService = messageBoxService;
      FormularHelper = formularHelper;

      FormularHelper.SystemZeichenSatzSetzen(this);

      InitializeComponent();
      this.SetVarianteIcon(variante);
    }

    private IMessageBoxService MessageBoxService { get; }

    private FormularHelper FormularHelper { get; }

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
      // Passes the form, the shared help file and topic number 1005 to the helper.
      FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1005);
    }

    /// <summary>
    /// Only lblInfo3 has this handler wired, so links in the other labels are not handled here.
    /// </summary>
    private void c1SuperLabel3_LinkClicked(object sender, C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
    {
      try
      {
        // The shell starts whatever target the link names; for a web address, that usually means
        // the default browser.
        System.Diagnostics.Process.Start(e.HRef);
      }
      catch (Exception ex)
      {
        // Catches every exception type and appends its message to a fixed warning text, so a bad
        // link never escapes the handler.
        string meldung = string.Format(StringHelper.FormatProvider, "Die Aktion kann nicht gestartet werden! {0}", ex.Message);
        MessageBoxService.Show(this, MessageBoxIcon.Warning, meldung);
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
      lblInfo3 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      lblInfo4 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      lblInfo1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      lblInfo2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      SuspendLayout();
      // 
      // lblInfo3
      // 
      lblInfo3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      lblInfo3.BackColor = Color.Transparent;
      lblInfo3.Location = new Point(10, 111);
      lblInfo3.Name = "lblInfo3";
      lblInfo3.Size = new Size(653, 98);
      lblInfo3.TabIndex = 8;
      lblInfo3.Text = string.Empty;
      lblInfo3.UseMnemonic = true;
      lblInfo3.LinkClicked += c1SuperLabel3_LinkClicked;
      // 
      // lblInfo4
      // 
      lblInfo4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      lblInfo4.BackColor = Color.Transparent;
      lblInfo4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      lblInfo4.Location = new Point(10, 73);
      lblInfo4.Name = "lblInfo4";
      lblInfo4.Size = new Size(653, 42);
      lblInfo4.TabIndex = 7;
      lblInfo4.Text = "<br>\r\n<b>Beachten Sie, dass dieses Zertifikat eine kostenpflichtige Leistung ist und jeder Antrag berechnet wird.</b>";
      lblInfo4.UseMnemonic = true;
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
      Controls.Add(lblInfo3);
      Controls.Add(lblInfo4);
      Controls.Add(lblInfo1);
      Name = "AntragIntroForm";
      Text = "AntragIntroForm";
      HelpRequested += AntragIntroForm_HelpRequested;
      ResumeLayout(false);
    }

    #endregion
  }
}
