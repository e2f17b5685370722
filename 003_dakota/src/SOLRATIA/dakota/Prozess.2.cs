/*
 * Checks whether a process other than the caller runs under one of the given names, optionally
 * only processes owned by a given account SID, and reports the executable's file description and
 * version. Both check methods stop at the first match and return false when enumeration throws.
 * GetProcessOwnerSid supplies the owner lookup through a WMI Win32_Process query.
 */
namespace SOLRATIA.dakota
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Management;

    public static class Prozess
    {
        /// <summary>
        /// The query is lazy, so names after the first match are never looked up.
        /// </summary>
        public static bool WirdProgrammAusgefuehrt(IEnumerable<string> programmNamen, out string programmBeschreibung)
        {
            programmBeschreibung = string.Empty;
            int eigeneProcessId = Process.GetCurrentProcess().Id;
            try
            {
                foreach (Process process in from programmName in programmNamen
                                            select Process.GetProcessesByName(programmName) into processList
                                            where processList.Length != 0
                                            from process in processList
                                            where process.Id != eigeneProcessId
                                            select process)
                {
                    // Reading MainModule can throw for processes the caller may not inspect. In
                    // that case the description stays empty, but the match still returns true.
                    try
                    {
                        FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(process.MainModule.FileName);
                        programmBeschreibung = versionInfo.FileDescription + " " + versionInfo.FileVersion;
                    }
                    catch
                    {
                    }
                    return true;
                }
            }
            catch
            {
            }
            // Reached when no other process matched any name, or when looking up the processes
            // threw.
            return false;
        }

        /// <summary>
        /// Returns the SID string of the account owning pid. The result is empty when no process
        /// has that id or when the WMI calls fail.
        /// </summary>
        public static string GetProcessOwnerSid(int pid)
        {
            string ownerSid = string.Empty;
            ManagementObjectSearcher searcher = null;
            try
            {
                searcher = new ManagementObjectSearcher(new ObjectQuery(string.Format("Select * from Win32_Process Where ProcessID = {0}", pid)));
                if (searcher.Get().Count == 0)
                {
                    return ownerSid;
                }
                foreach (ManagementObject managementObject in searcher.Get())
                {
                    try
                    {
                        // InvokeMethod writes the method's single output parameter back into
                        // args[0], which is then read as the owner SID.
                        object[] args = new string[1];
                        managementObject.InvokeMethod("GetOwnerSid", args);
                        ownerSid = args[0].ToString();
                        return ownerSid;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Disposes each object in finally, even when the return above has already
                        // been chosen.
                        if (managementObject != null)
                        {
                            managementObject.Dispose();
                        }
                    }
                }
                return ownerSid;
            }
            catch
            {
                return ownerSid;
            }
            finally
            {
                if (searcher != null)
                {
                    searcher.Dispose();
                }
            }
        }

        /// <summary>
        /// Works like WirdProgrammAusgefuehrt, but also keeps only candidates whose owner SID
        /// equals sid, ignoring case. Each candidate costs one WMI query, run lazily only until the
        /// first match.
        /// </summary>
        public static bool WirdProgrammVonBenutzerAusgefuehrt(IEnumerable<string> programmNamen, string sid, out string programmBeschreibung)
        {
            programmBeschreibung = string.Empty;
            int eigeneProcessId = Process.GetCurrentProcess().Id;
            try
            {
                foreach (Process process in from programmName in programmNamen
                                            select Process.GetProcessesByName(programmName) into processList
                                            where processList.Length != 0
                                            from process in processList.Where(delegate (Process candidate) {
                                                return candidate.Id != eigeneProcessId;
                                            }).Where(delegate (Process candidate) {
                                                return string.Compare(GetProcessOwnerSid(candidate.Id), sid, StringComparison.OrdinalIgnoreCase) == 0;
                                            })
                                            select process)
                {
                    try
                    {
                        FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(process.MainModule.FileName);
                        programmBeschreibung = versionInfo.FileDescription + " " + versionInfo.FileVersion;
                    }
                    catch
                    {
                    }
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
