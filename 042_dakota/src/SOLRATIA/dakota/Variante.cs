namespace Solratia.dakota;

/// <summary>
/// Maps each DakotaVariante to its user-facing texts and registry key; any value other than AG or
/// LE, including Ungueltig and Alle, falls back to a fixed placeholder.
/// </summary>
public static class Variante
{
    
    /// <summary>
    ///     Ermittelt den Name zu einer Variante.
    /// </summary>
    /// <param name="variante">Die <see cref="DakotaVariante" />.</param>
    /// <returns>Der Name der <paramref name="variante" />.</returns>
    public static string GetName(DakotaVariante variante)
    {
        switch (variante)
        {
            case DakotaVariante.AG:
                return "dakota.ag";
            case DakotaVariante.LE:
                return "dakota.le";
            default:
                return "Ungültig";
        }
    }

    /// <summary>
    ///     Ermittelt die Bezeichnung der ID zu einer Variante.
    /// </summary>
    /// <param name="variante">Die <see cref="DakotaVariante" />.</param>
    /// <returns>Die Bezeichnung der ID der <paramref name="variante" />.</returns>
    public static string GetBezeichnungDerId(DakotaVariante variante)
    {
        switch (variante)
        {
            case DakotaVariante.AG:
                return "Nummer";
            case DakotaVariante.LE:
                return "Institutionskennzeichen";
            default:
                return "Ungültig";
        }
    }

    /// <summary>
    ///     Ermittelt die Bezeichnung der ID zu einer Variante als Label.
    /// </summary>
    /// <param name="variante">Die <see cref="DakotaVariante" />.</param>
    /// <returns>Die Bezeichnung der ID der <paramref name="variante" /> als Label.</returns>
    public static string GetBezeichnungDerIdLabel(DakotaVariante variante)
    {
        switch (variante)
        {
            // The ampersand marks the following letter as the access key in a WinForms label, so
            // "&Nummer" shows "Nummer" with N as the Alt shortcut.
            case DakotaVariante.AG:
                return "&Nummer";
            case DakotaVariante.LE:
                return "&Institutionskennzeichen";
            default:
                return "Ungültig";
        }
    }

    /// <summary>
    ///     Ermittelt den Name der ID einer Variante mit Artikel.
    /// </summary>
    /// <param name="variante">Die <see cref="DakotaVariante" />.</param>
    /// <returns>Der Name der ID der <paramref name="variante" /> mit Artikel.</returns>
    public static string GetNameMitArtikelDerId(DakotaVariante variante)
    {
        switch (variante)
        {
            // The article follows the grammatical gender of the ID term: "Nummer" is feminine
            // (die), "Institutionskennzeichen" is neuter (das). Changing a term in
            // GetBezeichnungDerId may require changing the article here.
            case DakotaVariante.AG:
                return $"die {GetBezeichnungDerId(variante)}";
            case DakotaVariante.LE:
                return $"das {GetBezeichnungDerId(variante)}";
            default:
                return "Ungültig";
        }
    }

    /// <summary>
    ///     Ermittelt den Name der ID einer Variante mit Artikel groß geschrieben.
    /// </summary>
    /// <param name="variante">Die <see cref="DakotaVariante" />.</param>
    /// <returns>Der Name der ID der <paramref name="variante" /> mit Artikel groß geschrieben.</returns>
    public static string GetNameMitArtikelGrossDerId(DakotaVariante variante)
    {
        switch (variante)
        {
            // Must stay in step with GetNameMitArtikelDerId; only the capital first letter
            // differs, for use at the start of a sentence.
            case DakotaVariante.AG:
                return $"Die {GetBezeichnungDerId(variante)}";
            case DakotaVariante.LE:
                return $"Das {GetBezeichnungDerId(variante)}";
            default:
                return "Ungültig";
        }
    }

    /// <summary>
    ///     Ermittelt den Registry-Key passend zur Variante.
    /// </summary>
    /// <param name="dakotaVariante">
    ///     Die <see cref="DakotaVariante" />.
    /// </param>
    /// <returns>
    ///     Der Registry-Key passend zur Variante.
    /// </returns>
    public static string GetRegKey(DakotaVariante dakotaVariante)
    {
        string regKey;
        
        // The key names equal the display names from GetName, but they are kept separately, so
        // renaming a variant does not move its registry location.
        if (dakotaVariante == DakotaVariante.AG)
        {
            regKey = "dakota.ag";
        }
        else if (dakotaVariante == DakotaVariante.LE)
        {
            regKey = "dakota.le";
        }
        else
        {
            // Unknown variants get "unbekannt" rather than "Ungültig", so every caller always
            // receives a non-empty key name.
            regKey = "unbekannt";
        }

        return regKey;
    }
    
    /// <summary>
    ///     Die verschiedene Dakota-Variante.
    /// </summary>
    public enum DakotaVariante
    {
        /// <summary>
        /// Alle is not an edition of its own; every method here treats it like Ungueltig.
        /// </summary>
        Ungueltig = 0,
        Alle = 1,
        AG = 10,
        LE = 30,
    }
}
