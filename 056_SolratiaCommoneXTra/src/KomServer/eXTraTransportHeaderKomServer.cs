namespace Solratia.Common.eXTra.KomServer
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// eXTraTransportHeader-Objekt
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "Solratia.Common.eXTra.eXTraTransportHeader")]
    public class eXTraTransportHeaderKomServer : eXTraTransportHeader
    { }
}
