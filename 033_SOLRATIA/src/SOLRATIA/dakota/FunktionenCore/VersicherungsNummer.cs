/*
 * Reads the records of a decrypted DEÜV file and writes the insurance numbers they report into one
 * semicolon-separated .vsnr file per source file. GeneriereDateiMitVersicherungsNummern parses the
 * file line by line through LeseDatensatz and LeseDatum, then hands the entries to WriteVsNrFile.
 * LeseRueckgemeldeteVersicherungsNummern gathers the entries of every .vsnr file through
 * LeseDateiMitRueckgemeldeteVersicherungsNummern. Each entry's Path names the .vsnr file it
 * belongs to, and WriteVsNrFile writes only the entries whose Path matches the target. So a
 * combined list can be changed, for example by setting IsDeleted, and written back one file at a
 * time.
 */
using System.Globalization;
using System.Text;
using SOLRATIA.dakota.DSKT.Datensatz;
using SOLRATIA.dakota.Konstanten;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.FunktionenCore;

/// <summary>
/// Rückgemeldete Versicherungsnummern: werden nach dem Entschlüsseln aus den DEÜV-Datensätzen
/// (DSVV, DSME mit Versicherungsnummer) einer Datei gelesen und je Datei in eine
/// Versicherungsnummerndatei unter "&lt;Zertifikatsverzeichnis&gt;\Archiv\VsNr" geschrieben.
/// </summary>
/// <remarks>
/// Eine Versicherungsnummerndatei hat je Eintrag eine Zeile mit den durch Semikolon getrennten
/// Spalten Id, Dateiname, Erstelldatum, Betriebsnummer Krankenkasse, Betriebsnummer Arbeitgeber,
/// Personalnummer, Name, Vorname, Geburtsdatum, Versicherungsnummer, Beschäftigungsbeginn,
/// Prüfergebnis und Gelöscht. Datumsangaben stehen als yyyyMMdd bzw. yyyyMMddHHmmss.
/// </remarks>
public class VersicherungsNummer
{
    /// <summary>
    /// Bereinige turns this character inside values into ',', so every written line splits back
    /// into exactly 13 columns.
    /// </summary>
    private const char Trenner = ';';
    /// <summary>
    /// Appended to the whole source file name, so "abc.dat" becomes "abc.dat.vsnr". Reading picks
    /// files with the pattern "*.vsnr".
    /// </summary>
    private const string Erweiterung = ".vsnr";

    public VersicherungsNummer(ILogger<VersicherungsNummer> logger, Helper.Helper helper)
    {
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(helper);

        Logger = logger;
        Helper = helper;
    }

    private Helper.Helper Helper { get; }

    private ILogger<VersicherungsNummer> Logger { get; }

    /// <summary>
    /// Liest die entschlüsselte Datei und schreibt die darin rückgemeldeten Versicherungsnummern in
    /// eine Versicherungsnummerndatei. Ohne Versicherungsnummern wird keine Datei geschrieben.
    /// </summary>
    public void GeneriereDateiMitVersicherungsNummern(string zertifikatsVerzeichnis, string entschluesselteDatei, out bool enthaeltVersicherungsNummern, out string versicherungsNummernDatei)
    {
        // Both out values are set first, so every early return reports that no file was written.
        enthaeltVersicherungsNummern = false;
        versicherungsNummernDatei = string.Empty;

        List<VersicherungsNummerRueckmeldung> eintraege = [];
        // The whole source file is read before any directory is created. A read error is only
        // logged and leaves nothing behind.
        try
        {
            string dateiname = System.IO.Path.GetFileName(entschluesselteDatei);
            int zeilenNummer = 0;
            // The source file is read in DakotaConstant.StandardEncoding, while .vsnr files are
            // always read and written as UTF-8.
            foreach (string zeile in File.ReadLines(entschluesselteDatei, DakotaConstant.StandardEncoding))
            {
                // The line number is one-based and counts every line, skipped ones too.
                // LeseDatensatz builds the Id from it, e.g. "abc.dat_3", which is unique within
                // one source file.
                zeilenNummer++;
                VersicherungsNummerRueckmeldung? eintrag = LeseDatensatz(zeile, dateiname, zeilenNummer);
                if (eintrag != null)
                {
                    eintraege.Add(eintrag);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "Die Versicherungsnummern der Datei \"{Datei}\" können nicht gelesen werden!", entschluesselteDatei);
            return;
        }

        // Without any entry neither the VsNr directory nor a file is created.
        if (eintraege.Count == 0)
        {
            return;
        }

        string verzeichnis = GetVsNrVerzeichnis(zertifikatsVerzeichnis);
        if (!Helper.CreateDirectory(verzeichnis, out string err))
        {
            Logger.LogWarning("{Warning}", err);
            return;
        }

        // The path and name of the .vsnr file follow from the source file name alone.
        string datei = System.IO.Path.Combine(verzeichnis, System.IO.Path.GetFileName(entschluesselteDatei) + Erweiterung);
        // Without Path set to the target file, the filter in WriteVsNrFile would drop every new
        // entry and write an empty file.
        eintraege.ForEach(e => e.Path = datei);

        // File.WriteAllLines overwrites an existing file, so a second run for the same source file
        // name replaces the earlier entries, including their deleted markers.
        if (!WriteVsNrFile(datei, eintraege, out err))
        {
            Logger.LogWarning("{Warning}", err);
            return;
        }

        Logger.LogInformation("{Anzahl} Versicherungsnummer(n) aus \"{Datei}\" in \"{VsNrDatei}\" geschrieben", eintraege.Count, entschluesselteDatei, datei);
        // Both out values are set only after a successful write.
        enthaeltVersicherungsNummern = true;
        versicherungsNummernDatei = datei;
    }

    /// <summary>
    /// Liest alle Versicherungsnummerndateien des Zertifikatsverzeichnisses. Fehlt das Verzeichnis,
    /// ist die Liste leer.
    /// </summary>
    public List<VersicherungsNummerRueckmeldung> LeseRueckgemeldeteVersicherungsNummern(string zertifikatsVerzeichnis, out string err)
    {
        err = string.Empty;
        List<VersicherungsNummerRueckmeldung> ergebnis = [];

        string verzeichnis = GetVsNrVerzeichnis(zertifikatsVerzeichnis);
        // A missing VsNr directory is not an error: the list is empty and err stays empty.
        if (!Directory.Exists(verzeichnis))
        {
            return ergebnis;
        }

        string[] dateien;
        try
        {
            dateien = Directory.GetFiles(verzeichnis, "*" + Erweiterung);
        }
        catch (Exception ex)
        {
            err = $"Das Verzeichnis \"{verzeichnis}\" kann nicht gelesen werden! {ex.Message}";
            return ergebnis;
        }

        // Files are read in case-insensitive path order, so the combined list keeps the same order
        // from call to call.
        foreach (string datei in dateien.OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
        {
            // The first unreadable file ends the loop. Entries of the files before it are returned
            // together with that file's err, and none of its own entries are added.
            if (!LeseDateiMitRueckgemeldeteVersicherungsNummern(datei, out List<VersicherungsNummerRueckmeldung> eintraege, out err))
            {
                return ergebnis;
            }

            ergebnis.AddRange(eintraege);
        }

        return ergebnis;
    }

    /// <summary>
    /// Liest eine Versicherungsnummerndatei, auch die als gelöscht markierten Einträge.
    /// </summary>
    public bool LeseDateiMitRueckgemeldeteVersicherungsNummern(string datei, out List<VersicherungsNummerRueckmeldung> versicherungsNummern, out string err)
    {
        err = string.Empty;
        versicherungsNummern = [];

        try
        {
            foreach (string zeile in File.ReadLines(datei, Encoding.UTF8))
            {
                // Blank lines are skipped, not treated as invalid.
                if (string.IsNullOrWhiteSpace(zeile))
                {
                    continue;
                }

                string[] spalte = zeile.Split(Trenner);
                // Fewer than 13 columns fails the whole file. Extra columns are accepted and
                // ignored.
                if (spalte.Length < 13)
                {
                    err = $"Die Datei \"{datei}\" enthält eine ungültige Zeile: \"{zeile}\"";
                    return false;
                }

                // Path is the file just read, so WriteVsNrFile can write these entries back to the
                // same file.
                versicherungsNummern.Add(new VersicherungsNummerRueckmeldung
                {
                    Id = spalte[0],
                    Path = datei,
                    Dateiname = spalte[1],
                    ErstellDatum = LeseDatum(spalte[2]),
                    KrankenkassenBetriebsnummer = spalte[3],
                    ArbeitgeberBetriebsnummer = spalte[4],
                    Personalnummer = spalte[5],
                    Name = spalte[6],
                    Vorname = spalte[7],
                    Geburtsdatum = LeseDatum(spalte[8]),
                    Versicherungsnummer = spalte[9],
                    BeschaeftigungsBeginn = LeseDatum(spalte[10]),
                    PruefErgebnis = spalte[11],
                    IsDeleted = bool.TryParse(spalte[12], out bool geloescht) && geloescht
                });
            }

            return true;
        }
        catch (Exception ex)
        {
            err = $"Die Datei \"{datei}\" kann nicht gelesen werden! {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Schreibt die Einträge, die zu der Datei gehören (Path), neu in die Datei. Als gelöscht
    /// markierte Einträge bleiben mit ihrer Markierung erhalten.
    /// </summary>
    public bool WriteVsNrFile(string datei, List<VersicherungsNummerRueckmeldung> versicherungsNummern, out string err)
    {
        err = string.Empty;

        if (string.IsNullOrWhiteSpace(datei))
        {
            err = "Die Versicherungsnummerndatei wurde nicht angegeben!";
            return false;
        }

        try
        {
            // Entries of other files in the list are skipped; the path comparison ignores case. If
            // no entry matches, an empty file is written.
            var zeilen = versicherungsNummern
                .Where(v => string.Equals(v.Path, datei, StringComparison.OrdinalIgnoreCase))
                .Select(v => string.Join(Trenner.ToString(),
                    Bereinige(v.Id),
                    Bereinige(v.Dateiname),
                    v.ErstellDatum?.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) ?? string.Empty,
                    Bereinige(v.KrankenkassenBetriebsnummer),
                    Bereinige(v.ArbeitgeberBetriebsnummer),
                    Bereinige(v.Personalnummer),
                    Bereinige(v.Name),
                    Bereinige(v.Vorname),
                    v.Geburtsdatum?.ToString("yyyyMMdd", CultureInfo.InvariantCulture) ?? string.Empty,
                    Bereinige(v.Versicherungsnummer),
                    v.BeschaeftigungsBeginn?.ToString("yyyyMMdd", CultureInfo.InvariantCulture) ?? string.Empty,
                    Bereinige(v.PruefErgebnis),
                    v.IsDeleted.ToString()));

            File.WriteAllLines(datei, zeilen, Encoding.UTF8);
            return true;
        }
        catch (Exception ex)
        {
            err = $"Die Datei \"{datei}\" kann nicht geschrieben werden! {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// A null value becomes "". Semicolons become commas and CR/LF become spaces, e.g. "A;B" is
    /// written as "A,B", so a line never splits into extra columns or rows.
    /// </summary>
    private static string Bereinige(string? wert)
    {
        return (wert ?? string.Empty).Replace(Trenner, ',').Replace('\r', ' ').Replace('\n', ' ').Trim();
    }

    private static string GetVsNrVerzeichnis(string zertifikatsVerzeichnis)
    {
        // E.g. "C:\Zert\X" gives "C:\Zert\X\Archiv\VsNr".
        return System.IO.Path.Combine(zertifikatsVerzeichnis, "Archiv", "VsNr");
    }

    /// <summary>
    /// yyyyMMdd, auch mit angehängter Uhrzeit (z. B. das 20-stellige Erstelldatum eines Datensatzes).
    /// </summary>
    private static DateTime? LeseDatum(string? wert)
    {
        // Tries date and time from the first 14 characters first. If that fails, or the text is
        // shorter, it tries the date from the first 8. Anything shorter than 8 characters or not
        // parsable, including an empty column, gives null.
        string text = (wert ?? string.Empty).Trim();
        if (text.Length >= 14 && DateTime.TryParseExact(text.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime zeitpunkt))
        {
            return zeitpunkt;
        }

        if (text.Length >= 8 && DateTime.TryParseExact(text.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datum))
        {
            return datum;
        }

        return null;
    }

    /// <summary>
    /// DSVV-Datensätze und DSME-Datensätze mit Versicherungsnummer ergeben einen Eintrag; andere
    /// Zeilen (Vorlauf-, Nachlaufsatz, fehlerhafte Sätze) werden übergangen.
    /// </summary>
    private VersicherungsNummerRueckmeldung? LeseDatensatz(string zeile, string dateiname, int zeilenNummer)
    {
        // An exception while parsing a DSVV or DSME record is logged and the line is skipped.
        // Reading of the remaining lines goes on.
        try
        {
            // The record type is matched case-sensitively at the start of the line.
            if (zeile.StartsWith("DSVV", StringComparison.Ordinal))
            {
                var dsvv = new DSVV(zeile);
                if (string.IsNullOrWhiteSpace(dsvv.Versicherungsnummer))
                {
                    return null;
                }

                // A DSVV entry has no BeschaeftigungsBeginn. Its PruefErgebnis is the return code
                // of the record.
                return new VersicherungsNummerRueckmeldung
                {
                    Id = $"{dateiname}_{zeilenNummer}",
                    Dateiname = dateiname,
                    ErstellDatum = LeseDatum(dsvv.ErstellDatum),
                    KrankenkassenBetriebsnummer = dsvv.BbnrAbsender?.Trim() ?? string.Empty,
                    ArbeitgeberBetriebsnummer = dsvv.BbnrVerursacher?.Trim() ?? string.Empty,
                    Personalnummer = dsvv.AktenzeichenVerursacher?.Trim() ?? string.Empty,
                    Name = dsvv.DBNA?.FamilienName?.Trim() ?? string.Empty,
                    Vorname = dsvv.DBNA?.VorName?.Trim() ?? string.Empty,
                    Geburtsdatum = LeseDatum(dsvv.DBGB?.Geburtsdatum),
                    Versicherungsnummer = dsvv.Versicherungsnummer!.Trim(),
                    PruefErgebnis = dsvv.KennzeichenRueckmeldung?.Trim() ?? string.Empty
                };
            }

            if (zeile.StartsWith("DSME", StringComparison.Ordinal))
            {
                var dsme = new DSME(zeile);
                if (string.IsNullOrWhiteSpace(dsme.Versicherungsnummer))
                {
                    return null;
                }

                // PruefErgebnis is "OK" when FehlerKennzeichen is 0, otherwise the error count,
                // e.g. "2 Fehler".
                return new VersicherungsNummerRueckmeldung
                {
                    Id = $"{dateiname}_{zeilenNummer}",
                    Dateiname = dateiname,
                    ErstellDatum = LeseDatum(dsme.ErstellDatum),
                    KrankenkassenBetriebsnummer = dsme.BbnrKrankenkasse?.Trim() ?? string.Empty,
                    ArbeitgeberBetriebsnummer = dsme.BbnrVerursacher?.Trim() ?? string.Empty,
                    Personalnummer = dsme.AktenzeichenVerursacher?.Trim() ?? string.Empty,
                    Name = dsme.DBNA?.FamilienName?.Trim() ?? string.Empty,
                    Vorname = dsme.DBNA?.VorName?.Trim() ?? string.Empty,
                    Geburtsdatum = LeseDatum(dsme.DBGB?.Geburtsdatum),
                    Versicherungsnummer = dsme.Versicherungsnummer!.Trim(),
                    BeschaeftigungsBeginn = LeseDatum(dsme.DBME?.ZeitraumBeginn),
                    PruefErgebnis = dsme.FehlerKennzeichen == 0 ? "OK" : $"{dsme.FehlerAnzahl} Fehler"
                };
            }
        }
        catch (Exception ex)
        {
            Logger.LogWarning("Der Datensatz in Zeile {Zeile} der Datei \"{Datei}\" kann nicht gelesen werden! {Fehler}", zeilenNummer, dateiname, ex.Message);
        }

        // Lines of any other record type, and records that failed to parse, give no entry.
        return null;
    }
}
