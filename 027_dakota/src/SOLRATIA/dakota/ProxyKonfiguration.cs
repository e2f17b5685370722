namespace Solratia.dakota
{
    using System;
	using System.Linq;
	using System.Globalization;
	using System.IO;

	/// <summary>
	/// Zugriff auf die Proxy Konfiguration
	/// </summary>
	[Serializable]
    public class ProxyKonfiguration
    {
        /// <summary>
        /// The field is excluded from binary serialization, so a deserialized instance has no
        /// Konfiguration and every file access through it would fail until a new instance is built.
        /// </summary>
        [NonSerialized]
        private readonly Konfiguration konfiguration;

		private string konfigurationsdatei;

        /// <summary>
        /// Set while reading when an entry is outdated or stored unencrypted; GetProxyEinstellung
        /// uses it to rewrite the protocol's entries and then clears it.
        /// </summary>
        private bool DateiAktualisieren { get; set; }


		/// <summary>
		/// Instanziiert ein neue <see cref="ProxyKonfiguration"/> mit der densprechenden <see cref="Konfiguration"/>.
		/// </summary>
		/// <param name="konfiguration"></param>
        public ProxyKonfiguration(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;
            // The three proxies start as empty objects, so callers that skip GetProxy never see
            // null.
            this.SmtpProxy = new Proxy();
            this.HttpProxy = new Proxy();
            this.HttpsProxy = new Proxy();
        }

		/// <summary>
		/// Diese Eigenschaft gibt den Pfad zur Konfigurationsdatei für die Proxy-Konfiguration zurück.
		/// </summary>
		private string Konfigurationsdatei
		{
			get
			{
				// An unset or blank path falls back to the default file in the system directory,
				// so this getter never returns blank.
				if (string.IsNullOrWhiteSpace(this.konfigurationsdatei))
				{
					return Path.Combine(konfiguration.SystemVerzeichnis, "Proxy.???");
				}

				return this.konfigurationsdatei;
			}

			set
			{
				this.konfigurationsdatei = value;
			}
		}
		/// <summary>
		/// Diese Eigenschaft gibt den Pfad zur alten Konfigurationsdatei für die Proxy-Konfiguration zurück.
		/// </summary>
		private string KonfigurationsdateiAlt
		{
			get
			{
				return Path.Combine(this.konfiguration.SystemVerzeichnis, "Stamm.???");
			}
		}

		/// <summary>
		/// Diese Eigenschaft gibt <see cref="bool"/> zurück welcher angibt ob die Proxy-Einstellungen für alle <see cref="Proxy.ProxyProtocolType"/> gelten.
		/// </summary>
		public bool ProxyEinstellungFuerAlle
        {
            get;
            set;
        }

		/// <summary>
		/// Diese Eigenschaft gibt die <see cref="Proxy"/> für die Kommunikation mit dem SMTP-Protokoll zurück.
		/// </summary>
		public Proxy SmtpProxy
        {
            get;
            set;
        }

		/// <summary>
		/// Diese Eigenschaft gibt die <see cref="Proxy"/> für die Kommunikation mit dem HTTP-Protokoll zurück.
		/// </summary>
		public Proxy HttpProxy
        {
            get;
            set;
        }

		/// <summary>
		/// Diese Eigenschaft gibt die <see cref="Proxy"/> für die Kommunikation mit dem HTTPS-Protokoll zurück.
		/// </summary>
		public Proxy HttpsProxy
        {
            get;
            set;
        }

		/// <summary>
		/// Diese Methode prüft die Konfigurationsdatei und setzt die <see cref="Proxy"/>.
		/// </summary>
		/// <param name="err">Einen Fehlertext der bei einem Fehler von der Methode zurückgeben wird.</param>
		/// <returns>Gibt true zurueck, wenn Methode erfolgreich auszuführen ist.</returns>
		public bool GetProxy(out string err)
		{
			// An empty path makes GetKonfigurationsdatei search for the default file and then the
			// older one.
			return this.GetProxy(string.Empty, out err);
		}

		/// <summary>
		/// Diese Methode prüft die Datei und setzt die <see cref="Proxy"/>.
		/// </summary>
		/// <param name="datei">Der Pfad zur stp-Datei.</param>
		/// <param name="err">Einen Fehlertext der bei einem Fehler von der Methode zurückgeben wird.</param>
		/// <returns>Gibt true zurueck, wenn Methode erfolgreich auszuführen ist.</returns>
		public bool GetProxy(string datei, out string err)
        {
			if (!this.GetKonfigurationsdatei(datei, out err))
			{
				return false;
			}

			// Ueberprufen, ob fuer alle Protokolltypen gleiche Proxyeinstellung vorliegen
			this.ProxyEinstellungFuerAlle = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PROXY", "USEALLPROXY", out err);
            if (!String.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // The loop variable is typed, so Enum.GetValues is cast per element; any enum member
            // that is not Http, Https or Smtp is skipped unless all protocols share one setting.
            foreach (Proxy.ProxyProtocolType uebertragungsArt in Enum.GetValues(typeof(Proxy.ProxyProtocolType)))
            {
                var protokoll = uebertragungsArt.ToString().ToUpper(CultureInfo.InvariantCulture);

                // With a shared setting only the HTTP keys are read, and the loop stops after the
                // first pass, so one Proxy fills all three properties.
                if (this.ProxyEinstellungFuerAlle)
                {
                    // bei alle Protokolltypen in HTTP auslesen
                    protokoll = "HTTP";
                }
                else if (uebertragungsArt != Proxy.ProxyProtocolType.Http && uebertragungsArt != Proxy.ProxyProtocolType.Https && uebertragungsArt != Proxy.ProxyProtocolType.Smtp)
                {
                    continue;
                }

                var proxy = new Proxy
                {
                    ProxyTyp = Proxy.ProxyType.Http,
                    UeberProxy = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PROXY", "USE" + protokoll + "PROXY", out err)
                };

                if (uebertragungsArt == Proxy.ProxyProtocolType.Http && proxy.UeberProxy)
                {
                    proxy.ProxyDeaktivieren = false;
                }

                if (!String.IsNullOrWhiteSpace(err))
                {
                    err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                    return false;
                }

                // GetProxyEinstellung may write back to the file, so reading can also modify the
                // configuration.
                if (!this.GetProxyEinstellung(protokoll, ref proxy, out err))
                {
                    err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                    return false;
                }

                if (this.ProxyEinstellungFuerAlle || uebertragungsArt == Proxy.ProxyProtocolType.Http)
                {
                    // Each property gets its own clone, so changing one of them later leaves the
                    // others unchanged, even when all three were read from the same HTTP keys.
                    this.HttpProxy = (Proxy)proxy.Clone();
                    // A proxy that is in use always ends with ProxyDeaktivieren false, overriding
                    // the OSPROXYDEAKTIVIEREN value read from the file.
                    if (this.HttpProxy.UeberProxy)
                    {
                        this.HttpProxy.ProxyDeaktivieren = false;
                    }
                }

                if (this.ProxyEinstellungFuerAlle || uebertragungsArt == Proxy.ProxyProtocolType.Https)
                {
                    this.HttpsProxy = (Proxy)proxy.Clone();
                    if (this.HttpsProxy.UeberProxy)
                    {
                        this.HttpsProxy.ProxyDeaktivieren = false;
                    }
                }

                if (this.ProxyEinstellungFuerAlle || uebertragungsArt == Proxy.ProxyProtocolType.Smtp)
                {
                    this.SmtpProxy = (Proxy)proxy.Clone();
					if (this.SmtpProxy.UeberProxy)
					{
						this.SmtpProxy.ProxyDeaktivieren = false;
					}
				}

				if (this.ProxyEinstellungFuerAlle)
                {
                    break;
                }
            }

            return true;
        }

		/// <summary>
		/// Diese Methode prüft die Konfigurationsdatei und setzt die für den Proxy relevanten Einstellungen.
		/// </summary>
		/// <param name="protokoll">Gibt an für welches Protokoll die Einstellungen sind.</param>
		/// <param name="proxy">Die Proxyeinstellungen.</param>
		/// <param name="err">Einen Fehlertext der bei einem Fehler von der Methode zurückgeben wird.</param>
		/// <returns>Gibt true zurueck, wenn Methode erfolgreich auszuführen ist.</returns>
		private bool GetProxyEinstellung(string protokoll, ref Proxy proxy, out string err)
        {
            // The server is assigned through the Verschluesselt property, and
            // IsBase64Verschluesselt then tells whether the stored text was already encoded; a
            // plain value marks the file for rewriting.
            proxy.Server.Verschluesselt = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PROXY", protokoll + "SERVER", out err);
            if (!String.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            this.DateiAktualisieren |= !proxy.Server.IsBase64Verschluesselt;

            proxy.Port = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PROXY", protokoll + "PORT", out err);
            if (!String.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            proxy.AnmeldeInformation.Benutzername = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PROXY", protokoll + "UID", out err);
            if (!String.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            proxy.AnmeldeInformation.Kennwort.Verschluesselt = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PROXY", protokoll + "PWD", out err);
            if (!String.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            this.DateiAktualisieren |= !proxy.AnmeldeInformation.Kennwort.IsBase64Verschluesselt;

            int proxyType = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PROXY", protokoll + "TYPE", out err);

            if (!String.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            switch (protokoll)
            {
                case "HTTP":
                case "HTTPS":
                    // HTTP and HTTPS always use type Http; any other stored value is overwritten
                    // when the file is rewritten.
                    if (proxyType != 0)
                    {
                        this.DateiAktualisieren = true;
                    }

                    proxy.ProxyTyp = Proxy.ProxyType.Http;
                    break;
				case "SMTP":
					// An SMTP type of 0 is treated as the older form of 1 and is written back as
					// 1. Only 1 to 3 are accepted, and any other value aborts reading.
					if (proxyType == 0)
					{
						proxyType = 1;
						this.DateiAktualisieren = true;
					}

					if (proxyType != 1 && proxyType != 2 && proxyType != 3)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Der Wert \"{0}\" für den Proxy-Typ in Schlüssel \"{1}\" ist ungültig!", proxyType, protokoll + "TYPE");
                        return false;
                    }
                    
                    proxy.ProxyTyp = (Proxy.ProxyType)proxyType;
					break;
            }

            int authMethode = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PROXY", protokoll + "AUTHMETHOD", out err);
            if (!String.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            switch (protokoll)
            {
                case "HTTP":
                case "HTTPS":
                    // For HTTP and HTTPS the accepted auth methods are 0 and the three named enum
                    // values. Any other number is an error and is not corrected.
                    if (authMethode != 0 && authMethode != (int)Proxy.ProxyAuthMethod.Badic && authMethode != (int)Proxy.ProxyAuthMethod.Ntlm && authMethode != (int)Proxy.ProxyAuthMethod.DigestHtAccess)
                    {
                        err = String.Format(DakotaConstant.FormatProvider, "Der Wert \"{0}\" für die Proxy-AuthentifizierungNotwendig in Schlüssel \"{1}\" ist ungültig!", authMethode, protokoll + "AUTHMETHOD");
                        return false;
                    }
                    
                    proxy.ProxyAuthentifizierungsMethode = (Proxy.ProxyAuthMethod)authMethode;
                    break;
                case "SMTP":
					// SMTP always gets auth method 0; a non-zero stored value is overwritten when
					// the file is rewritten.
					if (authMethode != 0)
					{
						this.DateiAktualisieren = true;
					}

					proxy.ProxyAuthentifizierungsMethode = 0;
                    break;
            }

            proxy.ProxyDeaktivieren = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PROXY", protokoll + "OSPROXYDEAKTIVIEREN", out err);
		    if (!String.IsNullOrWhiteSpace(err))
		    {
			    err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
			    return false;
		    }

			if (!this.DateiAktualisieren)
            {
	            return true;
            }

            // Write errors are ignored here, so reading succeeds even when the file cannot be
            // rewritten. The flag is cleared afterwards so the next protocol starts fresh.
            this.SetProxyEinstellung(protokoll, proxy, out _);
            this.DateiAktualisieren = false;

			return true;
        }

		/// <summary>
		/// Diese Methode prüft ob Konfigurationsdatei gültig ist. Ist das nicht der Fall, wird die stp-Datei im System default-Ordner verwendet, soweit möglich.
		/// </summary>
		/// <param name="datei">Der Pfad zur stp-Datei.</param>
		/// <param name="err">Einen Fehlertext der bei einem Fehler von der Methode zurückgeben wird.</param>
		/// <returns>Returns true if the method was executed successfully.</returns>
		private bool GetKonfigurationsdatei(string datei, out string err)
		{
			err = string.Empty;

			// An explicit path must exist and be readable; there is no fallback to the default or
			// older file in this case.
			if (!string.IsNullOrWhiteSpace(datei))
			{
				var s = datei;
				// The existence check takes the path by ref and may adjust it; the adjusted value
				// is what gets stored and reported.
				if (!this.konfiguration.KonfigurationsdateiExistiert(ref s, Konfiguration.AccessType.Lesen))
				{
					err = string.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", s);
					return false;
				}

				this.Konfigurationsdatei = s;
				return true;
			}

			var konNeu = this.Konfigurationsdatei;
			var konAlt = this.KonfigurationsdateiAlt;

			// nach Proxykoonfigurationdatei prüfen
			if (!this.konfiguration.KonfigurationsdateiExistiert(ref konNeu, Konfiguration.AccessType.Lesen))
			{
				// The older file is tried only when the default file is missing or unreadable.
				if (!this.konfiguration.KonfigurationsdateiExistiert(ref konAlt, Konfiguration.AccessType.Lesen))
				{
					err = string.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", konNeu);
					return false;
				}
			}

			// The checked default path is kept unless it came back blank, in which case the older
			// file is used.
			this.Konfigurationsdatei = string.IsNullOrWhiteSpace(konNeu) ? konAlt : konNeu;
			return true;
		}


		/// <summary>
		/// Diese Methode schreibt die Proxy-Einstellungen in die Konfigurationsdatei.
		/// </summary>
		/// <param name="err">Einen Fehlertext der bei einem Fehler von der Methode zurückgeben wird.</param>
		/// <returns>Gibt true zurueck, wenn Methode erfolgreich auszuführen ist.</returns>
		public bool SetProxy(out string err)
        {
            // Writing always goes to the current path, which may be the older file chosen during
            // reading.
            var datei = this.Konfigurationsdatei;

            if (!this.konfiguration.KonfigurationsdateiExistiert(ref datei, Konfiguration.AccessType.Schreiben))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", datei);
                return false;
            }

            this.Konfigurationsdatei = datei;
			
            // Einstellungen für alle gleich

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "PROXY", "USEALLPROXY", this.ProxyEinstellungFuerAlle, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            foreach (var uebertragungsArt in Enum.GetValues(typeof(Proxy.ProxyProtocolType)).Cast<Proxy.ProxyProtocolType>().Where(uebertragungsArt => uebertragungsArt == Proxy.ProxyProtocolType.Http || uebertragungsArt == Proxy.ProxyProtocolType.Https || uebertragungsArt == Proxy.ProxyProtocolType.Smtp))
            {
                // With a shared setting, HttpProxy is written under the HTTP, HTTPS and SMTP keys,
                // so HttpsProxy and SmtpProxy are ignored.
                if (this.ProxyEinstellungFuerAlle)
                {
                    // bei allen Protokolltypen die HTTP-Einstellungen schreiben
                    if (!this.SetProxyEinstellung(uebertragungsArt.ToString().ToUpper(CultureInfo.InvariantCulture), this.HttpProxy, out err))
                    {
                        err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                        return false;
                    }
                }
                else
                {
                    Proxy proxy = null;

                    switch (uebertragungsArt)
                    {
                        case Proxy.ProxyProtocolType.Http:
                            proxy = (Proxy)this.HttpProxy.Clone();
                            break;
                        case Proxy.ProxyProtocolType.Https:
                            proxy = (Proxy)this.HttpsProxy.Clone();
                            break;
                        case Proxy.ProxyProtocolType.Smtp:
                            proxy = (Proxy)this.SmtpProxy.Clone();
                            break;
                    }

                    if (!this.SetProxyEinstellung(uebertragungsArt.ToString().ToUpper(CultureInfo.InvariantCulture), proxy, out err))
                    {
                        err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                        return false;
                    }
                }
            }
            
            return true;
        }

		/// <summary>
		/// Diese Methode setzt die Proxy-Einstellung in der Konfigurationsdatei.
		/// </summary>
		/// <param name="protokoll">Gibt an für welches Protokoll die Einstellungen sind.</param>
		/// <param name="proxy">Gibt die Proxyeinstellungen an.</param>
		/// <param name="err">Einen Fehlertext der bei einem Fehler von der Methode zurückgeben wird.</param>
		/// <returns>Gibt true zurueck, wenn Methode erfolgreich auszuführen ist.</returns>
		private bool SetProxyEinstellung(string protokoll, Proxy proxy, out string err)
        {
            // Writing stops at the first failure, so keys written before it stay changed and the
            // file can hold a mix of old and new values.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "PROXY", "USE" + protokoll + "PROXY", proxy.UeberProxy, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "PROXY", protokoll + "SERVER", proxy.Server.Verschluesselt, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "PROXY", protokoll + "PORT", proxy.Port, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "PROXY", protokoll + "UID", proxy.AnmeldeInformation.Benutzername, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "PROXY", protokoll + "PWD", proxy.AnmeldeInformation.Kennwort.Verschluesselt, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "PROXY", protokoll + "TYPE", (int)proxy.ProxyTyp, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "PROXY", protokoll + "AUTHMETHOD", (int)proxy.ProxyAuthentifizierungsMethode, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "PROXY", protokoll + "OSPROXYDEAKTIVIEREN", proxy.ProxyDeaktivieren, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            return true;
        }

		/// <summary>
		/// Diese Methode gibt die HttpProxy oder HttpsProxy zurück, nachdem die Url geprüft wurde.
		/// </summary>
		/// <param name="uriString">Gibt die Url für die definiert werden soll, welche Proxy verwendet werden soll.</param>
		/// <returns>Gibt die HttpProxy oder HttpsProxy zurück</returns>
		public Proxy GetHttpHttpsProxy(string uriString)
        {
            try
            {
                var uri = new Uri(uriString);

                // Only the http scheme selects HttpProxy; https and any other valid scheme, such
                // as ftp, get HttpsProxy.
                return uri.Scheme == Uri.UriSchemeHttp ? this.HttpProxy : this.HttpsProxy;
            }
            catch (Exception ex)
            {
                // Null or unparsable input is logged as a warning and falls back to HttpProxy
                // instead of throwing.
                this.konfiguration.logger.Warn("Das Schema der URL \"{0}\" kann nicht ermittelt werden. {1}", uriString, ex.Message);
            }

            return this.HttpProxy;
        }
    }
}
