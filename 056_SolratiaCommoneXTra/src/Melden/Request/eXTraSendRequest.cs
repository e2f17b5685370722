namespace Solratia.Common.eXTra.Melden.Request
{
    using Solratia.Common.eXTra.DSRV.Melden;
    using Solratia.Common.eXTra.DSVV.Melden;
    using Solratia.Common.eXTra.euBp.Melden;
    using Solratia.Common.eXTra.rvBEA.Melden;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Holds one plug-in slot per profile; which one is used depends on the profile being sent.
    /// </summary>
    [Serializable]
    public class eXTraSendRequest
    {
        /// <summary>
        /// Zur Kennzeichnung von Testdatum
        /// </summary>
        public bool IsTestData { get; set; }

        /// <summary>
        /// TransportHeader
        /// </summary>
        public eXTraTransportHeader TransportHeader { get; set; }

        /// <summary>
        /// TransportPlugIns DSRV
        /// </summary>
        public eXTraTransportPlugInsDsrv TransportPlugInsDsrv { get; set; }

        /// <summary>
        /// TransportPlugIns DSVV
        /// </summary>
        public eXTraTransportPlugInsDsvv TransportPlugInsDsvv { get; set; }

        /// <summary>
        /// TransportPlugIns euBP
        /// </summary>
        public eXTraTransportPlugInseuBP TransportPlugInseuBP { get; set; }

        /// <summary>
        /// TransportPlugIns rvBEA
        /// </summary>
        public eXTraTransportPlugInsRvBEA TransportPlugInsRvBEA { get; set; }

        /// <summary>
        /// TransportBody
        /// </summary>
        public eXTraTransportBody TransportBody { get; set; }

        /// <summary>
        /// Container für die Pakete für die Response im eXTra-Standard.
        /// </summary>
        public List<eXTraPackageRequest> Packages { get; set; }
    }
}
