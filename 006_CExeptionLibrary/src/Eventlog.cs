/*
 * Shows the program's own most recent entries from the Windows Application event log in a
 * read-only text box. The constructor sets the system message-box font before building the
 * controls. When the form loads, EventlogLoad scans the log from the newest entry backwards and
 * keeps only entries whose source equals Application.ProductName, stopping after AnzahlEreignisse
 * matches. Any failure while reading is shown in a message box, and the OK button closes the form.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace CExeptionLibrary
{
    /// <summary>
    /// Form: zeigt die letzten 3 Ereignisse des Programms aus dem Anwendungsprotokoll der Ereignisanzeige.
    /// </summary>
    public class Eventlog : Form
    {
        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        public Eventlog()
        {
            // The font is set before InitializeComponent so that the text box and button added
            // there take over the form's font as their ambient font.
            Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();
        }
        #endregion

        #region private properties
        /// <summary>
        /// This caps the scan in EventlogLoad and must match the "3" in the window title.
        /// </summary>
        private const int AnzahlEreignisse = 3;
        #endregion

        #region controls
        private IContainer components;
        private RichTextBox rtxtEREIGNIS;
        private Button cmdOK;
        #endregion

        #region Load
        private void EventlogLoad(object sender, EventArgs e)
        {
            // Reading the log can fail, for example for lack of permission; the exception text is
            // shown instead of escaping from the Load handler.
            try
            {
                // The entries are read from the newest backwards; only those written under the
                // program's name count.
                var text = new StringBuilder();
                int anzahl = 0;
                using (var log = new EventLog("Application"))
                {
                    // The loop ends when three entries match or the oldest entry has been read.
                    // For example, with 100 entries of which only entries 99 and 40 are the
                    // program's, both are collected and the scan runs down to entry 0.
                    for (int i = log.Entries.Count - 1; i >= 0 && anzahl < AnzahlEreignisse; i--)
                    {
                        EventLogEntry eintrag = log.Entries[i];
                        if (eintrag.Source != Application.ProductName)
                            continue;
                        text.AppendLine(eintrag.TimeGenerated + "  " + eintrag.EntryType);
                        text.AppendLine(eintrag.Message);
                        text.AppendLine();
                        anzahl++;
                    }
                }
                // If no entry matched, the text box shows a notice instead of staying empty.
                rtxtEREIGNIS.Text = anzahl == 0 ? "Keine Ereignisse vorhanden." : text.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region CmdOkClick
        private void CmdOkClick(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            rtxtEREIGNIS = new RichTextBox();
            cmdOK = new Button();
            SuspendLayout();
            // 
            // rtxtEREIGNIS
            // 
            rtxtEREIGNIS.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            rtxtEREIGNIS.BackColor = SystemColors.ControlLightLight;
            rtxtEREIGNIS.Location = new Point(12, 12);
            rtxtEREIGNIS.Name = "rtxtEREIGNIS";
            rtxtEREIGNIS.ReadOnly = true;
            rtxtEREIGNIS.ScrollBars = RichTextBoxScrollBars.Vertical;
            rtxtEREIGNIS.Size = new Size(476, 213);
            rtxtEREIGNIS.TabIndex = 1;
            rtxtEREIGNIS.Text = "";
            // 
            // cmdOK
            // 
            cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.Location = new Point(413, 231);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new Size(75, 23);
            cmdOK.TabIndex = 0;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += CmdOkClick;
            // 
            // Eventlog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(500, 266);
            Controls.Add(cmdOK);
            Controls.Add(rtxtEREIGNIS);
            Name = "Eventlog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Letzten 3 Ereignisse";
            Load += EventlogLoad;
            ResumeLayout(false);
        }
        #endregion
    }
}
