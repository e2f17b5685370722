/*
 * Shows Windows Forms message boxes through one private Show that every public overload calls.
 * Arguments an overload does not take are filled with OK, no icon and the first default button.
 * The private method resets the cursor, then picks one of four MessageBox.Show calls by whether an
 * owner is given and whether an icon is set. Caption is shared state read on every call, so it
 * applies to all later boxes.
 */
using System.Windows.Forms;

namespace SOLRATIA.dakota.Helper
{
    public class MessageBoxService : IMessageBoxService
    {
        /// <summary>
        /// Starts empty, so boxes have no title until a caller sets one.
        /// </summary>
        public string Caption { get; set; } = string.Empty;

        public DialogResult Show(string msgBoxText)
        {
            return Show(null, msgBoxText, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        public DialogResult Show(MessageBoxIcon messageBoxIcon, string msgBoxText)
        {
            return Show(null, msgBoxText, MessageBoxButtons.OK, messageBoxIcon, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        public DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText)
        {
            return Show(owner, msgBoxText, MessageBoxButtons.OK, messageBoxIcon, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        public DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText, MessageBoxButtons msgBoxButtons)
        {
            return Show(owner, msgBoxText, msgBoxButtons, messageBoxIcon, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        public DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText, MessageBoxButtons msgBoxButtons, MessageBoxDefaultButton messageBoxDefaultButton)
        {
            return Show(owner, msgBoxText, msgBoxButtons, messageBoxIcon, messageBoxDefaultButton, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        public DialogResult Show(IWin32Window? owner, string msgBoxText)
        {
            return Show(owner, msgBoxText, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Parameter order differs from the public overloads: text comes before buttons and icon.
        /// </summary>
        private DialogResult Show(IWin32Window? owner, string msgBoxText, MessageBoxButtons msgBoxButtons, MessageBoxIcon messageBoxIcon, MessageBoxDefaultButton messageBoxDefaultButton, string button1Text, string button1Note, string button2Text, string button2Note, string button3Text, string button3Note)
        {
            // Resets any wait cursor so the normal pointer shows while the modal box is open.
            Cursor.Current = Cursors.Default;

            // Nur der Text wird ausgegeben
            if (owner == null && messageBoxIcon == MessageBoxIcon.None)
            {
                // The no-icon branches pass no default button, so MessageBox uses the first one.
                // For example, Show(owner, MessageBoxIcon.None, text, YesNo, Button2) takes the
                // owner branch below and shows Yes as the default.
                return MessageBox.Show(msgBoxText, Caption, msgBoxButtons);
            }
            // Der Text und ein Icon wird ausgegeben
            else if (owner == null)
            {
                return MessageBox.Show(msgBoxText, Caption, msgBoxButtons, messageBoxIcon, messageBoxDefaultButton);
            }
            // Der Porgrammname mit dem Text wird ausgegeben
            else if (messageBoxIcon == MessageBoxIcon.None)
            {
                // Passing the owner makes the box modal to that window.
                return MessageBox.Show(owner, msgBoxText, Caption, msgBoxButtons);
            }
            // Der Porgrammname mit dem Text und ein Icon wird ausgegeben
            else
            {
                return MessageBox.Show(owner, msgBoxText, Caption, msgBoxButtons, messageBoxIcon, messageBoxDefaultButton);
            }
        }
    }
}
