/*
 * Collects hardware, operating-system and user identifiers of the local machine, mostly through
 * WMI queries, and returns each one as a string. The shared helper Identifier reads one property
 * from every instance of a WMI class and joins the values with ";"; if enumerating or reading
 * fails, it switches to IdentifierAlternativ, which runs an equivalent query instead. The public
 * methods catch failures and return the text "Nicht verfügbar" in place of a value. The class
 * keeps no state, so its methods can be called in any order.
 */
using Microsoft.VisualBasic.Devices;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

namespace Solratia.dakota
{
  public class RegHelper
  {
    /// <summary>
    /// Joins the trimmed property value of each instance, e.g. serials "A" and "B" give "A;B". If
    /// any single value cannot be read, such as a null property, the whole result comes from
    /// IdentifierAlternativ instead. That result is returned unchanged, so its empty string is not
    /// replaced here.
    /// </summary>
    private static string Identifier(string wmiClass, string wmiProperty)
    {
      var result = new StringBuilder(string.Empty);
      ManagementClass mbs = null;
      try
      {
        mbs = new ManagementClass(wmiClass);

        foreach (var o in mbs.GetInstances())
        {
          try
          {
            result.AppendFormat(DakotaConstant.FormatProvider, "{0}{1}", result.Length == 0 ? string.Empty : ";",
              o[wmiProperty].ToString().Trim());
          }
          catch
          {
            return IdentifierAlternativ(wmiClass, wmiProperty);
          }
        }
      }
      catch
      {
        return IdentifierAlternativ(wmiClass, wmiProperty);
      }
      finally
      {
        // Runs on every path, including the early returns in the catch blocks.
        mbs?.Dispose();
      }

      if (result.Length == 0)
      {
        result.Append("Nicht verfügbar");
      }

      return result.ToString();
    }

    /// <summary>
    /// Concatenates every property of every returned object and returns an empty string when the
    /// query finds nothing or throws. The separator is skipped while the text built so far is
    /// blank, so leading blank values add no ";".
    /// </summary>
    private static string IdentifierAlternativ(string wmiClass, string wmiProperty)
    {
      var result = string.Empty;
      ManagementObjectSearcher searcher = null;
      try
      {
        searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT " + wmiProperty + " FROM " + wmiClass));

        if (searcher.Get().Count == 0)
        {
          return result;
        }

        // result is assigned only after the whole aggregation finishes, so an exception inside it
        // leaves result empty for the catch below.
        result = searcher.Get().Cast<ManagementBaseObject>().Aggregate(result,
          (current1, o) => o.Properties.Cast<PropertyData>().Aggregate(
            current1,
            (current, data) => current + (string.IsNullOrWhiteSpace(current) ? string.Empty : ";") + data.Value.ToString().Trim()));
      }
      catch
      {
        return result;
      }
      finally
      {
        searcher?.Dispose();
      }

      if (result.Length == 0)
      {
        result = "Nicht verfügbar";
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
    /// Treats the machine as virtual when the lowercased manufacturer, or failing that the model,
    /// contains one of the two vendor strings. When WMI fails, the "Nicht verfügbar" text matches
    /// neither, so the result is false.
    /// </summary>
    public bool IsVirtualMachine()
    {
      var computerSystemManufacturer = Identifier("Win32_ComputerSystem", "Manufacturer").ToLower(CultureInfo.InvariantCulture);
      if (computerSystemManufacturer.Contains("microsoft corporation") || computerSystemManufacturer.Contains("vmware"))
      {
        return true;
      }

      // Auf manchen Vms ist der Manufacturer nicht korrekt übertragen worden. In diesen Fällen müssen wir das mit dem Modell verifizieren.
      var computerSystemModel = Identifier("Win32_ComputerSystem", "Model").ToLower(CultureInfo.InvariantCulture);
      return computerSystemModel.Contains("microsoft corporation") || computerSystemModel.Contains("vmware");
    }

    /// <summary>
    /// Returns an empty list when no adapter qualifies. If enumeration throws, the list holds a
    /// single error message instead of addresses, so callers cannot tell the two kinds of entry
    /// apart by type.
    /// </summary>
    public List<string> MacIds()
    {
      var result = new List<string>();

      try
      {
        var nics = NetworkInterface.GetAllNetworkInterfaces();
        // Keeps only adapters that are up, have a non-blank address and do not equal the fixed
        // value, compared without regard to case. PhysicalAddress.ToString yields the hex digits
        // with no separators.
        result.AddRange(nics.Where((adapter) =>
          adapter.OperationalStatus == OperationalStatus.Up
          && !string.IsNullOrWhiteSpace(adapter.GetPhysicalAddress().ToString())
          && string.Compare(adapter.GetPhysicalAddress().ToString(), "00000000000000E0", StringComparison.OrdinalIgnoreCase) != 0).Select(adapter => string.Format("{0}", adapter.GetPhysicalAddress())));
      }
      catch (Exception ex)
      {
        result.Add("Die Netzwerkkarten können nicht ermittelt werden! " + ex.Message);
      }

      return result;
    }

    public string BenutzerSid()
    {
      SecurityIdentifier sid = null;
      try
      {
        sid = WindowsIdentity.GetCurrent().User;
      }
      catch
      {
        // ignored
      }

      // sid stays null when the lookup throws or the identity has no user SID, and both cases give
      // the fallback text.
      return sid?.ToString() ?? "Nicht verfügbar";
    }

    public string BenutzerName()
    {
      try
      {
        return SystemInformation.UserDomainName + "\\" + SystemInformation.UserName;
      }
      catch
      {
        return "Nicht verfügbar";
      }
    }

    /// <summary>
    /// Reads only the first processor instance and maps its WMI Architecture code to a name, e.g. 9
    /// gives "x64". With no instance, Current is null and the method reaches the final fallback; a
    /// value that is not a ushort makes the cast throw and ends in the catch.
    /// </summary>
    private static string GetCpuArchticture()
    {
      try
      {
        var searchScope = new ManagementScope();
        var query = new ObjectQuery("SELECT Architecture FROM Win32_Processor");
        var searcher = new ManagementObjectSearcher(searchScope, query);

        var queryCollection = searcher.Get().GetEnumerator();
        queryCollection.MoveNext();

        var currentQueryObject = queryCollection.Current;
        if (currentQueryObject != null)
        {
          var architectureWMI = (ushort)currentQueryObject["Architecture"];
          switch (architectureWMI)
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
              return "Unbekannte Architektur (WMI ID " + architectureWMI.ToString(CultureInfo.InvariantCulture) + ")";
          }
        }
      }
      catch
      {
        return "Nicht verfügbar";
      }
      return "Nicht verfügbar";
    }

    public string BetriebsSystemBezeichnung()
    {
      try
      {
        var myComputerInfo = new ComputerInfo();
        // TrimEnd with an empty array removes trailing whitespace.
        return myComputerInfo.OSFullName.TrimEnd(Array.Empty<char>());
      }
      catch
      {
        return "Nicht verfügbar";
      }
    }

    /// <summary>
    /// Reports the architecture of the first processor, as read by GetCpuArchticture.
    /// </summary>
    public string BetriebsSystemArchitektur()
    {
      return GetCpuArchticture();
    }

    public string BetriebsSystemVersion()
    {
      try
      {
        var myComputerInfo = new ComputerInfo();
        return myComputerInfo.OSVersion.TrimEnd(Array.Empty<char>());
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
        return Environment.OSVersion.ServicePack.TrimEnd(Array.Empty<char>());
      }
      catch
      {
        return "Nicht verfügbar";
      }
    }

    /// <summary>
    /// Ermittlung der Seriennummern der Platte
    /// </summary>
    /// <returns>Die ermittelte Seriennummer der Platte.</returns>
    public string SystemPlatteId()
    {
      // For a system directory such as "C:\Windows\system32", the root "C:\" becomes "C:", the
      // form the WMI DeviceID key uses.
      string driveLetter = Path.GetPathRoot(Environment.SystemDirectory).TrimEnd('\\');
      try
      {
        // Follows the WMI associations from the system logical disk to its first partition and
        // then to that partition's first physical disk.
        using (var logicalDiskSearcher = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_LogicalDisk.DeviceID='" + driveLetter + "'} WHERE ResultClass=Win32_DiskPartition"))
        {
          System.Management.ManagementObjectCollection partitionCollection = logicalDiskSearcher.Get();
          if (partitionCollection.Count > 0)
          {
            var partition = partitionCollection.OfType<ManagementObject>().First();

            using (var partitionSearcher = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskPartition.DeviceID='" + partition["DeviceID"] + "'} WHERE ResultClass=Win32_DiskDrive"))
            {
              System.Management.ManagementObjectCollection diskDriveCollection = partitionSearcher.Get();
              if (diskDriveCollection.Count > 0)
              {
                var diskDrive = diskDriveCollection.OfType<ManagementObject>().First();
                var serialNumber = Convert.ToString(diskDrive["SerialNumber"]);

                // A blank serial gives the lowercase text "nicht verfügbar", not the capitalised
                // text the catch returns.
                return !string.IsNullOrWhiteSpace(serialNumber) ? serialNumber : "nicht verfügbar";
              }
            }
          }
        }
      }
      catch
      {
        return "Nicht verfügbar";
      }
      // Reached when no partition or no disk drive is found, so the caller receives the drive
      // letter, e.g. "C:".
      return driveLetter;
    }
  }
}
