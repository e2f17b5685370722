/*
 * Builds a Windows Forms dialog where the user picks a communication server, a data acceptance
 * office and a procedure, and enters a response or tracking ID, then stores these choices as a
 * Statusabfrage XML file. On load it reads an earlier query from the data directory, or else from
 * one of two files in the system directory, fills three dependent combo boxes and preselects the
 * entries that match the stored values. The server choice limits the office list, and server and
 * office together limit the procedure list. A hidden sorted combo box serves as a scratch buffer
 * to sort and de-duplicate entries. Saving checks the ID, writes the file to the data directory
 * and a template copy to the system directory, and sets OK and closes the dialog itself only in
 * template mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Properties;
using SOLRATIA.dakota.VerzeichnisAusgabe;

namespace SOLRATIA.dakota.Formulare
{
  public class StatusAbfrageForm : Form
  {
    /// <summary>
    /// Applies the system font before the controls are built, then picks the window icon by the
    /// program variant.
    /// </summary>
    public StatusAbfrageForm()
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      Icon =
        FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaAgPlus
          ? Resources.solratia_ag_icon
          : Resources.solratia_le_icon;
    }

    /// <summary>
    /// Set to true while FillDav or FillVerfahren rebuild their lists; only
    /// CboDavSelectionChangeCommitted reads it.
    /// </summary>
    private bool ByPassEvent { get; set; }

    /// <summary>
    /// Index 0 is "Alle Server", which FillDav, FillVerfahren and Speichern treat as "no server
    /// filter". The other entries follow enum order, with Ungueltig and Kps skipped.
    /// </summary>
    private void FillSever()
    {
      cboServer.Items.Add("Alle Server");
      foreach (
        var eXTraServer in
          Enum.GetValues(typeof (Konstanten.eXTra.eXTraServerTyp)).Cast<Konstanten.eXTra.eXTraServerTyp>().Where(
            eXTraServer => eXTraServer != Konstanten.eXTra.eXTraServerTyp.Ungueltig &&
                           eXTraServer != Konstanten.eXTra.eXTraServerTyp.Kps))
      {
        cboServer.Items.Add(Konstanten.eXTra.GetExtraServerKuerzelExtern(eXTraServer));
      }
    }

    /// <summary>
    /// Rebuilds the office list from the configured procedures whose server matches the selected
    /// server, or from all of them when index 0 is selected. It needs cboServer to have a selected
    /// item. The list ends with index 0 selected, so an earlier selection is not restored.
    /// </summary>
    private void FillDav()
    {
      var ind = cboDAV.SelectedIndex;
      ByPassEvent = true;
      cboSorted.Items.Clear();
      cboDAV.Items.Clear();
      cboDAV.Items.Add("Alle Datenannahmestellen");
      cboDAV.SelectedIndex = 0;
      foreach (var verfahren in FunktionenCore.KonfigurationGesamt.Extra.Verfahren)
      {
        var txt = cboServer.SelectedItem.ToString();
        if (cboServer.SelectedIndex == 0 ||
            string.Compare(txt, Konstanten.eXTra.GetExtraServerKuerzelExtern(verfahren.eXTraServer),
              StringComparison.OrdinalIgnoreCase) == 0)
        {
          foreach (var annahme in FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe)
          {
            if (string.Compare(annahme.Id, verfahren.Id, StringComparison.OrdinalIgnoreCase) == 0)
            {
              // Each entry ends with the office Id. FillVerfahren matches on that ending, and Load
              // and Speichern cut the last 8 characters back out.
              var val = annahme.Institution + " " + annahme.Id;
              // Several procedures can share one office, so duplicates are skipped
              // case-insensitively. cboSorted sorts the entries alphabetically.
              if (!cboSorted.Items.Cast<object>().Any(item => string.Compare(item.ToString(), val, StringComparison.OrdinalIgnoreCase) == 0))
              {
                cboSorted.Items.Add(val);
              }
            }
          }
        }
      }
      for (var n = 0; n < cboSorted.Items.Count; n++)
      {
        cboDAV.Items.Add(cboSorted.Items[n]);
      }
      if (cboSorted.Items.Count > 0 || ind != cboDAV.SelectedIndex)
      {
        cboDAV.SelectedIndex = 0;
      }
      ByPassEvent = false;
    }

    /// <summary>
    /// Rebuilds the procedure list filtered by the selected server and office. Every entry carries
    /// a "T" (test) or "E" prefix before its abbreviation, taken from chkTest. It needs both
    /// cboServer and cboDAV to have a selected item.
    /// </summary>
    private void FillVerfahren()
    {
      var ind = cboVerfahren.SelectedIndex;
      var test = chkTest.CheckState == CheckState.Checked ? "T" : "E";
      ByPassEvent = true;
      cboSorted.Items.Clear();
      cboVerfahren.Items.Clear();
      cboVerfahren.Items.Add("Alle Verfahren (" + test + "*)");
      foreach (var verfahren in FunktionenCore.KonfigurationGesamt.Extra.Verfahren)
      {
        var txt = cboServer.SelectedItem.ToString();
        if (cboServer.SelectedIndex == 0 ||
            string.Compare(txt, Konstanten.eXTra.GetExtraServerKuerzelExtern(verfahren.eXTraServer), StringComparison.OrdinalIgnoreCase) == 0)
        {
          var txt1 = cboDAV.SelectedItem.ToString();
          // Office entries end with the Id (see FillDav), so EndsWith links the selected office to
          // a procedure.
          if (cboDAV.SelectedIndex == 0 || txt1.EndsWith(verfahren.Id, StringComparison.OrdinalIgnoreCase))
          {
            foreach (var verf in FunktionenCore.KonfigurationGesamt.Verfahren.VerfahrensListe)
            {
              if (string.Compare(verf.Kuerzel, verfahren.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0)
              {
                // The "$-$" placeholder keeps the prefix out of sorting and de-duplication. It is
                // replaced below, so with test checked and abbreviation ABC the shown text becomes
                // "Beschreibung (TABC)".
                var val = verf.Beschreibung + " ($-$" + verf.Kuerzel + ")";
                if (!cboSorted.Items.Cast<object>().Any(item => string.Compare(item.ToString(), val, StringComparison.OrdinalIgnoreCase) == 0))
                {
                  cboSorted.Items.Add(val);
                }
              }
            }
          }
        }
      }
      for (var n = 0; n < cboSorted.Items.Count; n++)
      {
        cboVerfahren.Items.Add(cboSorted.Items[n].ToString().Replace("$-$", test));
      }
      if (cboSorted.Items.Count > 0 || ind != cboVerfahren.SelectedIndex)
      {
        cboVerfahren.SelectedIndex = 0;
      }
      ByPassEvent = false;
    }

    /// <summary>
    /// The office list is rebuilt first because FillVerfahren filters by the office selection that
    /// FillDav resets.
    /// </summary>
    private void CboServerSelectionChangeCommitted(object sender, EventArgs e)
    {
      FillDav();
      FillVerfahren();
    }

    private void CboDavSelectionChangeCommitted(object sender, EventArgs e)
    {
      if (ByPassEvent)
        return;
      FillVerfahren();
    }

    /// <summary>
    /// Looks for the stored query first as Statusabfrage.xml in the data directory, then as
    /// Statusabfrage.Tool.xml and then Statusabfrage.xml in the system directory.
    /// </summary>
    private void SetStatusAbfrageFormLoad(object sender, EventArgs e)
    {
      FillSever();
      cboServer.SelectedIndex = 0;
      var filename = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml");
      if (File.Exists(filename) == false)
      {
        filename = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.SystemVerzeichnis,
          "Statusabfrage.Tool.xml");
      }
      if (File.Exists(filename) == false)
      {
        filename = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.SystemVerzeichnis,
          "Statusabfrage.xml");
      }
      DakotaXml.Statusabfrage stats = null;
      string message;
      // Reading is tried only if a file exists. If reading fails, a warning is shown and stats may
      // stay null, which leads to the defaults below.
      if (File.Exists(filename) && new DakotaXml(FunktionenCore.ProgrammLogger).LeseStatusabfrage(filename,
        out stats, FunktionenCore.ProgrammArgumente.DakotaVariante,
        out message) == false)
      {
        MsgBox.Show(this,
          $@"Die Statusabfrage kann nicht gelesen werden!{Environment.NewLine}{message}",
          FunktionenCore.ProgrammTitel,
          TaskDialogCommonIcon.Warning, @"Statusabfrage lesen", message);
      }
      // Defaults mean all servers, all offices, all live ("E") procedures and every unacknowledged
      // ID.
      if (stats == null)
      {
        stats = new DakotaXml.Statusabfrage
        {
          Server = "*",
          Datenannahmestelle = "*",
          Verfahren = "E*",
          ResponseID = "*",
        };
      }
      // This first pass uses an exact case-insensitive match so that the FillDav and FillVerfahren
      // calls below are filtered by the stored server.
      if(!string.IsNullOrEmpty(stats.Server))
      {
        for (var n = 0; n < cboServer.Items.Count; n++)
        {
          if (string.Compare(cboServer.Items[n].ToString(), stats.Server, StringComparison.OrdinalIgnoreCase) == 0)
          {
            cboServer.SelectedIndex = n;
            break;
          }
        }
      }

      txtResponseID.Text = stats.ResponseID;

      // Needs a non-empty Verfahren; its first character sets the test checkbox, for example "T*"
      // checks it and "E*" clears it.
      if (string.Compare(stats.Verfahren.Substring(0, 1), "T", StringComparison.OrdinalIgnoreCase) == 0)
      {
        chkTest.CheckState = CheckState.Checked;
      }
      else if (string.Compare(stats.Verfahren.Substring(0, 1), "E", StringComparison.OrdinalIgnoreCase) == 0)
      {
        chkTest.CheckState = CheckState.Unchecked;
      }

      FillDav();
      FillVerfahren();

      // All three selections are reset to the "all" entries before the stored filters are applied
      // again in order, so each step refills the lists after it.
      cboServer.SelectedIndex = 0;
      cboDAV.SelectedIndex = 0;
      cboVerfahren.SelectedIndex = 0;
      if (string.Compare(stats.Server, "*", StringComparison.OrdinalIgnoreCase) != 0)
      {
        for (var n = 0; n < cboServer.Items.Count; n++)
        {
          // Unlike the first pass, this is a case-sensitive substring match.
          if (cboServer.Items[n].ToString().IndexOf(stats.Server, StringComparison.Ordinal) >= 0)
          {
            cboServer.SelectedIndex = n;
            FillDav();
            FillVerfahren();
            break;
          }
        }
      }
      if (string.Compare(stats.Datenannahmestelle, "*", StringComparison.OrdinalIgnoreCase) != 0)
      {
        for (var n = 0; n < cboDAV.Items.Count; n++)
        {
          // Compares only the last 8 characters of each entry, where the office Id stands, which
          // is the same part Speichern stores.
          if (cboDAV.Items[n].ToString().Substring(cboDAV.Items[n].ToString().Length - 8)
            .IndexOf(stats.Datenannahmestelle, StringComparison.Ordinal) >= 0)
          {
            cboDAV.SelectedIndex = n;
            FillVerfahren();
            break;
          }
        }
      }
      for (var n = 0; n < cboVerfahren.Items.Count; n++)
        {
          // The stored value, such as "TABC", is searched within each entry. "E*" matches "Alle
          // Verfahren (E*)" at index 0.
          if (cboVerfahren.Items[n].ToString().IndexOf(stats.Verfahren, StringComparison.Ordinal) >= 0)
          {
            cboVerfahren.SelectedIndex = n;
            break;
          }
        }


      // Handlers are attached only now; otherwise setting chkTest.CheckState above would run
      // FillVerfahren while cboDAV has no selected item.
      cboServer.SelectionChangeCommitted += CboServerSelectionChangeCommitted;
      cboDAV.SelectionChangeCommitted += CboDavSelectionChangeCommitted;
      chkTest.CheckStateChanged += ChkTestCheckStateChanged;
    }

    /// <summary>
    /// Accepts an ID only if it is non-blank, at most 20 characters after trimming, and either
    /// starts with "*" or parses as a non-zero number. For example "abc" parses to nothing, counts
    /// as 0 and is rejected, while "*" passes.
    /// </summary>
    private void Speichern()
    {
      string txt;
      if (string.IsNullOrWhiteSpace(txtResponseID.Text))
      {
        txtResponseID.Focus();
        txt =
          "Bitte geben Sie die erste abzuholende Response-ID oder Tracking-ID an oder \"*\" für alle noch unquittierten Response-IDs oder Tracking-IDs!";
        MsgBox.Show(this, txt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Statusabfrage",
          txt);
        return;
      }
      txtResponseID.Text = txtResponseID.Text.Trim();
      if (txtResponseID.Text.Length > 20)
      {
        txtResponseID.Focus();
        txt =
          "Die Response-ID bzw. Tracking-ID ist zu lang!" + Environment.NewLine + Environment.NewLine +
          "Bitte geben Sie die erste abzuholende Response-ID oder Tracking-ID an oder \"*\" für alle noch unquittierten Response-IDs oder Tracking-IDs!";
        MsgBox.Show(this, txt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Statusabfrage",
          txt);
        return;
      }
      double dub;
      if (double.TryParse(txtResponseID.Text, out dub) == false)
      {
        dub = 0;
      }
      if ((string.Compare(txtResponseID.Text.Substring(0, 1), "*", StringComparison.OrdinalIgnoreCase) != 0) &&
          (dub.CompareTo(0) == 0))
      {
        txtResponseID.Focus();
        txt =
          "Die Response-ID bzw. Tracking-ID ist ungültig!" + Environment.NewLine + Environment.NewLine +
          "Bitte geben Sie entweder \"*\" für alle noch unquittierten Response-IDs oder Tracking-IDs oder eine Zahl größer als \"0\" an!";
        MsgBox.Show(this, txt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Statusabfrage",
          txt);
        return;
      }
      Cursor.Current = Cursors.WaitCursor;
      var server = cboServer.SelectedIndex == 0 ? "*" : cboServer.Text;
      // The office Id is the last 8 characters of the entry text (see FillDav).
      var da = cboDAV.SelectedIndex == 0 ? "*" : cboDAV.Text.Substring(cboDAV.Text.Length - 8, 8);
      // Takes the text between the last "(" and the following ")", so "Beschreibung (TABC)" gives
      // "TABC" and "Alle Verfahren (E*)" gives "E*".
      var verfahren = cboVerfahren.Text.Substring(cboVerfahren.Text.LastIndexOf('(') + 1);
      verfahren = verfahren.Substring(0, verfahren.IndexOf(')'));
      var resp = txtResponseID.Text;
      var fn = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml");
      string message;
      // Any existing file is deleted first; if deletion fails, the failure is only logged and
      // writing still goes ahead.
      if (Helper.LoescheDatei(fn, out message) == false)
      {
        FunktionenCore.ProgrammLogger.Warn(message);
      }
      var sa = new DakotaXml.Statusabfrage
      {
        Server = server,
        Datenannahmestelle = da,
        Verfahren = verfahren,
        ResponseID = resp
      };
      if (Xml.XmlDateiSchreiben(fn, typeof (DakotaXml.Statusabfrage), sa, out message) == false)
      {
        Cursor.Current = Cursors.Default;
        txt = @"Die Statusabfrage-Datei kann im Datenverzeichnis nicht erzeugt werden!" + Environment.NewLine +
              message;
        MsgBox.Show(this, txt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Statusabfrage",
          txt);
        return;
      }
      Cursor.Current = Cursors.Default;
      txt = @"Die Statusabfrage-Datei wurde erzeugt!";
      MsgBox.Show(this, txt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Statusabfrage",
        txt);
      Cursor.Current = Cursors.WaitCursor;
      // The same query is also written as the template file that Load reads as its second
      // fallback.
      var fn2 = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.SystemVerzeichnis,
        "Statusabfrage.Tool.xml");
      if (Helper.LoescheDatei(fn2, out message) == false)
      {
        FunktionenCore.ProgrammLogger.Warn(message);
      }
      if (Xml.XmlDateiSchreiben(fn2, typeof (DakotaXml.Statusabfrage), sa, out message) == false)
      {
        Cursor.Current = Cursors.Default;
        Cursor.Current = Cursors.Default;
        txt = @"Die Vorlagendatei für die Statusabfrage kann nicht erzeugt werden!" + Environment.NewLine +
              message;
        MsgBox.Show(this, txt, FunktionenCore.ProgrammTitel,
          TaskDialogCommonIcon.Information,
          "Statusabfrage", txt);
        return;
      }
      Cursor.Current = Cursors.Default;
      // Only in template mode does the dialog set OK and close itself; otherwise it stays open
      // after saving.
      if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.PfStatusAbfrageVorlage)
      {
        DialogResult = DialogResult.OK;
        Close();
      }
    }

    /// <summary>
    /// Toggling the checkbox rebuilds the procedure list so every entry gets the new "T" or "E"
    /// prefix.
    /// </summary>
    private void ChkTestCheckStateChanged(object sender, EventArgs e)
    {
      FillVerfahren();
    }

    private void cmdOk_Click(object sender, EventArgs e)
    {
      Speichern();
    }

    private void cmdAbbrechen_Click(object sender, EventArgs e)
    {
      Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private IContainer components;
    private Label label2;
    private Label lblServer;
    private Label label3;
    private Label label4;
    private Label label5;
    private TextBox txtResponseID;
    /// <summary>
    /// Hidden and sorted; FillDav and FillVerfahren clear it and use it to sort and de-duplicate
    /// entries before copying them to the visible lists.
    /// </summary>
    private ComboBox cboSorted;
    private CheckBox chkTest;
    public ComboBox cboServer;
    public ComboBox cboDAV;
    public ComboBox cboVerfahren;
    public C1Button cmdOk;
    public Button cmdAbbrechen;
    private TableLayoutPanel tableLayoutPanel1;
    private ToolTip toolTip1;

    /// <summary>
    /// Lays out labels and inputs in a table of four rows and three columns, with chkTest in the
    /// third column next to the procedure row. Only the Load and button handlers are wired here;
    /// the combo box and checkbox handlers are attached at the end of Load.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      label2 = new Label();
      lblServer = new Label();
      cboServer = new ComboBox();
      cboDAV = new ComboBox();
      label3 = new Label();
      cboVerfahren = new ComboBox();
      label4 = new Label();
      label5 = new Label();
      txtResponseID = new TextBox();
      cboSorted = new ComboBox();
      chkTest = new CheckBox();
      cmdOk = new C1Button();
      cmdAbbrechen = new Button();
      tableLayoutPanel1 = new TableLayoutPanel();
      toolTip1 = new ToolTip(components);
      ((ISupportInitialize) cmdOk).BeginInit();
      tableLayoutPanel1.SuspendLayout();
      SuspendLayout();
      //
      // label2
      //
      label2.AutoSize = true;
      label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      label2.ForeColor = SystemColors.ControlText;
      label2.Location = new Point(7, 12);
      label2.Name = "label2";
      label2.Size = new Size(270, 13);
      label2.TabIndex = 0;
      label2.Tag = "GroupHeader";
      label2.Text = "Geben Sie die Werte für die Statusabfrage an.";
      //
      // lblServer
      //
      lblServer.Anchor = AnchorStyles.Left;
      lblServer.AutoSize = true;
      lblServer.Location = new Point(3, 9);
      lblServer.Name = "lblServer";
      lblServer.Size = new Size(116, 13);
      lblServer.TabIndex = 1;
      lblServer.Tag = "BodyTextBold";
      lblServer.Text = "Kommunikationsser&ver:";
      //
      // cboServer
      //
      cboServer.Anchor = AnchorStyles.Left;
      cboServer.DropDownStyle = ComboBoxStyle.DropDownList;
      cboServer.FormattingEnabled = true;
      cboServer.Location = new Point(153, 5);
      cboServer.Name = "cboServer";
      cboServer.Size = new Size(292, 21);
      cboServer.TabIndex = 2;
      cboServer.Tag = "TextBox";
      //
      // cboDAV
      //
      cboDAV.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      cboDAV.DropDownStyle = ComboBoxStyle.DropDownList;
      cboDAV.FormattingEnabled = true;
      cboDAV.Location = new Point(153, 36);
      cboDAV.Name = "cboDAV";
      cboDAV.Size = new Size(517, 21);
      cboDAV.TabIndex = 4;
      cboDAV.Tag = "TextBox";
      //
      // label3
      //
      label3.Anchor = AnchorStyles.Left;
      label3.AutoSize = true;
      label3.Location = new Point(3, 40);
      label3.Name = "label3";
      label3.Size = new Size(107, 13);
      label3.TabIndex = 3;
      label3.Tag = "BodyTextBold";
      label3.Text = "&Datenannahmestelle:";
      //
      // cboVerfahren
      //
      cboVerfahren.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      cboVerfahren.DropDownStyle = ComboBoxStyle.DropDownList;
      cboVerfahren.FormattingEnabled = true;
      cboVerfahren.Location = new Point(153, 67);
      cboVerfahren.Name = "cboVerfahren";
      cboVerfahren.Size = new Size(517, 21);
      cboVerfahren.TabIndex = 6;
      cboVerfahren.Tag = "TextBox";
      //
      // label4
      //
      label4.Anchor = AnchorStyles.Left;
      label4.AutoSize = true;
      label4.Location = new Point(3, 71);
      label4.Name = "label4";
      label4.Size = new Size(79, 13);
      label4.TabIndex = 5;
      label4.Tag = "BodyTextBold";
      label4.Text = "Fach&verfahren:";
      //
      // label5
      //
      label5.Anchor = AnchorStyles.Left;
      label5.AutoSize = true;
      label5.Location = new Point(3, 103);
      label5.Name = "label5";
      label5.Size = new Size(133, 13);
      label5.TabIndex = 7;
      label5.Tag = "BodyTextBold";
      label5.Text = "&Response-ID/Tracking-ID:";
      //
      // txtResponseID
      //
      txtResponseID.Anchor = AnchorStyles.Left;
      txtResponseID.Location = new Point(153, 100);
      txtResponseID.Name = "txtResponseID";
      txtResponseID.Size = new Size(116, 20);
      txtResponseID.TabIndex = 8;
      txtResponseID.Tag = "TextBox";
      //
      // cboSorted
      //
      cboSorted.FormattingEnabled = true;
      cboSorted.Location = new Point(105, 174);
      cboSorted.Name = "cboSorted";
      cboSorted.Size = new Size(73, 21);
      cboSorted.Sorted = true;
      cboSorted.TabIndex = 12;
      cboSorted.Visible = false;
      //
      // chkTest
      //
      chkTest.Anchor = AnchorStyles.Right;
      chkTest.AutoSize = true;
      chkTest.Location = new Point(681, 69);
      chkTest.Name = "chkTest";
      chkTest.Size = new Size(119, 17);
      chkTest.TabIndex = 9;
      chkTest.TabStop = false;
      chkTest.Tag = "TextBox";
      chkTest.Text = "Testdaten &abfragen";
      chkTest.UseVisualStyleBackColor = true;
      //
      // cmdOk
      //
      cmdOk.ImageIndex = 4;
      cmdOk.Location = new Point(370, 174);
      cmdOk.Name = "cmdOk";
      cmdOk.Size = new Size(85, 26);
      cmdOk.TabIndex = 11;
      cmdOk.Text = "&Speichern";
      cmdOk.TextImageRelation = TextImageRelation.ImageBeforeText;
      toolTip1.SetToolTip(cmdOk, "Die Statusabfrage für das Übertragen speichern.");
      cmdOk.UseVisualStyleBackColor = true;
      cmdOk.VisualStyle = VisualStyle.System;
      cmdOk.Click += cmdOk_Click;
      //
      // cmdAbbrechen
      //
      cmdAbbrechen.DialogResult = DialogResult.Cancel;
      cmdAbbrechen.Location = new Point(279, 174);
      cmdAbbrechen.Name = "cmdAbbrechen";
      cmdAbbrechen.Size = new Size(85, 26);
      cmdAbbrechen.TabIndex = 10;
      cmdAbbrechen.Text = "&Abbrechen";
      cmdAbbrechen.UseVisualStyleBackColor = true;
      cmdAbbrechen.Visible = false;
      cmdAbbrechen.Click += cmdAbbrechen_Click;
      //
      // tableLayoutPanel1
      //
      tableLayoutPanel1.ColumnCount = 3;
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 523F));
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
      tableLayoutPanel1.Controls.Add(lblServer, 0, 0);
      tableLayoutPanel1.Controls.Add(cboServer, 1, 0);
      tableLayoutPanel1.Controls.Add(label3, 0, 1);
      tableLayoutPanel1.Controls.Add(chkTest, 2, 2);
      tableLayoutPanel1.Controls.Add(txtResponseID, 1, 3);
      tableLayoutPanel1.Controls.Add(cboDAV, 1, 1);
      tableLayoutPanel1.Controls.Add(label5, 0, 3);
      tableLayoutPanel1.Controls.Add(label4, 0, 2);
      tableLayoutPanel1.Controls.Add(cboVerfahren, 1, 2);
      tableLayoutPanel1.Location = new Point(10, 41);
      tableLayoutPanel1.Name = "tableLayoutPanel1";
      tableLayoutPanel1.RowCount = 4;
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 31F));
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 31F));
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 31F));
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 31F));
      tableLayoutPanel1.Size = new Size(803, 127);
      tableLayoutPanel1.TabIndex = 13;
      //
      // StatusAbfrageForm
      //
      AcceptButton = cmdOk;
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = Color.White;
      CancelButton = cmdAbbrechen;
      ClientSize = new Size(825, 206);
      Controls.Add(tableLayoutPanel1);
      Controls.Add(cmdAbbrechen);
      Controls.Add(cmdOk);
      Controls.Add(cboSorted);
      Controls.Add(label2);
      FormBorderStyle = FormBorderStyle.FixedSingle;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "StatusAbfrageForm";
      StartPosition = FormStartPosition.CenterScreen;
      Tag = "BodyText";
      Text = "Statusabfrage";
      Load += SetStatusAbfrageFormLoad;
      ((ISupportInitialize) cmdOk).EndInit();
      tableLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
