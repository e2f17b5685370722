/*
 * Reads the control data for an import from either a payload file or an order record file, and
 * fills a DateiInfo with it. GetDateiInfo branches on the variant. For AG it takes the procedure
 * from the file name, then either reads an XML header through IsXmlFile and Parse or scans a
 * fixed-width text file line by line. In that scan, VOSZ records supply sender, recipient and
 * sequence numbers, the first NCSZ record can set the confirmation flag, and each line is also
 * matched against the EubpSetting layouts. For LE the fields come from AuftragsSatz. Both branches
 * end by checking required fields, and any failure returns false with a German message in err.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using System.IO;
using System.Linq;
using System.Xml;

namespace SOLRATIA.dakota;

/// <summary>
/// Hilfsklasse zur Bestimmung von Nutzdateidateien
/// </summary>
public static class NutzdatenDatei
{
    /// <summary>
    /// Ermittelt anhand einer Nutzdatendatei Importsteuerungsinformationen
    /// </summary>
    /// <param name="euBPSetting"></param>
    /// <param name="dakotaVariante">DAV/AG Variante</param>
    /// <param name="nutzDatenDatei">Name der Nutzdatendatei</param>
    /// <param name="auftragsSatztDatei">Name der Auftragssatzdatei</param>
    /// <param name="dateiIstEineRueckmeldung">true wenn die Nutzdatendatei eine Rückmeldung ist</param>
    /// <param name="dateiInfo">Abgelegte DateiInfos</param>
    /// <param name="err">Error oder leer</param>
    /// <returns>true wenn sie Werte ermitteln kann, false im Fehlerfall</returns>
    public static bool GetDateiInfo(EubpSetting euBPSetting, DakotaVariante dakotaVariante, string nutzDatenDatei, string auftragsSatztDatei,
                                    bool dateiIstEineRueckmeldung, out DateiInfo dateiInfo, out string err)
    {
        // Every string field starts empty so that the required-field checks at the end see empty
        // values rather than stale ones; VerarbeitungsBestaetigung starts false and
        // EubpAktenzeichenAbsender keeps its property default.
        dateiInfo = new DateiInfo() {Ersteller = string.Empty, Verursacher= string.Empty, EmpfaengerNutzer = string.Empty, EmpfaengerPhysikalisch = string.Empty,
                                     DateifolgeNummerAg = string.Empty, DateifolgeNummerDav = string.Empty, Verfahren = string.Empty,                                     
                                     EubpFolgeMessage = string.Empty, EubpKennzeichenSendungKomplett = string.Empty, EubpKennzeichenStornierung = string.Empty, EubpSchnittstellenVersion = string.Empty};
        err = string.Empty;

        // Referenzdatei ist bei AG die Nutzdatendatei (den Auftragssatz erzeugt Verarbeiten erst nach dem Verschlüsseln)
        if (dakotaVariante == DakotaVariante.AG && !File.Exists(nutzDatenDatei))
        {
            err = $"Die Nutzdatendatei \"{nutzDatenDatei}\" existiert nicht!";
            return false;
        }

        // Referenzdatei ist bei LE die Auftragssatzdatei
        if (dakotaVariante == DakotaVariante.LE && !File.Exists(auftragsSatztDatei))
        {
            err = $"Die Auftragssatzdatei \"{auftragsSatztDatei}\" existiert nicht!";
            return false;
        }

        // Only AG and LE are handled; any other variant passes both existence checks above and
        // returns true with an empty DateiInfo.
        if (dakotaVariante == DakotaVariante.AG)
        {
            // Datei dateinummer.vvv.R rrr.rrr.n, Verfahrenskennung wird aus dem Dateinamen übernommen
            var fileName = Path.GetFileName(nutzDatenDatei);
            // Length above 3 guarantees that Substring(1, 3) fits; for example, a name "A12B.txt"
            // gives the procedure "12B".
            if (!string.IsNullOrWhiteSpace(fileName) && fileName.Length > 3)
            {
                dateiInfo.Verfahren = fileName.Substring(1, 3);
            }
            else
            {
                err = $"Das Verfahren der Nutzdatendatei \"{nutzDatenDatei}\" kann nicht ermittelt werden!";
                return false;
            }

            // 1) XML-Nutzdatendatei
            if (IsXmlFile(nutzDatenDatei))
            {
                // Parse returns null on failure, otherwise the same instance it received, so the
                // procedure taken from the file name survives unless the XML header has its own
                // procedure element.
                if ((dateiInfo = Parse(nutzDatenDatei, dateiInfo, out err)) == null)
                {
                    return false;
                }
            }
            // 2) Nutzdatendatei V2.6.1, V2.6.2, V3.0.0
            else
            {
                try
                {
                    using (var fs = new FileStream(nutzDatenDatei, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (var sr = new StreamReader(fs, DakotaConstant.StandardEncoding))
                    {
                        // vosz numbers the VOSZ records so the switch below can treat the first
                        // and second differently; nsczWeitereUmschlaege numbers NCSZ records so
                        // only the first is inspected.
                        int vosz = 0;
                        int nsczWeitereUmschlaege = 0;

                        string? line;

                        while ((line = sr.ReadLine()) != null)
                        {
                            if (line.Length < 1)
                            {
                                // Leerzeilen sind nach DK-13 erlaubt
                                continue;
                            }

                            // VOSZ
                            if (line.StartsWith("VOSZ", StringComparison.OrdinalIgnoreCase) && line.Length >= 53)
                            {
                                // The minimum length of 53 covers the sequence number at 47–52 and
                                // the 15-character fields at 9 and 24; fields further right have
                                // their own length checks. Each VOSZ overwrites the common fields,
                                // so later records replace earlier values.
                                vosz++;
                                string teilsatzArt = string.Empty;
                                // A length of 106 reaches index 105; both FolgeMessage and
                                // SendungKomplett are taken from that position here, and the
                                // extended layout below replaces SendungKomplett and Stornierung.
                                if (line.Length >= 106)
                                {
                                    teilsatzArt = line.Substring(103, 2).Trim(); // 'VI' = intern, andere Vorlaufsätze mit 'VE', 'BP', 'DA', 'PB' (deprecated)
                                    dateiInfo.EubpFolgeMessage = line.Substring(105, 1).Trim();
                                    dateiInfo.EubpKennzeichenSendungKomplett = line.Substring(105, 1).Trim();
                                }
                                if (line.Length >= 107)
                                {
                                    dateiInfo.EubpKennzeichenStornierung = line.Substring(106, 1).Trim();
                                }
                                // The ordinal comparison treats "03" and anything sorting after
                                // it, such as "04" or "VI", as the extended layout; an empty
                                // teilsatzArt sorts before "03" and is skipped. Length 153 covers
                                // the file reference ending at index 152.
                                if (line.Length >= 153 && string.Compare(teilsatzArt, "03", StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    dateiInfo.EubpKennzeichenSendungKomplett = line.Substring(108, 1).Trim();
                                    dateiInfo.EubpKennzeichenStornierung = line.Substring(109, 1).Trim();
                                    dateiInfo.EubpSchnittstellenVersion = line.Substring(125, 8).Trim();
                                    dateiInfo.EubpAktenzeichenAbsender = line.Substring(133, 20).Trim();
                                }

                                // Bei der BP Datei vom AG bei vosz1 Absernder und Verursacher Postdienstleister ermitteln
                                dateiInfo.Ersteller = line.Substring(9, 15).Trim(); // Absender;
                                // The cause defaults to the sender; BPL/BPF records replace it
                                // below, and SetEuBPDateiInfo may replace it again afterwards.
                                dateiInfo.Verursacher = dateiInfo.Ersteller;

                                dateiInfo.EmpfaengerNutzer = line.Substring(24, 15).Trim();
                                dateiInfo.EmpfaengerPhysikalisch = string.Empty; // In den V2.6.1 V2.6.2 Nutzdatendateien gibt es diese Info nicht

                                // Characters 7–9 select BPL/BPF; the extended layout reads the
                                // cause at 110–124, the older one at 107–121, each only when the
                                // line is long enough (125 or 122), otherwise the sender stays.
                                if (string.Equals(line.Substring(6, 3).Trim(), "BPL", StringComparison.OrdinalIgnoreCase) ||
                                    string.Equals(line.Substring(6, 3).Trim(), "BPF", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (line.Length >= 125 && string.Compare(teilsatzArt, "03", StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        dateiInfo.Verursacher = line.Substring(110, 15).Trim();
                                    }
                                    else if (line.Length >= 122)
                                    {
                                        dateiInfo.Verursacher = line.Substring(107, 15).Trim();
                                    }
                                }

                                // A third or later VOSZ hits neither case, so it only refreshes
                                // the common fields above, in unswapped positions.
                                switch (vosz)
                                {
                                    case 1:
                                        // PadRight on an empty string yields "000000", used as the
                                        // AG sequence number for a Rückmeldung; otherwise AG and
                                        // DAV both get characters 47–52.
                                        dateiInfo.DateifolgeNummerAg = dateiIstEineRueckmeldung ? string.Empty.PadRight(6, '0') : line.Substring(47, 6).Trim();
                                        // The procedure from the file name is replaced only if
                                        // this first VOSZ carries one of the four codes recognised
                                        // by SetzeVerfahrenEuBp.
                                        dateiInfo.DateifolgeNummerDav = line.Substring(47, 6).Trim();

                                        // Verfahren beim ersten vosz setzen
                                        dateiInfo.Verfahren = SetzeVerfahrenEuBp(line, dateiInfo.Verfahren);
                                        break;
                                    case 2:
                                        // The second VOSZ supplies the AG sequence number and
                                        // reads recipient from 9 and creator from 24, the reverse
                                        // of the common assignment above.
                                        dateiInfo.DateifolgeNummerAg = line.Substring(47, 6).Trim();
                                        // Hier die Absender und Empfänger noch einmal tauschen da beim 1. vosz die Absender/Empfängerkürzel vertauscht sind
                                        dateiInfo.EmpfaengerNutzer = line.Substring(9, 15).Trim();
                                        dateiInfo.Ersteller = line.Substring(24, 15).Trim();
                                        break;
                                }
                            }

                            // NCSZ
                            if (line.StartsWith("NCSZ", StringComparison.OrdinalIgnoreCase))
                            {
                                // Every NCSZ line is counted, and the continue for the second and
                                // later ones also skips SetEuBPDateiInfo for those lines.
                                nsczWeitereUmschlaege++;
                                if (nsczWeitereUmschlaege != 1)
                                {
                                    continue;
                                }
                                // The marker may appear anywhere in the first NCSZ line, ignoring
                                // case; once true, the flag is not reset.
                                if (line.IndexOf("DBFENCSZH10", StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    dateiInfo.VerarbeitungsBestaetigung = true;
                                }
                            }

                            // Runs for every non-empty line not skipped above, whatever its record
                            // type, so a later matching line overrides values from earlier ones.
                            dateiInfo = SetEuBPDateiInfo(euBPSetting, line, dateiInfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from opening, reading or cutting a line ends the whole call
                    // with false, even though dateiInfo already holds partial values.
                    err = $"Die Nutzdatendatei \"{nutzDatenDatei}\" kann nicht gelesen werden! {ex.Message}";
                    return false;
                }
            }

            // Applies to both XML and text files: creator, user recipient and AG sequence number
            // are required, while cause and physical recipient are not checked.
            if (dateiInfo.Ersteller.IsEmpty() || dateiInfo.EmpfaengerNutzer.IsEmpty() || dateiInfo.DateifolgeNummerAg.IsEmpty())
            {
                err = $"Die Nutzdatendatei \"{nutzDatenDatei}\" hat nicht das erwartete Format! Die Dateiinformationen können nicht ermittelt werden.";
                return false;
            }
        }
        else if (dakotaVariante == DakotaVariante.LE)
        {
            AuftragsSatz auftragsSatz = new AuftragsSatz();
            // On failure the error text set by Read is passed on unchanged.
            if (!auftragsSatz.Read(auftragsSatztDatei, out err))
            {
                return false;
            }
            dateiInfo.Ersteller = auftragsSatz.AbsenderEigner.Trim();
            dateiInfo.EmpfaengerNutzer = auftragsSatz.EmpfaengerNutzer.Trim();
            dateiInfo.EmpfaengerPhysikalisch = auftragsSatz.EmpfaengerPhysikalisch.Trim();
            // Characters 2–4 of the procedure identifier, the same positions the AG branch takes
            // from the file name.
            dateiInfo.Verfahren = auftragsSatz.VerfahrenKennung.Substring(1, 3).Trim();

            // Unlike AG, LE also requires the physical recipient.
            if (string.IsNullOrWhiteSpace(dateiInfo.Ersteller) || string.IsNullOrWhiteSpace(dateiInfo.EmpfaengerNutzer) || string.IsNullOrWhiteSpace(dateiInfo.EmpfaengerPhysikalisch))
            {
                err = $"Die Auftragssatzdatei \"{auftragsSatztDatei}\" hat nicht das erwartete Format! Die Dateiinformationen können nicht ermittelt werden.";
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Settings are tried in order and the first match wins because of the break. A match needs the
    /// line to reach every Bis position and both identifier and version to equal the configured
    /// text ignoring case. The file reference is optional: if either bound is missing or the line
    /// is too short, it keeps its earlier value. Positions are 1-based and inclusive.
    /// </summary>
    private static DateiInfo SetEuBPDateiInfo(EubpSetting euBPSetting, string line, DateiInfo dateiInfo)
    {
        foreach (var setting in euBPSetting.Settings)
        {
            if (line.Length >= setting.KennungBis && line.Length >= setting.VersionBis
                && Matches(line, setting.KennungVon, setting.KennungBis, setting.Kennung)
                && Matches(line, setting.VersionVon, setting.VersionBis, setting.Version)
                && line.Length >= setting.VerursacherBis && line.Length >= setting.SendungsKomplettBis
                && line.Length >= setting.StornierungBis && line.Length >= setting.SchnittstelleBis)
            {
                dateiInfo.Verursacher = ExtractTrimmed(line, setting.VerursacherVon, setting.VerursacherBis);
                dateiInfo.EubpKennzeichenSendungKomplett = ExtractTrimmed(line, setting.SendungsKomplettVon, setting.SendungsKomplettBis);
                dateiInfo.EubpKennzeichenStornierung = ExtractTrimmed(line, setting.StornierungVon, setting.StornierungBis);
                dateiInfo.EubpSchnittstellenVersion = ExtractTrimmed(line, setting.SchnittstelleVon, setting.SchnittstelleBis);
                if (!setting.AktenzeichenVon.HasValue) break;
                if (!setting.AktenzeichenBis.HasValue) break;
                if (line.Length < setting.AktenzeichenBis.Value) break;
                dateiInfo.EubpAktenzeichenAbsender = ExtractTrimmed(line, setting.AktenzeichenVon.Value, setting.AktenzeichenBis.Value);
                break;
            }
        }
        return dateiInfo;
    }

    /// <summary>
    /// Converts 1-based inclusive positions to a span, for example from 5 to 9 gives start 4 and
    /// length 5. Only an expected string of exactly that length can match.
    /// </summary>
    private static bool Matches(string line, int from, int to, string expected)
    {
        int start = from - 1;
        int length = (to - from + 1);
        return line.AsSpan(start, length).Equals(expected.AsSpan(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Same position conversion as Matches; for example, from 110 to 124 gives Substring(109, 15),
    /// trimmed.
    /// </summary>
    private static string ExtractTrimmed(string line, int from, int to)
    {
        int start = from - 1;
        int length = (to - from + 1);
        return line.Substring(start, length).Trim();
    }

    #region XML-Nutzdatendatei
    /// <summary>
    /// Prüft ob es eine XML-Datei ist
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    public static bool IsXmlFile(string file)
    {
        // Cheap checks come first: a missing file, an empty file or a first line not starting with
        // '<' after leading whitespace gives false. The file then counts as XML only if it reads
        // to the end without error, with DTDs prohibited and no resolver.
        if (string.IsNullOrWhiteSpace(file) || !File.Exists(file))
        {
            return false;
        }
        if (!(File.ReadLines(file).FirstOrDefault()?.TrimStart() ?? "").StartsWith('<'))
        {
            return false;
        }
        try
        {
            using var reader = XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
            while (reader.Read()) { }
            return true;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// Rewinds a seekable stream; a non-seekable one is left alone unless forceFlag is set, in
    /// which case it throws.
    /// </summary>
    private static void SeekToStart(this Stream stream, bool forceFlag = false)
    {
        if (stream == null) return;
        if (stream.CanSeek)
        {
            if (stream.Position != 0)
            {
                stream.Position = 0;
            }
        }
        else if (forceFlag)
        {
            throw new NotSupportedException("SeekToStart auf einem Stream ohne 'CanSeek'!");
        }
    }
    /// <summary>
    /// Returns empty when the reader is not on an element with this local name, otherwise reads its
    /// text and moves past the end tag; callers pass reader.LocalName, so the name check passes
    /// there.
    /// </summary>
    private static string ReadElementContentAsStringX(this XmlReader rd, string name)
    {
        if (rd == null || rd.LocalName != name) return string.Empty;
        return rd.ReadElementContentAsString();
    }
    /// <summary>
    /// Finds the first header element in document order, copies known child values into dateiInfo
    /// and stops. Values the header lacks keep what they had before. Any exception yields null with
    /// err set. Because CloseInput is false, disposing the reader leaves the stream open, and
    /// finally closes it.
    /// </summary>
    private static DateiInfo? Parse(string file, DateiInfo dateiInfo, out string err)
    {
        err = string.Empty;
        FileStream? fs = null;
        bool headerGelesen = false;
        try
        {
            XmlReaderSettings settings = new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true, CloseInput = false };
            fs = new FileStream(file, FileMode.Open, FileAccess.Read);
            fs.SeekToStart();
            using (XmlReader reader = XmlReader.Create(fs, settings))
            {
                try
                {
                    reader.MoveToContent();
                    while (!reader.EOF && !headerGelesen)
                    {
                        string name = reader.LocalName;
                        // The header element has different names across schema versions. Only the
                        // first header found is read, because setting headerGelesen ends the outer loop
                        // afterwards.
                        if (name == "Vorlaufsatz" || name == "vosz" || name == "Header")
                        {
                            // After ReadStartElement the reader is on the first child, one level
                            // deeper. Only the header's end tag returns to this depth, for example
                            // header at depth 1, children at 2 and end tag at 1, which ends the
                            // inner loop.
                            int depth = reader.Depth;
                            reader.ReadStartElement();
                            while (!reader.EOF && !headerGelesen)
                            {
                                switch (reader.LocalName)
                                {
                                    case "Verfahrensmerkmal": // V2.7
                                    case "KP_Verfahren":
                                    case "vfmm":
                                        // Unlike the text path, XML values are not trimmed.
                                        dateiInfo.Verfahren = reader.ReadElementContentAsStringX(reader.LocalName);
                                        break;
                                    case "Absender": // V2.7
                                    case "Absendernummer":
                                    case "BBNR_Absender":
                                    case "bbnrab":
                                        dateiInfo.Ersteller = reader.ReadElementContentAsStringX(reader.LocalName);
                                        // The XML path never calls SetEuBPDateiInfo, so the cause
                                        // always stays equal to the sender here.
                                        dateiInfo.Verursacher = dateiInfo.Ersteller;
                                        break;
                                    case "bbnrep":   // V2.7
                                    case "Empfaenger":
                                    case "Empfaengernummer":
                                    case "BBNR_Empfaenger":
                                        dateiInfo.EmpfaengerNutzer = reader.ReadElementContentAsStringX(reader.LocalName);
                                        // The XML header has no separate physical recipient, so
                                        // the user recipient is copied.
                                        dateiInfo.EmpfaengerPhysikalisch = dateiInfo.EmpfaengerNutzer;
                                        break;
                                    case "dtnr":    // V2.7
                                    case "Dateifolgenummer":
                                    case "Dateinummer":
                                        dateiInfo.DateifolgeNummerAg = reader.ReadElementContentAsStringX(reader.LocalName);
                                        break;
                                    default:
                                        // Unknown nodes are stepped over one at a time, descending
                                        // into children, so a known element name nested inside an
                                        // unknown child is still read.
                                        reader.Read();
                                        break;
                                }
                                headerGelesen = depth == reader.Depth;
                            }
                            // Also stops the outer loop when the inner loop ended at end of file.
                            headerGelesen = true;
                        }
                        else
                        {
                            // Non-header nodes are stepped over one at a time, so a header is
                            // found at any nesting depth.
                            reader.Read();
                        }
                    }
                }
                catch (Exception ex)
                {
                    err = $"Die Nutzdatendatei \"{file}\" hat nicht das erwartete Format! {ex.Message}";
                    return null;
                }
            }
        }
        catch (Exception ex)
        {
            err = $"Die Nutzdatendatei \"{file}\" hat nicht das erwartete Format! {ex.Message}";
            return null;
        }
        finally
        {
            if (fs != null)
            {
                fs.Close();
            }
            fs?.Dispose();
        }
        return dateiInfo;
    }

    /// <summary>
    /// Reads characters 5–9 of a VOSZ line: AGBPL or RVBPL give EBE, AGBPF or RVBPF give EBF, and
    /// anything else returns the given procedure unchanged. For example, a line starting
    /// "VOSZAGBPF" yields EBF.
    /// </summary>
    private static string SetzeVerfahrenEuBp(string line, string verfahren)
    {
        if (string.IsNullOrWhiteSpace(line))
        {
            return verfahren;
        }
        if (line.Length < 10)
        {
            return verfahren;
        }
        if (string.Equals(line.Substring(4, 5).Trim(), "AGBPL", StringComparison.OrdinalIgnoreCase))
        {
            return "EBE";
        }
        if (string.Equals(line.Substring(4, 5).Trim(), "RVBPL", StringComparison.OrdinalIgnoreCase))
        {
            return "EBE";
        }
        if (string.Equals(line.Substring(4, 5).Trim(), "AGBPF", StringComparison.OrdinalIgnoreCase))
        {
            return "EBF";
        }
        if (string.Equals(line.Substring(4, 5).Trim(), "RVBPF", StringComparison.OrdinalIgnoreCase))
        {
            return "EBF";
        }
        return verfahren;
    }
    #endregion XML-Nutzdatendatei
}
