/*
 * Declares a message-box abstraction whose overloads differ only in which of owner window, icon,
 * buttons and default button they take, each returning the clicked DialogResult.
 */
using System.Windows.Forms;

namespace SOLRATIA.dakota.Helper
{
    public interface IMessageBoxService
    {
        /// <summary>
        /// The title is kept as state on the service rather than passed per call.
        /// </summary>
        string Caption { get; set; }

        DialogResult Show(string msgBoxText);

        DialogResult Show(MessageBoxIcon messageBoxIcon, string msgBoxText);

        DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText);

        DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText, MessageBoxButtons msgBoxButtons);

        DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText, MessageBoxButtons msgBoxButtons, MessageBoxDefaultButton messageBoxDefaultButton);

        DialogResult Show(IWin32Window? owner, string msgBoxText);
    }
}
