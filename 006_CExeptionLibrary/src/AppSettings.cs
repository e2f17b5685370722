using System.Reflection;
using System.Windows.Forms;

namespace CExeptionLibrary
{
    /// <summary>
    /// Angaben der Anwendung aus den Assembly-Attributen des gestarteten Programms.
    /// </summary>
    public static class AppSettings
    {
        /// <summary>Firma (AssemblyCompany)</summary>
        public static string AppCompany => Application.CompanyName;

        /// <summary>Copyright (AssemblyCopyright)</summary>
        public static string AppCopyright
        {
            get
            {
                // Falls back to this library's assembly when there is no entry assembly, which can
                // be null.
                var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
                return copyright == null ? "" : copyright.Copyright;
            }
        }
    }
}
