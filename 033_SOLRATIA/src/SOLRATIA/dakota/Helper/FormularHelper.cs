using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Helper
{
    /// <summary>
    /// Hilfsfunktionen für Formulare (Schrift, Auswahl, Eingabeprüfung, Hilfe).
    /// </summary>
    public class FormularHelper
    {
        /// <summary>
        /// Setzt den Zeichensatz des Systems (Schrift der Meldungsfenster) für das Formular.
        /// </summary>
        public void SystemZeichenSatzSetzen(Form formular)
        {
            formular.Font = SystemFonts.MessageBoxFont;
        }

        /// <summary>
        /// Wählt beim Betreten eines Eingabefelds den Text aus. Mit suppressHighlighting wird nichts
        /// markiert, die Einfügemarke steht dann am Textende.
        /// </summary>
        public void SelectText(object control, bool suppressHighlighting = false)
        {
            switch (control)
            {
                case TextBoxBase textBox:
                    if (suppressHighlighting)
                    {
                        textBox.Select(textBox.TextLength, 0);
                    }
                    else
                    {
                        textBox.SelectAll();
                    }

                    break;
                case ComboBox comboBox when comboBox.DropDownStyle != ComboBoxStyle.DropDownList:
                    comboBox.SelectionStart = suppressHighlighting ? comboBox.Text.Length : 0;
                    comboBox.SelectionLength = suppressHighlighting ? 0 : comboBox.Text.Length;
                    break;
                case UpDownBase upDown:
                    upDown.Select(suppressHighlighting ? upDown.Text.Length : 0, suppressHighlighting ? 0 : upDown.Text.Length);
                    break;
            }
        }

        /// <summary>
        /// Setzt den Fokus auf das erste auswählbare Steuerelement in der Tabulatorreihenfolge.
        /// </summary>
        public void SelectFirstEnabledControl(Control container)
        {
            container.SelectNextControl(null, true, true, true, false);
        }

        /// <summary>
        /// Entfernt führende und folgende Leerzeichen in allen Textfeldern des Containers.
        /// </summary>
        public void TextBoxTrim(Control container)
        {
            foreach (Control control in container.Controls)
            {
                if (control is TextBoxBase textBox && textBox.Text != textBox.Text.Trim())
                {
                    textBox.Text = textBox.Text.Trim();
                }

                if (control.HasChildren)
                {
                    TextBoxTrim(control);
                }
            }
        }

        /// <summary>
        /// Wählt den Eintrag mit dem angegebenen Text aus. Ohne passenden Eintrag bleibt die
        /// Auswahl unverändert.
        /// </summary>
        public void SetSelectedIndex(ComboBox comboBox, string text, bool ignoreCase = true)
        {
            StringComparison vergleich = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                if (string.Equals(comboBox.GetItemText(comboBox.Items[i]), text, vergleich))
                {
                    comboBox.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Gibt den Wert begrenzt auf Minimum und Maximum des Drehfelds zurück.
        /// </summary>
        public decimal SetUpDownValue(NumericUpDown upDown, decimal wert)
        {
            return Math.Min(upDown.Maximum, Math.Max(upDown.Minimum, wert));
        }

        /// <summary>
        /// Lässt ein Verzeichnis auswählen und schreibt es in das Textfeld. Ist im Textfeld schon ein
        /// vorhandenes Verzeichnis eingetragen, ist dieses vorausgewählt.
        /// </summary>
        public void FolderBrowser(IWin32Window parent, string beschreibung, Control rueckgabeTextBox, Environment.SpecialFolder rootSpecialFolder)
        {
            using var dialog = new FolderBrowserDialog
            {
                Description = beschreibung,
                RootFolder = rootSpecialFolder,
                ShowNewFolderButton = true
            };

            if (Directory.Exists(rueckgabeTextBox.Text))
            {
                dialog.SelectedPath = rueckgabeTextBox.Text;
            }

            if (dialog.ShowDialog(parent) == DialogResult.OK)
            {
                rueckgabeTextBox.Text = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Kürzt einen Pfad mit "..." so, dass er in die angegebene Größe passt.
        /// </summary>
        public string PathWithEllipsis(string pfad, Font font, Size groesse)
        {
            string text = string.Copy(pfad ?? string.Empty);
            TextRenderer.MeasureText(text, font, groesse, TextFormatFlags.PathEllipsis | TextFormatFlags.ModifyString);
            int ende = text.IndexOf('\0');
            return ende >= 0 ? text.Substring(0, ende) : text;
        }

        /// <summary>
        /// Holt das Fenster mit dem Handle in den Vordergrund.
        /// </summary>
        public void FensterAktivieren(IntPtr handle)
        {
            if (Control.FromHandle(handle) is Form formular)
            {
                if (formular.WindowState == FormWindowState.Minimized)
                {
                    formular.WindowState = FormWindowState.Normal;
                }

                formular.BringToFront();
                formular.Activate();
            }
        }

        /// <summary>
        /// Zeigt das Thema der Hilfedatei an.
        /// </summary>
        public void HilfeAnzeigen(Control parent, string hilfedatei, int topicId)
        {
            Help.ShowHelp(parent, hilfedatei, HelpNavigator.TopicId, topicId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Ersetzt eine eingegebene Umlaut-Taste (ä, ö, ü, ß) im Textfeld durch ae, oe, ue, ss.
        /// e.Handled ist danach gesetzt.
        /// </summary>
        public void ErsetzeUmlaute(object sender, KeyPressEventArgs e)
        {
            string? ersatz = Umlautersatz(e.KeyChar);
            if (ersatz == null || sender is not TextBoxBase textBox)
            {
                return;
            }

            textBox.SelectedText = ersatz;
            e.Handled = true;
        }

        /// <summary>
        /// Ersetzt alle Umlaute im Text des Textfelds; die Einfügemarke bleibt hinter dem
        /// bearbeiteten Text.
        /// </summary>
        public void ErsetzeUmlaute(TextBoxBase textBox)
        {
            string text = textBox.Text;
            int position = textBox.SelectionStart;
            string vorher = ErsetzeUmlaute(text.Substring(0, Math.Min(position, text.Length)));
            string neu = ErsetzeUmlaute(text);
            if (neu != text)
            {
                textBox.Text = neu;
                textBox.SelectionStart = vorher.Length;
            }
        }

        /// <summary>
        /// Kennwörter dürfen nur die Zeichen A-Z, a-z und 0-9 enthalten (Steuerzeichen sind bei der
        /// Eingabe erlaubt).
        /// </summary>
        public void KennwortKonform(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsControl(e.KeyChar) && !IstBuchstabeOderZiffer(e.KeyChar);
        }

        /// <summary>
        /// Gibt an, ob das Kennwort nur die Zeichen A-Z, a-z und 0-9 enthält.
        /// </summary>
        public bool KennwortKonform(string kennwort)
        {
            return (kennwort ?? string.Empty).All(IstBuchstabeOderZiffer);
        }

        /// <summary>
        /// Erlaubt Ziffern, Leerzeichen und "+", "-", "/", "(", ")".
        /// </summary>
        public void TelefonKonform(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsControl(e.KeyChar) && !IstZiffer(e.KeyChar) && " +-/()".IndexOf(e.KeyChar) < 0;
        }

        /// <summary>
        /// Erlaubt nur Ziffern.
        /// </summary>
        public void NurNumerisch(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsControl(e.KeyChar) && !IstZiffer(e.KeyChar);
        }

        /// <summary>
        /// Erlaubt A-Z, a-z, "/", Leerzeichen und "-", keine Ziffern.
        /// </summary>
        public void NurBuchstabenSlashLeerzeichenMinusKeinZiffern(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsControl(e.KeyChar) && !IstBuchstabe(e.KeyChar) && "/ -".IndexOf(e.KeyChar) < 0;
        }

        /// <summary>
        /// Erlaubt A-Z, a-z, 0-9, Leerzeichen, "(", ")", "-", "." und "/".
        /// </summary>
        public void NurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsControl(e.KeyChar) && !IstBuchstabeOderZiffer(e.KeyChar) && " ()-./".IndexOf(e.KeyChar) < 0;
        }

        private static bool IstBuchstabe(char zeichen) => zeichen is >= 'A' and <= 'Z' or >= 'a' and <= 'z';

        private static bool IstZiffer(char zeichen) => zeichen is >= '0' and <= '9';

        private static bool IstBuchstabeOderZiffer(char zeichen) => IstBuchstabe(zeichen) || IstZiffer(zeichen);

        private static string ErsetzeUmlaute(string text)
        {
            var ergebnis = new System.Text.StringBuilder(text.Length);
            foreach (char zeichen in text)
            {
                ergebnis.Append(Umlautersatz(zeichen) ?? zeichen.ToString());
            }

            return ergebnis.ToString();
        }

        private static string? Umlautersatz(char zeichen) => zeichen switch
        {
            'ä' => "ae",
            'ö' => "oe",
            'ü' => "ue",
            'Ä' => "Ae",
            'Ö' => "Oe",
            'Ü' => "Ue",
            'ß' => "ss",
            _ => null
        };
    }
}
