using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{
	/// <summary>
	///	Datensatzbeschreibung des KVTOHStoKVTOHS-Nachrichtensatz des SOLRATIA
	/// </summary>
	[XmlRootAttribute("KVTOHS", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/KVTOHS/01", IsNullable = false)]
	[Serializable]
	public class KVTOHS
	{
		/// <summary>
		/// SendungHeader
		/// </summary>
		[XmlElement("SendungsHeaderKVTOHS")]
		public SendungHeader Header { get; set; }
	}
}
