namespace Solratia.Common
{
    /// <summary>
    /// Datenstruktur zur Abbildung der LogOn-Informationen
    /// </summary>
    public class LogOnData
    {
        /// <summary>
        /// Konstruktor, der die Basisinitialierung durchführt.
        /// </summary>
        public LogOnData()
        {
            // Created up front so the password can be set without a null check. User stays null
            // until it is set.
            Password = new StringEncoding();
        }

        /// <summary>
        /// Nutzerkennung
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Passwort
        /// </summary>
        public StringEncoding Password { get; set; }
    }
}
