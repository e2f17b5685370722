/*
 * Holds one log entry for a file transfer: descriptive strings and enums, an ordered list of
 * logged actions (AktionsListe) and, for status queries, a list of per-server results. The
 * Get…Zeitpunkt methods scan AktionsListe from the end to find the newest action of a kind chosen
 * by DateiTyp. They return its time and set an ActionResult plus an info text as out values. Each
 * …OderFehlermeldung wrapper passes that triple through DateOrErr to get display text: the date,
 * the error text or nothing. The Get…Wert methods map DateiTyp to column values. Static Comparison
 * delegates built on these getters sort lists, and all of them read the shared static
 * SortierReihenFolge each time they compare, so setting it changes the direction of every one of
 * them.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using static SOLRATIA.dakota.Extensions.StringExtensions;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.FileType;

namespace SOLRATIA.dakota.Protokoll
{
    /// <summary>
    /// Natural ordering (CompareTo) uses only Guid. Sorting by a displayed column goes through the
    /// static Comparison fields at the end of the class instead.
    /// </summary>
    public class ProtokollItem : IComparable<ProtokollItem>
    {
        /// <summary>
        /// Sortierreihenfolge für die Vergleichsmethoden.
        /// </summary>
        public static SortOrder SortierReihenFolge { private get; set; }

        /// <summary>Gruppen-ID</summary>
        public string Guid { get; set; } = string.Empty;

        /// <summary>
        /// Dateiname der XJustiz-Datei (90c612d4-f136-43fb-8fba-440ed3a11b89_202425-0000-1_Nachricht.xml)
        /// </summary>
        public string Dateiname { get; set; } = string.Empty;

        /// <summary>
        /// Der physikalische Dateipfad der XJustiz-Datei (XJustiz-Datei, QuittungOuput-Datei, QuittungInput-Datei, StatusabfrageOuput-Datei, StatusabfrageInput)
        /// </summary>
        public string Dateipfad { get; set; } = string.Empty;

        /// <summary>
        /// Datei-ID (90c612d4-f136-43fb-8fba-440ed3a11b89)
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// Pfad des Anwender-Routing-Zertifikats mit dem die Datei verschlüsselt ist.
        /// </summary>
        public string ZertifikatsVerzeichnis { get; set; } = string.Empty;

        /// <summary>
        /// (DAKOTA-Attribut)
        /// Absender Logischer Name (Dies ist der eigentliche Absender im XJustiz-Dokument.)
        /// </summary>
        public string AbsenderEigner { get; set; } = string.Empty;

        /// <summary>
        /// (DAKOTA-Attribut)
        /// Absender Physikalischer Name (Der Physikalische Absender kann abweichen wie z.B.:
        /// Im XJustiz-Dokument ist das Amtsgericht Berlin-Mitte der Absender, jedoch
        /// ist das Fachverfahren-Dakota von dem Amtsgericht Berlin-Wedding.)
        /// </summary>
        public string AbsenderPhysikalisch { get; set; } = string.Empty;

        /// <summary>
        /// (DAKOTA-Attribut)
        /// Empfänger - E-Mail-Adresse
        /// </summary>
        public string EmpfaengerEmailAdresse { get; set; } = string.Empty;

        /// <summary>
        /// (DAKOTA-Attribut)
        /// Empfänger Logischer Name (Dies ist der eigentliche Empfänger im XJustiz-Dokument.)
        /// </summary>
        public string EmpfaengerNutzer { get; set; } = string.Empty;

        /// <summary>
        /// (DAKOTA-Attribut)
        /// Empfänger Physikalischer Name (Der Physikalische Empfänger kann abweichen wie z.B.:
        /// Im XJustiz-Dokument ist das AG Berlin-Mitte der Absender, jedoch
        /// ist das Fachverfahren-Dakota von dem AG Berlin-Wedding.)
        /// </summary>
        public string EmpfaengerPhysikalisch { get; set; } = string.Empty;

        public string Ausgabepfad { get; set; } = string.Empty;

        /// <summary>
        /// (DAKOTA-Attribut)
        /// Dateifolgenummer der Anwendersysteme (Fortlaufende Nummer zur lückenlosen Protokollierung aller Schritte bei der Übertragung einer Datei.)
        /// </summary>
        public string DateifolgeNummerAg { get; set; } = string.Empty;

        /// <summary>
        /// (DAKOTA-Attribut)
        /// Dateifolgenummer des Dakota-Systems (Fortlaufende Nummer zur lückenlosen Protokollierung aller Schritte bei der Übertragung einer Datei.)
        /// </summary>
        public string DateifolgeNummerDav { get; set; } = string.Empty;

        /// <summary>
        /// (DAKOTA-Attribut)
        /// 1 = ZV, 2 = Insolvenz, 3 = Sonderkasse Justiz
        /// </summary>
        public string KassenArt { get; set; } = string.Empty;

        /// <summary>
        /// (DAKOTA-Attribut)
        /// Kennung des Fachverfahreneiner Nachricht (DS-xjustiz-v2.2, DP-xjustiz-v2.2, )
        /// </summary>
        public string VerfahrensKennung { get; set; } = string.Empty;

        public string Information { get; set; } = string.Empty;

        /// <summary>
        /// Adresse zum Komserver, Dakota-Server
        /// </summary>
        public string Url { get; set; } = string.Empty;

        public string RequestId { get; set; } = string.Empty;

        public string ResponseId { get; set; } = string.Empty;

        public string BusinessProcessId { get; set; } = string.Empty;

        public string TransportReportCode { get; set; } = string.Empty;

        public string TransportReportText { get; set; } = string.Empty;

        public string TransportHeaderProcedure { get; set; } = string.Empty;

        public string ReportCode { get; set; } = string.Empty;

        public string ReportText { get; set; } = string.Empty;

        public string AuftragsNr { get; set; } = string.Empty;

        public string ArchivPfad { get; set; } = string.Empty;

        /// <summary>
        /// Entries are treated as chronological: the getters take the last matching entry as the
        /// newest. GetPruefZeitpunkt falls back to First(), the oldest entry. The list defaults to
        /// empty, but the getters still check for null because the internal setter can assign one.
        /// </summary>
        public List<ActionItem> AktionsListe { get; internal set; } = [];

        /// <summary>
        /// Read only by GetUebertragenZeitpunkt, and only when DateiTyp is ExtraStatusabfrage. A
        /// non-empty list there replaces the info text collected from the actions.
        /// </summary>
        public List<StatusabfrageItem> StatusabfrageListe { get; set; } = [];


        public ProtokollItem()
        {
            this.UebertragungsArt = Datentypen.Enumeration.TransmissionType.Unbekannt;

            this.Version = "8.0.0.0";
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                AssemblyFileVersionAttribute? fileVersion = (AssemblyFileVersionAttribute?)Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute));
                string? version = fileVersion?.Version?.Replace(',', '.');
                if (version == null)
                    version = assembly.GetName().Version?.ToString().Replace(',', '.') ?? string.Empty;
                this.Version = version;
            }
            catch
            {
                this.Version = "8.0.0.0";
            }
        }

        public string Version { get; set; }

        public DakotaConstant.ActionType Aktion { get; set; }

        public Datentypen.Enumeration.EncryptionType VerschluesselungsVerfahren { get; set; }

        public DakotaConstant.FileType DateiTyp { get; set; }

        public DateTime? Zeitpunkt { get; set; }

        public bool AktionErfolgreichAusgefuehrt { get; set; }

        public Datentypen.Enumeration.TransmissionType UebertragungsArt { get; set; }

        public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }

        public bool VerarbeitungsBestaetigung { get; set; }

        /// <summary>
        /// Datei ist nicht in der Liste vorhanden, wird nur nach Filter angezeigt
        /// </summary>
        public bool IsGefiltert { get; set; }

        /// <summary>
        /// Wird in der Dateiübersicht-Liste nur für die Prüfung verwendet.
        /// Hier wird geprüft, ob bei der AKtion "ServerVerschicken" ein Meldestellenstatus vorhanden ist.
        /// </summary>
        public bool HasMeldestellenStatus { get; set; }

        #region // Comparer Methoden

        /// <summary>
        /// The returned delegate reads SortierReihenFolge on every call, not when it is created.
        /// The static readonly comparisons below are built once but still follow later changes of
        /// direction. Any value other than Aufsteigend counts as descending.
        /// </summary>
        private static Comparison<ProtokollItem> CreateComparison<T>(Func<ProtokollItem, T> selector, Comparison<T> comparer)
        {
            return (p1, p2) =>
            {
                // When either argument is null, the result is 1 for ascending and -1 for
                // descending. It does not depend on which argument is null, and both null gives
                // the same value.
                if (p1 == null || p2 == null)
                    return SortierReihenFolge == SortOrder.Aufsteigend ? 1 : -1;

                // The comparer's sign is flipped for descending order. For example, a comparer
                // result of -1 stays -1 ascending and becomes 1 descending.
                return comparer(selector(p1), selector(p2)) * (SortierReihenFolge == SortOrder.Aufsteigend ? 1 : -1);
            };
        }

        /// <summary>
        /// Case-insensitive ordinal comparison, so "abc" and "ABC" compare equal and "abc" sorts
        /// before "ABD".
        /// </summary>
        private static Comparison<ProtokollItem> CreateStringComparison(Func<ProtokollItem, string> selector)
        {
            return CreateComparison(selector, (a, b) => string.Compare(a, b, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Inside the inner comparer a missing date sorts after any present date. Because the
        /// direction multiplier applies to the whole result, items without a date come last in
        /// ascending order and first in descending order.
        /// </summary>
        private static Comparison<ProtokollItem> CreateDateComparison(Func<ProtokollItem, DateTime?> selector)
        {
            return CreateComparison(selector, (a, b) =>
            {
                if (!a.HasValue && !b.HasValue)
                    return 0;
                if (!a.HasValue)
                    return 1;
                if (!b.HasValue)
                    return -1;
                return DateTime.Compare(a.Value, b.Value);
            });
        }

        /// <summary>
        /// Ordinal and case-sensitive on Guid. With other null, string.Compare against null gives a
        /// positive value, so this item sorts after it.
        /// </summary>
        public int CompareTo(ProtokollItem? other)
        {
            return string.Compare(Guid, other?.Guid, StringComparison.Ordinal);
        }

        /// <summary>
        /// Zeitpunkt der Prüfung der Datei; Ergebnis und Information der zugehörigen Aktion.
        /// </summary>
        public DateTime? GetPruefZeitpunkt(out ActionResult ergebnis, out string info)
        {
            // These defaults are what an empty or null list yields. Ignorieren makes DateOrErr
            // return an empty string.
            ergebnis = ActionResult.Ignorieren;
            info = string.Empty;

            if (AktionsListe == null || AktionsListe.Count == 0)
                return null;

            // "Validieren" ist letztes wichtges Kriterium für die Dateien die nach dem Vergleich von Archiv/Posteingang. übrigbeliebt sind
            ActionItem? actionItem = AktionsListe.LastOrDefault(a => a.Aktion == DakotaConstant.ActionType.DateiGeprueft);
            // The newest DateiGeprueft entry decides the result, its info text and its time.
            if (actionItem != null)
            {
                ergebnis = actionItem.AktionErfolgreichAusgefuehrt ? ActionResult.Erfolgreich : ActionResult.FehlGeschlagen;
                info = actionItem.Information;
                return actionItem.Zeitpunkt;
            }

            // With no check entry, status queries, receipts and certification requests always
            // count as successful. Every other type uses the success flag of the first, oldest
            // entry.
            if (DateiTyp == ExtraStatusabfrage || DateiTyp == ExtraQuittung || DateiTyp == ZertifizierungsAntrag)
                ergebnis = ActionResult.Erfolgreich;
            else
                ergebnis = AktionsListe.First().AktionErfolgreichAusgefuehrt ? ActionResult.Erfolgreich : ActionResult.FehlGeschlagen;

            // Info text and time also come from the oldest entry, the same one whose flag was used
            // above for ordinary files.
            info = AktionsListe.First().Information;
            return AktionsListe.First().Zeitpunkt;
        }

        public string GetPruefZeitpunktOderFehlermeldung()
        {
            DateTime? zeitpunkt = this.GetPruefZeitpunkt(out ActionResult actionResult, out string information);
            return this.DateOrErr(actionResult, zeitpunkt, information);
        }

        /// <summary>
        /// Maps the result to display text. Erfolgreich and TechnischerFehler show the date in
        /// day.month.year hour:minute:second form. FehlGeschlagen shows the info text. Ignorieren
        /// and any other value give an empty string.
        /// </summary>
        private string DateOrErr(ActionResult actionResult, DateTime? datum, string information)
        {
            switch (actionResult)
            {
                case ActionResult.Erfolgreich:
                case ActionResult.TechnischerFehler:
                    // A null date formats as an empty string, so a successful result without a
                    // time is displayed as nothing.
                    return $"{datum:dd.MM.yyyy HH:mm:ss}";
                case ActionResult.FehlGeschlagen:
                    return information;
                default:
                    return string.Empty;
                    // default = ActionResult.Ignorieren
            }
        }

        /// <summary>
        /// Zeitpunkt des Ver-/Entschlüsselns; Ergebnis und Information der zugehörigen Aktion.
        /// </summary>
        public DateTime? GetVerEntschluesselnZeitpunkt(out ActionResult actionResult, out string information)
        {
            actionResult = ActionResult.Ignorieren;
            information = string.Empty;

            if (AktionsListe == null || AktionsListe.Count == 0)
                return null;

            // For these three file types only the presence of one action type matters, not the
            // encryption actions.
            Dictionary<DakotaConstant.FileType, DakotaConstant.ActionType> actionTypeMapping = new()
            {
                { ExtraStatusabfrage, DakotaConstant.ActionType.DateiUebertragen },
                { ExtraQuittung, DakotaConstant.ActionType.DateiUebertragen },
                { ZertifizierungsAntrag, DakotaConstant.ActionType.ZertifizierungsAntragStellen }
            };
            // für TrustCenterAnfrage, StatusabfrageIn und Quittung
            // wird nur auf die Aktion geprüft
            if (actionTypeMapping.TryGetValue(DateiTyp, out var mappedActionType))
            {
                // Set before the search and never reset. If no matching entry exists, the method
                // returns null with Erfolgreich, and DateOrErr then prints an empty string.
                actionResult = ActionResult.Erfolgreich;
                // Returns the time of the newest matching entry. Its success flag and info text
                // are not consulted.
                for (int i = AktionsListe.Count - 1; i >= 0; i--)
                {
                    ActionItem actionItem = AktionsListe[i];
                    if (actionItem.Aktion == mappedActionType)
                        return actionItem.Zeitpunkt;
                }
                return null;
            }

            // alle anderen nach dem letzten Protokolleintrag zum Ver-/Entschlüsseln durchsuchen
            for (int i = AktionsListe.Count - 1; i >= 0; i--)
            {
                ActionItem actionItem = AktionsListe[i];
                if (actionItem.Aktion == DakotaConstant.ActionType.DateiVerschluesselt || actionItem.Aktion == DakotaConstant.ActionType.DateiEntschluesselt)
                {
                    actionResult = actionItem.AktionErfolgreichAusgefuehrt ? ActionResult.Erfolgreich : ActionResult.FehlGeschlagen;
                    information = actionItem.Information;
                    return actionItem.Zeitpunkt;
                }
            }
            return null;
        }

        public string GetVerEntschluesselnZeitpunktOderFehlermeldung()
        {
            DateTime? zeitpunkt = this.GetVerEntschluesselnZeitpunkt(out ActionResult actionResult, out string information);
            return this.DateOrErr(actionResult, zeitpunkt, information);
        }

        /// <summary>
        /// Zeitpunkt der Übertragung; Ergebnis und gesammelte Information der zugehörigen Aktionen.
        /// </summary>
        public DateTime? GetUebertragenZeitpunkt(out ActionResult actionResult, out string information)
        {
            actionResult = ActionResult.Ignorieren;
            information = string.Empty;

            if (AktionsListe == null || AktionsListe.Count == 0)
                return null;

            DateTime? result = null;
            StringBuilder infoSB = new();

            // ExtraStatusabfrage and the default branch use the same filter: transfer or repeated
            // transfer. Only certification requests use the four certification actions.
            Func<ActionItem, bool> condition;
            switch (this.DateiTyp)
            {
                case ZertifizierungsAntrag:
                    condition = ae => ae.Aktion == DakotaConstant.ActionType.ZertifizierungsAntragStellen
                                   || ae.Aktion == DakotaConstant.ActionType.ZertifizierungsAntragBestaetigt
                                   || ae.Aktion == DakotaConstant.ActionType.ZertifizierungsAntwortEinlesen
                                   || ae.Aktion == DakotaConstant.ActionType.ZertifizierungsFolgeAntragStellen;
                    break;
                case ExtraStatusabfrage:
                    condition = ae => ae.Aktion == DakotaConstant.ActionType.DateiUebertragen || ae.Aktion == DakotaConstant.ActionType.DateiErneutUebertragen;
                    break;
                default:
                    condition = ae => ae.Aktion == DakotaConstant.ActionType.DateiUebertragen || ae.Aktion == DakotaConstant.ActionType.DateiErneutUebertragen;
                    break;
            }

            var sAktionen = string.Empty;
            // von unten nach oben das Ziel ist der 1. Eintrag der mit `condition` true zurückgibt
            for (int i = AktionsListe.Count - 1; i >= 0; i--)
            {
                ActionItem ai = AktionsListe[i];
                if (condition(ai))
                {
                    if (!result.HasValue)
                    {
                        result = ai.Zeitpunkt;
                        actionResult = ai.AktionErfolgreichAusgefuehrt ? ActionResult.Erfolgreich : ActionResult.FehlGeschlagen;
                    }

                    // For certification requests each matching entry becomes one line: "time -
                    // label: info - AuftragsNr: number". The time, the info and the order-number
                    // parts are left out when empty.
                    if (this.DateiTyp == ZertifizierungsAntrag)
                    {
                        if (infoSB.Length > 0)
                            infoSB.AppendLine();
                        var sZeitpunkt = ai.Zeitpunkt.HasValue ? $"{ai.Zeitpunkt:dd.MM.yyyy HH:mm:ss}" : string.Empty;
                        StringBuilder sb = new StringBuilder();
                        if (!string.IsNullOrWhiteSpace(sZeitpunkt))
                        {
                            sb.Append(sZeitpunkt);
                            sb.Append(" - ");
                        }
                        // GetAktion turns the four certification actions into readable German
                        // labels. Any other action falls back to its enum name.
                        sb.Append(GetAktion(ai.Aktion));
                        if (!ai.Information.IsEmpty())
                        {
                            sb.Append(": ");
                            sb.Append(ai.Information);
                        }
                        if (!ai.AuftragsNr.IsEmpty())
                        {
                            sb.Append(" - AuftragsNr: ");
                            sb.Append(ai.AuftragsNr);
                        }
                        infoSB.Append(sb);
                    }
                    else
                    {
                        // Appends the entry's info, server, transport, package and e-mail lines.
                        // It also skips transport or package text already present in the buffer.
                        this.AppendInformation(infoSB, ai);

                        // Informationen für die Statusabfrage sammeln
                        if (this.DateiTyp == ExtraStatusabfrage && !string.IsNullOrWhiteSpace(ai.Information))
                        {
                            if (!string.IsNullOrWhiteSpace(sAktionen))
                                sAktionen += Environment.NewLine;
                            sAktionen += ai.Information;
                        }

                        // ExtraStatusabfrage adds no trailing line break after each entry; every
                        // other type does.
                        if (this.DateiTyp != ExtraStatusabfrage)
                            infoSB.AppendLine();
                    }
                }
            }

            // nur bei Statusabfrage
            if (this.DateiTyp == ExtraStatusabfrage && this.StatusabfrageListe != null && this.StatusabfrageListe.Count > 0)
            {
                infoSB = new StringBuilder();

                foreach (var sa in this.StatusabfrageListe)
                {
                    if (infoSB.Length > 0)
                        infoSB.AppendLine();
                    // Each block starts with the server's label, plus its URL in parentheses when
                    // set. Optional "Transport:" and "Package:" lines follow, and a line break
                    // ends the block.
                    infoSB.Append($"{DakotaConstant.Extra.GetExtraServerBezeichnung(sa.ExtraServer)}{(!sa.Url.IsEmpty() ? " (" + sa.Url + ")" : string.Empty)}");
                    if (!sa.TransportReportText.IsEmpty())
                    {
                        infoSB.AppendLine();
                        infoSB.Append($"Transport: {sa.TransportReportCode} {sa.TransportReportText}");
                    }
                    if (!sa.ReportText.IsEmpty())
                    {
                        infoSB.AppendLine();
                        infoSB.Append($"Package: {sa.ReportCode} {sa.ReportText}");
                    }
                    infoSB.AppendLine();
                }

                // Action texts are added only when not already contained. An empty sAktionen is
                // always contained, so nothing is appended in that case.
                if (!infoSB.ToString().Contains(sAktionen))
                {
                    infoSB.AppendLine();
                    infoSB.Append(sAktionen);
                }

                // With no transfer action found, the item's own Zeitpunkt is used and the result
                // counts as successful.
                if (result == null)
                {
                    result = this.Zeitpunkt;
                    actionResult = ActionResult.Erfolgreich;
                }
            }

            // Wenn ein FehlerServer eingetragen ist, dann TechnischerFehler schreiben
            for (int i = AktionsListe.Count - 1; i >= 0; i--)
            {
                ActionItem ai = AktionsListe[i];
                if (ai.Aktion == DakotaConstant.ActionType.TechnischerFehler)
                {
                    actionResult = ActionResult.TechnischerFehler;
                    if (infoSB.Length > 0)
                        infoSB.AppendLine();
                    infoSB.AppendLine($"{ai.Zeitpunkt:dd.MM.yyyy HH:mm:ss}");
                    // Server label, URL and report code/text are added only when the error entry
                    // has no Information but does have a ReportText.
                    if (!ai.Information.IsEmpty() || ai.ReportText.IsEmpty())
                        break; // bestehende Information beibehalten oder (bei Information und ReportText nicht vorhanden) [weitermachen]

                    infoSB.Append($"{DakotaConstant.Extra.GetExtraServerBezeichnung(ai.ExtraServer)}" + (ai.Url.IsEmpty() ? string.Empty : $" ({ai.Url})") + $"{Environment.NewLine}" + $"{ai.ReportCode} {ai.ReportText}");
                    break;
                }
            }
            information = infoSB.ToString();

            // Certification requests never return a time. DateOrErr therefore shows nothing for
            // Erfolgreich or TechnischerFehler and shows the collected lines only for
            // FehlGeschlagen.
            return this.DateiTyp == ZertifizierungsAntrag ? null : result;
        }

        private string GetAktion(DakotaConstant.ActionType aktion)
        {
            switch (aktion)
            {
                case DakotaConstant.ActionType.ZertifizierungsAntragStellen:
                    return "Zertifizierungs-Erstantrag gestellt";
                case DakotaConstant.ActionType.ZertifizierungsAntragBestaetigt:
                    return "Zertifizierungs-Antrag bestätigt";
                case DakotaConstant.ActionType.ZertifizierungsAntwortEinlesen:
                    return "Zertifizierungs-Antwort eingelesen";
                case DakotaConstant.ActionType.ZertifizierungsFolgeAntragStellen:
                    return "Zertifizierungs-Folgeantrag gestellt";
                default:
                    return aktion.ToString();
            }
        }

        /// <summary>
        /// Starts a new line only when the buffer already holds non-blank text. The entry's
        /// Information is then appended even if empty.
        /// </summary>
        private void AppendInformation(StringBuilder sb, ActionItem ai)
        {
            if (!string.IsNullOrWhiteSpace(sb.ToString()))
                sb.AppendLine();

            sb.Append(ai.Information);

            // Die nächsten drei Felder wurden bis v7.0.7.0 in die Info-Spalte geschrieben
            if (!ai.TransportReportText.IsEmpty() || !ai.ReportText.IsEmpty() || !ai.RequestId.IsEmpty())
            {
                // Checks Length, not blank content, so an empty Information on an empty buffer
                // adds no leading break.
                if (sb.Length != 0)
                    sb.Append(Environment.NewLine);
                sb.Append($"{DakotaConstant.Extra.GetExtraServerBezeichnung(ai.ExtraServer)}" + (ai.Url.IsEmpty() ? string.Empty : $" ({ai.Url})"));
            }

            // deshalb hier prüfen, ob der neue Zeilenumbruch erforderlich ist.
            if (!ai.TransportReportText.IsEmpty() && !sb.ToString().Contains(ai.TransportReportText))
            {
                if (sb.Length != 0)
                    sb.Append(Environment.NewLine);
                sb.Append($"Transport: {ai.TransportReportCode} {ai.TransportReportText}");
            }
            if (!ai.ReportText.IsEmpty() && !sb.ToString().Contains(ai.ReportText))
            {
                if (sb.Length != 0)
                    sb.Append(Environment.NewLine);
                sb.Append($"Package: {ai.ReportCode} {ai.ReportText}");
            }
            if (!ai.EmpfaengerEmailAdresse.IsEmpty())
            {
                if (sb.Length != 0)
                    sb.Append(Environment.NewLine);
                // Unlike the other lines this one ends with a line break. For non-status types the
                // caller adds another, which leaves a blank line after an e-mail address.
                sb.AppendLine($"Empfänger E-Mail-Adresse: {ai.EmpfaengerEmailAdresse}");
            }
        }

        public string GetUebertragenZeitpunktOderFehlermeldung()
        {
            DateTime? zeitpunkt = this.GetUebertragenZeitpunkt(out ActionResult actionResult, out string information);
            return this.DateOrErr(actionResult, zeitpunkt, information);
        }

        /// <summary>
        /// Zeitpunkt der Bereinigung der aktiven Sendedatei (nur XJustiz-Dokument).
        /// </summary>
        public DateTime? GetLoeschAuftragZeitpunkt(out ActionResult actionResult, out string information)
        {
            actionResult = ActionResult.Ignorieren;
            information = string.Empty;

            // Only plain user-data files have a cleanup time. An empty list needs no separate
            // check because the loop simply does not run and null is returned.
            if (this.DateiTyp != NutzdatenDatei || this.AktionsListe == null)
                return null;

            for (int i = AktionsListe.Count - 1; i >= 0; i--)
            {
                ActionItem actionItem = AktionsListe[i];
                // The newest archiving entry decides time, result and info.
                if (actionItem.Aktion == DakotaConstant.ActionType.DateiArchiviert)
                {
                    actionResult = actionItem.AktionErfolgreichAusgefuehrt ? ActionResult.Erfolgreich : ActionResult.FehlGeschlagen;
                    information = actionItem.Information;
                    return actionItem.Zeitpunkt;
                }
            }
            return null;
        }

        public string GetLoeschAuftragZeitpunktOderFehlermeldung()
        {
            DateTime? zeitpunkt = this.GetLoeschAuftragZeitpunkt(out ActionResult actionResult, out string information);
            return this.DateOrErr(actionResult, zeitpunkt, information);
        }

        /// <summary>
        /// Zeitpunkt der Verarbeitungsbestätigung (nur XJustiz-Dokument).
        /// </summary>
        public DateTime? GetVerarbeitungsBestaetigungZeitpunkt(out ActionResult actionResult, out string information)
        {
            actionResult = ActionResult.Ignorieren;
            information = string.Empty;

            if (DateiTyp != NutzdatenDatei || AktionsListe == null)
                return null;

            for (int i = AktionsListe.Count - 1; i >= 0; i--)
            {
                ActionItem actionItem = AktionsListe[i];
                // The newest receipt-transfer entry counts as successful regardless of its own
                // success flag.
                if (actionItem.Aktion == DakotaConstant.ActionType.EmpfangsquittungUebertragen)
                {
                    actionResult = ActionResult.Erfolgreich;
                    information = actionItem.Information;
                    return actionItem.Zeitpunkt;
                }
            }
            return null;
        }

        public string GetVerarbeitungsBestaetigungOderFehlermeldung()
        {
            DateTime? zeitpunkt = this.GetVerarbeitungsBestaetigungZeitpunkt(out ActionResult actionResult, out string information);
            return this.DateOrErr(actionResult, zeitpunkt, information);
        }

        /// <summary>
        /// Dateifolgenummer
        /// </summary>
        public string GetDateifolgeNummerWert()
        {
            // Only plain and encrypted files show a sequence number. All other types return an
            // empty string, so they sort together when sorting by this column.
            if (DateiTyp == NutzdatenDatei || DateiTyp == VerschluesselteDatei)
                return DateifolgeNummerAg;

            return string.Empty;
        }

        /// <summary>
        /// Dateiname
        /// </summary>
        public string GetDateinamenWert() => this.DateiTyp == ExtraStatusabfrage ? "Statusabfrage" : this.DateiTyp == ExtraQuittung ? "Quittung" : this.Dateiname;

        /// <summary>
        /// Kassenart
        /// </summary>
        public string GetKassenartWert()
        {
            // Transfers to the communication server show a fixed label, and certification requests
            // show another. Only files show their stored KassenArt.
            switch (DateiTyp)
            {
                case NutzdatenDatei:
                case VerschluesselteDatei:
                    return KassenArt;
                case ExtraStatusabfrage:
                case ExtraQuittung:
                    return "KomServer";
                case ZertifizierungsAntrag:
                    return "TrustCenter";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Absender
        /// </summary>
        public string GetAbsenderWert()
        {
            // For certification requests the sender column shows Id rather than a name. Status
            // queries and unknown types show nothing.
            switch (DateiTyp)
            {
                case NutzdatenDatei:
                case VerschluesselteDatei:
                case ExtraQuittung:
                    return AbsenderEigner;

                case ExtraStatusabfrage:
                    return string.Empty;
                case ZertifizierungsAntrag:
                    return Id;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Empfänger
        /// </summary>
        public string GetEmpfaengerWert()
        {
            // Only files and receipts have a recipient value. Every other type yields an empty
            // string.
            switch (DateiTyp)
            {
                case NutzdatenDatei:
                case VerschluesselteDatei:
                case ExtraQuittung:
                    return EmpfaengerNutzer;

                case ExtraStatusabfrage:
                case ZertifizierungsAntrag:
                    return string.Empty;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Übertragungsart
        /// </summary>
        public string GetUebertragungsArtWert()
        {
            // Uses the transfer mode of the newest transfer, repeated-transfer or receive entry,
            // not this item's own UebertragungsArt property. A null list or no such entry gives an
            // empty string.
            ActionItem? ai = AktionsListe?.LastOrDefault(a => a.Aktion == DakotaConstant.ActionType.DateiUebertragen || a.Aktion == DakotaConstant.ActionType.DateiErneutUebertragen || a.Aktion == DakotaConstant.ActionType.DateiEmpfangen);
            if (ai != null)
            {
                return Datentypen.Transmission.GetShortDescription(ai.UebertragungsArt);
            }
            return string.Empty;
        }

        /// <summary>
        /// Each comparison recomputes both column values through the getters on every call. Column
        /// values are never cached.
        /// </summary>
        public static readonly Comparison<ProtokollItem> DateinameVergleichen = CreateStringComparison(p => p.GetDateinamenWert());

        public static readonly Comparison<ProtokollItem> KassenartVergleichen = CreateStringComparison(p => p.GetKassenartWert());

        public static readonly Comparison<ProtokollItem> DateifolgenummerVergleichen = CreateStringComparison(p => p.GetDateifolgeNummerWert());

        public static readonly Comparison<ProtokollItem> UebertragungsartVergleichen = CreateStringComparison(p => p.GetUebertragungsArtWert());

        public static readonly Comparison<ProtokollItem> AbsenderVergleichen = CreateStringComparison(p => p.GetAbsenderWert());

        public static readonly Comparison<ProtokollItem> EmpfaengerVergleichen = CreateStringComparison(p => p.GetEmpfaengerWert());

        /// <summary>
        /// The date comparisons discard the out values. They still run the full getter, so
        /// comparing by transfer time rebuilds the info text for both items on each call.
        /// </summary>
        public static readonly Comparison<ProtokollItem> PruefZeitpunktVergleichen = CreateDateComparison(p => p.GetPruefZeitpunkt(out _, out _));

        public static readonly Comparison<ProtokollItem> VerEntschluesselnZeitpunktVergleichen = CreateDateComparison(p => p.GetVerEntschluesselnZeitpunkt(out _, out _));

        public static readonly Comparison<ProtokollItem> UebertragenZeitpunktVergleichen = CreateDateComparison(p => p.GetUebertragenZeitpunkt(out _, out _));
        #endregion
    }
}
