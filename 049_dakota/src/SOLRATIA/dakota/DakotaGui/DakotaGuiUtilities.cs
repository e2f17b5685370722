/*
 * Reports whether the registry names a default mail client with at least one client subkey; any
 * failure yields false.
 */
using Microsoft.Win32;

namespace SOLRATIA.dakota.DakotaGui
{
  public static class DakotaGuiUtilities
  {
    public static bool IstEmailStandardProgrammInstalliert()
    {
      bool emailClientAktiv = false;
      RegistryKey? rkMailClient = null;
      try
      {
        rkMailClient = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\Mail", RegistryKeyPermissionCheck.ReadSubTree);
        if (rkMailClient?.GetValue(string.Empty) != null)
        {
          try
          {
            emailClientAktiv = rkMailClient.GetSubKeyNames().Length > 0;
          }
          catch
          {
          }
        }
      }
      catch
      {
      }
      finally
      {
        // Runs after errors too, releasing the key; skipped when the key did not exist.
        rkMailClient?.Close();
      }

      return emailClientAktiv;
    }
  }
}
