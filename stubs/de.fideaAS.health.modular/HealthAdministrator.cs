// Stand-in for the de.fideaAS.health.modular library (not served by any registry): the administrator
// that 072 CryptasHealth50 uses for its own keys (create key and PKCS#10 request, import a PKCS#12,
// load the trust centre's reply, key status, public key hash) and for the certificate store
// CertStor\Smile.cst (add a certificate or a key list, list, remove).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

namespace de.fideaAS.health.modular
{
	/// <summary>
	/// Verwaltung der Schlüssel und des Zertifikatsspeichers
	/// </summary>
	public class HealthAdministrator : IDisposable
	{
		internal HealthAdministrator(HealthModularConnector connector, string id)
		{
			CertificatesStore = new HealthCertificatesStore(connector.Verzeichnis);
			PrivateUserKeys = new HealthPrivateUserKeys(connector.Verzeichnis, id, CertificatesStore);
		}

		/// <summary>
		/// Der Zertifikatsspeicher
		/// </summary>
		public HealthCertificatesStore CertificatesStore { get; }

		/// <summary>
		/// Die eigenen (privaten) Schlüssel
		/// </summary>
		public HealthPrivateUserKeys PrivateUserKeys { get; }

		public void Dispose()
		{
			PrivateUserKeys.Dispose();
		}
	}

	/// <summary>
	/// Der Zertifikatsspeicher CertStor\Smile.cst: je Zeile Alias, Tabulator, Zertifikat (Base64 DER)
	/// </summary>
	public class HealthCertificatesStore
	{
		private readonly string datei;
		private readonly List<HealthCertificate> zertifikate = new List<HealthCertificate>();

		internal HealthCertificatesStore(string zertifikatsVerzeichnis)
		{
			datei = Path.Combine(Path.Combine(zertifikatsVerzeichnis, "CertStor"), "Smile.cst");
			if (!File.Exists(datei))
			{
				return;
			}

			X509CertificateParser parser = new X509CertificateParser();
			foreach (string zeile in File.ReadAllLines(datei))
			{
				string[] teile = zeile.Split('\t');
				if (teile.Length == 2)
				{
					zertifikate.Add(new HealthCertificate(teile[0], parser.ReadCertificate(Convert.FromBase64String(teile[1]))));
				}
			}
		}

		public int getCountOfCertificates()
		{
			return zertifikate.Count;
		}

		/// <summary>
		/// Die Zertifikate zu einem Alias; null oder leer = alle
		/// </summary>
		public List<HealthCertificate> getCertificatesFor(string alias)
		{
			return zertifikate.Where(z => string.IsNullOrEmpty(alias) || string.Equals(z.Alias, alias, StringComparison.OrdinalIgnoreCase)).ToList();
		}

		/// <summary>
		/// Übernimmt das (erste) Zertifikat der Datei (DER, PEM, Base64 oder PKCS#7)
		/// </summary>
		public EnumHealthConnectorErrors addCertificate(string zertifikatsDatei)
		{
			return Uebernimm(zertifikatsDatei, true);
		}

		/// <summary>
		/// Übernimmt alle Zertifikate einer Schlüsseldatei (Base64-Blöcke durch Leerzeilen getrennt, PEM oder PKCS#7)
		/// </summary>
		public EnumHealthConnectorErrors addCertificatesList(string zertifikatsDatei)
		{
			return Uebernimm(zertifikatsDatei, false);
		}

		/// <summary>
		/// Entfernt das Zertifikat (gleicher Aussteller und gleiche Seriennummer)
		/// </summary>
		public EnumHealthConnectorErrors removeCertificate(HealthCertificate zertifikat)
		{
			if (zertifikate.RemoveAll(z => z.IstGleich(zertifikat.Zertifikat)) == 0)
			{
				return EnumHealthConnectorErrors.errNotInCertificatesStore;
			}

			Speichere();
			return EnumHealthConnectorErrors.errSuccess;
		}

		private EnumHealthConnectorErrors Uebernimm(string zertifikatsDatei, bool nurErstes)
		{
			List<X509Certificate> gelesen;
			try
			{
				gelesen = Zertifikate.LeseDatei(zertifikatsDatei);
			}
			catch (Exception)
			{
				return EnumHealthConnectorErrors.errNotInCertificatesStore;
			}

			if (gelesen.Count == 0)
			{
				return EnumHealthConnectorErrors.errNotInCertificatesStore;
			}

			foreach (X509Certificate zertifikat in nurErstes ? gelesen.Take(1) : gelesen)
			{
				Hinzufuegen(Zertifikate.Alias(zertifikat), zertifikat);
			}

			Speichere();
			return EnumHealthConnectorErrors.errSuccess;
		}

		/// <summary>
		/// Nimmt das Zertifikat unter dem Alias auf; ein vorhandenes gleiches Zertifikat wird ersetzt
		/// </summary>
		internal void Hinzufuegen(string alias, X509Certificate zertifikat)
		{
			zertifikate.RemoveAll(z => z.IstGleich(zertifikat));
			zertifikate.Add(new HealthCertificate(alias, zertifikat));
		}

		/// <summary>
		/// Ist das Zertifikat (gleicher Aussteller und gleiche Seriennummer) im Speicher
		/// </summary>
		internal bool Enthaelt(X509Certificate zertifikat)
		{
			return zertifikate.Any(z => z.IstGleich(zertifikat));
		}

		internal void Speichere()
		{
			StringBuilder inhalt = new StringBuilder();
			foreach (HealthCertificate zertifikat in zertifikate)
			{
				inhalt.Append(zertifikat.Alias).Append('\t').Append(Convert.ToBase64String(zertifikat.getCertificateBytes())).Append("\r\n");
			}

			File.WriteAllText(datei, inhalt.ToString(), Encoding.ASCII);
		}
	}

	/// <summary>
	/// Ein Zertifikat im Zertifikatsspeicher
	/// </summary>
	public class HealthCertificate
	{
		internal HealthCertificate(string alias, X509Certificate zertifikat)
		{
			Alias = alias;
			Zertifikat = zertifikat;
		}

		internal X509Certificate Zertifikat { get; }

		/// <summary>Die Id (Nummer ohne BN/IK) des Inhabers</summary>
		public string Alias { get; }

		/// <summary>Die Seriennummer (Hex)</summary>
		public string SerialNr => Zertifikate.Seriennummer(Zertifikat);

		/// <summary>Die Institution (OU)</summary>
		public string Company => Zertifikate.Institution(Zertifikat);

		/// <summary>Der Ansprechpartner (CN)</summary>
		public string Responsible => Zertifikate.Verantwortlicher(Zertifikat);

		public EnumHealthHashAlg HashAlg => Zertifikate.HashAlg(Zertifikat);

		public int KeyBitLength => Zertifikate.KeyBitLength(Zertifikat.GetPublicKey());

		public string getNotBefore(EnumHealthDateTimeFormat format)
		{
			return Zertifikat.NotBefore.ToLocalTime().ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		}

		public string getNotAfter(EnumHealthDateTimeFormat format)
		{
			return Zertifikat.NotAfter.ToLocalTime().ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>Das Zertifikat (DER)</summary>
		public byte[] getCertificateBytes()
		{
			return Zertifikat.GetEncoded();
		}

		internal bool IstGleich(X509Certificate zertifikat)
		{
			return Zertifikat.SerialNumber.Equals(zertifikat.SerialNumber) && Zertifikat.IssuerDN.Equivalent(zertifikat.IssuerDN);
		}
	}

	/// <summary>
	/// Die eigenen Schlüssel: UserKeys\&lt;id&gt;.p12 mit Kennwortdatei UserKeys\&lt;id&gt;.pwd
	/// </summary>
	public class HealthPrivateUserKeys : IDisposable
	{
		private readonly string verzeichnis;
		private readonly string id;
		private readonly HealthCertificatesStore zertifikatsSpeicher;
		private readonly Schluesselablage ablage;

		internal HealthPrivateUserKeys(string zertifikatsVerzeichnis, string id, HealthCertificatesStore zertifikatsSpeicher)
		{
			verzeichnis = zertifikatsVerzeichnis;
			this.id = id;
			this.zertifikatsSpeicher = zertifikatsSpeicher;
			ablage = new Schluesselablage(zertifikatsVerzeichnis);
		}

		/// <summary>
		/// Erzeugt den Schlüssel für den TrustCenter (Name), legt ihn mit einem selbst unterzeichneten
		/// Platzhalterzertifikat als UserKeys\&lt;id&gt;.p12 ab und schreibt die Zertifizierungsanfrage
		/// CertReqs\&lt;id&gt;.p10 (PKCS#10, DER)
		/// </summary>
		public EnumHealthConnectorErrors createUserKey(string trustCenterName, string id, string institution, string ansprechPartner, string kennwort)
		{
			HealthTrustCenter trustCenter = HealthTrustCenters.Alle.getTrustCenterByName(trustCenterName);
			if (trustCenter == null || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(kennwort))
			{
				return EnumHealthConnectorErrors.errUnknownErrorPrivateKey;
			}

			SecureRandom zufall = new SecureRandom();
			RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
			generator.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(0x10001), zufall, trustCenter.KeyBitLength, 100));
			AsymmetricCipherKeyPair schluesselPaar = generator.GenerateKeyPair();

			X509Name name = new X509Name(
				new List<DerObjectIdentifier> { X509Name.C, X509Name.O, X509Name.OU, X509Name.OU, X509Name.CN },
				new List<string> { trustCenter.Land, trustCenter.Organisation, institution, trustCenter.NumberPrefix + id, ansprechPartner });
			ISignatureFactory signatur = new Asn1SignatureFactory(trustCenter.SignaturAlgorithmus, schluesselPaar.Private, zufall);

			X509V3CertificateGenerator zertifikatGenerator = new X509V3CertificateGenerator();
			zertifikatGenerator.SetSerialNumber(new BigInteger(63, zufall).Add(BigInteger.One));
			zertifikatGenerator.SetIssuerDN(name);
			zertifikatGenerator.SetSubjectDN(name);
			zertifikatGenerator.SetNotBefore(DateTime.UtcNow.AddMinutes(-1));
			zertifikatGenerator.SetNotAfter(DateTime.UtcNow.AddYears(1));
			zertifikatGenerator.SetPublicKey(schluesselPaar.Public);
			X509Certificate platzhalter = zertifikatGenerator.Generate(signatur);

			Pkcs10CertificationRequest anfrage = new Pkcs10CertificationRequest(signatur, name, schluesselPaar.Public, null);
			File.WriteAllBytes(Path.Combine(Path.Combine(verzeichnis, "CertReqs"), id + ".p10"), anfrage.GetEncoded());

			ablage.Speichere(id, kennwort, schluesselPaar.Private, new[] { platzhalter });
			ablage.SchreibeKennwort(id, kennwort);
			return EnumHealthConnectorErrors.errSuccess;
		}

		/// <summary>
		/// Importiert den Schlüssel (PKCS#12) der Id: prüft ihn mit dem Kennwort, legt ihn als
		/// UserKeys\&lt;id&gt;.p12 ab und schreibt die Kennwortdatei. Ein vom TrustCenter ausgestelltes
		/// Zertifikat des Schlüssels kommt unter der Id in den Zertifikatsspeicher.
		/// </summary>
		public EnumHealthConnectorErrors importUserKey(string id, byte[] p12, string kennwort)
		{
			AsymmetricKeyParameter schluessel;
			X509Certificate[] kette;
			try
			{
				if (string.IsNullOrEmpty(id) || !Schluesselablage.Lese(p12, kennwort ?? string.Empty, out schluessel, out kette))
				{
					return EnumHealthConnectorErrors.errUnknownErrorPrivateKey;
				}
			}
			catch (Exception)
			{
				return EnumHealthConnectorErrors.errUnknownErrorPrivateKey;
			}

			File.WriteAllBytes(ablage.P12Datei(id), p12);
			ablage.SchreibeKennwort(id, kennwort);

			if (kette.Length > 0 && !Zertifikate.IstSelbstUnterzeichnet(kette[0]))
			{
				zertifikatsSpeicher.Hinzufuegen(id, kette[0]);
				zertifikatsSpeicher.Speichere();
			}

			return EnumHealthConnectorErrors.errSuccess;
		}

		/// <summary>
		/// Liest die Zertifizierungsantwort (.p7c) zum Schlüssel der Id des Administrators: das
		/// Zertifikat mit dem öffentlichen Schlüssel ersetzt das Platzhalterzertifikat, die Antwort
		/// kommt in den Zertifikatsspeicher (das eigene Zertifikat unter der Id).
		/// </summary>
		public EnumHealthConnectorErrors loadReply(string antwortDatei)
		{
			if (!ablage.Lade(id, out AsymmetricKeyParameter schluessel, out X509Certificate[] kette))
			{
				return EnumHealthConnectorErrors.errUnknownErrorPrivateKey;
			}

			List<X509Certificate> antwort;
			try
			{
				antwort = Zertifikate.LeseDatei(antwortDatei);
			}
			catch (Exception)
			{
				return EnumHealthConnectorErrors.errNotInCertificatesStore;
			}

			RsaKeyParameters privat = (RsaKeyParameters)schluessel;
			X509Certificate eigenes = antwort.FirstOrDefault(z => z.GetPublicKey() is RsaKeyParameters oeffentlich && oeffentlich.Modulus.Equals(privat.Modulus));
			if (eigenes == null)
			{
				return EnumHealthConnectorErrors.errCertificateNotFromRequestedPrivateKey;
			}

			if (kette.Length > 0 && kette[0].Equals(eigenes))
			{
				return EnumHealthConnectorErrors.errCertificateAlreadyLoaded;
			}

			List<X509Certificate> neueKette = new List<X509Certificate> { eigenes };
			neueKette.AddRange(antwort.Where(z => !z.Equals(eigenes)));
			ablage.Speichere(id, ablage.Kennwort(id), schluessel, neueKette.ToArray());

			foreach (X509Certificate zertifikat in neueKette)
			{
				zertifikatsSpeicher.Hinzufuegen(zertifikat.Equals(eigenes) ? id : Zertifikate.Alias(zertifikat), zertifikat);
			}

			zertifikatsSpeicher.Speichere();
			return EnumHealthConnectorErrors.errSuccess;
		}

		/// <summary>
		/// Der Schlüssel der Id (es gibt je Id einen, Index 0); null falls keiner vorhanden
		/// </summary>
		public HealthPrivateUserKey selectPrivateUserKey(string id, int index)
		{
			if (index != 0 || !ablage.Lade(id, out AsymmetricKeyParameter schluessel, out X509Certificate[] kette))
			{
				return null;
			}

			return new HealthPrivateUserKey(schluessel, kette);
		}

		/// <summary>
		/// Kein Schlüssel, Schlüssel ohne Zertifikat, Schlüssel mit Platzhalter (wartet auf die Antwort)
		/// oder mit dem Zertifikat des TrustCenters
		/// </summary>
		public EnumHealthPrivateKeyStatus getPrivateKeyStatusFor(string id)
		{
			if (!ablage.Lade(id, out _, out X509Certificate[] kette))
			{
				return EnumHealthPrivateKeyStatus.errPrivateKeyStatusNoKey;
			}

			if (kette.Length == 0)
			{
				return EnumHealthPrivateKeyStatus.errPrivateKeyStatusImported;
			}

			return Zertifikate.IstSelbstUnterzeichnet(kette[0]) ? EnumHealthPrivateKeyStatus.errPrivateKeyStatusKeyWaitingForApproval : EnumHealthPrivateKeyStatus.errPrivateKeyStatusApproved;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Ein eigener Schlüssel mit seinem Zertifikat
	/// </summary>
	public class HealthPrivateUserKey
	{
		private readonly AsymmetricKeyParameter schluessel;
		private readonly X509Certificate[] kette;

		internal HealthPrivateUserKey(AsymmetricKeyParameter schluessel, X509Certificate[] kette)
		{
			this.schluessel = schluessel;
			this.kette = kette;
		}

		/// <summary>
		/// Der Name des TrustCenters, der das Zertifikat ausstellt (aus Aussteller, Nummernpräfix,
		/// Hashalgorithmus und Schlüssellänge des Zertifikats); null falls keiner passt
		/// </summary>
		public string TrustCenterName => kette.Length > 0 ? Zertifikate.TrustCenter(kette[0])?.Name : null;

		public int KeyBitLength => Zertifikate.KeyBitLength(schluessel);

		/// <summary>
		/// Der Hashwert (Hex) des öffentlichen Schlüssels (SubjectPublicKeyInfo, DER)
		/// </summary>
		/// <param name="hashAlg">SHA-1 oder SHA-256</param>
		/// <param name="mitLeerzeichen">true = Bytes durch Leerzeichen getrennt</param>
		public string getPublicKeyHash(EnumHealthHashAlg hashAlg, bool mitLeerzeichen)
		{
			if (hashAlg == EnumHealthHashAlg.errNoHashAlg)
			{
				return string.Empty;
			}

			RsaPrivateCrtKeyParameters privat = (RsaPrivateCrtKeyParameters)schluessel;
			byte[] oeffentlich = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(new RsaKeyParameters(false, privat.Modulus, privat.PublicExponent)).GetDerEncoded();
			byte[] hash = DigestUtilities.CalculateDigest(hashAlg == EnumHealthHashAlg.errHashAlgSHA1 ? "SHA-1" : "SHA-256", oeffentlich);
			string hex = Hex.ToHexString(hash).ToUpperInvariant();
			return mitLeerzeichen ? string.Join(" ", Enumerable.Range(0, hex.Length / 2).Select(i => hex.Substring(2 * i, 2))) : hex;
		}
	}
}
