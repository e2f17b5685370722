using System;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Helper.Views
{
    public partial class StackTraceDialog : Form
    {
        /// <summary>
        /// formText replaces the designer title completely. The trace is shown as given.
        /// </summary>
        public StackTraceDialog(string formText, string stackTrace)
        {
            InitializeComponent();

            // Text in der Titelzeile des Fenster setzen
            Text = formText;
            // Text in der Textbox setzen
            txtStackTrace.Text = stackTrace;

            // Der Copy-Button soll Focus bekommen
            cmdCopy.Select();
        }

        /// <summary>
        /// Clipboard.SetText needs an STA thread and throws on empty text, so the dialog expects a
        /// non-empty trace.
        /// </summary>
        private void cmdCopy_Click(object? sender, EventArgs e)
        {
            // Den Fenster-Inhalt in die Zwischenablage kopieren
            Clipboard.SetText(txtStackTrace.Text);
            MessageBox.Show("Der Stacktrace wurde in die Zwischenablage kopiert.", "Stacktrace kopieren", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
