/*
 * Reads the installation type and the system directory for one program variant from the Windows
 * registry. Both lookups use the same subkey, built from the fixed base path plus the variant's
 * key name. The current user's hive is checked before the local machine hive. Failures are
 * reported through ErrorText rather than thrown, and each Path read also sets IsUserRelated.
 */
using Microsoft.Win32;

namespace Solratia.dakota
{
	/// <summary>
	/// Klasse zum Lesen des dakota-Systemverzeichnisses aus der Registry
	/// </summary>
	public class GetSystemVerzeichnisRegistry : IGetSystemVerzeichnis
	{
		/// <summary>
		/// Ablage der dakota-Varianten.
		/// </summary>
		const string REGISTRY_LOCATION = @"Software\SOLRATIA\dakota";

		/// <inheritdoc cref="IGetSystemVerzeichnis.Variante" />
		public Variante.DakotaVariante Variante { get; }
		/// <summary>
		/// Fehlertext, wird verwendet wenn Systemverzeichnis nicht ermittelt werden kann.
		/// </summary>
		public string ErrorText { get; private set; }
		/// <summary>
		/// Flag für Userbezogenes ermitteln
		/// </summary>
		public bool IsUserRelated { get; private set; }

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="dakotaVariante">Variante</param>
		public GetSystemVerzeichnisRegistry(Variante.DakotaVariante dakotaVariante)
		{
			Variante = dakotaVariante;
		}

		/// <inheritdoc cref="IGetSystemVerzeichnis.InstallationsTyp" />
		public KonfigurationCore.InstallationType InstallationsTyp()
		{
			try
			{
				// Client-Installation
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(System.IO.Path.Combine(REGISTRY_LOCATION, Solratia.dakota.Variante.GetRegKey(Variante)), RegistryKeyPermissionCheck.ReadSubTree))
				{
					// A cast to int that fails, for example on a string value, throws and lands in
					// the catch, so the result is Unbekannt, not a fallthrough.
					if (key?.GetValue("ClientInstallation") != null)
					{
						if ((int)key.GetValue("ClientInstallation") == 1)
						{
							return KonfigurationCore.InstallationType.ClientInstallation;
						}
					}
				}

				// Server-Installation
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(System.IO.Path.Combine(REGISTRY_LOCATION, Solratia.dakota.Variante.GetRegKey(Variante)), RegistryKeyPermissionCheck.ReadSubTree))
				{
					// Only reached when the current user's ClientInstallation is missing or not 1,
					// so a client flag takes precedence over a server flag.
					if (key?.GetValue("ServerInstallation") != null)
					{
						if ((int)key.GetValue("ServerInstallation") == 1)
						{
							return KonfigurationCore.InstallationType.ServerInstallation;
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ErrorText = $"Der Installationstyp von {Solratia.dakota.Variante.GetName(Variante)} kann nicht ermittelt werden! {ex}";
				return KonfigurationCore.InstallationType.Unbekannt;
			}

			// Neither flag equals 1, or neither key exists.
			return KonfigurationCore.InstallationType.NormaleInstallation;
		}

		/// <inheritdoc cref="IGetSystemVerzeichnis.Path" />
		public string Path
		{
			get
			{
				string path = string.Empty;

				// #### Userbezogenes Ermitteln des Systemverzeichnis
				IsUserRelated = false;
				try
				{
					// A System value under the current user wins over the machine-wide one.
					// IsUserRelated is reset just before, so it describes only the latest Path
					// read.
					using (RegistryKey keyUser = Registry.CurrentUser.OpenSubKey(System.IO.Path.Combine(REGISTRY_LOCATION, Solratia.dakota.Variante.GetRegKey(Variante)), RegistryKeyPermissionCheck.ReadSubTree))
					{
						if (keyUser?.GetValue("System") != null)
						{
							path = keyUser.GetValue("System").ToString();
							IsUserRelated = true;
							return path;
						}
					}

					using (RegistryKey key = Registry.LocalMachine.OpenSubKey(System.IO.Path.Combine(REGISTRY_LOCATION, Solratia.dakota.Variante.GetRegKey(Variante)), RegistryKeyPermissionCheck.ReadSubTree))
					{
						if (key?.GetValue("System") != null)
						{
							path = key.GetValue("System").ToString();
							return path;
						}
					}
				}
				catch (System.Exception ex)
				{
					// Any registry exception yields an empty string, with the exception text kept
					// in ErrorText.
					ErrorText = $"Das Systemverzeichnis von {Solratia.dakota.Variante.GetName(Variante)} kann nicht ermittelt werden! {ex}";
					return path;
				}
				// Neither hive holds a System value, so the result is the empty string.
				ErrorText = $"Das Systemverzeichnis von {Solratia.dakota.Variante.GetName(Variante)} kann nicht ermittelt werden!";
				return path;
			}
		}
	}
}
