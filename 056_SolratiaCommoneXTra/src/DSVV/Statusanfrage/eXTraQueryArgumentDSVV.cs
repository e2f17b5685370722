using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSVV.Statusanfrage
{
    ///<summary>
    /// Anfrage eBPA für 'Abfrage'.
    /// 
    ///<plugin>
    ///  <Contacts/> 
    ///</plugin>
    ///<body>
    ///  <Message>
    ///    <Object id="Kostenvoranschlag_4010" type="http://www.gkv-datenaustausch.de/leistungserbringer/krankenhaus/dsvv/kostenvoranschlag_4010/1">
    ///      <MessageTypes>
    ///        <MessageType>kostenvoranschlag_4010</MessageType>
    ///      </MessageTypes>
    ///      <Property name="issueDate" type="idn">
    ///        <Value>2011-07-15T00:22:09.841+02:00</Value>
    ///      </Property>
    ///      <Property name="contactMail" type="msg">
    ///        <Value/>
    ///      </Property>
    ///      <Property name="sender" type="idn">
    ///        <Value type="urn:oid:1.2.276.0.76.4.51">190332777</Value>
    ///      </Property>
    ///      <Property name="receiver" type="idn">
    ///        <Value type="urn:oid:1.2.276.0.76.4.51">108608432</Value>
    ///      </Property>
    ///      <Property name="ediversion" type="typ">
    ///        <Value>3.4.1</Value>
    ///      </Property>
    ///      <Property name="typeVersion" type="typ">
    ///        <Value>1.0.1</Value>
    ///      </Property>
    ///    </Object>
    ///  </Message>
    ///</body>
    ///</summary>
    [System.SerializableAttribute()]
    public class eXTraQueryArgumentDSVV : Solratia.Common.eXTra.Statusanfrage.Request.eXTraQueryArgumentBase
    {
        // 'Type' im Bereich-Element
        /// <summary> Typ des Statusanfrage-Bereiches (idn, typ, desc, value) </summary>
        [System.Xml.Serialization.XmlAttribute("type")]
        public string Type { get; set; }
        // 'Event' im Bereich-Element
        /// <summary> Event des Statusanfrage-Bereiches (error, packed, success) </summary>
        [System.Xml.Serialization.XmlAttribute("event")]
        public string Event { get; set; }
 
        /// <summary>
        /// Abruf der Daten welche GRÖSSER als das übergebene Datum sind
        /// </summary>
        [XmlElement("GT", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public eXTraPropertyValue PropertyValueGreaterThen { get; set; }
    }
}
