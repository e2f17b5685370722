/*
 * Lets the user choose a communication server, a data acceptance point and a procedure, and saves
 * the choice as Statusabfrage.xml in the configured data directory. On load it reads an existing
 * file, or falls back to wildcard defaults, and then fills the three combo boxes as a cascade: the
 * server filters the acceptance points, server and acceptance point filter the procedures, and the
 * test checkbox sets the T or E prefix. The change handlers are attached only after this first
 * fill. A FileSystemWatcher on the data directory keeps the remove button in step with whether the
 * file exists. FillDav and FillVerfahren share the hidden sorted combo box CboSorted and the
 * ByPassEvent flag.
 */
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// The statusabfrage form.
/// </summary>
/// <seealso cref="System.Windows.Forms.Form"/>
public class StatusAbfrageForm : Form
{
	#region Fields

	private IContainer? components;
	/// <summary>
	/// Null until the Load handler creates it; Dispose releases it.
	/// </summary>
	private FileSystemWatcher? watcher;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Label lblServer;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.CheckBox chkTest;
	public System.Windows.Forms.ComboBox cboServer;
	public System.Windows.Forms.ComboBox cboDAV;
	public System.Windows.Forms.ComboBox cboVerfahren;
	public System.Windows.Forms.Button cmdAbbrechen;
	private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
	private System.Windows.Forms.ToolTip toolTip1;
	private System.Windows.Forms.Button cmdOk;
	private System.Windows.Forms.Button cmdEntfernen;

	#endregion

	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="StatusAbfrageForm"/> class.
	/// </summary>
	/// <param name="serviceProvider">This interface defines a mechanism for retrieving a service object.</param>
	/// <param name="helper">The dakota-helper object</param>
	/// <param name="variante">The current selected variant</param>
	/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
	public StatusAbfrageForm(IServiceProvider serviceProvider, Helper.Helper helper, Variante.Variante variante)
	{
		ArgumentNullException.ThrowIfNull(serviceProvider);
		ArgumentNullException.ThrowIfNull(helper);
		ArgumentNullException.ThrowIfNull(variante);

		ServiceProvider = serviceProvider;
		Helper = helper;
		Logger = ServiceProvider.GetRequiredService<ILogger<StatusAbfrageForm>>();
		MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
		FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
		FormularHelper.SystemZeichenSatzSetzen(this);
		InitializeComponent();
		this.SetVarianteIcon(variante);
		// This combo box is never added to Controls and serves only as a scratch list, because its
		// Sorted flag orders the entries before they are copied into the visible boxes.
		CboSorted = new ComboBox { Sorted = true };
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets a value indicating whether [bypass event].
	/// </summary>
	/// <value><see langword="true" /> if [bypass event]; otherwise, <see langword="false" />.</value>
	private bool ByPassEvent { get; set; }

	/// <summary>
	/// Gets the sorted ComboBox used as intermediate storage.
	/// </summary>
	private ComboBox CboSorted { get; }

	/// <summary>
	/// Gets the FormularHelper-Object
	/// </summary>
	private Helper.FormularHelper FormularHelper { get; }

	/// <summary>
	/// Gets the Helper-Object
	/// </summary>
	private Helper.Helper Helper { get; }

	/// <summary>
	/// Gets the Logger
	/// </summary>
	private ILogger<StatusAbfrageForm> Logger { get; }

	/// <summary>
	/// Gets the MessageBoxService-Object
	/// </summary>
	private IMessageBoxService MessageBoxService { get; }

	/// <summary>
	/// Gets the service provider.
	/// </summary>
	private IServiceProvider ServiceProvider { get; }

	#endregion

	#region Methods

	private void CboDavSelectionChangeCommitted(object? sender, EventArgs e)
	{
		// ByPassEvent is true while FillDav or FillVerfahren is rebuilding lists, so a refill in
		// progress does not start another one.
		if (!ByPassEvent)
		{
			this.FillVerfahren();
		}
	}

	private void CboServerSelectionChangeCommitted(object? sender, EventArgs e)
	{
		// The DAV list must be rebuilt first, because FillVerfahren reads cboDAV.SelectedItem to
		// filter the procedures.
		this.FillDav();
		this.FillVerfahren();
	}

	/// <summary>
	/// Toggling the checkbox changes the T/E prefix shown in every procedure entry, so the whole
	/// list is rebuilt.
	/// </summary>
	private void ChkTestCheckStateChanged(object? sender, EventArgs e) => this.FillVerfahren();

	/// <summary>
	/// Handles the Click event of the 'cmdAbbrechen' control.
	/// </summary>
	/// <param name="sender">Die Quelle des Ereignisses.</param>
	/// <param name="e">Die <see cref="EventArgs"/> Instanz, die das Ereignis enthält.</param>
	private void cmdAbbrechen_Click(object sender, EventArgs e) => Close();

	/// <summary>
	/// Handles the Click event of the 'cmdEntfernen' control.
	/// </summary>
	/// <param name="sender">Die Quelle des Ereignisses.</param>
	private void cmdEntfernen_Click(object sender, EventArgs e)
	{
		// Button2 (No) is the default, so pressing Enter does not delete the file.
		if (MessageBoxService.Show(this, MessageBoxIcon.Warning, "Wollen Sie die Statusabfrage im Datenverzeichnis wirklich löschen?",
			MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
		{
			return;
		}

		// This is the same path that Load and Speichern use. The remove button is not disabled
		// here; the watcher's Deleted event updates it.
		var fi = Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml");

		if (File.Exists(fi))
		{
			File.Delete(fi);
		}
	}

	/// <summary>
	/// Handles the Click event of the 'cmdOk' control.
	/// </summary>
	/// <param name="sender">Die Quelle des Ereignisses.</param>
	/// <param name="e">Die <see cref="EventArgs"/> Instanz, die das Ereignis enthält.</param>
	private void cmdOk_Click(object sender, EventArgs e) => this.Speichern();

	/// <summary>
	/// Fills the Datenannahmestelle-(DAV)-ComboBox
	/// </summary>
	private void FillDav()
	{
		ByPassEvent = true;
		// The old index is kept so the code below can tell whether the selection was lost when the
		// items were cleared.
		var alt = cboDAV.SelectedIndex;

		// CboSorted ist seperate ComboBox mit Sorted=true die als Zwischenspeicher dient und bei
		// jedem Aufruf gecleared wird!
		CboSorted!.Items.Clear();

		cboDAV.Items.Clear();
		// Index 0 is the "all" entry. FillVerfahren and Speichern treat SelectedIndex 0 as the
		// wildcard "*".
		cboDAV.Items.Add("Alle Datenannahmestellen");

		var server = cboServer.SelectedItem?.ToString();

		foreach (var extraVerfahren in FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.Verfahren)
		{
			var serverBezeichnung = SOLRATIA.dakota.Konstanten.DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraVerfahren.ExtraServer);

			// When "Alle Server" (index 0) is selected, no server filter applies. Otherwise the
			// external short name is compared without regard to case.
			if (cboServer.SelectedIndex != 0 &&
				!string.Equals(server, serverBezeichnung, StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}

			// Each entry reads "Institution Id". FillVerfahren matches it by suffix, and Speichern
			// takes the last eight characters as the ID.
			var davs = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle
				.Where(a => string.Equals(a.Id, extraVerfahren.Id, StringComparison.OrdinalIgnoreCase))
				.Select(a => $"{a.Institution} {a.Id}");

			foreach (var wert in davs)
			{
				// Several procedures can share one acceptance point, so duplicates are skipped,
				// ignoring case.
				if (!CboSorted.Items
					.Cast<object>()
					.Any(i => string.Equals(i.ToString(), wert, StringComparison.OrdinalIgnoreCase)))
				{
					CboSorted.Items.Add(wert);
				}
			}
		}

		// The sorted entries are appended after the "all" entry, so that entry stays first while
		// the others are alphabetical.
		foreach (var item in CboSorted.Items)
		{
			cboDAV.Items.Add(item);
		}

		// Clearing the items drops the selection. For example, alt 2 becomes -1 after Clear, the
		// two differ, and index 0 is selected.
		if (CboSorted.Items.Count > 0 || alt != cboDAV.SelectedIndex)
		{
			cboDAV.SelectedIndex = 0;
		}

		ByPassEvent = false;
	}

	/// <summary>
	/// Fills the Server-ComboBox
	/// </summary>
	private void FillServer()
	{
		// Entry 0 is the "all servers" wildcard, and the real servers follow it.
		cboServer.Items.Clear();
		cboServer.Items.Add("Alle Server");

		// EMAIL_TRANSFER is never offered. KV264 is offered only when the IsKV264Enabled option is
		// set.
		foreach (var extraServerType in DakotaConstant.Extra.GetValidExtraServer()
								.Where(ev => ev != DakotaConstant.Extra.ExtraServerType.EMAIL_TRANSFER)
								.Where(ev => ev != DakotaConstant.Extra.ExtraServerType.KV264 || FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsKV264Enabled))
		{
			// These external short names are what FillDav and FillVerfahren compare against and
			// what Speichern stores as Server.
			cboServer.Items.Add(DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraServerType));
		}
	}

	/// <summary>
	/// Fills the Verfahren-ComboBox
	/// </summary>
	private void FillVerfahren()
	{
		ByPassEvent = true;
		var alt = cboVerfahren.SelectedIndex;
		var istTest = chkTest.CheckState == CheckState.Checked;
		// T marks test data and E marks the other case. The letter prefixes the procedure code in
		// every entry.
		var mandant = istTest ? "T" : "E";

		// CboSorted ist seperate ComboBox mit Sorted=true die als Zwischenspeicher dient und bei
		// jedem Aufruf gecleared wird!
		CboSorted!.Items.Clear();

		cboVerfahren.Items.Clear();
		// Speichern extracts the text between the last '(' and the next ')', so this entry yields
		// "T*" or "E*".
		cboVerfahren.Items.Add($"Alle Verfahren ({mandant}*)");

		var server = cboServer.SelectedItem?.ToString();
		var dav = cboDAV.SelectedItem?.ToString();

		foreach (var extraVerfahren in FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.Verfahren)
		{
			// Until both the server and the DAV box have a selection, no procedure is added and
			// only the "all" entry remains.
			if (server == null || dav == null)
			{
				continue;
			}

			var serverBezeichnung = SOLRATIA.dakota.Konstanten.DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraVerfahren.ExtraServer);

			if (cboServer.SelectedIndex != 0 &&
				!string.Equals(server, serverBezeichnung, StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}

			// DAV entries end with the acceptance point ID ("Institution Id"), so a suffix test
			// picks the matching procedures.
			if (cboDAV.SelectedIndex != 0 &&
				!dav.EndsWith(extraVerfahren.Id, StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}

			// The placeholder "$-$" keeps the prefix out of the text while sorting and removing
			// duplicates. It is replaced when the entries are copied below.
			var verfahren = FunktionenCore.FunktionenCore.KonfigurationGesamt.Verfahren.VerfahrensListe
				.Where(v => string.Equals(v.Kuerzel, extraVerfahren.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase))
				.Select(v => $"{v.Beschreibung} ($-$" + $"{v.Kuerzel})");

			foreach (var wert in verfahren)
			{
				if (!CboSorted.Items
					.Cast<object>()
					.Any(i => string.Equals(i?.ToString(), wert, StringComparison.OrdinalIgnoreCase)))
				{
					CboSorted.Items.Add(wert);
				}
			}
		}

		foreach (var eintrag in CboSorted.Items)
		{
			var wert = eintrag?.ToString();
			if (wert != null)
			{
				// For example, "Beschreibung ($-$XY)" becomes "Beschreibung (TXY)" when the test
				// box is checked.
				cboVerfahren.Items.Add(wert.Replace("$-$", mandant));
			}
		}

		if (CboSorted.Items.Count > 0 || alt != cboVerfahren.SelectedIndex)
		{
			cboVerfahren.SelectedIndex = 0;
		}

		ByPassEvent = false;
	}

	/// <summary>
	/// On File-Change-Event...
	/// </summary>
	/// <param name="sender">The sender of the event.</param>
	/// <param name="e">The event args.</param>
	private void OnChanged(object sender, FileSystemEventArgs e)
	{
		// Watcher events arrive on a worker thread, so the button is updated through Invoke on the
		// UI thread.
		if (InvokeRequired)
		{
			Invoke(new Action(() => cmdEntfernen.Enabled = File.Exists(e.FullPath)));
		}
		else
		{
			cmdEntfernen.Enabled = File.Exists(e.FullPath);
		}
	}

	/// <summary>
	/// Handler/Event für 'StatusAbfrageForm_Load'
	/// </summary>
	/// <param name="sender">Die Quelle des Ereignisses.</param>
	/// <param name="e">Die <see cref="EventArgs"/> Instanz, die das Ereignis enthält.</param>
	private void SetStatusAbfrageFormLoad(object? sender, EventArgs e)
	{
		// Only creation and deletion of this one file are watched; changes and renames raise no
		// update.
		this.watcher = new FileSystemWatcher(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml");
		this.watcher.Created += OnChanged;
		this.watcher.Deleted += OnChanged;
		this.watcher.EnableRaisingEvents = true;
		this.cmdEntfernen.Enabled = File.Exists(Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml"));

		this.FillServer();
		// "All servers" is selected before the file is read, in case the stored server cannot be
		// matched.
		cboServer.SelectedIndex = 0;

		var fi = Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml");

		// Lookup order: the data directory, then Statusabfrage.Tool.xml in the system directory,
		// then Statusabfrage.xml there.
		if (!File.Exists(fi))
		{
			fi = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Statusabfrage.Tool.xml");
		}

		if (!File.Exists(fi))
		{
			fi = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Statusabfrage.xml");
		}

		extraCore.StatusabfrageFile? statusAbfrage = null;
		string? meldung = null;

		if (File.Exists(fi))
		{
			var xml = new extraCore.DakotaXml(this.ServiceProvider.GetRequiredService<ILogger<extraCore.DakotaXml>>(), Helper);
			// On a read failure the message is shown and statusAbfrage may stay null, so the
			// defaults below apply.
			if (!xml.LeseStatusabfrage(fi, out statusAbfrage, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante, out meldung))
			{
				_ = this.MessageBoxService.Show(this, $"Die Statusabfrage kann nicht gelesen werden!{Environment.NewLine}{meldung}");
			}
		}

		// The defaults match all servers, all acceptance points and all E-prefixed procedures.
		statusAbfrage ??= new extraCore.StatusabfrageFile
		{
			Server = "*",
			Datenannahmestelle = "*",
			Verfahren = "E*"
		};

		FormularHelper.SetSelectedIndex(cboServer, statusAbfrage.Server);
		// This is set before the handlers are attached, so it does not start an extra refill.
		chkTest.CheckState = statusAbfrage.Verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase) ? CheckState.Checked : CheckState.Unchecked;

		this.FillDav();
		this.FillVerfahren();

		// The stored acceptance point and procedure are not restored; both lists start on their
		// "all" entry.
		cboDAV.SelectedIndex = 0;
		cboVerfahren.SelectedIndex = 0;

		// Removing each handler before adding it leaves one subscription even if Load runs more
		// than once.
		cboServer.SelectionChangeCommitted -= this.CboServerSelectionChangeCommitted;
		cboServer.SelectionChangeCommitted += this.CboServerSelectionChangeCommitted;

		cboDAV.SelectionChangeCommitted -= this.CboDavSelectionChangeCommitted;
		cboDAV.SelectionChangeCommitted += this.CboDavSelectionChangeCommitted;

		chkTest.CheckStateChanged -= this.ChkTestCheckStateChanged;
		chkTest.CheckStateChanged += this.ChkTestCheckStateChanged;
	}

	/// <summary>
	/// Speichert die Statusabfrage-Datei.
	/// </summary>
	private void Speichern()
	{
		// Die Cursorform anpassen
		Cursor.Current = Cursors.WaitCursor;

		var server = cboServer.SelectedIndex == 0 ? "*" : cboServer.Text;
		// The acceptance point ID is the last eight characters of the entry text, as built in
		// FillDav.
		var annahmestelle = cboDAV.SelectedIndex == 0 ? "*" : cboDAV.Text[^8..];
		// For example, "Beschreibung (TXY)" gives "TXY)" here and "TXY" after the next line, while
		// "Alle Verfahren (E*)" gives "E*".
		var verfahren = cboVerfahren.Text[(cboVerfahren.Text.LastIndexOf('(') + 1)..];
		verfahren = verfahren[..verfahren.IndexOf(')')];

		var fi = Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml");

		// The old file is removed first. A failure is only logged, and the write is still
		// attempted.
		if (!Helper.LoescheDatei(fi, out var meldung))
		{
			Logger.LogWarning("{Warning}", meldung);
		}

		var statusAbfrage = new extraCore.StatusabfrageFile
		{
			Server = server,
			Datenannahmestelle = annahmestelle,
			Verfahren = verfahren
		};

		var xmlHelper = new Helper.XmlHelper(Helper);

		// On failure the cursor is reset before the message and the form stays open.
		if (!xmlHelper.WriteFile(fi, typeof(extraCore.StatusabfrageFile), statusAbfrage, out meldung))
		{
			Cursor.Current = Cursors.Default;
			_ = MessageBoxService.Show(this, $"Die Statusabfrage-Datei kann nicht erzeugt werden!{Environment.NewLine}{meldung}");
			return;
		}

		Cursor.Current = Cursors.Default;
		_ = MessageBoxService.Show(this, "Die Statusabfrage-Datei wurde erzeugt!");

		// The dialog closes with OK only in the StatusabfrageKomServerErstellen program function;
		// otherwise it stays open for further edits.
		if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.StatusabfrageKomServerErstellen)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// Disposing the watcher stops further file events from reaching a closed form.
			this.watcher?.Dispose();
		}

		if (disposing && components != null)
			components.Dispose();

		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.label2 = new System.Windows.Forms.Label();
		this.lblServer = new System.Windows.Forms.Label();
		this.cboServer = new System.Windows.Forms.ComboBox();
		this.cboDAV = new System.Windows.Forms.ComboBox();
		this.label3 = new System.Windows.Forms.Label();
		this.cboVerfahren = new System.Windows.Forms.ComboBox();
		this.label4 = new System.Windows.Forms.Label();
		this.chkTest = new System.Windows.Forms.CheckBox();
		this.cmdOk = new System.Windows.Forms.Button();
		this.cmdAbbrechen = new System.Windows.Forms.Button();
		this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
		this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
		this.cmdEntfernen = new System.Windows.Forms.Button();
		this.tableLayoutPanel1.SuspendLayout();
		this.SuspendLayout();
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
		this.label2.Location = new System.Drawing.Point(8, 14);
		this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(270, 13);
		this.label2.TabIndex = 0;
		this.label2.Tag = "GroupHeader";
		this.label2.Text = "Geben Sie die Werte für die Statusabfrage an.";
		// 
		// lblServer
		// 
		this.lblServer.Anchor = System.Windows.Forms.AnchorStyles.Left;
		this.lblServer.AutoSize = true;
		this.lblServer.Location = new System.Drawing.Point(4, 10);
		this.lblServer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.lblServer.Name = "lblServer";
		this.lblServer.Size = new System.Drawing.Size(132, 15);
		this.lblServer.TabIndex = 1;
		this.lblServer.Tag = "BodyTextBold";
		this.lblServer.Text = "Kommunikationsser&ver:";
		// 
		// cboServer
		// 
		this.cboServer.Anchor = System.Windows.Forms.AnchorStyles.Left;
		this.cboServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cboServer.FormattingEnabled = true;
		this.cboServer.Location = new System.Drawing.Point(179, 6);
		this.cboServer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		this.cboServer.Name = "cboServer";
		this.cboServer.Size = new System.Drawing.Size(340, 23);
		this.cboServer.TabIndex = 2;
		this.cboServer.Tag = "TextBox";
		// 
		// cboDAV
		// 
		this.cboDAV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
		this.cboDAV.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cboDAV.FormattingEnabled = true;
		this.cboDAV.Location = new System.Drawing.Point(179, 42);
		this.cboDAV.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		this.cboDAV.Name = "cboDAV";
		this.cboDAV.Size = new System.Drawing.Size(602, 23);
		this.cboDAV.TabIndex = 4;
		this.cboDAV.Tag = "TextBox";
		// 
		// label3
		// 
		this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(4, 46);
		this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(118, 15);
		this.label3.TabIndex = 3;
		this.label3.Tag = "BodyTextBold";
		this.label3.Text = "&Datenannahmestelle:";
		// 
		// cboVerfahren
		// 
		this.cboVerfahren.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
		this.cboVerfahren.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cboVerfahren.FormattingEnabled = true;
		this.cboVerfahren.Location = new System.Drawing.Point(179, 81);
		this.cboVerfahren.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		this.cboVerfahren.Name = "cboVerfahren";
		this.cboVerfahren.Size = new System.Drawing.Size(602, 23);
		this.cboVerfahren.TabIndex = 6;
		this.cboVerfahren.Tag = "TextBox";
		// 
		// label4
		// 
		this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
		this.label4.AutoSize = true;
		this.label4.Location = new System.Drawing.Point(4, 85);
		this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(85, 15);
		this.label4.TabIndex = 5;
		this.label4.Tag = "BodyTextBold";
		this.label4.Text = "Fach&verfahren:";
		// 
		// chkTest
		// 
		this.chkTest.Anchor = System.Windows.Forms.AnchorStyles.Right;
		this.chkTest.AutoSize = true;
		this.chkTest.Location = new System.Drawing.Point(806, 83);
		this.chkTest.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		this.chkTest.Name = "chkTest";
		this.chkTest.Size = new System.Drawing.Size(127, 19);
		this.chkTest.TabIndex = 9;
		this.chkTest.TabStop = false;
		this.chkTest.Tag = "TextBox";
		this.chkTest.Text = "Testdaten &abfragen";
		this.chkTest.UseVisualStyleBackColor = true;
		// 
		// cmdOk
		// 
		this.cmdOk.Location = new System.Drawing.Point(432, 201);
		this.cmdOk.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		this.cmdOk.Name = "cmdOk";
		this.cmdOk.Size = new System.Drawing.Size(99, 30);
		this.cmdOk.TabIndex = 11;
		this.cmdOk.Text = "&Speichern";
		this.toolTip1.SetToolTip(this.cmdOk, "Die Statusabfrage für das Übertragen speichern.");
		this.cmdOk.UseVisualStyleBackColor = true;
		this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
		// 
		// cmdAbbrechen
		// 
		this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdAbbrechen.Location = new System.Drawing.Point(326, 201);
		this.cmdAbbrechen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		this.cmdAbbrechen.Name = "cmdAbbrechen";
		this.cmdAbbrechen.Size = new System.Drawing.Size(99, 30);
		this.cmdAbbrechen.TabIndex = 10;
		this.cmdAbbrechen.Text = "&Abbrechen";
		this.cmdAbbrechen.UseVisualStyleBackColor = true;
		this.cmdAbbrechen.Visible = false;
		this.cmdAbbrechen.Click += new System.EventHandler(this.cmdAbbrechen_Click);
		// 
		// tableLayoutPanel1
		// 
		this.tableLayoutPanel1.ColumnCount = 3;
		this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 175F));
		this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 610F));
		this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 152F));
		this.tableLayoutPanel1.Controls.Add(this.lblServer, 0, 0);
		this.tableLayoutPanel1.Controls.Add(this.cboServer, 1, 0);
		this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
		this.tableLayoutPanel1.Controls.Add(this.chkTest, 2, 2);
		this.tableLayoutPanel1.Controls.Add(this.cboDAV, 1, 1);
		this.tableLayoutPanel1.Controls.Add(this.label4, 0, 2);
		this.tableLayoutPanel1.Controls.Add(this.cboVerfahren, 1, 2);
		this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 47);
		this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		this.tableLayoutPanel1.Name = "tableLayoutPanel1";
		this.tableLayoutPanel1.RowCount = 3;
		this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
		this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
		this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
		this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
		this.tableLayoutPanel1.Size = new System.Drawing.Size(937, 113);
		this.tableLayoutPanel1.TabIndex = 13;
		// 
		// toolTip1
		// 
		this.toolTip1.ShowAlways = true;
		// 
		// cmdEntfernen
		// 
		this.cmdEntfernen.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.loeschenKlein;
		this.cmdEntfernen.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.cmdEntfernen.Location = new System.Drawing.Point(694, 201);
		this.cmdEntfernen.Name = "cmdEntfernen";
		this.cmdEntfernen.Size = new System.Drawing.Size(99, 30);
		this.cmdEntfernen.TabIndex = 12;
		this.cmdEntfernen.Text = "     Ent&fernen...";
		this.toolTip1.SetToolTip(this.cmdEntfernen, "Die Statusabfrage im Datenverzeichnis entfernen.");
		this.cmdEntfernen.UseVisualStyleBackColor = true;
		this.cmdEntfernen.Click += new System.EventHandler(this.cmdEntfernen_Click);
		// 
		// StatusAbfrageForm
		// 
		this.AcceptButton = this.cmdOk;
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.White;
		this.CancelButton = this.cmdAbbrechen;
		this.ClientSize = new System.Drawing.Size(962, 238);
		this.Controls.Add(this.cmdEntfernen);
		this.Controls.Add(this.tableLayoutPanel1);
		this.Controls.Add(this.cmdAbbrechen);
		this.Controls.Add(this.cmdOk);
		this.Controls.Add(this.label2);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "StatusAbfrageForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Tag = "BodyText";
		this.Text = "Statusabfrage";
		this.Load += new System.EventHandler(this.SetStatusAbfrageFormLoad);
		this.tableLayoutPanel1.ResumeLayout(false);
		this.tableLayoutPanel1.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion
	#endregion
}
