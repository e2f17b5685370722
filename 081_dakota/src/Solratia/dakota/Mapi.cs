using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Solratia.dakota.MAPIEx;
using Solratia.dakota.UebertragungCore;
using Solratia.dakota.Konstanten;

namespace Solratia.dakota
{
	/// <summary>
	/// Stellt die Mapi-Übertragung von Dateien über ein E-Mail-Programm bereit.
	/// </summary>
	public class Mapi
	{
		/// <summary>
		/// Einstellungen für Mapi.
		/// </summary>
		[Serializable]
		public class MapiEinstellungen : ICloneable
		{
			/// <summary>
			/// Setzt oder gibt den E-Mail-Client zurück.
			/// </summary>
			public string EmailClient { get; set; }

			/// <summary>
			/// Erzeugt eine Kopie der Einstellungen.
			/// </summary>
			/// <returns>Geklonte Instanz des Objektes</returns>
			public object Clone() => MemberwiseClone();
		}

		/// <summary>
		/// Kommunikationsdaten.
		/// </summary>
		[Serializable]
		public class MapiKommunikation : ICloneable
		{
			/// <summary>
			/// Setzt oder gibt den Wert zurück, ob die Mapi-Kommunikation in einem Thread läuft.
			/// </summary>
			public bool IstInThread { get; set; }

			/// <summary>
			/// Setzt oder gibt die E-Mail-Adresse des Absenders zurück.
			/// </summary>
			public EmailAdresse AbsenderEmailAdresse { get; set; }

			/// <summary>
			/// Setzt oder gibt die E-Mail-Adresse des Empfängers zurück.
			/// </summary>
			public EmailAdresse EmpfaengerEmailAdresse { get; set; }

			/// <summary>
			/// Setzt oder gibt die Liste der Blindkopienempfänger zurück.
			/// </summary>
			public List<EmailAdresse> BlindkopienEmpfaenger { get; set; }

			/// <summary>
			/// Setzt oder gibt die zu versendende E-Mail zurück.
			/// </summary>
			public Email Email { get; set; }

			/// <summary>
			/// Erzeugt eine Kopie der Kommunikationsdaten.
			/// </summary>
			/// <returns>Geklonte Instanz des Objektes</returns>
			public object Clone() => MemberwiseClone();
		}

		/// <summary>
		/// Einstellungen für Mapi.
		/// </summary>
		public MapiEinstellungen Einstellungen { get; set; }

		/// <summary>
		/// Zu verwendende Kommunikation.
		/// </summary>
		public MapiKommunikation Kommunikation { get; set; }

		/// <summary>
		/// Erzeugt eine Instanz der Klasse.
		/// </summary>
		public Mapi()
		{
			Einstellungen = new MapiEinstellungen();
			// Every member is pre-filled so that SendeEmail and ParameterGueltig can dereference
			// them without null checks. A caller who replaces them with null gets a
			// NullReferenceException rather than an error message.
			Kommunikation = new MapiKommunikation
			{
				AbsenderEmailAdresse = new EmailAdresse(),
				EmpfaengerEmailAdresse = new EmailAdresse(),
				BlindkopienEmpfaenger = new List<EmailAdresse>(),
				Email = new Email
				{
					Betreff = string.Empty,
					Nachrichtentext = string.Empty,
					Dateianlagen = new List<string>()
				}
			};
		}

		/// <summary>
		/// Ermittelt das Standardprofil des E-Mail-Paketes.
		/// </summary>
		/// <param name="err">Fehlermeldung</param>
		/// <returns>Standardprofil oder leer, wenn kein Standardprofil eingestellt ist</returns>
		private static string GetProfileName(out string err)
		{
			List<string> regkeyValues = new List<string>
			{
				"Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows Messaging Subsystem\\Profiles",
				"Software\\Microsoft\\Windows Messaging Subsystem\\Profiles"
			};
			// Adds the Outlook keys for Office versions 8.0 through 30.0, giving 23 keys after the
			// two Messaging Subsystem keys.
			for (int i = 8; i <= 30; i++)
			{
				regkeyValues.Add(string.Format(DakotaConstant.FormatProvider, "Software\\Microsoft\\Office\\{0}.0\\Outlook", i));
			}

			string result = string.Empty;
			err = string.Empty;
			// Every key is checked without breaking, so the last key that has a DefaultProfile
			// wins and any Office version key overrides the Messaging Subsystem keys. A registry
			// error on one key only sets err, and the loop goes on with the next key.
			foreach (string s1 in regkeyValues)
			{
				try
				{
					using (RegistryKey key1 = Registry.CurrentUser.OpenSubKey(s1, RegistryKeyPermissionCheck.ReadSubTree))
					{
						// Name des Standardprofil ermitteln
						if (key1?.GetValue("DefaultProfile") != null)
						{
							result = key1.GetValue("DefaultProfile").ToString();
						}
					}
				}
				catch (Exception ex)
				{
					err = string.Format(DakotaConstant.FormatProvider, "Das Standardprofil des E-Mail-Standardprogramms kann nicht ermittelt werden! {0}", ex);
				}
			}
			// Returns an empty string when no key has a DefaultProfile. That alone is not an
			// error, and the empty name is still passed to Login.
			return result;
		}

		/// <summary>
		/// Sendet eine Email über das Mapi-Protokoll.
		/// </summary>
		/// <param name="err">Fehlermeldung</param>
		/// <returns>True = Email Erfolgreich gesendet ansonsten False</returns>
		public bool SendeEmail(out string err)
		{
			// The checks run before MAPI is initialised, so a missing recipient or attachment
			// never opens a MAPI session.
			if (!ParameterGueltig(out err))
			{
				return false;
			}

			// Standardprofil ermitteln
			string defaultProfile = GetProfileName(out err);

			// A registry error aborts sending even when another key supplied a profile name,
			// because err stays set once written.
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Mapi-Schnittstelle korrekt instanziert?
			if (!MapiInitialisiert(defaultProfile, Kommunikation.IstInThread, out NetMAPI mapi, out err))
			{
				// mapi is still null when Init or the constructor failed, so this call does
				// nothing in those cases. Later failures have already been cleaned up inside
				// MapiInitialisiert, so a second cleanup runs only when mapi was set.
				MapiCleanup(mapi);
				return false;
			}

			using (MAPIMessage mapiMessage = new MAPIMessage())
			{
				try
				{
					// When Create returns false, nothing is sent and the method returns the German
					// error text in err.
					if (mapiMessage.Create(mapi, MAPIMessage.Importance.MAPI_IMPORTANCE_NORMAL, true))
					{
						// Absender
						if (!string.IsNullOrWhiteSpace(Kommunikation.AbsenderEmailAdresse.Adresse))
						{
							mapiMessage.SetSender(string.Empty, Kommunikation.AbsenderEmailAdresse.Adresse);
						}

						// Empfänger
						mapiMessage.AddRecipient(Kommunikation.EmpfaengerEmailAdresse.Adresse, MAPIMessage.RecipientType.MAPI_TO);

						// Blindkopienempfänger
						foreach (EmailAdresse emailAdresse in Kommunikation.BlindkopienEmpfaenger)
						{
							mapiMessage.AddRecipient(emailAdresse.Adresse, MAPIMessage.RecipientType.MAPI_BCC);
						}

						// Betreff
						mapiMessage.SetSubject(Kommunikation.Email.Betreff);

						// Body
						mapiMessage.SetBody(Kommunikation.Email.Nachrichtentext);

						// Dateien zufügen
						foreach (string dateiname in Kommunikation.Email.Dateianlagen)
						{
							mapiMessage.AddAttachment(dateiname);
						}

						// Nachricht absenden
						mapiMessage.Send();
						// The message is disposed explicitly here and again by the using block, so
						// its Dispose must tolerate being called twice.
						mapiMessage.Dispose();
					}
					else
					{
						err = "Die E-Mail kann nicht erzeugt werden!";
						MapiCleanup(mapi);
						return false;
					}
				}
				catch (Exception ex)
				{
					err = string.Format(DakotaConstant.FormatProvider, "Die E-Mail kann nicht versandt werden! {0}", ex);
					MapiCleanup(mapi);
					return false;
				}
			}

			// Only reached on success; every failure path returns after its own cleanup.
			MapiCleanup(mapi);

			return true;
		}

		/// <summary>
		/// Prüft die Mapi Schnittstelle auf Korrektheit und das ein Standardprofil hinterlegt ist.
		/// </summary>
		/// <param name="defaultProfile">Name des E-Mail-Programm-Standardprofils</param>
		/// <param name="istInThread">Zeigt an, ob die Kommunikation in einem Thread läuft</param>
		/// <param name="mapi">Instanz von MAPI</param>
		/// <param name="err">Fehlermeldung</param>
		/// <returns>True = Mapi ist korrekt instanziert ansonsten False</returns>
		private static bool MapiInitialisiert(string defaultProfile, bool istInThread, out NetMAPI mapi, out string err)
		{
			err = string.Empty;
			mapi = null;

			// When Init fails, mapi stays null and there is nothing to log out or terminate.
			if (!NetMAPI.Init(false, istInThread))
			{
				err = "Die MAPI-Schnittstelle kann nicht initialisiert werden!";
				return false;
			}

			// Instanz aus der NetMapi.dll holen
			try
			{
				mapi = new NetMAPI();
			}
			catch (Exception ex)
			{
				err = string.Format(DakotaConstant.FormatProvider, "Die MAPI-Schnittstelle kann nicht initialisiert werden! {0}", ex.Message);
				// mapi is still null here if the constructor threw, so this cleanup does nothing
				// and Term is not called after a successful Init.
				MapiCleanup(mapi);
				return false;
			}

			try
			{
				if (!mapi.Login(defaultProfile))
				{
					err = "Die Anmeldung ist nicht möglich!";
					MapiCleanup(mapi);
					return false;
				}
			}
			catch (Exception ex)
			{
				err = string.Format(DakotaConstant.FormatProvider, "Die Anmeldung ist nicht möglich! {0}", ex.Message);
				MapiCleanup(mapi);
				return false;
			}

			try
			{
				if (!mapi.OpenMessageStore())
				{
					err = "Der Nachrichtenspeicher kann nicht geöffnet werden!";
					MapiCleanup(mapi);
					return false;
				}
			}
			catch (Exception ex)
			{
				err = string.Format(DakotaConstant.FormatProvider, "Der Nachrichtenspeicher kann nicht geöffnet werden! {0}", ex.Message);
				MapiCleanup(mapi);
				return false;
			}

			try
			{
				if (!mapi.OpenOutbox())
				{
					err = "Der Postausgang kann nicht geöffnet werden!";
					MapiCleanup(mapi);
					return false;
				}
			}
			catch (Exception ex)
			{
				err = string.Format(DakotaConstant.FormatProvider, "Der Postausgang kann nicht geöffnet werden! {0}", ex.Message);
				MapiCleanup(mapi);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Beendet die MAPI-Kommunikation.
		/// </summary>
		/// <param name="mapi">Instanz.</param>
		private static void MapiCleanup(NetMAPI mapi)
		{
			if (mapi == null)
			{
				return;
			}

			// Logout runs before Term so the session ends while the MAPI subsystem is still
			// initialised.
			mapi.Logout();
			NetMAPI.Term();
		}

		/// <summary>
		/// Prüft die Existenz der Parameter.
		/// </summary>
		/// <param name="err">Fehlermeldung</param>
		/// <returns>True = Parameter zum verschicken sind in Ordnung, ansonsten False</returns>
		private bool ParameterGueltig(out string err)
		{
			err = string.Empty;

			// Empfängeradresse nicht leer?
			if (string.IsNullOrWhiteSpace(Kommunikation.EmpfaengerEmailAdresse.Adresse))
			{
				err = "Die E-Mail-Adresse des Empfängers wurde nicht angegeben!";
				return false;
			}

			// Existenz den angehängten Dateien prüfen
			foreach (string dateiname in Kommunikation.Email.Dateianlagen)
			{
				// Only checks existence at validation time; a file removed before AddAttachment
				// surfaces as the send exception instead. The first missing file stops the check
				// and is the one named in the message.
				if (!File.Exists(dateiname))
				{
					err = string.Format(DakotaConstant.FormatProvider, "Die Dateianlage \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", dateiname);
					return false;
				}
			}

			return true;
		}
	}
}
