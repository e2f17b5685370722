/*
 * Keeps a log of file-processing actions in the XML file Protokoll.xml inside a given directory.
 * Each Eintrag element is identified by its Guid child and holds header child elements, one Aktion
 * child per recorded action with details as attributes, and optional StatusabfrageDetails blocks.
 * A write validates the item, reloads the file into LogDocument, finds or builds the entry,
 * updates or appends its action, and overwrites the header fields. It then marks follow-up actions
 * on the matching data-delivery entry, trims the file and saves it. Reads turn entries back into
 * ProtokollItem objects with action and status-query lists. When LimitEntries is on, both reads
 * and writes move the oldest entries into a timestamped backup file.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using System.Globalization;
using System.Xml.Linq;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;

namespace SOLRATIA.dakota.Protokoll
{
    /// <summary>
    /// No document is held between calls: each write reloads the file into LogDocument, and reads
    /// and deletes load their own copy, so every call starts from what is currently on disk.
    /// </summary>
    public class Protokoll
    {
        /// <summary>
        /// Only checks the arguments and composes the file path; nothing here touches or creates
        /// the directory or the file.
        /// </summary>
        public Protokoll(Helper.Helper helper, string logDirectory)
        {
            ArgumentNullException.ThrowIfNull(helper);

            // A blank or whitespace-only directory is rejected, so LogFile always points to
            // Protokoll.xml below a non-blank directory.
            if (string.IsNullOrWhiteSpace(logDirectory)) throw new ArgumentException("Das Protokollverzeichnis darf nicht leer sein!", nameof(logDirectory));

            Helper = helper;
            LogDirectory = logDirectory;
            LogFile = Path.Combine(LogDirectory, "Protokoll.xml");
        }

        /// <summary>
        /// Turns trimming in TrimLogFile on; only the setter is public, so callers cannot read the
        /// flag back.
        /// </summary>
        public bool LimitEntries { private get; set; }

        /// <summary>
        /// Entry count the file must exceed before a trim starts; a negative value switches
        /// trimming off, as does a negative Threshold.
        /// </summary>
        public int MaxEntries { get; set; }

        /// <summary>
        /// Number of entries left after a trim; because a trim also waits until the count exceeds
        /// Threshold, a value above MaxEntries delays trimming until the larger count is passed.
        /// </summary>
        public int Threshold { get; set; }

        /// <summary>
        /// Used to drop write protection before opening a file and to delete a backup file when a
        /// trim fails.
        /// </summary>
        private Helper.Helper Helper { get; }

        private string LogDirectory { get; set; }

        /// <summary>
        /// Document loaded or created by the last TryWriteLogEntry call, or null when that failed;
        /// it is replaced on every write and never read by the read or delete methods.
        /// </summary>
        private XDocument LogDocument { get; set; }

        private string LogFile { get; set; }

        /// <summary>
        /// Reads every entry, trimming the file first, and returns either the complete list or an
        /// empty list with err set; a single unreadable entry discards the whole result.
        /// </summary>
        public List<ProtokollItem> GetLogEntries(out string err)
        {
            err = string.Empty;

            // A missing file yields an empty list with an empty err, which looks the same to the
            // caller as a file with no entries.
            if (!File.Exists(LogFile)) return [];

            try
            {
                var xmlProtokoll = XElement.Load(LogFile);
                // Reading can rewrite the file: when trimming applies, old entries are moved to a
                // backup and the shortened root is saved before anything is parsed.
                if (!TrimLogFile(ref xmlProtokoll, out err)) return [];

                var logEntries = new List<ProtokollItem>();

                foreach (var eintrag in xmlProtokoll.Elements())
                {
                    // FillLogEntry fails when an entry has an empty Guid or an attribute that
                    // cannot be converted, and the loop then stops at that entry.
                    if (!FillLogEntry(eintrag, out var protokollEintrag, out var textErr) || protokollEintrag == null)
                    {
                        err = $"Ein Protokolleintrag kann nicht gelesen werden! {textErr}";

                        return [];
                    }

                    logEntries.Add(protokollEintrag);
                }

                return logEntries;
            }
            catch (Exception ex)
            {
                err = $"Die Protokolleinträge können nicht gelesen werden! {ex.Message}";

                return [];
            }
        }

        /// <summary>
        /// Löscht einen Eintrag aus dem Protokoll.
        /// </summary>
        /// <param name="guid">Die Guid des zu löschenden Eintrags.</param>
        /// <param name="err">Gibt im Fehlerfall den Fehlertext zurück.</param>
        /// <returns><see cref="ProcessingResult.Erfolgreich"/>, wenn der Eintrag erfolgreich aus dem Protokoll gelöscht wird, <see cref="ProcessingResult.DatensatzNichtVorhanden"/> wenn der Eintrag im Protokoll nicht vorhanden ist und <see cref="ProcessingResult.FehlGeschlagen"/>, wenn es einen Fehler beim Löschen des Eintrags aus dem Protokoll gab.</returns>
        public ProcessingResult TryDeleteLogEntry(string guid, out string err) => DeleteLogEntry([guid], out err);

        /// <summary>
        /// Löscht mehrere Einträge aus dem Protokoll.
        /// </summary>
        /// <param name="guidListe">Liste der GUIDs der zu löschenden Protokolleinträge.</param>
        /// <param name="err">Gibt im Fehlerfall den Fehlertext zurück.</param>
        /// <returns>
        /// <see cref="ProcessingResult.Erfolgreich"/> wenn alle angegebenen Einträge erfolgreich gelöscht
        /// wurden,
        /// <see cref="ProcessingResult.DatensatzNichtVorhanden"/> wenn mindestens ein Eintrag im Protokoll
        /// nicht vorhanden
        /// war,
        /// <see cref="ProcessingResult.FehlGeschlagen"/> wenn keine GUIDs angegeben wurden oder bei Lade- oder Speicherfehlern.
        /// </returns>
        public ProcessingResult TryDeleteLogEntry(List<string> guidListe, out string err) => DeleteLogEntry(guidListe, out err);

        /// <summary>
        /// Looks up one entry by Guid without trimming; a missing file and a missing entry both
        /// give DatensatzNichtVorhanden, and only load or parse errors give FehlGeschlagen.
        /// </summary>
        public ProcessingResult TryGetLogEntry(out ProtokollItem? protokollEintrag, string guid, out string err)
        {
            err = string.Empty;
            protokollEintrag = null;

            if (!File.Exists(LogFile)) return ProcessingResult.DatensatzNichtVorhanden;

            try
            {
                // The comparison is exact and case-sensitive, and only the first match is read, so
                // a second entry with the same Guid stays unseen.
                var eintrag = XElement.Load(LogFile).Elements().FirstOrDefault(p => p.Element("Guid")?.Value == guid);

                if (eintrag == null) return ProcessingResult.DatensatzNichtVorhanden;

                bool ergebnis = FillLogEntry(eintrag, out protokollEintrag, out var protErr);

                // When parsing fails, protokollEintrag may still be null, and err combines the
                // Guid with FillLogEntry's message.
                return !ergebnis ? Fail($"Der Protokolleintrag mit der Guid \"{guid}\" kann nicht gelesen werden! {protErr}", out err) : ProcessingResult.Erfolgreich;
            }
            catch (Exception ex)
            {
                return Fail($"Der Protokolleintrag mit der Guid \"{guid}\" kann nicht gelesen werden! {ex.Message}", out err);
            }
        }

        /// <summary>
        /// Inserts a new entry or updates the one with the same Guid; both cases return Erfolgreich
        /// when saving and trimming succeed.
        /// </summary>
        public ProcessingResult TryWriteLogEntry(ProtokollItem? protokollEintrag, out string err)
        {
            if (protokollEintrag == null) return Fail("Der Protokolleintrag wurde nicht angegeben!", out err);

            // The interpolated message reads the validation text from err before Fail overwrites
            // err with the combined text.
            if (!ValidateLogValues(protokollEintrag, out err)) return Fail($"Der Protokolleintrag kann nicht gespeichert werden! {err}", out err);

            // CreateLogFile reloads the file from disk on every write, so entries deleted or
            // trimmed since the last write are not brought back.
            if (!CreateLogFile(out err) || LogFile == null)
            {
                if (err.IsEmpty()) err = "LogFile ist NULL!";

                return ProcessingResult.FehlGeschlagen;
            }

            try
            {
                // The fallback root is detached from LogDocument; only a document with a root is
                // written back by the save below.
                var protokoll = LogDocument?.Root ?? new XElement("Protokoll");

                var existingEntry = FindEnry(protokoll, protokollEintrag.Guid);
                // Here Erfolgreich means "entry found" and tells SetDefaultError to update
                // children in place instead of appending them.
                var leResult = existingEntry == null ? ProcessingResult.DatensatzNichtVorhanden : ProcessingResult.Erfolgreich;
                var eintrag = existingEntry ?? CreateNewEntry(protokollEintrag);

                // For a new entry, protokoll does not yet contain it, so HandleActions finds
                // neither the entry nor a matching action, and the Aktion built by CreateNewEntry
                // stays its only one.
                HandleActions(protokoll, eintrag, protokollEintrag);
                SetDefaultError(eintrag, protokollEintrag, leResult);

                // nur hinzufügen, wenn der Eintrag noch nicht existiert
                if (leResult == ProcessingResult.DatensatzNichtVorhanden) protokoll.Add(eintrag);

                // Each of these three steps checks its own DateiTyp or Aktion and otherwise does
                // nothing; they change the entry found as the matching data delivery (DateiTyp
                // NutzdatenDatei), which need not be the entry just written.
                SetExtraQuittung(ref protokoll, protokollEintrag);
                SetTechnischerFehler(ref protokoll, protokollEintrag);
                SetVerarbeitungsBestaetigung(ref protokoll, protokollEintrag);

                // The save runs even when trimming fails, so the new data is written while the
                // result still reports FehlGeschlagen; after a successful trim, this save rewrites
                // the file with the document's declaration and comment.
                bool trimResult = TrimLogFile(ref protokoll, out err);
                LogDocument?.Save(LogFile);

                return trimResult ? ProcessingResult.Erfolgreich : ProcessingResult.FehlGeschlagen;
            }
            catch (Exception ex)
            {
                return Fail($"Der Protokolleintrag kann nicht gespeichert werden! {ex.Message}", out err);
            }
        }

        private bool CreateLogBackup(out XDocument xDocument, out string dateiName, out string err)
        {
            // The name has one-second resolution, so two trims within the same second share a
            // backup: OpenOrCreateFile loads the existing file and the second batch is appended to
            // it.
            dateiName = Path.Combine(LogDirectory, $"Protokoll_{DateTime.Now:yyyyMMdd_HHmmss}.xml");
            return (xDocument = OpenOrCreateFile(dateiName, "Protokoll", out err)) != null;
        }

        private bool CreateLogFile(out string err)
        {
            // Loads the current file or creates a new one; on failure LogDocument becomes null and
            // err carries OpenOrCreateFile's message.
            LogDocument = OpenOrCreateFile(LogFile, "Protokoll", out err);
            return LogDocument != null;
        }

        /// <summary>
        /// Builds a detached entry with a Guid child, a Version attribute (left out when blank) and
        /// a first Aktion child carrying the item's action attributes.
        /// </summary>
        private XElement CreateNewEntry(ProtokollItem item)
        {
            var eintrag = new XElement("Eintrag");

            SetElement(ref eintrag, "Guid", item.Guid);
            SetAttribut(ref eintrag, "Version", item.Version);

            // An enum's ToString is never blank, so SetElement returns the appended Aktion element
            // here and SetAction receives a non-null element.
            var aktionElement = SetElement(ref eintrag, "Aktion", item.Aktion);
            SetAction(ref aktionElement, item);

            return eintrag;
        }

        /// <summary>
        /// Removes entries by Guid in one load and save; missing Guids are collected in err while
        /// the other Guids are still removed.
        /// </summary>
        private ProcessingResult DeleteLogEntry(IEnumerable<string> guidListe, out string err)
        {
            err = string.Empty;

            // Guids are trimmed and blank ones dropped, so a list holding only blanks counts as
            // empty and fails.
            var toleranteListe = guidListe?
                .Select(g => g?.Trim())
                .Where(g => !string.IsNullOrWhiteSpace(g))
                .ToList();

            if (toleranteListe == null || toleranteListe.Count == 0)
            {
                return Fail("Die Guids der zu löschenden Protokolleinträge wurden nicht angegeben!", out err);
            }

            // No file means no entry can exist, so every requested Guid is reported as missing
            // without touching the disk.
            if (!File.Exists(LogFile))
            {
                // nichts vorhanden => jede angeforderte Guid ist "nicht vorhanden"
                return ProcessingResult.DatensatzNichtVorhanden;
            }

            XDocument dokument;
            try
            {
                dokument = XDocument.Load(LogFile);
            }
            catch (Exception ex)
            {
                return Fail($"Die Protokolldatei konnte nicht geladen werden! {ex.Message}", out err);
            }

            var anyDeleted = false;

            // The list is not deduplicated: a Guid listed twice removes two entries with that
            // Guid, or reports the second as missing when only one exists.
            foreach (var guid in toleranteListe)
            {
                try
                {
                    // Only the first matching entry is removed per listed Guid, so duplicates in
                    // the file survive one request.
                    var eintrag = dokument.Root?.Elements()
                        .FirstOrDefault(p => (string?)p.Element("Guid") == guid);

                    if (eintrag != null)
                    {
                        eintrag.Remove();
                        anyDeleted = true;
                    }
                    else
                    {
                        // A missing Guid does not stop the loop; its message is added to err and
                        // the remaining Guids are still processed.
                        err = $"{err.IfEmpty(Environment.NewLine)}Der Protokolleintrag mit der Guid \"{guid}\" existiert nicht!";
                    }
                }
                catch (Exception ex)
                {
                    return Fail($"Der Protokolleintrag mit der Guid \"{guid}\" kann nicht gelöscht werden! {ex.Message}", out err);
                }
            }

            // The file is written only when something was actually removed, so a request naming
            // only missing Guids leaves the file untouched.
            if (anyDeleted)
            {
                try
                {
                    dokument.Save(LogFile);
                }
                catch (Exception ex)
                {
                    return Fail($"Die Protokolldatei konnte nicht gespeichert werden! {ex.Message}", out err);
                }
            }

            // A partial hit still reports missing records: with one present and one absent Guid,
            // the present entry is removed and saved, yet the result is DatensatzNichtVorhanden
            // with err naming the absent Guid.
            return !err.IsEmpty() ? ProcessingResult.DatensatzNichtVorhanden : ProcessingResult.Erfolgreich;
        }

        /// <summary>
        /// Shared exit that stores the message in err and returns FehlGeschlagen, letting callers
        /// write return Fail(...).
        /// </summary>
        private ProcessingResult Fail(string message, out string err)
        {
            err = message;
            return ProcessingResult.FehlGeschlagen;
        }

        /// <summary>
        /// Parses one Eintrag element into a ProtokollItem; every failure is returned as false with
        /// err set instead of thrown.
        /// </summary>
        private bool FillLogEntry(XElement eintrag, out ProtokollItem? protokollEintrag, out string err)
        {
            // A missing child element reads as an empty string, so absent header fields become
            // empty strings rather than null.
            static string GetValue(XElement parent, string name) => parent.Element(name)?.Value ?? string.Empty;

            err = string.Empty;
            protokollEintrag = null;

            try
            {
                // The item-level action fields are reset to defaults because the stored actions
                // are returned in AktionsListe; Version is taken from the entry and, as the
                // IfEmpty alternative, from the Guid element's attribute.
                protokollEintrag = new ProtokollItem
                {
                    Guid = GetValue(eintrag, "Guid"),
                    Version = GetAttributeValue(eintrag, "Version").IfEmpty(GetAttributeValue(eintrag.Element("Guid"), "Version")),
                    Aktion = default,
                    Zeitpunkt = default,
                    Information = string.Empty,
                    Dateiname = GetValue(eintrag, "Dateiname"),
                    Dateipfad = GetValue(eintrag, "Dateipfad"),
                    VerschluesselungsVerfahren = ToEnum(GetValue(eintrag, "VerschluesselungsVerfahren"), default(EncryptionType)),
                    DateiTyp = ToEnum(GetValue(eintrag, "DateiTyp"), default(FileType)),
                    Id = GetValue(eintrag, "Id"),
                    ZertifikatsVerzeichnis = GetValue(eintrag, "ZertifikatsVerzeichnis"),
                    AbsenderEigner = GetValue(eintrag, "AbsenderEigner"),
                    AbsenderPhysikalisch = GetValue(eintrag, "AbsenderPhysikalisch"),
                    EmpfaengerNutzer = GetValue(eintrag, "EmpfaengerNutzer"),
                    EmpfaengerPhysikalisch = GetValue(eintrag, "EmpfaengerPhysikalisch"),
                    Ausgabepfad = GetValue(eintrag, "Ausgabepfad"),
                    DateifolgeNummerAg = GetValue(eintrag, "DateifolgeNummerAg"),
                    KassenArt = string.IsNullOrWhiteSpace(GetValue(eintrag, "KassenArt")) ? "Sonstige" : GetValue(eintrag, "KassenArt"),
                    VerfahrensKennung = GetValue(eintrag, "VerfahrensKennung"),
                    AktionErfolgreichAusgefuehrt = false
                };

                // The Guid check comes after construction, so an entry without a Guid is rejected
                // even though all other fields parsed.
                if (protokollEintrag.Guid.IsEmpty())
                {
                    err = "Ein Protkolleintrag kann nicht gefüllt werden, da die Guid leer ist!";
                    return false;
                }

                // One ActionItem per Aktion child in document order; the attribute Verzeichnis
                // maps to VerzeichnisBeiVerzeichnisAusgabe and Archiv to ArchivDatei. A missing
                // AktionErfolgreichAusgefuehrt attribute reads as an empty string, which
                // Convert.ToBoolean rejects, so the whole entry fails to read.
                protokollEintrag.AktionsListe = [..
                    eintrag.Elements("Aktion")
                        .Select(element => new ActionItem
                           {
                               Aktion = ToEnum(element?.Value, default(ActionType)),
                               Zeitpunkt = GetZeitpunkt(element),
                               AktionErfolgreichAusgefuehrt = Convert.ToBoolean(GetAttributeValue(element, "AktionErfolgreichAusgefuehrt")),
                               Information = GetAttributeValue(element, "Information"),
                               UebertragungsArt = ToEnum(GetAttributeValue(element, "UebertragungsArt"), TransmissionType.Unbekannt),
                               EmpfaengerEmailAdresse = GetAttributeValue(element, "EmpfaengerEmailAdresse"),
                               VerzeichnisBeiVerzeichnisAusgabe = GetAttributeValue(element, "Verzeichnis"),
                               ExtraServer = ToEnum(GetAttributeValue(element, "eXTraServer"), ExtraServerType.Unbekannt),
                               Url = GetAttributeValue(element, "Url"),
                               RequestId = GetAttributeValue(element, "RequestId"),
                               ResponseId = GetAttributeValue(element, "ResponseId"),
                               BusinessProcessId = GetAttributeValue(element, "BusinessProcessId"),
                               TransportReportCode = GetAttributeValue(element, "TransportReportCode"),
                               TransportReportText = GetAttributeValue(element, "TransportReportText"),
                               TransportHeaderProcedure = GetAttributeValue(element, "TransportHeaderProcedure"),
                               ReportCode = GetAttributeValue(element, "ReportCode"),
                               ReportText = GetAttributeValue(element, "ReportText"),
                               Dateiname = GetAttributeValue(element, "Dateiname"),
                               DateifolgeNummerAg = GetAttributeValue(element, "DateifolgeNummerAg"),
                               DateifolgeNummerDav = GetAttributeValue(element, "DateifolgeNummerDav"),
                               AuftragsNr = GetAttributeValue(element, "AuftragsNr"),
                               ArchivDatei = GetAttributeValue(element, "Archiv")
                           })];

                // Children of every StatusabfrageDetails block are flattened into one list, so
                // blocks appended by repeated writes all appear; AnnahmeBestaetigt must hold a
                // parseable boolean, as above.
                protokollEintrag.StatusabfrageListe = [.. eintrag.Elements("StatusabfrageDetails").Elements().Select(element => new StatusabfrageItem
                {
                    ExtraServer = ToEnum(GetAttributeValue(element, "eXTraServer"), ExtraServerType.Unbekannt),
                    Url = GetAttributeValue(element, "Url"),
                    AbsenderId = GetAttributeValue(element, "AbsenderId"),
                    DatenannahmeStelle = GetAttributeValue(element, "DatenannahmeStelle"),
                    Verfahren = GetAttributeValue(element, "Verfahren"),
                    RequestId = GetAttributeValue(element, "RequestId"),
                    ResponseId = GetAttributeValue(element, "ResponseId"),
                    BusinessProcessId = GetAttributeValue(element, "BusinessProcessId"),
                    TransportReportCode = GetAttributeValue(element, "TransportReportCode"),
                    TransportReportText = GetAttributeValue(element, "TransportReportText"),
                    TransportHeaderProcedure = GetAttributeValue(element, "TransportHeaderProcedure"),
                    ReportCode = GetAttributeValue(element, "ReportCode"),
                    ReportText = GetAttributeValue(element, "ReportText"),
                    AnnahmeBestaetigt = Convert.ToBoolean(GetAttributeValue(element, "AnnahmeBestaetigt"))
                })];

                return true;
            }
            catch (Exception ex)
            {
                err = $"Der Protokolleintrag kann nicht gefüllt werden! {ex.Message}";
                return false;
            }
        }

        /// <summary>
        /// Returns the first top-level entry whose Guid child matches exactly; the string cast
        /// yields null for a missing Guid element, so such entries never match.
        /// </summary>
        private XElement? FindEnry(XElement protokoll, string guid) => protokoll.Elements().FirstOrDefault(p => (string?)p.Element("Guid") == guid);

        /// <summary>
        /// Finds the first NutzdatenDatei entry that has a DateiUebertragen action whose ResponseId
        /// or BusinessProcessId attribute matches the item case-insensitively; with both ids empty
        /// on the item, nothing matches.
        /// </summary>
        private XElement? GetDataDelivery(ref XElement protokoll, ProtokollItem protokollEintrag) => protokoll.Elements().FirstOrDefault(xElement =>
        {
            if (!string.Equals(xElement.Element("DateiTyp")?.Value, FileType.NutzdatenDatei.ToString(), StringComparison.OrdinalIgnoreCase)) return false;

            return xElement.Elements("Aktion").Any(aktion =>
            {
                if (!string.Equals(aktion.Value, ActionType.DateiUebertragen.ToString(), StringComparison.OrdinalIgnoreCase)) return false;

                // OrdinalIgnoreCase also treats two nulls as equal, so an empty id on the item
                // never counts as a match.
                bool sameResponseId = !string.IsNullOrEmpty(protokollEintrag.ResponseId) && string.Equals(aktion.Attribute("ResponseId")?.Value, protokollEintrag.ResponseId, StringComparison.OrdinalIgnoreCase);
                bool sameBusinessProcessId = !string.IsNullOrEmpty(protokollEintrag.BusinessProcessId) && string.Equals(aktion.Attribute("BusinessProcessId")?.Value, protokollEintrag.BusinessProcessId, StringComparison.OrdinalIgnoreCase);

                return sameResponseId || sameBusinessProcessId;
            });
        });

        /// <summary>
        /// Accepts only the round-trip "o" format that SetAction writes; any other text or a
        /// missing attribute gives null instead of an exception.
        /// </summary>
        private DateTime? GetZeitpunkt(XElement? element)
        {
            var value = element?.Attribute("Zeitpunkt")?.Value;

            if (string.IsNullOrWhiteSpace(value)) return null;

            if (DateTime.TryParseExact(value, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dt)) return dt;

            return null;
        }

        /// <summary>
        /// Records the item's action on an existing entry: it updates the matching Aktion element
        /// when there is one and otherwise appends a new one.
        /// </summary>
        private void HandleActions(XElement protokoll, XElement eintrag, ProtokollItem item)
        {
            // A failed transfer of a status query adds no action at all; header fields are still
            // written later by SetDefaultError.
            if (item.DateiTyp == FileType.ExtraStatusabfrage && item.Aktion == ActionType.DateiUebertragen && !item.AktionErfolgreichAusgefuehrt) return;

            // The cast reads only the first Aktion child, so an action recorded as a later child
            // does not match and gets appended again below.
            var aktionElement = protokoll.Descendants("Eintrag").FirstOrDefault(p => (string?)p.Element("Guid") == item.Guid && (string?)p.Element("Aktion") == item.Aktion.ToString())?.Element("Aktion");

            if (aktionElement != null)
            {
                SetAction(ref aktionElement, item);
            }
            else
            {
                var existingEntry = FindEnry(protokoll, item.Guid);

                if (existingEntry != null)
                {
                    // SetElement without the update flag appends, which is how an entry collects
                    // several Aktion children.
                    var newAktion = SetElement(ref existingEntry, "Aktion", item.Aktion);
                    SetAction(ref newAktion, item);
                }
            }
        }

        /// <summary>
        /// Returns the parsed file or, when it is missing or unreadable, a new document holding an
        /// XML declaration, a comment and an empty root, which is saved at once; null only when
        /// saving fails.
        /// </summary>
        private XDocument? OpenOrCreateFile(string dateiPfad, string rootElementName, out string err)
        {
            err = string.Empty;

            // The result of removing write protection is ignored; a file that stays read-only
            // shows up as a save error later.
            Helper.LoescheSchreibschutz(dateiPfad, out _);

            if (File.Exists(dateiPfad))
                try
                {
                    return XDocument.Load(dateiPfad);
                }
                catch
                {
                    try
                    {
                        // An unreadable file is kept under a name with a millisecond timestamp
                        // before it is replaced; if the rename fails, the save below overwrites
                        // the unreadable file.
                        var backup = $"{dateiPfad}_{DateTime.Now:yyyyMMdd_HHmmssfff}";
                        File.Move(dateiPfad, backup);
                    }
                    catch { }
                }

            try
            {
                var doc = new XDocument(
                    new XDeclaration("1.0", "utf-8", "yes"),
                    new XComment("dakota Protokoll"),
                    new XElement(rootElementName)
                );

                doc.Save(dateiPfad);

                return doc;
            }
            catch (Exception ex)
            {
                err = $"Die XML-Datei \"{dateiPfad}\" kann nicht angelegt werden! {ex.Message}";
                return null;
            }
        }

        /// <summary>
        /// Sets the action attributes from the item; attributes not named in the list keep their
        /// old values on an existing element.
        /// </summary>
        private void SetAction(ref XElement element, ProtokollItem eintrag)
        {
            ArgumentNullException.ThrowIfNull(element);

            // Zeitpunkt, success flag and Information are always set; a null Zeitpunkt formats as
            // an empty string, which SetAttribut turns into removing the attribute.
            var attrs = new List<(string, object?)>
            {
                ("Zeitpunkt", $"{eintrag.Zeitpunkt:o}"),
                ("AktionErfolgreichAusgefuehrt", eintrag.AktionErfolgreichAusgefuehrt),
                ("Information", eintrag.Information)
            };

            // Only acknowledged files record the file name and both sequence numbers on the action
            // itself.
            if (eintrag.Aktion == ActionType.DateiQuittiert)
            {
                attrs.AddRange(new ValueTuple<string, object?>[] { ("Dateiname", eintrag.Dateiname), ("DateifolgeNummerAg", eintrag.DateifolgeNummerAg), ("DateifolgeNummerDav", eintrag.DateifolgeNummerDav) });
            }

            if (
                eintrag.Aktion == ActionType.Unbekannt
                || eintrag.Aktion == ActionType.DateiUebertragen
                || eintrag.Aktion == ActionType.DateiErneutUebertragen
                || eintrag.Aktion == ActionType.DateiQuittiert
                || eintrag.Aktion == ActionType.DateiEmpfangen
            )
            {
                attrs.Add(("UebertragungsArt", eintrag.UebertragungsArt));

                // Example: DateiUebertragen by Smtp adds UebertragungsArt and
                // EmpfaengerEmailAdresse, while VerzeichnisAusgabe stores Ausgabepfad under the
                // attribute name Verzeichnis.
                switch (eintrag.UebertragungsArt)
                {
                    case TransmissionType.Smtp:
                    case TransmissionType.Mapi:
                        attrs.Add(("EmpfaengerEmailAdresse", eintrag.EmpfaengerEmailAdresse));
                        break;
                    case TransmissionType.VerzeichnisAusgabe:
                        attrs.Add(("Verzeichnis", eintrag.Ausgabepfad));
                        break;
                }
            }

            if (eintrag.DateiTyp == FileType.ZertifizierungsAntrag)
            {
                attrs.Add(("AuftragsNr", eintrag.AuftragsNr));
            }

            // The archive path is written as Archiv, which FillLogEntry reads back into
            // ArchivDatei.
            if (eintrag.Aktion == ActionType.TechnischerFehler)
            {
                attrs.Add(("Archiv", eintrag.ArchivPfad));
            }

            var uebertragungMitExtra =
                eintrag.UebertragungsArt is TransmissionType.Http
                or TransmissionType.Mtom
                or TransmissionType.Synchron;

            var aktionenRückgängig = eintrag.Aktion is ActionType.TechnischerFehler or ActionType.DateiArchiviert;

            // Transport details are recorded for Http, Mtom and Synchron transfers except on
            // TechnischerFehler and DateiArchiviert actions; SetTechnischerFehler writes its own
            // set of these attributes.
            if (uebertragungMitExtra && !aktionenRückgängig)
            {
                attrs.AddRange(new ValueTuple<string, object?>[]
                {
                    ("eXTraServer", eintrag.ExtraServer),
                    ("Url", eintrag.Url),
                    ("RequestId", eintrag.RequestId),
                    ("ResponseId", eintrag.ResponseId),
                    ("BusinessProcessId", eintrag.BusinessProcessId),
                    ("TransportReportCode", eintrag.TransportReportCode),
                    ("TransportReportText", eintrag.TransportReportText),
                    ("TransportHeaderProcedure", eintrag.TransportHeaderProcedure),
                    ("ReportCode", eintrag.ReportCode),
                    ("ReportText", eintrag.ReportText)
                });
            }

            SetAttributesFromArray(ref element, [.. attrs]);
        }


        /// <summary>
        /// Writes the value's ToString or removes the attribute when that is blank; false becomes
        /// "False" and stays, while an empty Information removes the attribute.
        /// </summary>
        private void SetAttribut(ref XElement element, string attributName, object? attributInhalt)
        {
            var inhalt = attributInhalt?.ToString();

            if (string.IsNullOrWhiteSpace(inhalt))
            {
                element.SetAttributeValue(attributName, null);
                return;
            }

            element.SetAttributeValue(attributName, inhalt);
        }

        /// <summary>
        /// Applies the pairs in order through SetAttribut, so blank values remove their attributes.
        /// </summary>
        private void SetAttributesFromArray(ref XElement element, (string name, object? value)[] attrs)
        {
            foreach (var (name, value) in attrs)
                SetAttribut(ref element, name, value);
        }

        /// <summary>
        /// Writes the header fields of an entry; for a found entry each field is updated in place
        /// or removed when blank, for a new entry non-blank fields are appended.
        /// </summary>
        private void SetDefaultError(XElement eintrag, ProtokollItem item, ProcessingResult leseErgebnis)
        {
            var leseValid = leseErgebnis == ProcessingResult.Erfolgreich;

            SetElement(ref eintrag, "Dateiname", item.Dateiname, leseValid);
            SetElement(ref eintrag, "Dateipfad", item.Dateipfad, leseValid);
            SetElement(ref eintrag, "VerschluesselungsVerfahren", item.VerschluesselungsVerfahren, leseValid);
            SetElement(ref eintrag, "DateiTyp", item.DateiTyp, leseValid);
            SetElement(ref eintrag, "Id", item.Id, leseValid);
            SetElement(ref eintrag, "ZertifikatsVerzeichnis", item.ZertifikatsVerzeichnis, leseValid);
            SetElement(ref eintrag, "AbsenderEigner", item.AbsenderEigner, leseValid);
            SetElement(ref eintrag, "AbsenderPhysikalisch", item.AbsenderPhysikalisch, leseValid);
            SetElement(ref eintrag, "EmpfaengerNutzer", item.EmpfaengerNutzer, leseValid);
            SetElement(ref eintrag, "EmpfaengerPhysikalisch", item.EmpfaengerPhysikalisch, leseValid);

            // For DateiQuittiert the stored sequence number stays unchanged; otherwise the value
            // produced by FileNumber.Parse is stored through its ToString.
            if (item.Aktion != ActionType.DateiQuittiert)
            {
                var dateiFolgeNummerAg = item.DateifolgeNummerAg;
                SetElement(ref eintrag, "DateifolgeNummerAg", !string.IsNullOrWhiteSpace(dateiFolgeNummerAg) ? FileNumber.Parse(dateiFolgeNummerAg) : null, leseValid);
            }

            SetElement(ref eintrag, "KassenArt", item.KassenArt, leseValid);
            SetElement(ref eintrag, "VerfahrensKennung", item.VerfahrensKennung, leseValid);
            SetElement(ref eintrag, "Ausgabepfad", item.Ausgabepfad, leseValid);

            // Status-query details are appended here for found and new entries alike, so each
            // qualifying write adds another StatusabfrageDetails block.
            SetStatusabfrageElements(ref eintrag, item);
        }

        /// <summary>
        /// With elementAktualisieren the direct child is updated or removed; without it, the lookup
        /// goes through nested Eintrag elements, which entries built here do not contain, so a new
        /// child is appended. Returns the element written, or null when the content is blank.
        /// </summary>
        private XElement? SetElement(ref XElement rootElement, string elementName, object? inhalt, bool elementAktualisieren = false)
        {
            // This only replaces a null argument; a new element created here is not attached to
            // any document.
            rootElement ??= new XElement("Eintrag");

            var elementInhalt = inhalt?.ToString();
            XElement? valueElement;

            if (elementAktualisieren)
                valueElement = rootElement.Element(elementName);
            else
                valueElement = rootElement.Descendants("Eintrag")
                    .FirstOrDefault(x => !x.Elements(elementName).Any())?
                    .Element(elementName);

            // Blank content removes an element that was found and returns null, so callers must
            // expect null.
            if (string.IsNullOrWhiteSpace(elementInhalt))
            {
                valueElement?.Remove();
                return null;
            }

            if (valueElement != null)
                valueElement.SetValue(elementInhalt);
            else
            {
                valueElement = new XElement(elementName, elementInhalt);
                rootElement.Add(valueElement);
            }

            return valueElement;
        }

        /// <summary>
        /// When an eXTra acknowledgement has been transferred, marks the original data delivery
        /// with a DateiBeimExtraServerBestaetigt action.
        /// </summary>
        private void SetExtraQuittung(ref XElement protokoll, ProtokollItem protokollEintrag)
        {
            if (protokollEintrag.DateiTyp != FileType.ExtraQuittung || protokollEintrag.Aktion != ActionType.DateiUebertragen) return;

            // Falls back to matching on sequence number, recipient, procedure code and the
            // NutzdatenDatei type; the sequence number is padded with zeros to six characters, so
            // "42" matches a stored "000042".
            var eintrag = GetDataDelivery(ref protokoll, protokollEintrag) ??
                          protokoll.Elements().FirstOrDefault(p =>
                          {
                              var dateifolgeNummerAg = p.Element("DateifolgeNummerAg")?.Value;
                              var empfaengerNutzer = p.Element("EmpfaengerNutzer")?.Value;
                              var verfahrensKennung = p.Element("VerfahrensKennung")?.Value;
                              var dateiTyp = p.Element("DateiTyp")?.Value;

                              return dateifolgeNummerAg != null &&
                                     empfaengerNutzer != null &&
                                     verfahrensKennung != null &&
                                     dateiTyp != null &&
                                     dateifolgeNummerAg == protokollEintrag.DateifolgeNummerAg.PadLeft(6, '0') &&
                                     empfaengerNutzer == protokollEintrag.EmpfaengerNutzer &&
                                     verfahrensKennung == protokollEintrag.VerfahrensKennung &&
                                     dateiTyp == FileType.NutzdatenDatei.ToString();
                          });

            if (eintrag == null) return;

            var guid = eintrag.Element("Guid")?.Value;
            if (guid == null) return;

            // An existing confirmation action is updated rather than duplicated.
            var aktionElement = eintrag.Elements("Aktion").FirstOrDefault(x => x.Value == ActionType.DateiBeimExtraServerBestaetigt.ToString());

            if (aktionElement == null)
            {
                // The entry is looked up again by Guid in protokoll before a new confirmation
                // action is appended to it.
                var innerEintrag = protokoll.Elements().FirstOrDefault(p => p.Element("Guid")?.Value == guid);

                if (innerEintrag != null)
                {
                    aktionElement = SetElement(ref innerEintrag, "Aktion", ActionType.DateiBeimExtraServerBestaetigt);
                }
            }

            if (aktionElement == null) return;

            // The time stored is the moment of writing, not the item's Zeitpunkt; the empty
            // Information removes that attribute.
            SetAttribut(ref aktionElement, "Zeitpunkt", $"{DateTime.Now:o}");
            SetAttribut(ref aktionElement, "AktionErfolgreichAusgefuehrt", protokollEintrag.AktionErfolgreichAusgefuehrt);
            SetAttribut(ref aktionElement, "Information", string.Empty);
        }

        /// <summary>
        /// Schreibt STATUSABFRAGE-Details ins Protokoll.
        /// </summary>
        /// <param name="eintrag">Zielelement.</param>
        /// <param name="protokollEintrag">Quelle.</param>
        private void SetStatusabfrageElements(ref XElement eintrag, ProtokollItem protokollEintrag)
        {
            // A null list passes this check and then yields no elements, so nothing is added; only
            // a non-empty list produces a block.
            if (protokollEintrag.Aktion != ActionType.DateiUebertragen || protokollEintrag.DateiTyp != FileType.ExtraStatusabfrage || protokollEintrag.StatusabfrageListe?.Count == 0) return;

            // Unlike SetAttribut, these attributes are always written, with empty strings kept.
            var saElements = protokollEintrag.StatusabfrageListe?.Select(sa => new XElement("Statusabfrage",
            new XAttribute("eXTraServer", sa.ExtraServer),
            new XAttribute("Url", sa.Url),
            new XAttribute("AbsenderId", sa.AbsenderId.IfEmpty(string.Empty)),
            new XAttribute("DatenannahmeStelle", sa.DatenannahmeStelle.IfEmpty(string.Empty)),
            new XAttribute("Verfahren", sa.Verfahren.IfEmpty(string.Empty)),
            new XAttribute("RequestId", sa.RequestId.IfEmpty(string.Empty)),
            new XAttribute("ResponseId", sa.ResponseId.IfEmpty(string.Empty)),
            new XAttribute("BusinessProcessId", sa.BusinessProcessId.IfEmpty(string.Empty)),
            new XAttribute("TransportHeaderProcedure", sa.TransportHeaderProcedure.IfEmpty(string.Empty)),
            new XAttribute("TransportReportCode", sa.TransportReportCode.IfEmpty(string.Empty)),
            new XAttribute("TransportReportText", sa.TransportReportText.IfEmpty(string.Empty)),
            new XAttribute("ReportCode", sa.ReportCode.IfEmpty(string.Empty)),
            new XAttribute("ReportText", sa.ReportText.IfEmpty(string.Empty)),
            new XAttribute("AnnahmeBestaetigt", sa.AnnahmeBestaetigt)))?.ToList();

            if (saElements?.Count > 0) eintrag.Add(new XElement("StatusabfrageDetails", saElements));
        }

        /// <summary>
        /// Records a technical error on the original data delivery; unlike the other two follow-up
        /// steps, it finds that delivery only by ResponseId or BusinessProcessId, with no fallback.
        /// </summary>
        private void SetTechnischerFehler(ref XElement protokoll, ProtokollItem protokollEintrag)
        {
            if (protokollEintrag.DateiTyp != FileType.TechnischerFehler) return;

            var eintrag = GetDataDelivery(ref protokoll, protokollEintrag);

            if (eintrag == null) return;

            var guidElement = eintrag.Element("Guid");

            if (guidElement == null) return;

            var aktionElement = eintrag.Elements("Aktion").FirstOrDefault(x => x.Value == ActionType.TechnischerFehler.ToString());

            if (aktionElement == null)
            {
                eintrag = protokoll.Elements().FirstOrDefault(p => p.Element("Guid")?.Value == guidElement.Value);

                if (eintrag != null)
                {
                    aktionElement = SetElement(ref eintrag, "Aktion", ActionType.TechnischerFehler);
                }
            }

            if (aktionElement == null) return;

            // As for acknowledgements, the current time is stored, and blank transport values
            // remove their attributes.
            var zeitpunkt = DateTime.Now.ToString("o");

            var attrs = new (string, object?)[]
            {
                ("Zeitpunkt", zeitpunkt),
                ("AktionErfolgreichAusgefuehrt", protokollEintrag.AktionErfolgreichAusgefuehrt),
                ("Information", string.Empty),
                ("DateifolgeNummerAg", protokollEintrag.DateifolgeNummerAg),
                ("DateifolgeNummerDav", protokollEintrag.DateifolgeNummerDav),
                ("UebertragungsArt", protokollEintrag.UebertragungsArt),
                ("eXTraServer", protokollEintrag.ExtraServer),
                ("Url", protokollEintrag.Url),
                ("RequestId", protokollEintrag.RequestId),
                ("ResponseId", protokollEintrag.ResponseId),
                ("BusinessProcessId", protokollEintrag.BusinessProcessId),
                ("ReportCode", protokollEintrag.ReportCode),
                ("ReportText", protokollEintrag.ReportText),
                ("TransportReportCode", protokollEintrag.TransportReportCode),
                ("TransportReportText", protokollEintrag.TransportReportText),
                ("TransportHeaderProcedure", protokollEintrag.TransportHeaderProcedure)
            };

            SetAttributesFromArray(ref aktionElement, attrs);
        }

        /// <summary>
        /// After any DateiArchiviert action, marks the matching data delivery with a successful
        /// EmpfangsquittungUebertragen action, whatever the item's own success flag is.
        /// </summary>
        private void SetVerarbeitungsBestaetigung(ref XElement protokoll, ProtokollItem protokollEintrag)
        {
            if (protokollEintrag.Aktion != ActionType.DateiArchiviert) return;

            var eintrag = GetDataDelivery(ref protokoll, protokollEintrag) ??
                          protokoll.Elements().FirstOrDefault(p =>
                          {
                              var dateifolgeNummerAg = p.Element("DateifolgeNummerAg")?.Value;
                              var empfaengerNutzer = p.Element("EmpfaengerNutzer")?.Value;
                              var verfahrensKennung = p.Element("VerfahrensKennung")?.Value;
                              var dateiTyp = p.Element("DateiTyp")?.Value;

                              return dateifolgeNummerAg != null &&
                                     empfaengerNutzer != null &&
                                     verfahrensKennung != null &&
                                     dateiTyp != null &&
                                     dateifolgeNummerAg == protokollEintrag.DateifolgeNummerAg.PadLeft(6, '0') &&
                                     empfaengerNutzer == protokollEintrag.EmpfaengerNutzer &&
                                     verfahrensKennung == protokollEintrag.VerfahrensKennung &&
                                     dateiTyp == FileType.NutzdatenDatei.ToString();
                          });

            // No matching delivery or no Guid child on it ends the step without changes.
            var guid = eintrag?.Element("Guid")?.Value;
            if (guid == null) return;

            var aktionElement = eintrag?.Elements("Aktion").FirstOrDefault(x => x.Value == ActionType.EmpfangsquittungUebertragen.ToString());

            if (aktionElement == null)
            {
                eintrag = protokoll.Elements().FirstOrDefault(p => p.Element("Guid")?.Value == guid);

                if (eintrag != null)
                {
                    aktionElement = SetElement(ref eintrag, "Aktion", ActionType.EmpfangsquittungUebertragen);
                }
            }

            if (aktionElement == null) return;

            // Success is hard-set to true and Information is removed, because the empty string is
            // blank.
            var attrs = new (string, object?)[]
            {
                ("Zeitpunkt", DateTime.Now.ToString("o")),
                ("AktionErfolgreichAusgefuehrt", true),
                ("Information", string.Empty)
            };

            SetAttributesFromArray(ref aktionElement, attrs);
        }

        /// <summary>
        /// Parses case-insensitively and accepts only defined members; "99" parses as a number but
        /// falls back to defaultValue unless 99 is a defined value.
        /// </summary>
        private TEnum ToEnum<TEnum>(string value, TEnum defaultValue) where TEnum : struct, Enum => Enum.TryParse<TEnum>(value, true, out var result) && Enum.IsDefined(typeof(TEnum), result) ? result : defaultValue;

        /// <summary>
        /// Moves the oldest entries into a backup file and saves the shortened log; it returns true
        /// when trimming is off or not needed, and false with err set when it fails.
        /// </summary>
        private bool TrimLogFile(ref XElement protokoll, out string err)
        {
            err = string.Empty;
            if (!LimitEntries || MaxEntries < 0 || Threshold < 0) return true;

            var entryCount = protokoll.Elements().Count();

            // Example: with MaxEntries 1000 and Threshold 800, 1000 entries stay untouched, while
            // 1001 entries trigger a trim that removes 201 and leaves 800.
            if (entryCount <= MaxEntries || entryCount <= Threshold) return true;

            if (!CreateLogBackup(out var xDocument, out var dateiName, out err) || xDocument == null)
            {
                if (err.IsEmpty()) err = "xDocument ist NULL!";

                return false;
            }

            var anzahlLoeschen = entryCount - Threshold;

            // Entries are taken in document order; since new entries are appended at the end,
            // these are the oldest.
            var eintraege = protokoll.Elements().Take(anzahlLoeschen).ToList();

            try
            {
                var logBackup = xDocument.Root ?? new XElement("Protokoll");

                foreach (var eintrag in eintraege)
                {
                    // Each entry is copied into the backup before it is removed, so the copy
                    // survives when the original is detached.
                    logBackup.Add(new XElement(eintrag));
                    eintrag.Remove();
                }

                // The backup is saved before the log, so removed entries are on disk in the backup
                // before they disappear from the log file.
                xDocument.Save(dateiName);
                protokoll.Save(LogFile);

                return true;
            }
            catch (Exception ex)
            {
                err = $"Die Protokolldatei kann nicht gekürzt werden! {ex.Message}";

                // On failure the backup file is deleted and the detached entries are put back at
                // the front in their original order, leaving the in-memory root as before.
                Helper.FileDelete(dateiName);
                protokoll.AddFirst(eintraege.Where(e => e.Parent == null));
                return false;
            }
        }

        /// <summary>
        /// Requires a Guid, a Zeitpunkt, a file name and a known action; the first missing value
        /// decides the message.
        /// </summary>
        private bool ValidateLogValues(ProtokollItem protokollEintrag, out string err)
        {
            err = string.Empty;

            if (protokollEintrag.Guid.IsEmpty())
            {
                err = "Die GUID des Protokolleintrags wurde nicht angegeben!";
                return false;
            }

            if (!protokollEintrag.Zeitpunkt.HasValue)
            {
                err = "Der Zeitpunkt des Protokolleintrags wurde nicht angegeben!";
                return false;
            }

            if (protokollEintrag.Dateiname.IsEmpty())
            {
                err = "Der Dateiname des Protokolleintrags wurde nicht angegeben!";
                return false;
            }

            if (protokollEintrag.Aktion == ActionType.Unbekannt)
            {
                err = "Die Aktion des Protokolleintrags wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null element or a missing attribute gives an empty string, never null.
        /// </summary>
        internal static string GetAttributeValue(XElement? element, string attr) => element?.Attribute(attr)?.Value ?? string.Empty;
    }
}
