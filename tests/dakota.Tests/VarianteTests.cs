/*
 * Checks the name, id label and registry key that Variante derives from each DakotaVariante value.
 */
using SOLRATIA.dakota.Variante;

namespace dakota.Tests;

public class VarianteTests
{
    [Theory]
    [InlineData(DakotaVariante.AG, "dakota.ag", "Nummer")]
    [InlineData(DakotaVariante.LE, "dakota.le", "Institutionskennzeichen")]
    public void JedeVarianteHatIhrenNamen(DakotaVariante typ, string name, string idBezeichnung)
    {
        var variante = new Variante(new DakotaVariantenContext(typ));
        Assert.Equal(name, variante.Name);
        Assert.Equal(idBezeichnung, variante.IdBezeichnung);
        // For AG and LE, the registry key is the same string as the name.
        Assert.Equal(name, variante.RegistryKey);
    }

    [Fact]
    public void UngueltigeVarianteFaelltAufUngueltigZurueck()
    {
        // For Invalid the name is Ungültig but the registry key is unbekannt, so the two differ
        // only in this case.
        var variante = new Variante(new DakotaVariantenContext(DakotaVariante.Invalid));
        Assert.Equal("Ungültig", variante.Name);
        Assert.Equal("unbekannt", variante.RegistryKey);
    }
}
