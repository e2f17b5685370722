namespace Solratia.Common.eXTra.rvBEA.Statusanfrage
{
    using Solratia.Common.eXTra.Statusanfrage.Request;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Detailinformationen der anzufragenden StatusInfo im rvBEA.
    /// </summary>
    [Serializable]
    public class eXTraQueryRvBEA
    {
        /// <summary>
        /// Container für die in der Anfrage verwendeten Elemente
        /// </summary>
        [XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
        public List<eXTraQueryArgumentRvBEA> Argumente { get; set; }
    }
}
