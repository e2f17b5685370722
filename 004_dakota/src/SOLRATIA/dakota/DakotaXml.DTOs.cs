/*
 * Holds the data classes that the surrounding reader and writer methods read from and write to XML
 * files. Each class maps its properties to XML elements. Statusabfrage and Quittung are read from
 * files and then checked by StatusabfrageGueltig and QuittungGueltig. Ergebnisdatei is the single
 * root shape written as the .erg.xml, .fhl.xml and .tid.xml files. QuittungsComparer orders
 * Quittung objects by server, then receiver, then Verfahren.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

#pragma warning disable CS1591
namespace Solratia.dakota
{
    /// <summary>
    /// Verarbeitung der Ergebnisdateien eXTra-Client.
    /// </summary>
    public partial class DakotaXml
    {
        #region DTOs

        /// <summary>
        /// After loading, StatusabfrageGueltig requires Verfahren to start with E or T.
        /// Datenannahmestelle must be "*" or have 8 characters for Dakota10 and 9 for Dakota30. An
        /// empty Server is replaced with "*" before the server abbreviation check.
        /// </summary>
        [Serializable]
        [XmlRoot("Statusabfrage")]
        public class Statusabfrage : ICloneable
        {
            #region Properties
            [XmlElement("Verfahren")]
            public string Verfahren { get; set; }

            [XmlElement("Datenannahmestelle")]
            public string Datenannahmestelle { get; set; }

            [XmlElement("Server")]
            public string Server { get; set; }
            #endregion Properties

            #region Schnittstelle ICloneable
            /// <summary>
            /// MemberwiseClone copies the references of the string properties into a new object, so
            /// assigning a property on the clone leaves the original unchanged.
            /// </summary>
            public object Clone() { return this.MemberwiseClone(); }
            #endregion Schnittstelle ICloneable
        }

        [Serializable]
        [XmlRoot("Quittung")]
        public class Quittung : ICloneable
        {
            /// <summary>
            /// The XmlIgnore properties are never read from or written to the file. LeseQuittung
            /// fills Dateiname and Guid after deserialization, and QuittungGueltig rejects the
            /// receipt if either is empty.
            /// </summary>
            [XmlIgnore]
            public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }

            [XmlIgnore]
            public string Url { get; set; }
             
            [XmlIgnore]
            public string Guid { get; set; }
               
            [XmlIgnore]
            public string Dateiname { get; set; }

            #region sonstige Properties
            /// <summary>
            /// QuittungGueltig requires sender and receiver IDs of 8 characters for Dakota10 and 9
            /// for Dakota30.
            /// </summary>
            [XmlElement("PackageSenderID")]
            public string PackageSenderID { get; set; }

            [XmlElement("PackageReceiverID")]
            public string PackageReceiverID { get; set; }
            
            [XmlElement("PackageRequestID")]
            public string PackageRequestID { get; set; }

            [XmlElement("PackageResponseID")]
            public string PackageResponseID { get; set; }

            [XmlElement("BusinessProcessID")]
            public string BusinessProcessID { get; set; }

            [XmlElement("Verfahren")]
            public string Verfahren { get; set; }

            /// <summary>
            /// Dateifolgenummer DAV
            /// </summary>
            [XmlElement("FileNumberDAV")]
            public string FileNumberDav { get; set; }

            /// <summary>
            /// Dateifolgenummer AG
            /// </summary>
            [XmlElement("FileNumberAG")]
            public string FileNumberAg { get; set; }

            [XmlElement("DataType")]
            public string DataType { get; set; }
            #endregion sonstige Properties

            #region Schnittstelle ICloneable
            public object Clone() { return this.MemberwiseClone(); }
            #endregion Schnittstelle ICloneable
        }

        /// <summary>
        /// Klasse für die Serialisierung einer Ergebnisdatei als XML.
        /// </summary>
        [Serializable]
        [XmlRoot ("Result")]
        public class Ergebnisdatei
        {
            #region sonstige Properties
            /// <summary>
            /// Transport fields come from the whole response and Package fields from one package.
            /// For a package error without packages, SchreibeFehlerdatei leaves the request,
            /// process and response fields null, and XmlSerializer then omits those elements.
            /// </summary>
            [XmlElement("TransportRequestID")]
            public string TransportRequestID { get; set; }

            [XmlElement("TransportResponseID")]
            public string TransportResponseID { get; set; }
            
            [XmlElement("TransportResponseCode")]
            public string TransportResponseCode { get; set; }
            
            [XmlElement("TransportResponseInfo")]
            public string TransportResponseInfo { get; set; }

            [XmlElement("PackageFile")]
            public string PackageFile { get; set; }
            
            [XmlElement("PackageFileNumber")]
            public string PackageFileNumber { get; set; }
            
            [XmlElement("PackageSenderID")]
            public string PackageSenderID { get; set; }
            
            [XmlElement("PackageReceiverID")]
            public string PackageReceiverID { get; set; }
            
            [XmlElement("PackageRequestID")]
            public string PackageRequestID { get; set; }
            
            [XmlElement("PackageResponseID")]
            public string PackageResponseID { get; set; }
            
            [XmlElement("BusinessProcessID")]
            public string BusinessProcessID { get; set; }
            
            [XmlElement("PackageResponseCode")]
            public string PackageResponseCode { get; set; }
            
            [XmlElement("PackageResponseInfo")]
            public string PackageResponseInfo { get; set; }
            #endregion sonstige Properties
        }

        public class QuittungsComparer : IComparer<Quittung>
        {
            public int Compare(Quittung x, Quittung y)
            {
                // Null sorts before any instance, and two nulls are equal.
                if (x == null && y == null) { return 0; }
                if (x == null) { return -1; }
                if (y == null) { return 1; }
                if (x.ExtraServer == y.ExtraServer)
                {
                    // Within one server, the receiver ID is compared ordinally ignoring case, so
                    // "abc" and "ABC" tie and Verfahren decides the order.
                    return string.Compare(x.PackageReceiverID, y.PackageReceiverID, StringComparison.OrdinalIgnoreCase) != 0
                        ? string.Compare(x.PackageReceiverID, y.PackageReceiverID, StringComparison.OrdinalIgnoreCase)
                        : string.Compare(x.Verfahren, y.Verfahren, StringComparison.OrdinalIgnoreCase);
                }

                // Different server values are ordered by their underlying enum numbers. This line
                // is reached only when the servers differ, so it never returns 0.
                return x.ExtraServer < y.ExtraServer ? -1 : 1;
            }
        }

        #endregion DTOs
    }
}
#pragma warning restore CS1591
