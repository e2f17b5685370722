using Solratia.Common.eXTra.Statusanfrage.Request;
using Solratia.Common.eXTra.euBp.Statusanfrage;
using System;
using System.Xml.Serialization;


namespace Solratia.Common.eXTra.euBp
{
    /// <summary> Enthält ein DataTransforms-Element, welches mit einem plugIn-Element encodiert wird.  </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlType("Solratia.Common.eXTra.eXTraDataTransforms")]
    public class eXTraDataTransformseuBP : Solratia.Common.eXTra.eXTraDataTransforms
    {
        /// <summary>
        /// eXTra-standard.de Versionsinformation 
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("version")]
        public string Version { get; set; } = "1.2";

    }
}
