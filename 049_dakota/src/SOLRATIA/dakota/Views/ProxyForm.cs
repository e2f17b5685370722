/*
 * Shows a dialog where the user either enters a proxy server, port, user name, password and an
 * authentication or protocol choice for HTTP, HTTPS and SMTP, or ticks the types for which the
 * operating system's proxy settings are switched off. The input controls are public fields, so
 * surrounding code fills and reads them, and the handler passed to the constructor runs on both OK
 * and Cancel. Every checkbox change goes through EnableProxy, which recomputes the enabled,
 * checked and cleared state of the whole form. The DisableEvent flag keeps the changes EnableProxy
 * makes itself from re-entering the handlers. Load wires focus and tooltip behaviour and then
 * calls EnableProxy once, so the starting values are brought into line.
 */
namespace Solratia.dakota.Views
{
#region Using Directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solratia.dakota;
using Solratia.dakota.Variante;
using Solratia.dakota.FunktionenCore;
#endregion

/// <summary>
/// Zusammenfassung für Einstellungen.
/// </summary>
public  class ProxyForm : System.Windows.Forms.Form
{
      /// <summary>
      /// Owns the ToolTip created in InitializeComponent and is disposed together with the form in
      /// Dispose.
      /// </summary>
      private   System.ComponentModel.IContainer components;
      private   System.Windows.Forms.Label label3;
      private   System.Windows.Forms.Button cmdOk;
      private   System.Windows.Forms.Button cmdAbbrechen;
      /// <summary>
      /// Master switch for the own proxy settings. Toggling it in either direction unchecks
      /// chkProxyDeaktiveren, and unchecking it clears every protocol row.
      /// </summary>
      public    System.Windows.Forms.CheckBox chkProxyEinstellungVerwenden;
      private   System.Windows.Forms.Label label1;
      private   System.Windows.Forms.ToolTip toolTip;
      public    System.Windows.Forms.GroupBox grpProxyEinstellungen;
      public    System.Windows.Forms.TextBox txtPortSmtp;
      public    System.Windows.Forms.TextBox txtKennwortSmtp;
      public    System.Windows.Forms.TextBox txtBenutzerSmtp;
      public    System.Windows.Forms.TextBox txtServerSmtp;
      private   System.Windows.Forms.Label lblPortSmtp;
      private   System.Windows.Forms.Label label7;
      /// <summary>
      /// When checked together with chkProxyEinstellungVerwenden, only the HTTP row stays usable:
      /// EnableProxy forces HTTP on and empties and locks the HTTPS and SMTP rows.
      /// </summary>
      public    System.Windows.Forms.CheckBox chkProxyEinstellungFuerAlle;
      private   System.Windows.Forms.Label label2;
      public    System.Windows.Forms.TextBox txtPortHttp;
      public    System.Windows.Forms.TextBox txtKennwortHttp;
      public    System.Windows.Forms.TextBox txtBenutzerHttp;
      public    System.Windows.Forms.TextBox txtServerHttp;
      private   System.Windows.Forms.Label lblPortHttp;
      private   System.Windows.Forms.Label lblKennwort;
      private   System.Windows.Forms.Label lblBenutzer;
      private   System.Windows.Forms.Label lblServer;
      public    System.Windows.Forms.CheckBox chkProxySmtp;
      public    System.Windows.Forms.CheckBox chkProxyHttp;
      /// <summary>
      /// Counterpart of chkProxyEinstellungVerwenden: toggling it unchecks that box, and the three
      /// per-type checkboxes in grpProxyDeaktivieren are enabled only while it is checked.
      /// </summary>
      public    System.Windows.Forms.CheckBox chkProxyDeaktiveren;
      private   System.Windows.Forms.GroupBox grpProxyDeaktivieren;
      /// <summary>
      /// The three per-type disable checkboxes have no CheckedChanged handler, so their state
      /// changes only by user input or by EnableProxy.
      /// </summary>
      public    System.Windows.Forms.CheckBox chkSmtpProxyDeaktiveren;
      public    System.Windows.Forms.CheckBox chkHttpProxyDeaktiveren;
      public    System.Windows.Forms.CheckBox chkProxyHttps;
      public    System.Windows.Forms.TextBox txtPortHttps;
      public    System.Windows.Forms.TextBox txtKennwortHttps;
      public    System.Windows.Forms.TextBox txtBenutzerHttps;
      public    System.Windows.Forms.TextBox txtServerHttps;
      private   System.Windows.Forms.Label lblPortHttps;
      public    System.Windows.Forms.CheckBox chkHttpsProxyDeaktiveren;
      /// <summary>
      /// The three combo boxes get no items in InitializeComponent, so EnableProxy checks
      /// Items.Count before selecting index 0; setting SelectedIndex to 0 on an empty list throws
      /// ArgumentOutOfRangeException.
      /// </summary>
      public    System.Windows.Forms.ComboBox cboSmtpProtokoll;
      private   System.Windows.Forms.Label label5;
      public    System.Windows.Forms.ComboBox cboHttpAuth;
      public    System.Windows.Forms.ComboBox cboHttpsAuth;
      private   System.Windows.Forms.Label label10;

      /// <summary>
      /// DisableEvent
      /// </summary>
      private bool DisableEvent { get; set; }

      /// <summary>
      /// Proxy Konstruktor
      /// </summary>
      /// <param name="pruefeEinstellungen"></param>
      public ProxyForm(EventHandler pruefeEinstellungen)
      {
            // Called on the bare form before InitializeComponent creates and adds the child
            // controls.
            Formular.SystemZeichenSatzSetzen(this);
            this.InitializeComponent();

            // The window icon depends on the program variant; any variant other than Agentur gets
            // the second icon.
            if (ProgrammArgumente.DakotaVariante == DakotaVariante.Agentur)
            {
                  this.Icon = Solratia.dakota.Properties.Resources.solratia_ag_icon;
            }
            else
            {
                  this.Icon = Solratia.dakota.Properties.Resources.solratia_le_icon;
            }

            // The same caller-supplied handler runs for OK and Cancel, so it has to use the sender
            // to tell them apart. cmdAbbrechen carries DialogResult.Cancel while cmdOk has none,
            // so the form does not close on OK unless that handler closes it. Enter and Escape
            // click these buttons through AcceptButton and CancelButton.
            this.cmdOk.Click += pruefeEinstellungen;
            this.cmdAbbrechen.Click += pruefeEinstellungen;
      }

      /// <summary>
      /// Proxy Einstellungen
      /// </summary>
      private void EnableProxy()
      {
            // A disabled GroupBox disables all of its children, so this locks the whole protocol
            // grid whenever the master checkbox is off. That includes the for-all checkbox.
            this.grpProxyEinstellungen.Enabled = this.chkProxyEinstellungVerwenden.Checked;
            this.grpProxyDeaktivieren.Enabled = this.chkProxyDeaktiveren.Checked;

            // Held for the rest of the method so that the CheckedChanged events raised by the
            // assignments below return early instead of calling EnableProxy again.
            this.DisableEvent = true;
            // Same-proxy mode. For example, with both boxes checked, HTTP is forced on and HTTPS
            // and SMTP are emptied and locked. If the user then unticks HTTP,
            // chkProxyAlleHttpSmtp_CheckedChanged calls back here and HTTP is ticked again, so
            // HTTP cannot be switched off while this mode lasts.
            if (this.chkProxyEinstellungFuerAlle.Checked && this.chkProxyEinstellungVerwenden.Checked)
            {
                  // Own settings and disabling the system proxy are kept exclusive, so all disable
                  // boxes are cleared here.
                  this.chkProxyDeaktiveren.CheckState = CheckState.Unchecked;
                  this.chkHttpProxyDeaktiveren.CheckState = CheckState.Unchecked;
                  this.chkHttpsProxyDeaktiveren.CheckState = CheckState.Unchecked;
                  this.chkSmtpProxyDeaktiveren.CheckState = CheckState.Unchecked;
                  
                  this.chkProxyHttp.CheckState = CheckState.Checked;
                  this.chkProxyHttps.Enabled = false;
                  this.chkProxyHttps.CheckState = CheckState.Unchecked;
                  this.txtServerHttps.Text = string.Empty;
                  this.txtPortHttps.Text = string.Empty;
                  this.txtBenutzerHttps.Text = string.Empty;
                  this.txtKennwortHttps.Text = string.Empty;
                  this.cboHttpsAuth.Enabled = false;
                  // Skipped on an empty list because selecting index 0 there would throw.
                  if (this.cboHttpsAuth.Items.Count > 0)
                     this.cboHttpsAuth.SelectedIndex = 0;

                  this.chkProxySmtp.Enabled = false;
                  this.chkProxySmtp.CheckState = CheckState.Unchecked;
                  this.txtServerSmtp.Text = string.Empty;
                  this.txtPortSmtp.Text = string.Empty;
                  this.txtBenutzerSmtp.Text = string.Empty;
                  this.txtKennwortSmtp.Text = string.Empty;
                  this.cboSmtpProtokoll.Enabled = false;
                  if (this.cboSmtpProtokoll.Items.Count > 0)
                     this.cboSmtpProtokoll.SelectedIndex = 0;
            }
            else
            {
                  // Leaving same-proxy mode only re-enables the HTTPS and SMTP checkboxes. Their
                  // rows stay disabled until ticked again, and values cleared earlier are not
                  // restored.
                  this.chkProxyHttps.Enabled = true;
                  this.chkProxySmtp.Enabled = true;
            }

            // Switching the own settings off discards everything entered. Because Load also runs
            // this method, values filled in from outside are wiped unless
            // chkProxyEinstellungVerwenden is checked by then.
            if (!this.chkProxyEinstellungVerwenden.Checked)
            {
                  this.chkProxyHttp.CheckState = CheckState.Unchecked;
                  this.chkProxyHttps.CheckState = CheckState.Unchecked;
                  this.chkProxySmtp.CheckState = CheckState.Unchecked;
                  this.chkProxyEinstellungFuerAlle.CheckState = CheckState.Unchecked;

                  this.txtServerHttp.Text = string.Empty;
                  this.txtPortHttp.Text = string.Empty;
                  this.txtBenutzerHttp.Text = string.Empty;
                  this.txtKennwortHttp.Text = string.Empty;
                  if (this.cboHttpAuth.Items.Count > 0)
                     this.cboHttpAuth.SelectedIndex = 0;

                  this.txtServerHttps.Text = string.Empty;
                  this.txtPortHttps.Text = string.Empty;
                  this.txtBenutzerHttps.Text = string.Empty;
                  this.txtKennwortHttps.Text = string.Empty;
                  if (this.cboHttpsAuth.Items.Count > 0)
                     this.cboHttpsAuth.SelectedIndex = 0;

                  this.txtServerSmtp.Text = string.Empty;
                  this.txtPortSmtp.Text = string.Empty;
                  this.txtBenutzerSmtp.Text = string.Empty;
                  this.txtKennwortSmtp.Text = string.Empty;
                  if (this.cboSmtpProtokoll.Items.Count > 0)
                     this.cboSmtpProtokoll.SelectedIndex = 0;
            }

            // Each HTTP input is usable only when the own settings are on and the HTTP checkbox is
            // ticked. The HTTPS block below follows the same rule with its own checkbox.
            this.txtServerHttp.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked;
            this.lblPortHttp.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked;
            this.txtPortHttp.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked;
            this.txtBenutzerHttp.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked;
            this.txtKennwortHttp.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked;
            this.cboHttpAuth.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked;

            this.txtServerHttps.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked;
            this.lblPortHttps.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked;
            this.txtPortHttps.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked;
            this.txtBenutzerHttps.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked;
            this.txtKennwortHttps.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked;
            this.cboHttpsAuth.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked;

            // SMTP inputs additionally require same-proxy mode to be off.
            this.txtServerSmtp.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked;
            this.lblPortSmtp.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked; 
            this.txtPortSmtp.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked;
            this.txtBenutzerSmtp.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked;
            this.txtKennwortSmtp.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked;
            this.cboSmtpProtokoll.Enabled = this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked;

            // Each per-type disable box is enabled only while chkProxyDeaktiveren is checked, and
            // is reset when it is unchecked, so no greyed-out selection remains.
            this.chkHttpProxyDeaktiveren.Enabled = this.chkProxyDeaktiveren.Checked;
            if (this.chkProxyDeaktiveren.CheckState == CheckState.Unchecked)
                  this.chkHttpProxyDeaktiveren.CheckState = CheckState.Unchecked;

            this.chkHttpsProxyDeaktiveren.Enabled = this.chkProxyDeaktiveren.Checked;
            if (this.chkProxyDeaktiveren.CheckState == CheckState.Unchecked)
                  this.chkHttpsProxyDeaktiveren.CheckState = CheckState.Unchecked;

            this.chkSmtpProxyDeaktiveren.Enabled = this.chkProxyDeaktiveren.Checked;
            if (this.chkProxyDeaktiveren.CheckState == CheckState.Unchecked)
                  this.chkSmtpProxyDeaktiveren.CheckState = CheckState.Unchecked;
            
            // Releases the guard, whether it was taken here or by the calling handler.
            this.DisableEvent = false;
      }

      /// <summary>
      /// Proxy CheckedChanged
      /// </summary>
      /// <param name="sender">object</param>
      /// <param name="e">EventArgs</param>
      private void chkProxy_CheckedChanged(object sender, System.EventArgs e)
      {
            // Returns when the change came from assignments made by EnableProxy or by another
            // handler.
            if (this.DisableEvent)
            {
                  return;
            }

            // Taken before unchecking chkProxyDeaktiveren. Without it,
            // chkProxyDeaktiveren_CheckedChanged would run and uncheck this box in turn.
            // EnableProxy clears the flag again.
            this.DisableEvent = true;
            // Runs on checking and on unchecking, so after any user toggle of this box the
            // system-proxy disabling is off.
            this.chkProxyDeaktiveren.CheckState = CheckState.Unchecked;
            this.EnableProxy();
      }

      /// <summary>
      /// Proxy Alle CheckedChanged
      /// </summary>
      /// <param name="sender">object</param>
      /// <param name="e">EventArgs</param>
      private void chkProxyAlleHttpSmtp_CheckedChanged(object sender, System.EventArgs e)
      {
            // Shared by the HTTP, HTTPS, SMTP and for-all checkboxes. Each change recomputes the
            // whole form state.
            if (this.DisableEvent)
                  return;

            this.EnableProxy();
      }

      /// <summary>
      /// Proxyformular anzeigen
      /// </summary>
      /// <param name="sender">object</param>
      /// <param name="e">EventArgs</param>
      private void ProxyForm_Shown(object sender, System.EventArgs e)
      {
            // Gives the master checkbox keyboard focus once the form is visible.
            this.chkProxyEinstellungVerwenden.Select();
      }

      /// <summary>
      /// Formular Load Ereignis
      /// </summary>
      /// <param name="sender">object</param>
      /// <param name="e">EventArgs</param>
      private void ProxyForm_Load(object sender, System.EventArgs e)
      {
            // Each text box is passed to Formular.SelectText with true whenever it receives focus.
            // The HTTPS and SMTP rows below are wired the same way.
            this.txtServerHttp.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtServerHttp, true); };
            this.txtPortHttp.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtPortHttp, true); };
            this.txtBenutzerHttp.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtBenutzerHttp, true); };
            this.txtKennwortHttp.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtKennwortHttp, true); };

            this.txtServerHttps.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtServerHttps, true); };
            this.txtPortHttps.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtPortHttps, true); };
            this.txtBenutzerHttps.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtBenutzerHttps, true); };
            this.txtKennwortHttps.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtKennwortHttps, true); };


            this.txtServerSmtp.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtServerSmtp, true); };
            this.txtPortSmtp.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtPortSmtp, true); };
            this.txtBenutzerSmtp.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtBenutzerSmtp, true); };
            this.txtKennwortSmtp.GotFocus += delegate(object a, EventArgs b) { Formular.SelectText(this.txtKennwortSmtp, true); };

            // The tooltips are plain German texts shown to the user as written.
            this.toolTip.SetToolTip(this.txtServerHttp, "Bitte geben Sie den Proxyserver an.");
            this.toolTip.SetToolTip(this.txtPortHttp, "Bitte geben Sie den Port des Proxyservers an.");
            this.toolTip.SetToolTip(this.txtBenutzerHttp, "Bitte geben Sie den Benutzernamen für die Anmeldung an.");
            this.toolTip.SetToolTip(this.txtKennwortHttp, "Bitte geben Sie das Kennwort für die Anmeldung an.");
            this.toolTip.SetToolTip(this.cboHttpAuth, "Bitte wählen Sie die Authentifizierungsmethode aus.");

            this.toolTip.SetToolTip(this.txtServerHttps, "Bitte geben Sie den Proxyserver an.");
            this.toolTip.SetToolTip(this.txtPortHttps, "Bitte geben Sie den Port des Proxyservers an.");
            this.toolTip.SetToolTip(this.txtBenutzerHttps, "Bitte geben Sie den Benutzernamen für die Anmeldung an.");
            this.toolTip.SetToolTip(this.txtKennwortHttps, "Bitte geben Sie das Kennwort für die Anmeldung an.");
            this.toolTip.SetToolTip(this.cboHttpsAuth, "Bitte wählen Sie die Authentifizierungsmethode aus.");

            this.toolTip.SetToolTip(this.txtServerSmtp, "Bitte geben Sie den Proxyserver an.");
            this.toolTip.SetToolTip(this.txtPortSmtp, "Bitte geben Sie den Port des Proxyservers an.");
            this.toolTip.SetToolTip(this.txtBenutzerSmtp, "Bitte geben Sie den Benutzernamen für die Anmeldung an.");
            this.toolTip.SetToolTip(this.txtKennwortSmtp, "Bitte geben Sie das Kennwort für die Anmeldung an.");
            this.toolTip.SetToolTip(this.cboSmtpProtokoll, "Bitte wählen Sie das Protokoll aus.");

            // Aligns enabled, checked and cleared states with whatever the checkboxes hold at load
            // time, including states set from outside after construction.
            this.EnableProxy();
      }

      /// <summary>
      /// Proxy deaktivieren CheckedChanged
      /// </summary>
      /// <param name="sender">object</param>
      /// <param name="e">EventArgs</param>
      private void chkProxyDeaktiveren_CheckedChanged(object sender, System.EventArgs e)
      {
            // Same guard as in chkProxy_CheckedChanged.
            if (this.DisableEvent)
            {
                  return;
            }

            // Taken first so that unchecking chkProxyEinstellungVerwenden does not run
            // chkProxy_CheckedChanged, which would uncheck this box again.
            this.DisableEvent = true;
            // Applies in both directions. Because the handlers are wired in InitializeComponent,
            // code that presets the public checkboxes follows the same rule: whichever of the two
            // master boxes is set last is the only one left checked.
            this.chkProxyEinstellungVerwenden.CheckState = CheckState.Unchecked;
            this.EnableProxy();
      }

      #region Dispose, InitializeComponent

      /// <summary>
      /// Verwendete Ressourcen bereinigen.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
            // Disposing the container also disposes the ToolTip registered with it.
            if(disposing && (components != null)) 
            {
                  components.Dispose();
            }

            // The base Form disposes the child controls and releases the window handle.
            base.Dispose( disposing );
      }


      /// <summary>
      /// Erforderliche Methode für die Designerunterstützung. 
      /// Der Inhalt der Methode darf nicht modifiziert werden.
      /// </summary>
      private void InitializeComponent()
      {
            components = new System.ComponentModel.Container();
            label3 = new System.Windows.Forms.Label();
            cmdOk = new System.Windows.Forms.Button();
            cmdAbbrechen = new System.Windows.Forms.Button();
            chkProxyEinstellungVerwenden = new System.Windows.Forms.CheckBox();
            label1 = new System.Windows.Forms.Label();
            toolTip = new System.Windows.Forms.ToolTip( components );
            grpProxyEinstellungen = new System.Windows.Forms.GroupBox();
            label10 = new System.Windows.Forms.Label();
            cboHttpAuth = new System.Windows.Forms.ComboBox();
            cboHttpsAuth = new System.Windows.Forms.ComboBox();
            label5 = new System.Windows.Forms.Label();
            cboSmtpProtokoll = new System.Windows.Forms.ComboBox();
            chkProxyHttps = new System.Windows.Forms.CheckBox();
            txtPortHttps = new System.Windows.Forms.TextBox();
            txtKennwortHttps = new System.Windows.Forms.TextBox();
            txtBenutzerHttps = new System.Windows.Forms.TextBox();
            txtServerHttps = new System.Windows.Forms.TextBox();
            lblPortHttps = new System.Windows.Forms.Label();
            chkProxySmtp = new System.Windows.Forms.CheckBox();
            chkProxyHttp = new System.Windows.Forms.CheckBox();
            txtPortSmtp = new System.Windows.Forms.TextBox();
            txtKennwortSmtp = new System.Windows.Forms.TextBox();
            txtBenutzerSmtp = new System.Windows.Forms.TextBox();
            txtServerSmtp = new System.Windows.Forms.TextBox();
            lblPortSmtp = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            chkProxyEinstellungFuerAlle = new System.Windows.Forms.CheckBox();
            label2 = new System.Windows.Forms.Label();
            txtPortHttp = new System.Windows.Forms.TextBox();
            txtKennwortHttp = new System.Windows.Forms.TextBox();
            txtBenutzerHttp = new System.Windows.Forms.TextBox();
            txtServerHttp = new System.Windows.Forms.TextBox();
            lblPortHttp = new System.Windows.Forms.Label();
            lblKennwort = new System.Windows.Forms.Label();
            lblBenutzer = new System.Windows.Forms.Label();
            lblServer = new System.Windows.Forms.Label();
            chkProxyDeaktiveren = new System.Windows.Forms.CheckBox();
            grpProxyDeaktivieren = new System.Windows.Forms.GroupBox();
            chkHttpsProxyDeaktiveren = new System.Windows.Forms.CheckBox();
            chkSmtpProxyDeaktiveren = new System.Windows.Forms.CheckBox();
            chkHttpProxyDeaktiveren = new System.Windows.Forms.CheckBox();
            grpProxyEinstellungen.SuspendLayout();
            grpProxyDeaktivieren.SuspendLayout();
						SuspendLayout();
						// 
						// label3
						// 
						label3.AutoSize = true;
						label3.Font = new System.Drawing.Font( "Microsoft Sans Serif" , 8.25F , System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0) ));
						label3.Location = new System.Drawing.Point( 12 , 9 );
						label3.Name = "label3";
						label3.Size = new System.Drawing.Size( 162 , 13 );
						label3.TabIndex = 0;
						label3.Text = "Einstellungen für den Proxy";
            // 
            // cmdOk
            // 
						cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
						cmdOk.BackColor = System.Drawing.SystemColors.Control;
						cmdOk.Location = new System.Drawing.Point( 676 , 323 );
						cmdOk.Name = "cmdOk";
						cmdOk.Size = new System.Drawing.Size( 85 , 26 );
						cmdOk.TabIndex = 47;
						cmdOk.Text = "OK";
						cmdOk.UseVisualStyleBackColor = false;
            // 
            // cmdAbbrechen
            // 
						cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
						cmdAbbrechen.BackColor = System.Drawing.SystemColors.Control;
						cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
						cmdAbbrechen.Location = new System.Drawing.Point( 767 , 323 );
						cmdAbbrechen.Name = "cmdAbbrechen";
						cmdAbbrechen.Size = new System.Drawing.Size( 85 , 26 );
						cmdAbbrechen.TabIndex = 48;
						cmdAbbrechen.Text = "Abbrechen";
						cmdAbbrechen.UseVisualStyleBackColor = false;
            // 
            // chkProxyEinstellungVerwenden
            // 
						chkProxyEinstellungVerwenden.AutoSize = true;
						chkProxyEinstellungVerwenden.Location = new System.Drawing.Point( 17 , 59 );
						chkProxyEinstellungVerwenden.Name = "chkProxyEinstellungVerwenden";
						chkProxyEinstellungVerwenden.Size = new System.Drawing.Size( 211 , 17 );
						chkProxyEinstellungVerwenden.TabIndex = 2;
						chkProxyEinstellungVerwenden.Text = "Folgende Proxyeinstellungen benutzen:";
						chkProxyEinstellungVerwenden.UseVisualStyleBackColor = true;
						chkProxyEinstellungVerwenden.CheckedChanged += this.chkProxy_CheckedChanged;
            // 
            // label1
            // 
						label1.AutoSize = true;
						label1.Location = new System.Drawing.Point( 14 , 36 );
						label1.Name = "label1";
						label1.Size = new System.Drawing.Size( 252 , 13 );
						label1.TabIndex = 1;
						label1.Text = "Geben Sie die Verbindungsdaten für Ihren Proxy an.";
            // 
            // grpProxyEinstellungen
            // 
						grpProxyEinstellungen.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) )));
						grpProxyEinstellungen.Controls.Add( label10 );
						grpProxyEinstellungen.Controls.Add( cboHttpAuth );
						grpProxyEinstellungen.Controls.Add( cboHttpsAuth );
						grpProxyEinstellungen.Controls.Add( label5 );
						grpProxyEinstellungen.Controls.Add( cboSmtpProtokoll );
						grpProxyEinstellungen.Controls.Add( chkProxyHttps );
						grpProxyEinstellungen.Controls.Add( txtPortHttps );
						grpProxyEinstellungen.Controls.Add( txtKennwortHttps );
						grpProxyEinstellungen.Controls.Add( txtBenutzerHttps );
						grpProxyEinstellungen.Controls.Add( txtServerHttps );
						grpProxyEinstellungen.Controls.Add( lblPortHttps );
						grpProxyEinstellungen.Controls.Add( chkProxySmtp );
						grpProxyEinstellungen.Controls.Add( chkProxyHttp );
						grpProxyEinstellungen.Controls.Add( txtPortSmtp );
						grpProxyEinstellungen.Controls.Add( txtKennwortSmtp );
						grpProxyEinstellungen.Controls.Add( txtBenutzerSmtp );
						grpProxyEinstellungen.Controls.Add( txtServerSmtp );
						grpProxyEinstellungen.Controls.Add( lblPortSmtp );
						grpProxyEinstellungen.Controls.Add( label7 );
						grpProxyEinstellungen.Controls.Add( chkProxyEinstellungFuerAlle );
						grpProxyEinstellungen.Controls.Add( label2 );
						grpProxyEinstellungen.Controls.Add( txtPortHttp );
						grpProxyEinstellungen.Controls.Add( txtKennwortHttp );
						grpProxyEinstellungen.Controls.Add( txtBenutzerHttp );
						grpProxyEinstellungen.Controls.Add( txtServerHttp );
						grpProxyEinstellungen.Controls.Add( lblPortHttp );
						grpProxyEinstellungen.Controls.Add( lblKennwort );
						grpProxyEinstellungen.Controls.Add( lblBenutzer );
						grpProxyEinstellungen.Controls.Add( lblServer );
						grpProxyEinstellungen.Location = new System.Drawing.Point( 16 , 81 );
						grpProxyEinstellungen.Name = "grpProxyEinstellungen";
						grpProxyEinstellungen.Size = new System.Drawing.Size( 836 , 149 );
						grpProxyEinstellungen.TabIndex = 3;
						grpProxyEinstellungen.TabStop = false;
            // 
            // label10
            // 
						label10.AutoSize = true;
						label10.Location = new System.Drawing.Point( 603 , 16 );
						label10.Name = "label10";
						label10.Size = new System.Drawing.Size( 48 , 13 );
						label10.TabIndex = 9;
						label10.Text = "Protokoll";
            // 
            // cboHttpAuth
            // 
						cboHttpAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
						cboHttpAuth.Enabled = false;
						cboHttpAuth.FormattingEnabled = true;
						cboHttpAuth.Location = new System.Drawing.Point( 697 , 35 );
						cboHttpAuth.Name = "cboHttpAuth";
						cboHttpAuth.Size = new System.Drawing.Size( 88 , 21 );
						cboHttpAuth.TabIndex = 17;
            // 
            // cboHttpsAuth
            // 
						cboHttpsAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
						cboHttpsAuth.Enabled = false;
						cboHttpsAuth.FormattingEnabled = true;
						cboHttpsAuth.Location = new System.Drawing.Point( 697 , 62 );
						cboHttpsAuth.Name = "cboHttpsAuth";
						cboHttpsAuth.Size = new System.Drawing.Size( 88 , 21 );
						cboHttpsAuth.TabIndex = 24;
            // 
            // label5
            // 
						label5.AutoSize = true;
						label5.Location = new System.Drawing.Point( 697 , 15 );
						label5.Name = "label5";
						label5.Size = new System.Drawing.Size( 131 , 13 );
						label5.TabIndex = 10;
						label5.Text = "Authentifizierungsmethode";
            // 
            // cboSmtpProtokoll
            // 
						cboSmtpProtokoll.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
						cboSmtpProtokoll.Enabled = false;
						cboSmtpProtokoll.FormattingEnabled = true;
						cboSmtpProtokoll.Location = new System.Drawing.Point( 603 , 88 );
						cboSmtpProtokoll.Name = "cboSmtpProtokoll";
						cboSmtpProtokoll.Size = new System.Drawing.Size( 88 , 21 );
						cboSmtpProtokoll.TabIndex = 31;
            // 
            // chkProxyHttps
            // 
						chkProxyHttps.AutoSize = true;
						chkProxyHttps.Location = new System.Drawing.Point( 5 , 64 );
						chkProxyHttps.Name = "chkProxyHttps";
						chkProxyHttps.Size = new System.Drawing.Size( 62 , 17 );
						chkProxyHttps.TabIndex = 18;
						chkProxyHttps.Text = "H&TTPS";
						chkProxyHttps.UseVisualStyleBackColor = true;
						chkProxyHttps.CheckedChanged += this.chkProxyAlleHttpSmtp_CheckedChanged;
            // 
            // txtPortHttps
            // 
						txtPortHttps.Location = new System.Drawing.Point( 272 , 62 );
						txtPortHttps.Name = "txtPortHttps";
						txtPortHttps.Size = new System.Drawing.Size( 45 , 20 );
						txtPortHttps.TabIndex = 21;
            // 
            // txtKennwortHttps
            // 
						txtKennwortHttps.Location = new System.Drawing.Point( 462 , 62 );
						txtKennwortHttps.Name = "txtKennwortHttps";
						txtKennwortHttps.PasswordChar = '*';
						txtKennwortHttps.Size = new System.Drawing.Size( 135 , 20 );
						txtKennwortHttps.TabIndex = 23;
            // 
            // txtBenutzerHttps
            // 
						txtBenutzerHttps.Location = new System.Drawing.Point( 321 , 62 );
						txtBenutzerHttps.Name = "txtBenutzerHttps";
						txtBenutzerHttps.Size = new System.Drawing.Size( 135 , 20 );
						txtBenutzerHttps.TabIndex = 22;
            // 
            // txtServerHttps
            // 
						txtServerHttps.Location = new System.Drawing.Point( 101 , 62 );
						txtServerHttps.Name = "txtServerHttps";
						txtServerHttps.Size = new System.Drawing.Size( 153 , 20 );
						txtServerHttps.TabIndex = 19;
            // 
            // lblPortHttps
            // 
						lblPortHttps.AutoSize = true;
						lblPortHttps.Location = new System.Drawing.Point( 258 , 66 );
						lblPortHttps.Name = "lblPortHttps";
						lblPortHttps.Size = new System.Drawing.Size( 10 , 13 );
						lblPortHttps.TabIndex = 20;
						lblPortHttps.Text = ":";
            // 
            // chkProxySmtp
            // 
						chkProxySmtp.AutoSize = true;
						chkProxySmtp.Location = new System.Drawing.Point( 5 , 90 );
						chkProxySmtp.Name = "chkProxySmtp";
						chkProxySmtp.Size = new System.Drawing.Size( 56 , 17 );
						chkProxySmtp.TabIndex = 25;
						chkProxySmtp.Text = "&SMTP";
						chkProxySmtp.UseVisualStyleBackColor = true;
						chkProxySmtp.CheckedChanged += this.chkProxyAlleHttpSmtp_CheckedChanged;
            // 
            // chkProxyHttp
            // 
						chkProxyHttp.AutoSize = true;
						chkProxyHttp.Location = new System.Drawing.Point( 5 , 38 );
						chkProxyHttp.Name = "chkProxyHttp";
						chkProxyHttp.Size = new System.Drawing.Size( 55 , 17 );
						chkProxyHttp.TabIndex = 11;
						chkProxyHttp.Text = "&HTTP";
						chkProxyHttp.UseVisualStyleBackColor = true;
						chkProxyHttp.CheckedChanged += this.chkProxyAlleHttpSmtp_CheckedChanged;
            // 
            // txtPortSmtp
            // 
						txtPortSmtp.Location = new System.Drawing.Point( 272 , 88 );
						txtPortSmtp.Name = "txtPortSmtp";
						txtPortSmtp.Size = new System.Drawing.Size( 45 , 20 );
						txtPortSmtp.TabIndex = 28;
            // 
            // txtKennwortSmtp
            // 
						txtKennwortSmtp.Location = new System.Drawing.Point( 462 , 88 );
						txtKennwortSmtp.Name = "txtKennwortSmtp";
						txtKennwortSmtp.PasswordChar = '*';
						txtKennwortSmtp.Size = new System.Drawing.Size( 135 , 20 );
						txtKennwortSmtp.TabIndex = 30;
            // 
            // txtBenutzerSmtp
            // 
						txtBenutzerSmtp.Location = new System.Drawing.Point( 321 , 88 );
						txtBenutzerSmtp.Name = "txtBenutzerSmtp";
						txtBenutzerSmtp.Size = new System.Drawing.Size( 135 , 20 );
						txtBenutzerSmtp.TabIndex = 29;
            // 
            // txtServerSmtp
            // 
						txtServerSmtp.Location = new System.Drawing.Point( 101 , 88 );
						txtServerSmtp.Name = "txtServerSmtp";
						txtServerSmtp.Size = new System.Drawing.Size( 153 , 20 );
						txtServerSmtp.TabIndex = 26;
            // 
            // lblPortSmtp
            // 
						lblPortSmtp.AutoSize = true;
						lblPortSmtp.Location = new System.Drawing.Point( 258 , 92 );
						lblPortSmtp.Name = "lblPortSmtp";
						lblPortSmtp.Size = new System.Drawing.Size( 10 , 13 );
						lblPortSmtp.TabIndex = 27;
						lblPortSmtp.Text = ":";
            // 
            // label7
            // 
						label7.AutoSize = true;
						label7.Location = new System.Drawing.Point( 269 , 16 );
						label7.Name = "label7";
						label7.Size = new System.Drawing.Size( 26 , 13 );
						label7.TabIndex = 6;
						label7.Text = "Port";
            // 
            // chkProxyEinstellungFuerAlle
            // 
						chkProxyEinstellungFuerAlle.AutoSize = true;
						chkProxyEinstellungFuerAlle.Location = new System.Drawing.Point( 5 , 114 );
						chkProxyEinstellungFuerAlle.Name = "chkProxyEinstellungFuerAlle";
						chkProxyEinstellungFuerAlle.Size = new System.Drawing.Size( 276 , 17 );
						chkProxyEinstellungFuerAlle.TabIndex = 40;
						chkProxyEinstellungFuerAlle.Text = "Für &alle Protokolle denselben Proxyserver verwenden";
						chkProxyEinstellungFuerAlle.UseVisualStyleBackColor = true;
						chkProxyEinstellungFuerAlle.CheckedChanged += this.chkProxyAlleHttpSmtp_CheckedChanged;
            // 
            // label2
            // 
						label2.AutoSize = true;
						label2.Location = new System.Drawing.Point( 15 , 16 );
						label2.Name = "label2";
						label2.Size = new System.Drawing.Size( 25 , 13 );
						label2.TabIndex = 4;
						label2.Text = "Typ";
            // 
            // txtPortHttp
            // 
						txtPortHttp.Location = new System.Drawing.Point( 272 , 36 );
						txtPortHttp.Name = "txtPortHttp";
						txtPortHttp.Size = new System.Drawing.Size( 45 , 20 );
						txtPortHttp.TabIndex = 14;
            // 
            // txtKennwortHttp
            // 
						txtKennwortHttp.Location = new System.Drawing.Point( 462 , 35 );
						txtKennwortHttp.Name = "txtKennwortHttp";
						txtKennwortHttp.PasswordChar = '*';
						txtKennwortHttp.Size = new System.Drawing.Size( 135 , 20 );
						txtKennwortHttp.TabIndex = 16;
            // 
            // txtBenutzerHttp
            // 
						txtBenutzerHttp.Location = new System.Drawing.Point( 321 , 36 );
						txtBenutzerHttp.Name = "txtBenutzerHttp";
						txtBenutzerHttp.Size = new System.Drawing.Size( 135 , 20 );
						txtBenutzerHttp.TabIndex = 15;
            // 
            // txtServerHttp
            // 
						txtServerHttp.Location = new System.Drawing.Point( 101 , 36 );
						txtServerHttp.Name = "txtServerHttp";
						txtServerHttp.Size = new System.Drawing.Size( 153 , 20 );
						txtServerHttp.TabIndex = 12;
            // 
            // lblPortHttp
            // 
						lblPortHttp.AutoSize = true;
						lblPortHttp.Location = new System.Drawing.Point( 258 , 40 );
						lblPortHttp.Name = "lblPortHttp";
						lblPortHttp.Size = new System.Drawing.Size( 10 , 13 );
						lblPortHttp.TabIndex = 13;
						lblPortHttp.Text = ":";
            // 
            // lblKennwort
            // 
						lblKennwort.AutoSize = true;
						lblKennwort.Location = new System.Drawing.Point( 462 , 16 );
						lblKennwort.Name = "lblKennwort";
						lblKennwort.Size = new System.Drawing.Size( 52 , 13 );
						lblKennwort.TabIndex = 8;
						lblKennwort.Text = "Kennwort";
            // 
            // lblBenutzer
            // 
						lblBenutzer.AutoSize = true;
						lblBenutzer.Location = new System.Drawing.Point( 319 , 16 );
						lblBenutzer.Name = "lblBenutzer";
						lblBenutzer.Size = new System.Drawing.Size( 75 , 13 );
						lblBenutzer.TabIndex = 7;
						lblBenutzer.Text = "Benutzername";
            // 
            // lblServer
            // 
						lblServer.AutoSize = true;
						lblServer.Location = new System.Drawing.Point( 99 , 16 );
						lblServer.Name = "lblServer";
						lblServer.Size = new System.Drawing.Size( 62 , 13 );
						lblServer.TabIndex = 5;
						lblServer.Text = "Proxyserver";
            // 
            // chkProxyDeaktiveren
            // 
						chkProxyDeaktiveren.AutoSize = true;
						chkProxyDeaktiveren.Location = new System.Drawing.Point( 17 , 236 );
						chkProxyDeaktiveren.Name = "chkProxyDeaktiveren";
						chkProxyDeaktiveren.Size = new System.Drawing.Size( 492 , 17 );
						chkProxyDeaktiveren.TabIndex = 41;
						chkProxyDeaktiveren.Text = "Pro&xyeinstellungen des Betriebssystems während der Übertragung für folgende Typen deaktivieren:";
						chkProxyDeaktiveren.UseVisualStyleBackColor = true;
						chkProxyDeaktiveren.CheckedChanged += new System.EventHandler( this.chkProxyDeaktiveren_CheckedChanged );
            // 
            // grpProxyDeaktivieren
            // 
						grpProxyDeaktivieren.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) )));
						grpProxyDeaktivieren.Controls.Add( chkHttpsProxyDeaktiveren );
						grpProxyDeaktivieren.Controls.Add( chkSmtpProxyDeaktiveren );
						grpProxyDeaktivieren.Controls.Add( chkHttpProxyDeaktiveren );
						grpProxyDeaktivieren.Location = new System.Drawing.Point( 16 , 259 );
						grpProxyDeaktivieren.Name = "grpProxyDeaktivieren";
						grpProxyDeaktivieren.Size = new System.Drawing.Size( 836 , 52 );
						grpProxyDeaktivieren.TabIndex = 42;
						grpProxyDeaktivieren.TabStop = false;
            // 
            // chkHttpsProxyDeaktiveren
            // 
						chkHttpsProxyDeaktiveren.AutoSize = true;
						chkHttpsProxyDeaktiveren.Location = new System.Drawing.Point( 80 , 19 );
						chkHttpsProxyDeaktiveren.Name = "chkHttpsProxyDeaktiveren";
						chkHttpsProxyDeaktiveren.Size = new System.Drawing.Size( 62 , 17 );
						chkHttpsProxyDeaktiveren.TabIndex = 44;
						chkHttpsProxyDeaktiveren.Text = "H&TTPS";
						chkHttpsProxyDeaktiveren.UseVisualStyleBackColor = true;
            // 
            // chkSmtpProxyDeaktiveren
            // 
						chkSmtpProxyDeaktiveren.AutoSize = true;
						chkSmtpProxyDeaktiveren.Location = new System.Drawing.Point( 161 , 19 );
						chkSmtpProxyDeaktiveren.Name = "chkSmtpProxyDeaktiveren";
						chkSmtpProxyDeaktiveren.Size = new System.Drawing.Size( 56 , 17 );
						chkSmtpProxyDeaktiveren.TabIndex = 45;
						chkSmtpProxyDeaktiveren.Text = "&SMTP";
						chkSmtpProxyDeaktiveren.UseVisualStyleBackColor = true;
            // 
            // chkHttpProxyDeaktiveren
            // 
						chkHttpProxyDeaktiveren.AutoSize = true;
						chkHttpProxyDeaktiveren.Location = new System.Drawing.Point( 6 , 19 );
						chkHttpProxyDeaktiveren.Name = "chkHttpProxyDeaktiveren";
						chkHttpProxyDeaktiveren.Size = new System.Drawing.Size( 55 , 17 );
						chkHttpProxyDeaktiveren.TabIndex = 43;
						chkHttpProxyDeaktiveren.Text = "&HTTP";
						chkHttpProxyDeaktiveren.UseVisualStyleBackColor = true;
            // 
            // ProxyForm
            // 
						this.AcceptButton = cmdOk;
						AutoScaleDimensions = new System.Drawing.SizeF( 6F , 13F );
						AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
						BackColor = System.Drawing.Color.White;
						this.CancelButton = cmdAbbrechen;
						ClientSize = new System.Drawing.Size( 858 , 361 );
						Controls.Add( grpProxyDeaktivieren );
						Controls.Add( chkProxyDeaktiveren );
						Controls.Add( grpProxyEinstellungen );
						Controls.Add( chkProxyEinstellungVerwenden );
						Controls.Add( label1 );
						Controls.Add( cmdAbbrechen );
						Controls.Add( cmdOk );
						Controls.Add( label3 );
						FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
						MaximizeBox = false;
						MinimizeBox = false;
						Name = "ProxyForm";
						ShowInTaskbar = false;
						StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
						Text = "Proxyeinstellungen";
						Load += this.ProxyForm_Load;
						Shown += this.ProxyForm_Shown;
						grpProxyEinstellungen.ResumeLayout( false );
						grpProxyEinstellungen.PerformLayout();
						grpProxyDeaktivieren.ResumeLayout( false );
						grpProxyDeaktivieren.PerformLayout();
						ResumeLayout( false );
						PerformLayout();
      }

      #endregion
}
}
