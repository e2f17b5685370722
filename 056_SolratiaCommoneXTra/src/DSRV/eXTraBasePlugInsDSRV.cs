/*
 * Holds the DSRV plug-in elements used by transport requests: contacts and data transforms, both
 * in the plug-ins namespace. The transforms carry a version attribute.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSRV
{

    [Serializable]
    [XmlType("Solratia.Common.eXTra.eXTraDataTransforms")]
    public class eXTraDataTransformsDsrv : eXTraDataTransforms
    {
        /// <summary>
        /// The value is written as the version attribute. It stays 1.2 unless a read document
        /// supplies another value.
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; } = "1.2";
    }

    [Serializable]
    public class eXTraPlugInsDsrv
    {

        [XmlElement("Contacts", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraContacts Contacts { get; set; }

        [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraDataTransformsDsrv DataTransforms { get; set; }
    }
}
