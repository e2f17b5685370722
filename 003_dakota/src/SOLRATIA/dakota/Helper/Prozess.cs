using System.Diagnostics;

namespace SOLRATIA.dakota.Helper
{
    /// <summary>
    /// Allgemeine Hilfsmethoden fuer die Zusammenarbeit mit Windows-Prozessen.
    /// </summary>
    public static class Prozess
    {
        /// <summary>
        /// Startet eine externe Kommandozeilenanwendung.
        /// </summary>
        /// <param name="progPath">Der vollstaendige Pfad des Programms</param>
        /// <param name="arguments">Die Parameter, die an das externe Programm übergeben werden sollen.</param>
        public static void CallCommandlineApp(string progPath, string arguments)
        {
            // Standard output can only be redirected with shell execute turned off.
            var psi = new ProcessStartInfo()
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                FileName = progPath,
                Arguments = arguments
            };

            using (var proc = new Process())
            {
                proc.StartInfo = psi;
                proc.Start();
                using (var stdOut = proc.StandardOutput)
                {
                    // Stdout is drained before waiting. A tool that fills the pipe buffer would
                    // otherwise block, and WaitForExit would never return. The output itself is
                    // discarded.
                    stdOut?.ReadToEnd();
                }
                proc.WaitForExit();
            }
        }
    }
}
