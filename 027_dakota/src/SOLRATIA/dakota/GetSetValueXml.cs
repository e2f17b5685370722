namespace Solratia.dakota
{
	/// <summary>
	/// Klasse zum Lesen der Werte aus XML-Konfigurationsdateien
	/// </summary>
	public partial class GetSetValueXml : IGetSetValue
	{
		/// <summary>
		/// Liefert den Konfigurationstyp.
		/// </summary>
		public KonfigurationsTyp KonfigurationsTyp => KonfigurationsTyp.Xml;
	}
}
