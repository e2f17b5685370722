namespace Solratia.Common.eXTra.Melden.Request
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Klasse zum hinzufuegen von Datenpakete
    /// </summary>
    [Serializable]
    public class eXTraTransportBody
    {
        #region EigenschaftenXml
        /// <summary>
        /// eXTraTransportBody<br />
        /// Enthält das eXTraDataBase64CharSequence Objekt
        /// </summary>
        [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraDataBase64CharSequence Base64CharSequence { get; set; }
        #endregion
    }
}
