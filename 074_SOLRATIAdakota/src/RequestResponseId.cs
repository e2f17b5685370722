using System;

namespace SOLRATIA.dakota
{
    
    [Serializable()]
    public class RequestResponseId
    {
        
        /// <summary>
        /// Serialized as the element's own text content, not as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlText()]
        public string Value { get; set; }
    }
}
