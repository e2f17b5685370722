using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{
	/// <summary>
	///	Datensatzbeschreibung der HSTOKV-Testsätze (HSTOKV141, HSTOKV144) des SOLRATIA
	/// </summary>
	[XmlRootAttribute("HSTOKV", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/HSTOKV/1.0", IsNullable = false)]
	[Serializable]
	public class HSTOKV
	{
		/// <summary>
		/// SendungHeader
		/// </summary>
		[XmlElement("SendungHeaderHSTOKV")]
		public SendungHeader Header { get; set; }
	}
}
