// Stand-in for the order handling of the SOLRATIA trust centre's OSTC server (not available): reads the
// eXTra messages that 008 Ostc writes (application, confirmation, certificate collection) with 008's own
// classes, keeps each order in the folder "Auftraege\<order number>" (application, PKCS#10 request,
// confirmation, certificate) and answers with the eXTra response that 008 Ostc.VerarbeiteResponse reads.
// Codes: 10 first / 11 follow-up application accepted, 20 done, 21 in progress, 90 not decryptable,
// 95 wrong input data, 96 message not processable.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using SOLRATIA.dakota.Ostc.Extra;

namespace SOLRATIA.dakota.OstcServer
{
    /// <summary>
    /// Bearbeitet die OSTC-Nachrichten und verwaltet die Aufträge.
    /// </summary>
    internal class TrustCenter
    {
        private const string Gewicht = "http://www.extra-standard.de/weight/";

        private static readonly string[] IdElemente = { "BNR", "IK", "ZNR", "ANR" };

        private readonly TestCa ca;
        private readonly string auftragsVerzeichnis;
        private readonly string name;

        public TrustCenter(TestCa ca, string auftragsVerzeichnis, string name)
        {
            this.ca = ca;
            this.auftragsVerzeichnis = auftragsVerzeichnis;
            this.name = name;
            Directory.CreateDirectory(auftragsVerzeichnis);
        }

        /// <summary>
        /// Zertifizierungsantrag (Erst- oder Folgeantrag, der Folgeantrag verschlüsselt) annehmen: Antwort mit
        /// der Auftragsnummer.
        /// </summary>
        public byte[] AntragSenden(byte[] nachricht)
        {
            var anfrage = Lese<AntragRequest>(nachricht);
            var kopf = anfrage.TransportHeader;

            byte[] antragsDatei = System.Convert.FromBase64String(anfrage.TransportBody.Data.Base64CharSequence);
            if (anfrage.TransportPlugInsRequest != null || (antragsDatei.Length > 0 && antragsDatei[0] == 0x30))
            {
                try
                {
                    antragsDatei = ca.Entschluessele(antragsDatei);
                }
                catch (System.Exception ex)
                {
                    return Antwort<AuftragResponse>(kopf, "Auftragsnummer", string.Empty, "90", "Die Antragsdaten koennen nicht entschluesselt werden: " + ex.Message);
                }
            }

            XDocument dokument = XDocument.Load(new MemoryStream(antragsDatei));
            bool istFolgeantrag = dokument.Root?.Element("Folgeantrag") != null;
            OstcAntragBase antrag = istFolgeantrag
                ? Lese<Folgeantrag>(antragsDatei).Antrag
                : Lese<Erstantrag>(antragsDatei).Antrag;

            string id = OhnePraefix(antrag.Antragsteller?.Id);
            Pkcs10CertificationRequest zertifikatsAnfrage;
            try
            {
                zertifikatsAnfrage = new Pkcs10CertificationRequest(System.Convert.FromBase64String(antrag.Antragsinfo.RequestSchluessel));
                if (!zertifikatsAnfrage.Verify())
                {
                    return Antwort<AuftragResponse>(kopf, "Auftragsnummer", string.Empty, "95", "Die Signatur der Zertifizierungsanfrage ist ungueltig");
                }
            }
            catch (System.Exception ex)
            {
                return Antwort<AuftragResponse>(kopf, "Auftragsnummer", string.Empty, "95", "Die Zertifizierungsanfrage kann nicht gelesen werden: " + ex.Message);
            }

            string anfrageId = AnfrageId(zertifikatsAnfrage, out _);
            if (string.IsNullOrEmpty(id) || anfrageId != id)
            {
                return Antwort<AuftragResponse>(kopf, "Auftragsnummer", string.Empty, "95", $"Die ID des Antragstellers \"{id}\" passt nicht zur Zertifizierungsanfrage \"{anfrageId}\"");
            }

            string nummer = NeueAuftragsNummer();
            string verzeichnis = Path.Combine(auftragsVerzeichnis, nummer);
            Directory.CreateDirectory(verzeichnis);
            File.WriteAllBytes(Path.Combine(verzeichnis, "Antrag.xml"), antragsDatei);
            File.WriteAllBytes(Path.Combine(verzeichnis, "Anfrage.p10"), zertifikatsAnfrage.GetEncoded());
            System.Console.WriteLine($"{(istFolgeantrag ? "Folgeantrag" : "Erstantrag")} von {id}: Auftrag {nummer}");

            return Antwort<AuftragResponse>(kopf, "Auftragsnummer", nummer, istFolgeantrag ? "11" : "10", "Der Zertifizierungsantrag wurde angenommen");
        }

        /// <summary>
        /// Auftragsbestätigung: Auftragsnummer, ID und Hashwert des öffentlichen Schlüssels müssen zum Antrag passen.
        /// </summary>
        public byte[] AntragBestaetigen(byte[] nachricht)
        {
            var anfrage = Lese<AuftragRequest>(nachricht);
            var kopf = anfrage.TransportHeader;
            byte[] auftragsDatei = System.Convert.FromBase64String(anfrage.TransportBody.Data.Base64CharSequence);
            var auftrag = Lese<AuftragsDaten>(auftragsDatei);

            if (!PruefeAuftrag(auftrag.Auftragsnummer, LeseId(auftragsDatei), out string verzeichnis, out Pkcs10CertificationRequest zertifikatsAnfrage, out string fehler))
            {
                return Antwort<AuftragResponse>(kopf, "Auftragsnummer", auftrag.Auftragsnummer, "96", fehler);
            }

            if (!HashPasst(zertifikatsAnfrage, auftrag.Hashcode))
            {
                return Antwort<AuftragResponse>(kopf, "Auftragsnummer", auftrag.Auftragsnummer, "95", "Der Hashwert passt nicht zum oeffentlichen Schluessel des Antrags");
            }

            string bestaetigung = Path.Combine(verzeichnis, "Bestaetigung.xml");
            if (File.Exists(bestaetigung))
            {
                return Antwort<AuftragResponse>(kopf, "Auftragsnummer", auftrag.Auftragsnummer, "96", "Auftragsbestaetigung liegt bereits vor");
            }

            File.WriteAllBytes(bestaetigung, auftragsDatei);
            System.Console.WriteLine($"Auftrag {auftrag.Auftragsnummer} bestaetigt");
            return Antwort<AuftragResponse>(kopf, "Auftragsbestätigung", auftrag.Auftragsnummer, "20", "Die Auftragsbestaetigung wurde angenommen");
        }

        /// <summary>
        /// Zertifizierungsantwort abholen: nach der Auftragsbestätigung wird das Zertifikat (einmal) ausgestellt und
        /// als .p7c (Base64) im TransportBody geliefert.
        /// </summary>
        public byte[] ZertifikatAbholen(byte[] nachricht)
        {
            var anfrage = Lese<SchluesselRequest>(nachricht);
            var kopf = anfrage.TransportHeader;
            byte[] schluesselDatei = System.Convert.FromBase64String(anfrage.TransportBody.Data.Base64CharSequence);
            var schluessel = Lese<SchluesselDaten>(schluesselDatei);

            if (!PruefeAuftrag(schluessel.Auftragsnummer, LeseId(schluesselDatei), out string verzeichnis, out Pkcs10CertificationRequest zertifikatsAnfrage, out string fehler))
            {
                return Antwort<SchluesselResponse>(kopf, "Auftragsnummer", schluessel.Auftragsnummer, "96", fehler);
            }

            if (!File.Exists(Path.Combine(verzeichnis, "Bestaetigung.xml")))
            {
                return Antwort<SchluesselResponse>(kopf, "Auftragsnummer", schluessel.Auftragsnummer, "21", "Zertifikatserstellung ist in Bearbeitung: die Auftragsbestaetigung liegt noch nicht vor");
            }

            string antwortDatei = Path.Combine(verzeichnis, "Zertifikat.p7c");
            if (!File.Exists(antwortDatei))
            {
                AnfrageId(zertifikatsAnfrage, out bool istBn);
                File.WriteAllBytes(antwortDatei, ca.StelleAus(zertifikatsAnfrage, istBn));
                System.Console.WriteLine($"Auftrag {schluessel.Auftragsnummer}: Zertifikat ausgestellt");
            }

            return Antwort<SchluesselResponse>(kopf, "Zertifikat", schluessel.Auftragsnummer, "20", "Das Zertifikat wurde erstellt",
                                                         System.Convert.ToBase64String(File.ReadAllBytes(antwortDatei)));
        }

        /// <summary>
        /// Sucht den Auftrag und prüft, ob er zur ID gehört.
        /// </summary>
        private bool PruefeAuftrag(string nummer, string id, out string verzeichnis, out Pkcs10CertificationRequest zertifikatsAnfrage, out string fehler)
        {
            zertifikatsAnfrage = null;
            fehler = string.Empty;
            verzeichnis = Path.Combine(auftragsVerzeichnis, Path.GetFileName(nummer ?? string.Empty));
            if (string.IsNullOrWhiteSpace(nummer) || !File.Exists(Path.Combine(verzeichnis, "Anfrage.p10")))
            {
                fehler = $"Die Auftragsnummer \"{nummer}\" ist nicht bekannt";
                return false;
            }

            zertifikatsAnfrage = new Pkcs10CertificationRequest(File.ReadAllBytes(Path.Combine(verzeichnis, "Anfrage.p10")));
            string anfrageId = AnfrageId(zertifikatsAnfrage, out _);
            if (OhnePraefix(id) != anfrageId)
            {
                fehler = $"Der Auftrag \"{nummer}\" gehoert nicht zur ID \"{id}\"";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hashwert (Hex, Leerzeichen erlaubt) des öffentlichen Schlüssels (SubjectPublicKeyInfo): SHA-256 oder SHA-1.
        /// </summary>
        private static bool HashPasst(Pkcs10CertificationRequest zertifikatsAnfrage, string hash)
        {
            string wert = new string((hash ?? string.Empty).Where(Uri.IsHexDigit).ToArray()).ToUpperInvariant();
            byte[] schluessel = zertifikatsAnfrage.GetCertificationRequestInfo().SubjectPublicKeyInfo.GetDerEncoded();
            return new[] { "SHA-256", "SHA-1" }.Any(alg => Hex.ToHexString(DigestUtilities.CalculateDigest(alg, schluessel)).ToUpperInvariant() == wert);
        }

        /// <summary>
        /// Die ID (ohne Präfix) aus der OU "BN…"/"IK…" der Zertifizierungsanfrage.
        /// </summary>
        private static string AnfrageId(Pkcs10CertificationRequest zertifikatsAnfrage, out bool istBn)
        {
            string ou = zertifikatsAnfrage.GetCertificationRequestInfo().Subject.GetValueList(X509Name.OU)
                .FirstOrDefault(w => (w.StartsWith("BN") && w.Length == 10) || (w.StartsWith("IK") && w.Length == 11));
            istBn = ou?.StartsWith("BN") == true;
            return ou?.Substring(2) ?? string.Empty;
        }

        /// <summary>
        /// Die ID aus dem Element BNR, IK, ZNR oder ANR der Auftrags- oder Schlüsseldatei.
        /// </summary>
        private static string LeseId(byte[] datei)
        {
            XElement wurzel = XDocument.Load(new MemoryStream(datei)).Root;
            return wurzel?.Elements().FirstOrDefault(e => IdElemente.Contains(e.Name.LocalName))?.Value ?? string.Empty;
        }

        private static string OhnePraefix(string id)
        {
            id = (id ?? string.Empty).Trim().ToUpperInvariant();
            return (id.Length == 10 && id.StartsWith("BN")) || (id.Length == 11 && id.StartsWith("IK")) ? id.Substring(2) : id;
        }

        /// <summary>
        /// Datum und laufende Nummer des Tages, z.B. 202501310001.
        /// </summary>
        private string NeueAuftragsNummer()
        {
            string tag = System.DateTime.Now.ToString("yyyyMMdd");
            int laufendeNummer = Directory.GetDirectories(auftragsVerzeichnis, tag + "*").Length + 1;
            while (Directory.Exists(Path.Combine(auftragsVerzeichnis, $"{tag}{laufendeNummer:D4}")))
            {
                laufendeNummer++;
            }

            return $"{tag}{laufendeNummer:D4}";
        }

        private static T Lese<T>(byte[] daten)
        {
            using var strom = new MemoryStream(daten);
            return (T)new XmlSerializer(typeof(T)).Deserialize(strom);
        }

        /// <summary>
        /// Antwort (AuftragResponse oder SchluesselResponse): Absender ist das TrustCenter (Empfänger der Anfrage),
        /// Empfänger der Absender der Anfrage; ein Report-Flag mit Code und Text.
        /// </summary>
        private byte[] Antwort<T>(TransportHeader anfrage, string klasse, string kennung, string code, string text, string daten = null) where T : new()
        {
            string gewicht = Gewicht + (code is "10" or "11" or "20" ? "INFO" : "ERROR");
            var kopf = new TransportHeaderResponse
            {
                Absender = new Sender { SenderId = new SenderReceiverId { Type = anfrage.Empfaenger.ReceiverId.Type, Id = anfrage.Empfaenger.ReceiverId.Id }, Name = name },
                Empfaenger = new Receiver { ReceiverId = new SenderReceiverId { Type = anfrage.Absender.SenderId.Type, Id = anfrage.Absender.SenderId.Id } },
                RequestDetails = anfrage.RequestDetails,
                ResponseDetails = new ResponseDetails
                {
                    ResponseId = new ResponseId { Class = klasse, Text = kennung ?? string.Empty },
                    TimeStamp = $"{System.DateTime.Now:yyyy-MM-ddTHH:mm:ss}",
                    Report = new Report { HighestWeight = gewicht, ReportFlags = new List<ReportFlag> { new() { Weight = gewicht, Code = code, Text = text } } }
                }
            };
            var rumpf = new TransportBody { Data = new Data { Base64CharSequence = daten ?? string.Empty } };
            if (code is not ("10" or "11" or "20"))
            {
                System.Console.WriteLine($"Antwort {code}: {text}");
            }

            object antwort;
            XmlSerializerNamespaces namensraeume;
            if (typeof(T) == typeof(SchluesselResponse))
            {
                var schluesselAntwort = new SchluesselResponse { TransportHeaderResponse = kopf, TransportBodyResponse = rumpf };
                (antwort, namensraeume) = (schluesselAntwort, schluesselAntwort.GetNameSpaces());
            }
            else
            {
                var auftragAntwort = new AuftragResponse { TransportHeaderResponse = kopf, TransportBodyResponse = rumpf };
                (antwort, namensraeume) = (auftragAntwort, auftragAntwort.GetNameSpaces());
            }

            using var strom = new MemoryStream();
            using (var schreiber = XmlWriter.Create(strom, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
            {
                new XmlSerializer(typeof(T)).Serialize(schreiber, antwort, namensraeume);
            }

            return strom.ToArray();
        }
    }
}
