// Stand-in for the de.fideaAS.health.modular library (not served by any registry): the connector
// that 072 CryptasHealth50 opens on a certificate directory, and the trust centres it knows.
// The connector lays out the directory (CertReqs, CertRpls, CertStor, UserKeys) and hands out the
// administrator (keys, certificate store) and the data processor (encrypt/decrypt).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace de.fideaAS.health.modular
{
	/// <summary>
	/// Zugang zum Modul für ein Zertifikatsverzeichnis
	/// </summary>
	public class HealthModularConnector : IDisposable
	{
		private static readonly string[] Unterverzeichnisse = { "CertReqs", "CertRpls", "CertStor", "UserKeys" };

		internal string Verzeichnis { get; }

		/// <summary>
		/// Öffnet das Zertifikatsverzeichnis; fehlende Unterverzeichnisse werden angelegt.
		/// </summary>
		public HealthModularConnector(string zertifikatsVerzeichnis)
		{
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				throw new DirectoryNotFoundException("Das Zertifikatsverzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!");
			}

			Verzeichnis = zertifikatsVerzeichnis;
			foreach (string unterverzeichnis in Unterverzeichnisse)
			{
				Directory.CreateDirectory(Path.Combine(Verzeichnis, unterverzeichnis));
			}
		}

		/// <summary>
		/// Administrator für Schlüssel und Zertifikatsspeicher
		/// </summary>
		/// <param name="id">Die Id des eigenen Schlüssels (leer = nur Zertifikatsspeicher)</param>
		/// <param name="schreibend">Wird vom Ersatz nicht unterschieden: der Speicher ist immer beschreibbar.</param>
		public HealthAdministrator getAdministrator(string id, bool schreibend)
		{
			return new HealthAdministrator(this, id);
		}

		/// <summary>
		/// Verarbeitung (Ver-/Entschlüsseln) mit dem Schlüssel der Id
		/// </summary>
		public HealthDataProcessor getDataProcessor(string id)
		{
			return new HealthDataProcessor(this, id);
		}

		/// <summary>
		/// Die bekannten TrustCenter
		/// </summary>
		public HealthTrustCenters getTrustCenters()
		{
			return HealthTrustCenters.Alle;
		}

		/// <summary>
		/// Der Text zu einem Ergebniscode
		/// </summary>
		public string getErrorText(EnumHealthConnectorErrors fehler)
		{
			switch (fehler)
			{
				case EnumHealthConnectorErrors.errSuccess: return "Kein Fehler";
				case EnumHealthConnectorErrors.errCertificateAlreadyLoaded: return "Das Zertifikat ist bereits eingelesen";
				case EnumHealthConnectorErrors.errCertificateChainNotCompleteAnymore: return "Die Zertifikatskette ist nicht mehr vollständig";
				case EnumHealthConnectorErrors.errCertificateNotFromRequestedPrivateKey: return "Das Zertifikat gehört nicht zum angefragten privaten Schlüssel";
				case EnumHealthConnectorErrors.errDecryptGeneralError: return "Die Daten können nicht entschlüsselt werden (keine gültige PKCS#7-Nachricht)";
				case EnumHealthConnectorErrors.errDecryptSelfSigned: return "Die Daten sind mit einem selbst unterzeichneten Zertifikat signiert";
				case EnumHealthConnectorErrors.errDecryptWrongCipherKeys: return "Der Inhalt der Daten ist fehlerhaft oder die Signatur ist ungültig";
				case EnumHealthConnectorErrors.errDecryptWrongReceiver: return "Die Daten sind für einen anderen Empfänger verschlüsselt";
				case EnumHealthConnectorErrors.errDecryptWrongSender: return "Der Absender der Daten ist nicht im Zertifikatsspeicher eingetragen";
				case EnumHealthConnectorErrors.errEncryptCertificateNotFound: return "Für den Empfänger ist kein Zertifikat im Zertifikatsspeicher eingetragen";
				case EnumHealthConnectorErrors.errEncryptGeneralError: return "Die Daten können nicht verschlüsselt werden";
				case EnumHealthConnectorErrors.errEncryptReceiverSignatureNotVerified: return "Das Zertifikat des Empfängers ist nicht gültig";
				case EnumHealthConnectorErrors.errEncryptSenderSignatureNotVerified: return "Das Zertifikat des Absenders ist nicht gültig";
				case EnumHealthConnectorErrors.errEncryptWrongCipherKeys: return "Der private Schlüssel des Absenders ist nicht vorhanden";
				case EnumHealthConnectorErrors.errNotInCertificatesStore: return "Das Zertifikat ist nicht im Zertifikatsspeicher (bzw. kann nicht übernommen werden)";
				case EnumHealthConnectorErrors.errUnknownErrorPrivateKey: return "Der private Schlüssel kann nicht gelesen werden (falsches Kennwort oder beschädigte Datei)";
				default: return "Unbekannter Fehler " + (int)fehler;
			}
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Die Liste der TrustCenter
	/// </summary>
	public class HealthTrustCenters : IEnumerable<HealthTrustCenter>
	{
		private static readonly string[][] Organisationen =
		{
			new[] { "SOLRATIA TrustCenter fuer Arbeitgeber", "solratia-ag" },
			new[] { "SOLRATIA TrustCenter fuer sonstige Leistungserbringer", "solratia-le" },
			new[] { "DKTIG TrustCenter fuer Krankenhaeuser und Leistungserbringer PKC", "dktig-pkc" }
		};

		internal static readonly HealthTrustCenters Alle = new HealthTrustCenters();

		private readonly List<HealthTrustCenter> trustCenters = new List<HealthTrustCenter>();

		private HealthTrustCenters()
		{
			// Je Organisation und Präfix: SHA-256 mit 2048 und 4096 Bit, SHA-1 mit 2048 Bit
			foreach (string[] organisation in Organisationen)
			{
				foreach (string praefix in new[] { "BN", "IK" })
				{
					trustCenters.Add(new HealthTrustCenter(organisation[0], organisation[1], praefix, EnumHealthHashAlg.errHashAlgSHA256, 2048));
					trustCenters.Add(new HealthTrustCenter(organisation[0], organisation[1], praefix, EnumHealthHashAlg.errHashAlgSHA256, 4096));
					trustCenters.Add(new HealthTrustCenter(organisation[0], organisation[1], praefix, EnumHealthHashAlg.errHashAlgSHA1, 2048));
				}
			}
		}

		/// <summary>
		/// Der TrustCenter mit dem Namen, null falls keiner
		/// </summary>
		public HealthTrustCenter getTrustCenterByName(string name)
		{
			return trustCenters.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Der TrustCenter, der ein Zertifikat mit diesen Angaben ausstellt
		/// </summary>
		internal HealthTrustCenter Finde(string land, string organisation, string praefix, EnumHealthHashAlg hashAlg, int keyBitLength)
		{
			return trustCenters.FirstOrDefault(t => string.Equals(t.Land, land, StringComparison.OrdinalIgnoreCase)
				&& string.Equals(t.Organisation, organisation, StringComparison.OrdinalIgnoreCase)
				&& string.Equals(t.NumberPrefix, praefix, StringComparison.OrdinalIgnoreCase)
				&& t.HashAlg == hashAlg && t.KeyBitLength == keyBitLength);
		}

		public IEnumerator<HealthTrustCenter> GetEnumerator() => trustCenters.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>
	/// Ein TrustCenter (Aussteller, Präfix der Nummer, Hashalgorithmus, Schlüssellänge)
	/// </summary>
	public class HealthTrustCenter
	{
		internal HealthTrustCenter(string organisation, string kurzName, string praefix, EnumHealthHashAlg hashAlg, int keyBitLength)
		{
			Land = "DE";
			Organisation = organisation;
			NumberPrefix = praefix;
			HashAlg = hashAlg;
			KeyBitLength = keyBitLength;
			Name = (hashAlg == EnumHealthHashAlg.errHashAlgSHA1 ? "sha1" : "sha256") + "-" + praefix.ToLowerInvariant() + "-" + kurzName + "-" + keyBitLength;
		}

		internal string Land { get; }

		internal string Organisation { get; }

		/// <summary>Der eindeutige Name (Alias) des Eintrags</summary>
		public string Name { get; }

		/// <summary>"C=DE; O=..." des Ausstellers</summary>
		public string DistName => "C=" + Land + "; O=" + Organisation;

		/// <summary>"BN" oder "IK"</summary>
		public string NumberPrefix { get; }

		public EnumHealthHashAlg HashAlg { get; }

		public int KeyBitLength { get; }

		/// <summary>Der Signaturalgorithmus für Zertifikate/Signaturen dieses TrustCenters</summary>
		internal string SignaturAlgorithmus => Zertifikate.SignaturAlgorithmus(HashAlg, KeyBitLength);
	}
}
