/*
 * Answers whether another process with one of the given names is running, optionally only for the
 * owner SID given, and returns a description of the first match. Processes come from
 * Process.GetProcessesByName. The owner SID and the executable path are looked up per process id
 * through WMI Win32_Process queries. WirdProgrammAusgefuehrt passes an empty SID, which turns the
 * owner filter off.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;

namespace SOLRATIA.dakota.Helper
{
    /// <summary>
    /// Service-Klasse fuer Prozess- und Benutzerabfragen.
    /// </summary>
    public class ProzessService : IProzessService
    {
        /// <summary>
        /// Calls the WMI method GetOwnerSid on each matching object, which writes the SID into the
        /// one-element argument array. The result is empty when nothing is found.
        /// </summary>
        public string GetProcessOwnerSid(int pid)
        {
            string sid = string.Empty;
            using (var query = new ManagementObjectSearcher($"SELECT * FROM WIN32_PROCESS WHERE ProcessId = {pid}"))
            using (var queryCollection = query.Get())
            {
                foreach (var mo in queryCollection.Cast<ManagementObject>())
                {
                    string[] argList = new string[1];
                    mo.InvokeMethod("GetOwnerSid", argList);
                    if (argList[0] != null)
                    {
                        sid = argList[0].ToString();
                    }
                }
            }

            return sid;
        }

        public bool WirdProgrammAusgefuehrt(IEnumerable<string> programmNamen, out string programmBeschreibung)
            => WirdProgrammVonBenutzerAusgefuehrt(programmNamen, string.Empty, out programmBeschreibung);

        /// <summary>
        /// ToList runs every name lookup and every SID query before the loop starts, and the loop
        /// returns at the first match. Any exception during enumeration is swallowed, and the
        /// method then returns false.
        /// </summary>
        public bool WirdProgrammVonBenutzerAusgefuehrt(IEnumerable<string> programmNamen, string sid, out string programmBeschreibung)
        {
            programmBeschreibung = string.Empty;
            // The own process is excluded so that a program checking for its own name does not
            // find itself.
            var eigeneProcessId = Process.GetCurrentProcess().Id;

#pragma warning disable CA1031,ERP025
            try
            {
                // Es werden alle laufenden Prozesse anhand ihres Namens abgefragt
                // Jeder Prozess, dessen Id nicht gleich des aktuellen Programms ist wird weiter verarbeitet
                // Ist die SID übergeben worden, so wird nach laufenden Prozessen gesucht, die der SID zuzuordnen sind.
                foreach (Process process in programmNamen
                                                .SelectMany(programmName => Process.GetProcessesByName(programmName))
                                                .Where(process => process.Id != eigeneProcessId)
                                                .Where(process => string.IsNullOrWhiteSpace(sid) || string.Equals(GetProcessOwnerSid(process.Id), sid, System.StringComparison.OrdinalIgnoreCase))
                                                .ToList())
                {
                    // Falls back to the process name when the file description is blank or the
                    // lookup throws.
                    try
                    {
                        programmBeschreibung = GetProgramDescription(process.Id);
                        if (string.IsNullOrWhiteSpace(programmBeschreibung))
                        {
                            programmBeschreibung = process.ProcessName;
                        }
                    }
                    catch
                    {
                        programmBeschreibung = process.ProcessName;
                    }
                    return true;
                }
            }
            catch
            {
            }
#pragma warning restore CA1031,ERP025

            return false;
        }

        /// <summary>
        /// Reads ExecutablePath via WMI and returns the FileDescription from that file's version
        /// resource. It returns empty when the path is blank, the description is missing, or any
        /// step throws.
        /// </summary>
        private string GetProgramDescription(int processId)
        {
#pragma warning disable CA1031,ERP025
            try
            {
                using (var query = new ManagementObjectSearcher($"SELECT * FROM Win32_Process WHERE ProcessId = {processId}"))
                using (var queryCollection = query.Get())
                {
                    foreach (ManagementBaseObject managementBaseObject in queryCollection)
                    {
                        string? executablePfad = managementBaseObject["ExecutablePath"] as string;
                        if (!string.IsNullOrWhiteSpace(executablePfad))
                        {
                            return FileVersionInfo.GetVersionInfo(executablePfad).FileDescription ?? string.Empty;
                        }
                    }
                }
            }
            catch
            {
            }
#pragma warning restore CA1031,ERP025

            return string.Empty;
        }
    }
}
