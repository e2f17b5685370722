/*
 * Starts ProgramBase as the Assistent program kind for variant LE and returns its Execute result
 * as the exit code.
 */
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.ProgramBase;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.Programs;

internal static class Program
{
    [STAThread]
    private static int Main(string[] args) =>
        new ProgramBase.ProgramBase(new Variante.Variante(new DakotaVariantenContext(DakotaVariante.LE)), ProgramKind.Assistent).Execute(args);
}
