/*
 * Collects a contact person's first name, last name and e-mail address in three public text boxes.
 * On Load, the name boxes get a keystroke filter and umlaut replacement, all three boxes select
 * their text on focus, and tooltips are attached. Shown then focuses the first enabled control.
 * DialogModus, settable only from outside, decides whether a rejected keystroke produces a balloon
 * hint.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Solratia.dakota.FunktionenCore;
using Solratia.dakota.KonstantenCore;
using Solratia.dakota.ProgArg;

using C1.Win.C1Ribbon;

using Solratia.dakota.Views.Controls;

namespace Solratia.dakota.Views
{
  public class AntragAnsprechpartnerForm : Form
  {
    private System.ComponentModel.IContainer components;
    public System.Windows.Forms.TextBox txtVorname;
    private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel3;
    public System.Windows.Forms.TextBox txtNachname;
    public System.Windows.Forms.TextBox txtEmailAdresse;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblEmailAdresse;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
    private System.Windows.Forms.ToolTip toolTip;
    private C1.Win.C1SuperTooltip.C1SuperLabel lblVorname;

    /// <summary>
    /// Setter is public and getter private; it is read only in the key filter.
    /// </summary>
    public bool DialogModus { private get; set; }
    /// <summary>
    /// Construct
    /// </summary>
    public AntragAnsprechpartnerForm()
    {
      // Called before InitializeComponent, so it acts on the form before its controls are created.
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AG ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
    }

    #region Events
    private void AntragAnsprechpartnerForm_Load(object sender, EventArgs e)
    {
      // These handlers are added in Load, so they are attached once per Load of the form.
      this.txtVorname.GotFocus += (a, b) => Formular.SelectText(this.txtVorname, true);
      this.txtVorname.KeyPress += this.KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;

      this.txtNachname.GotFocus += (a, b) => Formular.SelectText(this.txtNachname, true);
      this.txtNachname.KeyPress += this.KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;

      this.txtEmailAdresse.GotFocus += (a, b) => Formular.SelectText(this.txtEmailAdresse, true);

      // TextChanged also fires for text that never passes KeyPress, such as text set in code, so
      // umlauts are replaced there too.
      this.txtVorname.TextChanged += (a, b) => Formular.ErsetzeUmlaute(this.txtVorname);
      this.txtNachname.TextChanged += (a, b) => Formular.ErsetzeUmlaute(this.txtNachname);

      this.toolTip.SetToolTip(this.txtVorname, "Bitte geben Sie optional den Vornamen der Kontaktperson an.");
      this.toolTip.SetToolTip(this.txtNachname, "Bitte geben Sie den Nachnamen der Kontaktperson an.");
      // The e-mail tooltip is chosen once from Enabled at Load time, so callers must set Enabled
      // before the form loads.
      this.toolTip.SetToolTip(this.txtEmailAdresse, this.txtEmailAdresse.Enabled ? "Bitte geben Sie die E-Mail-Adresse der Kontaktperson an." 
        : "Die E-Mail-Adresse wird aus der Versandart übernommen.");
    }

    private void KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern(object sender, KeyPressEventArgs e)
    {
      // ErsetzeUmlaute runs first; if it marks the key handled, the character filter and the hint
      // are skipped.
      Formular.ErsetzeUmlaute(sender, e);
      
      if (e.Handled)
      {
        return;
      }
      
      Control control = (Control)sender;
      Formular.NurBuchstabenSlashLeerzeichenMinusKeinZiffern(sender, e);

      // Only keys rejected by the filter in dialog mode show the balloon, for 1500 ms, over the
      // typing box.
      if (this.DialogModus && e.Handled)
      {
        // Bitte kein Sonderzeichen eingeben!" Es sind nur die Zeichen "A"-"Z", "a"-"z", "/", Leerzeichen und "-" zugelässig!
        this.toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine + string.Format(DakotaConstant.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\""), control, 1500);
      }
    }

    /// <summary>
    /// Shown
    /// </summary>
    private void AntragAnsprechpartnerForm_Shown(object sender, EventArgs e)
    {
      // Focus goes to the first enabled control, which depends on which boxes the caller has
      // disabled.
      Formular.SelectFirstEnabledControl(this);
    }

    private void AntragAnsprechpartnerForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // Opens help topic 1040 from the application help file.
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1040);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntragAnsprechpartnerForm));
      this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.lblVorname = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.txtVorname = new System.Windows.Forms.TextBox();
      this.c1SuperLabel3 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.txtNachname = new System.Windows.Forms.TextBox();
      this.lblEmailAdresse = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.txtEmailAdresse = new System.Windows.Forms.TextBox();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // lblInfo
      // 
      this.lblInfo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.lblInfo.BackColor = Color.Transparent;
      this.lblInfo.Location = new Point(10, 10);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new Size(575, 132);
      this.lblInfo.TabIndex = 0;
      this.lblInfo.Text = resources.GetString("lblInfo.Text");
      this.lblInfo.UseMnemonic = true;
      // 
      // lblVorname
      // 
      this.lblVorname.AutoSize = true;
      this.lblVorname.BackColor = Color.Transparent;
      this.lblVorname.Location = new Point(14, 148);
      this.lblVorname.Name = "lblVorname";
      this.lblVorname.Size = new Size(51, 19);
      this.lblVorname.TabIndex = 3;
      this.lblVorname.Text = "&Vorname:";
      this.lblVorname.UseMnemonic = true;
      // 
      // txtVorname
      // 
      this.txtVorname.Location = new Point(108, 148);
      this.txtVorname.Name = "txtVorname";
      this.txtVorname.Size = new Size(421, 20);
      this.txtVorname.TabIndex = 4;
      // 
      // c1SuperLabel3
      // 
      this.c1SuperLabel3.AutoSize = true;
      this.c1SuperLabel3.BackColor = Color.Transparent;
      this.c1SuperLabel3.Location = new Point(13, 173);
      this.c1SuperLabel3.Name = "c1SuperLabel3";
      this.c1SuperLabel3.Size = new Size(68, 19);
      this.c1SuperLabel3.TabIndex = 5;
      this.c1SuperLabel3.Text = "Na&chname <font color='red'>*</font>:";
      this.c1SuperLabel3.UseMnemonic = true;
      // 
      // txtNachname
      // 
      this.txtNachname.Location = new Point(108, 173);
      this.txtNachname.Name = "txtNachname";
      this.txtNachname.Size = new Size(421, 20);
      this.txtNachname.TabIndex = 6;
      // 
      // lblEmailAdresse
      // 
      this.lblEmailAdresse.AutoSize = true;
      this.lblEmailAdresse.BackColor = Color.Transparent;
      this.lblEmailAdresse.Location = new Point(13, 198);
      this.lblEmailAdresse.Name = "lblEmailAdresse";
      this.lblEmailAdresse.Size = new Size(86, 19);
      this.lblEmailAdresse.TabIndex = 7;
      this.lblEmailAdresse.Text = "&E-Mail-Adresse <font color='red'>*</font>:";
      this.lblEmailAdresse.UseMnemonic = true;
      // 
      // txtEmailAdresse
      // 
      this.txtEmailAdresse.Location = new Point(108, 198);
      this.txtEmailAdresse.Name = "txtEmailAdresse";
      this.txtEmailAdresse.Size = new Size(421, 20);
      this.txtEmailAdresse.TabIndex = 8;
      // 
      // toolTip
      // 
      this.toolTip.IsBalloon = true;
      // 
      // AntragAnsprechpartnerForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(595, 227);
      this.Controls.Add(this.lblEmailAdresse);
      this.Controls.Add(this.txtEmailAdresse);
      this.Controls.Add(this.c1SuperLabel3);
      this.Controls.Add(this.txtNachname);
      this.Controls.Add(this.lblVorname);
      this.Controls.Add(this.txtVorname);
      this.Controls.Add(this.lblInfo);
      this.Name = "AntragAnsprechpartnerForm";
      this.Text = "AntragAnsprechpartnerForm";
      this.Load += new System.EventHandler(this.AntragAnsprechpartnerForm_Load);
      this.Shown += new System.EventHandler(this.AntragAnsprechpartnerForm_Shown);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntragAnsprechpartnerForm_HelpRequested);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    #endregion
  }
}
