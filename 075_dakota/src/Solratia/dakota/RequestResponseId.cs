/*
 * Serializes an ID as XML element text, with its type in a "class" attribute.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{
  [Serializable()]
  public class RequestResponseId
  {
    /// <summary>
    /// XmlSerializer writes "0" here unless the type is set to something else.
    /// </summary>
    [XmlAttribute("class")]
    public string RequestIdTyp { set; get; } = "0";

    [XmlText()]
    public string Value { set; get; }
  }
}
