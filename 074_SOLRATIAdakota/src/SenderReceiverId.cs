using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Eindeutige Organisationskennung
        /// </summary>
        [Serializable]
        public class SenderReceiverId    //momentan unbenutzt
        {
            /// <summary>
            /// The type of the betriebsnummer class identifier.
            /// </summary>
            [XmlAttribute("class")]
            public string BetriebsnummerClassIDType = "Betriebsnummer";
            /// <summary>
            /// Gets or sets the identifier.
            /// </summary>
            /// <value>
            /// The identifier.
            /// </value>
            [XmlText]
            public string Id { get; set; }
        }
    }
}
