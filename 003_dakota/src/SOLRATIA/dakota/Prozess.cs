using System.Linq;
using System.Diagnostics;
using System.Collections.Generic;
using System.Management;

namespace Solratia.dakota
{
    #region Prozess
    /// <summary>
    /// Prozessklasse.
    /// </summary>
    public static class Prozess
    {
        #region WirdProgrammAusgefuehrt
        /// <summary>
        /// Ermittelt, ob eines der Programme, deren Namen in der Liste angegeben sind, aktuell ausgeführt wird. Die Beschreibung
        /// des ersten ausgeführten Programmes wird zurückgegeben.
        /// </summary>
        /// <param name="programmNamen">Liste mit Programmnamen.</param>
        /// <param name="programmBeschreibung">Programmbeschreibung.</param>
        /// <returns></returns>
        public static bool WirdProgrammAusgefuehrt(IEnumerable<string> programmNamen, out string programmBeschreibung)
        {
            programmBeschreibung = string.Empty;
            // The tool's own process id is excluded so that it is never reported as running when
            // its own name is in the list.
            var eigeneProcessId = Process.GetCurrentProcess().Id;

            try
            {
                // Process.GetProcessesByName expects names without the ".exe" extension. Matches
                // are flattened in list order, so the first match of the earliest listed name
                // supplies the description. An empty list yields false.
                var processes = programmNamen.Select(Process.GetProcessesByName)
                    .Where(processList => processList.Length != 0).SelectMany(processList => processList, (processList, process) => new { processList, process })
                    .Where(c => c.process.Id != eigeneProcessId).Select(c => c.process).ToList();

                if (processes.Count > 0)
                {
                    try
                    {
                        // MainModule can throw for processes the caller may not inspect. The catch
                        // below then falls back to the process name, and the method still returns
                        // true.
                        var versionInfo = Helper.GetFileVersionInfo(processes[0].MainModule.FileName);
                        programmBeschreibung = versionInfo.FileDescription + " " + versionInfo.FileVersion;
                    }
                    catch
                    {
                        // Falls für das ausgeführte Programm keine Programmbeschreibung vorhanden ist, wird der ProcessName zurückgegeben
                        try { programmBeschreibung = processes[0].ProcessName; } catch { }
                    }
                    return true;
                }
            } 
            catch { } // Wenn diese Funktion aufgrund einer Ausnahme nicht ausgeführt werden kann, wird false zurückgegeben

            return false;
        }
        #endregion

        #region GetProcessOwnerSid
        /// <summary>
        /// Ermittelt zu der angegebenen Prozess-ID die Benutzer-SID des Benutzers, der denn
        /// Prozess gestartet hat.
        /// </summary>
        /// <param name="pid">Prozess-ID.</param>
        /// <returns></returns>
        public static string GetProcessOwnerSid(int pid)
        {
            // An empty string is returned when the process is not found, the WMI query fails or
            // GetOwnerSid fails. Callers cannot tell these cases apart.
            var sid = string.Empty;

            try
            {
                // The pid is an int, so formatting it into the WQL text adds only digits.
                using (var searcher = new ManagementObjectSearcher(new ObjectQuery(string.Format("Select * from Win32_Process Where ProcessID = {0}", pid))))
                {
                    if (searcher.Get().Count == 0) return sid;
                    
                    foreach (var objectManagement in searcher.Get())
                    {
                        using (var mngt = (ManagementObject)objectManagement)
                        {
                            try
                            {
                                // InvokeMethod writes out parameters back into the array, so
                                // args[0] holds the SID afterwards.
                                object[] args = { string.Empty };
                                mngt.InvokeMethod("GetOwnerSid", args);
                                sid = args[0].ToString();
                                // A process id matches at most one Win32_Process, so the first
                                // owner found is final.
                                break;
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }

            return sid;
        }
        #endregion

        #region WirdProgrammVonBenutzerAusgefuehrt
        /// <summary>
        /// Stellt fest, ob ein Programm aus der im Parameter "programmNamen" angegebenen Liste von einem Benutzer, 
        /// der im Parameter "sid" angegeben wird, ausgeführt wird. 
        /// </summary>
        /// <param name="programmNamen"></param>
        /// <param name="sid"></param>
        /// <param name="programmBeschreibung"></param>
        /// <returns></returns>
        public static bool WirdProgrammVonBenutzerAusgefuehrt(IEnumerable<string> programmNamen, string sid, out string programmBeschreibung)
        {
            programmBeschreibung = string.Empty;
            var eigeneProcessId = Process.GetCurrentProcess().Id;

            try
            {
                // Each candidate process costs one WMI query. SIDs are compared
                // case-insensitively. Processes whose owner cannot be read get an empty SID, so
                // they only match when sid is empty too.
                var processes = programmNamen.Select(Process.GetProcessesByName)
                    .Where(processList => processList.Length != 0).SelectMany(processList => processList.Where(process => process.Id != eigeneProcessId)
                    .Where(process => string.Compare(Prozess.GetProcessOwnerSid(process.Id), sid, System.StringComparison.OrdinalIgnoreCase) == 0)).ToList();
               
                if (processes.Count > 0)
                {
                    try
                    {
                        var versionInfo = Helper.GetFileVersionInfo(processes[0].MainModule.FileName);
                        programmBeschreibung = versionInfo.FileDescription + " " + versionInfo.FileVersion;

                        // A missing description and version still leave a single space, which
                        // counts as whitespace here. If MainModule throws instead, the description
                        // stays empty and true is still returned.
                        if (string.IsNullOrWhiteSpace(programmBeschreibung))
                        {
                            // Falls für das ausgeführte Programm keine Programmbeschreibung vorhanden ist, wird der ProcessName zurückgegeben
                            programmBeschreibung = processes[0].ProcessName;
                        }                        
                    }
                    catch
                    {
                    }

                    return true;
                }
            }
            catch { } // Wenn diese Funktion aufgrund einer Ausnahme nicht ausgeführt werden kann, wird false zurückgegeben

            return false;
        }
        #endregion

        #region CallCommandlineApp
        /// <summary>
        /// Startet das im Programmpfad angegebene Kommandozeilenprogramm mit den im Parameter "arguments" angegebenen 
        /// Kommandozeilenparametern.
        /// </summary>
        /// <param name="progPath">Pfad zum Programmaufruf.</param>
        /// <param name="arguments">Argumente</param>
        public static void CallCommandlineApp(string progPath, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            // RedirectStandardOutput requires UseShellExecute to be false.
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.FileName = progPath;
            startInfo.Arguments = arguments;

            Process process = new Process();
            process.StartInfo = startInfo;
            process.Start();
            // The output is read to the end before WaitForExit. Waiting first can block for good
            // once the child fills the pipe buffer. The output reaches the console only after the
            // tool has finished.
            using (var reader = process.StandardOutput)
            {
                System.Console.WriteLine(reader.ReadToEnd());
            }
            process.WaitForExit();
        }
        #endregion
    }
    #endregion
}
