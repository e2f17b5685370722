using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSVV
{
    /// <summary>
    /// XML Datenstruktur einer eXTra-Fehlermeldung
    /// </summary>
    [Serializable]
    [XmlRoot("ExtraError", Namespace = "http://www.extra-standard.de/namespace/error/1")]
    public class eXTraResponseErrorDsvv : eXTraResponseErrorBase
    {

    }
}
