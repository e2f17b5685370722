/*
 * Loads the customer server connections. A mandatory standard connection comes from the variant's
 * KuServer file, and an additional one comes from LizenzServer.ini when that file exists in the
 * system directory. Both are taken from the SETTING section's URL and PORT keys through the shared
 * Konfiguration reader, and each read error is wrapped with the file name by GetErr. The resolved
 * configuration path is stored after the first successful lookup.
 */
using System;
using System.IO;

using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.Konfiguration
{
	public class KuServer : KonfigurationBase
	{
		public KuServer(Konfiguration konfiguration)
		{
			Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
			DakotaVariante = konfiguration.DakotaVariante;
			StandardVerbindung = new Verbindung();
			ZusatzVerbindung = new Verbindung();
		}

		public DakotaVariante DakotaVariante { get; }
		public Verbindung StandardVerbindung { get; set; }
		public Verbindung ZusatzVerbindung { get; set; }

		private Konfiguration Konfiguration { get; }

		private string konfigurationsdatei;

		/// <summary>
		/// Falls back to the variant-dependent default name as long as no path has been stored.
		/// </summary>
		private string Konfigurationsdatei
		{
			get
			{
				return !string.IsNullOrWhiteSpace(konfigurationsdatei) ? konfigurationsdatei : GetConfigFileName();
			}
			set
			{
				konfigurationsdatei = value;
			}
		}

		public bool GetConfiguration(string datei, out string err)
		{
			// The given name and the current default are handed to SetConfigurationFile, which
			// yields the path actually read.
			if (!SetConfigurationFile(Konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var retPath, out err))
			{
				return false;
			}

			Konfigurationsdatei = retPath;

			var lizenzServerIniFile = Path.Combine(Konfiguration.SystemVerzeichnis, "LizenzServer.ini");
			// The additional file is optional; a blank URL in it marks that connection offline,
			// and its port is taken as read without a range check.
			if (File.Exists(lizenzServerIniFile))
			{
				ZusatzVerbindung.Url = Konfiguration.LeseWert(lizenzServerIniFile, "SETTING", "URL", out err);

				if (!err.IsEmpty())
				{
					err = Konfiguration.GetErr(lizenzServerIniFile, err);
					return false;
				}

				ZusatzVerbindung.Port = Konfiguration.LeseWertInt(lizenzServerIniFile, "SETTING", "PORT", out err);
				if (!err.IsEmpty())
				{
					err = Konfiguration.GetErr(lizenzServerIniFile, err);
					return false;
				}

				// Wenn kein Url angegeben ist, dann wird offline verwendet.
				ZusatzVerbindung.Offline = string.IsNullOrWhiteSpace(ZusatzVerbindung.Url);
			}

			StandardVerbindung.Url = Konfiguration.LeseWert(retPath, "SETTING", "URL", out err);
			if (!err.IsEmpty())
			{
				err = Konfiguration.GetErr(retPath, err);
				return false;
			}

			// The standard connection needs a non-blank URL and a port above zero, e.g. PORT=0
			// fails, and only then is it marked online.
			if (string.IsNullOrWhiteSpace(StandardVerbindung.Url))
			{
				err = "Die URL des Stammdatenupdateservers ist nicht eingetragen!";
				return false;
			}

			StandardVerbindung.Port = Konfiguration.LeseWertInt(retPath, "SETTING", "PORT", out err);
			if (!err.IsEmpty())
			{
				err = Konfiguration.GetErr(retPath, err);
				return false;
			}

			if (StandardVerbindung.Port <= 0)
			{
				err = "Der Port des Stammdatenupdateservers ist ungültig!";
				return false;
			}

			StandardVerbindung.Offline = false;

			return true;
		}

		private string GetConfigFileName()
		{
			// Only the KV variant uses the AG file; every other variant uses the LE file.
			return Konfiguration.DakotaVariante == DakotaVariante.KV ? Path.Combine(Konfiguration.SystemVerzeichnis, "KuServerAG.???") : Path.Combine(Konfiguration.SystemVerzeichnis, "KuServerLE.???");
		}

		/// <summary>
		/// Defaults describe an unconfigured offline connection on port 80; ZusatzVerbindung keeps
		/// them when LizenzServer.ini is absent.
		/// </summary>
		public class Verbindung
		{
			public Verbindung()
			{
				Url = string.Empty;
				Port = 80;
				Offline = true;
			}

			public bool Offline { get; set; }
			public int Port { get; set; }
			public string Url { get; set; }
		}
	}
}
