namespace Solratia.Common.Einstellungen.NichtEditierbar
{
    /// <summary>
    /// Abstrakte Informationsklasse für fest vorgegebene und nicht änderbare Informationen.
    /// </summary>
    public abstract class FixedSetting
    {
        /// <summary>
        /// Abstrakte Eigenschaft zum Holen des Wertes als System.Object
        /// </summary>
        public abstract object GetValueAsObject { get; }

        /// <summary>
        /// Prüfung auf Gültigkeit
        /// </summary>
        public bool IsValid { get; set; }
    }

    /// <summary>
    /// Abbildung für Settings mit konkreten Datentypen
    /// </summary>
    /// <typeparam name="T">Datentyp, der abgebildet werden soll</typeparam>
    public class FixedSetting<T> : FixedSetting
    {
        /// <summary>
        /// Wert der gesetzten eigenschaft vom abgebildeten Typen
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// Überschriebene Eigenschaft, um Wert als System.Object anzugeben
        /// </summary>
        public override object GetValueAsObject { get { return Value; } }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="value">Wert, der gesetzt werden soll</param>
        public FixedSetting(T value) { Value = value; }
    }

    /// <summary>
    /// Abbildung des letzten Ausführungszeitpunktes des Programms
    /// </summary>
    public class LastExecutionTime : FixedSetting<string>
    {
        /// <summary>
        /// The last execution time is held as a string, not a DateTime. The base stores it
        /// unchanged. IsValid starts false, because no constructor here sets it. GetValueAsObject
        /// returns the string boxed as an object.
        /// </summary>
        public LastExecutionTime(string value) : base(value)
        {

        }
    }
}
