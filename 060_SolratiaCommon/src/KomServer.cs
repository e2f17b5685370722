using Solratia.Common.Enumeration;

namespace Solratia.Common
{
    /// <summary>
    /// Die Klasse KomServer ist eine Datenklasse
    /// </summary>
    public class KomServer
    {
        /// <summary>
        /// die ID des Komservers
        /// </summary>
        public int KomServerId { get; set; }

        /// <summary>
        /// des Typ des KomServers
        /// </summary>
        public eKomServerType KomServerType { get; set; }

        /// <summary>
        /// die Beschreibung des Komservers
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Die ConnectionTimeout-Einstellung gibt die zeit vor, wie lange bei einer Verbindungsherstellung gewartet werden soll
        /// Diese Einstellung kann einzeln oder gruppenweise gesetzt werden
        /// </summary>
        public int ConnectionTimeout { get; set; }

        /// <summary>
        /// Die ConnectionTimeout-Einstellung gibt die zeit vor, wie lange bei auf Antwort gewartet werden soll
        /// Diese Einstellung kann einzeln oder gruppenweise gesetzt werden
        /// </summary>
        public int ReadTimeout { get; set; }

        /// <summary>
        /// methode zum kopieren des eigenen Inhalts in ein neues Ojekt
        /// </summary>
        /// <returns>das Kopierte Objekt</returns>
        public KomServer Copy()
        {
            // Every member is a value type, an enum or a string, so the copy shares no mutable
            // state with the original.
            return new KomServer
            {
                KomServerId = this.KomServerId,
                KomServerType = this.KomServerType,
                Description = this.Description,
                ConnectionTimeout = this.ConnectionTimeout,
                ReadTimeout = this.ReadTimeout
            };
        }

    }
}
