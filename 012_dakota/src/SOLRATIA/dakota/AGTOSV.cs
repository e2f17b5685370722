using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{
	/// <summary>
	///	Datensatzbeschreibung des AGTOSV060SV-Testsatz des SOLRATIA
	/// </summary>
	[XmlRootAttribute("AGTOSV", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/SV_Header_AGTOSV/1.0", IsNullable = false)]
	[Serializable]
	public class AGTOSV
	{
		/// <summary>
		/// SendungHeader
		/// </summary>
		[XmlElement("SendungHeaderAGTOSV")]
		public SendungHeader Header { get; set; }
	}
}
