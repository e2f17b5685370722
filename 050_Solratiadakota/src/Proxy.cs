/*
 * Holds the proxy settings for an outgoing connection and turns its enums into combo-box lists and
 * protocol strings. A new instance starts with no proxy type, automatic authentication, the proxy
 * not deactivated, and fresh credential and server objects. The list methods walk the enum values
 * and pair each enum name, as Key, with a display text, as Value. Clone copies only the top-level
 * fields, so any reference-typed members are shared between the original and the copy.
 */
using System;
using System.Collections.Generic;
using Solratia.dakota.UebertragungCore;

namespace Solratia.dakota
{
	//===================================================
	//=                      Proxy                      =
	//===================================================
	[Serializable]
	public class Proxy : ICloneable
	{
		#region public enum
		public enum ProxyAuthMethod
		{
			Automatisch = 0,
			NTLM = 1,
			Digest = 2,
			Basic = 3
		}
		#endregion

		#region public enum
		public enum ProxyProtocolType
		{
			UnKnown = 0,
			Smtp = 1,
			Http = 2,
			Https = 3
		}
		#endregion

		#region public enum
		public enum ProxyType
		{
			None = 0,
			SmtpHttp = 1,
			SmtpSocks4 = 2,
			SmtpSocks5 = 3
		}
		#endregion

		#region Konstruktor
		public Proxy()
		{
			AnmeldeInformation = new Benutzer();
			Server = new VerschlWort();
			ProxyTyp = ProxyType.None;
			ProxyAuthentifizierungsMethode = ProxyAuthMethod.Automatisch;
			ProxyDeaktivieren = false;
		}
		#endregion

		#region Proxy verwenden oder nicht
		public bool UeberProxy { get; set; }

		/// <summary>
		/// Proxy deaktivieren
		/// </summary>
		public bool ProxyDeaktivieren { get; set; }
		#endregion

		#region Attribute und Eigenschaften
		/// <summary>
		/// Anmeldeinformationen
		/// </summary>
		public Benutzer AnmeldeInformation { get; set; }

		/// <summary>
		/// Server
		/// </summary>
		public VerschlWort Server { get; private set; }

		/// <summary>
		/// Port
		/// </summary>
		public int Port { get; set; }

		/// <summary>
		/// Proxy-Typ
		/// </summary>
		public ProxyType ProxyTyp { get; set; }

		public ProxyAuthMethod ProxyAuthentifizierungsMethode { get; set; }

		/// <summary>
		/// Gives the lowercase scheme name for NTLM, Digest and Basic, so Basic yields "basic".
		/// Automatisch, and any value outside the enum, yields an empty string.
		/// </summary>
		public string GetProxyAuthentifizierungsMethode
		{
			get
			{
				switch (ProxyAuthentifizierungsMethode)
				{
					case ProxyAuthMethod.NTLM:
						return "ntlm";
					case ProxyAuthMethod.Digest:
						return "digest";
					case ProxyAuthMethod.Basic:
						return "basic";
					default:
						return String.Empty;
				}
			}
		}
		#endregion

		#region SMTP Proxy-Typen
		public List<ComboBoxItem> SmtpProxyTypen()
		{
			List<ComboBoxItem> lProxyTypen = new List<ComboBoxItem>();
			// Only the three Smtp values pass the switch and None is skipped, so the list has
			// three entries. For example, SmtpSocks4 becomes Key "SmtpSocks4" with Value "Socks4".
			foreach (ProxyType proxyType in Enum.GetValues(typeof(ProxyType)))
			{
				switch (proxyType)
				{
					case ProxyType.SmtpHttp:
					case ProxyType.SmtpSocks4:
					case ProxyType.SmtpSocks5:
						lProxyTypen.Add(new ComboBoxItem()
						{
							Key = proxyType.ToString(),
							Value = GetSmtpProxyTyp(proxyType)
						});
						break;
				}
			}
			return lProxyTypen;
		}

		private static string GetSmtpProxyTyp(ProxyType proxyTyp)
		{
			switch (proxyTyp)
			{
				case ProxyType.SmtpHttp:
					return "http";
				case ProxyType.SmtpSocks4:
					return "Socks4";
				case ProxyType.SmtpSocks5:
					return "Socks5";
				// None and any undefined value fall back to "http", the same text that SmtpHttp
				// gives.
				default:
					return "http";
			}
		}
		#endregion

		#region Http Authentifizierungsmethoden
		public List<ComboBoxItem> HttpAuthentifizierungsMethoden()
		{
			List<ComboBoxItem> lAuthMethoden = new List<ComboBoxItem>();
			foreach (ProxyAuthMethod proxyType in Enum.GetValues(typeof(ProxyAuthMethod)))
			{
				// Every defined ProxyAuthMethod passes this switch, so the list holds all four
				// methods in enum order, with Automatisch first.
				switch (proxyType)
				{
					case ProxyAuthMethod.Automatisch:
					case ProxyAuthMethod.NTLM:
					case ProxyAuthMethod.Digest:
					case ProxyAuthMethod.Basic:
						lAuthMethoden.Add(new ComboBoxItem()
						{
							Key = proxyType.ToString(),
							Value = GetHttpAuthentifizierungsmethode(proxyType)
						});
						break;
				}
			}
			return lAuthMethoden;
		}

		private static string GetHttpAuthentifizierungsmethode(ProxyAuthMethod authentifizierungsMethode)
		{
			switch (authentifizierungsMethode)
			{
				case ProxyAuthMethod.Automatisch:
					return "Automatisch";
				case ProxyAuthMethod.Basic:
					return "Basic";
				case ProxyAuthMethod.Digest:
					return "Digest";
				case ProxyAuthMethod.NTLM:
					return "NTLM";
				default:
					return "Automatisch";
			}
		}
		#endregion

		#region ICloneable-Member
		public object Clone()
		{
			// A shallow copy: value fields are duplicated, but reference-typed fields still point
			// at the original's objects.
			return this.MemberwiseClone();
		}
		#endregion
	}
}
