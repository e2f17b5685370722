/*
 * Wraps a variant value and derives display strings for it from a fixed lookup table. A context
 * object supplies the variant to the public constructor, while static properties build Invalid, LE
 * and AG instances directly. Each text property looks up the metadata record for the variant and
 * falls back to a placeholder when none is found.
 */
using System.Collections.Generic;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.Variante;

    
public sealed class DakotaVariantenContext : IDakotaVariantenContext
{
    public DakotaVariante Variante { get; }
    public DakotaVariantenContext(DakotaVariante variante)
    {
        Variante = variante;
    }
}



public class Variante
{
    private record VarianteMetadaten(
        string Name,
        string IdBezeichnung,
        string Artikel,
        string ArtikelGross,
        string RegistryKey
    );

    /// <summary>
    /// Only AG and LE have entries, so Invalid, All and any other value find nothing and every text
    /// property returns its fallback.
    /// </summary>
    private static readonly Dictionary<DakotaVariante, VarianteMetadaten> VariantenMetadaten = new Dictionary<DakotaVariante, VarianteMetadaten>()
    {
        { DakotaVariante.AG, new VarianteMetadaten(
            "dakota.ag",
            "Nummer",
            "die",
            "Die",
            "dakota.ag"
            )
        },
        { DakotaVariante.LE, new VarianteMetadaten(
            "dakota.le",
            "Institutionskennzeichen",
            "das",
            "Das",
            "dakota.le"
            )
        },
    };

    public Variante(IDakotaVariantenContext context) : this(context.Variante) {}
    private Variante(DakotaVariante variante)
    {
        VarianteTyp = variante;
    }

    public DakotaVariante VarianteTyp { get; }

    /// <summary>
    /// Each access builds a new instance, so separate calls never return the same object.
    /// </summary>
    public static Variante Invalid
    {
        get { return new Variante(DakotaVariante.Invalid); }
    }

    public static Variante DakotaLE
    {
        get { return new Variante(DakotaVariante.LE); }
    }

    public static Variante DakotaAG
    {
        get { return new Variante(DakotaVariante.AG); }
    }

    private VarianteMetadaten? Metadaten
    {
        get
        {
            if (!VariantenMetadaten.TryGetValue(VarianteTyp, out var meta))
            {
                return null;
            }
            return meta;
        }
    }

    public string IdBezeichnung => Metadaten?.IdBezeichnung ?? "Ungültig";
    /// <summary>
    /// Prefixes the label with an ampersand; AG, for example, gives "&amp;Nummer".
    /// </summary>
    public string IdBezeichnungMitHotkey => Metadaten is { } meta ? "&" + meta.IdBezeichnung : "Ungültig";
    public string Name => Metadaten?.Name ?? "Ungültig";
    public string RegistryKey => Metadaten?.RegistryKey ?? "unbekannt";

    /// <summary>
    /// LE, for example, gives "das Institutionskennzeichen"; without metadata the result is only
    /// the placeholder, with no article.
    /// </summary>
    public string ArtikelUndIdBezeichnung => Metadaten is  { } meta ? meta.Artikel + " " + meta.IdBezeichnung : "Ungültig";
    public string ArtikelGrossUndIdBezeichnung => Metadaten is { } meta ? meta.ArtikelGross + " " + meta.IdBezeichnung : "Ungültig";
}
