namespace Solratia.Common.eXTra
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Wird für die Hashwert-Berechnung benötigt <br/>
    /// - MD5
    /// </summary>
    [Serializable]
    public class eXTraAlgorithmus
    {
        /// <summary>
        /// Identifies an encryption algorithm. Summarizes the whole encryption/signature process.
        /// </summary>
        [XmlAttribute("id")]
        public string Id { get; set; }
    }
}
