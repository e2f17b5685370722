/*
 * Reads the default settings file and fills the trust centre, test e-mail and option properties.
 * GetDefault resolves the file name through SetConfigurationFile and stores it in
 * Konfigurationsdatei. It then reads the TRUSTCENTER, VERSAND and OPTIONEN values in a fixed
 * order, stopping at the first error after wrapping it with GetErr. SetTrustCenterNamen reads the
 * stored file name, so it only works after GetDefault has set it. Each of its runs appends entries
 * to TrustCenterEintraege.
 */
using System;
using System.Collections.Generic;

namespace Solratia.dakota
{
	/// <summary>
	/// Liest die Defaultwerte aus der Konfigurationsdatei
	/// </summary>
	public class DefaultWerte : KonfigurationBase
	{
		/// <summary>Property für eine Instanz der Klasse <see cref="Konfiguration">Konfiguration</see></summary>
		private readonly Konfiguration konfiguration;

		/// <summary>
		/// Liste der Trust-Center-Eintraege
		/// </summary>
		public List<TrustCenterEintrag> TrustCenterEintraege { get; }

		/// <summary>
		/// Ende der alternativen Versendung per E-Mail
		/// </summary>
		public DateTime? AlternativeVersandartPerEmailBis { get; set; }

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="konfiguration"></param>
		public DefaultWerte(Konfiguration konfiguration)
		{
			this.konfiguration = konfiguration;
			this.TrustCenter = new TrustCenter();
			this.TestEmailAdresse = new EmailAdresse();
			this.TrustCenterEintraege = new List<TrustCenterEintrag>();
		}

		/// <summary>
		/// Property für den konstruierten Dateinamen
		/// </summary>
		private string Konfigurationsdatei { get; set; }

		/// <summary>
		/// Die Defaulteinträge des TrustCenters
		/// </summary>
		public TrustCenter TrustCenter { get; }

		/// <summary>
		/// Die Test-Email Adresse
		/// </summary>
		public EmailAdresse TestEmailAdresse { get; }

		/// <summary>
		/// Maximale Anzahl der Zertifikate
		/// </summary>
		public int MaximaleAnzahlZertifikate { get; private set; }

		/// <summary>
		/// Startdatum der symmetrischen Verschlüsselung
		/// </summary>
		public DateTime? StartAesVerschluessung { get; private set; }

		/// <summary>
		/// Rücklieferung der Dateiinhalt der Konfungurationsdatei
		/// </summary>
		/// <param name="datei">Der Dateiname</param>
		/// <param name="err">Fehlerrückmeldung</param>
		/// <returns>true = alles Ok, false = Fehler aufgetreten</returns>
		public bool GetDefault(string datei, out string err)
		{
			// Passes the name resolved by an earlier call, which is null before the first
			// successful call, alongside datei. The name actually used comes back in
			// tmpKonfigurationsdatei.
			if (!this.SetConfigurationFile(this.konfiguration, datei ,this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var tmpKonfigurationsdatei, out err))
			{
				return false;
			}
			
			// Stored so that every later read, including those in SetTrustCenterNamen, goes to the
			// same resolved file.
			this.Konfigurationsdatei = tmpKonfigurationsdatei;

			// AIK
			this.TrustCenter.Id = this.konfiguration.LeseWert(this.Konfigurationsdatei, "TRUSTCENTER", "AIK", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
				return false;
			}
			
			// EMAIL
			this.TrustCenter.EmailAdresse.Adresse = this.konfiguration.LeseWert(this.Konfigurationsdatei, "TRUSTCENTER", "EMAIL", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
				return false;
			}

			// This call has to come after the file name is stored, because SetTrustCenterNamen
			// reads this.Konfigurationsdatei instead of taking a parameter.
			if (!this.SetTrustCenterNamen(out err))
			{
				err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
				return false;
			}

			// TestEmail
			this.TestEmailAdresse.Adresse = this.konfiguration.LeseWert(this.Konfigurationsdatei, "VERSAND", "TESTEMAIL", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
				return false;
			}

			// MaximaleAnzahlZertifikate
			string maxCertCntValue = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "MAXCERTCNT", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
				return false;
			}
			// MAXCERTCNT is first read as text so that a missing or blank value can be told apart
			// from a number. Only a non-blank value is parsed as an int.
			if (!string.IsNullOrWhiteSpace(maxCertCntValue))
			{
				this.MaximaleAnzahlZertifikate = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "MAXCERTCNT", out err);
				if (!string.IsNullOrWhiteSpace(err))
				{
					err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
					return false;
				}
				
				// Sets a lower bound of two certificates. For example, 0 or 1 becomes 2, while 5
				// stays 5.
				if (this.MaximaleAnzahlZertifikate < 2)
				{
					this.MaximaleAnzahlZertifikate = 2;
				}
			}
			else
			{
				// A missing or blank MAXCERTCNT means no limit, which is represented by
				// int.MaxValue.
				this.MaximaleAnzahlZertifikate = int.MaxValue;
			}

			// Startdatum der symmetrischen Verschlüsselung (StartAES)
			this.StartAesVerschluessung = this.konfiguration.LeseWertDateTime(this.Konfigurationsdatei, "OPTIONEN", "STARTAES", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
				return false;
			}

			// AlternativeVersandartPerEmailBis
			string wert = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "ALTERNATIVEVERSANDARTPEREMAILBIS", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
				return false;
			}
			// The date is parsed only when the text is not blank. Otherwise the property keeps its
			// current value, which is null on a new instance.
			if (!string.IsNullOrWhiteSpace(wert))
			{
				this.AlternativeVersandartPerEmailBis = this.konfiguration.LeseWertDateTime(this.Konfigurationsdatei, "OPTIONEN", "ALTERNATIVEVERSANDARTPEREMAILBIS", out err);
				if (!string.IsNullOrWhiteSpace(err))
				{
					err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Lesen der TrustCenter-Namen
		/// </summary>
		/// <param name="err">Rückmeldung bei Fehler</param>
		/// <returns></returns>
		private bool SetTrustCenterNamen(out string err)
		{
			// Section 'TRUSTCENTER' einlesen
			var tcValues = this.konfiguration.GetAllChildrenFromParent(this.Konfigurationsdatei, "TRUSTCENTER", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Each key in the TRUSTCENTER section is tested against every encryption type except
			// DakotaEdifact and Unknown. A key whose name starts with more than one type prefix
			// produces one entry per match.
			foreach (string key in tcValues)
			{
				foreach (Crypt.EncryptionType type in Enum.GetValues(typeof(Crypt.EncryptionType)))
				{
					if(type == Crypt.EncryptionType.DakotaEdifact || type == Crypt.EncryptionType.Unknown)
					{
						continue;
					}

					Crypt crypt = new Crypt();
					var sectionAnfang = crypt.GetVerschluesselungsverfahrenText(type, out err);
					if (!string.IsNullOrWhiteSpace(err))
					{
						return false;
					}

					// A key matches when it starts with the type's section text and contains
					// "_NAME" anywhere in it. For a prefix P, both "P_NAME" and "P_NAME2" match.
					if (key.StartsWith(sectionAnfang, StringComparison.OrdinalIgnoreCase) && key.IndexOf("_NAME", StringComparison.OrdinalIgnoreCase) >= 0)
					{
						var trustCenterName = this.konfiguration.LeseWert(this.Konfigurationsdatei, "TRUSTCENTER", key, out err);
						if (!string.IsNullOrWhiteSpace(err))
						{
							return false;
						}
						// Verschlüsselungsverfahren je nach entsprechender Section
						var verschluesselungsverfahren = crypt.GetVerschluesselungsverfahrenEnum(sectionAnfang, out err);
						
						// Befüllen des TrustCenterEintrag-Objektes mit den entsprechenden Daten
						var trustCenterEintrag = new TrustCenterEintrag(verschluesselungsverfahren, trustCenterName);
						// This checks the error from GetVerschluesselungsverfahrenEnum. The entry
						// is already built at this point, but it is only added to the list if that
						// call succeeded.
						if (!string.IsNullOrWhiteSpace(err))
						{
							return false;
						}
						// Only keys ending in "_NAME" are flagged. For a prefix P, "P_NAME" gives
						// true and "P_NAME2" gives false.
						trustCenterEintrag.TrustCenterNameFuerZertifizierungAntrag = key.EndsWith("_NAME", StringComparison.OrdinalIgnoreCase);
						this.TrustCenterEintraege.Add(trustCenterEintrag);
					}
				}
			}
			return true;
		}
	}
}
