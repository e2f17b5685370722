// Stand-in for the eXTra transfer server of the receiving offices: the handling of one request.
// - Transmission (Meldung, also the synchronous one): read with 010 ExtraGeneratorService.ParseStream,
//   plain or MTOM (multipart/related); every package's payload goes into the storage, the answer
//   (MeldungResponse) repeats each package with a report and a new response id (the receipt id).
// - Status query (DataRequest): answers with the open packages stored for the sender, filtered by the
//   ReceiverID/Procedure arguments and MaximumPackages, the payload inline in Base64.
// - Receipt (ConfirmationOfReceipt): books every listed response id; unknown ids give an ERROR report.
// Answers are built with 044 ExtraMeldung (isResponse=true) and 010 CreateXml; as CreateXml writes no
// ResponseDetails, these (response id, time, report) are added to every header as 010's parser reads
// them. Status query and receipt requests carry a body and a DataType that 010's parser only takes in
// answers, so their few header fields are read here directly.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Generator;
using SOLRATIA.ExtraGenerator.Http;

namespace ExtraServer
{
    internal sealed class ExtraDienst
    {
        private const int InstanzId = 99;

        private static readonly string[] Funktionen = { "meldung", "anfrage", "quittung" };

        private readonly Ablage ablage;

        private readonly ExtraGeneratorService generator = new ExtraGeneratorService(NullLogger<ExtraGeneratorService>.Instance, new HttpTransfer(NullLogger<HttpTransfer>.Instance), new CorrelationIdImp());

        public ExtraDienst(Ablage ablage)
        {
            this.ablage = ablage;
        }

        public void Bearbeite(HttpListenerContext context)
        {
            var pfad = context.Request.Url.AbsolutePath;
            byte[] antwort;
            try
            {
                if (context.Request.HttpMethod != "POST")
                    throw new InvalidOperationException("Erwartet wird ein POST mit einer eXTra-Anfrage.");

                var mtomFiles = new Dictionary<string, MulipartFile>();
                var xml = LiesAnfrage(context.Request, mtomFiles);
                var dokument = XDocument.Load(new MemoryStream(xml));
                var server = ServerAusPfad(pfad);

                if (Element(dokument, "DataRequest") != null)
                    antwort = Statusanfrage(dokument, server);
                else if (Element(dokument, "ConfirmationOfReceipt") != null)
                    antwort = Quittung(dokument, server);
                else
                    antwort = Meldung(dokument, server, mtomFiles);

                context.Response.StatusCode = 200;
                context.Response.ContentType = "text/xml; charset=utf-8";
            }
            catch (Exception ex)
            {
                Protokoll($"{pfad}: Fehler: {ex}");
                antwort = Encoding.UTF8.GetBytes(ex.Message);
                context.Response.StatusCode = 500;
                context.Response.ContentType = "text/plain; charset=utf-8";
            }

            context.Response.ContentLength64 = antwort.Length;
            context.Response.OutputStream.Write(antwort, 0, antwort.Length);
            context.Response.Close();
        }

        private byte[] Meldung(XDocument dokument, string server, Dictionary<string, MulipartFile> mtomFiles)
        {
            var profil = Profil(dokument);
            // 010 liest ein DataType nur in einer Antwort (mit Report); der DataType der Anfrage (DSRV) wird daher vor dem Lesen entfernt.
            dokument.Descendants().Where(e => e.Name.LocalName == "DataType").Remove();
            var stream = new MemoryStream();
            dokument.Save(stream);
            stream.Position = 0;
            var meldung = generator.ParseStream(stream, KomServer(server), false, mtomFiles);

            var antwort = new ExtraMeldung(KomServer(server), meldung.ExtraType == ExtraType.SyncMeldung, meldung.IsTestData, meldung.ReceiverId, meldung.SenderId, CharacterEncoding.U8, false, true, true, profil)
            {
                TrackingNummer = meldung.TrackingNummerRequest,
                Procedure = meldung.Procedure
            };
            var responseId = TrackingNumber.GetNumber(InstanzId, TrackingNumberType.TransportHeader);
            var berichte = new List<(string Id, Report Bericht)>();

            foreach (var paket in meldung.Packages ?? new List<ExtraData>())
            {
                var paketId = TrackingNumber.GetPackageNumber(responseId, berichte.Count + 1);
                var nutzdaten = Nutzdaten(paket, mtomFiles);
                var eintrag = new AblageEintrag
                {
                    ResponseId = paketId,
                    RequestId = paket.TrackingNummerRequest,
                    Absender = string.IsNullOrEmpty(paket.SenderId) ? meldung.SenderId : paket.SenderId,
                    Empfaenger = string.IsNullOrEmpty(paket.ReceiverId) ? meldung.ReceiverId : paket.ReceiverId,
                    Verfahren = paket.Procedure ?? string.Empty,
                    DateifolgeNummer = paket.DateifolgeNummer,
                    Zeichensatz = paket.DataEncoding,
                    Testdaten = meldung.IsTestData,
                    Eingang = DateTime.Now,
                    DataContainer = paket.DataContainer,
                    DataTransforms = paket.DataTransforms,
                    Contacts = paket.Contacts
                };
                var datei = ablage.Speichere(server, eintrag, nutzdaten);

                var antwortPaket = antwort.AddPackage(new ExtraData
                {
                    ReceiverId = eintrag.Empfaenger,
                    TrackingNummer = eintrag.RequestId,
                    DateifolgeNummer = eintrag.DateifolgeNummer,
                    DataEncoding = eintrag.Zeichensatz,
                    NutzdatenDateiStream = new MemoryStream(),
                    Procedure = eintrag.Verfahren,
                    Contacts = eintrag.Contacts ?? new Contacts(),
                    DataTransforms = eintrag.DataTransforms ?? new DataTransforms(),
                    DataContainer = eintrag.DataContainer
                });
                antwortPaket.SenderId = eintrag.Absender;
                berichte.Add((paketId, new Report("0", $"Die Datei {eintrag.DataContainer?.DateiName} ({nutzdaten.Length} Bytes) an {eintrag.Empfaenger} wurde angenommen.")));
                Protokoll($"{server}: Paket {eintrag.RequestId} von {eintrag.Absender} an {eintrag.Empfaenger} ({eintrag.Verfahren}, {eintrag.DataContainer?.DateiName}, {nutzdaten.Length} Bytes) -> {datei}");
            }

            var bericht = berichte.Count > 0
                ? new Report("0", $"Die Lieferung {meldung.TrackingNummerRequest} mit {berichte.Count} Paket(en) wurde angenommen.")
                : new Report("E01", $"Die Lieferung {meldung.TrackingNummerRequest} enthält kein Paket.");
            Protokoll($"{server}: Meldung {meldung.TrackingNummerRequest} von {meldung.SenderId}: {bericht} -> Response-ID {responseId}");
            return Schreibe(antwort, responseId, bericht, berichte);
        }

        private byte[] Statusanfrage(XDocument dokument, string server)
        {
            var kopf = LiesKopf(dokument);
            var empfaenger = Argumente(dokument, "ReceiverID");
            var verfahren = Argumente(dokument, "Procedure");
            var maximum = int.TryParse(Element(dokument, "MaximumPackages")?.Value, out var anzahl) && anzahl > 0 ? anzahl : int.MaxValue;

            var eintraege = ablage.Offene(server, kopf.SenderId)
                .Where(e => empfaenger.Count == 0 || empfaenger.Contains(e.Absender))
                .Where(e => verfahren.Count == 0 || verfahren.Any(v => string.Equals(v, e.Verfahren, StringComparison.OrdinalIgnoreCase)))
                .Take(maximum)
                .ToList();

            var antwort = new ExtraMeldung(KomServer(server), false, kopf.Test, kopf.ReceiverId, kopf.SenderId, CharacterEncoding.U8, false, true, true, Profil(dokument))
            {
                ExtraType = ExtraType.StatusanfrageResponse,
                TrackingNummer = kopf.RequestId,
                Procedure = kopf.Procedure
            };
            var berichte = new List<(string Id, Report Bericht)>();
            foreach (var eintrag in eintraege)
            {
                var paket = antwort.AddPackage(new ExtraData
                {
                    ReceiverId = eintrag.Empfaenger,
                    TrackingNummer = eintrag.RequestId,
                    DateifolgeNummer = eintrag.DateifolgeNummer,
                    DataEncoding = eintrag.Zeichensatz,
                    NutzdatenDateiStream = new MemoryStream(ablage.Nutzdaten(server, eintrag)),
                    Procedure = eintrag.Verfahren,
                    Contacts = eintrag.Contacts ?? new Contacts(),
                    DataTransforms = eintrag.DataTransforms ?? new DataTransforms(),
                    DataContainer = eintrag.DataContainer
                });
                paket.SenderId = eintrag.Absender;
                berichte.Add((eintrag.ResponseId, new Report("0", $"Die Datei {eintrag.DataContainer?.DateiName} von {eintrag.Absender} wird bereitgestellt.")));
            }

            var responseId = TrackingNumber.GetNumber(InstanzId, TrackingNumberType.TransportHeader);
            var bericht = new Report("0", $"Für {kopf.SenderId} liegen {berichte.Count} Paket(e) bereit.");
            Protokoll($"{server}: Statusanfrage {kopf.RequestId} von {kopf.SenderId}: {bericht} -> Response-ID {responseId}");
            return Schreibe(antwort, responseId, bericht, berichte);
        }

        private byte[] Quittung(XDocument dokument, string server)
        {
            var kopf = LiesKopf(dokument);
            var ids = dokument.Descendants()
                .Where(e => e.Name.LocalName == "PropertySet" && ((string)e.Attribute("name") ?? string.Empty).EndsWith("/ResponseID"))
                .SelectMany(e => e.Elements().Where(v => v.Name.LocalName == "Value"))
                .Select(v => v.Value.Trim())
                .ToList();

            var ergebnisse = ids.Select(id => (Id: id, Ergebnis: ablage.Quittiere(server, kopf.SenderId, id))).ToList();
            var unbekannt = ergebnisse.Where(e => e.Ergebnis == QuittungsErgebnis.Unbekannt).Select(e => e.Id).ToList();
            var bericht = ids.Count == 0
                ? new Report("E01", "Die Quittung enthält keine Response-ID.")
                : unbekannt.Count > 0
                    ? new Report("E02", $"Für {kopf.SenderId} unbekannte Response-ID(s): {string.Join(", ", unbekannt)}.")
                    : new Report("0", $"Der Empfang von {ids.Count} Paket(en) wurde quittiert: {string.Join(", ", ids)}.");

            var antwort = new ExtraMeldung(KomServer(server), false, kopf.Test, kopf.ReceiverId, kopf.SenderId, CharacterEncoding.U8, false, true, true, Profil(dokument))
            {
                ExtraType = ExtraType.QuittungResponse,
                TrackingNummer = kopf.RequestId,
                Procedure = kopf.Procedure
            };
            var responseId = TrackingNumber.GetNumber(InstanzId, TrackingNumberType.TransportHeader);
            Protokoll($"{server}: Quittung {kopf.RequestId} von {kopf.SenderId}: {bericht} -> Response-ID {responseId}");
            return Schreibe(antwort, responseId, bericht, new List<(string Id, Report Bericht)>());
        }

        /// <summary>
        /// Schreibt die Antwort mit 010 CreateXml und ergänzt im Transport- und in jedem Paket-Header
        /// nach den RequestDetails die ResponseDetails (so wie 010 sie schreibt und liest).
        /// </summary>
        private byte[] Schreibe(ExtraMeldung antwort, string responseId, Report bericht, List<(string Id, Report Bericht)> paketBerichte)
        {
            antwort.Product = "eXTra-Server (Stand-in)";
            generator.CreateXml(antwort);
            var dokument = XDocument.Load(antwort.RequestStream);

            var koepfe = dokument.Descendants().Where(e => e.Name.LocalName is "TransportHeader" or "PackageHeader").ToList();
            var details = new[] { (Id: responseId, Bericht: bericht) }.Concat(paketBerichte).ToList();
            for (var i = 0; i < koepfe.Count; i++)
            {
                koepfe[i].Elements().First(e => e.Name.LocalName == "RequestDetails").AddAfterSelf(ResponseDetails(details[i].Id, details[i].Bericht));
            }

            var ausgabe = new MemoryStream();
            using (var writer = XmlWriter.Create(ausgabe, SOLRATIA.ExtraGenerator.Constant.Constant.DefaultXmlWriterSettings(SOLRATIA.ExtraGenerator.Constant.Constant.Utf8Encoding)))
            {
                dokument.Save(writer);
            }
            return ausgabe.ToArray();
        }

        private static XElement ResponseDetails(string responseId, Report bericht)
        {
            XNamespace xcpt = ExtraNamespace.xcpt.GetNamespace();
            var gewicht = "http://www.extra-standard.de/weight/" + bericht.ReportKind;
            return new XElement(xcpt + "ResponseDetails",
                new XElement(xcpt + "ResponseID", responseId),
                new XElement(xcpt + "TimeStamp", DateTime.Now.ToString(SOLRATIA.ExtraGenerator.Constant.Constant.DateTimeFormat)),
                new XElement(xcpt + "Report", new XAttribute("highestWeight", gewicht),
                    new XElement(xcpt + "Flag", new XAttribute("weight", gewicht),
                        new XElement(xcpt + "Code", bericht.Code),
                        new XElement(xcpt + "Text", bericht.Text))));
        }

        /// <summary>
        /// Liest den Rumpf; bei MTOM (multipart/related) ist der erste Teil das XML, die weiteren Teile
        /// kommen nach ihrer Content-ID in mtomFiles.
        /// </summary>
        private static byte[] LiesAnfrage(HttpListenerRequest request, Dictionary<string, MulipartFile> mtomFiles)
        {
            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            var content = new ByteArrayContent(body.ToArray());
            if (!string.IsNullOrEmpty(request.ContentType))
                content.Headers.TryAddWithoutValidation("Content-Type", request.ContentType);
            if (!content.IsMimeMultipartContent())
                return body.ToArray();

            var teile = content.ReadAsMultipartAsync().GetAwaiter().GetResult().Contents;
            for (var i = 1; i < teile.Count; i++)
            {
                var cid = teile[i].Headers.TryGetValues("Content-ID", out var werte) ? werte.First().Trim('<', '>') : i.ToString();
                mtomFiles[cid] = new MulipartFile { FileStream = new MemoryStream(teile[i].ReadAsByteArrayAsync().GetAwaiter().GetResult()) };
            }
            return teile[0].ReadAsByteArrayAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Die Nutzdaten wie gesendet: bei MTOM der MIME-Teil selbst (010 gibt ihn Base64-kodiert weiter),
        /// sonst der dekodierte Base64-Inhalt.
        /// </summary>
        private static byte[] Nutzdaten(ExtraData paket, Dictionary<string, MulipartFile> mtomFiles)
        {
            if (!string.IsNullOrEmpty(paket.MtomContentID) && mtomFiles.TryGetValue(paket.MtomContentID, out var teil))
                return ((MemoryStream)teil.FileStream).ToArray();
            return paket.Base64Stream?.ToArray() ?? new byte[0];
        }

        private sealed class Kopf
        {
            public string SenderId = string.Empty;
            public string ReceiverId = string.Empty;
            public string RequestId = string.Empty;
            public string Procedure = string.Empty;
            public bool Test;
        }

        private static Kopf LiesKopf(XDocument dokument)
        {
            var header = Element(dokument, "TransportHeader");
            var details = Element(header, "RequestDetails");
            return new Kopf
            {
                SenderId = Element(header, "SenderID")?.Value.Trim() ?? string.Empty,
                ReceiverId = Element(header, "ReceiverID")?.Value.Trim() ?? string.Empty,
                RequestId = Element(details, "RequestID")?.Value.Trim() ?? string.Empty,
                Procedure = Element(details, "Procedure")?.Value.Trim() ?? string.Empty,
                Test = Element(header, "TestIndicator")?.Value.EndsWith("/PROCESS") == true
            };
        }

        private static List<string> Argumente(XDocument dokument, string eigenschaft)
        {
            return dokument.Descendants()
                .Where(e => e.Name.LocalName == "Argument" && ((string)e.Attribute("property") ?? string.Empty).EndsWith("/" + eigenschaft))
                .SelectMany(e => e.Elements().Where(w => w.Name.LocalName == "EQ"))
                .Select(w => w.Value.Trim())
                .ToList();
        }

        private static ExtraProfilType Profil(XDocument dokument)
        {
            var profil = (string)Element(dokument, "Transport")?.Attribute("profile") ?? string.Empty;
            return profil.Contains("/G131/") ? ExtraProfilType.G131 : ExtraProfilType.Standard;
        }

        private static XElement Element(XContainer container, string name)
        {
            return container?.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
        }

        /// <summary>
        /// Der Servername (Ablageordner) ist der letzte Pfadteil vor meldung/anfrage/quittung, z. B. GKV
        /// in /extra/GKV/meldung.
        /// </summary>
        private static string ServerAusPfad(string pfad)
        {
            var teile = pfad.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (teile.Count > 0 && Funktionen.Contains(teile[teile.Count - 1].ToLowerInvariant()))
                teile.RemoveAt(teile.Count - 1);
            return teile.Count > 0 ? teile[teile.Count - 1] : "extra";
        }

        private static KomServerType KomServer(string server)
        {
            return Enum.TryParse(server, true, out KomServerType typ) ? typ : KomServerType.None;
        }

        private static void Protokoll(string text)
        {
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {text}");
        }
    }
}
