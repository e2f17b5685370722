/*
 * Exposes a system directory path, its error text and the active variant.
 */
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.Konfiguration
{
    public interface IGetSystemVerzeichnis
    {
         string ErrorText { get; }
                string Path { get; }
        DakotaVariante Variante { get; }
    }
}
