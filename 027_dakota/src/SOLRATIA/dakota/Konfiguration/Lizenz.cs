/*
 * Reads the optional free field from the LIZENZ section of the license file in the system
 * directory. A file that cannot be resolved for reading is not treated as an error and leaves
 * FreiFeld empty, while a failed read of an existing file returns false with err wrapped by
 * GetErr.
 */
using System;
using System.IO;

using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Variante;

using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.Konfiguration
{
	public class Lizenz : KonfigurationBase
	{
		private readonly Konfiguration konfiguration;

		public Lizenz(Konfiguration konfiguration)
		{
			this.konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
		}

		public string FreiFeld { get; private set; }

		private string Konfigurationsdatei => Path.Combine(konfiguration.SystemVerzeichnis, "Lizenz.???");

		public bool GetLizenz(out string err)
		{
			return GetLizenz(string.Empty, out err);
		}

		public bool GetLizenz(string datei, out string err)
		{
			// Cleared first so that a missing file never leaves a value from an earlier call.
			FreiFeld = string.Empty;
			// es wird nur versucht die Daten zu Lesen
			if (!SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var retPath, out err))
			{
				err = string.Empty;
				// kein Fehler
				return true;
			}

			// lesen des Freifeldes
			FreiFeld = konfiguration.LeseWert(retPath, "LIZENZ", "FREIFELD", out err);
			if (!err.IsEmpty())
			{
				err = konfiguration.GetErr(Konfigurationsdatei, err);
				return false;
			}

			return true;
		}
	}
}
