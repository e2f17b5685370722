/*
 * Shows a proxy settings dialog whose public check boxes, text boxes and combo boxes hold the
 * values the creator reads and writes, since the form keeps no settings of its own. Every check
 * box change goes through EnableProxy, which works out which rows are enabled, clears fields that
 * no longer apply and puts dependent check boxes into a consistent state. EnableProxy changes
 * check boxes itself, so the DisableEvent flag is raised while it runs and the CheckedChanged
 * handlers return early instead of recursing. Load wires focus and tooltip behaviour and then
 * calls EnableProxy once. OK and Cancel both raise the handler passed to the constructor.
 */
using System.Windows.Forms;
using System;
using SOLRATIA.dakota.DakotaGui;
using SOLRATIA.dakota.Helper;
using System.ComponentModel;
using System.Drawing;

namespace SOLRATIA.dakota.Formulare
{
	public class ProxyForm : Form
	{
		/// <summary>
		/// The same pruefeEinstellungen handler is attached to both buttons, so it gets clicks from
		/// OK and from Abbrechen and must use the sender to tell them apart. cmdOk has no
		/// DialogResult, so clicking it does not close the dialog by itself, while cmdAbbrechen
		/// carries DialogResult.Cancel.
		/// </summary>
		public ProxyForm(FormularHelper formularHelper, EventHandler pruefeEinstellungen, Variante.Variante variante)
		{
			Formular = formularHelper;
			Formular.SystemZeichenSatzSetzen(this);
			InitializeComponent();

			this.SetVarianteIcon(variante);
			this.cmdOk.Click += pruefeEinstellungen;
			this.cmdAbbrechen.Click += pruefeEinstellungen;
		}

		/// <summary>
		/// Assigned only in the constructor; the GotFocus lambdas attached in Load use it later.
		/// </summary>
		private FormularHelper Formular { get; }

		/// <summary>
		/// Central state function called by every handler and once from Load. It reads the master
		/// check box, the "same proxy for all" box and the per-protocol boxes, then writes Enabled,
		/// CheckState, Text and SelectedIndex on the dependent controls. It always finishes by
		/// clearing DisableEvent, which callers rely on after setting the flag themselves.
		/// </summary>
		private void EnableProxy()
		{
			this.grpProxyEinstellungen.Enabled = this.chkProxyEinstellungVerwenden.Checked;

			this.grpProxyDeaktivieren.Enabled = this.chkProxyDeaktiveren.Checked;

			// Raised before any CheckState assignment below, because each assignment fires
			// CheckedChanged and the handlers would otherwise call EnableProxy again from inside
			// itself.
			this.DisableEvent = true;
			// Shared-proxy mode: HTTP is forced on as the single editable row, and HTTPS, SMTP and
			// FTP are unchecked, emptied and locked. For example, with both boxes checked and SMTP
			// previously checked, SMTP ends up unchecked and disabled, and its server text is
			// cleared.
			if (chkProxyEinstellungFuerAlle.Checked && this.chkProxyEinstellungVerwenden.Checked)
			{
				chkProxyDeaktiveren.CheckState = CheckState.Unchecked;
				chkHttpProxyDeaktiveren.CheckState = CheckState.Unchecked;
				chkHttpsProxyDeaktiveren.CheckState = CheckState.Unchecked;
				chkSmtpProxyDeaktiveren.CheckState = CheckState.Unchecked;
				chkFtpProxyDeaktiveren.CheckState = CheckState.Unchecked;

				chkProxyHttp.CheckState = CheckState.Checked;

				chkProxyHttps.Enabled = false;
				chkProxyHttps.CheckState = CheckState.Unchecked;
				this.txtServerHttps.Text = string.Empty;
				this.txtPortHttps.Text = string.Empty;
				this.txtBenutzerHttps.Text = string.Empty;
				this.txtKennwortHttps.Text = string.Empty;
				this.cboHttpsAuth.Enabled = false;
				// SelectedIndex = 0 on an empty ComboBox throws ArgumentOutOfRangeException, and
				// no items are added in this file, so each reset is guarded by the item count.
				if (this.cboHttpsAuth.Items.Count > 0)
					this.cboHttpsAuth.SelectedIndex = 0;

				chkProxySmtp.Enabled = false;
				chkProxySmtp.CheckState = CheckState.Unchecked;
				this.txtServerSmtp.Text = string.Empty;
				this.txtPortSmtp.Text = string.Empty;
				this.txtBenutzerSmtp.Text = string.Empty;
				this.txtKennwortSmtp.Text = string.Empty;
				this.cboSmtpProtokoll.Enabled = false;
				if (this.cboSmtpProtokoll.Items.Count > 0)
					this.cboSmtpProtokoll.SelectedIndex = 0;

				chkProxyFtp.Enabled = false;
				chkProxyFtp.CheckState = CheckState.Unchecked;
				this.txtServerFtp.Text = string.Empty;
				this.txtPortFtp.Text = string.Empty;
				this.txtBenutzerFtp.Text = string.Empty;
				this.txtKennwortFtp.Text = string.Empty;
				this.cboFtpProtokoll.Enabled = false;
				if (this.cboFtpProtokoll.Items.Count > 0)
					this.cboFtpProtokoll.SelectedIndex = 0;
				this.cboFtpAuth.Enabled = false;
				if (this.cboFtpAuth.Items.Count > 0)
					this.cboFtpAuth.SelectedIndex = 0;
			}
			else
			{
				// Leaving shared-proxy mode makes the three protocol check boxes selectable again,
				// but does not restore values that were cleared earlier.
				chkProxyHttps.Enabled = true;
				chkProxySmtp.Enabled = true;
				chkProxyFtp.Enabled = true;
			}

			// This runs after the shared-proxy branch. With the master box unchecked the else
			// branch has already enabled the HTTPS, SMTP and FTP check boxes, but they sit in a
			// disabled group. Re-checking the master box keeps them enabled.
			if (!this.chkProxyEinstellungVerwenden.Checked)
			{
				this.chkProxyHttp.CheckState = CheckState.Unchecked;
				this.chkProxyHttps.CheckState = CheckState.Unchecked;
				this.chkProxySmtp.CheckState = CheckState.Unchecked;
				this.chkProxyFtp.CheckState = CheckState.Unchecked;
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
				this.txtServerFtp.Text = string.Empty;
				this.txtPortFtp.Text = string.Empty;
				this.txtBenutzerFtp.Text = string.Empty;
				this.txtKennwortFtp.Text = string.Empty;
				if (this.cboFtpProtokoll.Items.Count > 0)
					this.cboFtpProtokoll.SelectedIndex = 0;
				if (this.cboFtpAuth.Items.Count > 0)
					this.cboFtpAuth.SelectedIndex = 0;
			}

			// The HTTP and HTTPS rows need only the master box and their own box. In shared-proxy
			// mode HTTPS has just been unchecked, so only HTTP stays editable.
			this.txtServerHttp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked);
			this.lblPortHttp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked);
			this.txtPortHttp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked);
			this.txtBenutzerHttp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked);
			this.txtKennwortHttp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked);
			this.cboHttpAuth.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttp.Checked);

			this.txtServerHttps.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked);
			this.lblPortHttps.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked);
			this.txtPortHttps.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked);
			this.txtBenutzerHttps.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked);
			this.txtKennwortHttps.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked);
			this.cboHttpsAuth.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyHttps.Checked);

			// SMTP and FTP rows also require shared-proxy mode to be off. For example, master
			// checked, SMTP checked and "for all" unchecked gives true; any of the three flipped
			// gives false.
			this.txtServerSmtp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.lblPortSmtp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.txtPortSmtp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.txtBenutzerSmtp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.txtKennwortSmtp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.cboSmtpProtokoll.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxySmtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);

			this.txtServerFtp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyFtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.lblPortFtp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyFtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.txtPortFtp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyFtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.txtBenutzerFtp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyFtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.txtKennwortFtp.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyFtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.cboFtpProtokoll.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyFtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);
			this.cboFtpAuth.Enabled = (this.chkProxyEinstellungVerwenden.Checked && this.chkProxyFtp.Checked && !this.chkProxyEinstellungFuerAlle.Checked);


			// Each per-protocol "disable system proxy" box is usable only while the master disable
			// box is checked, and it is cleared whenever that box is unchecked. This way no
			// sub-option stays set under an inactive master.
			this.chkHttpProxyDeaktiveren.Enabled = this.chkProxyDeaktiveren.Checked;
			if (this.chkProxyDeaktiveren.CheckState == CheckState.Unchecked)
				this.chkHttpProxyDeaktiveren.CheckState = CheckState.Unchecked;

			this.chkHttpsProxyDeaktiveren.Enabled = this.chkProxyDeaktiveren.Checked;
			if (this.chkProxyDeaktiveren.CheckState == CheckState.Unchecked)
				this.chkHttpsProxyDeaktiveren.CheckState = CheckState.Unchecked;

			this.chkSmtpProxyDeaktiveren.Enabled = this.chkProxyDeaktiveren.Checked;
			if (this.chkProxyDeaktiveren.CheckState == CheckState.Unchecked)
				this.chkSmtpProxyDeaktiveren.CheckState = CheckState.Unchecked;

			this.chkFtpProxyDeaktiveren.Enabled = this.chkProxyDeaktiveren.Checked;
			if (this.chkProxyDeaktiveren.CheckState == CheckState.Unchecked)
				this.chkFtpProxyDeaktiveren.CheckState = CheckState.Unchecked;
			// Reset here so that user clicks reach the handlers again. The flag stays raised if
			// anything above throws.
			this.DisableEvent = false;
		}

		/// <summary>
		/// Handles the "use these proxy settings" box. Any change to it clears the "disable system
		/// proxy" box, so the two options are never left set together.
		/// </summary>
		private void chkProxy_CheckedChanged(object sender, System.EventArgs e)
		{
			if (DisableEvent)
				return;
			// The flag is raised before unchecking chkProxyDeaktiveren, so that box's handler
			// returns early instead of clearing this box in turn; EnableProxy lowers it again.
			DisableEvent = true;
			chkProxyDeaktiveren.CheckState = CheckState.Unchecked;

			EnableProxy();
		}

		/// <summary>
		/// Toggling shared-proxy mode only needs a full recompute; EnableProxy does the locking and
		/// clearing.
		/// </summary>
		private void chkProxyFuerAlle_CheckedChanged(object sender, System.EventArgs e)
		{
			if (DisableEvent)
				return;
			EnableProxy();
		}

		/// <summary>
		/// Shown fires after Load, so focus goes to the master check box once the enabled states
		/// are settled.
		/// </summary>
		private void ProxyForm_Shown(object sender, System.EventArgs e)
		{
			this.chkProxyEinstellungVerwenden.Select();
		}

		/// <summary>
		/// Runs once before the dialog first appears, after any values have been written into the
		/// public controls following construction.
		/// </summary>
		private void ProxyForm_Load(object sender, System.EventArgs e)
		{
			// Each text box hands itself to Formular.SelectText when it gains focus. The lambda
			// parameters are unused, and the differing names carry no meaning.
			txtServerHttp.GotFocus += (i, g) => Formular.SelectText(txtServerHttp, true);
			txtPortHttp.GotFocus += (s, g) => Formular.SelectText(txtPortHttp, true);
			txtBenutzerHttp.GotFocus += (x, g) => Formular.SelectText(txtBenutzerHttp, true);
			txtKennwortHttp.GotFocus += (y, g) => Formular.SelectText(txtKennwortHttp, true);

			txtServerHttps.GotFocus += (@as, g) => Formular.SelectText(txtServerHttps, true);
			txtPortHttps.GotFocus += (by, g) => Formular.SelectText(txtPortHttps, true);
			txtBenutzerHttps.GotFocus += (@do, g) => Formular.SelectText(txtBenutzerHttps, true);
			txtKennwortHttps.GotFocus += (id, g) => Formular.SelectText(txtKennwortHttps, true);

			txtServerSmtp.GotFocus += (@if, g) => Formular.SelectText(txtServerSmtp, true);
			txtPortSmtp.GotFocus += (@in, g) => Formular.SelectText(txtPortSmtp, true);
			txtBenutzerSmtp.GotFocus += (@is, g) => Formular.SelectText(txtBenutzerSmtp, true);
			txtKennwortSmtp.GotFocus += (kk, g) => Formular.SelectText(txtKennwortSmtp, true);

			txtServerFtp.GotFocus += (kl, g) => Formular.SelectText(txtServerFtp, true);
			txtPortFtp.GotFocus += (km, g) => Formular.SelectText(txtPortFtp, true);
			txtBenutzerFtp.GotFocus += (kn, g) => Formular.SelectText(txtBenutzerFtp, true);
			txtKennwortFtp.GotFocus += (ko, g) => Formular.SelectText(txtKennwortFtp, true);

			// Tooltips are attached to every input row, including the ones that start disabled.
			toolTip.SetToolTip(this.txtServerHttp, "Bitte geben Sie den Proxyserver an.");
			toolTip.SetToolTip(this.txtPortHttp, "Bitte geben Sie den Port des Proxyservers an.");
			toolTip.SetToolTip(this.txtBenutzerHttp, "Bitte geben Sie den Benutzernamen für die Anmeldung an.");
			toolTip.SetToolTip(this.txtKennwortHttp, "Bitte geben Sie das Kennwort für die Anmeldung an.");
			toolTip.SetToolTip(this.cboHttpAuth, "Bitte wählen Sie die Authentifizierungsmethode aus.");

			toolTip.SetToolTip(this.txtServerHttps, "Bitte geben Sie den Proxyserver an.");
			toolTip.SetToolTip(this.txtPortHttps, "Bitte geben Sie den Port des Proxyservers an.");
			toolTip.SetToolTip(this.txtBenutzerHttps, "Bitte geben Sie den Benutzernamen für die Anmeldung an.");
			toolTip.SetToolTip(this.txtKennwortHttps, "Bitte geben Sie das Kennwort für die Anmeldung an.");
			toolTip.SetToolTip(this.cboHttpsAuth, "Bitte wählen Sie die Authentifizierungsmethode aus.");

			toolTip.SetToolTip(this.txtServerSmtp, "Bitte geben Sie den Proxyserver an.");
			toolTip.SetToolTip(this.txtPortSmtp, "Bitte geben Sie den Port des Proxyservers an.");
			toolTip.SetToolTip(this.txtBenutzerSmtp, "Bitte geben Sie den Benutzernamen für die Anmeldung an.");
			toolTip.SetToolTip(this.txtKennwortSmtp, "Bitte geben Sie das Kennwort für die Anmeldung an.");
			toolTip.SetToolTip(this.cboSmtpProtokoll, "Bitte wählen Sie das Protokoll aus.");

			toolTip.SetToolTip(this.txtServerFtp, "Bitte geben Sie den Proxyserver an.");
			toolTip.SetToolTip(this.txtPortFtp, "Bitte geben Sie den Port des Proxyservers an.");
			toolTip.SetToolTip(this.txtBenutzerFtp, "Bitte geben Sie den Benutzernamen für die Anmeldung an.");
			toolTip.SetToolTip(this.txtKennwortFtp, "Bitte geben Sie das Kennwort für die Anmeldung an.");
			toolTip.SetToolTip(this.cboFtpProtokoll, "Bitte wählen Sie das Protokoll aus.");
			toolTip.SetToolTip(this.cboFtpAuth, "Bitte wählen Sie die Authentifizierungsmethode aus.");

			// Makes the initial enabled and cleared state match the values the controls hold now.
			// Without it, every combo box would stay disabled as set in the designer code.
			this.EnableProxy();
		}

		/// <summary>
		/// The HTTP, SMTP, FTP and HTTPS handlers share this pattern: ignore changes made by
		/// EnableProxy itself, otherwise recompute everything.
		/// </summary>
		private void chkProxyHttp_CheckedChanged(object sender, System.EventArgs e)
		{
			if (DisableEvent)
				return;
			this.EnableProxy();
		}

		private void chkProxySmtp_CheckedChanged(object sender, System.EventArgs e)
		{
			if (DisableEvent)
				return;

			this.EnableProxy();
		}

		private void chkProxyFtp_CheckedChanged(object sender, System.EventArgs e)
		{
			if (DisableEvent)
				return;

			this.EnableProxy();
		}

		/// <summary>
		/// Mirror of chkProxy_CheckedChanged: any change to the "disable system proxy" box clears
		/// the "use these proxy settings" box.
		/// </summary>
		private void chkProxyDeaktiveren_CheckedChanged(object sender, System.EventArgs e)
		{
			if (DisableEvent)
				return;
			// Raised so that unchecking the master box does not run chkProxy_CheckedChanged, which
			// would clear this box again.
			DisableEvent = true;
			this.chkProxyEinstellungVerwenden.CheckState = CheckState.Unchecked;
			this.EnableProxy();
		}

		private void chkProxyHttps_CheckedChanged(object sender, EventArgs e)
		{
			if (DisableEvent)
				return;
			this.EnableProxy();
		}

		#region --- Designercode

		/// <summary>
		/// Disposes the designer's component container, which owns the tooltip, before the base
		/// form disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The public controls are the dialog's data interface, so renaming or making them private
		/// affects any code that reads the settings.
		/// </summary>
		private IContainer components;
		private Label label3;
		private Button cmdOk;
		private Button cmdAbbrechen;
		public CheckBox chkProxyEinstellungVerwenden;
		private Label label1;
		private ToolTip toolTip;
		public GroupBox grpProxyEinstellungen;
		public TextBox txtPortFtp;
		public TextBox txtKennwortFtp;
		public TextBox txtBenutzerFtp;
		public TextBox txtServerFtp;
		private Label lblPortFtp;
		public TextBox txtPortSmtp;
		public TextBox txtKennwortSmtp;
		public TextBox txtBenutzerSmtp;
		public TextBox txtServerSmtp;
		private Label lblPortSmtp;
		private Label label7;
		public CheckBox chkProxyEinstellungFuerAlle;
		private Label label2;
		public TextBox txtPortHttp;
		public TextBox txtKennwortHttp;
		public TextBox txtBenutzerHttp;
		public TextBox txtServerHttp;
		private Label lblPortHttp;
		private Label lblKennwort;
		private Label lblBenutzer;
		private Label lblServer;
		public CheckBox chkProxySmtp;
		public CheckBox chkProxyFtp;
		public CheckBox chkProxyHttp;
		public CheckBox chkProxyDeaktiveren;
		private GroupBox grpProxyDeaktivieren;
		public CheckBox chkSmtpProxyDeaktiveren;
		public CheckBox chkFtpProxyDeaktiveren;
		public CheckBox chkHttpProxyDeaktiveren;
		public CheckBox chkProxyHttps;
		public TextBox txtPortHttps;
		public TextBox txtKennwortHttps;
		public TextBox txtBenutzerHttps;
		public TextBox txtServerHttps;
		private Label lblPortHttps;
		public CheckBox chkHttpsProxyDeaktiveren;
		public ComboBox cboSmtpProtokoll;
		private Label label5;
		public ComboBox cboHttpAuth;
		public ComboBox cboHttpsAuth;
		public ComboBox cboFtpAuth;
		public ComboBox cboFtpProtokoll;
		private Label label10;
		/// <summary>
		/// Builds the layout and attaches CheckedChanged to the master, shared-proxy, disable and
		/// four protocol check boxes. The four per-protocol disable boxes get no handler, so they
		/// never trigger EnableProxy.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label3 = new System.Windows.Forms.Label();
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdAbbrechen = new System.Windows.Forms.Button();
			this.chkProxyEinstellungVerwenden = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.grpProxyEinstellungen = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.cboFtpAuth = new System.Windows.Forms.ComboBox();
			this.cboFtpProtokoll = new System.Windows.Forms.ComboBox();
			this.cboHttpAuth = new System.Windows.Forms.ComboBox();
			this.cboHttpsAuth = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cboSmtpProtokoll = new System.Windows.Forms.ComboBox();
			this.chkProxyHttps = new System.Windows.Forms.CheckBox();
			this.txtPortHttps = new System.Windows.Forms.TextBox();
			this.txtKennwortHttps = new System.Windows.Forms.TextBox();
			this.txtBenutzerHttps = new System.Windows.Forms.TextBox();
			this.txtServerHttps = new System.Windows.Forms.TextBox();
			this.lblPortHttps = new System.Windows.Forms.Label();
			this.chkProxySmtp = new System.Windows.Forms.CheckBox();
			this.chkProxyFtp = new System.Windows.Forms.CheckBox();
			this.chkProxyHttp = new System.Windows.Forms.CheckBox();
			this.txtPortFtp = new System.Windows.Forms.TextBox();
			this.txtKennwortFtp = new System.Windows.Forms.TextBox();
			this.txtBenutzerFtp = new System.Windows.Forms.TextBox();
			this.txtServerFtp = new System.Windows.Forms.TextBox();
			this.lblPortFtp = new System.Windows.Forms.Label();
			this.txtPortSmtp = new System.Windows.Forms.TextBox();
			this.txtKennwortSmtp = new System.Windows.Forms.TextBox();
			this.txtBenutzerSmtp = new System.Windows.Forms.TextBox();
			this.txtServerSmtp = new System.Windows.Forms.TextBox();
			this.lblPortSmtp = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.chkProxyEinstellungFuerAlle = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtPortHttp = new System.Windows.Forms.TextBox();
			this.txtKennwortHttp = new System.Windows.Forms.TextBox();
			this.txtBenutzerHttp = new System.Windows.Forms.TextBox();
			this.txtServerHttp = new System.Windows.Forms.TextBox();
			this.lblPortHttp = new System.Windows.Forms.Label();
			this.lblKennwort = new System.Windows.Forms.Label();
			this.lblBenutzer = new System.Windows.Forms.Label();
			this.lblServer = new System.Windows.Forms.Label();
			this.chkProxyDeaktiveren = new System.Windows.Forms.CheckBox();
			this.grpProxyDeaktivieren = new System.Windows.Forms.GroupBox();
			this.chkHttpsProxyDeaktiveren = new System.Windows.Forms.CheckBox();
			this.chkSmtpProxyDeaktiveren = new System.Windows.Forms.CheckBox();
			this.chkFtpProxyDeaktiveren = new System.Windows.Forms.CheckBox();
			this.chkHttpProxyDeaktiveren = new System.Windows.Forms.CheckBox();
			this.grpProxyEinstellungen.SuspendLayout();
			this.grpProxyDeaktivieren.SuspendLayout();
			this.SuspendLayout();
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(12, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(162, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Einstellungen für den Proxy";
			// 
			// cmdOk
			// 
			this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOk.Location = new System.Drawing.Point(676, 372);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(85, 26);
			this.cmdOk.TabIndex = 47;
			this.cmdOk.Text = "OK";
			this.cmdOk.UseVisualStyleBackColor = false;
			// 
			// cmdAbbrechen
			// 
			this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdAbbrechen.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdAbbrechen.Location = new System.Drawing.Point(767, 372);
			this.cmdAbbrechen.Name = "cmdAbbrechen";
			this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
			this.cmdAbbrechen.TabIndex = 48;
			this.cmdAbbrechen.Text = "Abbrechen";
			this.cmdAbbrechen.UseVisualStyleBackColor = false;
			// 
			// chkProxyEinstellungVerwenden
			// 
			this.chkProxyEinstellungVerwenden.AutoSize = true;
			this.chkProxyEinstellungVerwenden.Location = new System.Drawing.Point(17, 59);
			this.chkProxyEinstellungVerwenden.Name = "chkProxyEinstellungVerwenden";
			this.chkProxyEinstellungVerwenden.Size = new System.Drawing.Size(211, 17);
			this.chkProxyEinstellungVerwenden.TabIndex = 2;
			this.chkProxyEinstellungVerwenden.Text = "Folgende Proxyeinstellungen benutzen:";
			this.chkProxyEinstellungVerwenden.UseVisualStyleBackColor = true;
			this.chkProxyEinstellungVerwenden.CheckedChanged += new System.EventHandler(this.chkProxy_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(14, 36);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(252, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Geben Sie die Verbindungsdaten für Ihren Proxy an.";
			// 
			// grpProxyEinstellungen
			// 
			this.grpProxyEinstellungen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpProxyEinstellungen.Controls.Add(this.label10);
			this.grpProxyEinstellungen.Controls.Add(this.cboFtpAuth);
			this.grpProxyEinstellungen.Controls.Add(this.cboFtpProtokoll);
			this.grpProxyEinstellungen.Controls.Add(this.cboHttpAuth);
			this.grpProxyEinstellungen.Controls.Add(this.cboHttpsAuth);
			this.grpProxyEinstellungen.Controls.Add(this.label5);
			this.grpProxyEinstellungen.Controls.Add(this.cboSmtpProtokoll);
			this.grpProxyEinstellungen.Controls.Add(this.chkProxyHttps);
			this.grpProxyEinstellungen.Controls.Add(this.txtPortHttps);
			this.grpProxyEinstellungen.Controls.Add(this.txtKennwortHttps);
			this.grpProxyEinstellungen.Controls.Add(this.txtBenutzerHttps);
			this.grpProxyEinstellungen.Controls.Add(this.txtServerHttps);
			this.grpProxyEinstellungen.Controls.Add(this.lblPortHttps);
			this.grpProxyEinstellungen.Controls.Add(this.chkProxySmtp);
			this.grpProxyEinstellungen.Controls.Add(this.chkProxyFtp);
			this.grpProxyEinstellungen.Controls.Add(this.chkProxyHttp);
			this.grpProxyEinstellungen.Controls.Add(this.txtPortFtp);
			this.grpProxyEinstellungen.Controls.Add(this.txtKennwortFtp);
			this.grpProxyEinstellungen.Controls.Add(this.txtBenutzerFtp);
			this.grpProxyEinstellungen.Controls.Add(this.txtServerFtp);
			this.grpProxyEinstellungen.Controls.Add(this.lblPortFtp);
			this.grpProxyEinstellungen.Controls.Add(this.txtPortSmtp);
			this.grpProxyEinstellungen.Controls.Add(this.txtKennwortSmtp);
			this.grpProxyEinstellungen.Controls.Add(this.txtBenutzerSmtp);
			this.grpProxyEinstellungen.Controls.Add(this.txtServerSmtp);
			this.grpProxyEinstellungen.Controls.Add(this.lblPortSmtp);
			this.grpProxyEinstellungen.Controls.Add(this.label7);
			this.grpProxyEinstellungen.Controls.Add(this.chkProxyEinstellungFuerAlle);
			this.grpProxyEinstellungen.Controls.Add(this.label2);
			this.grpProxyEinstellungen.Controls.Add(this.txtPortHttp);
			this.grpProxyEinstellungen.Controls.Add(this.txtKennwortHttp);
			this.grpProxyEinstellungen.Controls.Add(this.txtBenutzerHttp);
			this.grpProxyEinstellungen.Controls.Add(this.txtServerHttp);
			this.grpProxyEinstellungen.Controls.Add(this.lblPortHttp);
			this.grpProxyEinstellungen.Controls.Add(this.lblKennwort);
			this.grpProxyEinstellungen.Controls.Add(this.lblBenutzer);
			this.grpProxyEinstellungen.Controls.Add(this.lblServer);
			this.grpProxyEinstellungen.Location = new System.Drawing.Point(16, 81);
			this.grpProxyEinstellungen.Name = "grpProxyEinstellungen";
			this.grpProxyEinstellungen.Size = new System.Drawing.Size(836, 177);
			this.grpProxyEinstellungen.TabIndex = 3;
			this.grpProxyEinstellungen.TabStop = false;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(603, 16);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(48, 13);
			this.label10.TabIndex = 9;
			this.label10.Text = "Protokoll";
			// 
			// cboFtpAuth
			// 
			this.cboFtpAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFtpAuth.Enabled = false;
			this.cboFtpAuth.FormattingEnabled = true;
			this.cboFtpAuth.Location = new System.Drawing.Point(697, 114);
			this.cboFtpAuth.Name = "cboFtpAuth";
			this.cboFtpAuth.Size = new System.Drawing.Size(88, 21);
			this.cboFtpAuth.TabIndex = 39;
			// 
			// cboFtpProtokoll
			// 
			this.cboFtpProtokoll.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFtpProtokoll.Enabled = false;
			this.cboFtpProtokoll.FormattingEnabled = true;
			this.cboFtpProtokoll.Location = new System.Drawing.Point(603, 114);
			this.cboFtpProtokoll.Name = "cboFtpProtokoll";
			this.cboFtpProtokoll.Size = new System.Drawing.Size(88, 21);
			this.cboFtpProtokoll.TabIndex = 38;
			// 
			// cboHttpAuth
			// 
			this.cboHttpAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboHttpAuth.Enabled = false;
			this.cboHttpAuth.FormattingEnabled = true;
			this.cboHttpAuth.Location = new System.Drawing.Point(697, 35);
			this.cboHttpAuth.Name = "cboHttpAuth";
			this.cboHttpAuth.Size = new System.Drawing.Size(88, 21);
			this.cboHttpAuth.TabIndex = 17;
			// 
			// cboHttpsAuth
			// 
			this.cboHttpsAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboHttpsAuth.Enabled = false;
			this.cboHttpsAuth.FormattingEnabled = true;
			this.cboHttpsAuth.Location = new System.Drawing.Point(697, 62);
			this.cboHttpsAuth.Name = "cboHttpsAuth";
			this.cboHttpsAuth.Size = new System.Drawing.Size(88, 21);
			this.cboHttpsAuth.TabIndex = 24;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(697, 15);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(131, 13);
			this.label5.TabIndex = 10;
			this.label5.Text = "Authentifizierungsmethode";
			// 
			// cboSmtpProtokoll
			// 
			this.cboSmtpProtokoll.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSmtpProtokoll.Enabled = false;
			this.cboSmtpProtokoll.FormattingEnabled = true;
			this.cboSmtpProtokoll.Location = new System.Drawing.Point(603, 88);
			this.cboSmtpProtokoll.Name = "cboSmtpProtokoll";
			this.cboSmtpProtokoll.Size = new System.Drawing.Size(88, 21);
			this.cboSmtpProtokoll.TabIndex = 31;
			// 
			// chkProxyHttps
			// 
			this.chkProxyHttps.AutoSize = true;
			this.chkProxyHttps.Location = new System.Drawing.Point(5, 64);
			this.chkProxyHttps.Name = "chkProxyHttps";
			this.chkProxyHttps.Size = new System.Drawing.Size(62, 17);
			this.chkProxyHttps.TabIndex = 18;
			this.chkProxyHttps.Text = "H&TTPS";
			this.chkProxyHttps.UseVisualStyleBackColor = true;
			this.chkProxyHttps.CheckedChanged += new System.EventHandler(this.chkProxyHttps_CheckedChanged);
			// 
			// txtPortHttps
			// 
			this.txtPortHttps.Location = new System.Drawing.Point(272, 62);
			this.txtPortHttps.Name = "txtPortHttps";
			this.txtPortHttps.Size = new System.Drawing.Size(45, 20);
			this.txtPortHttps.TabIndex = 21;
			// 
			// txtKennwortHttps
			// 
			this.txtKennwortHttps.Location = new System.Drawing.Point(462, 62);
			this.txtKennwortHttps.Name = "txtKennwortHttps";
			this.txtKennwortHttps.PasswordChar = '*';
			this.txtKennwortHttps.Size = new System.Drawing.Size(135, 20);
			this.txtKennwortHttps.TabIndex = 23;
			// 
			// txtBenutzerHttps
			// 
			this.txtBenutzerHttps.Location = new System.Drawing.Point(321, 62);
			this.txtBenutzerHttps.Name = "txtBenutzerHttps";
			this.txtBenutzerHttps.Size = new System.Drawing.Size(135, 20);
			this.txtBenutzerHttps.TabIndex = 22;
			// 
			// txtServerHttps
			// 
			this.txtServerHttps.Location = new System.Drawing.Point(101, 62);
			this.txtServerHttps.Name = "txtServerHttps";
			this.txtServerHttps.Size = new System.Drawing.Size(153, 20);
			this.txtServerHttps.TabIndex = 19;
			// 
			// lblPortHttps
			// 
			this.lblPortHttps.AutoSize = true;
			this.lblPortHttps.Location = new System.Drawing.Point(258, 66);
			this.lblPortHttps.Name = "lblPortHttps";
			this.lblPortHttps.Size = new System.Drawing.Size(10, 13);
			this.lblPortHttps.TabIndex = 20;
			this.lblPortHttps.Text = ":";
			// 
			// chkProxySmtp
			// 
			this.chkProxySmtp.AutoSize = true;
			this.chkProxySmtp.Location = new System.Drawing.Point(5, 90);
			this.chkProxySmtp.Name = "chkProxySmtp";
			this.chkProxySmtp.Size = new System.Drawing.Size(56, 17);
			this.chkProxySmtp.TabIndex = 25;
			this.chkProxySmtp.Text = "&SMTP";
			this.chkProxySmtp.UseVisualStyleBackColor = true;
			this.chkProxySmtp.CheckedChanged += new System.EventHandler(this.chkProxySmtp_CheckedChanged);
			// 
			// chkProxyFtp
			// 
			this.chkProxyFtp.AutoSize = true;
			this.chkProxyFtp.Location = new System.Drawing.Point(5, 115);
			this.chkProxyFtp.Name = "chkProxyFtp";
			this.chkProxyFtp.Size = new System.Drawing.Size(46, 17);
			this.chkProxyFtp.TabIndex = 32;
			this.chkProxyFtp.Text = "&FTP";
			this.chkProxyFtp.UseVisualStyleBackColor = true;
			this.chkProxyFtp.CheckedChanged += new System.EventHandler(this.chkProxyFtp_CheckedChanged);
			// 
			// chkProxyHttp
			// 
			this.chkProxyHttp.AutoSize = true;
			this.chkProxyHttp.Location = new System.Drawing.Point(5, 38);
			this.chkProxyHttp.Name = "chkProxyHttp";
			this.chkProxyHttp.Size = new System.Drawing.Size(55, 17);
			this.chkProxyHttp.TabIndex = 11;
			this.chkProxyHttp.Text = "&HTTP";
			this.chkProxyHttp.UseVisualStyleBackColor = true;
			this.chkProxyHttp.CheckedChanged += new System.EventHandler(this.chkProxyHttp_CheckedChanged);
			// 
			// txtPortFtp
			// 
			this.txtPortFtp.Location = new System.Drawing.Point(272, 114);
			this.txtPortFtp.Name = "txtPortFtp";
			this.txtPortFtp.Size = new System.Drawing.Size(45, 20);
			this.txtPortFtp.TabIndex = 35;
			// 
			// txtKennwortFtp
			// 
			this.txtKennwortFtp.Location = new System.Drawing.Point(462, 114);
			this.txtKennwortFtp.Name = "txtKennwortFtp";
			this.txtKennwortFtp.PasswordChar = '*';
			this.txtKennwortFtp.Size = new System.Drawing.Size(135, 20);
			this.txtKennwortFtp.TabIndex = 37;
			// 
			// txtBenutzerFtp
			// 
			this.txtBenutzerFtp.Location = new System.Drawing.Point(321, 114);
			this.txtBenutzerFtp.Name = "txtBenutzerFtp";
			this.txtBenutzerFtp.Size = new System.Drawing.Size(135, 20);
			this.txtBenutzerFtp.TabIndex = 36;
			// 
			// txtServerFtp
			// 
			this.txtServerFtp.Location = new System.Drawing.Point(101, 114);
			this.txtServerFtp.Name = "txtServerFtp";
			this.txtServerFtp.Size = new System.Drawing.Size(153, 20);
			this.txtServerFtp.TabIndex = 33;
			// 
			// lblPortFtp
			// 
			this.lblPortFtp.AutoSize = true;
			this.lblPortFtp.Location = new System.Drawing.Point(258, 117);
			this.lblPortFtp.Name = "lblPortFtp";
			this.lblPortFtp.Size = new System.Drawing.Size(10, 13);
			this.lblPortFtp.TabIndex = 34;
			this.lblPortFtp.Text = ":";
			// 
			// txtPortSmtp
			// 
			this.txtPortSmtp.Location = new System.Drawing.Point(272, 88);
			this.txtPortSmtp.Name = "txtPortSmtp";
			this.txtPortSmtp.Size = new System.Drawing.Size(45, 20);
			this.txtPortSmtp.TabIndex = 28;
			// 
			// txtKennwortSmtp
			// 
			this.txtKennwortSmtp.Location = new System.Drawing.Point(462, 88);
			this.txtKennwortSmtp.Name = "txtKennwortSmtp";
			this.txtKennwortSmtp.PasswordChar = '*';
			this.txtKennwortSmtp.Size = new System.Drawing.Size(135, 20);
			this.txtKennwortSmtp.TabIndex = 30;
			// 
			// txtBenutzerSmtp
			// 
			this.txtBenutzerSmtp.Location = new System.Drawing.Point(321, 88);
			this.txtBenutzerSmtp.Name = "txtBenutzerSmtp";
			this.txtBenutzerSmtp.Size = new System.Drawing.Size(135, 20);
			this.txtBenutzerSmtp.TabIndex = 29;
			// 
			// txtServerSmtp
			// 
			this.txtServerSmtp.Location = new System.Drawing.Point(101, 88);
			this.txtServerSmtp.Name = "txtServerSmtp";
			this.txtServerSmtp.Size = new System.Drawing.Size(153, 20);
			this.txtServerSmtp.TabIndex = 26;
			// 
			// lblPortSmtp
			// 
			this.lblPortSmtp.AutoSize = true;
			this.lblPortSmtp.Location = new System.Drawing.Point(258, 92);
			this.lblPortSmtp.Name = "lblPortSmtp";
			this.lblPortSmtp.Size = new System.Drawing.Size(10, 13);
			this.lblPortSmtp.TabIndex = 27;
			this.lblPortSmtp.Text = ":";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(269, 16);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(26, 13);
			this.label7.TabIndex = 6;
			this.label7.Text = "Port";
			// 
			// chkProxyEinstellungFuerAlle
			// 
			this.chkProxyEinstellungFuerAlle.AutoSize = true;
			this.chkProxyEinstellungFuerAlle.Location = new System.Drawing.Point(5, 154);
			this.chkProxyEinstellungFuerAlle.Name = "chkProxyEinstellungFuerAlle";
			this.chkProxyEinstellungFuerAlle.Size = new System.Drawing.Size(276, 17);
			this.chkProxyEinstellungFuerAlle.TabIndex = 40;
			this.chkProxyEinstellungFuerAlle.Text = "Für &alle Protokolle denselben Proxyserver verwenden";
			this.chkProxyEinstellungFuerAlle.UseVisualStyleBackColor = true;
			this.chkProxyEinstellungFuerAlle.CheckedChanged += new System.EventHandler(this.chkProxyFuerAlle_CheckedChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(15, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(25, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Typ";
			// 
			// txtPortHttp
			// 
			this.txtPortHttp.Location = new System.Drawing.Point(272, 36);
			this.txtPortHttp.Name = "txtPortHttp";
			this.txtPortHttp.Size = new System.Drawing.Size(45, 20);
			this.txtPortHttp.TabIndex = 14;
			// 
			// txtKennwortHttp
			// 
			this.txtKennwortHttp.Location = new System.Drawing.Point(462, 35);
			this.txtKennwortHttp.Name = "txtKennwortHttp";
			this.txtKennwortHttp.PasswordChar = '*';
			this.txtKennwortHttp.Size = new System.Drawing.Size(135, 20);
			this.txtKennwortHttp.TabIndex = 16;
			// 
			// txtBenutzerHttp
			// 
			this.txtBenutzerHttp.Location = new System.Drawing.Point(321, 36);
			this.txtBenutzerHttp.Name = "txtBenutzerHttp";
			this.txtBenutzerHttp.Size = new System.Drawing.Size(135, 20);
			this.txtBenutzerHttp.TabIndex = 15;
			// 
			// txtServerHttp
			// 
			this.txtServerHttp.Location = new System.Drawing.Point(101, 36);
			this.txtServerHttp.Name = "txtServerHttp";
			this.txtServerHttp.Size = new System.Drawing.Size(153, 20);
			this.txtServerHttp.TabIndex = 12;
			// 
			// lblPortHttp
			// 
			this.lblPortHttp.AutoSize = true;
			this.lblPortHttp.Location = new System.Drawing.Point(258, 40);
			this.lblPortHttp.Name = "lblPortHttp";
			this.lblPortHttp.Size = new System.Drawing.Size(10, 13);
			this.lblPortHttp.TabIndex = 13;
			this.lblPortHttp.Text = ":";
			// 
			// lblKennwort
			// 
			this.lblKennwort.AutoSize = true;
			this.lblKennwort.Location = new System.Drawing.Point(462, 16);
			this.lblKennwort.Name = "lblKennwort";
			this.lblKennwort.Size = new System.Drawing.Size(52, 13);
			this.lblKennwort.TabIndex = 8;
			this.lblKennwort.Text = "Kennwort";
			// 
			// lblBenutzer
			// 
			this.lblBenutzer.AutoSize = true;
			this.lblBenutzer.Location = new System.Drawing.Point(319, 16);
			this.lblBenutzer.Name = "lblBenutzer";
			this.lblBenutzer.Size = new System.Drawing.Size(75, 13);
			this.lblBenutzer.TabIndex = 7;
			this.lblBenutzer.Text = "Benutzername";
			// 
			// lblServer
			// 
			this.lblServer.AutoSize = true;
			this.lblServer.Location = new System.Drawing.Point(99, 16);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(62, 13);
			this.lblServer.TabIndex = 5;
			this.lblServer.Text = "Proxyserver";
			// 
			// chkProxyDeaktiveren
			// 
			this.chkProxyDeaktiveren.AutoSize = true;
			this.chkProxyDeaktiveren.Location = new System.Drawing.Point(17, 286);
			this.chkProxyDeaktiveren.Name = "chkProxyDeaktiveren";
			this.chkProxyDeaktiveren.Size = new System.Drawing.Size(492, 17);
			this.chkProxyDeaktiveren.TabIndex = 41;
			this.chkProxyDeaktiveren.Text = "Pro&xyeinstellungen des Betriebssystems während der Übertragung für folgende Typen" +
    " deaktivieren:";
			this.chkProxyDeaktiveren.UseVisualStyleBackColor = true;
			this.chkProxyDeaktiveren.CheckedChanged += new System.EventHandler(this.chkProxyDeaktiveren_CheckedChanged);
			// 
			// grpProxyDeaktivieren
			// 
			this.grpProxyDeaktivieren.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpProxyDeaktivieren.Controls.Add(this.chkHttpsProxyDeaktiveren);
			this.grpProxyDeaktivieren.Controls.Add(this.chkSmtpProxyDeaktiveren);
			this.grpProxyDeaktivieren.Controls.Add(this.chkFtpProxyDeaktiveren);
			this.grpProxyDeaktivieren.Controls.Add(this.chkHttpProxyDeaktiveren);
			this.grpProxyDeaktivieren.Location = new System.Drawing.Point(16, 309);
			this.grpProxyDeaktivieren.Name = "grpProxyDeaktivieren";
			this.grpProxyDeaktivieren.Size = new System.Drawing.Size(836, 52);
			this.grpProxyDeaktivieren.TabIndex = 42;
			this.grpProxyDeaktivieren.TabStop = false;
			// 
			// chkHttpsProxyDeaktiveren
			// 
			this.chkHttpsProxyDeaktiveren.AutoSize = true;
			this.chkHttpsProxyDeaktiveren.Location = new System.Drawing.Point(80, 19);
			this.chkHttpsProxyDeaktiveren.Name = "chkHttpsProxyDeaktiveren";
			this.chkHttpsProxyDeaktiveren.Size = new System.Drawing.Size(62, 17);
			this.chkHttpsProxyDeaktiveren.TabIndex = 44;
			this.chkHttpsProxyDeaktiveren.Text = "H&TTPS";
			this.chkHttpsProxyDeaktiveren.UseVisualStyleBackColor = true;
			// 
			// chkSmtpProxyDeaktiveren
			// 
			this.chkSmtpProxyDeaktiveren.AutoSize = true;
			this.chkSmtpProxyDeaktiveren.Location = new System.Drawing.Point(161, 19);
			this.chkSmtpProxyDeaktiveren.Name = "chkSmtpProxyDeaktiveren";
			this.chkSmtpProxyDeaktiveren.Size = new System.Drawing.Size(56, 17);
			this.chkSmtpProxyDeaktiveren.TabIndex = 45;
			this.chkSmtpProxyDeaktiveren.Text = "&SMTP";
			this.chkSmtpProxyDeaktiveren.UseVisualStyleBackColor = true;
			// 
			// chkFtpProxyDeaktiveren
			// 
			this.chkFtpProxyDeaktiveren.AutoSize = true;
			this.chkFtpProxyDeaktiveren.Location = new System.Drawing.Point(236, 19);
			this.chkFtpProxyDeaktiveren.Name = "chkFtpProxyDeaktiveren";
			this.chkFtpProxyDeaktiveren.Size = new System.Drawing.Size(46, 17);
			this.chkFtpProxyDeaktiveren.TabIndex = 46;
			this.chkFtpProxyDeaktiveren.Text = "&FTP";
			this.chkFtpProxyDeaktiveren.UseVisualStyleBackColor = true;
			// 
			// chkHttpProxyDeaktiveren
			// 
			this.chkHttpProxyDeaktiveren.AutoSize = true;
			this.chkHttpProxyDeaktiveren.Location = new System.Drawing.Point(6, 19);
			this.chkHttpProxyDeaktiveren.Name = "chkHttpProxyDeaktiveren";
			this.chkHttpProxyDeaktiveren.Size = new System.Drawing.Size(55, 17);
			this.chkHttpProxyDeaktiveren.TabIndex = 43;
			this.chkHttpProxyDeaktiveren.Text = "&HTTP";
			this.chkHttpProxyDeaktiveren.UseVisualStyleBackColor = true;
			// 
			// ProxyForm
			// 
			this.AcceptButton = this.cmdOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.cmdAbbrechen;
			this.ClientSize = new System.Drawing.Size(858, 406);
			this.Controls.Add(this.grpProxyDeaktivieren);
			this.Controls.Add(this.chkProxyDeaktiveren);
			this.Controls.Add(this.grpProxyEinstellungen);
			this.Controls.Add(this.chkProxyEinstellungVerwenden);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmdAbbrechen);
			this.Controls.Add(this.cmdOk);
			this.Controls.Add(this.label3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProxyForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Proxyeinstellungen";
			this.Load += new System.EventHandler(this.ProxyForm_Load);
			this.Shown += new System.EventHandler(this.ProxyForm_Shown);
			this.grpProxyEinstellungen.ResumeLayout(false);
			this.grpProxyEinstellungen.PerformLayout();
			this.grpProxyDeaktivieren.ResumeLayout(false);
			this.grpProxyDeaktivieren.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		/// <summary>
		/// Re-entrancy guard shared by all CheckedChanged handlers. While it is true, programmatic
		/// check box changes are ignored.
		/// </summary>
		private bool DisableEvent { get; set; }
		#endregion
	}
}
