/*
 * Holds one Quittung record that XmlSerializer reads and writes under the root element Quittung.
 * Properties marked XmlElement map to child elements. Those marked XmlIgnore are carried only in
 * memory and never appear in the XML. Every string property starts as string.Empty rather than
 * null, so an unset value is written as an empty element instead of being left out.
 */
using System.Xml.Serialization;

using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.extraCore
{
    /// <summary>
    /// Datenspeicher Klasse der Quittung.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("Quittung")]
    [System.Serializable()]
    public class QuittungItem : ICloneable
    {
        [XmlElement("BusinessProcessID")]
        public string BusinessProcessID { get; set; } = string.Empty;
        [XmlElement("DataType")]
        public string DataType { get; set; } = string.Empty;
        /// <summary>
        /// Dateiname, Guid, TransportHeaderProcedure, Url and ExtraServer are skipped on
        /// serialization, so after deserializing they keep their defaults until set in code.
        /// </summary>
        [XmlIgnore]
        public string Dateiname { get; set; } = string.Empty;
        [XmlElement("FileNumberAG")]
        public string FileNumberAg { get; set; } = string.Empty;
        [XmlElement("FileNumberDAV")]
        public string FileNumberDav { get; set; } = string.Empty;
        [XmlIgnore]
        public string Guid { get; set; } = string.Empty;
        [XmlElement("PackageReceiverID")]
        public string PackageReceiverID { get; set; } = string.Empty;
        [XmlElement("PackageRequestID")]
        public string PackageRequestID { get; set; } = string.Empty;
        [XmlElement("PackageResponseID")]
        public string PackageResponseID { get; set; } = string.Empty;
        [XmlElement("PackageSenderID")]
        public string PackageSenderID { get; set; } = string.Empty;
        [XmlIgnore]
        public string TransportHeaderProcedure { get; set; } = string.Empty;
        [XmlIgnore]
        public string Url { get; set; } = string.Empty;
        /// <summary>
        /// ExtraServer is the first key QuittungsComparer sorts by.
        /// </summary>
        [XmlIgnore]
        public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }
        [XmlElement("Verfahren")]
        public string Verfahren { get; set; } = string.Empty;

        #region Public Methods

        /// <summary>
        /// MemberwiseClone copies each property. All of them are strings or an enum value, so
        /// setting a property on the clone leaves the original unchanged.
        /// </summary>
        public object Clone() => MemberwiseClone();

        #endregion Public Methods
    }
}
