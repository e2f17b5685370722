using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp.Statusanfrage
{

    ///<summary>
    /// Anfrage eBPA für 'Abfrage_Meldungsstatus'.
    ///
    ///</summary>
    [System.SerializableAttribute()]
    public class eXTraQueryEuBp
    {
        /// <summary> Statusanfrage-Argument im Bereich unseRequestAdvance </summary>
        [System.Xml.Serialization.XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
        public List<eXTraQueryArgumentEuBp> Argumente { get; set; }
    }
}
