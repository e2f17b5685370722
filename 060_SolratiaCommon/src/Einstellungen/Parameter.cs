namespace Solratia.Common.Einstellungen
{
    /// <summary>
    /// Einstellungs-Element der Konfiguration. Datenklasse, um Wert mit weiteren Informationen auszustatten.
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Konstruktor, der Parameter initialisiert.
        /// </summary>
        public Parameter()
        {
        }
    }
}
