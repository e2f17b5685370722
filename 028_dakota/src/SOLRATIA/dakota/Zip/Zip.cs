using System.ComponentModel;
using System.IO.Compression;

namespace SOLRATIA.dakota.Zip;

/// <summary>
/// Erstellen und Entpacken von Zip-Archiven (Sicherungen, Stammdaten, komprimierte Rückmeldungen)
/// </summary>
public class Zip
{
    #region Properties

    /// <summary>
    /// Meldung des letzten Aufrufs, leer wenn alles ok war
    /// </summary>
    public string Fehlermeldung { get; private set; } = string.Empty;

    #endregion Properties

    #region Method(s)

    /// <summary>
    /// Den Inhalt eines Verzeichnisses (mit Unterverzeichnissen) in ein Archiv packen
    /// </summary>
    /// <param name="archivDatei">Das zu erstellende Archiv, eine vorhandene Datei wird überschrieben</param>
    /// <param name="verzeichnis">Verzeichnis dessen Inhalt archiviert wird; die Einträge sind relativ dazu</param>
    /// <returns>True wenn das Archiv erstellt wurde, sonst false</returns>
    public bool ArchivErstellen(string archivDatei, string verzeichnis)
    {
        Fehlermeldung = string.Empty;

        if (Directory.Exists(verzeichnis) == false)
        {
            Fehlermeldung = $@"Das Verzeichnis ""{verzeichnis}"" existiert nicht oder der Zugriff auf das Verzeichnis ist nicht möglich!";

            return false;
        }

        try
        {
            var basis = Path.GetFullPath(verzeichnis).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var dateien = Directory.GetFiles(basis, "*", SearchOption.AllDirectories);
            // Leere Verzeichnisse werden als eigener Eintrag ("name/") übernommen
            var leereVerzeichnisse = Directory.GetDirectories(basis, "*", SearchOption.AllDirectories)
                                              .Where(d => Directory.EnumerateFileSystemEntries(d).Any() == false)
                                              .ToArray();

            using var archiv = ZipFile.Open(archivDatei, ZipArchiveMode.Create);

            foreach (var leeresVerzeichnis in leereVerzeichnisse)
            {
                archiv.CreateEntry(EintragsName(basis, leeresVerzeichnis) + "/");
            }

            for (var i = 0; i < dateien.Length; i++)
            {
                archiv.CreateEntryFromFile(dateien[i], EintragsName(basis, dateien[i]), CompressionLevel.Optimal);

                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs((i + 1) * 100 / dateien.Length, dateien[i]));
            }

            return true;
        }
        catch (Exception e)
        {
            Fehlermeldung = $@"Das Archiv ""{archivDatei}"" kann nicht aus dem Verzeichnis ""{verzeichnis}"" erstellt werden! {e.Message}";

            return false;
        }
    }

    /// <summary>
    /// Ein Archiv in ein Verzeichnis entpacken, vorhandene Dateien werden überschrieben
    /// </summary>
    /// <param name="archivDatei">Das zu entpackende Archiv</param>
    /// <param name="zielVerzeichnis">Zielverzeichnis, wird bei Bedarf angelegt</param>
    /// <param name="nichtEntpacken">Namen von Dateien oder Verzeichnissen (z.B. "Archiv"), die nicht entpackt werden</param>
    /// <returns>True wenn das Archiv entpackt wurde, sonst false</returns>
    public bool ArchivEntpacken(string archivDatei, string zielVerzeichnis, List<string>? nichtEntpacken = null)
    {
        Fehlermeldung = string.Empty;

        if (File.Exists(archivDatei) == false)
        {
            Fehlermeldung = $@"Das Archiv ""{archivDatei}"" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";

            return false;
        }

        try
        {
            Directory.CreateDirectory(zielVerzeichnis);

            using var archiv = ZipFile.OpenRead(archivDatei);

            var eintraege = archiv.Entries;

            for (var i = 0; i < eintraege.Count; i++)
            {
                // Ältere Archive können "\" als Trenner enthalten
                var teile = eintraege[i].FullName.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);

                // Ein Eintrag wird ausgelassen, wenn ein Teil seines Pfades (Datei- oder Verzeichnisname) ausgeschlossen ist
                if (nichtEntpacken != null
                    && teile.Any(teil => nichtEntpacken.Contains(teil, StringComparer.OrdinalIgnoreCase)))
                {
                    continue;
                }

                var ziel = Path.Combine(zielVerzeichnis, Path.Combine(teile));

                if (eintraege[i].FullName.EndsWith("/") || eintraege[i].FullName.EndsWith("\\"))
                {
                    Directory.CreateDirectory(ziel);
                }
                else
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(ziel)!);
                    eintraege[i].ExtractToFile(ziel, true);
                }

                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs((i + 1) * 100 / eintraege.Count, ziel));
            }

            return true;
        }
        catch (Exception e)
        {
            Fehlermeldung = $@"Das Archiv ""{archivDatei}"" kann nicht nach ""{zielVerzeichnis}"" entpackt werden! {e.Message}";

            return false;
        }
    }

    /// <summary>
    /// Name des Eintrags relativ zum Basisverzeichnis, mit "/" als Trenner
    /// </summary>
    private static string EintragsName(string basis, string pfad)
    {
        return Path.GetFullPath(pfad).Substring(basis.Length).Replace(Path.DirectorySeparatorChar, '/');
    }

    #endregion Method(s)

    #region Event(s)

    /// <summary>Fortschritt in Prozent beim Erstellen bzw. Entpacken eines Archivs.</summary>
    public event ProgressChangedEventHandler? ProgressChanged;

    #endregion Event(s)
}
