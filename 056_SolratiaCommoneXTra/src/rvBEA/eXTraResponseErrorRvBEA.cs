using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.rvBEA
{
    /// <inheritdoc />
    /// <summary>
    /// Allgemeine Entsprechung der Entität "ExtraResponseError" von RvBea
    /// </summary>
    [Serializable]
    [XmlRoot("ExtraError", Namespace = "http://www.extra-standard.de/namespace/error/1")]
    public class eXTraResponseErrorRvBEA: eXTraResponseErrorBase
    {
    }
}
