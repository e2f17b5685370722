/*
 * Reads Verfahren.ini for the AG variant into one flat, sorted list. GetConfiguration resolves the
 * file through the base class and walks every section. Each key in a section becomes a
 * VerfahrenEintrag, with the key as Kuerzel and the value as Beschreibung. The nested comparer
 * orders the list by Kuerzel, then Beschreibung, ignoring case.
 */
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.Stammdaten;

public class Verfahren(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper) : KonfigurationBase.KonfigurationBase(getSystemVerzeichnis, helper)
{
    /// <summary>
    /// Filled only by GetConfiguration. Section names are not kept, so the same key in two sections
    /// yields two entries.
    /// </summary>
    public List<VerfahrenEintrag> VerfahrensListe { get; } = new List<VerfahrenEintrag>();


    protected override string GetDefaultConfigFileName()
    {
        return Path.Combine(this.SystemVerzeichnis, "Verfahren.ini");
    }

    /// <summary>
    /// Einlesen der Konfigurationsdatei "Verfahren.ini"
    /// </summary>
    /// <param name="err">error message</param>
    /// <returns>true, wenn das Einlesen keine Fehler geliefert hat, false bei Fehlern</returns>

    public bool GetConfiguration(string datei, out string err)
    {
        err = string.Empty;

        // For variants other than AG, nothing is read, the list stays empty and the result
        // is success.
        if (this.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
        {
            //Anpassung Konfigurationsdateien
            if (!this.SetConfigurationFile(datei, this.Konfigurationsdatei, KonfigurationBase.AccessType.ReadOnly, out var newConfigFile, out err))
            {
                // Any failure from SetConfigurationFile ends the read with false; in Synchron, by
                // contrast, a missing file counts as success.
                return false;
            }

            //neue Konfigurationsdatei ist erforderlich
            this.Konfigurationsdatei = newConfigFile;
            //End: Anpassung Konfigurationsdateien
            
            try
            {
                var sectionsNames = GetAllParents(this.Konfigurationsdatei, out err);

                // No sections and a reported error both reject the file, and err is replaced by a
                // message naming it.
                if (!err.IsEmpty() || sectionsNames == null || sectionsNames.Count == 0)
                {
                    err = $"Die Konfigurationsdatei \"{newConfigFile}\" ist ungültig!";
                    return false;
                }


                // Cleared before filling so a repeated read replaces the list; an error in a later
                // section leaves the entries read so far.
                this.VerfahrensListe.Clear();
                foreach (string section in sectionsNames)
                {
                    var sectionEntries = GetAllChildrenFromParent(Konfigurationsdatei, section, out err);

                    if (!err.IsEmpty())
                    {
                        return false;
                    }

                    foreach (var entry in sectionEntries)
                    {
                        // Failures here surface as exceptions, which the catch below turns into an
                        // error message.
                        string content = ReadValueOrThrow<string>(
                            Konfigurationsdatei,
                            section,
                            entry
                        );

                       

                        var verfahrenEintrag = new VerfahrenEintrag()
                        {
                            Kuerzel = entry,
                            Beschreibung = content
                        };

                        this.VerfahrensListe.Add(verfahrenEintrag);
                    }
                }

                this.VerfahrensListe.Sort(new VerfahrensComparer());

                return true;
            }
            catch (Exception ex)
            {
                err = "Fehler beim Einlesen der Konfiguration: " + ex.Message;
                return false;
            }
        }

        return true;
    }


    private class VerfahrensComparer : IComparer<VerfahrenEintrag>
    {
        public int Compare(VerfahrenEintrag? x, VerfahrenEintrag? y)
        {
            // Also returns 0 when both are null, before the single-null checks.
            if (ReferenceEquals(x, y)) return 0;
            if (x is null) return -1; // null sorts before non-null
            if (y is null) return 1;

            // Example: "ab" and "AB" tie on Kuerzel, so Beschreibung decides the order.
            int cmp = StringComparer.OrdinalIgnoreCase.Compare(x.Kuerzel, y.Kuerzel);
            return cmp != 0
                ? cmp
                : StringComparer.OrdinalIgnoreCase.Compare(x.Beschreibung, y.Beschreibung);
        }
    }
}
