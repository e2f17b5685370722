/*
 * Extension helpers for writing XML elements in the message namespaces. A static dictionary maps
 * each ExtraNamespace prefix except None to its namespace URI and is filled by the static
 * constructor. WriteStartElementX opens a prefixed element, then calls WriteNamespaces to declare
 * further prefixes and an optional schema location on that element.
 */
using System.Collections.Generic;
using System.Xml;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public static class ExtraTools
    {
        #region Public Methods
        /// <summary>
        /// Static field initializers run before the static constructor body, so UrlNamespace
        /// already exists here even though it is declared further down.
        /// </summary>
        static ExtraTools()
        {
            UrlNamespace[ExtraNamespace.xsi] = "http://www.w3.org/2001/XMLSchema-instance";
            UrlNamespace[ExtraNamespace.inc] = "http://www.w3.org/2004/08/xop/include";
            UrlNamespace[ExtraNamespace.soapenv] = "http://schemas.xmlsoap.org/soap/envelope/";
            UrlNamespace[ExtraNamespace.xreq] = "http://www.extra-standard.de/namespace/request/1";
            UrlNamespace[ExtraNamespace.xres] = "http://www.extra-standard.de/namespace/response/1";
            UrlNamespace[ExtraNamespace.xsrv] = "http://www.extra-standard.de/namespace/service/1";
            UrlNamespace[ExtraNamespace.xmsg] = "http://www.extra-standard.de/namespace/message/1";
            UrlNamespace[ExtraNamespace.xcpt] = "http://www.extra-standard.de/namespace/components/1";
            UrlNamespace[ExtraNamespace.xplg] = "http://www.extra-standard.de/namespace/plugins/1";
        }

        /// <summary>
        /// ExtraNamespace.None has no entry, so looking it up throws KeyNotFoundException.
        /// </summary>
        public static string GetNamespace(this ExtraNamespace extraNamespace)
        {
            return UrlNamespace[extraNamespace];
        }

        /// <summary>
        /// Writes one xmlns:prefix attribute for each entry of listNS. Then, if xsd is not blank,
        /// it writes xsi:schemaLocation as the prefix's URI, a space and xsd. A null writer is
        /// silently ignored.
        /// </summary>
        public static void WriteNamespaces(this XmlWriter wr, ExtraNamespace prefix, string xsd = "", params ExtraNamespace[] listNS)
        {
            if (wr == null)
            {
                return;
            }
            foreach (ExtraNamespace extraNamespace in listNS)
            {
                wr.WriteAttributeString("xmlns", extraNamespace.ToString(), null, extraNamespace.GetNamespace());
            }
            if (!string.IsNullOrWhiteSpace(xsd))
            {
                wr.WriteAttributeString("xsi", "schemaLocation", ExtraNamespace.xsi.GetNamespace(), prefix.GetNamespace() + " " + xsd);
            }
        }

        public static void WriteStartElementX(this XmlWriter wr, ExtraNamespace prefix, string localName, string xsd = "", params ExtraNamespace[] listNamespace)
        {
            if (wr == null)
            {
                return;
            }
            // The prefix provides both the element's prefix and, through GetNamespace, its
            // namespace URI, so it must not be None; attributes are written after this start
            // element.
            wr.WriteStartElement(prefix.ToString(), localName, prefix.GetNamespace());
            wr.WriteNamespaces(prefix, xsd, listNamespace);
        }
        #endregion

        #region Private Fields

        private static readonly Dictionary<ExtraNamespace, string> UrlNamespace = new Dictionary<ExtraNamespace, string>();

        #endregion
    }
}
