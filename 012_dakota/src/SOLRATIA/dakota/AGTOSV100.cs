using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{
	/// <summary>
	///	Datensatzbeschreibung Nutzdatensatz AGTOSV100
	/// </summary>
	[XmlRootAttribute("AGTOSV", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/SV_Header_AGTOSV/1.0.0", IsNullable = false)]
	[Serializable]
	public class AGTOSV100
	{
		/// <summary>
		/// SendungHeader
		/// </summary>
		[XmlElement("SendungHeaderAGTOSV")]
		public SendungHeader Header { get; set; }
	}
}
