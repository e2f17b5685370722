using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{
	/// <summary>
	///	Datensatzbeschreibung des SVTOAG140SV-Testsatz des SOLRATIA
	/// </summary>
	[XmlRootAttribute("SVTOAG", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/SV_Header_SVTOAG/1.0", IsNullable = false)]
	[Serializable]
	public class SVTOAG
	{
		/// <summary>
		/// SendungHeader
		/// </summary>
		[XmlElement("SendungsHeaderSVTOAG")]
		public SendungHeader Header { get; set; }
	}
}
