// Stand-in for the de.fideaAS.health.modular library (not served by any registry): the result codes
// and selector enums that 072 CryptasHealth50 reads. Only the members it names are present.
namespace de.fideaAS.health.modular
{
	/// <summary>
	/// Ergebniscodes der Funktionen des Moduls
	/// </summary>
	public enum EnumHealthConnectorErrors
	{
		errSuccess = 0,
		errCertificateAlreadyLoaded,
		errCertificateChainNotCompleteAnymore,
		errCertificateNotFromRequestedPrivateKey,
		errDecryptGeneralError,
		errDecryptSelfSigned,
		errDecryptWrongCipherKeys,
		errDecryptWrongReceiver,
		errDecryptWrongSender,
		errEncryptCertificateNotFound,
		errEncryptGeneralError,
		errEncryptReceiverSignatureNotVerified,
		errEncryptSenderSignatureNotVerified,
		errEncryptWrongCipherKeys,
		errNotInCertificatesStore,
		errUnknownErrorPrivateKey
	}

	/// <summary>
	/// Der Hashalgorithmus eines Zertifikats bzw. eines TrustCenters
	/// </summary>
	public enum EnumHealthHashAlg
	{
		errNoHashAlg = 0,
		errHashAlgSHA1,
		errHashAlgSHA256
	}

	/// <summary>
	/// Der Stand des privaten Schlüssels einer Id
	/// </summary>
	public enum EnumHealthPrivateKeyStatus
	{
		/// <summary>Kein privater Schlüssel (oder keine Kennwortdatei) vorhanden</summary>
		errPrivateKeyStatusNoKey = 0,
		/// <summary>Schlüssel importiert, ohne Zertifikat</summary>
		errPrivateKeyStatusImported,
		/// <summary>Schlüssel erzeugt, die Zertifizierungsantwort fehlt noch (selbst unterzeichnetes Platzhalterzertifikat)</summary>
		errPrivateKeyStatusKeyWaitingForApproval,
		/// <summary>Das Zertifikat des TrustCenters ist eingelesen</summary>
		errPrivateKeyStatusApproved
	}

	/// <summary>
	/// Das Format, in dem Datumsangaben geliefert werden
	/// </summary>
	public enum EnumHealthDateTimeFormat
	{
		/// <summary>MM/dd/yyyy HH:mm:ss (Ortszeit)</summary>
		errFormatDateTimeUS = 0
	}
}
