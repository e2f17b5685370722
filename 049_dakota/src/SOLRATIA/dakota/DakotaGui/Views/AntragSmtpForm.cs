/*
 * A Windows Forms dialog for SMTP account settings: server, sender address, logon method with
 * either user name/password or OAuth parameters, port, encryption type and host name. Picking a
 * provider fills the fields from the provider list in the global configuration. Picking a logon
 * type shows one of two group boxes that share one position and clears the fields of the hidden
 * one. The constructor must run InitializeComponent before anything touches the controls. Load
 * then attaches focus handlers and tooltips, and Shown sets the initial focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

public class AntragSmtpForm : Form
{
	private IContainer? components = null;
	private Label label1;
	private Label label2;
	private ToolTip toolTip;
	private Label label7;
	private Label label6;
	private Label label5;
	private Label label4;
	private Label label3;
	private GroupBox groupBox1;
	private Label label9;
	private Label label8;
	public ComboBox cboProvider;
	public TextBox txtEmailAdresse;
	public TextBox txtServer;
	public TextBox txtKennwort;
	public TextBox txtBenutzer;
	public CheckBox chkSpa;
	public ComboBox cboSsl;
	public TextBox txtPort;
	public GroupBox grpUserNamePassword;
	private Button button1;
	private TableLayoutPanel tableLayoutPanel1;
	private Label label10;
	public TextBox txtVollQualifizierterHostname;
	private Label label11;
	public ComboBox cboLogonType;
	public GroupBox grpOutlookOAuth;
	public TextBox txtScopes;
	private Label lblScopes;
	public TextBox txtRedirectUri;
	private Label lblRedirectUri;
	public TextBox txtTenantId;
	private Label lblTenantId;
	public TextBox txtClientId;
	private Label lblClientId;

	public AntragSmtpForm(Helper.Helper helper, FormularHelper formularHelper, IMessageBoxService messageBoxService, Variante.Variante variante)
	{
		// Null arguments fail here, before any control exists, so a half-built form is never
		// created.
		ArgumentNullException.ThrowIfNull(helper);
		ArgumentNullException.ThrowIfNull(formularHelper);
		ArgumentNullException.ThrowIfNull(messageBoxService);
		ArgumentNullException.ThrowIfNull(variante);

		Helper = helper;
		FormularHelper = formularHelper;
		MessageBoxService = messageBoxService;

		// The font setup and icon below act on the controls, so they can only run after
		// InitializeComponent has created them.
		InitializeComponent();
		FormularHelper.SystemZeichenSatzSetzen(this);

		this.SetVarianteIcon(variante);

		// Overlapping fix
		grpOutlookOAuth.Left = grpUserNamePassword.Left;
		// The designer places the OAuth box at (533, 63). After this move both boxes sit at the
		// user box's location, so only their Visible flags decide which one is seen.
		grpOutlookOAuth.Top = grpUserNamePassword.Top;
	}

	/// <summary>
	/// Gibt einen Wert an, ob das Formular als Dialog angezeigt wird oder nicht.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool DialogModus { private get; set; }

	private FormularHelper FormularHelper { get; }

	private Helper.Helper Helper { get; }

	private IMessageBoxService MessageBoxService { get; }

	private void AntragSmtpForm_HelpRequested(object sender, HelpEventArgs hlpevent)
	{
		FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1020);
	}

	private void AntragSmtpForm_Load(object sender, EventArgs e)
	{
		// Load normally runs once per form instance, so each handler is attached once. On focus,
		// each field passes itself to SelectText with true.
		cboProvider.GotFocus += (a, c) => FormularHelper.SelectText(cboProvider, true);
		txtServer.GotFocus += (a, c) => FormularHelper.SelectText(txtServer, true);
		txtEmailAdresse.GotFocus += (a, c) => FormularHelper.SelectText(txtEmailAdresse, true);
		txtBenutzer.GotFocus += (a, c) => FormularHelper.SelectText(txtBenutzer, true);
		txtKennwort.GotFocus += (a, c) => FormularHelper.SelectText(txtKennwort, true);
		txtPort.GotFocus += (a, c) => FormularHelper.SelectText(txtPort, true);
		cboSsl.GotFocus += (a, c) => FormularHelper.SelectText(cboSsl, true);
		txtVollQualifizierterHostname.GotFocus += (a, c) => FormularHelper.SelectText(txtVollQualifizierterHostname, true);
		txtClientId.GotFocus += (a, c) => FormularHelper.SelectText(txtClientId, true);
		txtTenantId.GotFocus += (a, c) => FormularHelper.SelectText(txtTenantId, true);
		txtRedirectUri.GotFocus += (a, c) => FormularHelper.SelectText(txtRedirectUri, true);
		txtScopes.GotFocus += (a, c) => FormularHelper.SelectText(txtScopes, true);

		toolTip.SetToolTip(cboProvider, "Wählen Sie Ihren Provider aus, um die Voreinstellungen zu übernehmen.");
		toolTip.SetToolTip(txtServer, "Geben Sie Ihren Postausgangsserver an.");
		toolTip.SetToolTip(txtEmailAdresse, "Geben Sie Ihre E-Mail-Adresse an.");
		toolTip.SetToolTip(txtBenutzer, "Geben Sie Ihren Benutzernamen für die Anmeldung an.");
		toolTip.SetToolTip(txtKennwort, "Geben Sie Ihr Kennwort für die Anmeldung an.");
		toolTip.SetToolTip(chkSpa, "Geben Sie an, ob für die Anmeldung eine gesicherten Kennwortauthentifizierung (SPA) erforderlich ist.");
		toolTip.SetToolTip(txtPort, "Geben Sie die Anschlussnummer (Port) des Postausgangsservers an.");
		toolTip.SetToolTip(cboSsl, "Wählen Sie aus, welcher verschlüsselte Verbindungstyp verwendet werden soll.");
		toolTip.SetToolTip(txtVollQualifizierterHostname, "Geben Sie den voll qualifiziertzen Hostnamen (FQDN) für die Validierung an.");
		toolTip.SetToolTip(cboLogonType, "Geben Sie an, wie die Anmeldung an dem SMTP-Server erfolgen soll.");
		toolTip.SetToolTip(txtClientId, "Geben Sie die Client-ID an.");
		toolTip.SetToolTip(txtTenantId, "Geben Sie die Tenant-ID an.");
		toolTip.SetToolTip(txtRedirectUri, "Geben Sie die Redirect-URI an.");
		toolTip.SetToolTip(txtScopes, "Geben Sie die Scopes getrennt mit einem Komma an.");
	}

	private void AntragSmtpForm_Shown(object sender, EventArgs e)
	{
		// The helper focuses the first enabled control, then the server field takes focus, so the
		// user starts there.
		FormularHelper.SelectFirstEnabledControl(this);
		txtServer.Select();
	}

	private void button1_Click(object sender, EventArgs e)
	{
		// Only the port changes; the encryption type and host name stay as they are.
		txtPort.Text = "25";
	}

	private void cboLogonType_SelectionChangeCommitted(object sender, EventArgs e)
	{
		// SelectedValue can be null when nothing is chosen, so the code returns early instead of
		// calling Equals on null.
		if (cboLogonType == null || cboLogonType.SelectedValue == null)
		{
			return;
		}

		// SelectedValue is compared with enum names as strings. For example, "OutlookOAuth" shows
		// the OAuth box, hides the user box and clears user, password and SPA below. A value
		// matching neither name hides both boxes and clears both sets of fields.
		grpUserNamePassword.Visible = cboLogonType.SelectedValue.Equals(LogonType.UserNamePassword.ToString());
		grpOutlookOAuth.Visible = cboLogonType.SelectedValue.Equals(LogonType.OutlookOAuth.ToString());

		if (!cboLogonType.SelectedValue.Equals(LogonType.UserNamePassword.ToString()))
		{
			txtBenutzer.Text = string.Empty;
			txtKennwort.Text = string.Empty;
			txtKennwort.PasswordChar = '*';
			chkSpa.CheckState = CheckState.Unchecked;
		}

		if (!cboLogonType.SelectedValue.Equals(LogonType.OutlookOAuth.ToString()))
		{
			txtClientId.Text = string.Empty;
			txtTenantId.Text = string.Empty;
			txtRedirectUri.Text = string.Empty;
			txtScopes.Text = string.Empty;
		}
	}

	private void cboProvider_SelectionChangeCommitted(object sender, EventArgs e)
	{
		if (cboProvider == null || cboProvider.SelectedItem == null)
		{
			return;
		}

		// The entry at index 0 resets every field: port 25, host name from Helper.FQDN, logon type
		// None, and empty credentials and OAuth values.
		if (cboProvider.SelectedIndex == 0)
		{
			txtServer.Text = string.Empty;
			txtEmailAdresse.Text = string.Empty;
			txtBenutzer.Text = string.Empty;
			txtKennwort.Text = string.Empty;
			txtKennwort.PasswordChar = '*';
			txtPort.Text = "25";
			txtVollQualifizierterHostname.Text = Helper.FQDN;
			cboLogonType.SelectedValue = LogonType.None.ToString();
			txtClientId.Text = string.Empty;
			txtTenantId.Text = string.Empty;
			txtRedirectUri.Text = string.Empty;
			txtScopes.Text = string.Empty;
		}
		else
		{
			string? selectedText = cboProvider.SelectedItem?.ToString();
			// The provider is found by comparing its Bezeichnung with the selected item's text.
			// Only the first match is used. If nothing matches, every field stays unchanged.
			var provider = FunktionenCore.FunktionenCore.KonfigurationGesamt.Provider.ProviderListe.FirstOrDefault(x => x.Bezeichnung == selectedText);
			if (provider != null)
			{
				txtServer.Text = provider.Server;
				txtEmailAdresse.Text = provider.Domaene;

				// The provider's logon type is converted through its string form. The combo box is
				// set only if that string parses as a LogonType.
				if (Enum.TryParse(provider.LogonType.ToString(), out LogonType logonTyp))
				{
					cboLogonType.SelectedValue = logonTyp.ToString();
				}

				// Anmeldung
				var showUserPanel = provider.LogonType.ToString().Equals(LogonType.UserNamePassword.ToString());
				// Outlook OAuth
				var showOutlookOAuthPanel = provider.LogonType.ToString().Equals(LogonType.OutlookOAuth.ToString());

				// Credentials are copied only when the user/password box is shown; otherwise both
				// fields are cleared. The password comes from the decrypted form of the stored
				// value.
				grpUserNamePassword.Visible = showUserPanel;
				txtBenutzer.Text = showUserPanel ? provider.AnmeldeInformation.User : string.Empty;
				txtKennwort.Text = showUserPanel ? provider.AnmeldeInformation.Password.Unverschluesselt : string.Empty;
				if (showUserPanel)
				{
					// This must follow the Text assignment above, because txtKennwort_TextChanged
					// puts the mask back on every change. The provider's password therefore stays
					// masked.
					txtKennwort.PasswordChar = '*';
				}

				// This handler sets the OAuth box's visibility but never fills the OAuth fields
				// from the provider.
				grpOutlookOAuth.Visible = showOutlookOAuthPanel;

				// The invariant culture keeps the port free of culture-specific formatting.
				txtPort.Text = provider.Port.ToString(CultureInfo.InvariantCulture);
				txtVollQualifizierterHostname.Text = Helper.FQDN;
			}
		}
	}

	private void chkSpa_CheckStateChanged(object sender, EventArgs e)
	{
		// The warning appears only when the box is checked while the user/password box is visible.
		// Unchecking, including the reset in the logon-type handler, never warns.
		if (grpUserNamePassword.Visible && chkSpa.CheckState == CheckState.Checked)
		{
			var text = "Achtung: Die gesicherte Kennwortauthentifizierung (SPA) wird von den meisten SMTP-Servern nicht unterstützt. Aktivieren Sie diese Option nur, wenn Ihr Server sie explizit verlangt.";
			MessageBoxService.Show(this, MessageBoxIcon.Warning, text, MessageBoxButtons.OK);
		}
	}

	private void txtKennwort_TextChanged(object sender, EventArgs e)
	{
		// Always password char!
		txtKennwort.PasswordChar = '*';
	}

	private void txtPort_KeyPress(object sender, KeyPressEventArgs e)
	{
		// The cast assumes the handler is attached only to controls, as txtPort is in
		// InitializeComponent.
		Control control = (Control)sender;
		// The helper decides whether the key is allowed and reports it through e.Handled.
		FormularHelper.NurNumerisch(sender, e);
		// The hint is shown for 1500 ms only in dialog mode. Otherwise, any tooltip on the port
		// field is hidden.
		if (e.Handled && DialogModus)
		{
			toolTip.Show("Bitte geben Sie nur Zahlen an!", control, 1500);
		}
		else
		{
			toolTip.Hide(txtPort);
		}
	}

	protected override void Dispose(bool disposing)
	{
		// The container owns the ToolTip created in InitializeComponent, so disposing it releases
		// the tooltip as well.
		if (disposing && components != null)
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer-generated layout. It creates every control and sets bounds and tab order. It also
	/// attaches the event handlers in this class, so Load, Shown and the selection handlers only
	/// fire after it has run.
	/// </summary>
	private void InitializeComponent()
	{
		components = new Container();
		label1 = new Label();
		label2 = new Label();
		toolTip = new ToolTip(components);
		cboProvider = new ComboBox();
		txtEmailAdresse = new TextBox();
		txtServer = new TextBox();
		grpUserNamePassword = new GroupBox();
		txtKennwort = new TextBox();
		txtBenutzer = new TextBox();
		chkSpa = new CheckBox();
		label7 = new Label();
		label6 = new Label();
		grpOutlookOAuth = new GroupBox();
		txtScopes = new TextBox();
		lblScopes = new Label();
		txtRedirectUri = new TextBox();
		lblRedirectUri = new Label();
		txtTenantId = new TextBox();
		lblTenantId = new Label();
		txtClientId = new TextBox();
		lblClientId = new Label();
		label5 = new Label();
		label4 = new Label();
		label3 = new Label();
		groupBox1 = new GroupBox();
		tableLayoutPanel1 = new TableLayoutPanel();
		cboSsl = new ComboBox();
		label8 = new Label();
		button1 = new Button();
		label9 = new Label();
		txtPort = new TextBox();
		label10 = new Label();
		txtVollQualifizierterHostname = new TextBox();
		label11 = new Label();
		cboLogonType = new ComboBox();
		grpUserNamePassword.SuspendLayout();
		grpOutlookOAuth.SuspendLayout();
		groupBox1.SuspendLayout();
		tableLayoutPanel1.SuspendLayout();
		SuspendLayout();
		//
		// label1
		//
		label1.AutoSize = true;
		label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
		label1.Location = new Point(12, 9);
		label1.Margin = new Padding(4, 0, 4, 0);
		label1.Name = "label1";
		label1.Size = new Size(184, 13);
		label1.TabIndex = 0;
		label1.Text = "Einstellungen für dakota E-Mail";
		//
		// label2
		//
		label2.AutoSize = true;
		label2.Location = new Point(12, 33);
		label2.Margin = new Padding(4, 0, 4, 0);
		label2.Name = "label2";
		label2.Size = new Size(280, 15);
		label2.TabIndex = 1;
		label2.Text = "Geben Sie die E-Mail-Einstellungen für Ihr Konto an.";
		//
		// cboProvider
		//
		cboProvider.DropDownStyle = ComboBoxStyle.DropDownList;
		cboProvider.FormattingEnabled = true;
		cboProvider.Location = new Point(188, 63);
		cboProvider.Margin = new Padding(4, 3, 4, 3);
		cboProvider.MaxDropDownItems = 15;
		cboProvider.Name = "cboProvider";
		cboProvider.Size = new Size(284, 23);
		cboProvider.Sorted = true;
		cboProvider.TabIndex = 3;
		cboProvider.SelectionChangeCommitted += cboProvider_SelectionChangeCommitted;
		//
		// txtEmailAdresse
		//
		txtEmailAdresse.Location = new Point(188, 123);
		txtEmailAdresse.Margin = new Padding(4, 3, 4, 3);
		txtEmailAdresse.Name = "txtEmailAdresse";
		txtEmailAdresse.Size = new Size(284, 23);
		txtEmailAdresse.TabIndex = 7;
		//
		// txtServer
		//
		txtServer.Location = new Point(188, 95);
		txtServer.Margin = new Padding(4, 3, 4, 3);
		txtServer.Name = "txtServer";
		txtServer.Size = new Size(284, 23);
		txtServer.TabIndex = 5;
		//
		// grpUserNamePassword
		//
		grpUserNamePassword.Controls.Add(txtKennwort);
		grpUserNamePassword.Controls.Add(txtBenutzer);
		grpUserNamePassword.Controls.Add(chkSpa);
		grpUserNamePassword.Controls.Add(label7);
		grpUserNamePassword.Controls.Add(label6);
		grpUserNamePassword.Location = new Point(15, 172);
		grpUserNamePassword.Margin = new Padding(4, 3, 4, 3);
		grpUserNamePassword.Name = "grpUserNamePassword";
		grpUserNamePassword.Padding = new Padding(4, 3, 4, 3);
		grpUserNamePassword.Size = new Size(795, 121);
		grpUserNamePassword.TabIndex = 9;
		grpUserNamePassword.TabStop = false;
		//
		// txtKennwort
		//
		txtKennwort.Location = new Point(114, 44);
		txtKennwort.Margin = new Padding(4, 3, 4, 3);
		txtKennwort.Name = "txtKennwort";
		txtKennwort.PasswordChar = '*';
		txtKennwort.Size = new Size(355, 23);
		txtKennwort.TabIndex = 3;
		txtKennwort.TextChanged += txtKennwort_TextChanged;
		//
		// txtBenutzer
		//
		txtBenutzer.Location = new Point(114, 14);
		txtBenutzer.Margin = new Padding(4, 3, 4, 3);
		txtBenutzer.Name = "txtBenutzer";
		txtBenutzer.Size = new Size(355, 23);
		txtBenutzer.TabIndex = 1;
		//
		// chkSpa
		//
		chkSpa.Location = new Point(10, 74);
		chkSpa.Margin = new Padding(4, 3, 4, 3);
		chkSpa.Name = "chkSpa";
		chkSpa.Size = new Size(490, 44);
		chkSpa.TabIndex = 4;
		chkSpa.Text = "&Anmeldung mithilfe der gesicherten Kennwortauthentifizierung (SPA) erforderlich";
		chkSpa.UseVisualStyleBackColor = true;
		chkSpa.CheckStateChanged += chkSpa_CheckStateChanged;
		//
		// label7
		//
		label7.AutoSize = true;
		label7.Location = new Point(7, 47);
		label7.Margin = new Padding(4, 0, 4, 0);
		label7.Name = "label7";
		label7.Size = new Size(61, 15);
		label7.TabIndex = 2;
		label7.Text = "&Kennwort:";
		//
		// label6
		//
		label6.AutoSize = true;
		label6.Location = new Point(7, 18);
		label6.Margin = new Padding(4, 0, 4, 0);
		label6.Name = "label6";
		label6.Size = new Size(86, 15);
		label6.TabIndex = 0;
		label6.Text = "B&enutzername:";
		//
		// grpOutlookOAuth
		//
		grpOutlookOAuth.Controls.Add(txtScopes);
		grpOutlookOAuth.Controls.Add(lblScopes);
		grpOutlookOAuth.Controls.Add(txtRedirectUri);
		grpOutlookOAuth.Controls.Add(lblRedirectUri);
		grpOutlookOAuth.Controls.Add(txtTenantId);
		grpOutlookOAuth.Controls.Add(lblTenantId);
		grpOutlookOAuth.Controls.Add(txtClientId);
		grpOutlookOAuth.Controls.Add(lblClientId);
		grpOutlookOAuth.Location = new Point(533, 63);
		grpOutlookOAuth.Margin = new Padding(4, 3, 4, 3);
		grpOutlookOAuth.Name = "grpOutlookOAuth";
		grpOutlookOAuth.Padding = new Padding(4, 3, 4, 3);
		grpOutlookOAuth.Size = new Size(795, 121);
		grpOutlookOAuth.TabIndex = 10;
		grpOutlookOAuth.TabStop = false;
		//
		// txtScopes
		//
		txtScopes.Location = new Point(98, 90);
		txtScopes.Margin = new Padding(4, 3, 4, 3);
		txtScopes.Name = "txtScopes";
		txtScopes.Size = new Size(689, 23);
		txtScopes.TabIndex = 7;
		//
		// lblScopes
		//
		lblScopes.AutoSize = true;
		lblScopes.Location = new Point(6, 93);
		lblScopes.Margin = new Padding(4, 0, 4, 0);
		lblScopes.Name = "lblScopes";
		lblScopes.Size = new Size(47, 15);
		lblScopes.TabIndex = 6;
		lblScopes.Text = "&Scopes:";
		//
		// txtRedirectUri
		//
		txtRedirectUri.Location = new Point(98, 64);
		txtRedirectUri.Margin = new Padding(4, 3, 4, 3);
		txtRedirectUri.Name = "txtRedirectUri";
		txtRedirectUri.Size = new Size(689, 23);
		txtRedirectUri.TabIndex = 5;
		//
		// lblRedirectUri
		//
		lblRedirectUri.AutoSize = true;
		lblRedirectUri.Location = new Point(6, 67);
		lblRedirectUri.Margin = new Padding(4, 0, 4, 0);
		lblRedirectUri.Name = "lblRedirectUri";
		lblRedirectUri.Size = new Size(76, 15);
		lblRedirectUri.TabIndex = 4;
		lblRedirectUri.Text = "Redirect-&URI:";
		//
		// txtTenantId
		//
		txtTenantId.Location = new Point(98, 38);
		txtTenantId.Margin = new Padding(4, 3, 4, 3);
		txtTenantId.Name = "txtTenantId";
		txtTenantId.Size = new Size(689, 23);
		txtTenantId.TabIndex = 3;
		//
		// lblTenantId
		//
		lblTenantId.AutoSize = true;
		lblTenantId.Location = new Point(6, 41);
		lblTenantId.Margin = new Padding(4, 0, 4, 0);
		lblTenantId.Name = "lblTenantId";
		lblTenantId.Size = new Size(62, 15);
		lblTenantId.TabIndex = 2;
		lblTenantId.Text = "Te&nant-ID:";
		//
		// txtClientId
		//
		txtClientId.Location = new Point(98, 12);
		txtClientId.Margin = new Padding(4, 3, 4, 3);
		txtClientId.Name = "txtClientId";
		txtClientId.Size = new Size(689, 23);
		txtClientId.TabIndex = 1;
		//
		// lblClientId
		//
		lblClientId.AutoSize = true;
		lblClientId.Location = new Point(6, 16);
		lblClientId.Margin = new Padding(4, 0, 4, 0);
		lblClientId.Name = "lblClientId";
		lblClientId.Size = new Size(57, 15);
		lblClientId.TabIndex = 0;
		lblClientId.Text = "&Client-ID:";
		//
		// label5
		//
		label5.AutoSize = true;
		label5.Location = new Point(12, 128);
		label5.Margin = new Padding(4, 0, 4, 0);
		label5.Name = "label5";
		label5.Size = new Size(90, 15);
		label5.TabIndex = 6;
		label5.Text = "&E-Mail-Adresse:";
		//
		// label4
		//
		label4.AutoSize = true;
		label4.Location = new Point(12, 99);
		label4.Margin = new Padding(4, 0, 4, 0);
		label4.Name = "label4";
		label4.Size = new Size(156, 15);
		label4.TabIndex = 4;
		label4.Text = "Post&ausgangsserver (SMTP):";
		//
		// label3
		//
		label3.AutoSize = true;
		label3.Location = new Point(12, 68);
		label3.Margin = new Padding(4, 0, 4, 0);
		label3.Name = "label3";
		label3.Size = new Size(54, 15);
		label3.TabIndex = 2;
		label3.Text = "&Provider:";
		//
		// groupBox1
		//
		groupBox1.Controls.Add(tableLayoutPanel1);
		groupBox1.Location = new Point(15, 300);
		groupBox1.Margin = new Padding(4, 3, 4, 3);
		groupBox1.Name = "groupBox1";
		groupBox1.Padding = new Padding(4, 3, 4, 3);
		groupBox1.Size = new Size(795, 124);
		groupBox1.TabIndex = 10;
		groupBox1.TabStop = false;
		groupBox1.Text = "Erweiterte Einstellungen";
		//
		// tableLayoutPanel1
		//
		tableLayoutPanel1.ColumnCount = 3;
		tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 53.17726F));
		tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 46.82274F));
		tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 155F));
		tableLayoutPanel1.Controls.Add(cboSsl, 1, 1);
		tableLayoutPanel1.Controls.Add(label8, 0, 0);
		tableLayoutPanel1.Controls.Add(button1, 2, 0);
		tableLayoutPanel1.Controls.Add(label9, 0, 1);
		tableLayoutPanel1.Controls.Add(txtPort, 1, 0);
		tableLayoutPanel1.Controls.Add(label10, 0, 2);
		tableLayoutPanel1.Controls.Add(txtVollQualifizierterHostname, 1, 2);
		tableLayoutPanel1.Location = new Point(12, 22);
		tableLayoutPanel1.Margin = new Padding(4, 3, 4, 3);
		tableLayoutPanel1.Name = "tableLayoutPanel1";
		tableLayoutPanel1.RowCount = 3;
		tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
		tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
		tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
		tableLayoutPanel1.Size = new Size(774, 92);
		tableLayoutPanel1.TabIndex = 11;
		//
		// cboSsl
		//
		cboSsl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
		cboSsl.DropDownStyle = ComboBoxStyle.DropDownList;
		cboSsl.FormattingEnabled = true;
		cboSsl.Location = new Point(333, 33);
		cboSsl.Margin = new Padding(4, 3, 4, 3);
		cboSsl.Name = "cboSsl";
		cboSsl.Size = new Size(281, 23);
		cboSsl.TabIndex = 3;
		//
		// label8
		//
		label8.Anchor = AnchorStyles.Left | AnchorStyles.Right;
		label8.Location = new Point(4, 0);
		label8.Margin = new Padding(4, 0, 4, 0);
		label8.Name = "label8";
		label8.Size = new Size(321, 30);
		label8.TabIndex = 0;
		label8.Text = "Anschlussnummer (P&ort) des Postausgangsservers (SMTP):";
		label8.TextAlign = ContentAlignment.MiddleLeft;
		//
		// button1
		//
		button1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
		button1.Location = new Point(622, 3);
		button1.Margin = new Padding(4, 3, 4, 3);
		button1.Name = "button1";
		button1.Size = new Size(148, 24);
		button1.TabIndex = 6;
		button1.Text = "S&tandard verwenden";
		button1.UseVisualStyleBackColor = true;
		button1.Click += button1_Click;
		//
		// label9
		//
		label9.Anchor = AnchorStyles.Left | AnchorStyles.Right;
		label9.Location = new Point(4, 30);
		label9.Margin = new Padding(4, 0, 4, 0);
		label9.Name = "label9";
		label9.Size = new Size(321, 30);
		label9.TabIndex = 2;
		label9.Text = "Folgenden verschlüsselten Verbindungstyp &verwenden:";
		label9.TextAlign = ContentAlignment.MiddleLeft;
		//
		// txtPort
		//
		txtPort.Anchor = AnchorStyles.Left | AnchorStyles.Right;
		txtPort.Location = new Point(333, 3);
		txtPort.Margin = new Padding(4, 3, 4, 3);
		txtPort.Name = "txtPort";
		txtPort.Size = new Size(281, 23);
		txtPort.TabIndex = 1;
		txtPort.KeyPress += txtPort_KeyPress;
		//
		// label10
		//
		label10.Anchor = AnchorStyles.Left | AnchorStyles.Right;
		label10.AutoSize = true;
		label10.Location = new Point(4, 68);
		label10.Margin = new Padding(4, 0, 4, 0);
		label10.Name = "label10";
		label10.Size = new Size(321, 15);
		label10.TabIndex = 4;
		label10.Text = "Voll qualifizierter Hostname:";
		label10.TextAlign = ContentAlignment.MiddleLeft;
		//
		// txtVollQualifizierterHostname
		//
		txtVollQualifizierterHostname.Anchor = AnchorStyles.Left | AnchorStyles.Right;
		tableLayoutPanel1.SetColumnSpan(txtVollQualifizierterHostname, 2);
		txtVollQualifizierterHostname.Location = new Point(333, 64);
		txtVollQualifizierterHostname.Margin = new Padding(4, 3, 4, 3);
		txtVollQualifizierterHostname.Name = "txtVollQualifizierterHostname";
		txtVollQualifizierterHostname.Size = new Size(437, 23);
		txtVollQualifizierterHostname.TabIndex = 5;
		//
		// label11
		//
		label11.AutoSize = true;
		label11.Location = new Point(12, 153);
		label11.Margin = new Padding(4, 0, 4, 0);
		label11.Name = "label11";
		label11.Size = new Size(94, 15);
		label11.TabIndex = 8;
		label11.Text = "An&meldung mit:";
		//
		// cboLogonType
		//
		cboLogonType.DropDownStyle = ComboBoxStyle.DropDownList;
		cboLogonType.FormattingEnabled = true;
		cboLogonType.Location = new Point(188, 151);
		cboLogonType.Margin = new Padding(4, 3, 4, 3);
		cboLogonType.MaxDropDownItems = 15;
		cboLogonType.Name = "cboLogonType";
		cboLogonType.Size = new Size(284, 23);
		cboLogonType.TabIndex = 8;
		cboLogonType.SelectionChangeCommitted += cboLogonType_SelectionChangeCommitted;
		//
		// AntragSmtpForm
		//
		AutoScaleDimensions = new SizeF(7F, 15F);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(981, 462);
		Controls.Add(grpOutlookOAuth);
		Controls.Add(cboLogonType);
		Controls.Add(label11);
		Controls.Add(groupBox1);
		Controls.Add(cboProvider);
		Controls.Add(txtEmailAdresse);
		Controls.Add(txtServer);
		Controls.Add(grpUserNamePassword);
		Controls.Add(label5);
		Controls.Add(label4);
		Controls.Add(label3);
		Controls.Add(label2);
		Controls.Add(label1);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		Margin = new Padding(4, 3, 4, 3);
		Name = "AntragSmtpForm";
		Text = "SmtpFormular";
		Load += AntragSmtpForm_Load;
		Shown += AntragSmtpForm_Shown;
		HelpRequested += AntragSmtpForm_HelpRequested;
		grpUserNamePassword.ResumeLayout(false);
		grpUserNamePassword.PerformLayout();
		grpOutlookOAuth.ResumeLayout(false);
		grpOutlookOAuth.PerformLayout();
		groupBox1.ResumeLayout(false);
		tableLayoutPanel1.ResumeLayout(false);
		tableLayoutPanel1.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
