// Stand-in for the de.fideaAS.health.modular library (not served by any registry): internal helpers
// for certificates (serial number, alias, hash algorithm, trust centre of a certificate, reading
// certificate files and key lists) and for the own key (UserKeys\<id>.p12 plus the password file
// UserKeys\<id>.pwd, which holds the password protected for the current user).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

namespace de.fideaAS.health.modular
{
	internal static class Zertifikate
	{
		/// <summary>
		/// Die Seriennummer als Hex-Zeichenkette (Großbuchstaben, Bytes der DER-Kodierung)
		/// </summary>
		internal static string Seriennummer(X509Certificate zertifikat)
		{
			return Hex.ToHexString(zertifikat.SerialNumber.ToByteArray()).ToUpperInvariant();
		}

		/// <summary>
		/// Die Nummer aus "OU=BNnnnnnnnn" bzw. "OU=IKnnnnnnnnn"; sonst der CN
		/// </summary>
		internal static string Alias(X509Certificate zertifikat)
		{
			string nummer = Nummer(zertifikat.SubjectDN, out _);
			return nummer ?? zertifikat.SubjectDN.GetValueList(X509Name.CN).FirstOrDefault() ?? string.Empty;
		}

		/// <summary>
		/// Die Nummer (ohne Präfix) und das Präfix aus der OU des Namens, null falls keine
		/// </summary>
		internal static string Nummer(X509Name name, out string praefix)
		{
			foreach (string ou in name.GetValueList(X509Name.OU))
			{
				if (IstNummer(ou, out praefix))
				{
					return ou.Trim().Substring(2);
				}
			}

			praefix = null;
			return null;
		}

		private static bool IstNummer(string ou, out string praefix)
		{
			string wert = ou.Trim();
			praefix = wert.Length > 2 ? wert.Substring(0, 2).ToUpperInvariant() : null;
			return (praefix == "BN" || praefix == "IK") && wert.Substring(2).All(char.IsDigit);
		}

		/// <summary>
		/// Die erste OU, die keine Nummer ist (die Institution)
		/// </summary>
		internal static string Institution(X509Certificate zertifikat)
		{
			return zertifikat.SubjectDN.GetValueList(X509Name.OU).FirstOrDefault(ou => !IstNummer(ou, out _)) ?? string.Empty;
		}

		internal static string Verantwortlicher(X509Certificate zertifikat)
		{
			return zertifikat.SubjectDN.GetValueList(X509Name.CN).FirstOrDefault() ?? string.Empty;
		}

		internal static EnumHealthHashAlg HashAlg(X509Certificate zertifikat)
		{
			string name = zertifikat.SigAlgName.ToUpperInvariant();
			if (name.StartsWith("SHA1", StringComparison.Ordinal) || name.StartsWith("SHA-1", StringComparison.Ordinal))
			{
				return EnumHealthHashAlg.errHashAlgSHA1;
			}

			if (name.StartsWith("SHA256", StringComparison.Ordinal) || name.StartsWith("SHA-256", StringComparison.Ordinal))
			{
				return EnumHealthHashAlg.errHashAlgSHA256;
			}

			if (zertifikat.SigAlgOid == PkcsObjectIdentifiers.IdRsassaPss.Id)
			{
				// PSS: der Hash steht in den Parametern
				RsassaPssParameters parameter = RsassaPssParameters.GetInstance(zertifikat.GetSigAlgParams());
				string hash = parameter.HashAlgorithm.Algorithm.Id;
				if (hash == Org.BouncyCastle.Asn1.Nist.NistObjectIdentifiers.IdSha256.Id)
				{
					return EnumHealthHashAlg.errHashAlgSHA256;
				}

				if (hash == Org.BouncyCastle.Asn1.Oiw.OiwObjectIdentifiers.IdSha1.Id)
				{
					return EnumHealthHashAlg.errHashAlgSHA1;
				}
			}

			return EnumHealthHashAlg.errNoHashAlg;
		}

		internal static int KeyBitLength(AsymmetricKeyParameter schluessel)
		{
			return schluessel is RsaKeyParameters rsa ? rsa.Modulus.BitLength : 0;
		}

		internal static bool IstSelbstUnterzeichnet(X509Certificate zertifikat)
		{
			return zertifikat.IssuerDN.Equivalent(zertifikat.SubjectDN);
		}

		/// <summary>
		/// Der TrustCenter, der das Zertifikat ausgestellt hat (Land und Organisation des Ausstellers,
		/// Präfix der Nummer, Hashalgorithmus der Signatur, Schlüssellänge), null falls keiner
		/// </summary>
		internal static HealthTrustCenter TrustCenter(X509Certificate zertifikat)
		{
			Nummer(zertifikat.SubjectDN, out string praefix);
			string land = zertifikat.IssuerDN.GetValueList(X509Name.C).FirstOrDefault();
			string organisation = zertifikat.IssuerDN.GetValueList(X509Name.O).FirstOrDefault();
			if (praefix == null || land == null || organisation == null)
			{
				return null;
			}

			return HealthTrustCenters.Alle.Finde(land, organisation, praefix, HashAlg(zertifikat), KeyBitLength(zertifikat.GetPublicKey()));
		}

		/// <summary>
		/// Der Signaturalgorithmus zu Hashalgorithmus und Schlüssellänge:
		/// SHA-1 = SHA1withRSA, SHA-256 mit 2048 Bit = SHA256withRSA, SHA-256 mit 4096 Bit = RSASSA-PSS
		/// </summary>
		internal static string SignaturAlgorithmus(EnumHealthHashAlg hashAlg, int keyBitLength)
		{
			if (hashAlg == EnumHealthHashAlg.errHashAlgSHA1)
			{
				return "SHA1WITHRSA";
			}

			return keyBitLength == 4096 ? "SHA256WITHRSAANDMGF1" : "SHA256WITHRSA";
		}

		/// <summary>
		/// Liest die Zertifikate einer Datei: DER, PKCS#7 (.p7c) oder Text mit Base64-Blöcken
		/// (mit oder ohne "-----BEGIN CERTIFICATE-----"), die durch Leerzeilen getrennt sind.
		/// </summary>
		internal static List<X509Certificate> LeseDatei(string datei)
		{
			byte[] inhalt = File.ReadAllBytes(datei);
			X509CertificateParser parser = new X509CertificateParser();
			if (inhalt.Length > 0 && inhalt[0] == 0x30)
			{
				return parser.ReadCertificates(inhalt).ToList();
			}

			List<X509Certificate> zertifikate = new List<X509Certificate>();
			StringBuilder block = new StringBuilder();
			foreach (string zeile in Encoding.ASCII.GetString(inhalt).Split('\n').Select(z => z.Trim()).Concat(new[] { string.Empty }))
			{
				if (zeile.Length > 0)
				{
					if (!zeile.StartsWith("-----", StringComparison.Ordinal))
					{
						block.Append(zeile);
					}

					continue;
				}

				if (block.Length == 0)
				{
					continue;
				}

				try
				{
					zertifikate.Add(parser.ReadCertificate(Convert.FromBase64String(block.ToString())));
				}
				catch (Exception)
				{
					// Kein Zertifikat in diesem Block
				}

				block.Length = 0;
			}

			return zertifikate;
		}
	}

	/// <summary>
	/// Der eigene Schlüssel einer Id: UserKeys\&lt;id&gt;.p12 (PKCS#12) und UserKeys\&lt;id&gt;.pwd (Kennwortdatei)
	/// </summary>
	internal class Schluesselablage
	{
		private readonly string verzeichnis;

		internal Schluesselablage(string zertifikatsVerzeichnis)
		{
			verzeichnis = Path.Combine(zertifikatsVerzeichnis, "UserKeys");
		}

		internal string P12Datei(string id) => Path.Combine(verzeichnis, id + ".p12");

		internal string KennwortDatei(string id) => Path.Combine(verzeichnis, id + ".pwd");

		/// <summary>
		/// Liest einen PKCS#12-Inhalt: der erste Schlüsseleintrag mit seiner Zertifikatskette
		/// </summary>
		internal static bool Lese(byte[] p12, string kennwort, out AsymmetricKeyParameter schluessel, out X509Certificate[] kette)
		{
			Pkcs12Store store = new Pkcs12StoreBuilder().Build();
			using (MemoryStream stream = new MemoryStream(p12))
			{
				store.Load(stream, kennwort.ToCharArray());
			}

			foreach (string alias in store.Aliases)
			{
				if (store.IsKeyEntry(alias))
				{
					schluessel = store.GetKey(alias).Key;
					kette = (store.GetCertificateChain(alias) ?? new X509CertificateEntry[0]).Select(e => e.Certificate).ToArray();
					if (kette.Length == 0 && store.GetCertificate(alias) != null)
					{
						kette = new[] { store.GetCertificate(alias).Certificate };
					}

					return true;
				}
			}

			schluessel = null;
			kette = null;
			return false;
		}

		/// <summary>
		/// Der Schlüssel der Id mit dem Kennwort aus der Kennwortdatei; false falls keiner vorhanden
		/// oder lesbar ist
		/// </summary>
		internal bool Lade(string id, out AsymmetricKeyParameter schluessel, out X509Certificate[] kette)
		{
			schluessel = null;
			kette = null;
			if (string.IsNullOrEmpty(id) || !File.Exists(P12Datei(id)) || !File.Exists(KennwortDatei(id)))
			{
				return false;
			}

			try
			{
				return Lese(File.ReadAllBytes(P12Datei(id)), Kennwort(id), out schluessel, out kette);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Das Kennwort aus der Kennwortdatei
		/// </summary>
		internal string Kennwort(string id)
		{
			return Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(KennwortDatei(id)), null, DataProtectionScope.CurrentUser));
		}

		/// <summary>
		/// Schreibt die Kennwortdatei (das Kennwort, für den aktuellen Benutzer geschützt)
		/// </summary>
		internal void SchreibeKennwort(string id, string kennwort)
		{
			File.WriteAllBytes(KennwortDatei(id), ProtectedData.Protect(Encoding.UTF8.GetBytes(kennwort), null, DataProtectionScope.CurrentUser));
		}

		/// <summary>
		/// Schreibt Schlüssel und Kette als UserKeys\&lt;id&gt;.p12
		/// </summary>
		internal void Speichere(string id, string kennwort, AsymmetricKeyParameter schluessel, X509Certificate[] kette)
		{
			Pkcs12Store store = new Pkcs12StoreBuilder().Build();
			store.SetKeyEntry(id, new AsymmetricKeyEntry(schluessel), kette.Select(z => new X509CertificateEntry(z)).ToArray());
			using (FileStream stream = new FileStream(P12Datei(id), FileMode.Create, FileAccess.Write))
			{
				store.Save(stream, kennwort.ToCharArray(), new SecureRandom());
			}
		}
	}
}
