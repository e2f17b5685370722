using Solratia.Common.eXTra.Statusanfrage.Request;
using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.KomServer.Statusanfrage
{
    /// <summary>
    /// Meldung Statusanfrage für Status "success", "reporting" oder "packed"
    /// </summary>
    /// <remarks>Das Datum kann dabei dahingehend beschränkt werden, dass nur Meldungen angezeigt werden, die nach diesem Datum eingegangen sind. Die Abfrage nach neu hinzugekommenen Meldungen stellt eine Funktion mit höchster Wichtigkeit dar.</remarks>
    public class eXTraStatusQueryRequestKomServer : eXTraStatusQueryRequest
    {
        /// <summary>
        /// SchemaLocation is assigned twice in one statement; the result is the same as a single
        /// assignment. Version and profile match the KomServer status query request.
        /// </summary>
        public eXTraStatusQueryRequestKomServer() {
            this.Version = "1.4";
            this.Profile = "http://www.extra-standard.de/profile/DEUEVGKV/1.4";
            this.SchemaLocation = this.SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\KomServer-2-request-1.xsd";
        }
    }
}
