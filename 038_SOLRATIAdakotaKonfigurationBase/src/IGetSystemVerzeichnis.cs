/*
 * Contract for locating a variant's system folder, with text that explains a failure.
 */
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.KonfigurationBase
{
    public interface IGetSystemVerzeichnis
    {
        string ErrorText { get; }
        string Path { get; }
        Variante.Variante Variante { get; }
    }
}
