/*
 * Manages own RSA keys and certificates in a per-user encrypted list and uses them to
 * sign-and-encrypt and decrypt files as CMS. Key material moves in stages: CreateCertRequest
 * stores a password-protected PKCS#8 key as a request entry, and the reply and PKCS#12 imports
 * replace it with a PKCS#12 entry built by NeuerEintrag. The encrypt, decrypt and detail methods
 * later reopen that PKCS#12 with the password kept in the entry. Every store change goes through
 * AendereEintraege, which reloads, edits and rewrites the whole list, while reads use
 * LadeEintraege directly. Most public methods catch exceptions and report them through err instead
 * of throwing.
 */
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;
using SOLRATIA.Crypt;
using SOLRATIA.Crypt.Api;
using SOLRATIA.Crypt.CertStore.KeyList;
using SOLRATIA.Crypt.Helper;
using SOLRATIA.Crypt.Model;
using SOLRATIA.Crypt.Shared.Validation;
using SOLRATIA.dakota.Crypt;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;
using EncryptionType = SOLRATIA.dakota.Datentypen.Enumeration.EncryptionType;
using KeyListConstants = SOLRATIA.Crypt.CertStore.KeyList.Constants;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;
using X509Certificate2 = System.Security.Cryptography.X509Certificates.X509Certificate2;

namespace SOLRATIA.dakota.NorneNia;

/// <summary>
/// Verschlüsselung nach PKCS#7 (CMS): signieren mit dem eigenen Schlüssel, verschlüsseln für das
/// Zertifikat des Empfängers. Jedes Zertifikatsverzeichnis hat einen sicheren Ordner
/// (GetSecurePath) mit dem Speicher der eigenen Schlüssel (store.dat, per DPAPI des Benutzers
/// geschützt; Einträge wie PrivateCertItem von SOLRATIA.Crypt) und der Schlüsselliste der
/// Annahmestellen (KeyListProvider, Unterordner "Certificates").
/// Die Instanz hält keinen Zustand; Schreibzugriffe auf den Speicher laufen unter einer Sperre.
/// </summary>
public class Encryption : IEncryption
{
    /// <summary>
    /// File name of the encrypted entry list inside the secure folder; LadeEintraege and
    /// AendereEintraege both build the path from it.
    /// </summary>
    private const string SpeicherDatei = "store.dat";

    /// <summary>
    /// Static, so one lock covers every instance in the process; it serializes only writers, since
    /// LadeEintraege reads without it.
    /// </summary>
    private static readonly object SpeicherSperre = new();

    public string ElektronischeUnterschrift => "03";

    public EncryptionType EncryptionType => EncryptionType.PKCS7;

    public string EncryptionTypeExtra => SolratiaFunctions.SolratiaFunctions.GetEnumDescription(EncryptionType);

    public string Verschluesselungsart => "03";

    #region Pfade
    public string GetNameSecurePath() => "Secure";

    public string GetNameCertReqsPath() => Path.Combine(GetNameSecurePath(), "CertReqs");

    public string GetNameCertRplsPath() => Path.Combine(GetNameSecurePath(), "CertRpls");

    public string GetSecurePath(string basePath) => Path.Combine(basePath, GetNameSecurePath());

    /// <summary>
    /// The argument is treated as a base folder: GetCertReqsPath("C:\\X") yields
    /// C:\X\Secure\CertReqs, because GetNameCertReqsPath already includes the Secure segment.
    /// </summary>
    public string GetCertReqsPath(string securePath) => Path.Combine(securePath, GetNameCertReqsPath());

    public string GetCertRplsPath(string securePath) => Path.Combine(securePath, GetNameCertRplsPath());
    #endregion

    #region Zertifizierungsantrag und Import
    /// <summary>
    /// Hashwert (SHA-256, Hex in Großbuchstaben) des öffentlichen Schlüssels, wie ihn die Auftragsbestätigung trägt.
    /// </summary>
    public static string HashWertDesOeffentlichenSchluessels(SubjectPublicKeyInfo oeffentlicherSchluessel) =>
        Hex.ToHexString(DigestUtilities.CalculateDigest("SHA-256", oeffentlicherSchluessel.GetDerEncoded())).ToUpperInvariant();

    /// <summary>
    /// securePath is used like a base folder here too: the entry list lands in securePath\Secure
    /// and the request file in securePath\Secure\CertReqs. Returns false with err set on invalid
    /// input or any exception.
    /// </summary>
    public bool CreateCertRequest(string securePath, string identifier, string organisation, string responsiblePerson, SecureString password, out string err, out CertificateRequest certRequest, int keyLength = 4096, string sigAlg = "RSAESPSS")
    {
        err = string.Empty;
        certRequest = null;
        try
        {
            // Validation failures are joined into one message; no key is generated and nothing is
            // written in that case.
            if (!CertificateRequestInputValidator.ValidateAll(identifier, organisation, responsiblePerson, out var fehler))
            {
                err = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + string.Join(" ", fehler.Values);
                return false;
            }

            string id = OhnePraefix(identifier);
            // The prefix-free ID decides the identifier type: "BN12345678" becomes "12345678",
            // eight characters, so BN; "IK123456789" becomes nine characters, so IK.
            bool istBn = id.Length == 8;
            var schluesselGenerator = new RsaKeyPairGenerator();
            // Public exponent 65537, a fresh random source, the requested modulus length (4096 by
            // default) and a prime certainty of 100.
            schluesselGenerator.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(0x10001), new SecureRandom(), keyLength, 100));
            AsymmetricCipherKeyPair schluesselPaar = schluesselGenerator.GenerateKeyPair();

            // Subject wie vom TrustCenter erwartet: C, O (TrustCenter), OU (Organisation), OU (BN/IK), CN
            var subject = new X509Name(
                new List<DerObjectIdentifier> { X509Name.C, X509Name.O, X509Name.OU, X509Name.OU, X509Name.CN },
                new List<string> { "DE", TrustCenter(istBn), organisation.Trim(), (istBn ? "BN" : "IK") + id, responsiblePerson.Trim() });
            // Any sigAlg other than "RSAESPSS" (case ignored) falls back to plain SHA-256 with
            // RSA; the same flag later sets the Algorithm text stored in the entry.
            bool pss = string.Equals(sigAlg, "RSAESPSS", StringComparison.OrdinalIgnoreCase);
            // The request is self-signed with the new private key, as PKCS#10 requires; the null
            // argument means no request attributes.
            var anfrage = new Pkcs10CertificationRequest(new Asn1SignatureFactory(pss ? "SHA256WITHRSAANDMGF1" : "SHA256WITHRSA", schluesselPaar.Private), subject, schluesselPaar.Public, null);

            // The password is turned into a plain string once here and used both to encrypt the
            // key and as the entry's stored Password.
            string kennwort = Kennwort(password);
            certRequest = new CertificateRequest
            {
                CertRequest = anfrage.GetDerEncoded(),
                Hash = HashWertDesOeffentlichenSchluessels(SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(schluesselPaar.Public))
            };

            string anfragePfad = GetCertReqsPath(securePath);
            Directory.CreateDirectory(anfragePfad);
            // The .p10 name comes from the first eight characters of identifier as passed; an
            // existing file with that name is overwritten.
            File.WriteAllBytes(Path.Combine(anfragePfad, identifier.Substring(0, 8) + ".p10"), certRequest.CertRequest);

            // Bis zur Zertifizierungsantwort liegt der private Schlüssel als PKCS#8, mit dem Kennwort verschlüsselt.
            var salz = new byte[16];
            new SecureRandom().NextBytes(salz);
            // PKCS#8 with PBE based on SHA-1 and three-key Triple-DES, a 16-byte random salt and
            // 2048 iterations; ImportCertificateReply decrypts it with the same password.
            byte[] schluessel = EncryptedPrivateKeyInfoFactory.CreateEncryptedPrivateKeyInfo(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc, kennwort.ToCharArray(), salz, 2048, schluesselPaar.Private).GetDerEncoded();

            // The public-key hash goes into Serial because no certificate serial exists yet;
            // ImportCertificateReply removes the request by exactly this value.
            string hash = certRequest.Hash;
            // The entry is appended, not replacing earlier requests for the same ID, so several
            // open requests can coexist and the reply import tries each.
            AendereEintraege(GetSecurePath(securePath), eintraege => eintraege.Add(new PrivateCertItem
            {
                Identifier = id,
                IdentifierType = istBn ? IdentifierTypes.BN : IdentifierTypes.IK,
                Organisation = organisation.Trim(),
                ResponsiblePerson = responsiblePerson.Trim(),
                TrustCenter = TrustCenter(istBn),
                Serial = hash,
                ValidFrom = DateTime.Now,
                Algorithm = pss ? "RSASSA-PSS" : "sha256RSA",
                KeyLength = keyLength,
                CertificateBytes = schluessel,
                Password = kennwort,
                PrivateKeyAvailable = true,
                IsCertRequest = true
            }));
            // Reached only after both the .p10 file and the store entry were written.
            return true;
        }
        catch (Exception ex)
        {
            // certRequest is reset because it may already have been assigned when a later step
            // such as the file write failed.
            err = $"Die Zertifizierungsanfrage für \"{identifier}\" kann nicht erstellt werden! {ex.Message}";
            certRequest = null;
            return false;
        }
    }

    /// <summary>
    /// Die Antwort wird dem offenen Antrag zugeordnet, dessen öffentlicher Schlüssel zum Zertifikat passt.
    /// </summary>
    public bool ImportCertificateReply(string securePath, string identifier, string serialCertRequest, string path, SecureString password, out string err)
    {
        err = string.Empty;
        try
        {
            // Path, prefix-free ID and password are resolved before any lookup; an unreadable
            // reply file throws here and ends in the outer catch.
            string speicher = GetSecurePath(securePath);
            string id = OhnePraefix(identifier);
            string kennwort = Kennwort(password);
            IList<X509Certificate> antwort = LeseZertifikate(path);
            // Only open requests for the same prefix-free ID are candidates; completed
            // certificates for that ID are ignored.
            var antraege = LadeEintraege(speicher).Where(e => e.IsCertRequest && e.Identifier == id).ToList();
            if (antraege.Count == 0)
            {
                err = $"Zu der ID \"{identifier}\" liegt kein offener Zertifizierungsantrag vor!";
                return false;
            }

            // Requests are tried in store order, and the first whose key modulus appears among the
            // reply's certificates wins.
            foreach (var antrag in antraege)
            {
                AsymmetricKeyParameter schluessel;
                // One password is used for every candidate: if any request fails to decrypt, the
                // method stops at once, even if a later request would have matched.
                try
                {
                    schluessel = PrivateKeyFactory.DecryptKey(kennwort.ToCharArray(), antrag.CertificateBytes);
                }
                catch (Exception)
                {
                    err = "Das Kennwort des Zertifizierungsantrags ist nicht korrekt!";
                    return false;
                }

                // The cast assumes an RSA key with CRT parameters, as CreateCertRequest makes; any
                // other key type throws and lands in the outer catch.
                var rsa = (RsaPrivateCrtKeyParameters)schluessel;
                // Reply and request are paired by RSA modulus, i.e. by public key, since the reply
                // carries no link to the request's hash.
                var zertifikat = antwort.FirstOrDefault(z => z.GetPublicKey() is RsaKeyParameters k && k.Modulus.Equals(rsa.Modulus));
                if (zertifikat == null)
                {
                    // No certificate in the reply belongs to this request's key, so the next open
                    // request is tried.
                    continue;
                }

                // All other certificates of the reply become the chain stored with the key.
                var eintrag = NeuerEintrag(zertifikat, schluessel, antwort.Where(z => z != zertifikat), kennwort);
                AendereEintraege(speicher, eintraege =>
                {
                    // Removes the open request and any earlier entry with the same certificate
                    // serial, so a repeated import leaves exactly one entry.
                    eintraege.RemoveAll(e => e.Serial == antrag.Serial || e.Serial == eintrag.Serial);
                    eintraege.Add(eintrag);
                });

                string antwortPfad = GetCertRplsPath(securePath);
                Directory.CreateDirectory(antwortPfad);
                // The reply file is kept as identifier.p7c, overwriting an older copy, only after
                // the store was updated.
                File.Copy(path, Path.Combine(antwortPfad, identifier + ".p7c"), true);
                return true;
            }

            // Reached when every open request decrypted but none matched a certificate in the
            // reply.
            err = $"Die Zertifizierungsantwort \"{path}\" passt zu keinem Zertifizierungsantrag der ID \"{identifier}\"!";
            return false;
        }
        catch (Exception ex)
        {
            err = $"Die Zertifizierungsantwort \"{path}\" kann nicht eingelesen werden! {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Übernimmt Schlüssel (PKCS#12) und Zertifikatsantwort (.p7c) der alten Ablage und die Schlüsselliste.
    /// </summary>
    public bool ImportFideasHealthCertificate(string certificatePath, string identifier, string keyFile, string pathP12, SecureString password, string pathP7c, out string err)
    {
        err = string.Empty;
        try
        {
            string kennwort = Kennwort(password);
            // Opens the PKCS#12 with the given password; a wrong password or a file without a key
            // entry throws and ends in the catch.
            var (zertifikat, schluessel, kette) = OeffneP12(File.ReadAllBytes(pathP12), kennwort);
            // Without a .p7c file the certificate and chain from the PKCS#12 are used unchanged.
            if (File.Exists(pathP7c))
            {
                var antwort = LeseZertifikate(pathP7c);
                // A reply certificate with the same public key replaces the PKCS#12 certificate,
                // which stays in use when none matches.
                zertifikat = antwort.FirstOrDefault(z => z.GetPublicKey().Equals(zertifikat.GetPublicKey())) ?? zertifikat;
                // Reply certificates come first, then the PKCS#12 chain; duplicates are dropped
                // later in NeuerEintrag.
                kette = antwort.Concat(kette).ToList();
            }

            // Removes the leaf from the chain before building the entry, so it is not stored
            // twice.
            var eintrag = NeuerEintrag(zertifikat, schluessel, kette.Where(z => !z.Equals(zertifikat)), kennwort);
            AendereEintraege(GetSecurePath(certificatePath), eintraege =>
            {
                // An existing entry with the same certificate serial is replaced rather than
                // duplicated.
                eintraege.RemoveAll(e => e.Serial == eintrag.Serial);
                eintraege.Add(eintrag);
            });

            // The result now depends only on the key list import; the certificate entry written
            // above stays even if that import fails.
            return ImportKeyFile(certificatePath, keyFile, out err);
        }
        catch (Exception ex)
        {
            err = $"Das Zertifikat der ID \"{identifier}\" kann nicht übernommen werden! {ex.Message}";
            return false;
        }
    }

    public bool ImportKeyFile(string securePath, string keyFile, out string err)
    {
        err = string.Empty;
        try
        {
            // URLs are passed on as given; local paths are made absolute, relative to the current
            // working directory.
            string quelle = UrlPathHelper.DetectInputType(keyFile) == UrlPathHelper.InputType.Url ? keyFile : Path.GetFullPath(keyFile);
            Response antwort = new KeyListProvider(GetSecurePath(securePath)).ImportCertificateList(quelle);
            if (!antwort.Success)
            {
                // Falls back to a generic message when the provider reports failure without an
                // error text.
                err = antwort.Error ?? $"Die Schlüsselliste \"{keyFile}\" kann nicht importiert werden!";
            }

            return antwort.Success;
        }
        catch (Exception ex)
        {
            err = $"Die Schlüsselliste \"{keyFile}\" kann nicht importiert werden! {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Schreibt Zertifikat und privaten Schlüssel als {identifier}.p12 (mit dem Kennwort geschützt) in den CertRpls-Pfad.
    /// </summary>
    public bool CreatePrivateKeyFile(string securePath, string serial, string identifier, SecureString password, out string err)
    {
        err = string.Empty;
        try
        {
            // A non-empty serial selects the certificate by serial; otherwise the newest
            // certificate for the identifier is taken.
            var eintrag = EigenesZertifikat(GetSecurePath(securePath), serial, identifier);
            if (eintrag == null)
            {
                err = $"Zu der ID \"{identifier}\" ist kein eigenes Zertifikat vorhanden!";
                return false;
            }

            // Compares with the password stored in the entry, which is also the password
            // protecting the PKCS#12 written below.
            if (eintrag.Password != Kennwort(password))
            {
                err = "Das Kennwort des Zertifikats ist nicht korrekt!";
                return false;
            }

            string pfad = GetCertRplsPath(securePath);
            Directory.CreateDirectory(pfad);
            // Writes the stored PKCS#12 bytes unchanged, so the file opens with the same password
            // that was checked above.
            File.WriteAllBytes(Path.Combine(pfad, identifier + ".p12"), eintrag.CertificateBytes);
            return true;
        }
        catch (Exception ex)
        {
            err = $"Die Schlüsseldatei für \"{identifier}\" kann nicht erstellt werden! {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Löscht das Zertifikat mit der Seriennummer aus der Schlüsselliste; eigene Schlüssel bleiben.
    /// </summary>
    public void DeleteCertificate(string securePath, string serial, out string err)
    {
        err = string.Empty;
        try
        {
            // Only the key-list folder is searched; own certificates in the entry list are not
            // touched.
            string ordner = Path.Combine(GetSecurePath(securePath), KeyListConstants.CertFilesSubDirectory);
            if (!Directory.Exists(ordner))
            {
                // A missing folder counts as nothing to delete and leaves err empty.
                return;
            }

            // The "*_*" pattern guarantees at least one underscore, so index 1 exists: a file
            // named A_B_C gives B, which is compared with serial case-insensitively.
            foreach (string datei in Directory.GetFiles(ordner, "*_*"))
            {
                if (string.Equals(Path.GetFileName(datei).Split('_')[1], serial, StringComparison.OrdinalIgnoreCase))
                {
                    File.Delete(datei);
                }
            }
        }
        catch (Exception ex)
        {
            // Files deleted before the failure stay deleted; err then holds the message.
            err = $"Das Zertifikat \"{serial}\" kann nicht gelöscht werden! {ex.Message}";
        }
    }
    #endregion

    #region Zertifikatsspeicher
    /// <summary>
    /// Returns own certificates first, then every key-list file; on an error the entries read so
    /// far are still returned together with err.
    /// </summary>
    public List<ZertifikatsDetails> GetCertificateStore(string securePath, out string err)
    {
        err = string.Empty;
        var liste = new List<ZertifikatsDetails>();
        try
        {
            string speicher = GetSecurePath(securePath);
            foreach (var eintrag in LadeEintraege(speicher).Where(e => !e.IsCertRequest))
            {
                // Open requests are skipped because they hold only an encrypted PKCS#8 key, which
                // Details could not open as PKCS#12.
                liste.Add(Details(eintrag));
            }

            string ordner = Path.Combine(speicher, KeyListConstants.CertFilesSubDirectory);
            if (Directory.Exists(ordner))
            {
                foreach (string datei in Directory.GetFiles(ordner, "*_*"))
                {
                    liste.Add(Details(File.ReadAllBytes(datei), false));
                }
            }
        }
        catch (Exception ex)
        {
            err = $"Der Zertifikatsspeicher \"{securePath}\" kann nicht gelesen werden! {ex.Message}";
        }

        return liste;
    }

    public ZertifikatsDetails GetCertificateDetailsFromId(string securePath, string id, out string err)
    {
        err = string.Empty;
        try
        {
            // Sorted newest first by ValidFrom; for requests that is their creation time.
            var eintraege = LadeEintraege(GetSecurePath(securePath)).Where(e => e.Identifier == OhnePraefix(id)).OrderByDescending(e => e.ValidFrom).ToList();
            var eintrag = eintraege.FirstOrDefault(e => !e.IsCertRequest);
            if (eintrag != null)
            {
                return Details(eintrag);
            }

            // Ein offener Antrag hat noch kein Zertifikat: die Angaben des Antrags, ohne Seriennummer und Gültigkeit.
            var antrag = eintraege.FirstOrDefault(e => e.IsCertRequest);
            // Returns null when the store holds nothing for the ID; the status of a request stays
            // marked as reply not yet imported.
            return antrag == null ? null : new ZertifikatsDetails { Id = antrag.Identifier, Institution = antrag.Organisation ?? string.Empty, Ansprechpartner = antrag.ResponsiblePerson ?? string.Empty,
                KeyBitLength = antrag.KeyLength, CertificateStatus = Crypt.CertificateStatus.ZertifizierungsAntwortNichtEingelesen };
        }
        catch (Exception ex)
        {
            err = $"Das Zertifikat der ID \"{id}\" kann nicht gelesen werden! {ex.Message}";
            return null;
        }
    }

    public ZertifikatsDetails GetCertificateDetailsFromSerial(string securePath, string serial, out string err)
    {
        err = string.Empty;
        try
        {
            string speicher = GetSecurePath(securePath);
            // Own certificates are searched before the key list, so an own certificate wins when
            // both hold the same serial.
            var eintrag = EigenesZertifikat(speicher, serial, null);
            if (eintrag != null)
            {
                return Details(eintrag);
            }

            byte[] zertifikat = new KeyListProvider(speicher).GetCertificateBySerial(serial);
            // Key-list certificates are reported as not own; null means the serial is found in
            // neither place.
            return zertifikat == null ? null : Details(zertifikat, false);
        }
        catch (Exception ex)
        {
            err = $"Das Zertifikat \"{serial}\" kann nicht gelesen werden! {ex.Message}";
            return null;
        }
    }

    /// <summary>
    /// Unbekannt, wenn der Speicher nichts zur ID hält.
    /// </summary>
    public CertificateStatus GetCertificateStatusFromId(string securePath, string id, out string err)
    {
        err = string.Empty;
        try
        {
            var eintraege = LadeEintraege(GetSecurePath(securePath)).Where(e => e.Identifier == OhnePraefix(id)).ToList();
            // Prefers the newest completed certificate; without one, the first entry is taken,
            // which can only be an open request.
            var eintrag = eintraege.Where(e => !e.IsCertRequest).OrderByDescending(e => e.ValidFrom).FirstOrDefault() ?? eintraege.FirstOrDefault();
            return eintrag == null ? CertificateStatus.Unbekannt : Status(eintrag);
        }
        catch (Exception ex)
        {
            err = $"Der Status des Zertifikats der ID \"{id}\" kann nicht ermittelt werden! {ex.Message}";
            return CertificateStatus.Unbekannt;
        }
    }

    public CertificateStatus GetCertificateStatusFromSerial(string securePath, string serial, out string err)
    {
        err = string.Empty;
        try
        {
            string speicher = GetSecurePath(securePath);
            // Also matches open requests, whose Serial is the public-key hash, so that hash
            // reports the reply-not-imported status.
            var eintrag = LadeEintraege(speicher).FirstOrDefault(e => string.Equals(e.Serial, serial, StringComparison.OrdinalIgnoreCase));
            if (eintrag != null)
            {
                return Status(eintrag);
            }

            byte[] zertifikat = new KeyListProvider(speicher).GetCertificateBySerial(serial);
            if (zertifikat == null)
            {
                return CertificateStatus.Unbekannt;
            }

            // Key-list certificates have no private key, so only their validity period sets the
            // status.
            return new X509CertificateParser().ReadCertificate(zertifikat).IsValidNow ? CertificateStatus.FertigKonfiguriert : CertificateStatus.Abgelaufen;
        }
        catch (Exception ex)
        {
            err = $"Der Status des Zertifikats \"{serial}\" kann nicht ermittelt werden! {ex.Message}";
            return CertificateStatus.Unbekannt;
        }
    }
    #endregion

    #region Ver- und Entschlüsseln
    /// <summary>
    /// Signiert die Datei mit dem neuesten gültigen Schlüssel des Absenders und verschlüsselt sie für das
    /// neueste gültige Zertifikat des Empfängers. file und fileEncrypted dürfen gleich sein.
    /// </summary>
    public bool FileEncrypt(string securePath, string file, string fileEncrypted, string receiver, string signer, out string err)
    {
        err = string.Empty;
        try
        {
            string speicher = GetSecurePath(securePath);
            // The sender must be a completed entry with its private key present and valid now; the
            // newest by ValidFrom is used.
            var absender = LadeEintraege(speicher)
                .Where(e => !e.IsCertRequest && e.PrivateKeyAvailable && e.IsValidNow && e.Identifier == OhnePraefix(signer))
                .OrderByDescending(e => e.ValidFrom).FirstOrDefault();
            if (absender == null)
            {
                err = $"Für den Absender \"{signer}\" ist kein gültiger privater Schlüssel vorhanden!";
                return false;
            }

            // Checked before any output is written, so a missing recipient certificate leaves both
            // files untouched.
            X509Certificate empfaenger = EmpfaengerZertifikat(speicher, receiver);
            if (empfaenger == null)
            {
                err = $"Für den Empfänger \"{receiver}\" ist kein gültiges Zertifikat vorhanden!";
                return false;
            }

            // Reopens the sender's PKCS#12 with the stored password to get the key and chain for
            // the signature.
            var (zertifikat, schluessel, kette) = OeffneP12(absender.CertificateBytes, absender.Password);
            byte[] signiert;
            using (var ausgabe = new MemoryStream())
            {
                var signatur = new CmsSignedDataStreamGenerator();
                // PSS is chosen from the signature algorithm of the sender's own certificate, not
                // from the entry's Algorithm text.
                if (zertifikat.SigAlgOid == PkcsObjectIdentifiers.IdRsassaPss.Id)
                    signatur.AddSigner(schluessel, zertifikat, CmsSignedGenerator.EncryptionRsaPss, CmsSignedGenerator.DigestSha256);
                else
                    signatur.AddSigner(schluessel, zertifikat, CmsSignedGenerator.DigestSha256);
                // The whole chain is embedded so the recipient can find the signer certificate
                // inside the message, as Entschluessele does.
                signatur.AddCertificates(CollectionUtilities.CreateStore(kette));
                signatur.UseDerForCerts = true;
                // The true flag encapsulates the content, so the signed structure carries the file
                // itself and decryption can unpack it.
                using (var signaturStrom = signatur.Open(ausgabe, true))
                using (var eingabe = File.OpenRead(file))
                {
                    eingabe.CopyTo(signaturStrom);
                }

                // The whole signed file is held in memory; this is what lets file and
                // fileEncrypted be the same path, since the source is fully read before
                // File.Create truncates it.
                signiert = ausgabe.ToArray();
            }

            // Wie CmsEncryptStream: ab 4096 Bit RSAES-OAEP (SHA-256), sonst RSA PKCS#1; Inhalt AES-256-CBC
            var umschlag = new CmsEnvelopedDataStreamGenerator();
            // The threshold is on the recipient's modulus bits: a 4096-bit key takes the OAEP
            // branch, a 2048-bit key the other.
            if (((RsaKeyParameters)empfaenger.GetPublicKey()).Modulus.BitLength > 4000)
                umschlag.AddRecipientInfoGenerator(new KeyTransRecipientInfoGenerator(empfaenger, new Asn1KeyWrapper("RSA/None/OAEPWITHSHA256ANDMGF1PADDING", empfaenger)));
            else
                umschlag.AddKeyTransRecipient(empfaenger);
            // GetFullPath makes the directory lookup work for a bare file name, whose directory
            // would otherwise be empty.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileEncrypted)));
            using (var ausgabe = File.Create(fileEncrypted))
            using (var umschlagStrom = umschlag.Open(ausgabe, CmsEnvelopedGenerator.Aes256Cbc))
            {
                umschlagStrom.Write(signiert, 0, signiert.Length);
            }

            // Wie CryptasHealth50.VerschluesseleDatei (Verarbeiten hält die Sicherungskopien .SICH und .SICH.AUF).
            ErsetzeQuelldatei(file, fileEncrypted);

            return true;
        }
        catch (Exception ex)
        {
            err = $"Die Datei \"{file}\" kann nicht verschlüsselt werden! {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Die Aufrufer übergeben zuerst die verschlüsselte Datei, dann die Zieldatei.
    /// </summary>
    public bool FileDecrypt(string securePath, string fileDecrypted, string file, ICryptProtokollierung cryptProtokollierung, out string err)
    {
        // The parameters are renamed to match the order callers use, so fileDecrypted is the input
        // and file the output.
        string verschluesselteDatei = fileDecrypted;
        string zielDatei = file;
        err = string.Empty;
        try
        {
            // Decryption finishes fully in memory before the target is written, so input and
            // output may be the same path.
            byte[] inhalt = Entschluessele(GetSecurePath(securePath), verschluesselteDatei, out _);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(zielDatei)));
            File.WriteAllBytes(zielDatei, inhalt);
            // Wie CryptasHealth50.EntschluessleDatei (Verarbeiten hält die Sicherungskopie .SICH).
            ErsetzeQuelldatei(verschluesselteDatei, zielDatei);
            // Logged only after the file was written and the source replaced; a null logger skips
            // logging.
            cryptProtokollierung?.ProtokolliereEntschluesseln(DateTime.Now, zielDatei);
            return true;
        }
        catch (Exception ex)
        {
            err = $"Die Datei \"{verschluesselteDatei}\" kann nicht entschlüsselt werden! {ex.Message}";
            return false;
        }
    }

    public bool IsEncrypted(string securePath, string path, out string err)
    {
        err = string.Empty;
        byte[] daten;
        try
        {
            // InvalidDataException is read as not CMS, returning false without an error; other
            // read errors also return false but set err.
            daten = DakotaCmsAnalyzer.ReadCmsData(path);
        }
        catch (InvalidDataException)
        {
            return false;
        }
        catch (Exception ex)
        {
            err = $"Die Datei \"{path}\" kann nicht gelesen werden! {ex.Message}";
            return false;
        }

        try
        {
            // Only enveloped data counts as encrypted; signed-only or other CMS content, and
            // unparsable data, give false.
            return Org.BouncyCastle.Asn1.Cms.ContentInfo.GetInstance(Asn1Object.FromByteArray(daten)).ContentType.Equals(Org.BouncyCastle.Asn1.Cms.CmsObjectIdentifiers.EnvelopedData);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Die Seriennummer des eigenen Zertifikats, für das die Datei verschlüsselt ist; sonst die des ersten Empfängers.
    /// </summary>
    public string GetSerialNumberFromFile(string securePath, string fileEncrypted, out string err)
    {
        err = string.Empty;
        try
        {
            // Serials of all recipients of the file, in the order the analyzer returns them.
            var seriennummern = DakotaCmsAnalyzer.GetSerialNumbersFromFile(fileEncrypted).ToList();
            var eigene = LadeEintraege(GetSecurePath(securePath)).Where(e => !e.IsCertRequest).Select(e => e.Serial).ToList();
            // Example: recipients [A, B] with own serial b gives B, compared case-insensitively;
            // with no own match, A.
            string seriennummer = seriennummern.FirstOrDefault(s => eigene.Contains(s, StringComparer.OrdinalIgnoreCase)) ?? seriennummern.FirstOrDefault();
            if (seriennummer == null)
            {
                // Without any recipient serial, null is returned and err explains why.
                err = $"In der Datei \"{fileEncrypted}\" ist keine Seriennummer enthalten!";
            }

            return seriennummer;
        }
        catch (Exception ex)
        {
            err = $"Die Seriennummer der Datei \"{fileEncrypted}\" kann nicht ermittelt werden! {ex.Message}";
            return null;
        }
    }

    /// <summary>
    /// Die ID (BN/IK ohne Präfix) aus dem Zertifikat des Unterzeichners.
    /// </summary>
    public string GetSenderIdFromFile(string securePath, string fileEncrypted, out string err)
    {
        err = string.Empty;
        try
        {
            // The file must be decryptable with an own key, since the signer is read from the
            // decrypted content.
            Entschluessele(GetSecurePath(securePath), fileEncrypted, out X509Certificate unterzeichner);
            if (unterzeichner == null)
            {
                err = $"Die Datei \"{fileEncrypted}\" ist nicht signiert; der Absender kann nicht ermittelt werden!";
                return string.Empty;
            }

            // The ID comes from the certificate info extraction and is returned without prefix.
            return Info(unterzeichner).Identifier;
        }
        catch (Exception ex)
        {
            err = $"Der Absender der Datei \"{fileEncrypted}\" kann nicht ermittelt werden! {ex.Message}";
            return string.Empty;
        }
    }
    #endregion

    #region private
    /// <summary>
    /// Converts the SecureString to a plain string through NetworkCredential; a null result becomes
    /// empty.
    /// </summary>
    private static string Kennwort(SecureString password) => new NetworkCredential(string.Empty, password).Password ?? string.Empty;

    private static string TrustCenter(bool istBn) => istBn ? "SOLRATIA TrustCenter fuer Arbeitgeber" : "SOLRATIA TrustCenter fuer sonstige Leistungserbringer";

    /// <summary>
    /// Die Quelldatei ist nach dem Ver- oder Entschlüsseln weg, ihre AUF-Datei liegt bei der Zieldatei; nichts, wenn beide dieselbe Datei sind.
    /// </summary>
    private static void ErsetzeQuelldatei(string quelle, string ziel)
    {
        // Comparison of full paths ignores case, so relative and absolute spellings of the same
        // file are detected as equal.
        if (string.Equals(Path.GetFullPath(quelle), Path.GetFullPath(ziel), StringComparison.OrdinalIgnoreCase))
            return;
        File.Delete(quelle);
        // The companion .AUF file, when present, is copied next to the target, overwriting one
        // already there, and then removed at the source.
        if (File.Exists(quelle + ".AUF"))
            File.Copy(quelle + ".AUF", ziel + ".AUF", true);
        File.Delete(quelle + ".AUF");
    }

    /// <summary>
    /// "BN12345678" / "IK123456789" → ohne Präfix.
    /// </summary>
    private static string OhnePraefix(string id)
    {
        id = (id ?? string.Empty).Trim().ToUpperInvariant();
        // Example: " bn12345678 " becomes "BN12345678", ten characters with BN, so "12345678";
        // "IK12345" is too short for the IK rule and is returned as it is, uppercased.
        return (id.Length == 10 && id.StartsWith("BN")) || (id.Length == 11 && id.StartsWith("IK")) ? id.Substring(2) : id;
    }

    /// <summary>
    /// Converts the BouncyCastle certificate to a .NET certificate so the info extraction can read
    /// identifier, serial, dates and algorithm.
    /// </summary>
    private static CertificateObject Info(X509Certificate zertifikat) => new X509Certificate2(zertifikat.GetEncoded()).ExtractCertificateInfo();

    /// <summary>
    /// Checks run in order: open request first, then missing private key, then validity; an open
    /// request never reaches the validity test.
    /// </summary>
    private static CertificateStatus Status(PrivateCertItem eintrag)
    {
        if (eintrag.IsCertRequest) return CertificateStatus.ZertifizierungsAntwortNichtEingelesen;
        if (!eintrag.PrivateKeyAvailable) return CertificateStatus.KeinPrivaterSchluessel;
        return eintrag.IsValidNow ? CertificateStatus.FertigKonfiguriert : CertificateStatus.Abgelaufen;
    }

    private static IList<X509Certificate> LeseZertifikate(string datei)
    {
        byte[] daten = File.ReadAllBytes(datei);
        // A first byte of 0x30 marks DER and "-----BEGIN" marks PEM; anything else is passed
        // through ReadCmsData first. An empty file counts as not base64.
        bool base64 = daten.Length > 0 && daten[0] != 0x30 && !Encoding.ASCII.GetString(daten).Contains("-----BEGIN");
        return new X509CertificateParser().ReadCertificates(base64 ? DakotaCmsAnalyzer.ReadCmsData(datei) : daten);
    }

    private static (X509Certificate Zertifikat, AsymmetricKeyParameter Schluessel, List<X509Certificate> Kette) OeffneP12(byte[] p12, string kennwort)
    {
        var store = new Pkcs12StoreBuilder().Build();
        using (var strom = new MemoryStream(p12))
        {
            store.Load(strom, kennwort.ToCharArray());
        }

        // Takes the first alias holding a private key; a PKCS#12 without one makes First throw.
        string alias = store.Aliases.First(store.IsKeyEntry);
        return (store.GetCertificate(alias).Certificate, store.GetKey(alias).Key, store.GetCertificateChain(alias).Select(e => e.Certificate).ToList());
    }

    /// <summary>
    /// Eintrag für ein eigenes Zertifikat: PKCS#12 mit Schlüssel und Kette, geschützt mit dem Kennwort des Benutzers.
    /// </summary>
    private static PrivateCertItem NeuerEintrag(X509Certificate zertifikat, AsymmetricKeyParameter schluessel, IEnumerable<X509Certificate> kette, string kennwort)
    {
        var info = Info(zertifikat);
        var store = new Pkcs12StoreBuilder().Build();
        // Leaf certificate first, then the chain without the leaf and without duplicates, as the
        // PKCS#12 chain order expects.
        var eintraege = new[] { zertifikat }.Concat(kette.Where(z => !z.Equals(zertifikat)).Distinct()).Select(z => new X509CertificateEntry(z)).ToArray();
        // The key entry's alias is the certificate's identifier.
        store.SetKeyEntry(info.Identifier, new AsymmetricKeyEntry(schluessel), eintraege);
        using var strom = new MemoryStream();
        // Protected with the user's password, which is also stored in the entry so later calls can
        // reopen it without asking.
        store.Save(strom, kennwort.ToCharArray(), new SecureRandom());
        return new PrivateCertItem
        {
            Identifier = info.Identifier,
            IdentifierType = info.IdentifierType,
            Organisation = info.Organisation,
            ResponsiblePerson = info.ResponsiblePerson,
            TrustCenter = info.TrustCenter,
            Serial = info.Serial,
            ValidFrom = info.ValidFrom,
            ValidUntil = info.ValidUntil,
            Algorithm = info.Algorithm,
            KeyLength = info.KeyLength,
            CertificateBytes = strom.ToArray(),
            Password = kennwort,
            PrivateKeyAvailable = true,
            IsCertRequest = false
        };
    }

    /// <summary>
    /// Neuestes eigenes Zertifikat zur Seriennummer (falls angegeben), sonst zur ID.
    /// </summary>
    private static PrivateCertItem EigenesZertifikat(string speicher, string serial, string id)
    {
        // Open requests are excluded; with a serial the identifier is ignored, and newest
        // ValidFrom wins among matches.
        return LadeEintraege(speicher)
            .Where(e => !e.IsCertRequest)
            .Where(e => !string.IsNullOrWhiteSpace(serial) ? string.Equals(e.Serial, serial, StringComparison.OrdinalIgnoreCase) : e.Identifier == OhnePraefix(id))
            .OrderByDescending(e => e.ValidFrom)
            .FirstOrDefault();
    }

    /// <summary>
    /// Neuestes gültiges Zertifikat des Empfängers aus der Schlüsselliste oder den eigenen Zertifikaten.
    /// </summary>
    private static X509Certificate EmpfaengerZertifikat(string speicher, string receiver)
    {
        string id = OhnePraefix(receiver);
        var parser = new X509CertificateParser();
        // The key list may return null for an unknown ID, which is treated as no certificates.
        var zertifikate = (new KeyListProvider(speicher).GetCertificatesByIdentifier(id) ?? new List<byte[]>()).Select(parser.ReadCertificate).ToList();
        // Own certificates for the same ID are also candidates, so a file can be encrypted for
        // oneself.
        foreach (var eintrag in LadeEintraege(speicher).Where(e => !e.IsCertRequest && e.Identifier == id))
        {
            zertifikate.Add(OeffneP12(eintrag.CertificateBytes, eintrag.Password).Zertifikat);
        }

        // Among certificates valid now, the one with the latest NotBefore wins; null when none is
        // valid.
        return zertifikate.Where(z => z.IsValidNow).OrderByDescending(z => z.NotBefore).FirstOrDefault();
    }

    /// <summary>
    /// Entschlüsselt mit dem passenden eigenen Schlüssel; ist der Inhalt signiert, wird die Signatur geprüft
    /// (ungültig: Ausnahme) und der Inhalt ausgepackt. unterzeichner = null, wenn der Inhalt nicht signiert ist.
    /// </summary>
    private static byte[] Entschluessele(string speicher, string datei, out X509Certificate unterzeichner)
    {
        var umschlag = new CmsEnvelopedData(DakotaCmsAnalyzer.ReadCmsData(datei));
        var empfaenger = umschlag.GetRecipientInfos().GetRecipients();
        byte[] inhalt = null;
        // Every completed own entry with a private key is tried; each needs its PKCS#12 to open
        // with the stored password, or an exception ends the decryption.
        foreach (var eintrag in LadeEintraege(speicher).Where(e => !e.IsCertRequest && e.PrivateKeyAvailable))
        {
            var (zertifikat, schluessel, _) = OeffneP12(eintrag.CertificateBytes, eintrag.Password);
            // A key matches when a recipient ID of the message identifies its certificate; the
            // first such entry decrypts the content.
            var passend = empfaenger.FirstOrDefault(r => r.RecipientID.Match(zertifikat));
            if (passend != null)
            {
                inhalt = passend.GetContent(schluessel);
                break;
            }
        }

        if (inhalt == null)
        {
            throw new InvalidOperationException("Die Datei ist für keines der eigenen Zertifikate verschlüsselt.");
        }

        CmsSignedData signiert;
        try
        {
            // If the decrypted bytes do not parse as signed data, they are treated as the payload
            // itself.
            signiert = new CmsSignedData(inhalt);
        }
        catch (Exception)
        {
            // nicht signiert: der entschlüsselte Inhalt ist die Nutzdatei
            unterzeichner = null;
            return inhalt;
        }

        unterzeichner = null;
        var zertifikate = signiert.GetCertificates();
        // Every signer must verify, or the whole call fails; with several signers, the last one's
        // certificate is returned.
        foreach (SignerInformation signatur in signiert.GetSignerInfos().GetSigners())
        {
            // The signer certificate is looked up only among certificates carried in the signed
            // message.
            var zertifikat = zertifikate.EnumerateMatches(signatur.SignerID).FirstOrDefault();
            if (zertifikat == null || !signatur.Verify(zertifikat))
            {
                throw new CmsException("Die Signatur der Datei ist ungültig.");
            }

            unterzeichner = zertifikat;
        }

        using var nutzdaten = new MemoryStream();
        // Writes the encapsulated content, i.e. the original file, without the signature wrapper.
        signiert.SignedContent.Write(nutzdaten);
        return nutzdaten.ToArray();
    }

    private static ZertifikatsDetails Details(PrivateCertItem eintrag)
    {
        // Details are read from the certificate inside the stored PKCS#12, reopened with the
        // entry's password.
        var details = Details(OeffneP12(eintrag.CertificateBytes, eintrag.Password).Zertifikat.GetEncoded(), true);
        if (!eintrag.PrivateKeyAvailable)
        {
            // Overrides the validity-based status when the entry holds no private key.
            details.CertificateStatus = Crypt.CertificateStatus.KeinPrivaterSchluessel;
        }

        return details;
    }

    private static ZertifikatsDetails Details(byte[] zertifikat, bool eigenes)
    {
        var bc = new X509CertificateParser().ReadCertificate(zertifikat);
        var info = Info(bc);
        return new ZertifikatsDetails
        {
            Id = info.Identifier,
            SerienNummer = info.Serial,
            Institution = info.Organisation ?? string.Empty,
            Ansprechpartner = info.ResponsiblePerson ?? string.Empty,
            CertificateData = Convert.ToBase64String(zertifikat),
            GueltigVon = info.ValidFrom,
            GueltigBis = info.ValidUntil,
            Signaturalgorithmus = info.Algorithm switch
            {
                "RSASSA-PSS" => Crypt.SignatureAlgorithm.RSASSA_PSS,
                "sha256RSA" => Crypt.SignatureAlgorithm.Sha256,
                _ when info.Algorithm != null && info.Algorithm.Replace("-", string.Empty).ToUpperInvariant().StartsWith("SHA1") => Crypt.SignatureAlgorithm.Sha1,
                _ => Crypt.SignatureAlgorithm.Unbekannt
            },
            CertificateStatus = info.IsValidNow ? Crypt.CertificateStatus.FertigKonfiguriert : Crypt.CertificateStatus.Abgelaufen,
            KeyBitLength = info.KeyLength,
            IsRootCertificate = bc.GetBasicConstraints() >= 0
        };
    }

    private static List<PrivateCertItem> LadeEintraege(string speicher)
    {
        string datei = Path.Combine(speicher, SpeicherDatei);
        // No store file means an empty list, so reads on a fresh folder succeed.
        if (!File.Exists(datei))
        {
            return new List<PrivateCertItem>();
        }

        // Protected for the current Windows user only; another user's store fails to decrypt here
        // and the exception reaches the caller's catch.
        byte[] daten = ProtectedData.Unprotect(File.ReadAllBytes(datei), null, DataProtectionScope.CurrentUser);
        using var strom = new MemoryStream(daten);
        return (List<PrivateCertItem>)new DataContractSerializer(typeof(List<PrivateCertItem>)).ReadObject(strom);
    }

    private static void AendereEintraege(string speicher, Action<List<PrivateCertItem>> aenderung)
    {
        // Load, change and save happen under one lock, so concurrent writers in this process
        // cannot lose each other's changes.
        lock (SpeicherSperre)
        {
            var eintraege = LadeEintraege(speicher);
            aenderung(eintraege);
            // Creates the folder before the first save; LadeEintraege has already returned an
            // empty list if it was missing.
            Directory.CreateDirectory(speicher);
            using var strom = new MemoryStream();
            new DataContractSerializer(typeof(List<PrivateCertItem>)).WriteObject(strom, eintraege);
            // The whole list is rewritten and protected again on each change; an exception in the
            // change delegate leaves the file untouched.
            File.WriteAllBytes(Path.Combine(speicher, SpeicherDatei), ProtectedData.Protect(strom.ToArray(), null, DataProtectionScope.CurrentUser));
        }
    }
    #endregion
}
