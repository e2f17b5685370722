using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSVV
{
    /// <summary>
    /// In berBublicTagesformular4010.070.401703012_Schnittstelle_f_r_gesetzliche_Krankenkassen_an_Datenannahmestellen_v1_1.pdf auf Seite 46 wird ein Contact im PlugIn gefordert. 
    /// Dieser kann aber auch indirekt im Body angegeben werden, so dass wir das Attribut hier anlegen. 
    /// </summary>
    [System.Serializable()]
    public class eXTraPlugInsDsvv 
    {
        ///<summary> Contact Informationen des Transport-Headers </summary>
        [XmlElement("Contacts", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraContacts Contacts { get; set; }

        /// <summary> Encodierungsinformationen für BODY und HEADER der Meldung mit der URN der Norm (OID) und Versionsangabe </summary>
        [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraDataTransformsDsvv DataTransforms { get; set; }



    }
}
