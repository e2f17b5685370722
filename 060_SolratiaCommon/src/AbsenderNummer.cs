using Solratia.Common.Properties;

namespace Solratia.Common
{
    /// <summary>
    /// Klasse zur Prüfung der Zulässigkeit einer Absendernummer
    /// </summary>
    public class AbsenderNummer : GesonderteAbsenderNummer
    {
        /// <summary>
        /// The prefix and description are stored on the instance and passed into the inherited
        /// IsValidNumber.
        /// </summary>
        public AbsenderNummer()
        {
            this.Praefix = "A";
            this.Description = "Absendernummer";
            this.Value = string.Empty;
        }

        /// <summary>
        /// A new instance is created for each call so the "A" settings from the constructor apply.
        /// </summary>
        public static bool IsValid(string value, out string info)
        {
            AbsenderNummer absenderNummer = new AbsenderNummer();
            return absenderNummer.IsValidNumber(value, out info);
        }

        /// <summary>
        /// methode zur prüfung einer Absendernummer
        /// </summary>
        /// <param name="value">die zu prüfende Zeichnette</param>
        /// <returns>true wenn es eine korrekte Absendernummer ist</returns>
        public static bool IsValid(string value)
        {
            string info;
            return IsValid(value, out info);
        }
    }
}
