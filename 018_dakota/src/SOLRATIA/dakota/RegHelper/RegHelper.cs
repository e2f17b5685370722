/*
 * Collects user, operating-system and hardware identifiers of the local machine as strings, from
 * Windows Forms system information, the .NET environment, WMI queries and the network adapters.
 * Most lookups catch every exception and return the shared placeholder text instead, so callers
 * get a value rather than an error. The private WMI helper backs the UUID, install date, board
 * serial, product key ID and virtual-machine check. The methods share no state and can be called
 * in any order.
 */
namespace SOLRATIA.dakota.RegHelper;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;

public sealed class RegHelper
{
    /// <summary>
    /// Returned whenever a value is missing or a lookup fails, so callers receive it as an ordinary
    /// string.
    /// </summary>
    private const string NichtVerfuegbar = "Nicht verfügbar";

    public string BenutzerName()
    {
        try
        {
            return SystemInformation.UserDomainName + @"\" + SystemInformation.UserName;
        }
        catch
        {
            return NichtVerfuegbar;
        }
    }

    public string BenutzerSid()
    {
        try
        {
            // If the identity or its User is null, the chain yields null and the placeholder is
            // returned.
            return WindowsIdentity.GetCurrent()?.User?.Value ?? NichtVerfuegbar;
        }
        catch
        {
            return NichtVerfuegbar;
        }
    }

    public string BetriebsSystemArchitektur()
    {
        return Environment.Is64BitOperatingSystem
            ? "x64"
            : "x86";
    }

    public string BetriebsSystemBezeichnung()
    {
        try
        {
            return new ComputerInfo().OSFullName.Trim();
        }
        catch
        {
            return NichtVerfuegbar;
        }
    }

    public string BetriebsSystemServicePack()
    {
        return string.IsNullOrWhiteSpace(Environment.OSVersion.ServicePack)
            ? NichtVerfuegbar
            : Environment.OSVersion.ServicePack.Trim();
    }

    public string BetriebsSystemVersion()
    {
        try
        {
            return new ComputerInfo().OSVersion.Trim();
        }
        catch
        {
            return NichtVerfuegbar;
        }
    }

    public string ComputerSystemProductUuid() =>
        WmiValue("Win32_ComputerSystemProduct", "UUID");

    public string InstallDate() =>
        WmiValue("Win32_OperatingSystem", "InstallDate");

    /// <summary>
    /// Ermittelt heuristisch, ob das System virtualisiert ist.
    /// </summary>
    public bool IsVirtualMachine()
    {
        // WmiValue never throws, so a failed query gives the lowercased placeholder, which
        // contains neither search word and so leads to false.
        string manufacturer = WmiValue("Win32_ComputerSystem", "Manufacturer").ToLowerInvariant();
        string model = WmiValue("Win32_ComputerSystem", "Model").ToLowerInvariant();

        // Substring match on lowercased values, so any manufacturer or model containing either
        // word counts as virtual.
        return manufacturer.Contains("microsoft") ||
               manufacturer.Contains("vmware") ||
               model.Contains("microsoft") ||
               model.Contains("vmware");
    }

    /// <summary>
    /// Liefert alle MAC-Adressen aktiver Netzwerkadapter.
    /// </summary>
    public List<string> MacIds()
    {
        try
        {
            // Keeps only adapters that are up and have a non-empty address, and drops duplicate
            // addresses. No match gives an empty list, not the placeholder.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n =>
                    n.OperationalStatus == OperationalStatus.Up &&
                    n.GetPhysicalAddress()?.GetAddressBytes()?.Length > 0)
                .Select(n => n.GetPhysicalAddress().ToString())
                .Distinct()
                .ToList();
        }
        catch
        {
            // On an exception, the list holds only the placeholder.
            return [NichtVerfuegbar];
        }
    }

    public string MotherBoardId() =>
        WmiValue("Win32_BaseBoard", "SerialNumber");

    public string ProductKeyId() =>
        WmiValue("Win32_OperatingSystem", "SerialNumber");

    public string SystemPlatteId()
    {
        try
        {
            // For example, C:\Windows\system32 gives "C:\", then "C:", the form used in the WMI
            // DeviceID key below.
            string systemDrive = Path.GetPathRoot(Environment.SystemDirectory)?.TrimEnd('\\');

            if (string.IsNullOrWhiteSpace(systemDrive))
                return NichtVerfuegbar;

            using var searcher = new ManagementObjectSearcher(
                $@"
                ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{systemDrive}'}}
                WHERE ResultClass=Win32_DiskDrive");

            // Only the first associated drive is used. No result gives null, and therefore the
            // placeholder.
            var disk = searcher.Get()
                .OfType<ManagementObject>()
                .FirstOrDefault();

            return disk?["SerialNumber"]?.ToString()?.Trim() ?? NichtVerfuegbar;
        }
        catch
        {
            return NichtVerfuegbar;
        }
    }

    private static string WmiValue(string wmiClass, string property)
    {
        try
        {
            using var searcher = new ManagementObjectSearcher(
                $"SELECT {property} FROM {wmiClass}");

            // Blank values are dropped, and several instances are joined with semicolons, e.g.
            // serials A and B give "A;B".
            var values = searcher.Get()
                .OfType<ManagementBaseObject>()
                .Select(mo => mo[property]?.ToString()?.Trim())
                .Where(v => !string.IsNullOrWhiteSpace(v));

            return values.Any() ? string.Join(";", values) : NichtVerfuegbar;
        }
        catch
        {
            return NichtVerfuegbar;
        }
    }
}
