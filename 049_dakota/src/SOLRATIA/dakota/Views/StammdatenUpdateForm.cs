/*
 * Shows a fixed-size dialog offering two ways to refresh the master data: download from a server
 * or read a file. The buttons and the file dialog are public, and no click handler is attached
 * here to cmdInternet, cmdDatei or cmdProxy. The Arbeite setter locks the buttons during an
 * update, Shown picks the initial focus, and F1 opens a help topic. The Abbrechen and Proxy
 * buttons start hidden.
 */
using System;
using System.Windows.Forms;

using Solratia.dakota.Datentypen;

using C1.Win.C1Input;

using Solratia.dakota.Variante;
namespace Solratia.dakota.Views
{
  /// <summary>
  /// Auswahl, wie die Stammdaten aktualisiert werden sollen
  /// </summary>
  public class StammdatenUpdateForm : Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    public C1Button cmdInternet;
    public C1Button cmdDatei;
    public System.Windows.Forms.OpenFileDialog openFileDialog;
    public System.Windows.Forms.Button cmdAbbrechen;
    public System.Windows.Forms.Button cmdProxy;
    private System.Windows.Forms.ToolTip toolTip1;
    public System.Windows.Forms.Label lblInfo;

    public StammdatenUpdateForm()
    {
      // deutschen Zeichensatz einstellen
      Formular.SystemZeichenSatzSetzen( this );

      InitializeComponent();

      // Icons nach Variante anzeigen
      this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.eXtension ? Solratia.dakota.Properties.Resources.solratia_ag_icon : Solratia.dakota.Properties.Resources.solratia_le_icon;
    }

    /// <summary>
    /// sperrt die Bedienelemente während einer Aktualisierung
    /// </summary>
    public bool Arbeite
    {
      set {
        // Write-only: true shows the wait cursor and disables all four buttons, and false restores
        // them.
        this.Cursor                       = value ? Cursors.WaitCursor : Cursors.Default;
        this.cmdAbbrechen.Enabled         = !value;
        this.cmdDatei.Enabled             = !value;
        // Stays disabled after Arbeite = false whenever the update server configuration does not
        // allow online updates.
        this.cmdInternet.Enabled          = !value && FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich;
        this.cmdProxy.Enabled             = !value;
      }
    }

    /// <summary>
    /// vor der Anzeige den Fokus setzen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void StammdatenUpdateForm_Shown( object sender, EventArgs e )
    {
      // Enabled changes only through Arbeite here, so if Arbeite was never set, the designer
      // default applies and the server button gets the focus.
      if ( cmdInternet.Enabled )
      {
        cmdInternet.Select();
      }
      else
      {
        cmdDatei.Select();
      }
    }

    /// <summary>
    /// Stammdatenupdate nicht ausführen => Abbruch
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cmdAbbrechen_Click( object sender, EventArgs e )
    {
      // The button also has DialogResult Cancel, so a ShowDialog caller receives Cancel.
      this.Close();
    }

    /// <summary>
    /// Hilfe zum Stammdatenupdate anzeigen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="hlpevent"></param>
    private void StammdatenUpdateForm_HelpRequested( object sender, HelpEventArgs hlpevent )
    {
      Formular.HilfeAnzeigen( this, FunktionenCore.Hilfedatei, ( int ) Solratia.dakota.DakotaGui.Hilfe.HilfeThemen.HauptfensterStammdatenaktualisieren );
    }

    protected override void Dispose( bool disposing )
    {
      // components owns toolTip1, so disposing it releases the tooltip.
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.lblInfo = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.cmdInternet = new C1.Win.C1Input.C1Button();
      this.cmdDatei = new C1.Win.C1Input.C1Button();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.cmdAbbrechen = new System.Windows.Forms.Button();
      this.cmdProxy = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
      ( ( System.ComponentModel.ISupportInitialize ) ( this.cmdInternet ) ).BeginInit();
      ( ( System.ComponentModel.ISupportInitialize ) ( this.cmdDatei ) ).BeginInit();
      this.SuspendLayout();
      // 
      // lblInfo
      // 
      this.lblInfo.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.lblInfo.Location = new System.Drawing.Point( 10, 35 );
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size( 506, 47 );
      this.lblInfo.TabIndex = 1;
      this.lblInfo.Text = "Aktualisieren Sie die Stammdaten über den Stammdaten-Server (empfohlen) oder lesen Sie eine Stammdatendatei ein. Derzeit sind die Stammdaten vom 01.01.2014 installiert.";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
      this.label1.Location = new System.Drawing.Point( 10, 8 );
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size( 152, 13 );
      this.label1.TabIndex = 0;
      this.label1.Text = "Stammdaten aktualisieren";
      // 
      // cmdInternet
      // 
      this.cmdInternet.Image = Solratia.dakota.Properties.Resources.herunterLadenKlein;
      this.cmdInternet.Location = new System.Drawing.Point( 12, 100 );
      this.cmdInternet.Name = "cmdInternet";
      this.cmdInternet.Size = new System.Drawing.Size( 253, 28 );
      this.cmdInternet.TabIndex = 2;
      this.cmdInternet.Text = "  über den &Stammdaten-Server herunterladen";
      this.cmdInternet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.toolTip1.SetToolTip( this.cmdInternet, "Die Stammdaten über den Stammdaten-Server herunterladen und aktualisieren." );
      this.cmdInternet.UseVisualStyleBackColor = true;
      // 
      // cmdDatei
      // 
      this.cmdDatei.Image = Solratia.dakota.Properties.Resources.dateiOeffnenKlein;
      this.cmdDatei.Location = new System.Drawing.Point( 329, 100 );
      this.cmdDatei.Name = "cmdDatei";
      this.cmdDatei.Size = new System.Drawing.Size( 177, 28 );
      this.cmdDatei.TabIndex = 3;
      this.cmdDatei.Text = "Stammdatendatei &einlesen";
      this.cmdDatei.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.toolTip1.SetToolTip( this.cmdDatei, "Eine Stammdatendatei auswählen und die Stammdaten aktualisieren." );
      this.cmdDatei.UseVisualStyleBackColor = true;
      // 
      // openFileDialog
      // 
      this.openFileDialog.FileName = "openFileDialog1";
      this.openFileDialog.ShowReadOnly = true;
      // 
      // cmdAbbrechen
      // 
      this.cmdAbbrechen.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdAbbrechen.Location = new System.Drawing.Point( 421, 196 );
      this.cmdAbbrechen.Name = "cmdAbbrechen";
      this.cmdAbbrechen.Size = new System.Drawing.Size( 85, 26 );
      this.cmdAbbrechen.TabIndex = 4;
      this.cmdAbbrechen.Text = "&Abbrechen";
      this.cmdAbbrechen.UseVisualStyleBackColor = true;
      this.cmdAbbrechen.Visible = false;
      this.cmdAbbrechen.Click += new System.EventHandler( this.cmdAbbrechen_Click );
      // 
      // cmdProxy
      // 
      this.cmdProxy.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.cmdProxy.Location = new System.Drawing.Point( 13, 194 );
      this.cmdProxy.Name = "cmdProxy";
      this.cmdProxy.Size = new System.Drawing.Size( 110, 26 );
      this.cmdProxy.TabIndex = 11;
      this.cmdProxy.Text = "Pro&xy einstellen";
      this.toolTip1.SetToolTip( this.cmdProxy, "Proxy einstellen." );
      this.cmdProxy.UseVisualStyleBackColor = true;
      this.cmdProxy.Visible = false;
      // 
      // StammdatenUpdateForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.BackColor = System.Drawing.Color.White;
      this.CancelButton = this.cmdAbbrechen;
      this.ClientSize = new System.Drawing.Size( 542, 232 );
      this.Controls.Add( this.cmdProxy );
      this.Controls.Add( this.cmdAbbrechen );
      this.Controls.Add( this.cmdDatei );
      this.Controls.Add( this.cmdInternet );
      this.Controls.Add( this.lblInfo );
      this.Controls.Add( this.label1 );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "StammdatenUpdateForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "StammdatenUpdate";
      this.Shown += new System.EventHandler( this.StammdatenUpdateForm_Shown );
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler( this.StammdatenUpdateForm_HelpRequested );
      ( ( System.ComponentModel.ISupportInitialize ) ( this.cmdInternet ) ).EndInit();
      ( ( System.ComponentModel.ISupportInitialize ) ( this.cmdDatei ) ).EndInit();
      this.ResumeLayout( false );
      this.PerformLayout();
    }
  }
}
