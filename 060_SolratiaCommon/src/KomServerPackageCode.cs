using System;
using Solratia.Common.Enumeration;

namespace Solratia.Common
{
    /// <summary>
    /// Die Klasse KomServerPackageCode ist eine Datenklasse
    /// </summary>
    public class KomServerPackageCode
    {
        /// <summary>
        /// die ID des zugehörigen KomServers
        /// </summary>
        public int KomServerId { get; set; }

        /// <summary>
        /// die Code des Pakets
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gültigkeit ab Datum
        /// </summary>
        public DateTime ValidFrom { get; set; }

        /// <summary>
        /// die dazugehörige ReportId des Service
        /// </summary>
        public eReportPackageWeight ReportId { get; set; }

        /// <summary>
        /// methode zum kopieren des eigenen Inhalts in ein neues Ojekt
        /// </summary>
        /// <returns>das Kopierte Objekt</returns>
        public KomServerPackageCode Copy()
        {
            // All members are values, enums or strings, so the copy is independent of the
            // original.
            return new KomServerPackageCode
            {
                KomServerId = this.KomServerId,
                Code = this.Code,
                ValidFrom = this.ValidFrom,
                ReportId = this.ReportId
            };
        }

    }
}
