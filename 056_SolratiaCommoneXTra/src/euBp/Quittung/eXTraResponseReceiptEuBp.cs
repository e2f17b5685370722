/*
 * Maps the Transport root of a receipt response in the eBPA profile; it adds only preset defaults
 * to the base response.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp.Quittung
{
    /// <summary>
    /// Daten für die Übergabe einer Quittung vom Client an den Gesamtserver
    /// </summary>
    [Serializable()]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseReceiptBase")]
    public class eXTraResponseReceipteuBP : Solratia.Common.eXTra.Quittung.Response.eXTraResponseReceiptBase
    {
        /// <summary>
        /// Profile EUBPDRV 1.0 and version 1.3; the schema location pairs the response and
        /// components namespaces with relative XSD paths.
        /// </summary>
        public eXTraResponseReceipteuBP() {
            Profile = "http://www.extra-standard.de/profile/EUBPDRV/1.0";
            Version = "1.3";
            SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\response-euBPA-confirmation-https.xsd http://www.extra-standard.de/namespace/components/1 ..\xsd\eXTra-euBPA-Base64AndElementData-components-1.xsd";
        }
    }

}
