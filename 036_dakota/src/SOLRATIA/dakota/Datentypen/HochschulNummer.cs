
namespace SOLRATIA.dakota.Datentypen
{
    /// <summary>
    /// Klasse zur Prüfung der Zulässigkeit einer Hochschulnummer
    /// </summary>
    public class HochschulNummer : GesonderteAbsenderNummer
    {
        /// <summary>
        /// The prefix and description are stored on the instance and passed into the inherited
        /// IsValidNumber.
        /// </summary>
        public HochschulNummer()
        {
            this.Praefix = "H";
            this.Description = "Hochschulnummer";
            this.Value = string.Empty;
        }

        /// <summary>
        /// A new instance is created for each call so the "H" settings from the constructor apply.
        /// </summary>
        public static bool IsValid(string value, out string info)
        {
            return new HochschulNummer().IsValidNumber(value, out info);
        }

        /// <summary>
        /// methode zur prüfung einer Hochschulnummer
        /// </summary>
        /// <param name="value">die zu prüfende Zeichnette</param>
        /// <returns>true wenn es eine korrekte Hochschulnummer ist</returns>
        public static bool IsValid(string value)
        {
            string info;
            return IsValid(value, out info);
        }
    }
}
