/*
 * Lists the files ending in .qit.xml in the configured Extra directory as bindable items, and
 * deletes selected ones or moves them into the Daten directory. Load signals failure through its
 * bool result and an error message, and leaves the list empty on any error. Delete and
 * MoveToDatenVerzeichnis return how many items succeeded and do not update the list.
 */
using SOLRATIA.dakota.DakotaGui.Models;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using System.ComponentModel;

namespace SOLRATIA.dakota.DakotaGui.Controllers;

public class LoeschauftraegeListeController
{
    public BindingList<LoeschauftragListItemDto> Eintraege { get; } = [];

    public bool Load(out string err)
    {
        err = string.Empty;

        // BindingList für WinForms suspendieren
        Eintraege.RaiseListChangedEvents = false;
        Eintraege.Clear();

        var extraDir = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra;
        // A missing directory is not an error: the list stays empty and Load returns true.
        if (!Directory.Exists(extraDir))
        {
            Eintraege.RaiseListChangedEvents = true;
            Eintraege.ResetBindings();
            return true;
        }

        try
        {
            // Subdirectories are not searched.
            var files = Directory.GetFiles(extraDir, "*.qit.xml", SearchOption.TopDirectoryOnly);
            foreach (var file in files)
            {
                try
                {
                    // The last write time is read twice: once as DatumUhrzeit, and once as text in
                    // day.month.four-digit-year form.
                    var item = new LoeschauftragListItemDto
                    {
                        DateiPfad = file,
                        Datei = Path.GetFileName(file) ?? string.Empty,
                        DatumUhrzeit = File.GetLastWriteTime(file).ToLocalTime(),
                        Datum = File.GetLastWriteTime(file).ToLocalTime().ToString("dd.MM.yyyy")
                    };
                    Eintraege.Add(item);
                }
                catch (Exception exc)
                {
                    // Loading is all or nothing: one unreadable file discards the items already
                    // added.
                    err = $"Die Datei '{file}' kann nicht verarbeitet werden! {exc.Message}";
                    // BindingList rücksetzen
                    Eintraege.Clear();
                    Eintraege.RaiseListChangedEvents = true;
                    Eintraege.ResetBindings();
                    return false;
                }
            }
        }
        catch (Exception exc)
        {
            err = $"Das Verzeichnis '{extraDir}' kann nicht durchsucht werden! {exc.Message}";
            // BindingList rücksetzen
            Eintraege.Clear();
            Eintraege.RaiseListChangedEvents = true;
            Eintraege.ResetBindings();
            return false;
        }

        // BindingList wieder aktivieren und Bindungen aktualisieren
        Eintraege.RaiseListChangedEvents = true;
        Eintraege.ResetBindings();
        return true;
    }

    /// <summary>
    /// Exceptions are swallowed, so the count includes only the items whose FileDelete call did not
    /// throw.
    /// </summary>
    public int Delete(IEnumerable<LoeschauftragListItemDto> items, SOLRATIA.dakota.Helper.Helper helper)
    {
        int count = 0;
        foreach (var item in items)
        {
            try
            {
                helper.FileDelete(item.DateiPfad);
                count++;
            }
            catch { }
        }
        return count;
    }

    /// <summary>
    /// A file already at the target path is first removed through LoescheDatei. If that fails, the
    /// item is skipped and its hint, if any, becomes err. err keeps only the last message, and an
    /// exception's full text goes into it.
    /// </summary>
    public int MoveToDatenVerzeichnis(IEnumerable<LoeschauftragListItemDto> items, SOLRATIA.dakota.Helper.Helper helper, out string err)
    {
        err = string.Empty;
        var dir = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten;
        var count = 0;
        foreach (var item in items)
        {
            try
            {
                var targetPath = Path.Combine(dir, Path.GetFileName(item.DateiPfad) ?? string.Empty);
                if (!helper.LoescheDatei(targetPath, out var hint))
                {
                    if (!string.IsNullOrWhiteSpace(hint))
                    {
                        err = hint;
                    }
                    continue;
                }

                File.Move(item.DateiPfad, targetPath);
                count++;
            }
            catch (Exception exc)
            {
                err = $"Die Datei \"{item.DateiPfad}\" kann nicht verschoben werden! {exc}";
            }
        }
        return count;
    }
}
