/*
 * Turns an XML response document into one SVTOAG object graph by reading it forward-only with an
 * XmlReader. ReadXml rewinds the stream, copies its text out for the caller and registers every
 * element prefix found in that text. It then walks the nodes and hands each known element name to
 * a Read method. That method creates any missing branches of the shared SVTOAG and appends or sets
 * one record, delegating to Get methods that each consume one element in a fixed child order. Each
 * step leaves the reader on the node after what it consumed, and the next LocalName check decides
 * what is read next. The result grows across calls: each Read method takes the SVTOAG built so far
 * and returns it, so later records join the same lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Solratia.svnet.Xml;
using System.Text.RegularExpressions;

namespace Solratia.svnet
{
    /// <summary>
    /// Has no fields; each ReadXml call builds its own reader settings, namespace manager and
    /// result, so the only state shared between the private methods is the SVTOAG and the XmlReader
    /// passed along.
    /// </summary>
    public class NutzdatenXml
    {
        /// <summary>
        /// Returns null when none of the names in the switch below ever appears. xmlData receives
        /// the decoded text only for FileStream and MemoryStream inputs; for any other stream type
        /// it stays empty. The stream must be seekable, because it is rewound twice.
        /// </summary>
        public SVTOAG ReadXml(Stream inputStream, Encoding encoding, out string xmlData)
        {
            SVTOAG result = null;
            xmlData = string.Empty;
            // Rewinds first so the text copy starts at the beginning even if the caller already
            // read or wrote the stream.
            inputStream.Seek(0L, SeekOrigin.Begin);
            FileStream fileStream = inputStream as FileStream;
            if (fileStream != null)
            {
                // The StreamReader is not disposed, so the underlying FileStream stays open for
                // the XmlReader created below.
                xmlData = new StreamReader(fileStream, encoding).ReadToEnd();
            }
            else
            {
                MemoryStream memoryStream = inputStream as MemoryStream;
                if (memoryStream != null)
                    xmlData = encoding.GetString(memoryStream.ToArray());
            }
            // Reading the FileStream to its end moved its position; without this second rewind the
            // XmlReader would start at the end and find no nodes.
            inputStream.Seek(0L, SeekOrigin.Begin);
            // Comments, insignificant whitespace and, further down, processing instructions are
            // dropped, so the LocalName checks downstream mostly meet elements and their text.
            XmlReaderSettings readerSettings = new XmlReaderSettings()
                                               {
                                                   NameTable = new NameTable(),
                                                   IgnoreComments = true,
                                                   IgnoreWhitespace = true
                                               };
            readerSettings.ValidationFlags = XmlSchemaValidationFlags.None;
            readerSettings.ValidationType = ValidationType.None;
            // Fragment conformance lets the reader accept content that has more than one top-level
            // element instead of one document root.
            readerSettings.ConformanceLevel = ConformanceLevel.Fragment;
            readerSettings.IgnoreProcessingInstructions = true;
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(readerSettings.NameTable);
            // Collects each distinct prefix used on a start tag. "<[\w]+:" matches text such as
            // "<ns2:", and Substring(1, Length - 2) cuts off the "<" and the ":", so "<ns2:"
            // (length 5) yields "ns2". Closing tags like "</ns2:" do not match because "/" is not
            // a word character. Distinct keeps one entry per prefix, so each prefix is added once.
            // When xmlData is empty, no prefix is registered.
            foreach (string str in (new Regex("<[\\w]+:")).Matches(xmlData).OfType<Match>().Select<Match, string>(x =>
            {
                return x.Value.Substring(1, x.Value.Length - 2);
            }).Distinct<string>())
                namespaceManager.AddNamespace(str, string.Empty);
            // Passes the manager into XmlReader.Create; both share the settings' NameTable, on
            // which the manager was built.
            XmlParserContext context = new XmlParserContext(null, namespaceManager, null, XmlSpace.None);
            using (XmlReader reader = XmlReader.Create(inputStream, readerSettings, context))
            {
                // Steps over a declaration or other non-content nodes, so the first name tested is
                // that of the first element.
                reader.MoveToContent();
                while (!reader.EOF)
                {
                    // LocalName drops any prefix, so "ns2:SVTOAG" and "SVTOAG" take the same case.
                    // It is also the name of closing tags, which is why the record readers first
                    // test for EndElement.
                    string localName = reader.LocalName;
                    if (localName != null)
                    {

                        // Every case ends with continue and so skips the Read at the bottom: the
                        // called method must move the reader forward itself, or this loop would
                        // meet the same node again. Unmatched nodes fall through to that Read and
                        // are stepped over one at a time.
                        switch (localName)
                        {

                            case "SVTOAG":
                                // ReadSvtoag only returns at end of input, so once an SVTOAG
                                // element is met, the rest of the document is parsed inside it and
                                // this loop ends right after.
                                result = ReadSvtoag(result, reader);
                                continue;
                            case "A1_Bewilligung":
                                result = ReadBewilligungA1(result, reader);
                                continue;
                            case "A1_Ablehnung":
                                result = ReadAblehnungA1(result, reader);
                                continue;
                            case "Rvbea_RVTOAG":
                                // Consumes the wrapper's start tag so that ReadRvbea_RVTOAG begins
                                // on DXAR or Werteliste_AG. On the wrapper's closing tag
                                // IsStartElement is false, and the end-tag branch of
                                // ReadRvbea_RVTOAG steps past it.
                                if (reader.IsStartElement())
                                    reader.ReadStartElement();
                                result = ReadRvbea_RVTOAG(result, reader);
                                continue;
                            case "DXAR":
                                // DXAR or Werteliste_AG met without the wrapper, or their closing
                                // tags, go to the same method, which tests the current name
                                // itself.
                                result = ReadRvbea_RVTOAG(result, reader);
                                continue;
                            case "Werteliste_AG":
                                result = ReadRvbea_RVTOAG(result, reader);
                                continue;
                            case "Bewilligung":
                                result = ReadBewilligungNummervergabe(result, reader);
                                continue;
                            case "Ablehnung":
                                result = ReadAblehnungNummervergabe(result, reader);
                                continue;
                            case "Rueckmeldung_eAU_KK":
                                result = ReadRueckmeldungAu(result, reader);
                                continue;
                            case "Parser_Fehler":
                                // The three error names reach ReadVerarbeitungsErgebnis positioned
                                // on the error element itself, so no Response_ID is read for them.
                                result = ReadParserFehler(result, reader);
                                continue;
                            case "Dateifehler":
                                result = ReadDateifehler(result, reader);
                                continue;
                            case "Kernpruefung":
                                result = ReadKernpruefung(result, reader);
                                continue;
                        }
                    }
                    // Advances one node for everything not handled above, such as text and the
                    // tags of unknown elements.
                    reader.Read();
                }
            }
            return result;
        }
        /// <summary>
        /// Fills one SVTOAG from the current position to end of input. Header, Body and Verfahren
        /// are created first because ReadVerarbeitungsErgebnis dereferences Body without a null
        /// check. The incoming node is SVTOAG, which has no case below, so the first Read steps
        /// into its children. Parser_Fehler, Dateifehler and Kernpruefung have no case here; inside
        /// SVTOAG they are reached only through Verarbeitungsergebnis.
        /// </summary>
        private SVTOAG ReadSvtoag(SVTOAG svtoag, XmlReader rd)
        {
            if (svtoag == null)
                svtoag = new SVTOAG();
            if (svtoag.Header == null)
            {
                svtoag.Header = new SendungHeaderAgToSv();
            }
            if (svtoag.Body == null)
            {
                svtoag.Body = new SendungsBody();
            }
            if (svtoag.Body.Verfahren == null)
            {
                svtoag.Body.Verfahren = new Verfahren();
            }
            while (!rd.EOF)
            {
                string c = rd.LocalName;
                if (c != null)
                {

                    switch (c)
                    {

                        case "SendungsHeaderSVTOAG":
                            // GetHeaderSvtoag builds a new header, which replaces the empty
                            // placeholder created above.
                            svtoag.Header = GetHeaderSvtoag(rd);
                            continue;
                        case "A1_Bewilligung":
                            svtoag = ReadBewilligungA1(svtoag, rd);
                            continue;
                        case "A1_Ablehnung":
                            svtoag = ReadAblehnungA1(svtoag, rd);
                            continue;
                        // Handles the start tag of the wrapper and then its end tag. The Read()
                        // below only steps past a closing wrapper tag met on its own.
                        case "Rvbea_RVTOAG":
                            if (rd.IsStartElement())
                            {
                                rd.ReadStartElement();
                                svtoag = this.ReadRvbea_RVTOAG(svtoag, rd);
                                rd.ReadEndElementX();
                            }
                            else
                                rd.Read();
                            continue;
                        case "Bewilligung":
                            svtoag = ReadBewilligungNummervergabe(svtoag, rd);
                            continue;
                        case "Ablehnung":
                            svtoag = ReadAblehnungNummervergabe(svtoag, rd);
                            continue;
                        case "Rueckmeldung_eAU_KK":
                            svtoag = ReadRueckmeldungAu(svtoag, rd);
                            continue;
                        case "Verarbeitungsergebnis":
                            // Body already exists from the setup at the top of this method, which
                            // ReadVerarbeitungsErgebnis relies on.
                            svtoag = ReadVerarbeitungsErgebnis(svtoag, rd);
                            continue;
                    }
                }
                rd.Read();
            }
            // Reached only once the reader reports EOF.
            return svtoag;
        }
        /// <summary>
        /// Has two entry points: the Verarbeitungsergebnis start tag, or directly one of the error
        /// elements when the caller met that element first. Every part is optional but must come in
        /// the order Response_ID, Weiterleitungsbestaetigung, error block, because each if tests
        /// the node left by the step before it. Callers must have created svtoag.Body.
        /// </summary>
        private SVTOAG ReadVerarbeitungsErgebnis(SVTOAG svtoag, XmlReader rd)
        {
            if (svtoag.Body.Verarbeitungsergebnis == null)
                svtoag.Body.Verarbeitungsergebnis = new Verarbeitungsergebnis();
            rd.GetAttribute("Versionsnummer");
            // The start tag and Response_ID are consumed only when the reader is on the wrapper;
            // entering at an error element skips straight to the error block below.
            if (rd.LocalName == "Verarbeitungsergebnis")
            {
                rd.ReadStartElement();
                svtoag.Body.Verarbeitungsergebnis.ResponseID =
                    rd.ReadElementContentAsStringX("Response_ID");
            }
            if (rd.LocalName == "Weiterleitungsbestaetigung")
            {
                rd.ReadStartElement();

                svtoag.Body.Verarbeitungsergebnis.WeiterleitungsBestaetigung = new WeiterleitungsBestaetigung()
                                                                               {
                                                                                   DateifolgenummerOriginal =
                                                                                       rd.ReadElementContentAsStringX(
                                                                                           "Dateifolgenummer_Original")
                                                                               };
                // Closes Weiterleitungsbestaetigung after its single child,
                // Dateifolgenummer_Original.
                rd.ReadEndElementX();
            }
            // Any of these five names opens the error block. GetFehlermeldungen itself decides
            // whether a Fehlermeldungen wrapper is present and which parts follow.
            if (rd.LocalName == "Fehlermeldungen" || rd.LocalName == "Parser_Fehler" ||
                rd.LocalName == "Dateifehler" || rd.LocalName == "Datensatzabweisung" ||
                rd.LocalName == "Kernpruefung")
            {
                svtoag.Body.Verarbeitungsergebnis.Fehlermeldungen = GetFehlermeldungen(rd);
            }

            rd.ReadEndElementX();
            return svtoag;
        }

        /// <summary>
        /// Reads the three kinds of error in the fixed order ParserFehler, DateiFehler,
        /// Datensatzabweisung. Each kind is optional, and at most one of each is kept. When entered
        /// on Datensatzabweisung or Kernpruefung, only the last branch runs.
        /// </summary>
        private Fehlermeldungen GetFehlermeldungen(XmlReader rd)
        {
            Fehlermeldungen fehlermeldungen = new Fehlermeldungen();
            //parent element was not read, can happen if start element not there and hence start element of parent element is read before
            if (rd.LocalName == "Fehlermeldungen")
            {
                rd.ReadStartElement();
            }

            if (rd.LocalName == "Parser_Fehler")
            {
                fehlermeldungen.ParserFehler = GetParserFehler(rd);
            }

            if (rd.LocalName == "Dateifehler")
            {
                fehlermeldungen.DateiFehler = GetDateiFehler(rd);
            }

            if (rd.LocalName == "Datensatzabweisung" || rd.LocalName == "Kernpruefung")
            {
                fehlermeldungen.Datensatzabweisung = GetDatensatzabweisung(rd);
            }

            rd.ReadEndElementX();
            return fehlermeldungen;
        }

        private ParserFehler GetParserFehler(XmlReader rd)
        {
            // Consumes Parser_Fehler's start tag, reads its one text child Fehlertext_Parser and
            // then its end tag.
            rd.ReadStartElement();
            ParserFehler fehler = new ParserFehler();
            fehler.Fehlertext = rd.ReadElementContentAsStringX("Fehlertext_Parser");
            rd.ReadEndElementX();
            return fehler;
        }

        /// <summary>
        /// Dateifolgenummer_Original is read before any Fehlercode, so it must come first in the
        /// element. Fehlercodes stays null when no Fehlercode follows; otherwise it holds one entry
        /// per consecutive Fehlercode, in document order.
        /// </summary>
        private DateiFehler GetDateiFehler(XmlReader rd)
        {
            rd.ReadStartElement();
            var fehler = new DateiFehler()
            {
                DateifolgenummerOriginal = rd.ReadElementContentAsStringX("Dateifolgenummer_Original")
            };
            if (rd.LocalName == "Fehlercode")
            {
                fehler.Fehlercodes = new List<Fehlercode>();
                // The loop ends because GetFehlercode consumes a whole Fehlercode element whenever
                // it starts on one, which this condition guarantees.
                while (rd.LocalName == "Fehlercode")
                {
                    fehler.Fehlercodes.Add(GetFehlercode(rd));
                }
            }

            rd.ReadEndElementX();
            return fehler;
        }

        /// <summary>
        /// Reads Dateifolgenummer_Original and then any run of Kernpruefung elements. It can start
        /// on Datensatzabweisung or, when that wrapper is absent, directly on Kernpruefung.
        /// </summary>
        private Datensatzabweisung GetDatensatzabweisung(XmlReader rd)
        {
            //parent element was not read, can happen if start element not there and hence start element of parent element is read before
            if (rd.LocalName == "Datensatzabweisung")
            {
                rd.ReadStartElement();
            }

            Datensatzabweisung datensatzabweisung = new Datensatzabweisung()
            {
                DateifolgenummerOriginal = rd.ReadElementContentAsStringX("Dateifolgenummer_Original")
            };
            // Follows the same pattern as the Fehlercode list: null when no Kernpruefung follows,
            // otherwise one entry per consecutive element, each GetKernpruefung call moving past
            // one of them.
            if (rd.LocalName == "Kernpruefung")
            {
                datensatzabweisung.Kernpruefung = new List<Kernpruefung>();
                while (rd.LocalName == "Kernpruefung")
                {
                    datensatzabweisung.Kernpruefung.Add(GetKernpruefung(rd));
                }
            }
            rd.ReadEndElementX();
            return datensatzabweisung;
        }

        /// <summary>
        /// Reads Datensatz_ID and then any run of Fehlercode children. The start-tag test lets it
        /// begin on Kernpruefung; from the loop in GetDatensatzabweisung that is always where it
        /// begins.
        /// </summary>
        private Kernpruefung GetKernpruefung(XmlReader rd)
        {
            Kernpruefung kernpruefung = new Kernpruefung();
            if (rd.LocalName == "Kernpruefung")
            {
                rd.ReadStartElement();
            }
            kernpruefung.DatensatzId=rd.ReadElementContentAsStringX("Datensatz_ID");
            if (rd.LocalName == "Fehlercode")
            {
                kernpruefung.Fehlercodes = new List<Fehlercode>();
                while (rd.LocalName == "Fehlercode")
                {
                    kernpruefung.Fehlercodes.Add(GetFehlercode(rd));
                }
            }
            rd.ReadEndElementX();
            return kernpruefung;
        }

        /// <summary>
        /// When the reader is not on a Fehlercode element, returns an empty Fehlercode without
        /// moving the reader. A caller that loops on it must therefore test the name first, as both
        /// callers in this class do.
        /// </summary>
        private Fehlercode GetFehlercode(XmlReader rd)
        {
            Fehlercode fehlercode = new Fehlercode();
            if (rd.LocalName == "Fehlercode")
            {
                rd.ReadStartElement();
                fehlercode.Fehlernummer = rd.ReadElementContentAsStringX("Fehlernummer");
                fehlercode.Fehlertext = rd.ReadElementContentAsStringX("Fehlertext");
                rd.ReadEndElementX();
            }
            return fehlercode;
        }
        /// <summary>
        /// Vorlaufsatz is created before reading, so the returned header always has one. Its fields
        /// stay unset when the Vorlaufsatz element is absent.
        /// </summary>
        private SendungHeaderAgToSv GetHeaderSvtoag(XmlReader rd)
        {
            SendungHeaderAgToSv sendungheaderagtosv = new SendungHeaderAgToSv();
            if (sendungheaderagtosv.Vorlaufsatz == null)
            {
                sendungheaderagtosv.Vorlaufsatz = new Vorlaufsatz();
            }

            // Consumes SendungsHeaderSVTOAG's start tag; its end tag is read at the bottom, after
            // the optional Vorlaufsatz.
            rd.ReadStartElement();
            if (rd.LocalName == "Vorlaufsatz")
            {
                rd.ReadStartElement();
                // The five Vorlaufsatz children are read in this fixed order.
                sendungheaderagtosv.Vorlaufsatz.VerfahrensMerkmal = rd.ReadElementContentAsStringX("Verfahrensmerkmal");
                sendungheaderagtosv.Vorlaufsatz.AbsenderBnr = rd.ReadElementContentAsStringX("Absendernummer");
                sendungheaderagtosv.Vorlaufsatz.EmpfaengerBnr = rd.ReadElementContentAsStringX("Empfaengernummer");
                sendungheaderagtosv.Vorlaufsatz.Erstellungsdatum = rd.ReadElementContentAsStringX("Datum_Erstellung");
                sendungheaderagtosv.Vorlaufsatz.Dateifolgenummer = rd.ReadElementContentAsStringX("Dateifolgenummer");
                rd.ReadEndElementX(); //vorlaufsatz
            }

            rd.ReadEndElementX(); //SendungsHeaderSVTOAG

            return sendungheaderagtosv;
        }


        /// <summary>
        /// The case labels in the dispatch loops also match this element's closing tag, since
        /// LocalName is the same. This branch steps past such an end tag and returns svtoag
        /// unchanged; because the caller skips its own Read, this is what keeps that loop moving.
        /// Otherwise each missing level from SVTOAG down to the Bewilligung list is created, so
        /// repeated A1_Bewilligung elements append to one list: two elements give a list of two.
        /// </summary>
        private SVTOAG ReadBewilligungA1(SVTOAG svtoag, XmlReader rd)
        {
            if (rd.NodeType == XmlNodeType.EndElement)
            {
                if (!rd.EOF)
                    rd.Read();
                return svtoag;
            }

            if (svtoag == null)
            {
                svtoag = new SVTOAG();
            }

            if (svtoag.Body == null)
            {
                svtoag.Body = new SendungsBody();
            }

            if (svtoag.Body.Verfahren == null)
            {
                svtoag.Body.Verfahren = new Verfahren();
            }

            if (svtoag.Body.Verfahren.A1Rueckmeldung == null)
            {
                svtoag.Body.Verfahren.A1Rueckmeldung = new A1Rueckmeldung();
            }

            if (svtoag.Body.Verfahren.A1Rueckmeldung.Bewilligung == null)
            {
                svtoag.Body.Verfahren.A1Rueckmeldung.Bewilligung = new List<Bewilligung>();
            }

            svtoag.Body.Verfahren.A1Rueckmeldung.Bewilligung.Add(GetBewilligungA1(rd));
            return svtoag;
        }
        /// <summary>
        /// Mirrors ReadBewilligungA1 but appends to A1Rueckmeldung.Ablehnung. The A1Rueckmeldung is
        /// created by whichever of the two methods runs first and then shared, so approvals and
        /// rejections from one document sit in the same object.
        /// </summary>
        private SVTOAG ReadAblehnungA1(SVTOAG svtoag, XmlReader rd)
        {
            if (rd.NodeType == XmlNodeType.EndElement)
            {
                if (!rd.EOF)
                    rd.Read();
                return svtoag;
            }

            if (svtoag == null)
            {
                svtoag = new SVTOAG();
            }

            if (svtoag.Body == null)
            {
                svtoag.Body = new SendungsBody();
            }

            if (svtoag.Body.Verfahren == null)
            {
                svtoag.Body.Verfahren = new Verfahren();
            }

            if (svtoag.Body.Verfahren.A1Rueckmeldung == null)
            {
                svtoag.Body.Verfahren.A1Rueckmeldung = new A1Rueckmeldung();
            }

            if (svtoag.Body.Verfahren.A1Rueckmeldung.Ablehnung == null)
            {
                svtoag.Body.Verfahren.A1Rueckmeldung.Ablehnung = new List<Ablehnung>();
            }

            svtoag.Body.Verfahren.A1Rueckmeldung.Ablehnung.Add(GetAblehnungA1(rd));
            return svtoag;
        }
        /// <summary>
        /// Every child group is optional but is tested in a fixed order, each on the node left by
        /// the previous read. A group placed earlier than its check in this sequence is not picked
        /// up by that check.
        /// </summary>
        private Ablehnung GetAblehnungA1(XmlReader rd)
        {
            Ablehnung ablehnung = new Ablehnung();
            var version = rd.GetAttribute("Versionsnummer");

            rd.ReadStartElement();

            if (rd.LocalName == "Steuerungsdaten")
            {
                ablehnung.Steuerungsdaten = GetSteuerungsdatenA1(rd);
            }

            // arbeitnehmer or eeigene person
            if (rd.LocalName == "Angaben_zur_Arbeitnehmer" || rd.LocalName == "Angaben_Person" || rd.LocalName == "Angaben_Arbeitnehmer")
            {
                // All three accepted element names feed the same person reader, so the name does
                // not change how the content is read.
                ablehnung.AngabenPerson = GetAngabenPersonA1(rd);
            }

            if (rd.LocalName == "Angaben_Arbeitgeber")
            {
                ablehnung.AngabenArbeitgeber = GetAngabenArbeitgeberA1(rd);
            }

            if (rd.LocalName == "Angaben_Selbststaendige")
            {
                ablehnung.AngabenSelbststaendige = GetAngabenSelbststaendigeA1(rd);
            }

            if (rd.LocalName == "Gruende_Ablehnung")
            {
                ablehnung.GruendeAblehnungA1 = GetGruendeAblehnungA1(rd);
            }

            if (rd.LocalName == "Ablehnungsgrund")
            {
                // A bare Ablehnungsgrund is wrapped in a new GruendeAblehnungA1 with only that
                // field set. If a Gruende_Ablehnung group was read just before, this replaces it.
                ablehnung.GruendeAblehnungA1= new GruendeAblehnungA1(){Ablehnungsgrund = rd.ReadElementContentAsStringX("Ablehnungsgrund")};
            }

            if (rd.LocalName == "Bescheinigung_PDF")
            {
                ablehnung.BescheinigungPdf = new List<string>();

                // Adds every consecutive Bescheinigung_PDF as one list entry, in document order;
                // the list stays null when none follows.
                while (rd.LocalName == "Bescheinigung_PDF")
                {
                    ablehnung.BescheinigungPdf.Add(rd.ReadElementContentAsStringX("Bescheinigung_PDF"));
                }
            }


            rd.ReadEndElementX(); //component

            return ablehnung;
        }

        /// <summary>
        /// Has the same layout as GetAblehnungA1 up to the employer and self-employed groups. After
        /// them comes a Hinweistext read and then an optional run of Bescheinigung_PDF.
        /// </summary>
        private Bewilligung GetBewilligungA1(XmlReader rd)
        {
            Bewilligung bewilligung = new Bewilligung();
            var version = rd.GetAttribute("Versionsnummer");

            rd.ReadStartElement();

            if (rd.LocalName == "Steuerungsdaten")
            {
                bewilligung.Steuerungsdaten = GetSteuerungsdatenA1(rd);
            }

            // arbeitnehmer or eigene person
            if (rd.LocalName == "Angaben_zur_Arbeitnehmer" || rd.LocalName == "Angaben_Person" || rd.LocalName == "Angaben_Arbeitnehmer")
            {
                bewilligung.AngabenPerson = GetAngabenPersonA1(rd);
            }

            if (rd.LocalName == "Angaben_Arbeitgeber")
            {
                bewilligung.AngabenArbeitgeber = GetAngabenArbeitgeberA1(rd);
            }

            if (rd.LocalName == "Angaben_Selbststaendige")
            {
                bewilligung.AngabenSelbststaendige = GetAngabenSelbststaendigeA1(rd);
            }

            // Read without a name check, between the optional groups and the PDF list.
            bewilligung.Hinweistext = rd.ReadElementContentAsStringX("Hinweistext");


            if (rd.LocalName == "Bescheinigung_PDF")
            {
                bewilligung.BescheinigungPdf = new List<string>();

                while (rd.LocalName == "Bescheinigung_PDF")
                {
                    bewilligung.BescheinigungPdf.Add(rd.ReadElementContentAsStringX("Bescheinigung_PDF"));
                }
            }

            // element mgl. nicht vorhanden, daher bereits von vorherigen methode gelesen
            rd.ReadEndElementX(); //component

            return bewilligung;
        }

        // Steuerungsdaten
        private Steuerungsdaten GetSteuerungsdatenA1(XmlReader rd)
        {
            // Consumes Steuerungsdaten's start tag, reads six children from Absendernummer to
            // Stornokennzeichen in this exact order, then its end tag.
            rd.ReadStartElement();
            Steuerungsdaten steuerungsdaten = new Steuerungsdaten();
            steuerungsdaten.Absendernummer = rd.ReadElementContentAsStringX("Absendernummer");
            steuerungsdaten.Empfaengernummer = rd.ReadElementContentAsStringX("Empfaengernummer");
            steuerungsdaten.DatumErstellung = rd.ReadElementContentAsStringX("Datum_Erstellung");
            steuerungsdaten.DatensatzId = rd.ReadElementContentAsStringX("Datensatz_ID");
            steuerungsdaten.VorgangsId = rd.ReadElementContentAsStringX("Vorgangs_ID");
            steuerungsdaten.Stornokennzeichen = rd.ReadElementContentAsStringX("Stornokennzeichen");

            rd.ReadEndElementX();
            return steuerungsdaten;
        }

        /// <summary>
        /// Grundangabe_Name is optional. When it is present, its six name parts are read in the
        /// order written in the initializer, which C# evaluates top to bottom. Versicherungsnummer
        /// follows outside that group and is read in either case.
        /// </summary>
        private AngabenPerson GetAngabenPersonA1(XmlReader rd)
        {
            rd.ReadStartElement();
            AngabenPerson person = new AngabenPerson();
            if (rd.LocalName == "Grundangabe_Name")
            {
                rd.ReadStartElement();
                person.GrundangabeName = new GrundangabeName() {Geschlecht = rd.ReadElementContentAsStringX("Geschlecht"), Vorname = rd.ReadElementContentAsStringX("Vorname"), FamilienName = rd.ReadElementContentAsStringX("Familienname"), VorsatzWort = rd.ReadElementContentAsStringX("Vorsatzwort"), NamensZusatz = rd.ReadElementContentAsStringX("Namenszusatz"), NamensTitel = rd.ReadElementContentAsStringX("Namenstitel")};
                rd.ReadEndElementX();
            }
            person.VersicherungsNummer = rd.ReadElementContentAsStringX("Versicherungsnummer");


            rd.ReadEndElementX();
            return person;
        }

        private AngabenArbeitgeber GetAngabenArbeitgeberA1(XmlReader rd)
        {
            // Reads the original record id and the AZVU reference before the employer number, in
            // that order.
            rd.ReadStartElement();
            AngabenArbeitgeber arbeitgeber = new AngabenArbeitgeber();
            arbeitgeber.DatensatzIdUrsprungsMeldung = rd.ReadElementContentAsStringX("Datensatz_ID_Ursprungsmeldung");
            arbeitgeber.AktenzeichenVerursacherUrsprungsmeldung =
                rd.ReadElementContentAsStringX("AZVU_Ursprungsmeldung");
            arbeitgeber.BnrVerursacher = rd.ReadElementContentAsStringX("Betriebsnummer");
            // Falls back to Betriebsnummer_VU when the value read for Betriebsnummer is null,
            // empty or whitespace. A non-blank Betriebsnummer means no Betriebsnummer_VU read
            // happens at all.
            if (string.IsNullOrWhiteSpace(arbeitgeber.BnrVerursacher))
            {
                arbeitgeber.BnrVerursacher = rd.ReadElementContentAsStringX("Betriebsnummer_VU");
            }
            rd.ReadEndElementX();
            return arbeitgeber;
        }
        private AngabenSelbststaendige GetAngabenSelbststaendigeA1(XmlReader rd)
        {
            // Reads the two reference fields of a self-employed person, in the same order as the
            // employer reader, without any number.
            rd.ReadStartElement();
            AngabenSelbststaendige selbststaendiger = new AngabenSelbststaendige();
            selbststaendiger.DatensatzIdUrsprungsMeldung = rd.ReadElementContentAsStringX("Datensatz_ID_Ursprungsmeldung");
            selbststaendiger.AktenzeichenVerursacherUrsprungsmeldung =
                rd.ReadElementContentAsStringX("AZVU_Ursprungsmeldung");
            rd.ReadEndElementX();
            return selbststaendiger;
        }
        private GruendeAblehnungA1 GetGruendeAblehnungA1(XmlReader rd)
        {
            // Reads the three reason fields Ablehnungsgrund, Fehlertext and Hinweistext in fixed
            // order, then the group's end tag.
            rd.ReadStartElement();
            GruendeAblehnungA1 grunde = new GruendeAblehnungA1();
            grunde.Ablehnungsgrund = rd.ReadElementContentAsStringX("Ablehnungsgrund");
            grunde.Fehlertext = rd.ReadElementContentAsStringX("Fehlertext");
            grunde.Hinweistext = rd.ReadElementContentAsStringX("Hinweistext");


            rd.ReadEndElementX();
            return grunde;
        }
        /// <summary>
        /// Starts on DXAR, Werteliste_AG or a closing tag; closing tags are stepped over as in
        /// ReadBewilligungA1. DXAR and Werteliste are single properties, so a later element of the
        /// same kind replaces an earlier one instead of adding to it. On any other name it only
        /// creates the containers and returns without moving the reader.
        /// </summary>
        private SVTOAG ReadRvbea_RVTOAG(SVTOAG svtoag, XmlReader rd)
        {
            if (rd.NodeType == XmlNodeType.EndElement)
            {
                if (!rd.EOF)
                    rd.Read();
                return svtoag;
            }
            if (svtoag == null)
                svtoag = new SVTOAG();
            if (svtoag.Body == null)
                svtoag.Body = new SendungsBody();
            if (svtoag.Body.Verfahren == null)
                svtoag.Body.Verfahren = new Verfahren();
            if (svtoag.Body.Verfahren.Rvbea_RVTOAG == null)
                svtoag.Body.Verfahren.Rvbea_RVTOAG = new Rvbea_RVTOAG();
            // dxar anfordern
            if (rd.LocalName == "DXAR")
            {
                svtoag.Body.Verfahren.Rvbea_RVTOAG.DXAR = GetDxar(rd);
            }

            if (rd.LocalName == "Werteliste_AG")
            {
                // Tested after DXAR, so one call can read a DXAR followed directly by a
                // Werteliste_AG.
                svtoag.Body.Verfahren.Rvbea_RVTOAG.Werteliste = GetRvbeaWerteliste_AG(rd);
            }


            return svtoag;
        }
        /// <summary>
        /// Reads the DXAR children in the order Steuerungsdaten, Ebdaten_Anforderung,
        /// Ebdaten_Kalendermonat, Rvweb. It does not read DXAR's end tag. In the top-level loop
        /// that tag hits the DXAR case, and the end-tag branch of ReadRvbea_RVTOAG steps past it.
        /// </summary>
        private DXAR GetDxar(XmlReader rd)
        {
            rd.ReadStartElement();
            DXAR dxar = new DXAR();

            if (rd.LocalName == "Steuerungsdaten")
            {
                dxar.Steuerungsdaten = GetSteuerungsdatenDxar(rd);
            }

            if (rd.LocalName == "Ebdaten_Anforderung")
            {
                rd.ReadStartElement();
                // The list is created as soon as the wrapper is seen, so an Ebdaten_Anforderung
                // with no Eb_Wert gives an empty list, not null.
                dxar.EbWert = new List<string>();
                while (rd.LocalName == "Eb_Wert")
                {
                    dxar.EbWert.Add(rd.ReadElementContentAsStringX("Eb_Wert"));
                }
                rd.ReadEndElementX();
            }

            if (rd.LocalName == "Ebdaten_Kalendermonat")
            {
                dxar.JahrMonat = new List<DxarJahrMonat>();
                // Collects one year-and-month pair per consecutive Ebdaten_Kalendermonat, each
                // call consuming one element.
                while (rd.LocalName == "Ebdaten_Kalendermonat")
                {
                    dxar.JahrMonat.Add(GetDxarJahrMonat(rd));
                }
            }

            if (rd.LocalName == "Rvweb")
            {
                // XmlReader.Skip moves past each Rvweb element together with all its children, so
                // their content is dropped and the loop stops at the first other node.
                while (rd.LocalName == "Rvweb")
                {
                    rd.Skip();
                }
            }


            return dxar;
        }

        private DxarSteuerungsdaten GetSteuerungsdatenDxar(XmlReader rd)
        {
            // Maps the short DXAR child names onto DxarSteuerungsdaten fields; the eight children
            // are read in fixed order.
            rd.ReadStartElement();
            DxarSteuerungsdaten steuerungsdaten = new DxarSteuerungsdaten();
            steuerungsdaten.DatensatzId = rd.ReadElementContentAsStringX("Ds_Id");
            steuerungsdaten.Absendernummer = rd.ReadElementContentAsStringX("Bbnras");
            steuerungsdaten.VerursacherNummer = rd.ReadElementContentAsStringX("Bbnrvu");
            steuerungsdaten.BezugDatensatzId = rd.ReadElementContentAsStringX("Bezugs_Id");
            steuerungsdaten.VersicherungsNummer = rd.ReadElementContentAsStringX("Vsnr");
            steuerungsdaten.AktenzeichenVerursacher = rd.ReadElementContentAsStringX("Azvu");
            steuerungsdaten.AnforderungsGrund = rd.ReadElementContentAsStringX("Anfgr");
            steuerungsdaten.VersionAnforderung = rd.ReadElementContentAsStringX("Anfgr_Vers");
            rd.ReadEndElementX();
            return steuerungsdaten;
        }

        private DxarJahrMonat GetDxarJahrMonat(XmlReader rd)
        {
            // Reads one Ebdaten_Kalendermonat: year, then month, both kept as strings.
            rd.ReadStartElement();
            DxarJahrMonat jahrMonat = new DxarJahrMonat();
            jahrMonat.Jahr = rd.ReadElementContentAsStringX("Eb_Jahr");
            jahrMonat.Monat = rd.ReadElementContentAsStringX("Eb_Monat");

            rd.ReadEndElementX();
            return jahrMonat;
        }
        /// <summary>
        /// Uses the same end-tag handling and lazy setup as the A1 readers but appends to
        /// RueckmeldungenNummernvergabe.Bewilligung. That parent sits next to A1Rueckmeldung under
        /// the same Verfahren, so both kinds can fill from one document.
        /// </summary>
        private SVTOAG ReadBewilligungNummervergabe(SVTOAG svtoag, XmlReader rd)
        {
            if (rd.NodeType == XmlNodeType.EndElement)
            {
                if (!rd.EOF)
                    rd.Read();
                return svtoag;
            }

            if (svtoag == null)
            {
                svtoag = new SVTOAG();
            }

            if (svtoag.Body == null)
            {
                svtoag.Body = new SendungsBody();
            }

            if (svtoag.Body.Verfahren == null)
            {
                svtoag.Body.Verfahren = new Verfahren();
            }

            if (svtoag.Body.Verfahren.RueckmeldungenNummernvergabe == null)
            {
                svtoag.Body.Verfahren.RueckmeldungenNummernvergabe = new RueckmeldungenNummernvergabe();
            }

            if (svtoag.Body.Verfahren.RueckmeldungenNummernvergabe.Bewilligung== null)
            {
                svtoag.Body.Verfahren.RueckmeldungenNummernvergabe.Bewilligung = new List<Bewilligung>();
            }

            svtoag.Body.Verfahren.RueckmeldungenNummernvergabe.Bewilligung.Add(GetBewilligungNummervergabe(rd));
            return svtoag;
        }
        /// <summary>
        /// The rejection counterpart of ReadBewilligungNummervergabe, appending to
        /// RueckmeldungenNummernvergabe.Ablehnung.
        /// </summary>
        private SVTOAG ReadAblehnungNummervergabe(SVTOAG svtoag, XmlReader rd)
        {
            if (rd.NodeType == XmlNodeType.EndElement)
            {
                if (!rd.EOF)
                    rd.Read();
                return svtoag;
            }

            if (svtoag == null)
            {
                svtoag = new SVTOAG();
            }

            if (svtoag.Body == null)
            {
                svtoag.Body = new SendungsBody();
            }

            if (svtoag.Body.Verfahren == null)
            {
                svtoag.Body.Verfahren = new Verfahren();
            }

            if (svtoag.Body.Verfahren.RueckmeldungenNummernvergabe == null)
            {
                svtoag.Body.Verfahren.RueckmeldungenNummernvergabe = new RueckmeldungenNummernvergabe();
            }

            if (svtoag.Body.Verfahren.RueckmeldungenNummernvergabe.Ablehnung == null)
            {
                svtoag.Body.Verfahren.RueckmeldungenNummernvergabe.Ablehnung = new List<Ablehnung>();
            }

            svtoag.Body.Verfahren.RueckmeldungenNummernvergabe.Ablehnung.Add(GetAblehnungNummervergabe(rd));
            return svtoag;
        }
        /// <summary>
        /// Appends one Rueckmeldung_eAU_KK per element to Verfahren.eAURueckmeldungen, creating the
        /// list and its parents on first use. Closing tags are stepped over as in the other record
        /// readers.
        /// </summary>
        private SVTOAG ReadRueckmeldungAu(SVTOAG svtoag, XmlReader rd)
        {
            if (rd.NodeType == XmlNodeType.EndElement)
            {
                if (!rd.EOF)
                    rd.Read();
                return svtoag;
            }

            if (svtoag == null)
            {
                svtoag = new SVTOAG();
            }

            if (svtoag.Body == null)
            {
                svtoag.Body = new SendungsBody();
            }

            if (svtoag.Body.Verfahren == null)
            {
                svtoag.Body.Verfahren = new Verfahren();
            }

            if (svtoag.Body.Verfahren.eAURueckmeldungen == null)
            {
                svtoag.Body.Verfahren.eAURueckmeldungen = new List<Rueckmeldung_eAU_KK>();
            }

            svtoag.Body.Verfahren.eAURueckmeldungen.Add(GetRueckmeldungAu(rd));
            return svtoag;
        }
        private Rueckmeldung_eAU_KK GetRueckmeldungAu(XmlReader rd)
        {
            var version = rd.GetAttribute("Versionsnummer");
            // Steuerungsdaten, Betriebsnummer_Verursacher and the person block are read without a
            // check; only Ansprechpartner between them is optional.
            rd.ReadStartElement();
            Rueckmeldung_eAU_KK rueckmeldung = new Rueckmeldung_eAU_KK();
            rueckmeldung.Steuerungsdaten = GetSteuerungsdatenRueckmeldungAu(rd);
            rueckmeldung.BnrVerursacher = rd.ReadElementContentAsStringX("Betriebsnummer_Verursacher");
            if (rd.LocalName == "Ansprechpartner")
            {
                rueckmeldung.Ansprechpartner = GetAnsprechpartnerRueckmeldungAu(rd);
            }
            rueckmeldung.AngabenPerson = GetAngabenPersonAu(rd);
            rd.ReadEndElementX();
            return rueckmeldung;
        }
        /// <summary>
        /// Fields are read in the order they appear in the initializer, which is the order the
        /// children must have: Datensatz_ID comes before Aktenzeichen_Verursacher here.
        /// </summary>
        private Steuerungsdaten GetSteuerungsdatenRueckmeldungAu(XmlReader rd)
        {
            rd.ReadStartElement();
            Steuerungsdaten steuerungsdaten = new Steuerungsdaten()
                                              {
                                                  Absendernummer =
                                                      rd.ReadElementContentAsStringX("Absendernummer"),
                                                  Empfaengernummer =
                                                      rd.ReadElementContentAsStringX("Empfaengernummer"),
                                                  DatumErstellung =
                                                      rd.ReadElementContentAsStringX("Datum_Erstellung"),
                                                  ProduktId = rd.ReadElementContentAsStringX("Prod_ID"),
                                                  ModulId = rd.ReadElementContentAsStringX("Mod_ID"),
                                                  DatensatzId = rd.ReadElementContentAsStringX("Datensatz_ID"),
                                                  AktenzeichenVerursacher =
                                                      rd.ReadElementContentAsStringX("Aktenzeichen_Verursacher")
                                              };
            // Stornierung is optional and, when present, comes last. Its two children add the
            // cancellation flag and the original record id to the same Steuerungsdaten.
            if (rd.LocalName == "Stornierung")
            {
                rd.ReadStartElement();
                steuerungsdaten.Stornokennzeichen = rd.ReadElementContentAsStringX("Stornokennzeichen");
                steuerungsdaten.DatensatzIdUrsprungsMeldung= rd.ReadElementContentAsStringX("Datensatz_ID_Ursprungsmeldung");
                rd.ReadEndElementX();
            }
            rd.ReadEndElementX();
            return steuerungsdaten;
        }
        private Ansprechpartner GetAnsprechpartnerRueckmeldungAu(XmlReader rd)
        {
            // Reads the twelve contact children in fixed order, from Geschlecht to Haus_Nr, then
            // the end tag.
            rd.ReadStartElement();
            Ansprechpartner ansprechpartner = new Ansprechpartner();
            ansprechpartner.Geschlecht = rd.ReadElementContentAsStringX("Geschlecht");
            ansprechpartner.Name = rd.ReadElementContentAsStringX("Name_Ansprechpartner");
            ansprechpartner.Telefon = rd.ReadElementContentAsStringX("Telefon_Ansprechpartner");
            ansprechpartner.Fax = rd.ReadElementContentAsStringX("FAX_Ansprechpartner");
            ansprechpartner.E_Mail = rd.ReadElementContentAsStringX("E_Mail_Ansprechpartner");
            ansprechpartner.Name_1 = rd.ReadElementContentAsStringX("Name_1");
            ansprechpartner.Name_2 = rd.ReadElementContentAsStringX("Name_2");
            ansprechpartner.Name_3 = rd.ReadElementContentAsStringX("Name_3");
            ansprechpartner.Plz = rd.ReadElementContentAsStringX("PLZ");
            ansprechpartner.Ort = rd.ReadElementContentAsStringX("Ort");
            ansprechpartner.Strasse = rd.ReadElementContentAsStringX("Strasse");
            ansprechpartner.Hausnummer = rd.ReadElementContentAsStringX("Haus_Nr");
            rd.ReadEndElementX();
            return ansprechpartner;
        }
        /// <summary>
        /// Unlike the A1 person reader, VSNR sits inside eAU_Grundangabe_Name here and is only read
        /// when that group is present. AngabenAu is then read unconditionally before the person
        /// element's end tag.
        /// </summary>
        private AngabenPerson GetAngabenPersonAu(XmlReader rd)
        {
            rd.ReadStartElement();
            AngabenPerson person = new AngabenPerson();
            if (rd.LocalName == "eAU_Grundangabe_Name")
            {
                rd.ReadStartElement();
                person.GrundangabeName = new GrundangabeName()
                                         {
                                             Geschlecht = rd.ReadElementContentAsStringX("Geschlecht"),
                                             Vorname = rd.ReadElementContentAsStringX("Vorname"),
                                             FamilienName = rd.ReadElementContentAsStringX("Familienname")
                                         };
                person.VersicherungsNummer = rd.ReadElementContentAsStringX("VSNR");
                rd.ReadEndElementX();
            }

            person.AngabenAu = GetAngabenAu(rd);
            rd.ReadEndElementX();
            return person;
        }
        private AngabenAu GetAngabenAu(XmlReader rd)
        {
            // Reads eight flat values in fixed order, followed by the optional
            // Stationaerer_Aufenthalt and Bescheinigungsart groups in that order.
            rd.ReadStartElement();
            AngabenAu au = new AngabenAu();
            au.AuAbAg = rd.ReadElementContentAsStringX("AU_ab_AG");
            au.AuSeit = rd.ReadElementContentAsStringX("AU_seit");
            au.AuVoraussichtlichBis = rd.ReadElementContentAsStringX("Voraussichtlich_AU_bis");
            au.AuFestgestelltAm = rd.ReadElementContentAsStringX("Festgestellt_am");
            au.KennzeichenAktuelleAu = rd.ReadElementContentAsStringX("Kennzeichen_aktuelle_Arbeitsunfaehigkeit");
            au.Arbeitsunfall = rd.ReadElementContentAsStringX("Arbeitsunfall");
            au.DArztZugewiesen = rd.ReadElementContentAsStringX("D_Arzt_zugewiesen");
            au.SonstigerUnfall = rd.ReadElementContentAsStringX("Sonstiger_Unfall_Unfallfolgen");
            if (rd.LocalName == "Stationaerer_Aufenthalt")
            {
                rd.ReadStartElement();
                au.StationaererAufenthalt = new StationaererAufenthalt()
                                            {
                                                Aufnahmetag = rd.ReadElementContentAsStringX("Aufnahmetag"),
                                                VoraussichtlicheDauer =
                                                    rd.ReadElementContentAsStringX(
                                                        "Voraussichtliche_Dauer_der_KH_Behandlung")
                                            };
                rd.ReadEndElementX();
            }

            if (rd.LocalName == "Bescheinigungsart")
            {
                rd.ReadStartElement();
                au.Bescheinigungsart = new Bescheinigungsart()
                                       {
                                           Erstbescheinigung = rd.ReadElementContentAsStringX("Erstbescheinigung"),
                                           Folgebescheinigung = rd.ReadElementContentAsStringX("Folgebescheinigung")
                                       };
                rd.ReadEndElementX();
            }

            rd.ReadEndElementX();
            return au;
        }
        /// <summary>
        /// Reads an optional Metadaten block and then any run of Gruppe elements. Each Gruppe holds
        /// a run of Datensatz elements, and each Datensatz holds a run of Wert elements. Every
        /// Gruppe and Datensatz becomes one entry in its parent list, in document order.
        /// </summary>
        private Werteliste_AG GetRvbeaWerteliste_AG(XmlReader rd)
        {
            rd.ReadStartElement();
            Werteliste_AG wertelisteAg = new Werteliste_AG();
            if (rd.LocalName == "Metadaten")
            {
                 rd.ReadStartElement();
                 wertelisteAg.Metadaten.Datentyp = rd.ReadElementContentAsStringX("Datentyp");
                 wertelisteAg.Metadaten.Datentyp_Version = rd.ReadElementContentAsStringX("Datentyp_Version");
                 wertelisteAg.Metadaten.Ds_Id = rd.ReadElementContentAsStringX("Ds_Id");
                 wertelisteAg.Metadaten.Datum_Weiterleitung = rd.ReadElementContentAsStringX("Datum_Weiterleitung");
                 wertelisteAg.Metadaten.Bezugs_Id = rd.ReadElementContentAsStringX("Bezugs_Id");
                 wertelisteAg.Metadaten.Azvu_Ursprungsmeldung = rd.ReadElementContentAsStringX("Azvu_Ursprungsmeldung");
                 wertelisteAg.Metadaten.Datum_Erstellung_Ursprungsmeldung =
                     rd.ReadElementContentAsStringX("Datum_Erstellung_Ursprungsmeldung");
                 wertelisteAg.Metadaten.Vsnr = rd.ReadElementContentAsStringX("Vsnr");
                 wertelisteAg.Metadaten.Bbnrvu = rd.ReadElementContentAsStringX("Bbnrvu");
                 rd.ReadEndElementX();
            }

            while (rd.LocalName == "Gruppe")
            {
                rd.ReadStartElement();
                WertelisteGruppe gruppeListe = new WertelisteGruppe();
                while (rd.LocalName == "Datensatz")
                {
                    rd.ReadStartElement();
                    WertelisteGruppeDatensatz datensatz = new WertelisteGruppeDatensatz();
                    datensatz.Werte =new Dictionary<string, string>();
                    while (rd.LocalName == "Wert")
                    {
                        // The name attribute is fetched before the content is read, because C#
                        // evaluates arguments left to right and an XmlReader exposes attributes
                        // only while it is on the element. Dictionary.Add throws ArgumentException
                        // when two Wert elements in one Datensatz share a name.
                        datensatz.Werte.Add(rd.GetAttributeX("Wert", "name", false), rd.ReadElementContentAsStringX("Wert"));
                    }
                    rd.ReadEndElementX();
                    gruppeListe.Datensaetze.Add(datensatz);
                }

                wertelisteAg.GruppenListe.Add(gruppeListe);
                // Closes the Gruppe after all its Datensatz entries have been read.
                rd.ReadEndElementX();
            }

            rd.ReadEndElementX();
            return wertelisteAg;
        }
        /// <summary>
        /// Steuerungsdaten, Bewilligung_Zahlstellennummer and Bewilligung_Absendernummer are each
        /// optional and tested in that order. Both number groups produce the same BewilligungNummer
        /// shape.
        /// </summary>
        private Bewilligung GetBewilligungNummervergabe(XmlReader rd)
        {
            var version = rd.GetAttribute("Versionsnummer");
            rd.ReadStartElement();
            Bewilligung bewilligung = new Bewilligung();
            if (rd.LocalName == "Steuerungsdaten")
            {
                bewilligung.Steuerungsdaten = GetSteuerungsdatenNummervergabe(rd);
            }

            if (rd.LocalName == "Bewilligung_Zahlstellennummer")
            {
                bewilligung.BewilligungZahlstellennummer = GetBewilligungZahlstellennummer(rd);
            }
            if (rd.LocalName == "Bewilligung_Absendernummer")
            {
                bewilligung.BewilligungAbsendernummer = GetBewilligungAbsendernummer(rd);
            }


            rd.ReadEndElementX(); //Bewilligung

            return bewilligung;
        }
        private Steuerungsdaten GetSteuerungsdatenNummervergabe(XmlReader rd)
        {
            // Reads five children; Aktenzeichen_Verursacher comes before Datensatz_ID here, the
            // reverse of the eAU Steuerungsdaten.
            rd.ReadStartElement();
            Steuerungsdaten steuerungsdaten = new Steuerungsdaten();
            steuerungsdaten.Absendernummer = rd.ReadElementContentAsStringX("Absendernummer");
            steuerungsdaten.Empfaengernummer = rd.ReadElementContentAsStringX("Empfaengernummer");
            steuerungsdaten.DatumErstellung = rd.ReadElementContentAsStringX("Datum_Erstellung");
            steuerungsdaten.AktenzeichenVerursacher = rd.ReadElementContentAsStringX("Aktenzeichen_Verursacher");
            steuerungsdaten.DatensatzId = rd.ReadElementContentAsStringX("Datensatz_ID");
            rd.ReadEndElementX();
            return steuerungsdaten;
        }
        private BewilligungNummer GetBewilligungZahlstellennummer(XmlReader rd)
        {
            // Reads the employer group first, then a single Bescheinigung_PDF string, whereas the
            // A1 records keep a list of PDFs.
            rd.ReadStartElement();
            BewilligungNummer bewilligungNummer = new BewilligungNummer();
            bewilligungNummer.AngabenArbeitgeber = GetAngabenArbeitgeberNummervergabe(rd);
            bewilligungNummer.BescheinigungPdf = rd.ReadElementContentAsStringX("Bescheinigung_PDF");
            rd.ReadEndElementX();

            return bewilligungNummer;
        }
        private AngabenArbeitgeber GetAngabenArbeitgeberNummervergabe(XmlReader rd)
        {
            // Uses the same Betriebsnummer fallback as the A1 employer reader. Here, though,
            // Datensatz_ID_Ursprungsmeldung comes after the number instead of first, and no AZVU
            // field is read.
            rd.ReadStartElement();
            AngabenArbeitgeber arbeitgeber = new AngabenArbeitgeber();
            arbeitgeber.BnrVerursacher = rd.ReadElementContentAsStringX("Betriebsnummer");
            if (string.IsNullOrWhiteSpace(arbeitgeber.BnrVerursacher))
            {
                arbeitgeber.BnrVerursacher = rd.ReadElementContentAsStringX("Betriebsnummer_VU");
            }
            arbeitgeber.DatensatzIdUrsprungsMeldung =
                rd.ReadElementContentAsStringX("Datensatz_ID_Ursprungsmeldung");
            rd.ReadEndElementX();

            return arbeitgeber;
        }

        private BewilligungNummer GetBewilligungAbsendernummer(XmlReader rd)
        {
            rd.ReadStartElement();

            // Object initializer members are assigned in the order written, so the employer group
            // is read before Bescheinigung_PDF.
            return new BewilligungNummer() { AngabenArbeitgeber = GetAngabenArbeitgeberNummervergabe(rd), BescheinigungPdf = rd.ReadElementContentAsStringX("Bescheinigung_PDF") };
        }

        private Ablehnung GetAblehnungNummervergabe(XmlReader rd)
        {
            // Reads two optional groups, then the two reason texts without a check: the
            // Zahlstellennummer reason before the Absendernummer reason.
            var version = rd.GetAttribute("Versionsnummer");
            rd.ReadStartElement();
            Ablehnung ablehnung = new Ablehnung();
            if (rd.LocalName == "Steuerungsdaten")
            {
                ablehnung.Steuerungsdaten = GetSteuerungsdatenNummervergabe(rd);
            }

            if (rd.LocalName == "Angaben_Arbeitgeber")
            {
                ablehnung.AngabenArbeitgeber = GetAngabenArbeitgeberNummervergabe(rd);
            }

            ablehnung.GruendeAblehnungZahlstellenNummer =
                rd.ReadElementContentAsStringX("Gruende_Ablehnung_ZSNR");
            ablehnung.GruendeAblehnungAbsenderNummer =
                rd.ReadElementContentAsStringX("Gruende_Ablehnung_ABNR");

            rd.ReadEndElementX();

            return ablehnung;
        }
        /// <summary>
        /// Starts on the Parser_Fehler element itself. It creates every parent that
        /// ReadVerarbeitungsErgebnis needs, including a Header, and then lets that method read the
        /// error block.
        /// </summary>
        private SVTOAG ReadParserFehler(SVTOAG svtoag, XmlReader rd)
        {
            if (svtoag == null)
                svtoag = new SVTOAG();
            if (svtoag.Header == null)
                svtoag.Header = new SendungHeaderAgToSv();
            if (svtoag.Body == null)
                svtoag.Body = new SendungsBody();
            if (svtoag.Body.Verarbeitungsergebnis == null)
                svtoag.Body.Verarbeitungsergebnis = new Verarbeitungsergebnis();
            svtoag =  ReadVerarbeitungsErgebnis(svtoag, rd);
            return svtoag;
        }
        /// <summary>
        /// Does the same as ReadParserFehler for a Dateifehler element met by the top-level loop.
        /// </summary>
        private SVTOAG ReadDateifehler(SVTOAG svtoag, XmlReader rd)
        {
            if (svtoag == null)
                svtoag = new SVTOAG();
            if (svtoag.Header == null)
                svtoag.Header = new SendungHeaderAgToSv();
            if (svtoag.Body == null)
                svtoag.Body = new SendungsBody();
            if (svtoag.Body.Verarbeitungsergebnis == null)
                svtoag.Body.Verarbeitungsergebnis = new Verarbeitungsergebnis();
            svtoag =  ReadVerarbeitungsErgebnis(svtoag, rd);
            return svtoag;
        }
        /// <summary>
        /// Does the same as ReadParserFehler for a Kernpruefung element. In GetFehlermeldungen that
        /// name leads directly to the Datensatzabweisung reader.
        /// </summary>
        private SVTOAG ReadKernpruefung(SVTOAG svtoag, XmlReader rd)
        {
            if (svtoag == null)
                svtoag = new SVTOAG();
            if (svtoag.Header == null)
                svtoag.Header = new SendungHeaderAgToSv();
            if (svtoag.Body == null)
                svtoag.Body = new SendungsBody();
            if (svtoag.Body.Verarbeitungsergebnis == null)
                svtoag.Body.Verarbeitungsergebnis = new Verarbeitungsergebnis();
            svtoag =  ReadVerarbeitungsErgebnis(svtoag, rd);
            return svtoag;
        }
    }
}
