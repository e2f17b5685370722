namespace Solratia.dakota {

	using System;
	using System.Collections.Generic;
	using Microsoft.Win32;
	using System.Security.AccessControl;

	/// <summary>
	/// Klasse für die Übertragung und Konvertierung.
	/// </summary>
	public class UebertragungCore {
		/// <summary>
		/// Read once in the constructor; both proxy methods do nothing while this is false, so they
		/// only ever switch a proxy that was enabled when this instance was created.
		/// </summary>
		private readonly bool proxyIstStandardMaessigAktiviert;

		/// <summary>
		/// Dieser Konstruktor legt einige benötigte Werte fest.
		/// </summary>
		public UebertragungCore() {
			proxyIstStandardMaessigAktiviert = false;
			try {
				using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings")) {
					if (reg?.GetValue("ProxyEnable") != null) {
						// A ProxyEnable value that is not a DWORD makes the int cast throw, which
						// the empty catch swallows, leaving the flag false.
						proxyIstStandardMaessigAktiviert = (int)reg.GetValue("ProxyEnable", 1) == 1;
					}
				}
			} catch {
				// Ignoriert, wenn das Auslesen fehlschlägt.
			}
		}

		/// <summary>
		/// Art der Übertragung.
		/// </summary>
		public enum TransmissionType {
			/// <summary>
			/// smpt wird verwendet.
			/// </summary>
			Smtp = 0,
			/// <summary>
			/// outlook wird verwendet.
			/// </summary>
			Mapi = 1,
			/// <summary>
			/// es wird in ein Verzeichnis geschrieben.
			/// </summary>
			VerzeichnisAusgabe = 2,
			/// <summary>
			/// Kommunikationsserver über HTTPS.
			/// </summary>
			Http = 4,
			/// <summary>
			/// Fehlerfall!
			/// </summary>
			Unbekannt = 5,
			/// <summary>
			/// Komm-Server mit SOAP/MTOM
			/// </summary>
			Mtom = 6,
			/// <summary>
			/// Komm-Server mit Synchron-Schnittstelle
			/// </summary>
			Synchron = 7
		}

		/// <summary>
		/// Liefert die Bezeichnung der Übertragungsart.
		/// </summary>
		/// <param name="uebertragungsArt">Aktuelle Uebertragungsart</param>
		/// <returns>gibt den string zurück, der im Aufruf richtig gesetzt wird.</returns>
		public string UebertragungsartBezeichnung(TransmissionType uebertragungsArt) {
			switch (uebertragungsArt) {
				case TransmissionType.Smtp:
					return "dakota E-Mail";
				case TransmissionType.Mapi:
					return "E-Mail-Standardprogramm";
				case TransmissionType.VerzeichnisAusgabe:
					return "Verzeichnisausgabe";
				case TransmissionType.Http:
					return "Kommunikationsserver";
				case TransmissionType.Mtom:
					return "Kommunikationsserver (SOAP/MTOM)";
				case TransmissionType.Synchron:
					return "Kommunikationsserver (Synchronschnittstelle)";
				// Covers Unbekannt and any undefined number cast to the enum, such as 3.
				default:
					return "Unbekannt";
			}
		}

		/// <summary>
		/// Liefert die Kurzbezeichnung der Übertragungsart.
		/// </summary>
		/// <param name="uebertragungsArt">Aktuelle Uebertragungsart</param>
		/// <returns>gibt den string zurück, der im Aufruf richtig gesetzt wird.</returns>
		public string UebertragungsartKurzBezeichnung(TransmissionType uebertragungsArt) {
			switch (uebertragungsArt) {
				case TransmissionType.Smtp:
					return "SMTP";
				case TransmissionType.Mapi:
					return "E-Mail";
				case TransmissionType.VerzeichnisAusgabe:
					return "Verzeichnis";
				case TransmissionType.Http:
					return "HTTPS";
				case TransmissionType.Mtom:
					return "SOAP/MTOM";
				case TransmissionType.Synchron:
					return "Synchron";
				default:
					return "Unbekannt";
			}
		}


		#region Proxy-Aktivierung im Windows

		/// <summary>
		/// Aktiviert den Proxy.
		/// </summary>
		/// <param name="err">gibt Fehler aus</param>
		public void ProxyAktivieren(out string err) {
			err = string.Empty;
			// Never enables a proxy that was off at construction, so a user's own setting stays as
			// it was.
			if (proxyIstStandardMaessigAktiviert == false) {
				return;
			}

			try {
				// The key is opened writable; it is null if the key does not exist, so the null
				// check skips the write.
				using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.QueryValues | RegistryRights.ReadPermissions | RegistryRights.SetValue)) {
					if (reg?.GetValue("ProxyEnable") != null) {
						if ((int)reg.GetValue("ProxyEnable", 1) != 1) {
							// Writes only when the value differs, so an already enabled proxy is
							// left untouched.
							reg.SetValue("ProxyEnable", 1, RegistryValueKind.DWord);
						}
					}
				}
			} catch (Exception ex) {
				err = string.Format(DakotaConstant.FormatProvider, "Der Proxyserver kann nicht aktiviert werden! {0}", ex);
			}
		}

		/// <summary>
		/// Deaktiviert den Proxy.
		/// </summary>
		/// <param name="err">gibt Fehler aus</param>
		public bool ProxyDeaktivieren(out string err) {
			err = string.Empty;
			// Nothing to undo, so this counts as success.
			if (proxyIstStandardMaessigAktiviert == false) {
				return true;
			}

			try {
				using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.QueryValues | RegistryRights.ReadPermissions | RegistryRights.SetValue)) {
					if (reg?.GetValue("ProxyEnable") != null) {
						if ((int)reg.GetValue("ProxyEnable", 0) != 0) {
							reg.SetValue("ProxyEnable", 0, RegistryValueKind.DWord);
						}
						// True whenever the value exists, whether or not a write was needed.
						return true;
					}
				}
			} catch (Exception ex) {
				err = string.Format(DakotaConstant.FormatProvider, "Der Proxyserver kann nicht deaktiviert werden! {0}", ex);
			}
			// Reached when the key or the ProxyEnable value is missing, with err left empty, or
			// after an exception, with err set.
			return false;
		}

		#endregion

		#region Email

		/// <summary>
		/// Datencontainer für eine E-Mail.
		/// </summary>
		[Serializable()]
		public class Email {
			/// <summary>
			/// Konstruktor, zur Initialisierung der Werte.
			/// </summary>
			public Email() {
				// Starts empty so callers can add attachments at once; the public setter can still
				// replace it, including with null.
				Dateianlagen = new List<string>();
			}

			/// <summary>
			/// Gibt den Eintrag für Betreff wieder.
			/// </summary>
			public string Betreff {
				get;
				set;
			}
			/// <summary>
			/// Gibt den eigentlichen Nachrichtentext wieder.
			/// </summary>
			public string Nachrichtentext {
				get;
				set;
			}
			/// <summary>
			/// Liste der Anlagen.
			/// </summary>
			public List<string> Dateianlagen {
				get;
				set;
			}
		}

		#endregion

		#region Benutzer + verschlüsseltes Passwort

		/// <summary>
		/// Diese Klasse dient als Datencontainer für die SMTP-Übertragung.
		/// </summary>
		[Serializable()]
		public class Benutzer {
			/// <summary>
			/// Konstruktor, um das Kennwort zu initialisieren.
			/// </summary>
			public Benutzer() {
				// The private setter keeps this instance for the object's lifetime.
				Kennwort = new VerschlWort();
			}

			/// <summary>
			/// Gibt den Benutzernamen für den SMTP-Server wieder.
			/// </summary>
			public string Benutzername {
				get;
				set;
			}
			/// <summary>
			/// Verschlüsseltes Passwort für den Benutzer.
			/// Nicht manuell verwenden und diese Instanz nicht verändern.
			/// </summary>
			public VerschlWort Kennwort {
				get;
				private set;
			}
		}

		#endregion
	}
}
