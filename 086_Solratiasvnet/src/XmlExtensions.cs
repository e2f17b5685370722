using System.Xml;

namespace Solratia.svnet
{
    /// <summary>
    /// Xml Extensions
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// Read Element Content If Is Name
        /// </summary>
        /// <param name="rd"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string ReadElementContentAsStringX(this XmlReader rd, string name)
        {
            // Returns an empty string, never null, when the reader is null or positioned on a
            // different element, and the reader is left where it was.
            if( rd == null || rd.LocalName != name)
            {
                return "";
            }
            // Advances the reader past the end tag, so the caller is then on the next sibling.
            return rd.ReadElementContentAsString();
        }

        /// <summary>
        /// Read Start Element If Is Name
        /// </summary>
        /// <param name="rd"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool ReadStartElementX(this XmlReader rd, string name)
        {
            if(rd == null|| rd.LocalName != name)
            {
                return false;
            }
            // Must be captured before ReadStartElement, which moves the reader off the element.
            bool isemptyelement = rd.IsEmptyElement;
            rd.ReadStartElement();
            if (isemptyelement)
            {
                // An empty element has no end tag, so false tells the caller not to read children
                // or call ReadEndElementX.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read End Element If Is End Element
        /// </summary>
        /// <param name="rd"></param>
        public static void ReadEndElementX(this XmlReader rd)
        {
            // Consumes the end tag only if the reader is on one; otherwise nothing is read.
            if(rd.NodeType == XmlNodeType.EndElement)
            {
                rd.ReadEndElement();
            }
        }

        /// <summary>
        /// Get Attribute of Element or when Element.LocalName is Empty
        /// </summary>
        /// <param name="rd"></param>
        /// <param name="elementName"></param>
        /// <param name="attrName"></param>
        /// <param name="doReadElement"></param>
        /// <returns></returns>
        public static string GetAttributeX(this XmlReader rd, string elementName, string attrName, bool doReadElement = false)
        {
            if (rd == null || rd.LocalName != elementName)
            {
                return "";
            }
            // The attribute is read before the element is consumed, because afterwards the reader
            // is no longer on it.
            var attributeValue = rd.GetAttribute(attrName);
            // Non-short-circuit AND; both operands are plain bool checks, so the result is the
            // same as with &&.
            if (rd.NodeType == XmlNodeType.Element & doReadElement)
            {
                bool isEmptyElement = rd.IsEmptyElement;
                rd.ReadStartElement();
                if (!isEmptyElement)
                {
                    // Skips an element with no child nodes; with child content ReadEndElement
                    // throws.
                    rd.ReadEndElement();
                }
            }
            return attributeValue;
        }

    }
}
