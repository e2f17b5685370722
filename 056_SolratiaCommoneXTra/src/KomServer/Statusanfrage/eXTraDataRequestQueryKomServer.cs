namespace Solratia.Common.eXTra.KomServer.Statusanfrage
{
    using Solratia.Common.eXTra.Statusanfrage.Request;
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Container für die Argumentliste der Daten der Statusanfrage im KomServer-Profil.
    /// </summary>
    [Serializable]
    [XmlRoot("DataRequest", Namespace="http://www.extra-standard.de/namespace/message/1")]
    public class eXTraDataRequestQueryKomServer : eXTraDataRequestQuery
    {
        /// <summary>
        /// Konstruktor setzt die Standardwerte, kann bei Bedarf überschrieben werden
        /// </summary>
        public eXTraDataRequestQueryKomServer()
        {
            this.Version = "1.3";
            // The KomServer uses its own DataRequest schema in the ..\xsd folder, while the
            // message version stays 1.3.
            this.SchemaLocation = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\KomServer-2-DataRequest-1.xsd";
        }
    }
}
