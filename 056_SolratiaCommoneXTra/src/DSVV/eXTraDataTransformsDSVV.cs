using Solratia.Common.eXTra.DSVV.Statusanfrage;
using Solratia.Common.eXTra.Statusanfrage.Request;
using System;
using System.Xml.Serialization;


namespace Solratia.Common.eXTra.DSVV
{
    /// <summary> Enthält ein DataTransforms-Element, welches mit einem plugIn-Element encodiert wird.  </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlType("Solratia.Common.eXTra.eXTraDataTransforms")]
    public class eXTraDataTransformsDsvv : Solratia.Common.eXTra.eXTraDataTransforms
    {
        /// <summary>
        /// eXTra-standard.de Versionsinformation 
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("version")]
        public string Version { get; set; } = "1.2";

    }
}
