namespace SOLRATIA.dakota.Datentypen.Enumeration
{

	/// <summary>
	/// Status eines Zertifikats.
	/// </summary>
	public enum CertificateStatus
	{
		/// <summary>
		/// Der Status ist unbekannt.
		/// </summary>
		Unbekannt = 0,

		/// <summary>
		/// Das Zertifikat ist vollständig konfiguriert und kann genutzt werden.
		/// </summary>
		FertigKonfiguriert = 1,

		/// <summary>
		/// Beim Zertifikat fehlt der private Schlüssel, der für eine Signierung und Entschlüsselung benötigt wird. 
		/// </summary>
		KeinPrivaterSchluessel = 2,

		/// <summary>
		/// Es wurde noch kein Zertifizierungsantrag gestellt.
		/// </summary>
		ZertifizierungsAntragNichtGestellt = 3,

		/// <summary>
		/// Die Zertifizierungsantwort wurde noch nicht eingelesen.
		/// </summary>
		ZertifizierungsAntwortNichtEingelesen = 4,

		/// <summary>
		/// Es sind noch nicht alle Zertifikat für dieses Verfahren vorhanden.
		/// </summary>
		ZuWenigZertifikate = 5,

		/// <summary>
		/// Das Zertifikat ist nach Ablauf der Gültigkeit nicht erneuert worden.
		/// </summary>
		Abgelaufen = 6,

		/// <summary>
		/// Das Zertifikat wurde bereits beantragt, die Antwort des Kommunikationsservers steht jedoch aus.
		/// </summary>
		Beantragt = 7
	}
}
