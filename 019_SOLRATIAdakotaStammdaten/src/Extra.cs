using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Konstanten;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using SOLRATIA.dakota.Variante;
using ExtraKonstanten = SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;
using ExtraServerType = SOLRATIA.dakota.Konstanten.DakotaConstant.Extra.ExtraServerType;

namespace SOLRATIA.dakota.Stammdaten
{
	/// <summary>
	/// Repräsetiert die Einstellungen bezüglich eXTra.
	/// </summary>
	public class Extra : KonfigurationBase.KonfigurationBase
	{
		#region >>> Konstruktor <<< -----------------------------------------------------------------------
		/// <summary>
		/// Neue Instanz der Klasse Extra. Initialsiert ein Exemplar der Klasse.
		/// </summary>
		public Extra(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper, bool isKV264Enabled) : base(getSystemVerzeichnis, helper)
		{
			// The lists start empty and are only appended to, so calling GetConfiguration twice on
			// one instance adds the entries a second time.
			Verfahren = new List<VerfahrensEinstellung>();
			ExtraProfile = new List<VerfahrenProfil>();
			KommunikationsEinstellungen = new List<ExtraKommunikation>();
			ExtraCodes = new List<eXTraCodes>();
			IsKV264Enabled = isKV264Enabled;
		}
		#endregion

		#region >>> Öffentliche Eigenschaften <<< ---------------------------------------------------------
		/// <summary>
		/// Holt die eXTra Codes.
		/// </summary>
		public List<eXTraCodes> ExtraCodes { get; }

		/// <summary>
		/// Holt das Extra-Profil.
		/// </summary>
		public List<VerfahrenProfil> ExtraProfile { get; }

		/// <summary>
		/// Holt die Kommunikationseinstellungen zu eXTra.
		/// </summary>
		public List<ExtraKommunikation> KommunikationsEinstellungen { get; }

		/// <summary>
		/// Holt die Verfahren mit ihren eXTra Einstellungen.
		/// </summary>
		public List<VerfahrensEinstellung> Verfahren { get; }

		/// <summary>
		/// Zeit in Sekunden zwischen zwei Statusabfragen.
		/// </summary>
		public int VerzoegerungStatusabfrage { get; private set; }
		private bool IsKV264Enabled { get; set; }

		#endregion

		#region >>> Öffentliche Methoden <<< --------------------------------------------------------------

		/// <summary>
		/// Holt den Extra-Server für eine Kombination aus Verfahrenskürzel und Datenannahmestelle.
		/// </summary> 
		/// <returns>Der Extra-Server der ersten passenden Verfahrenseinstellung, sonst der Standardwert.</returns>
		public ExtraServerType GetExtraServerType(string verfahrensKuerzel, string datenannahmeStelle)
		{
			// Returns the enum default when nothing matches. GetExtraServer returns Unbekannt
			// explicitly, and the two agree only if Unbekannt is the default value.
			return Verfahren.Where(verfahrensEinstellung => string.Equals(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase)
				&& string.Equals(verfahrensEinstellung.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase))
				.Select(verfahrensEinstellung => verfahrensEinstellung.ExtraServer)
				.FirstOrDefault();
		}

		/// <summary>
		/// Holt die Konfiguration von eXTra
		/// </summary>
		/// <returns>True, wenn erfolgreich. False im Fehlerfall, entsprechenden Fehler in err zurückgegeben.</returns>
		public bool GetConfiguration(string datei, out string err)
		{
			#region --- Variablen --------------------------------------------------------------------------------

			err = string.Empty;

			#endregion

			// Outside the AG variant nothing is loaded and the call counts as successful, so
			// all lookups then see empty lists.
			if (GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
			{
				return true;
			}

			if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.RO, out var file, out err))
			{
				return false;
			}

			// Set before the readers below, which all read Konfigurationsdatei and not the
			// parameter datei.
			Konfigurationsdatei = file!;

			if (!GetKommunikationsDaten(out err))
			{
				return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.RO);
			}

			// This failure returns the error as it stands, without FailWithConfigError, unlike the
			// other steps. GetExtraCodes depends on Konfigurationsdatei already being set, so it
			// has to run after line 106.
			if (!GetExtraCodes(out err))
			{
				return false;
			}

			if (!GetVerfahren(out err))
			{
				return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.RO);
			}

			if (!GetExtraProfile(out err))
			{
				return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.RO);
			}

			try
			{
				// A missing or unreadable value falls back to 60 seconds instead of failing the
				// load.
				VerzoegerungStatusabfrage = ReadValueOrThrow<int>(Konfigurationsdatei, "OPTIONEN", "VERZOEGERUNGSTATUSABFRAGE");
			}
			catch (ConfigReadException)
			{
				VerzoegerungStatusabfrage = 60;
			}

			// Zero or negative delays would make polling run without a pause, so they are forced
			// to 60 as well.
			if (VerzoegerungStatusabfrage < 1)
			{
				VerzoegerungStatusabfrage = 60;
			}

			return true;
		}

		/// <summary>
		/// Holt den Envelop-Encoding-Wert für die Meldungsweiterleitung.
		/// </summary>
		/// <returns>Der Envelop-Encoding-Wert für die Meldung.</returns>
		public CharacterEncoding GetEnvelopEncodingMeldung(ExtraServerType extraServer)
		{
			var ex = KommunikationsEinstellungen.FirstOrDefault(k => k.ExtraServer == extraServer);
			// With no entry for the server, U8 is the fallback. The same holds for the
			// acknowledgement and status lookups.
			return ex?.Meldung.EnvelopEncoding ?? CharacterEncoding.U8;
		}

		/// <summary>
		/// Holt den Envelop-Encoding-Wert für die Quittungsweiterleitung.
		/// </summary>
		/// <returns>Der Envelop-Encoding-Wert für die Quittung.</returns>
		public CharacterEncoding GetEnvelopEncodingQuittung(ExtraServerType extraServer)
		{
			var ex = KommunikationsEinstellungen.FirstOrDefault(k => k.ExtraServer == extraServer);
			return ex?.Quittung.EnvelopEncoding ?? CharacterEncoding.U8;
		}

		/// <summary>
		/// Holt den Envelop-Encoding-Wert für die Statusabfrage.
		/// </summary>
		/// <returns>Der Envelop-Encoding-Wert für die Statusabfrage.</returns>
		public CharacterEncoding GetEnvelopEncodingStatusabfrage(ExtraServerType extraServer)
		{
			var ex = KommunikationsEinstellungen.FirstOrDefault(k => k.ExtraServer == extraServer);
			return ex?.Statusabfrage.EnvelopEncoding ?? CharacterEncoding.U8;
		}

		/// <summary>
		/// Holt das Extra-Profil für das angegebene Verfahrenskürzel.
		/// </summary>
		/// <param name="procedure">Verfahrenskürzel</param>
		/// <returns>Das Extra-Profil für das Verfahren.</returns>
		public string GetExtraProfil(string procedure)
		{
			// Returns null, not an empty string, when no profile exists for the procedure.
			return ExtraProfile.FirstOrDefault(p => string.Equals(p.VerfahrensKuerzel, procedure, StringComparison.OrdinalIgnoreCase))?.Profil;
		}

		/// <summary>
		/// Holt den Id für den Extra-Server anhand des Verfahrenskürzels und der Datenannahmestelle.
		/// </summary>
		/// <param name="verfahrensKuerzel">Das Verfahrenskürzel.</param>
		/// <param name="datenannahmeStelle">Die Datenannahmestelle.</param>
		/// <returns>Der Id des Extra-Servers.</returns>
		public ExtraServerType GetExtraServer(string verfahrensKuerzel, string datenannahmeStelle)
		{
			foreach (var item in Verfahren)
			{
				if (string.Equals(item.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) &&
						string.Equals(item.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase))
				{
					return item.ExtraServer;
				}
			}

			// Also returned when the list is empty, for example outside the AG variant.
			return ExtraServerType.Unbekannt;
		}

		/// <summary>
		/// Holt die URL für die Meldungsweiterleitung.
		/// </summary>
		/// <returns>Die URL für die Meldungsweiterleitung oder string.Empty.</returns>
		public string GetExtraServerUrlMeldung(ExtraServerType extraServer)
		{
			var x = KommunikationsEinstellungen.FirstOrDefault(e => e.ExtraServer == extraServer);
			return x?.Meldung.URI ?? string.Empty;
		}

		/// <summary>
		/// Holt die URL für die Quittungsweiterleitung.
		/// </summary>
		/// <returns>Die URL für die Quittungsweiterleitung oder string.Empty.</returns>
		public string GetExtraServerUrlQuittung(ExtraServerType extraServer)
		{
			var x = KommunikationsEinstellungen.FirstOrDefault(e => e.ExtraServer == extraServer);
			return x?.Quittung.URI ?? string.Empty;
		}

		/// <summary>
		/// Holt die URL für die Statusabfrage.
		/// </summary>
		/// <returns>Die URL für die Statusabfrage oder string.Empty.</returns>
		public string GetExtraServerUrlStatusabfrage(ExtraServerType extraServer)
		{
			var x = KommunikationsEinstellungen.FirstOrDefault(e => e.ExtraServer == extraServer);
			return x?.Statusabfrage.URI ?? string.Empty;
		}

		/// <summary>
		/// Holt die Kommunikationsdaten für eine bestimmte Extra-Server-Art.
		/// </summary>
		/// <param name="extraServer">Die Art des Extra-Servers.</param>
		/// <returns>Die entsprechenden Kommunikationsdaten oder leere Kommunikationsdaten ohne Server.</returns>
		public ExtraKommunikation GetKommunikationsDaten(ExtraServerType extraServer)
		{
			var ex = KommunikationsEinstellungen.FirstOrDefault(k => k.ExtraServer == extraServer);
			if (ex == null)
			{
				// A new object is returned on a miss, with empty URLs, so callers never get null.
				// Changes to it are not stored in the list.
				ex = new ExtraKommunikation();
				ex.ExtraServer = ExtraServerType.Unbekannt;
			}
			return ex;
		}

		/// <summary>
		/// Holt, ob die Quittungssteuerung über Extra gesteuert werden soll.
		/// </summary>
		/// <param name="verfahrensKuerzel">Das Verfahrenskürzel.</param>
		/// <param name="datenannahmeStelle">Die Datenannahmestelle.</param>
		/// <returns>Die Quittungseinstellung des passenden Verfahrens, False wenn keines gefunden wurde.</returns>
		public bool QuittungViaExtra(string verfahrensKuerzel, string datenannahmeStelle)
		{
			return Verfahren
					.Where(verfahren => string.Equals(verfahren.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(verfahren.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase))
					.Select(v => v.Quittung)
					.FirstOrDefault();
		}

		/// <summary>
		/// Holt, ob das Senden über Extra gesteuert werden soll.
		/// </summary>
		/// <param name="verfahrensKuerzel">Das Verfahrenskürzel.</param>
		/// <param name="datenannahmeStelle">Die Datenannahmestelle.</param>
		/// <returns>Die Sendeeinstellung des passenden Verfahrens, False wenn keines gefunden wurde.</returns>
		public bool SendenViaExtra(string verfahrensKuerzel, string datenannahmeStelle)
		{
			return Verfahren
					.Where(verfahrensEinstellung => string.Equals(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(verfahrensEinstellung.Id, datenannahmeStelle, StringComparison.OrdinalIgnoreCase))
					.Select(verfahrensEinstellung => verfahrensEinstellung.Senden)
					.FirstOrDefault();
		}

		/// <summary>
		/// Holt, ob die Statusabfrage über Extra gesteuert werden soll.
		/// </summary>
		/// <param name="extraServer">Der Extra-Server.</param>
		/// <param name="datenannahmeStelle">Die Datenannahmestelle.</param>
		/// <param name="verfahrensKuerzel">Das Verfahrenskürzel.</param>
		/// <returns>Die Statusabfrageeinstellung des passenden Verfahrens, False wenn keines gefunden wurde.</returns>
		public bool StatusabfrageViaExtra(ExtraServerType extraServer, string datenannahmeStelle,
			string verfahrensKuerzel)
		{
			// An entry matches on the server plus either the exact procedure and office, or the
			// exact procedure when the caller passes "*" as office. The "*" is tested on the
			// argument, not on the stored id. With no match the result is false.
			return Verfahren.Where(v => v.ExtraServer == extraServer)
				.Where(v => (string.Equals(verfahrensKuerzel, v.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(datenannahmeStelle, v.Id, StringComparison.OrdinalIgnoreCase)) ||
					(string.Equals(verfahrensKuerzel, v.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase)))
				.Select(v => v.Statusabfrage)
				.FirstOrDefault();
		}
		#endregion

		#region >>> Private Methoden <<< -----------------------------------------------------------------
		/// <summary>
		/// Holt den Standard Dateinamen der Konfigurationsdatei.
		/// </summary>
		/// <returns>Der Standard Dateiname.</returns>
		protected override string GetDefaultConfigFileName()
		{
			return Path.Combine(SystemVerzeichnis, "eXTra.ini");
		}

		private bool GetExtraCodes(out string err)
		{
			#region --- Variablen ------------------------------

			err = string.Empty;

			#endregion

			foreach (ExtraServerType server in ExtraKonstanten.GetValidExtraServer())
			{
				// EMAIL_TRANSFER is never read from the file, and KV264 only when enabled. This skip list
				// must stay the same as in GetKommunikationsDaten, so codes and communication
				// entries cover the same servers.
				if (server == ExtraServerType.EMAIL_TRANSFER || (server == ExtraServerType.KV264 && !IsKV264Enabled))
				{
					continue;
				}
				if (!GetExtraCodes(server, out err))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Liest die Einstellungen für die extraCodes aus.
		/// </summary>
		/// <param name="server">Der Extra-Server, für den die Codes gelesen werden.</param>
		/// <param name="err">Fehlermeldung im Fehlerfall.</param>
		/// <returns>True, wenn erfolgreich. False im Fehlerfall, Fehlerbeschreibung in err.</returns>
		private bool GetExtraCodes(ExtraServerType server, out string err)
		{
			err = string.Empty;
			var vec = new eXTraCodes(GetSystemVerzeichnis, Helper, server);

			// Only GKV loads codes from a file, "GKVCode.ini" beside the main configuration. Every
			// other server gets an empty code object that is still added to ExtraCodes.
			if (server == ExtraServerType.GKV)
			{
				var xtFolder = Path.GetDirectoryName(Konfigurationsdatei);
				// If the configuration path has no directory part, the GKV codes are skipped
				// silently and the empty object is still added.
				if (!string.IsNullOrWhiteSpace(xtFolder) && !vec.GetExtraCodes(Path.Combine(xtFolder, "GKVCode.ini"), out err))
				{
					return false;
				}
			}

			ExtraCodes.Add(vec);

			return true;
		}

		private bool GetExtraProfile(out string err)
		{
			#region --- Variablen ------------------------------
			// err is checked for empty content rather than relying on profile being null.
			var profile = GetAllChildrenFromParent(Konfigurationsdatei, "EXTRA_PROFIL_VERFAHREN", out err);

			if (!err.IsEmpty())
			{
				return false;
			}

			#endregion
			foreach (var p in profile)
			{
				// Here the key is the profile and the value is the procedure code. A
				// ConfigReadException is not caught here and propagates out of GetConfiguration.
				var procedure = ReadValueOrThrow<string>(Konfigurationsdatei, "EXTRA_PROFIL_VERFAHREN", p);
				var verfahrenProfil = new VerfahrenProfil
				{
					Profil = p,
					VerfahrensKuerzel = procedure
				};
				ExtraProfile.Add(verfahrenProfil);
			}

			return true;
		}

		/// <summary>
		/// Hilfsmethode für das Lesen der Konfigurationsdatei. Holt die Einstellungen für die URL.
		/// </summary>
		/// <param name="kommunikation">Die zu füllenden Kommunikationsdaten.</param>
		/// <param name="server">Das Kürzel des Extra-Servers.</param>
		/// <param name="err">Fehlermeldung im Fehlerfall.</param>
		/// <returns>True, wenn die Daten gelesen werden konnten. False im Fehlerfall, Fehlerbeschreibung in err.</returns>
		private bool GetExtraSettings(ExtraKommunikation kommunikation, string server, out string err)
		{
			#region --- Variablen -----------------------------------------------------------------------------------

			var section = "PARAM_" + server;

			err = string.Empty;

			(string part, Action<string, int, bool, CharacterEncoding> assign)[] targets =
			[
					("MELDUNG", (uri, port, ssl, enc) =>
					{
						kommunikation.Meldung.URI = uri;
						kommunikation.Meldung.Port = port;
						kommunikation.Meldung.SSL = ssl;
						kommunikation.Meldung.EnvelopEncoding = enc;
					}),
					("ANFRAGE", (uri, port, ssl, enc) =>
					{
						kommunikation.Statusabfrage.URI = uri;
						kommunikation.Statusabfrage.Port = port;
						kommunikation.Statusabfrage.SSL = ssl;
						kommunikation.Statusabfrage.EnvelopEncoding = enc;
					}),
					("QUITTUNG", (uri, port, ssl, enc) =>
					{
						kommunikation.Quittung.URI = uri;
						kommunikation.Quittung.Port = port;
						kommunikation.Quittung.SSL = ssl;
						kommunikation.Quittung.EnvelopEncoding = enc;
					})
			];
			#endregion

			try
			{
				// Each part reads keys named with its suffix from section "PARAM_<Kuerzel>".
				// Example: part "ANFRAGE" reads URL_ANFRAGE, PORT_ANFRAGE, SSL_ANFRAGE and
				// EXTRA_ENVELOPE_ENCODING_ANFRAGE. "ANFRAGE" fills Statusabfrage.
				foreach (var (part, assign) in targets)
				{
					// URL
					var uri = ReadValueOrThrow<string>(Konfigurationsdatei, section, $"URL_{part}");
					// URL and port checks run for each part in turn. The first bad part stops the
					// loop, and the parts read before it are already assigned to kommunikation.
					if (uri.IsEmpty())
					{
						err = $"Die URL des Kommunikationsservers \"{server}\" ({part}) ist nicht eingetragen!";
						return false;
					}

					// PORT
					int port = ReadValueOrThrow<int>(Konfigurationsdatei, section, $"PORT_{part}");
					// Only a lower bound is checked. A port above 65535 passes here.
					if (port <= 0)
					{
						err = $"Der Wert {port} für PORT des Kommunikationsservers \"{server}\" ({part}) ist nicht zulässig!";
						return false;
					}

					// SSL
					var ssl = ReadValueOrThrow<bool>(Konfigurationsdatei, section, $"SSL_{part}");

					// Envelop-Encoding
					var envelopEncodingStr = ReadValueOrThrow<string>(Konfigurationsdatei, section, $"EXTRA_ENVELOPE_ENCODING_{part}");

					CharacterEncoding enc;
					// IsDefined rejects numeric strings that TryParse accepts but that name no
					// member. Example: "99" parses but is rejected unless 99 is a defined value.
					if (!Enum.TryParse<CharacterEncoding>(envelopEncodingStr, out enc) || !Enum.IsDefined(typeof(CharacterEncoding), enc))
					{
						err = $"Ungültiger Wert für EXTRA_ENVELOPE_ENCODING_{part} in \"{section}\": \"{envelopEncodingStr}\"";
						return false;
					}
					assign(uri, port, ssl, enc);
				}
				return true;
			}
			catch (ConfigReadException ex)
			{
				err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
				return false;
			}
		}

		private bool GetKommunikationsDaten(out string err)
		{
			#region --- Variablen ------------------------------
			err = string.Empty;

			#endregion
			foreach (ExtraServerType server in ExtraKonstanten.GetValidExtraServer())
			{
				// Same skip list as in GetExtraCodes. A skipped server has no entry, so its URL
				// lookups return an empty string and its encodings default to U8.
				if (server == ExtraServerType.EMAIL_TRANSFER || (server == ExtraServerType.KV264 && !IsKV264Enabled))
				{
					continue;
				}

				var kuerzel = ExtraKonstanten.GetExtraServerKuerzel(server);
				var ex = new ExtraKommunikation();
				ex.ExtraServer = server;

				// BNIK
				ex.Id = ReadValueOrThrow<string>(Konfigurationsdatei, "PARAM_" + kuerzel, "BNIK");
				if (string.IsNullOrWhiteSpace(ex.Id))
				{
					err = $"Die Id des Kommunikationsservers \"{kuerzel}\" ist nicht eingetragen!";
					return false;
				}

				// Lade URL, SSL, etc.
				if (!GetExtraSettings(ex, kuerzel, out err))
				{
					return false;
				}

				// Hinzufügen in die Liste
				KommunikationsEinstellungen.Add(ex);
			}

			return true;
		}

		/// <summary>
		/// Holt die Daten für Verfahren.
		/// </summary>
		/// <returns>True, wenn die Daten gelesen werden konnten. False im Fehlerfall, Fehlerbeschreibung in err.</returns>
		private bool GetVerfahren(out string err)
		{
			#region --- Variablen ---------------

			// Only sections starting with "VERFAHREN_" (any case) describe procedure assignments.
			// A null list from GetAllParents without an error is treated as no procedures.
			var alleGruppen =
					GetAllParents(Konfigurationsdatei, out err)?
							.Where(x => x.StartsWith("VERFAHREN_", StringComparison.OrdinalIgnoreCase));

			#endregion

			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			if (alleGruppen == null)
			{
				return true;
			}

			// Iteriere alle Gruppen
			foreach (var gruppe in alleGruppen)
			{
				#region --- Variablen ---------------

				var elements = GetAllChildrenFromParent(Konfigurationsdatei, gruppe, out err);

				if (!string.IsNullOrWhiteSpace(err))
				{
					return false;
				}

				#endregion

				foreach (var e in elements)
				{
					var item = new VerfahrensEinstellung
					{
						Id = e,
						VerfahrensKuerzel = gruppe["VERFAHREN_".Length..]
					};
					var value = ReadValueOrThrow<string>(Konfigurationsdatei, gruppe, e);
					// A value ending in ",q" (any case) marks the assignment as
					// acknowledgement-only, so sending is switched off; every other value sends.
					// Example: "GKV,q" gives Senden false, "GKV" gives Senden true.
					item.Senden = !value.EndsWith(",q", StringComparison.OrdinalIgnoreCase);
					item.Statusabfrage = true;
					// Status query and acknowledgement are always enabled for loaded entries. Only
					// Senden depends on the file.
					item.Quittung = true;
					// The server is parsed from the same value that carries the ",q" suffix; an
					// error reported through err aborts the whole load, leaving the entries
					// already added in Verfahren.
					item.ExtraServer = GetExtraServerValue(value, out err);

					if (!string.IsNullOrWhiteSpace(err))
						return false;

					Verfahren.Add(item);
				}
			}

			// Sortieren der Liste
			if (Verfahren != null)
			{
				var verfahrensComparer = new VerfahrensEinstellung.VerfahrensComparer();
				// Sorting after loading makes the first match in the lookups depend on the
				// comparer, not on the file order. Any change to the comparer changes which entry
				// GetExtraServer, SendenViaExtra and the others return when two entries match.
				Verfahren.Sort(verfahrensComparer);
			}

			return true;
		}
		#endregion
	}

	/// <summary>
	/// Klasse repräsentiert ein eXTraCode.
	/// </summary>
	public class eXTraCodes : KonfigurationBase.KonfigurationBase
	{
		#region >>> Konstruktor <<< -----------------------------------------------------------------------
		/// <summary>
		/// Neue Instanz der Klasse eXTraCode. Initialsiert ein Exemplar der Klasse.
		/// </summary>
		/// <param name="getSystemVerzeichnis">Die Systemverzeichnisse.</param>
		/// <param name="helper">Die Helferklasse von Dakota mit den wichtigsten Funktionen.</param>
		/// <param name="server">Der ExtraServer für welchen die Codes geladen werden sollen.</param>
		public eXTraCodes(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper, ExtraServerType server) : base(getSystemVerzeichnis, helper)
		{
			ExtraServer = server;
			FachlicheFehlerSynchron = new List<string>();
			TechnischeFehlerSynchron = new List<string>();
		}

		#endregion

		#region >>> Private Methoden <<< -----------------------------------------------------------------

		/// <summary>
		/// Holt den Standard Dateinamen der Konfigurationsdatei.
		/// </summary>
		/// <returns>Der Standard Dateiname.</returns>
		protected override string GetDefaultConfigFileName()
		{
			return Path.Combine(SystemVerzeichnis, "VerfahrenEncoding.ini");
		}

		#endregion

		#region >>> Öffentliche Eigenschaften <<< -------------------------------------------------------------
		/// <summary>
		/// Holt den ExtraServer, für den die Codes gelten.
		/// </summary>
		public ExtraServerType ExtraServer { get; }

		/// <summary>
		/// Holt die fachlichen Fehler, welche das Synchronverhalten auslösen.
		/// </summary>
		public List<string> FachlicheFehlerSynchron { get; }

		/// <summary>
		/// Holt die technischen Fehler, welche das Synchronverhalten auslösen.
		/// </summary>
		public List<string> TechnischeFehlerSynchron { get; }

		#endregion

		#region >>> Öffentliche Methoden <<< --------------------------------------------------------------

		/// <summary>
		/// Laden der GKV-Codes
		/// </summary>
		/// <param name="datei">Die Konfigurationsdatei.</param>
		/// <param name="err">Fehlermeldung im Fehlerfall.</param>
		/// <returns>True, wenn erfolgreich. False im Fehlerfall, entsprechenden Fehler in err zurückgegeben.</returns>
		public bool GetExtraCodes(string datei, out string err)
		{
			#region --- Variablen --------------------------------------------------------------------------------

			err = string.Empty;

			#endregion

			if (GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
			{
				return true;
			}

			// No default file is passed, so only the path given by the caller is used.
			if (!SetConfigurationFile(datei, string.Empty, AccessType.RO, out var file, out err))
			{
				return false;
			}

			var sections = GetAllParents(file, out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			foreach (var section in sections)
			{
				var keys = GetAllChildrenFromParent(file, section, out err);
				if (!string.IsNullOrWhiteSpace(err)) return false;

				foreach (var key in keys)
				{
					try
					{
						var value = ReadValueOrThrow<string>(file, section, key);
						// Sections are compared in upper case. Keys in any other section are read
						// and then ignored, but a read error there still fails the load.
						switch (section.ToUpperInvariant())
						{
							case "TECHNISCHE_FEHLER":
								TechnischeFehlerSynchron.Add(value);
								break;
							case "FACHLICHE_FEHLER":
								FachlicheFehlerSynchron.Add(value);
								break;
						}

					}
					catch (ConfigReadException ex)
					{
						err = $"Fehler beim Lesen der Konfigurationsdatei \"{datei}\"! {ex}";
						return false;
					}
				}
			}

			return true;
		}
		#endregion
	}

	/// <summary>
	/// Repräsentiert alle Extra spezifischen allgemeinen Einstellungen.
	/// </summary>
	public class ExtraEinstellungen
	{
		public ExtraEinstellungen()
		{
			// One entry is created for every valid server, including EMAIL_TRANSFER and KV264, unlike the
			// configuration readers above.
			ExtraServer = ExtraKonstanten.GetValidExtraServer()
				.Select(server => new ExtraServerEintrag { ExtraServer = server })
				.ToList();
		}

		/// <summary>
		/// Debug-Modus für ein erweitertes Fehlerfile?
		/// </summary>
		public bool Debug { get; set; }

		public List<ExtraServerEintrag> ExtraServer { get; }

		public int GetIndex(ExtraServerType extraServer)
		{
			// Returns -1 for a server with no entry.
			return ExtraServer.FindIndex(e => e.ExtraServer == extraServer);
		}
	}

	/// <summary>
	/// Repräsentiert einen Eintrag für einen ExtraServer.
	/// </summary>
	public class ExtraServerEintrag
	{
		public ExtraServerType ExtraServer { get; set; }

		/// <summary>
		/// Timeout für Zugriffe auf den jeweiligen ExtraServer.
		/// </summary>
		public int Timeout { get; set; }

		/// <summary>
		/// Automatische Quittierung von "GetIncomingMessages" Nachrichten vorhanden.
		/// </summary>
		public bool QuittiereAutomatisch { get; set; }

		/// <summary>
		/// Maximale Anzahl der abzurufenden Packages.
		/// </summary>
		public int MaximaleAnzahlAbzurufenderPackages { get; set; }

		/// <summary>
		/// Maximale Gesamtgröße der abzurufenden Packages.
		/// </summary>
		public string MaximaleGroesseAbzurufenderPackages { get; set; } = string.Empty;
	}

	/// <summary>
	/// Daten zur Kommunikation bezüglich eines Extra Servers.
	/// </summary>
	public class ExtraKommunikation
	{
		public string Id { get; set; } = string.Empty;

		public ExtraKommunikation()
		{
			Meldung = new Url();
			Statusabfrage = new Url();
			Quittung = new Url();
		}

		/// <summary>
		/// Holt die Nummer des Server.
		/// </summary>
		public ExtraServerType ExtraServer { get; set; }

		/// <summary>
		/// Holt die URL-Informationen für die Weiterleitung von Meldungen.
		/// </summary>
		public Url Meldung { get; }

		/// <summary>
		/// Holt die URL-Informationen für die Weiterleitung von Quittungen.
		/// </summary>
		public Url Quittung { get; }

		/// <summary>
		/// Holt die URL-Informationen für die Statusabfrage.
		/// </summary>
		public Url Statusabfrage { get; }
	}

	/// <summary>
	/// Kennung hinzugefügt, um am Ende einer Datei die Kennung hinzuzufügen
	/// </summary>
	public class Kennung
	{
		/// <summary>
		/// Holt die zu verwendende Kennung
		/// </summary>
		public string VerfahrensKennung { get; set; } = string.Empty;

		/// <summary>
		/// Holt das Dateimuster
		/// </summary>
		public string DateiMuster { get; set; } = string.Empty;

		/// <summary>
		/// Holt die Dakota-Variante
		/// </summary>
		public DakotaVariante DakotaVariante { get; set; }
	}
}
