namespace Solratia.Common.eXTra.KomServer
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// eXTraDataTransforms-Objekt
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "Solratia.Common.eXTra.eXTraDataTransforms")]
    public class eXTraDataTransformsKomServer : eXTraDataTransforms
    { }
}
