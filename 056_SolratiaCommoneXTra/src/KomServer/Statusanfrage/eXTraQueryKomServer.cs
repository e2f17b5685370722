namespace Solratia.Common.eXTra.KomServer.Statusanfrage
{
    using Solratia.Common.eXTra.Statusanfrage.Request;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Detailinformationen der anzufragenden StatusInfo im KomServer.
    /// </summary>
    [Serializable]
    public class eXTraQueryKomServer
    {
        /// <summary>
        /// Container für die in der Anfrage verwendeten Elemente
        /// </summary>
        [XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
        public List<eXTraQueryArgumentKomServer> Argumente { get; set; }
    }
}
