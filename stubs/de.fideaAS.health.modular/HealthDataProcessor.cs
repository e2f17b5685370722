// Stand-in for the de.fideaAS.health.modular library (not served by any registry): encryption and
// decryption of files as PKCS#7/CMS (signed with the sender's key, SignedData, then enveloped for
// the receiver's certificate from the store, EnvelopedData with AES-256-CBC), the analyzer that
// lists the recipients of an encrypted file, and the log redirection that 072 CryptasHealth50 calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;

namespace de.fideaAS.health.modular
{
	/// <summary>
	/// Ver- und Entschlüsseln von Dateien mit dem Schlüssel einer Id
	/// </summary>
	public class HealthDataProcessor : IDisposable
	{
		private readonly string id;
		private readonly Schluesselablage ablage;
		private readonly HealthCertificatesStore zertifikatsSpeicher;

		internal HealthDataProcessor(HealthModularConnector connector, string id)
		{
			this.id = id;
			ablage = new Schluesselablage(connector.Verzeichnis);
			zertifikatsSpeicher = new HealthCertificatesStore(connector.Verzeichnis);
		}

		/// <summary>
		/// Signiert die Quelldatei mit dem Schlüssel der Id und verschlüsselt sie für das gültige
		/// Zertifikat des Empfängers (Alias im Zertifikatsspeicher) in die Zieldatei
		/// </summary>
		public HealthProcessingInfo encryptFile(string id, string empfaenger, string dataId, string quellDatei, string zielDatei)
		{
			EnumHealthConnectorErrors ergebnis = Verschluessele(id, empfaenger, quellDatei, zielDatei);
			HealthLogConfigurator.Protokolliere("encryptFile " + dataId + " " + quellDatei + " -> " + zielDatei + " (Empfänger " + empfaenger + "): " + ergebnis);
			return new HealthProcessingInfo(ergebnis);
		}

		/// <summary>
		/// Entschlüsselt die Quelldatei mit dem Schlüssel der Id des Prozessors, prüft die Signatur
		/// des Absenders und schreibt den Inhalt in die Zieldatei
		/// </summary>
		public HealthProcessingInfo decryptFile(string dataId, string quellDatei, string zielDatei)
		{
			EnumHealthConnectorErrors ergebnis = Entschluessele(quellDatei, zielDatei);
			HealthLogConfigurator.Protokolliere("decryptFile " + dataId + " " + quellDatei + " -> " + zielDatei + ": " + ergebnis);
			return new HealthProcessingInfo(ergebnis);
		}

		private EnumHealthConnectorErrors Verschluessele(string absenderId, string empfaenger, string quellDatei, string zielDatei)
		{
			if (!ablage.Lade(absenderId, out AsymmetricKeyParameter schluessel, out X509Certificate[] kette) || kette.Length == 0)
			{
				return EnumHealthConnectorErrors.errEncryptWrongCipherKeys;
			}

			X509Certificate absender = kette[0];
			if (Zertifikate.IstSelbstUnterzeichnet(absender) || !absender.IsValidNow)
			{
				return EnumHealthConnectorErrors.errEncryptSenderSignatureNotVerified;
			}

			List<HealthCertificate> kandidaten = zertifikatsSpeicher.getCertificatesFor(empfaenger);
			if (string.IsNullOrEmpty(empfaenger) || kandidaten.Count == 0)
			{
				return EnumHealthConnectorErrors.errEncryptCertificateNotFound;
			}

			// Das gültige Zertifikat des Empfängers mit dem spätesten Ablauf
			X509Certificate empfaengerZertifikat = kandidaten.Select(z => z.Zertifikat).Where(z => z.IsValidNow).OrderByDescending(z => z.NotAfter).FirstOrDefault();
			if (empfaengerZertifikat == null)
			{
				return EnumHealthConnectorErrors.errEncryptReceiverSignatureNotVerified;
			}

			try
			{
				byte[] inhalt = File.ReadAllBytes(quellDatei);
				string signaturAlgorithmus = Zertifikate.SignaturAlgorithmus(Zertifikate.HashAlg(absender), Zertifikate.KeyBitLength(schluessel));

				CmsSignedDataGenerator signiert = new CmsSignedDataGenerator();
				signiert.AddSignerInfoGenerator(new SignerInfoGeneratorBuilder().Build(new Asn1SignatureFactory(signaturAlgorithmus, schluessel), absender));
				signiert.AddCertificates(CollectionUtilities.CreateStore(new List<X509Certificate> { absender }));
				CmsSignedData signedData = signiert.Generate(new CmsProcessableByteArray(inhalt), true);

				CmsEnvelopedDataGenerator verschluesselt = new CmsEnvelopedDataGenerator();
				verschluesselt.AddKeyTransRecipient(empfaengerZertifikat);
				CmsEnvelopedData envelopedData = verschluesselt.Generate(new CmsProcessableByteArray(signedData.GetEncoded()), CmsEnvelopedGenerator.Aes256Cbc);

				File.WriteAllBytes(zielDatei, envelopedData.GetEncoded());
			}
			catch (Exception)
			{
				return EnumHealthConnectorErrors.errEncryptGeneralError;
			}

			return EnumHealthConnectorErrors.errSuccess;
		}

		private EnumHealthConnectorErrors Entschluessele(string quellDatei, string zielDatei)
		{
			if (!ablage.Lade(id, out AsymmetricKeyParameter schluessel, out X509Certificate[] kette) || kette.Length == 0)
			{
				return EnumHealthConnectorErrors.errDecryptWrongReceiver;
			}

			CmsEnvelopedData envelopedData;
			try
			{
				envelopedData = new CmsEnvelopedData(File.ReadAllBytes(quellDatei));
			}
			catch (Exception)
			{
				return EnumHealthConnectorErrors.errDecryptGeneralError;
			}

			// Die Empfängerangabe zum eigenen Zertifikat (Aussteller und Seriennummer)
			RecipientInformation empfaenger = envelopedData.GetRecipientInfos().GetRecipients()
				.FirstOrDefault(r => r.RecipientID.SerialNumber != null && r.RecipientID.SerialNumber.Equals(kette[0].SerialNumber) && r.RecipientID.Issuer != null && r.RecipientID.Issuer.Equivalent(kette[0].IssuerDN));
			if (empfaenger == null)
			{
				return EnumHealthConnectorErrors.errDecryptWrongReceiver;
			}

			CmsSignedData signedData;
			try
			{
				signedData = new CmsSignedData(empfaenger.GetContent(schluessel));
			}
			catch (Exception)
			{
				return EnumHealthConnectorErrors.errDecryptWrongCipherKeys;
			}

			SignerInformation unterzeichner = signedData.GetSignerInfos().GetSigners().FirstOrDefault();
			X509Certificate absender = unterzeichner == null ? null : signedData.GetCertificates().EnumerateMatches(unterzeichner.SignerID).FirstOrDefault();
			if (absender == null)
			{
				return EnumHealthConnectorErrors.errDecryptWrongSender;
			}

			if (Zertifikate.IstSelbstUnterzeichnet(absender))
			{
				return EnumHealthConnectorErrors.errDecryptSelfSigned;
			}

			if (!zertifikatsSpeicher.Enthaelt(absender))
			{
				return EnumHealthConnectorErrors.errDecryptWrongSender;
			}

			try
			{
				if (!unterzeichner.Verify(absender))
				{
					return EnumHealthConnectorErrors.errDecryptWrongCipherKeys;
				}

				using (FileStream ziel = new FileStream(zielDatei, FileMode.Create, FileAccess.Write))
				{
					signedData.SignedContent.Write(ziel);
				}
			}
			catch (Exception)
			{
				return EnumHealthConnectorErrors.errDecryptWrongCipherKeys;
			}

			return EnumHealthConnectorErrors.errSuccess;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Das Ergebnis einer Verarbeitung
	/// </summary>
	public class HealthProcessingInfo
	{
		private readonly EnumHealthConnectorErrors ergebnis;

		internal HealthProcessingInfo(EnumHealthConnectorErrors ergebnis)
		{
			this.ergebnis = ergebnis;
		}

		public EnumHealthConnectorErrors getResult()
		{
			return ergebnis;
		}
	}

	/// <summary>
	/// Analysiert den (Anfang des) Inhalt(s) einer Datei
	/// </summary>
	public class HealthAnalyzer : IDisposable
	{
		/// <summary>
		/// Liest, ob die Daten PKCS#7-verschlüsselt sind (EnvelopedData) und für wen. Der Puffer darf
		/// nur der Anfang der Datei sein, solange er die Empfängerangaben enthält.
		/// </summary>
		public HealthAnalyzerInfo analyze(byte[] daten)
		{
			List<string> empfaenger = new List<string>();
			try
			{
				ContentInfoParser contentInfo = new ContentInfoParser((Asn1SequenceParser)new Asn1StreamParser(new NurLesen(daten)).ReadObject());
				if (contentInfo.ContentType.Equals(CmsObjectIdentifiers.EnvelopedData))
				{
					CmsEnvelopedDataParser parser = new CmsEnvelopedDataParser(new NurLesen(daten));
					int nummer = 0;
					foreach (RecipientInformation information in parser.GetRecipientInfos().GetRecipients())
					{
						nummer++;
						RecipientID rid = information.RecipientID;
						empfaenger.Add(nummer + ":" + (rid.SerialNumber == null ? string.Empty : Org.BouncyCastle.Utilities.Encoders.Hex.ToHexString(rid.SerialNumber.ToByteArray()).ToUpperInvariant()));
					}

					return new HealthAnalyzerInfo(true, empfaenger);
				}
			}
			catch (Exception)
			{
				// Keine (lesbare) PKCS#7-Nachricht
			}

			return new HealthAnalyzerInfo(false, empfaenger);
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Ein Datenstrom über den Puffer, der nicht als MemoryStream erkannt wird: so begrenzt der
		/// ASN.1-Leser die Längenangaben nicht auf die Puffergröße (abgeschnittene Dateien).
		/// </summary>
		private sealed class NurLesen : Stream
		{
			private readonly MemoryStream puffer;

			internal NurLesen(byte[] daten)
			{
				puffer = new MemoryStream(daten, false);
			}

			public override bool CanRead => true;
			public override bool CanSeek => false;
			public override bool CanWrite => false;
			public override long Length => throw new NotSupportedException();
			public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
			public override int Read(byte[] buffer, int offset, int count) => puffer.Read(buffer, offset, count);
			public override int ReadByte() => puffer.ReadByte();
			public override void Flush() { }
			public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
			public override void SetLength(long value) => throw new NotSupportedException();
			public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Ergebnis der Analyse: verschlüsselt ja/nein und die Empfänger ("Nummer:Seriennummer")
	/// </summary>
	public class HealthAnalyzerInfo
	{
		private readonly bool verschluesselt;
		private readonly List<string> empfaenger;
		private int naechster;

		internal HealthAnalyzerInfo(bool verschluesselt, List<string> empfaenger)
		{
			this.verschluesselt = verschluesselt;
			this.empfaenger = empfaenger;
		}

		public bool isEncrypted()
		{
			return verschluesselt;
		}

		/// <summary>
		/// Die erste Empfängerangabe "Nummer:Seriennummer", leer falls keine
		/// </summary>
		public string getFirstRecipientInfo()
		{
			naechster = 0;
			return getNextRecipientInfo();
		}

		/// <summary>
		/// Die nächste Empfängerangabe, leer falls keine mehr
		/// </summary>
		public string getNextRecipientInfo()
		{
			return naechster < empfaenger.Count ? empfaenger[naechster++] : string.Empty;
		}
	}

	/// <summary>
	/// Leitet das Protokoll des Moduls in eine Datei um
	/// </summary>
	public class HealthLogConfigurator : IDisposable
	{
		private static string protokollDatei;

		/// <summary>
		/// Die Verarbeitungen werden ab jetzt in die Datei im Verzeichnis protokolliert
		/// </summary>
		public EnumHealthConnectorErrors redirectLogFile(string verzeichnis, string datei)
		{
			protokollDatei = Path.Combine(verzeichnis, datei);
			return EnumHealthConnectorErrors.errSuccess;
		}

		internal static void Protokolliere(string zeile)
		{
			if (string.IsNullOrEmpty(protokollDatei))
			{
				return;
			}

			try
			{
				File.AppendAllText(protokollDatei, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + zeile + Environment.NewLine);
			}
			catch (Exception)
			{
				// Das Protokoll darf die Verarbeitung nicht stören
			}
		}

		public void Dispose()
		{
		}
	}
}
