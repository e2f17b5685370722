/*
 * Nests the receipt payload in this order: Data holds an ElementSequence, which holds a
 * ConfirmationOfReceipt, whose PropertySet carries a name attribute and a list of Value elements.
 */
namespace Solratia.Common.eXTra.Quittung.Request
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class eXTraDataReceipt
    {
        [XmlElement("ElementSequence", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraDataRequestReceipt DataRequest { get; set; }
    }

    [Serializable]
    public class eXTraDataRequestReceipt
    {
        [XmlElement("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public eXTraConfirmationOfReceipt ConfirmationOfReceipt { get; set; }
    }

    [Serializable]
    public class eXTraPropertySet
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Each Value element becomes one list entry.
        /// </summary>
        [XmlElement("Value")]
        public System.Collections.Generic.List<eXTraPropertySetValue> Values { get; set; }
    }

    [Serializable]
    public class eXTraPropertySetValue
    {
        /// <summary>
        /// The element's text content, not a child element, holds the value.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }
}
