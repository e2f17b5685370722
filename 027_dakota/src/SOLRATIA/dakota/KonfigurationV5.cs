/*
 * Reads installation settings for the dakota variants from section/key configuration files and
 * from the Windows registry. UpdateServer and SystemClient share one Konfiguration for locating
 * and reading files. Each picks either a caller-given file or a default path from that object's
 * directories, reads single keys with LeseWert, and reports the first failure in an out string
 * wrapped by GetErr. GetSystemVerzeichnisRegistry checks HKEY_CURRENT_USER before
 * HKEY_LOCAL_MACHINE and records failures in Fehlermeldung instead of throwing. TrustCenterEintrag
 * only pairs an encryption method with a trust center name.
 */
using System;
using System.IO;


namespace SOLRATIA.dakota
{
	public class TrustCenterEintrag
	{
		public TrustCenterEintrag(Crypt.VerschluesselungsverfahrenEnum verschluesselungsart, string trustCenterName)
		{
			this.Verschluesselungsart = verschluesselungsart;
			this.TrustCenterName = trustCenterName;
		}

		public Crypt.VerschluesselungsverfahrenEnum Verschluesselungsart { get; set; }
		public string TrustCenterName { get; private set; }
		public bool TrustCenterNameFuerZertifizierungAntrag { get; set; }

	}


	public class UpdateServer
	{
		public UpdateServer(Konfiguration konfiguration)
		{
			this._konfiguration = konfiguration;
			// These defaults stay in force when the file or a key is absent, because
			// GetUpdateServer overwrites them only for non-empty values.
			this.RegistrierungErforderlich = true;
			this.StammdatenupdateOnlineMoeglich = true;
		}

		private readonly Konfiguration _konfiguration;

		public bool RegistrierungErforderlich { get; set; }
		public bool StammdatenupdateOnlineMoeglich { get; set; }

		private string Konfigurationsdatei
		{
			get
			{
				// A configured client system directory takes precedence, and the shared system
				// directory is used only when it is null or empty.
				string sFile = !String.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis)
					? _konfiguration.ClientSystemVerzeichnis
					: _konfiguration.SystemVerzeichnis;
				return Path.Combine(sFile, "UpdateServer.???");
			}
		}

		/// <summary>
		/// Passing an empty string makes the other overload fall back to the default configuration
		/// file.
		/// </summary>
		public bool GetUpdateServer(out string err)
		{
			return this.GetUpdateServer(string.Empty, out err);
		}


		/// <summary>
		/// A missing file returns true and keeps the current values. Otherwise the first read or
		/// parse error returns false with err set. Values changed before that error stay changed:
		/// if REGISTRIERUNG_ERFORDERLICH parses but UPDATE_ONLINE fails, RegistrierungErforderlich
		/// already holds the new value.
		/// </summary>
		public bool GetUpdateServer(string datei, out string err)
		{
			err = String.Empty;

			string sFile;
			if (string.IsNullOrEmpty(datei))
			{
				sFile = Konfigurationsdatei;
				// Datei existiert nicht -> gibt keinen Fehler!
				if (!_konfiguration.KonfigurationsdateiExistiert(ref sFile, Konfiguration.ZugriffEnum.Lesen)) return true;
			}
			else
			{
				if (!File.Exists(datei)) return true;
				sFile = datei;
			}

			string wert = _konfiguration.LeseWert(sFile, "OPTIONEN", "REGISTRIERUNG_ERFORDERLICH", out err);
			if (!String.IsNullOrEmpty(err))
			{
				err = _konfiguration.GetErr(sFile, err);
				return false;
			}
			// An empty value means the key is missing or blank, so the default stays.
			if (!String.IsNullOrEmpty(wert))
			{
				this.RegistrierungErforderlich = _konfiguration.LeseWertBool(wert, out err);
				if (!String.IsNullOrEmpty(err))
				{
					err = _konfiguration.GetErr(sFile, err);
					return false;
				}
			}

			// err is reassigned by this call, so an earlier empty result does not carry over.
			wert = _konfiguration.LeseWert(sFile, "OPTIONEN", "UPDATE_ONLINE", out err);
			if (!String.IsNullOrEmpty(err))
			{
				err = _konfiguration.GetErr(sFile, err);
				return false;
			}
			if (!String.IsNullOrEmpty(wert))
			{
				this.StammdatenupdateOnlineMoeglich = _konfiguration.LeseWertBool(wert, out err);
				if (!String.IsNullOrEmpty(err))
				{
					err = _konfiguration.GetErr(sFile, err);
					return false;
				}
			}

			return true;
		}
	}


	public class SystemClient
	{
		public SystemClient(Konfiguration konfiguration)
		{
			this._konfiguration = konfiguration;
		}
		private readonly Konfiguration _konfiguration;

		private string Konfigurationsdatei
		{
			get
			{
				return Path.Combine(_konfiguration.SystemVerzeichnis, "SystemClient.???");
			}
		}


		public string SystemVerzeichnis { get; private set; }

		/// <summary>
		/// Unlike UpdateServer, a missing file here is an error that returns false with a message
		/// naming the path.
		/// </summary>
		public bool GetSystemClient(string datei, out string err)
		{
			string sFile;
			if (string.IsNullOrEmpty(datei))
			{
				sFile = Konfigurationsdatei;
				if (!_konfiguration.KonfigurationsdateiExistiert(ref sFile, Konfiguration.ZugriffEnum.Lesen))
				{
					err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", sFile);
					return false;
				}
			}
			else
			{
				if (!File.Exists(datei))
				{
					err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", datei);
					return false;
				}
				sFile = datei;
			}

			// The property is assigned before the error check, so after a failed read it holds
			// whatever LeseWert returned.
			this.SystemVerzeichnis = _konfiguration.LeseWert(sFile, "VERZEICHNIS", "SYSTEM", out err);
			if (!String.IsNullOrEmpty(err))
			{
				err = _konfiguration.GetErr(sFile, err);
				return false;
			}

			return true;
		}


		/// <summary>
		/// A separate instance is used so this object's SystemVerzeichnis is left unchanged. Any
		/// error message is discarded, and failure returns an empty string.
		/// </summary>
		public string ErmittleSystemVerzeichnisDesClient(string datei)
		{
			SystemClient systemClient = new SystemClient(_konfiguration);
			string fehler;
			if (systemClient.GetSystemClient(datei, out fehler))
			{
				return systemClient.SystemVerzeichnis;
			}
			return String.Empty;
		}

		/// <summary>
		/// A directory that does not exist gives false before any file check. Otherwise the result
		/// depends only on SystemClient.ini being present directly in that directory.
		/// </summary>
		public bool IstEsEinDakotaClientVerzeichnis(string verzeichnis)
		{
			if (!Directory.Exists(verzeichnis))
			{
				return false;
			}
			return File.Exists(Path.Combine(verzeichnis, "SystemClient.ini"));
		}
	}

	public partial class GetSetValueXml : IGetSetValue
	{
		public KonfigurationsTyp KonfigurationsTyp => KonfigurationsTyp.Xml;
	}

	public class GetSystemVerzeichnisRegistry : IGetSystemVerzeichnis
	{
		public string Fehlermeldung { get; private set; }

		public bool SystemVerzeichnisProBenutzer { get; private set; }

		/// <summary>
		/// The current-user key decides first: ClientInstallation equal to 1 means a client
		/// installation. Failing that, ServerInstallation equal to 1 under the machine key means a
		/// server installation, and anything else is a normal installation. Any exception, such as
		/// the int cast failing on a non-numeric value, yields Unbekannt and fills Fehlermeldung.
		/// </summary>
		public KonfigurationCore.InstallationsTypEnum InstallationsTyp(Variante.DakotaVarianteEnum dakotaVariante)
		{
			// ServerInstallation oder Client-Installation?
			try
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
				string subPath;
				switch (dakotaVariante)
				{
					case Variante.DakotaVarianteEnum.Dakota_AG:
						// Variants other than AG and LE map to an "unbekannt" subkey instead of
						// failing.
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "dakota.ag");
						break;
					case Variante.DakotaVarianteEnum.Dakota_LE:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "dakota.le");
						break;
					default:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "unbekannt");
						break;
				}
				// OpenSubKey returns null for a missing key, and the null-conditional check below
				// then skips to the next step.
				using (var k = key.OpenSubKey(subPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree))
				{
					if (k?.GetValue("ClientInstallation") != null)
					{
						if ((int)k.GetValue("ClientInstallation") == 1)
						{ // Client
							return KonfigurationCore.InstallationsTypEnum.ClientInstallation;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Fehlermeldung = String.Format(StringHelper.FormatProvider, "Der Installationstyp von {0} " +
					"kann nicht ermittelt werden! {1}", Variante.GetName(dakotaVariante), ex);
				return KonfigurationCore.InstallationsTypEnum.Unbekannt;
			}
			// This step is reached only when the current-user key did not mark a client
			// installation.
			try
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
				string subPath;
				switch (dakotaVariante)
				{
					case Variante.DakotaVarianteEnum.Dakota_AG:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "dakota.ag");
						break;
					case Variante.DakotaVarianteEnum.Dakota_LE:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "dakota.le");
						break;
					default:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "unbekannt");
						break;
				}
				using (var k = key.OpenSubKey(subPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree))
				{
					if (k?.GetValue("ServerInstallation") != null)
					{
						if ((int)k.GetValue("ServerInstallation") == 1)
						{
							return KonfigurationCore.InstallationsTypEnum.ServerInstallation;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Fehlermeldung = String.Format(StringHelper.FormatProvider, "Der Installationstyp von {0} " +
					"kann nicht ermittelt werden! {1}", Variante.GetName(dakotaVariante), ex);
				return KonfigurationCore.InstallationsTypEnum.Unbekannt;
			}
			return KonfigurationCore.InstallationsTypEnum.NormaleInstallation;
		}

		/// <summary>
		/// The per-user registry value wins over the machine-wide one, and
		/// SystemVerzeichnisProBenutzer is true only in that case. Every failure returns an empty
		/// string. Fehlermeldung is not cleared on success, so it may still hold an earlier
		/// message.
		/// </summary>
		public string SystemVerzeichnis(Variante.DakotaVarianteEnum dakotaVariante)
		{
			string systemverzeichnis = String.Empty;
			// Reset first so a per-user result from an earlier call does not remain after a
			// machine-wide or failed lookup.
			this.SystemVerzeichnisProBenutzer = false;
			try
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
				string subPath;
				switch (dakotaVariante)
				{
					case Variante.DakotaVarianteEnum.Dakota_AG:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "dakota.ag");
						break;
					case Variante.DakotaVarianteEnum.Dakota_LE:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "dakota.le");
						break;
					default:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "unbekannt");
						break;
				}
				using (var k = key.OpenSubKey(subPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree))
				{
					if (k?.GetValue("System") != null)
					{
						// ToString turns the stored value into text whatever registry type it has.
						systemverzeichnis = k.GetValue("System").ToString();
						this.SystemVerzeichnisProBenutzer = true;
						return systemverzeichnis;
					}
				}
			}
			catch (Exception ex)
			{
				this.Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Systemverzeichnis von {0} " +
					"kann nicht ermittelt werden! {1}", Variante.GetName(dakotaVariante), ex);
				return systemverzeichnis;
			}
			// Reached only when the current-user key is missing or has no System value.
			try
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
				string subPath;
				switch (dakotaVariante)
				{
					case Variante.DakotaVarianteEnum.Dakota_AG:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "dakota.ag");
						break;
					case Variante.DakotaVarianteEnum.Dakota_LE:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "dakota.le");
						break;
					default:
						subPath = Path.Combine("Software\\SOLRATIA\\dakota", "unbekannt");
						break;
				}
				using (var k = key.OpenSubKey(subPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree))
				{
					if (k?.GetValue("System") != null)
					{
						systemverzeichnis = k.GetValue("System").ToString();
						return systemverzeichnis;
					}
				}
			}
			catch (Exception ex)
			{
				this.Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Systemverzeichnis von {0} " +
					"kann nicht ermittelt werden! {1}", Variante.GetName(dakotaVariante), ex);
				return systemverzeichnis;
			}
			
			// Neither hive has the value, so the message carries no exception details.
			this.Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Systemverzeichnis von {0} " +
				"kann nicht ermittelt werden!", Variante.GetName(dakotaVariante));
			return systemverzeichnis;
		}
	}

}
