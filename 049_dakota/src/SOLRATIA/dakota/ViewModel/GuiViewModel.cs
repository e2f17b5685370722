/*
 * Base view model for WinForms dialogs. It supplies the program title and an icon chosen by
 * program variant, both read from FunktionenCore on each access. It also provides a default font
 * and an owner window that subclasses pass to message boxes.
 */
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using Solratia.dakota.Command;

namespace Solratia.dakota.ViewModel
{
    /// <summary>
    /// Formularbasis für GUI Viewmodels.
    /// </summary>
    public class GuiViewModel : ViewModelBase
    {
        /// <summary>
        /// Programmtitel.
        /// </summary>
        public string ProgramTitel
        {
            get { return FunktionenCore.ProgrammTitel; }
        }

        /// <summary>
        /// Gibt das Programm Icon aus.
        /// </summary>
        public Icon ImageProgramIcon
        {
            get
            {
                // If the program arguments are null, the comparison is false and the non-Agentur
                // icon is used.
                return FunktionenCore.ProgrammArgumente?.DakotaVariante == Variante.DakotaVariante.SOLRATIADak_Agentur
                    ? Solratia.dakota.Properties.Resources.solratia_ag_icon
                    : Solratia.dakota.Properties.Resources.solratia_le_icon;
            }
        }

        /// <summary>
        /// Die Standard Schriftart für die GUI
        /// </summary>
        public Font StandardFont
        {
            get
            {
                Font objFont = SystemFonts.MessageBoxFont;
                try
                {
                    // Copies the system message-box font by name, size and style. If building it
                    // throws, the generic sans-serif family is used with the same size and style.
                    return new Font(objFont.Name, objFont.SizeInPoints, objFont.Style);
                }
                catch { }

                return new Font(FontFamily.GenericSansSerif.Name, objFont.SizeInPoints, objFont.Style);
            }
        }

        /// <summary>
        /// Write-only from outside; subclasses read it as the parent for their message boxes.
        /// </summary>
        public IWin32Window Owner { protected get; set; }
    }
}
