using System;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Artificial class to overcome the problem with simpleTypes in inheritance of XSD files. 
    /// </summary>
	[Serializable]
	public class RequestResponseId
	{
        /// <summary>
        /// The value of the requestResponse
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public string Value { get; set; }

        /// <summary>
        /// The type of the ID value.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("class")]
        public string RequestIdTyp = "0";
    }
}
