using SOLRATIA.dakota.Datentypen.Enumeration;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Klasse für den URL 
    /// </summary>
    public class Url
    {
        /// <summary>
        /// Ruft die EnvelopEncoding ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'EnvelopEncoding'-Parameters.
        /// </value>
        public CharacterEncoding EnvelopEncoding { get; internal set; }

        /// <summary>
        /// Ruft die Port ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Port'-Parameters.
        /// </value>
        public int Port { get; set; }

        /// <summary>
        /// Ruft die SSL ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'SSL'-Parameters.
        /// </value>
        public bool SSL { get; set; }

        /// <summary>
        /// Ruft die TimeOut ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'TimeOut'-Parameters.
        /// </value>
        public int TimeOut { get; set; }
        
        /// <summary>
        /// Ruft die URI ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'URI'-Parameters.
        /// </value>
        public string URI { get; set; }
    }
}
