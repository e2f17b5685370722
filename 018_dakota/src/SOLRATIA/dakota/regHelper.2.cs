/*
 * Reads hardware, operating-system and user identifiers from WMI, the network stack, the Windows
 * identity API and the Visual Basic ComputerInfo class, returning each as a string or a list of
 * strings. The public methods mostly pass a WMI class and property to Identifier, which falls back
 * to a WQL query through IdentifierAlternativ when enumeration fails. Failures are swallowed and
 * reported as the fallback text "Nicht verfügbar" rather than thrown. No state is shared between
 * calls, so the methods can be called in any order.
 */
using Microsoft.VisualBasic.Devices;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Has no fields; each call queries the system afresh.
    /// </summary>
    public class RegHelper
    {
        /// <summary>
        /// Joins the given property of every instance of the WMI class into one string, so machines
        /// with several matching instances yield several values.
        /// </summary>
        private static string Identifier(string wmiClass, string wmiProperty)
        {
            var result = new System.Text.StringBuilder("Nicht verfügbar");
            ManagementClass mc = null;
            try
            {
                // Creating or enumerating the class can throw for an unknown class name or a WMI
                // failure; the outer catch turns that into the alternative query.
                mc = new ManagementClass(wmiClass);
                var moc = mc.GetInstances();
                foreach (var mo in moc)
                {
                    try
                    {
                        result.AppendFormat(StringHelper.FormatProvider, "{0}{1}", (result.Length == 0 ? string.Empty : ";"), mo[wmiProperty].ToString().Trim());
                    }
                    catch
                    {
                        // A missing property or a null value makes the indexer or ToString throw,
                        // which abandons values gathered so far and restarts with the query path.
                        return IdentifierAlternativ(wmiClass, wmiProperty);
                    }
                }
            }
            catch
            {
                // The finally block still disposes the class before this fallback result is
                // returned.
                return IdentifierAlternativ(wmiClass, wmiProperty);
            }
            finally
            {
                mc?.Dispose();
            }

            return result.ToString();
        }

        /// <summary>
        /// Second attempt that selects only the requested property with a WQL query and
        /// concatenates the values of every returned property.
        /// </summary>
        private static string IdentifierAlternativ(string wmiClass, string wmiProperty)
        {
            string result = "Nicht verfügbar";
            ManagementObjectSearcher searcher = null;
            try
            {
                // The class and property names are inserted into the query text as given.
                searcher = new ManagementObjectSearcher(new ObjectQuery(string.Format("SELECT {0} FROM {1}", wmiProperty, wmiClass)));
                // An empty result set leaves the fallback text as the answer.
                if (searcher.Get().Count == 0)
                {
                    return result;
                }

                // Get is called again here, which runs the query a second time.
                result = searcher.Get().Cast<ManagementBaseObject>().Aggregate(result,
                    (current1, o) => o.Properties.Cast<PropertyData>().Aggregate(current1, (current, data) => current + string.Format("{0}{1}", (string.IsNullOrEmpty(current) ? string.Empty : ";"), (data.Value.ToString().Trim()))));
            }
            catch
            {
                // A null property value throws in ToString and lands here, so the caller sees the
                // fallback text instead of partial data.
                return result;
            }
            finally
            {
                searcher?.Dispose();
            }

            return result;
        }

        public string MotherBoardId()
        {
            return Identifier("Win32_BaseBoard", "SerialNumber");
        }

        public string ProductKeyId()
        {
            return Identifier("Win32_OperatingSystem", "SerialNumber");
        }

        public string InstallDate()
        {
            return Identifier("Win32_OperatingSystem", "InstallDate");
        }

        public string ComputerSystemProductUuid()
        {
            return Identifier("Win32_ComputerSystemProduct", "UUID");
        }

        /// <summary>
        /// Lower-cases the manufacturer, and if needed the model, and looks for either known
        /// substring; the fallback text matches neither, so an unreadable value counts as a
        /// physical machine.
        /// </summary>
        public bool IsVirtualMachine()
        {
            var output = Identifier("Win32_ComputerSystem", "Manufacturer").ToLower(CultureInfo.InvariantCulture);
            if (output.Contains("microsoft corporation") || output.Contains("vmware"))
            {
                return true;
            }
            var output1 = Identifier("Win32_ComputerSystem", "Model").ToLower(CultureInfo.InvariantCulture);
            return output1.Contains("microsoft corporation") || output1.Contains("vmware");
        }

        /// <summary>
        /// Collects the physical addresses of network adapters that are currently up.
        /// </summary>
        public List<string> MacIds()
        {
            var macAddress = new List<string>();
            try
            {
                var nics = NetworkInterface.GetAllNetworkInterfaces();
                // Adapters with an empty address or with this exact address, compared
                // case-insensitively, are excluded.
                macAddress.AddRange(from adapter in nics where adapter.OperationalStatus == OperationalStatus.Up && !string.IsNullOrEmpty(adapter.GetPhysicalAddress().ToString()) && string.Compare(adapter.GetPhysicalAddress().ToString(), "00000000000000E0", StringComparison.OrdinalIgnoreCase) != 0 select string.Format("{0}", (adapter.GetPhysicalAddress())));
            }
            catch (Exception ex)
            {
                // On failure the list is not empty but holds one message entry, so callers cannot
                // tell it from an address by count alone.
                macAddress.Add(string.Format("Die Netzwerkkarten können nicht ermittelt werden! {0}", ex.Message));
            }

            return macAddress;
        }

        /// <summary>
        /// Returns the current Windows user's SID string, or the fallback text if the identity or
        /// its SID cannot be read.
        /// </summary>
        public string BenutzerSid()
        {
            WindowsIdentity user = null;
            SecurityIdentifier sid = null;
            try
            {
                user = WindowsIdentity.GetCurrent();
            }
            catch
            {
            }

            if (user == null)
            {
                return "Nicht verfügbar";
            }

            try
            {
                sid = user.User;
            }
            catch
            {
            }

            // A null SID ends up as the fallback text through the coalescing operator.
            return (sid == null ? null : sid.ToString()) ?? "Nicht verfügbar";
        }

        /// <summary>
        /// Formats the account as domain, backslash, user name.
        /// </summary>
        public string BenutzerName()
        {
            try
            {
                return string.Format("{0}\\{1}", SystemInformation.UserDomainName, SystemInformation.UserName);
            }
            catch
            {
                return "Nicht verfügbar";
            }
        }

        /// <summary>
        /// Reads the Architecture code of the first processor that WMI returns and maps known codes
        /// to readable names.
        /// </summary>
        private static string GetCpuArchticture()
        {
            try
            {
                var scope = new ManagementScope();
                var query = new ObjectQuery("SELECT Architecture FROM Win32_Processor");
                var worker = new ManagementObjectSearcher(scope, query);

                var queryCollection = worker.Get();
                var enumerator = queryCollection.GetEnumerator();
                // If no processor is returned, reading Current throws and the catch yields the
                // fallback text.
                enumerator.MoveNext();

                // The cast requires the value to be a boxed ushort; any other type throws and is
                // caught.
                var architecture = (ushort)enumerator.Current["Architecture"];

                switch (architecture)
                {
                    case 0:
                        return "x86";
                    case 1:
                        return "MIPS";
                    case 2:
                        return "Alpha";
                    case 3:
                        return "PowerPC";
                    case 6:
                        return "Itanium";
                    case 9:
                        return "x64";
                    default:
                        // Unknown codes keep their number, e.g. code 12 gives the German text for
                        // unknown architecture followed by "(WMI ID 12)".
                        return "Unbekannte Architektur (WMI ID " + architecture.ToString(CultureInfo.InvariantCulture) + ")";
                }
            }
            catch
            {
                return "Nicht verfügbar";
            }
        }

        public string BetriebsSystemBezeichnung()
        {
            try
            {
                var varComputerInfo = new ComputerInfo();
                return varComputerInfo.OSFullName.TrimEnd();
            }
            catch
            {
                return "Nicht verfügbar";
            }
        }

        /// <summary>
        /// Reports the processor architecture from WMI, not the bitness of the installed system.
        /// </summary>
        public string BetriebsSystemArchitektur()
        {
            return GetCpuArchticture();
        }

        public string BetriebsSystemVersion()
        {
            try
            {
                var varComputerInfo = new ComputerInfo();
                return varComputerInfo.OSVersion.TrimEnd();
            }
            catch
            {
                return "Nicht verfügbar";
            }
        }

        public string BetriebsSystemServicePack()
        {
            try
            {
                return Environment.OSVersion.ServicePack.TrimEnd();
            }
            catch
            {
                return "Nicht verfügbar";
            }
        }

        /// <summary>
        /// Finds the serial number of the physical disk that holds the Windows system directory.
        /// </summary>
        public string SystemPlatteId()
        {
            // For a system directory such as C:\Windows\system32 the root is C:\ and trimming
            // gives C:, the form the logical disk key expects.
            var win = Path.GetPathRoot(Environment.SystemDirectory).TrimEnd('\\');

            try
            {
                // Walks logical disk to partition, then partition to physical drive through WMI
                // association queries.
                using (var searcher = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_LogicalDisk.DeviceID='" + win + "'} WHERE ResultClass=Win32_DiskPartition"))
                {
                    foreach (var mgmt in searcher.Get())
                    {
                        using (var searcher2 = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskPartition.DeviceID='" + mgmt["DeviceID"] + "'} WHERE ResultClass=Win32_DiskDrive"))
                        {
                            foreach (var mgmt2 in searcher2.Get())
                            {
                                // Returns the serial of the first drive found; a null value
                                // becomes an empty string.
                                return Convert.ToString(mgmt2["SerialNumber"]);
                            }
                            // Only the first partition is examined; if it has no associated drive
                            // the loop stops here.
                            break;
                        }
                    }
                }
            }
            catch
            {
                return "Nicht verfügbar";
            }

            // When no partition or drive is associated, the drive letter such as C: is returned
            // instead of a serial.
            return win;
        }

    }
}
