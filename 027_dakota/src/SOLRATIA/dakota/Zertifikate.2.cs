/*
 * Keeps a list of certificates in step with a shared configuration file whose ZERTIFIKAT section
 * holds one ZERT{n} key per certificate, plus SELECTED and STANDARD keys naming the active and the
 * default one. GetAlleZertifikate rebuilds ZertifikatsListe from that section and then copies the
 * two markers onto each entry's flags. Every method that writes a marker, adds, removes or
 * restores a certificate goes through the same Konfiguration object and usually ends by reloading.
 * EntferneZertifikat renames a certificate directory to Del_Zert{n} and then lets
 * SetzeNeuestesZertifikat pick a replacement and write it to both markers. Most methods report
 * failure as false plus a message in err.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota
{
	public class Zertifikate
	{
		#region Properties

		/// <summary>
		/// Passed on to every Zertifikat built in GetZertifikatsListe and SetzeZertifikat; it is
		/// not read anywhere else here.
		/// </summary>
		public ProxyKonfiguration ProxyKonfiguration { private get; set; }

		/// <summary>
		/// Starts as null in the constructor and is handed unchanged to each Zertifikat built in
		/// GetZertifikatsListe.
		/// </summary>
		public ICryptCore Icrypt { get; set; }

		public string ProtokollVerzeichnis { private get; set; }

		#endregion

		#region C-Tor

		/// <summary>
		/// The list starts empty and stays empty until GetAlleZertifikate runs, so
		/// AktivesZertifikat and StandardZertifikat return null before that.
		/// </summary>
		public Zertifikate(Konfiguration konfiguration)
		{
			_konfiguration = konfiguration;
			ZertifikatsListe = new List<Zertifikat>();
			AnzahlZertifikate = 0;
			Icrypt = null;
		}

		#endregion

		#region Public

		#region Properties

		/// <summary>
		/// Recomputed on every access; the client system directory wins whenever it is non-empty,
		/// otherwise the general system directory is used.
		/// </summary>
		public string Konfigurationsdatei => Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, $@"Zertifikat.???");

		#endregion

		#region Aktives Zertifikat

		/// <summary>
		/// Reflects the flags set by the last ErmittleAktivesZertifikat run, and yields null if no
		/// entry matched SELECTED.
		/// </summary>
		public Zertifikat AktivesZertifikat => ZertifikatsListe.FirstOrDefault(zertifikat => zertifikat.IstAktivesZertifikat);

		#endregion

		#region Standardzertifikat

		public Zertifikat StandardZertifikat => ZertifikatsListe.FirstOrDefault(zertifikat => zertifikat.IstStandardZertifikat);

		#endregion

		/// <summary>
		/// Also keeps entries flagged as deleted; only AnzahlZertifikate leaves them out.
		/// </summary>
		public List<Zertifikat> ZertifikatsListe { get; private set; }
		/// <summary>
		/// Counts only entries that are not flagged as deleted, so it can be smaller than
		/// ZertifikatsListe.Count.
		/// </summary>
		public int AnzahlZertifikate { get; set; }

		#region Zertifikate erfassen

		/// <summary>
		/// The order matters: the list has to be built before the two Ermittle methods run, because
		/// they set flags only on entries already in ZertifikatsListe.
		/// </summary>
		public bool GetAlleZertifikate(out string err)
		{
			// A property can't be passed by ref, so a local copy is used; the error text reports
			// whatever path the call leaves in this variable.
			var konfigurationsdatei = $"{Konfigurationsdatei}";

			if (!_konfiguration.KonfigurationsdateiExistiert(ref konfigurationsdatei, zugriff: Konfiguration.ZugriffEnum.Lesen))
			{
				err = string.Format(StringHelper.FormatProvider, @"Die Konfigurationsdatei ""{0}"" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", konfigurationsdatei);

				return false;
			}

			if (!GetZertifikatsListe(out err))
			{
				err = _konfiguration.GetErr(Konfigurationsdatei, err);

				return false;
			}

			if (!ErmittleStandardZertifikat(out err))
			{
				return false;
			}

			if (!ErmittleAktivesZertifikat(out err))
			{
				return false;
			}

			return true;
		}

		#endregion

		#region Ermittle aktives Zertifikat

		/// <summary>
		/// Every entry whose VerzeichnisName matches SELECTED, ignoring case, is flagged active and
		/// all others are cleared. If the value is empty, no entry with a non-empty name is
		/// flagged.
		/// </summary>
		private bool ErmittleAktivesZertifikat(out string err)
		{
			var aktivesZertifikatStr = _konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err);

			if (!string.IsNullOrEmpty(err))
			{
				err = _konfiguration.GetErr(Konfigurationsdatei, err);

				return false;
			}

			// Each entry is assigned explicitly, so flags left over from an earlier read are
			// always overwritten.
			foreach (var zertifikat in ZertifikatsListe)
			{
				if (string.Compare(zertifikat.VerzeichnisName, aktivesZertifikatStr, StringComparison.OrdinalIgnoreCase) != 0)
				{
					zertifikat.IstAktivesZertifikat = false;
				}
				else
				{
					zertifikat.IstAktivesZertifikat = true;
				}
			}
			return true;
		}

		#endregion

		#region Ermittle Standardzertifikat

		/// <summary>
		/// Works like ErmittleAktivesZertifikat, but reads the STANDARD key and sets
		/// IstStandardZertifikat.
		/// </summary>
		private bool ErmittleStandardZertifikat(out string err)
		{
			var standardZertifikatStr = _konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err);

			if (!string.IsNullOrEmpty(err))
			{
				err = _konfiguration.GetErr(Konfigurationsdatei, err);

				return false;
			}

			foreach (var zertifikat in ZertifikatsListe)
			{
				if (string.Compare(zertifikat.VerzeichnisName, standardZertifikatStr, StringComparison.OrdinalIgnoreCase) != 0)
				{
					zertifikat.IstStandardZertifikat = false;
				}
				else
				{
					zertifikat.IstStandardZertifikat = true;
				}
			}
			return true;
		}

		#endregion

		#region Setze neuestes Zertifikat

		/// <summary>
		/// First aligns SELECTED with STANDARD, then adopts the given list and forces both flags
		/// onto the entry whose number equals the default number. From the entries that are not
		/// deleted and are Aktiv or Intakt, it picks one by falling back through several rules,
		/// writes ZERT{n} to both markers and reloads the flags from the file.
		/// </summary>
		public bool SetzeNeuestesZertifikat(List<Zertifikat> zertifikatsListe, out string err)
		{
			int standardZertifikatsNummer;

			// If neither marker is set, this returns true with number 0, and the loop below then
			// clears both flags on every entry whose number is not 0.
			if (!SetzeStandardAufAktivesZertifikat(out standardZertifikatsNummer, out err))
			{
				return false;
			}

			ZertifikatsListe = zertifikatsListe;

			foreach (var zert in ZertifikatsListe)
			{
				if (zert.IstStandardZertifikat && zert.ZertifikatsNummer != standardZertifikatsNummer)
				{
					zert.IstStandardZertifikat = false;
				}

				if (zert.ZertifikatsNummer == standardZertifikatsNummer)
				{
					zert.IstStandardZertifikat = true;
				}

				if (zert.IstAktivesZertifikat && zert.ZertifikatsNummer != standardZertifikatsNummer)
				{
					zert.IstAktivesZertifikat = false;
				}

				if (zert.ZertifikatsNummer == standardZertifikatsNummer)
				{
					zert.IstAktivesZertifikat = true;
				}
			}

			// Only entries with status Aktiv or Intakt are collected, so the fallbacks below never
			// see other statuses.
			var zertifikatInfoListe = new List<ZertifikatInfo>();

			foreach (var zert in ZertifikatsListe.Where(zert => !zert.IstGeloescht))
			{
				if ((zert.ZertifizierungsAntrag.ZertifikatsStatus == Crypt.ZertifikatsStatusEnum.Aktiv) || (zert.ZertifizierungsAntrag.ZertifikatsStatus == Crypt.ZertifikatsStatusEnum.Intakt))
				{
					var aktuelleZertifikatsInfo = new ZertifikatInfo
					{
						Anzahl = 1,
						Id = zert.ZertifizierungsAntrag.Id,
						ZertifikatsVerzeichnis = zert.ZertifikatsVerzeichnis,
						ZertifikatsStatus = zert.ZertifizierungsAntrag.ZertifikatsStatus,
						ZertifikatGueltigVon = zert.ZertifizierungsAntrag.ZertifikatGueltigVon,
						ZertifikatGueltigBis = zert.ZertifizierungsAntrag.ZertifikatGueltigBis,
						IstAktivesZertifikat = zert.IstAktivesZertifikat,
						IstStandardZertifikat = zert.IstStandardZertifikat
					};

					zertifikatInfoListe.Add(aktuelleZertifikatsInfo);

					// Compares the newly added entry with each earlier one; every Id match raises
					// both counters. Example with three entries of Id A: after the second, both
					// show 2; after the third, all three show 3, so Anzahl ends as the number of
					// entries sharing that Id.
					for (var i = 0; i < zertifikatInfoListe.Count - 1; i++)
					{
						var zertifikatsInfo = zertifikatInfoListe[i];

						if (string.Compare(zertifikatInfoListe[zertifikatInfoListe.Count - 1].Id, zertifikatsInfo.Id, StringComparison.OrdinalIgnoreCase) != 0)
						{
							continue;
						}

						zertifikatInfoListe[zertifikatInfoListe.Count - 1].Anzahl++;
						zertifikatInfoListe[i].Anzahl++;
					}
				}
			}

			ZertifikatInfo neuestesZertifikat = null;

			// First rule: start from a default entry whose Id also occurs elsewhere, then switch
			// to any other entry with the same Id whose end date is later. Example: a default
			// entry valid until one year and a sibling valid until a later year gives the sibling.
			for (var i = 0; i < zertifikatInfoListe.Count; i++)
			{
				var standardZertifikatsInfo = zertifikatInfoListe[i];

				// Entries with a unique Id, or ones not flagged as default, cannot start this
				// search.
				if ((standardZertifikatsInfo.Anzahl < 2) || !standardZertifikatsInfo.IstStandardZertifikat)
				{
					continue;
				}

				var standardZertifikatsDatum = standardZertifikatsInfo.ZertifikatGueltigBis;

				neuestesZertifikat = standardZertifikatsInfo;

				for (var j = 0; j < zertifikatInfoListe.Count; j++)
				{
					if (i == j)
					{
						continue;
					}

					var aktuelleZertifikatsInfo = zertifikatInfoListe[j];

					if (string.Compare(standardZertifikatsInfo.Id, aktuelleZertifikatsInfo.Id, StringComparison.OrdinalIgnoreCase) != 0)
					{
						continue;
					}

					if (aktuelleZertifikatsInfo.Anzahl < 2)
					{
						continue;
					}

					if (standardZertifikatsDatum >= aktuelleZertifikatsInfo.ZertifikatGueltigBis)
					{
						continue;
					}

					standardZertifikatsDatum = aktuelleZertifikatsInfo.ZertifikatGueltigBis;
					neuestesZertifikat = aktuelleZertifikatsInfo;
				}
			}

			// Second rule: an active entry. There is no break, so the last active entry in the
			// list wins.
			if (neuestesZertifikat == null)
			{
				foreach (var aktuelleZertifikatsInfo in zertifikatInfoListe)
				{
					if (aktuelleZertifikatsInfo.IstAktivesZertifikat)
					{
						neuestesZertifikat = aktuelleZertifikatsInfo;
					}
				}
			}

			// Third rule: the first entry with status Aktiv whose validity range contains the
			// current time. A missing start or end date makes the lifted comparison false, so such
			// an entry is skipped.
			if (neuestesZertifikat == null)
			{
				var heute = DateTime.Now;

				foreach (var zertifikatsInfo in zertifikatInfoListe)
				{
					if (zertifikatsInfo.ZertifikatsStatus != Crypt.ZertifikatsStatusEnum.Aktiv)
					{
						continue;
					}

					if (!(heute >= zertifikatsInfo.ZertifikatGueltigVon) || !(heute <= zertifikatsInfo.ZertifikatGueltigBis))
					{
						continue;
					}

					neuestesZertifikat = zertifikatsInfo;
					break;
				}
			}

			// Last rule: the first entry with a non-empty Id. If there is none, the markers are
			// left as they are.
			if (neuestesZertifikat == null)
			{
				foreach (var aktuelleZertifikatsInfo in zertifikatInfoListe)
				{
					if (string.IsNullOrEmpty(aktuelleZertifikatsInfo.Id))
					{
						continue;
					}

					neuestesZertifikat = aktuelleZertifikatsInfo;
					break;
				}
			}

			if (neuestesZertifikat != null)
			{
				int zertifikatsNummer;

				// The number comes from the directory path, and zero or a negative result counts
				// as a failure.
				if ((zertifikatsNummer = Helper.GetZertifikatsNummerVonPfadName(neuestesZertifikat.ZertifikatsVerzeichnis, out err)) <= 0)
				{
					err = _konfiguration.GetErr(Konfigurationsdatei, err);

					return false;
				}

				// Both markers are written with the same value, so the chosen certificate becomes
				// both active and default.
				if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", string.Format(StringHelper.FormatProvider, $"ZERT{zertifikatsNummer}"), out err))
				{
					err = _konfiguration.SetErr(Konfigurationsdatei, err);

					return false;
				}

				if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", string.Format(StringHelper.FormatProvider, $"ZERT{zertifikatsNummer}"), out err))
				{
					err = _konfiguration.SetErr(Konfigurationsdatei, err);

					return false;
				}
			}

			// Reloads the flags from the markers just written, so the in-memory list matches the
			// file.
			if (!ErmittleStandardZertifikat(out err))
			{
				return false;
			}

			if (!ErmittleAktivesZertifikat(out err))
			{
				return false;
			}


			return true;
		}

		#endregion

		#region Setze Standardzertifikat auf aktives Zertifikat

		/// <summary>
		/// Returns the default certificate's number and makes SELECTED equal to STANDARD. If
		/// STANDARD is empty, it is filled from SELECTED in upper case. If both are empty, the
		/// method succeeds with number 0 and writes nothing.
		/// </summary>
		private bool SetzeStandardAufAktivesZertifikat(out int zertifikatsNummer, out string err)
		{
			zertifikatsNummer = 0;

			var standardZertifikatStr = _konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err);

			if (!string.IsNullOrEmpty(err))
			{
				err = _konfiguration.GetErr(Konfigurationsdatei, err);

				return false;
			}

			if (string.IsNullOrEmpty(standardZertifikatStr))
			{
				standardZertifikatStr = _konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err);

				if (!string.IsNullOrEmpty(standardZertifikatStr))
				{
					if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", $"{standardZertifikatStr.ToUpper(CultureInfo.InvariantCulture)}", out err))
					{
						err = _konfiguration.SetErr(Konfigurationsdatei, err);

						return false;
					}
				}
				else
				{
					return true;
				}
			}

			// Both values are upper-cased before writing, so later case-insensitive comparisons
			// and the parse below see one form.
			if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", $"{standardZertifikatStr.ToUpper(CultureInfo.InvariantCulture)}", out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			// DEL_ZERT is stripped before ZERT; in the other order "DEL_ZERT3" would leave "DEL_3"
			// and the parse would fail. Example: "zert12" becomes "ZERT12", then "12", which gives
			// 12.
			if (!int.TryParse($"{standardZertifikatStr.ToUpperInvariant().Replace("DEL_ZERT", string.Empty).Replace("ZERT", string.Empty)}", out zertifikatsNummer))
			{
				err = string.Format(StringHelper.FormatProvider, @"Die Zertifikatsnummer des Standardzertifikats ""{0}"" kann nicht ermittelt werden!", standardZertifikatStr);

				return false;
			}

			// A parsed 0 is rejected because the return value 0 already stands for "no default
			// set".
			if (zertifikatsNummer == 0)
			{
				err = string.Format(StringHelper.FormatProvider, @"Die Zertifikatsnummer des Standardzertifikats ""{0}"" ist ""0""!", standardZertifikatStr);

				return false;
			}

			return true;
		}

		#endregion

		#region Zertifikatsinformation


		/// <summary>
		/// Working copy of one certificate's data for SetzeNeuestesZertifikat. Anzahl holds how
		/// many collected entries share the same Id.
		/// </summary>
		private class ZertifikatInfo
		{
			public string Id { get; set; }
			public long Anzahl { get; set; }
			public string ZertifikatsVerzeichnis { get; set; }
			public Crypt.ZertifikatsStatusEnum ZertifikatsStatus { get; set; }
			public DateTime? ZertifikatGueltigVon { get; set; }
			public DateTime? ZertifikatGueltigBis { get; set; }
			public bool IstAktivesZertifikat { get; set; }
			public bool IstStandardZertifikat { get; set; }
		}

		#endregion

		#region Zertifikatsliste ermitteln

		/// <summary>
		/// Clears the list and the counter first, so a reload never keeps old entries. A failure
		/// partway through leaves only the entries read so far.
		/// </summary>
		private bool GetZertifikatsListe(out string err)
		{
			var keyList = _konfiguration.GetAllChildrenFromParent(Konfigurationsdatei, "ZERTIFIKAT", out err);

			if (!string.IsNullOrEmpty(err))
			{
				return false;
			}

			ZertifikatsListe.Clear();
			AnzahlZertifikate = 0;
			// The prefix test also leaves out DEL_ZERT keys, because those begin with DEL_.
			var result = keyList.Where(key => key.StartsWith("ZERT", StringComparison.OrdinalIgnoreCase)).ToList();

			foreach (var item in result)
			{
				string zertifikatsVerzeichnis;

				try
				{
					// The key name itself is used as the subdirectory name under the same system
					// directory that Konfigurationsdatei uses.
					zertifikatsVerzeichnis = Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, $@"{item}");
				}
				catch (Exception e)
				{
					err = string.Format(StringHelper.FormatProvider, @"""{0}"" und ""{1}"" können nicht kombiniert werden! {2}", !string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, item, e.Message);

					return false;
				}

				string konfigurationsdatei;

				try
				{
					konfigurationsdatei = Path.Combine(zertifikatsVerzeichnis, "Zert.???");
				}
				catch (Exception e)
				{
					err = string.Format(StringHelper.FormatProvider, @"""{0}"" und ""{1}"" können nicht kombiniert werden! {2}", zertifikatsVerzeichnis, @"Zert.???", e.Message);

					return false;
				}

				// Directories that contain a Key or User subdirectory are skipped and never listed
				// or counted.
				if (Directory.Exists(Path.Combine(zertifikatsVerzeichnis, "Key")))
				{
					continue;
				}

				if (Directory.Exists(Path.Combine(zertifikatsVerzeichnis, "User")))
				{
					continue;
				}

				var zertifikat = new Zertifikat(_konfiguration)
				{
					VerzeichnisName = item,
					Icrypt = Icrypt,
					ProtokollVerzeichnis = ProtokollVerzeichnis,
					ProxyKonfiguration = ProxyKonfiguration
				};

				// One certificate that cannot be read stops the whole load, not just that entry.
				if (!zertifikat.GetZertifikat(konfigurationsdatei, out err))
				{
					return false;
				}

				if (!zertifikat.IstGeloescht)
				{
					AnzahlZertifikate++;
				}

				ZertifikatsListe.Add(zertifikat);
			}

			return true;
		}

		#endregion

		#region Setze aktives Zertifikat

		/// <summary>
		/// Writes SELECTED as ZERT{n} and then reloads everything, so the flags and counts reflect
		/// the change. The number is not checked against the list.
		/// </summary>
		public bool SetzeAktivesZertifikat(int zertifikatsNummer, out string err)
		{
			//Setze auf aktives Zertifkat
			if (_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", string.Format(StringHelper.FormatProvider, $"ZERT{zertifikatsNummer}"), out err))
			{
				return GetAlleZertifikate(out err);
			}
			
			err = _konfiguration.SetErr(Konfigurationsdatei, err);

			return false;
		}

		#endregion

		#region Setze Standardzertifikat

		/// <summary>
		/// Same as SetzeAktivesZertifikat, but for the STANDARD key.
		/// </summary>
		public bool SetzeStandardZertifikat(int zertifikatsNummer, out string err)
		{
			if (_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", string.Format(StringHelper.FormatProvider, $"ZERT{zertifikatsNummer}"), out err))
			{
				return GetAlleZertifikate(out err);
			}

			err = _konfiguration.SetErr(Konfigurationsdatei, err);

			return false;
		}

		#endregion

		#region Zertifikat entfernen

		/// <summary>
		/// Soft-deletes a certificate. The config key ZERT{n} is replaced by DEL_ZERT{n}, the
		/// directory is renamed to a sibling named Del_Zert{n}, markers pointing at it are removed,
		/// and a new active and default certificate is chosen.
		/// </summary>
		public bool EntferneZertifikat(Zertifikat zertifikat, out string err)
		{
			DirectoryInfo zertifikatsInfo;

			try
			{
				zertifikatsInfo = new DirectoryInfo($@"{zertifikat.ZertifikatsVerzeichnis}");
			}
			catch (Exception e)
			{

				err = string.Format(StringHelper.FormatProvider, @"Die Verzeichnisinformation des Verzeichnisses ""{0}"" kann nicht ermittelt werden! {1}", zertifikat.ZertifikatsVerzeichnis, e.Message);

				return false;
			}


			if (zertifikatsInfo.Parent == null)
			{
				err = string.Format(StringHelper.FormatProvider, @"Das übergeordnete Verzeichnis des Verzeichnisses ""{0}"" ist nicht vorhanden!", zertifikat.ZertifikatsVerzeichnis);

				return false;
			}

			zertifikatsInfo = zertifikatsInfo.Parent;

			// The new name sits beside the original directory, in the same parent.
			var neuerName = Path.Combine(zertifikatsInfo.FullName, string.Format(StringHelper.FormatProvider, @"Del_Zert{0}", zertifikat.ZertifikatsNummer));

			//Addiere Zertifikat zur gelöschten Liste
			if (!_konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(StringHelper.FormatProvider, $"ZERT{zertifikat.ZertifikatsNummer}"), out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(StringHelper.FormatProvider, $"DEL_ZERT{zertifikat.ZertifikatsNummer}"), $"{zertifikat.Bezeichnung}", out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			// An existing Del_Zert{n} directory would make Directory.Move throw, so it is removed
			// first.
			if (!Helper.DeleteDirectory(neuerName, true, out err))
			{
				if (!StelleZertifikatWiederHer(zertifikat, out err))
				{
					return false;
				}
			}

			try
			{
				Directory.Move($@"{zertifikat.ZertifikatsVerzeichnis}", $@"{neuerName}");
			}
			catch (Exception exception)
			{
				err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" kann nicht in ""{1}"" umbenannt werden! {2}", zertifikat.ZertifikatsVerzeichnis, neuerName, exception.Message);

				// The rollback error is appended to the move error instead of replacing it.
				StelleZertifikatWiederHer(zertifikat, out var err1);

				if (!string.IsNullOrEmpty(err1))
				{
					err = string.Format(StringHelper.FormatProvider, @"{0} {1}", err, err1);
				}

				return false;
			}

			// The flags come from the caller's object, so they reflect the state as of the last
			// load.
			if (zertifikat.IstStandardZertifikat)
			{
				if (!_konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err))
				{
					err = _konfiguration.SetErr(Konfigurationsdatei, err);

					return false;
				}
			}

			if (zertifikat.IstAktivesZertifikat)
			{
				if (!_konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err))
				{
					err = _konfiguration.SetErr(Konfigurationsdatei, err);

					return false;
				}
			}
			
			// After a reload, SetzeNeuestesZertifikat picks a replacement, because one or both
			// markers may have just been removed.
			if (GetAlleZertifikate(out err))
			{
				return SetzeNeuestesZertifikat(ZertifikatsListe, out err);
			}
			
			return false;
		}

		/// <summary>
		/// Reverses the first two configuration steps of EntferneZertifikat: DEL_ZERT{n} is removed
		/// and ZERT{n} is written again with the description. The directory is not touched.
		/// </summary>
		private bool StelleZertifikatWiederHer(Zertifikat zertifikat, out string err)
		{
			if (!_konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(StringHelper.FormatProvider, $"DEL_ZERT{zertifikat.ZertifikatsNummer}"), out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(StringHelper.FormatProvider, $"ZERT{zertifikat.ZertifikatsNummer}"), $"{zertifikat.Bezeichnung}", out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			return true;
		}

		#endregion

		#region Setze Zertifikat

		/// <summary>
		/// Registers a certificate directory: the description and the encrypted question and answer
		/// go into both the shared file and the certificate's own file. SELECTED and STANDARD are
		/// filled only while empty, so the first certificate registered becomes both. The in-memory
		/// list is not reloaded.
		/// </summary>
		public bool SetzeZertifikat(string zertifikatsVerzeichnis, string bezeichnung, VerschlWort sicherheitsfrage, VerschlWort sicherheitsantwort, out string err)
		{
			if (sicherheitsfrage == null)
			{
				err = "Die Sicherheitsfrage wurde nicht angegeben!";

				return false;
			}

			if (sicherheitsantwort == null)
			{
				err = "Die Sicherheitsantwort wurde nicht angegeben!";

				return false;
			}

			// Failure is judged by err, not by the returned number.
			var zertifikatsNummer = Helper.GetZertifikatsNummerVonPfadName(zertifikatsVerzeichnis, out err);

			if (!string.IsNullOrEmpty(err))
			{
				return false;
			}

			if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(StringHelper.FormatProvider, $"ZERT{zertifikatsNummer}"), bezeichnung, out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "SECURE", string.Format(StringHelper.FormatProvider, $"QUESTION{zertifikatsNummer}"), sicherheitsfrage.Verschluesselt, out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "SECURE", string.Format(StringHelper.FormatProvider, $"ANSWER{zertifikatsNummer}"), sicherheitsantwort.Verschluesselt, out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			var standardZertifikat = _konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err);

			if (!string.IsNullOrEmpty(err))
			{
				err = _konfiguration.GetErr(Konfigurationsdatei, err);

				return false;
			}

			if (string.IsNullOrEmpty(standardZertifikat))
			{
				if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", string.Format(StringHelper.FormatProvider, $"ZERT{zertifikatsNummer}"), out err))
				{
					err = _konfiguration.SetErr(Konfigurationsdatei, err);

					return false;
				}
			}

			standardZertifikat = _konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err);

			if (!string.IsNullOrEmpty(err))
			{
				err = _konfiguration.GetErr(Konfigurationsdatei, err);

				return false;
			}

			if (string.IsNullOrEmpty(standardZertifikat))
			{
				if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", string.Format(StringHelper.FormatProvider, $"ZERT{zertifikatsNummer}"), out err))
				{
					err = _konfiguration.SetErr(Konfigurationsdatei, err);

					return false;
				}
			}

			Zertifikat zertifikat;

			try
			{
				// This object is only used to build the path of the certificate's own
				// configuration file.
				zertifikat = new Zertifikat(_konfiguration)
				{
					Konfigurationsdatei = Path.Combine(zertifikatsVerzeichnis, "Zert.???"),
					ProxyKonfiguration = ProxyKonfiguration
				};
			}
			catch (Exception e)
			{
				err = string.Format(StringHelper.FormatProvider, @"Das Zertifikat kan nicht gespeichert werden! {0}", e.Message);

				return false;
			}

			// The certificate's own file stores the same values under unnumbered keys.
			if (!_konfiguration.SchreibeWert(zertifikat.Konfigurationsdatei, "INFO", "BEZEICHNUNG", bezeichnung, out err))
			{
				err = _konfiguration.SetErr(zertifikat.Konfigurationsdatei, err);

				return false;
			}

			if (!_konfiguration.SchreibeWert(zertifikat.Konfigurationsdatei, "SECURE", "QUESTION", sicherheitsfrage.Verschluesselt, out err))
			{
				err = _konfiguration.SetErr(zertifikat.Konfigurationsdatei, err);

				return false;
			}

			if (!_konfiguration.SchreibeWert(zertifikat.Konfigurationsdatei, "SECURE", "ANSWER", sicherheitsantwort.Verschluesselt, out err))
			{
				err = _konfiguration.SetErr(zertifikat.Konfigurationsdatei, err);

				return false;
			}

			return true;
		}

		#endregion

		#region Zertifikat löschen

		/// <summary>
		/// Only configuration entries and the in-memory list change here; no directory is touched
		/// and AnzahlZertifikate is not adjusted.
		/// </summary>
		public bool LoescheZertifikat(string zertifikatsVerzeichnis, out string err)
		{
			var zertifikatsNummer = Helper.GetZertifikatsNummerVonPfadName(zertifikatsVerzeichnis, out err);

			if (!string.IsNullOrEmpty(err))
			{
				return false;
			}

			if (!_konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(StringHelper.FormatProvider, $"ZERT{zertifikatsNummer}"), out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			if (!_konfiguration.LoescheWert(Konfigurationsdatei, "SECURE", string.Format(StringHelper.FormatProvider, $"QUESTION{zertifikatsNummer}"), out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			if (!_konfiguration.LoescheWert(Konfigurationsdatei, "SECURE", string.Format(StringHelper.FormatProvider, $"ANSWER{zertifikatsNummer}"), out err))
			{
				err = _konfiguration.SetErr(Konfigurationsdatei, err);

				return false;
			}

			var standardZertifikat = _konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err);

			if (!string.IsNullOrEmpty(err))
			{
				err = _konfiguration.GetErr(Konfigurationsdatei, err);

				return false;
			}

			// A marker is removed only if it names exactly this certificate, ignoring case.
			if (!string.IsNullOrEmpty(standardZertifikat) && (string.Compare(standardZertifikat, string.Format(StringHelper.FormatProvider, $"ZERT{zertifikatsNummer}"), StringComparison.OrdinalIgnoreCase) == 0))
			{
				if (!_konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err))
				{
					err = _konfiguration.SetErr(Konfigurationsdatei, err);

					return false;
				}
			}

			standardZertifikat = _konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err);

			if (!string.IsNullOrEmpty(err))
			{
				err = _konfiguration.GetErr(Konfigurationsdatei, err);

				return false;
			}

			if (!string.IsNullOrEmpty(standardZertifikat) && (string.Compare(standardZertifikat, string.Format(StringHelper.FormatProvider, $"ZERT{zertifikatsNummer}"), StringComparison.OrdinalIgnoreCase) == 0))
			{
				if (!_konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err))
				{
					err = _konfiguration.SetErr(Konfigurationsdatei, err);

					return false;
				}
			}

			// Removes the first entry with this number. The break is required, because changing a
			// List during foreach makes the next iteration throw.
			foreach (var zertifikat in ZertifikatsListe)
			{
				if (zertifikat.ZertifikatsNummer != zertifikatsNummer)
				{
					continue;
				}

				ZertifikatsListe.Remove(zertifikat);

				break;
			}

			return true;
		}

		#endregion

		#endregion

		#region Private

		#region Member

		/// <summary>
		/// The single reader and writer that all methods use for the shared file and for each
		/// certificate's file.
		/// </summary>
		private readonly Konfiguration _konfiguration;

		#endregion

		#endregion
	}
}
