namespace Solratia.Common.eXTra.rvBEA.Statusanfrage
{
    using Solratia.Common.eXTra.Statusanfrage.Request;
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// rvBEA-spezifische Erweiterungen eines QueryArguments
    /// </summary>
    [Serializable]
    public class eXTraQueryArgumentRvBEA : eXTraQueryArgumentBase
    {
        #region Datenfelder
        /// <summary>
        /// Vorgabe der Lieferart als Suchkriterium:
        /// - TESTDATEN
        /// - VOLL
        /// - SERVERTEST
        /// - REORG
        /// - Null (= inhaltliche Filterung soll unterbleiben)
        /// </summary>
        [XmlAttribute("type")]
        public string Type { get; set; }

        /// <summary>
        /// Vorgabe der Eventart aus der die Pakete stammen müssen/dürfen:
        ///    - Test 
        ///    - Produktiv
        ///    - Null (= inhaltliche Filterung soll unterbleiben)
        /// </summary>
        [XmlAttribute("event")]
        public string Event { get; set; }

        /// <summary>
        /// Condition Größer als...
        /// </summary>
        [XmlElement("GT", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public eXTraPropertyValue PropertyValueGreaterThen { get; set; }
        #endregion
    }
}
