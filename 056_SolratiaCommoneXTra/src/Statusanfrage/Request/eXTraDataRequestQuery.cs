/*
 * Holds the DataRequest part of a status query as XML-serializable properties. The five Query
 * properties all map to an xmlns:Query-style element named "Query" in the message namespace, and
 * Order 1 to 5 fixes the sequence in which XmlSerializer writes them. Properties left null are
 * left out of the output. GetNameSpaces supplies the prefix table to pass to the serializer when
 * writing this object, so the elements come out with the xs, xsi and xmsg prefixes.
 */
using System;
using System.Xml.Serialization;
using Solratia.Common.eXTra.DSRV.Statusanfrage;
using Solratia.Common.eXTra.DSVV.Statusanfrage;
using Solratia.Common.eXTra.euBp.Statusanfrage;
using Solratia.Common.eXTra.KomServer.Statusanfrage;
using Solratia.Common.eXTra.rvBEA.Statusanfrage;

namespace Solratia.Common.eXTra.Statusanfrage.Request
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "DataStatusQuery"
    /// </summary>
    [Serializable]
    public class eXTraDataRequestQuery
    {
        /// <summary>
        /// <para>eXTraxml Version (API XML Object "@version")</para>
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// Because the namespace is XMLSchema-instance, this is written as the xsi:schemaLocation
        /// attribute; a null value leaves the attribute out.
        /// </summary>
        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string SchemaLocation { get; set; }

        /// <summary>
        /// Builds a new prefix table on every call, to be handed to XmlSerializer.Serialize.
        /// Prefixes change only how names are written, not which namespaces they belong to.
        /// </summary>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            var nsStatus = new XmlSerializerNamespaces();
            nsStatus.Add("xs", "http://www.w3.org/2001/XMLSchema");
            // Same namespace as SchemaLocation, so that attribute is written as
            // xsi:schemaLocation.
            nsStatus.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            // Binds the namespace used by every Query property, so each one is written as
            // xmsg:Query.
            nsStatus.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");

            return nsStatus;
        }

        /// <summary>
        /// <para>Datenanfrage zum KomServer</para>
        /// </summary>
        [XmlElement(ElementName = "Query", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 1)]
        public eXTraQueryKomServer QueryKomServer { get; set; }

        /// <summary>
        ///  <para>Datenanfrage zum Dsrv</para>
        /// </summary>
        [XmlElement(ElementName = "Query", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
        public eXTraQueryDsrv QueryDsrv { get; set; }

        /// <summary>
        /// <para>Datenanfrage zum DSVV</para>
        /// </summary>
        [XmlElement(ElementName = "Query", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 3)]
        public eXTraQueryDsvv QueryDsvv { get; set; }

        /// <summary>
        /// <para>Datenanfrage zum eU/BP</para>
        /// </summary>
        [XmlElement(ElementName = "Query", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 4)]
        public eXTraQueryEuBp QueryEuBp{ get; set; }

        /// <summary>
        /// <para>Datenanfrage zum RV/BEA</para>
        /// </summary>
        [XmlElement(ElementName = "Query", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 5)]
        public eXTraQueryRvBEA QueryRvBEA { get; set; }
    }
}
