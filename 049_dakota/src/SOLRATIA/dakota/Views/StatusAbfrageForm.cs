/*
 * Dialog that collects a status query filter (communication server, data acceptance point,
 * procedure and a test-data flag) and stores it as XML. On Load it fills the server list and reads
 * the last saved filter, falling back to a default of everything. It then restores the selections
 * through a cascade: FillDav filters acceptance points by server, and FillVerfahren filters
 * procedures by server and acceptance point. Both fill methods stage entries in the hidden sorted
 * combo cboSorted for deduplication and ordering, and set ByPassEvent while rebuilding. Change
 * handlers are attached only at the end of Load, and Speichern writes the selection to the data
 * directory and as a template to the system directory.
 */
namespace Solratia.dakota.Views
{
  #region USING-DIRECTIVES

  using Solratia.dakota.FunktionenCore;
  using System;
  using System.IO;
  using System.Linq;
  using System.Windows.Forms;
  using C1.Win.C1Win7Pack;

  #endregion

  /// <summary>Klasse für die Statusabfrage-Maske. </summary>
  public class StatusAbfrageForm : Form
  {
    #region CONSTRUCTOR-AND-DESTRUCTOR

    /// <summary>Default Konstruktor von StatusAbfrageForm. </summary>
    public StatusAbfrageForm()
    {
      Formular.SystemZeichenSatzSetzen(this);

      this.InitializeComponent();

      // AG gets its own icon. Every other variant gets the LE one.
      this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AG ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [by pass event].
    /// </summary>
    /// <value><c>true</c> if [by pass event]; otherwise, <c>false</c>.</value>
    private bool ByPassEvent { get; set; }

    #endregion

    #region VISUAL-COMPONENTS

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
      this.cboSorted = new System.Windows.Forms.ComboBox();
      this.chkTest = new System.Windows.Forms.CheckBox();
      this.cmdOk = new C1.Win.C1Input.C1Button();
      this.cmdAbbrechen = new System.Windows.Forms.Button();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.cmdOk)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
      this.label2.Location = new System.Drawing.Point(7, 12);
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
      this.lblServer.Location = new System.Drawing.Point(3, 9);
      this.lblServer.Name = "lblServer";
      this.lblServer.Size = new System.Drawing.Size(116, 13);
      this.lblServer.TabIndex = 1;
      this.lblServer.Tag = "BodyTextBold";
      this.lblServer.Text = "Kommunikationsser&ver:";
      // 
      // cboServer
      // 
      this.cboServer.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.cboServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboServer.FormattingEnabled = true;
      this.cboServer.Location = new System.Drawing.Point(153, 5);
      this.cboServer.Name = "cboServer";
      this.cboServer.Size = new System.Drawing.Size(292, 21);
      this.cboServer.TabIndex = 2;
      this.cboServer.Tag = "TextBox";
      // 
      // cboDAV
      // 
      this.cboDAV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.cboDAV.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboDAV.FormattingEnabled = true;
      this.cboDAV.Location = new System.Drawing.Point(153, 36);
      this.cboDAV.Name = "cboDAV";
      this.cboDAV.Size = new System.Drawing.Size(517, 21);
      this.cboDAV.TabIndex = 4;
      this.cboDAV.Tag = "TextBox";
      // 
      // label3
      // 
      this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(3, 40);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(107, 13);
      this.label3.TabIndex = 3;
      this.label3.Tag = "BodyTextBold";
      this.label3.Text = "&Datenannahmestelle:";
      // 
      // cboVerfahren
      // 
      this.cboVerfahren.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.cboVerfahren.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboVerfahren.FormattingEnabled = true;
      this.cboVerfahren.Location = new System.Drawing.Point(153, 69);
      this.cboVerfahren.Name = "cboVerfahren";
      this.cboVerfahren.Size = new System.Drawing.Size(517, 21);
      this.cboVerfahren.TabIndex = 6;
      this.cboVerfahren.Tag = "TextBox";
      // 
      // label4
      // 
      this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(3, 73);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(79, 13);
      this.label4.TabIndex = 5;
      this.label4.Tag = "BodyTextBold";
      this.label4.Text = "Fach&verfahren:";
      // 
      // cboSorted
      // 
      this.cboSorted.FormattingEnabled = true;
      this.cboSorted.Location = new System.Drawing.Point(105, 174);
      this.cboSorted.Name = "cboSorted";
      this.cboSorted.Size = new System.Drawing.Size(73, 21);
      this.cboSorted.Sorted = true;
      this.cboSorted.TabIndex = 12;
      this.cboSorted.Visible = false;
      // 
      // chkTest
      // 
      this.chkTest.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.chkTest.AutoSize = true;
      this.chkTest.Location = new System.Drawing.Point(681, 71);
      this.chkTest.Name = "chkTest";
      this.chkTest.Size = new System.Drawing.Size(119, 17);
      this.chkTest.TabIndex = 9;
      this.chkTest.TabStop = false;
      this.chkTest.Tag = "TextBox";
      this.chkTest.Text = "Testdaten &abfragen";
      this.chkTest.UseVisualStyleBackColor = true;
      // 
      // cmdOk
      // 
      this.cmdOk.ImageIndex = 4;
      this.cmdOk.Location = new System.Drawing.Point(370, 174);
      this.cmdOk.Name = "cmdOk";
      this.cmdOk.Size = new System.Drawing.Size(85, 26);
      this.cmdOk.TabIndex = 11;
      this.cmdOk.Text = "&Speichern";
      this.cmdOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.toolTip1.SetToolTip(this.cmdOk, "Die Statusabfrage für das Übertragen speichern.");
      this.cmdOk.UseVisualStyleBackColor = true;
      this.cmdOk.VisualStyle = C1.Win.C1Input.VisualStyle.System;
      this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
      // 
      // cmdAbbrechen
      // 
      this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdAbbrechen.Location = new System.Drawing.Point(279, 174);
      this.cmdAbbrechen.Name = "cmdAbbrechen";
      this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
      this.cmdAbbrechen.TabIndex = 10;
      this.cmdAbbrechen.Text = "&Abbrechen";
      this.cmdAbbrechen.UseVisualStyleBackColor = true;
      this.cmdAbbrechen.Visible = false;
      this.cmdAbbrechen.Click += new System.EventHandler(this.cmdAbbrechen_Click);
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 3;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 523F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
      this.tableLayoutPanel1.Controls.Add(this.lblServer, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.cboServer, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.chkTest, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.cboDAV, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.label4, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.cboVerfahren, 1, 2);
      this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 41);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 3;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(803, 98);
      this.tableLayoutPanel1.TabIndex = 13;
      // 
      // StatusAbfrageForm
      // 
      this.AcceptButton = this.cmdOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.CancelButton = this.cmdAbbrechen;
      this.ClientSize = new System.Drawing.Size(825, 206);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Controls.Add(this.cmdAbbrechen);
      this.Controls.Add(this.cmdOk);
      this.Controls.Add(this.cboSorted);
      this.Controls.Add(this.label2);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "StatusAbfrageForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Tag = "BodyText";
      this.Text = "Statusabfrage";
      this.Load += new System.EventHandler(this.SetStatusAbfrageFormLoad);
      ((System.ComponentModel.ISupportInitialize)(this.cmdOk)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    /// <summary>
    /// Füllt die Serverbox.
    /// </summary>
    private void FillSever()
    {
      /* Alle Server hinzufügen */
      this.cboServer.Items.Add("Alle Server");

      /* die Server vom Verfahren hinzufügen */
      foreach (DakotaConstant.Extra.ExtraServerType eXTraServer in Enum.GetValues(typeof(DakotaConstant.Extra.ExtraServerType)).Cast<DakotaConstant.Extra.ExtraServerType>().Where(eXTraServer => eXTraServer == DakotaConstant.Extra.ExtraServerType.Cms || eXTraServer == DakotaConstant.Extra.ExtraServerType.Bfu))
      {
        // Only the Cms and Bfu server types are offered, in enum order after index 0. FillDav and
        // FillVerfahren read index 0 as no server filter.
        this.cboServer.Items.Add(DakotaConstant.Extra.GetExtraServerKuerzelExtern(eXTraServer));
      }
    }

    /// <summary>
    /// Füllt die Annahmestelle nach DAVK
    /// </summary>
    private void FillDav()
    {
      /* nach der Auswahl der Annahmestelle */
      int tmpXDav = this.cboDAV.SelectedIndex;

      // Set while the lists are rebuilt so CboDavSelectionChangeCommitted returns at once instead
      // of starting FillVerfahren mid-refill.
      this.ByPassEvent = true;

      // cboSorted is shared with FillVerfahren, so it must be emptied before collecting this list.
      this.cboSorted.Items.Clear();
      this.cboDAV.Items.Clear();

      /* die grundlegende DAV hinzufügen */
      this.cboDAV.Items.Add("Alle Datenannahmestellen");
      this.cboDAV.SelectedIndex = 0;

      foreach (VerfahrensEinstellung verfahren in FunktionenCore.KonfigurationGesamt.Extra.Verfahren)
      {
        // cboServer must have a selection here; with none, SelectedItem is null and ToString
        // throws. This is why Load selects index 0 before the first fill.
        string server = this.cboServer.SelectedItem.ToString();

        /* Prüfung ob die Auswahl "alle Server" aktiv ist */
        if (this.cboServer.SelectedIndex == 0 || string.Compare(server, DakotaConstant.Extra.GetExtraServerKuerzelExtern(verfahren.ExtraServer), StringComparison.OrdinalIgnoreCase) == 0)
        {
          foreach (Annahmestelle annahmestelle in FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe)
          {
            /* Prüft auf welche Verfahren aus der Datenannahmestelle enthalten ist zum Eintragen in die Box für die DAV */
            if (string.Compare(annahmestelle.Id, verfahren.Id, StringComparison.OrdinalIgnoreCase) == 0)
            {
              // Entry text is "Institution Id". Speichern and Load read its last eight characters
              // back as the ID, and FillVerfahren matches procedures with EndsWith on it.
              string tempStr = annahmestelle.Institution + " " + annahmestelle.Id;

              /* prüft ob der Wert schon vorhanden ist */
              if (!this.cboSorted.Items.Cast<object>().Any(item => string.Compare(item.ToString(), tempStr, StringComparison.OrdinalIgnoreCase) == 0))
              {
                // Case-insensitive duplicate check, since several procedures can share one
                // acceptance point. cboSorted.Sorted keeps the entries alphabetical.
                this.cboSorted.Items.Add(tempStr);
              }
            }
          }
        }
      }

      // Copied after the fixed first entry, so "Alle Datenannahmestellen" stays at index 0
      // whatever the sort order.
      for (int i = 0; i < this.cboSorted.Items.Count; i++)
      {
        this.cboDAV.Items.Add(this.cboSorted.Items[i]);
      }

      /* selektiere den 1. Wert falls nicht vorhenden und überträgt die Änderung in das Hauptfeld */
      if ((this.cboSorted.Items.Count > 0) || tmpXDav != this.cboDAV.SelectedIndex)
      {
        /* selektiere den 1. Wert und überträgt die Änderung in das Hauptfeld */
        this.cboDAV.SelectedIndex = 0;
      }

      this.ByPassEvent = false;
    }

    /// <summary>
    /// Füllt das Fachverfahren
    /// </summary>
    private void FillVerfahren()
    {
      /* nach der Auswahl des Fachverfahrens */
      int tmpXVerfahren = this.cboVerfahren.SelectedIndex;

      // T when test data are requested, E otherwise. It becomes the first character of every
      // stored procedure value.
      string testprodukt = this.chkTest.CheckState == CheckState.Checked ? "T" : "E";

      this.ByPassEvent = true;

      this.cboSorted.Items.Clear();
      this.cboVerfahren.Items.Clear();

      // Shown as "Alle Verfahren (E*)" or "(T*)". Speichern stores the text inside the last
      // parentheses, here E* or T*.
      this.cboVerfahren.Items.Add("Alle Verfahren (" + testprodukt + "*)");

      foreach (VerfahrensEinstellung verfahren in FunktionenCore.KonfigurationGesamt.Extra.Verfahren)
      {
        /* nach der Serverprüfung */
        string server = this.cboServer.SelectedItem.ToString();
        // Same server filter as FillDav, where index 0 lets every server through.
        if (this.cboServer.SelectedIndex == 0 || string.Compare(server, DakotaConstant.Extra.GetExtraServerKuerzelExtern(verfahren.ExtraServer), StringComparison.OrdinalIgnoreCase) == 0)
        {
          /* nach der DAVK Prüfung */
          string dav = this.cboDAV.SelectedItem.ToString();
          // Relies on the "Institution Id" text built in FillDav ending with the ID. Index 0 lets
          // every procedure through.
          if (this.cboDAV.SelectedIndex == 0 || dav.EndsWith(verfahren.Id, StringComparison.OrdinalIgnoreCase))
          {
            foreach (VerfahrenEintrag verfahrenEintrag in FunktionenCore.KonfigurationGesamt.Verfahren.VerfahrensListe)
            {
              /* prüft auf alle Verfahren im System */
              if (string.Compare(verfahrenEintrag.Kuerzel, verfahren.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0)
              {
                // The placeholder $-$ keeps the prefix out of cboSorted, so duplicates and sort
                // order do not depend on the test flag. For Beschreibung "X" and Kuerzel "AB" the
                // staged text is "X ($-$AB)".
                string wert = verfahrenEintrag.Beschreibung + " ($-$" + verfahrenEintrag.Kuerzel + ")";
                
                /* prüft ob der Wert schon vorhanden ist */
                if (!this.cboSorted.Items.Cast<object>().Any(item => string.Compare(item.ToString(), wert, StringComparison.OrdinalIgnoreCase) == 0))
                {
                  this.cboSorted.Items.Add(wert);
                }
              }
            }
          }
        }
      }

      for (int i = 0; i < this.cboSorted.Items.Count; i++)
      {
        // The placeholder becomes the prefix, so the example turns into "X (TAB)" with test data
        // checked and "X (EAB)" without.
        this.cboVerfahren.Items.Add(this.cboSorted.Items[i].ToString().Replace("$-$", testprodukt));
      }

      /* selektiere den 1. Wert falls nicht vorhenden und überträgt die Änderung in das Hauptfeld */
      if ((this.cboSorted.Items.Count > 0) || tmpXVerfahren != this.cboVerfahren.SelectedIndex)
      {
        this.cboVerfahren.SelectedIndex = 0;
      }

      this.ByPassEvent = false;
    }
    
    /// <summary>
    /// Server Boxauswahl wird benötigt
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void CboServerSelectionChangeCommitted(object sender, EventArgs e)
    {
      // Acceptance points are refilled first because FillVerfahren reads the new cboDAV selection.
      this.FillDav();

      this.FillVerfahren();
    }

    /// <summary>
    /// Annahmestellen Boxauswahl wird benötigt
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void CboDavSelectionChangeCommitted(object sender, EventArgs e)
    {
      // Skips the refill while FillDav or FillVerfahren is rebuilding the lists.
      if (this.ByPassEvent)
      {
        return;
      }

      /* nur den Wert für das Verfahren anpassen! */
      this.FillVerfahren();
    }

    /// <summary>
    /// Wird benötigt für die Reihenfolge vom Anzeigen der Maske.
    /// Das Fenster ist vollkommen schwarz obwohl die Daten schon fertig in der Form erstellt sind.
    /// </summary>
    /// <param name="sender">Object sender</param>
    /// <param name="e">EventArgs e</param>
    private void SetStatusAbfrageFormLoad(object sender, EventArgs e)
    {
      /* Server Box füllen */
      FillSever();

      /* Aktuelle Filtereinstellung auf die Maske lesen. Sollte keine Vorhanden sein,
       * wird die Einstellung einmal auf alles gesetzt.
       */
      this.cboServer.SelectedIndex = 0;

      // Lookup order: Statusabfrage.xml in the data directory, then the Statusabfrage.Tool.xml
      // template that Speichern writes to the system directory, then Statusabfrage.xml in the
      // system directory.
      string speicherDatei = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml");
      if (!File.Exists(speicherDatei))
      {
        speicherDatei = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.SystemVerzeichnis, "Statusabfrage.Tool.xml");
      }

      if (!File.Exists(speicherDatei))
      {
        speicherDatei = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.SystemVerzeichnis, "Statusabfrage.xml");
      }
      
      DakotaXml.Statusabfrage statusabfrage = null;
      // Read only when one of the files exists, and a failed read shows a warning. Whatever the
      // reader returns through statusabfrage is used unless it is null.
      if (File.Exists(speicherDatei) && !new DakotaXml(FunktionenCore.ProgrammLogger).LeseStatusabfrage(speicherDatei, out statusabfrage, FunktionenCore.ProgrammArgumente.DakotaVariante, out string fehler))
      {
        string msg = "Die Statusabfrage kann nicht gelesen werden!" + Environment.NewLine + fehler;
        MsgBox.Show(this, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Statusabfrage lesen", fehler);
      }

      if (statusabfrage == null)
      {
        // Default: all servers, all acceptance points and the "Alle Verfahren (E*)" entry, i.e.
        // all procedures with the test box unchecked.
        statusabfrage = new DakotaXml.Statusabfrage()
        {
          Server = "*",
          Datenannahmestelle = "*",
          Verfahren = "E*"
        };
      }

      /* Einstellung der Kommunikationsserver */
      Formular.SetSelectedIndex(this.cboServer, statusabfrage.Server, false);

      /* Einstellung der ungültigen Übertragung */
      if (string.Compare(statusabfrage.Verfahren.Substring(0, 1), "T", StringComparison.OrdinalIgnoreCase) == 0)
      {
        // The first character of the stored procedure value restores the test box. Substring
        // throws on an empty value, and a character other than T or E leaves the box unchanged.
        this.chkTest.CheckState = CheckState.Checked;
      }
      else if (string.Compare(statusabfrage.Verfahren.Substring(0, 1), "E", StringComparison.OrdinalIgnoreCase) == 0)
      {
        this.chkTest.CheckState = CheckState.Unchecked;
      }

      /* Einschränkung bzw. Einstellung der Annahmestelle */
      this.FillDav();

      /* Einschränkung bzw. Einstellung des Fachverfahrens */
      this.FillVerfahren();

      /* setzt immer die Idee auf die Grundeinstellung */
      this.cboServer.SelectedIndex = 0;
      // All three lists go back to their "all" entry. The stored values are then applied one level
      // at a time, each refilling the levels below it.
      this.cboDAV.SelectedIndex = 0;
      this.cboVerfahren.SelectedIndex = 0;

      if (string.Compare(statusabfrage.Server, "*", StringComparison.OrdinalIgnoreCase) != 0)
      {
        for (int i = 0; i < cboServer.Items.Count; i++)
        {
          // Ordinal substring match on the item text; the first matching server wins.
          if (this.cboServer.Items[i].ToString().IndexOf(statusabfrage.Server, StringComparison.Ordinal) >= 0)
          {
            this.cboServer.SelectedIndex = i;

            /* Einschränkung bzw. Einstellung aller Annahmestellen */
            this.FillDav();

            /* Einschränkung bzw. Einstellung des Fachverfahrens */
            this.FillVerfahren();
            break;
          }
        }
      }

      if (string.Compare(statusabfrage.Datenannahmestelle, "*", StringComparison.OrdinalIgnoreCase) != 0)
      {
        for (int i = 0; i < cboDAV.Items.Count; i++)
        {
          // Searches only the last eight characters of each item, where FillDav put the ID. An
          // item shorter than eight characters would make the start index negative and throw.
          if (this.cboDAV.Items[i].ToString().IndexOf(statusabfrage.Datenannahmestelle, this.cboDAV.Items[i].ToString().Length - 8, StringComparison.Ordinal) >= 0)
          {
            this.cboDAV.SelectedIndex = i;

            /* Einschränkung bzw. Einstellung des Fachverfahrens */
            this.FillVerfahren();
            break;
          }
        }
      }

      for (int i = 0; i < cboVerfahren.Items.Count; i++)
      {
        // The stored value, e.g. E* or TAB, is found as a case-sensitive substring, and the first
        // item containing it is selected. With no match, the index 0 set above stays.
        if (this.cboVerfahren.Items[i].ToString().IndexOf(statusabfrage.Verfahren, StringComparison.Ordinal) >= 0)
        {
          this.cboVerfahren.SelectedIndex = i;
          break;
        }
      }


      // Attached only after all selections are restored, so the code above triggers no extra
      // refills.
      this.cboServer.SelectionChangeCommitted += this.CboServerSelectionChangeCommitted;
      this.cboDAV.SelectionChangeCommitted += this.CboDavSelectionChangeCommitted;

      // CheckStateChanged also fires for changes made in code. Attached earlier, setting chkTest
      // above would run FillVerfahren while cboDAV is still empty and its SelectedItem null.
      this.chkTest.CheckStateChanged += this.ChkTestCheckStateChanged;
    }

    /// <summary>
    /// Daten für die Übertragung per XML speichern
    /// </summary>
    private void Speichern()
    {
      Cursor.Current = Cursors.WaitCursor;

      /* Analyse der Daten für die XMl */
      string feld0 = this.cboServer.SelectedIndex == 0 ? "*" : this.cboServer.Text;

      // The last eight characters are the acceptance point ID, as built in FillDav.
      string feld1 = this.cboDAV.SelectedIndex == 0 ? "*" : this.cboDAV.Text.Substring(this.cboDAV.Text.Length - 8, 8);

      // Takes the text inside the last parentheses: "Alle Verfahren (E*)" gives E*, and "X (TAB)"
      // gives TAB. With no closing parenthesis after it, IndexOf returns -1 and Substring throws.
      string feld2 = this.cboVerfahren.Text.Substring(this.cboVerfahren.Text.LastIndexOf('(') + 1);

      feld2 = feld2.Substring(0, feld2.IndexOf(')'));
      
      string speicherDatei = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml");
      
      string fehler;
      // The old file is deleted first. A failed delete is only logged, and the write is still
      // attempted.
      if (!Solratia.dakota.DakotaHelper.Helper.LoescheDatei(speicherDatei, out fehler))
      {
        FunktionenCore.ProgrammLogger.Warn(fehler);
      }

      /* Statusabfrage Object - damit wird die Datei angelegt */
      DakotaXml.Statusabfrage statusabfrage = new DakotaXml.Statusabfrage
      {
        Server = feld0,
        Datenannahmestelle = feld1,
        Verfahren = feld2
      };
      
      // If the data file cannot be written, the user is told and the template in the system
      // directory is left untouched.
      if (!Solratia.dakota.XmlHelper.Xml.XmlDateiSchreiben(speicherDatei, typeof(DakotaXml.Statusabfrage), statusabfrage, out fehler))
      {
        Cursor.Current = Cursors.Default;

        string msgFehler = "Die Statusabfrage-Datei kann im Datenverzeichnis nicht erzeugt werden!" + Environment.NewLine + fehler;

        MsgBox.Show(this, msgFehler, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Statusabfrage", msgFehler);

        return;
      }

      Cursor.Current = Cursors.Default;

      /* Abfrage auf erfolg */
      string msg = "Die Statusabfrage-Datei wurde erzeugt!";

      // Success is reported after the data file alone, before the template is written.
      MsgBox.Show(this, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Statusabfrage", msg);

      Cursor.Current = Cursors.WaitCursor;

      // The same filter is written as Statusabfrage.Tool.xml, which Load uses when the data
      // directory has no file.
      speicherDatei = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.SystemVerzeichnis, "Statusabfrage.Tool.xml");

      if (!Solratia.dakota.DakotaHelper.Helper.LoescheDatei(speicherDatei, out fehler))
      {
        FunktionenCore.ProgrammLogger.Warn(fehler);
      }

      if (!Solratia.dakota.XmlHelper.Xml.XmlDateiSchreiben(speicherDatei, typeof(DakotaXml.Statusabfrage), statusabfrage, out fehler))
      {
        Cursor.Current = Cursors.Default;

        Cursor.Current = Cursors.Default;

        string msgFehler = "Die Vorlagendatei für die Statusabfrage kann nicht erzeugt werden!" + Environment.NewLine + fehler;

        MsgBox.Show(this, msgFehler, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Statusabfrage", msgFehler);

        return;
      }

      Cursor.Current = Cursors.Default;

      /* setze die finale Statusabfrage bitte */
      if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.ProgFktStatusAbfrageDakota)
      {
        // The dialog closes with OK only when the program runs the status query function;
        // otherwise it stays open after saving.
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }

    /// <summary>
    /// Prüfung auf die ungültigen Dateien wird benötigt
    /// </summary>
    /// <param name="sender">Object sender</param>
    /// <param name="e">EventArgs e</param>
    private void ChkTestCheckStateChanged(object sender, EventArgs e)
    {
      /* setze den letzten Wert in das Hauptfenster */
      this.FillVerfahren();
    }

    /// <summary>
    /// Prüft auf OK und speichert anschließend den Button.
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">Event e</param>
    private void cmdOk_Click(object sender, EventArgs e)
    {
      this.Speichern();
    }

    /// <summary>
    /// Schließt den Form Call
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">Event e</param>
    private void cmdAbbrechen_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Owns toolTip1, which InitializeComponent creates with it, so Dispose releases the tooltip
    /// through it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label lblServer;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    /// <summary>
    /// Hidden, sorted combo used only as a staging list by FillDav and FillVerfahren.
    /// </summary>
    private System.Windows.Forms.ComboBox cboSorted;
    private System.Windows.Forms.CheckBox chkTest;
    /// <summary> Auswahl-Box Server für Statusabfrage </summary>
    public System.Windows.Forms.ComboBox cboServer;
    /// <summary>  Auswahl-Box DAV für Statusabfrage </summary>
    public System.Windows.Forms.ComboBox cboDAV;
    /// <summary>  Auswahl-Box Verfahren für Statusabfrage </summary>
    public System.Windows.Forms.ComboBox cboVerfahren;
    /// <summary>  OK/Serichern-Button für Statusabfrage </summary>
    public C1.Win.C1Input.C1Button cmdOk;
    /// <summary>  Schließen-Button für Statusabfrage </summary>
    public System.Windows.Forms.Button cmdAbbrechen;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.ToolTip toolTip1;
  }
}
