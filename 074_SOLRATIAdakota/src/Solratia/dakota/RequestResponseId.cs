/*
 * Wraps one string so XML serialization writes it as its element's text content.
 */
namespace Solratia.dakota
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class RequestResponseId
    {
        #region Public Properties

        /// <summary>
        /// Serialized as inner text, with no nested Value element.
        /// </summary>
        [XmlText]
        public string Value { get; set; }

        #endregion
    }
}
