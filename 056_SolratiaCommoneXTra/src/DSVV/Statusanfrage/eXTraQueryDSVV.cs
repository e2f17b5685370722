using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSVV.Statusanfrage
{

    ///<summary>
    /// Anfrage eBPA für 'Abfrage_Meldungsstatus'.
    ///
    ///</summary>
    [System.SerializableAttribute()]
    public class eXTraQueryDsvv
    {
        /// <summary> Statusanfrage-Argument im Bereich unseRequestAdvance </summary>
        [System.Xml.Serialization.XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
        public List<eXTraQueryArgumentDSVV> Argumente { get; set; }
    }
}
