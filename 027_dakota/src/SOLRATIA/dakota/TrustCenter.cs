namespace Solratia.dakota
{
	/// <summary>
	/// Representiert die Trustcenter Konfiguration
	/// </summary>
	public class TrustCenter
    {
		/// <summary>
		/// Instanziiert ein neues <see cref="TrustCenter"/>
		/// </summary>
		public TrustCenter()
		{
			// The address object is created up front and the property has no setter, so it is
			// never null and is only changed in place.
			this.EmailAdresse = new EmailAdresse();
		}
		
		/// <summary>
		/// Diese Eigenschaft gibt oder setzt die Id des Trust-Centers
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Diese Eigenschaft gibt die EMailadresse des Trust-Centers
		/// </summary>
		public EmailAdresse EmailAdresse { get; }
    }
}
