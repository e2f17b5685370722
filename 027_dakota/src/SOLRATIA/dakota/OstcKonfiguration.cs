using System;
using System.Collections.Generic;
using System.IO;

namespace Solratia.dakota
{
   /// <summary>
   /// Klasse zum Zugriff auf die OSTC-Konfigurationsdatei.
   /// Die Klasse benutzt bei Bedarf die Funktionen der übergeordneten Konfigurationsklasse.
   /// </summary>
   public class OstcKonfiguration : KonfigurationBase
   {
       #region Felder
       /// <summary>
       /// Objektreferenz zur übergeordneten Konfigurationsklasse
       /// </summary>
       private readonly Konfiguration konfiguration;

       /// <summary>
       /// Ostc-Konfigurationsdatei
       /// </summary>
       private string konfigurationsdatei;

       #endregion Felder

       #region Properties zur Konfigurationsdatei

       /// <summary>
       /// TrustCenterId, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public string TrustCenterId { get; private set; }

       /// <summary>
       /// TrustCenterName, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public string TrustCenterName { get; private set; }

       /// <summary>
       /// Timeout, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public int Timeout { get; private set; }

       /// <summary>
       /// Der Benutzername, aus Konfigurationsdatei (OSTC). Wert wird im verschlüsselten Zustand zurückgegeben.
       /// </summary>
       public VerschlWort Benutzername { get; }

       /// <summary>
       /// Das Kennwort, aus Konfigurationsdatei (OSTC). Wert wird im verschlüsselten Zustand zurückgegeben.
       /// </summary>
       public VerschlWort Kennwort { get; }

       /// <summary>
       /// RegistrationId, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public string RegistrationId { get; private set; }

       /// <summary>
       /// UrlAntragSenden, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public string UrlAntragSenden { get; private set; }

       /// <summary>
       /// PortAntragSenden, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public int PortAntragSenden { get; private set; }

       /// <summary>
       /// SslAntragSenden, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public bool SslAntragSenden { get; private set; }

       /// <summary>
       /// UrlAntragBestaetigen, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public string UrlAntragBestaetigen { get; private set; }

       /// <summary>
       /// PortAntragBestaetigen, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public int PortAntragBestaetigen { get; private set; }

       /// <summary>
       /// SslAntragBestaetigen, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public bool SslAntragBestaetigen { get; private set; }

       /// <summary>
       /// UrlZertifikatAbholen, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public string UrlZertifikatAbholen { get; private set; }

       /// <summary>
       /// PortZertifikatAbholen, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public int PortZertifikatAbholen { get; private set; }

       /// <summary>
       /// SslZertifikatAbholen, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public bool SslZertifikatAbholen { get; private set; }

       /// <summary>
       /// UrlAnnahmestellenAbholen, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public string UrlAnnahmestellenAbholen { get; private set; }

       /// <summary>
       /// PortAnnahmestellenAbholen, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public int PortAnnahmestellenAbholen { get; private set; }

       /// <summary>
       /// SslAnnahmestellenAbholen, aus Konfigurationsdatei (OSTC).
       /// </summary>
       public bool SslAnnahmestellenAbholen { get; private set; }

       /// <summary>
       /// Die gefundenen Fehlermeldungen des OSTC, aus Konfigurationsdatei (OSTCERR)
       /// </summary>
       private List<OstcFehlerMeldung> OstcFehlerMeldungen { get; }

       #endregion Konfigurationsdatei

       /// <summary>
       /// Konstruktor
       /// </summary>
       /// <param name="konfiguration">Die übergeordnete Konfigurationsklasse.</param>
       public OstcKonfiguration(Konfiguration konfiguration)
       {
           this.konfiguration = konfiguration;
           // These objects are created up front so the getter-only properties are never null, even
           // before GetOstc has run or after it has failed.
           this.Benutzername = new VerschlWort();
           this.Kennwort = new VerschlWort();
           this.OstcFehlerMeldungen = new List<OstcFehlerMeldung>();
       }

       private string Konfigurationsdatei
       {
           get
           {
               // A null, empty or whitespace-only stored name is never returned; the getter then
               // computes a name from the current variant on every access instead of caching it.
               if (string.IsNullOrWhiteSpace(this.konfigurationsdatei))
               {
                   return this.GetConfigFileName();
               }

               return this.konfigurationsdatei;
           }

           set => this.konfigurationsdatei = value;
       }

        /// <summary>
        /// Ermittelt den vollen Namen der Komfigurationsdatei mit Pfad
        /// </summary>
        /// <returns>Vollständiger Name mit Pfad der Komfigurationsdatei</returns>
        private string GetConfigFileName()
        {
            // The variant selects between two different base files; this name still contains a
            // wildcard extension and is only a default handed to SetConfigurationFile.
            if (this.konfiguration.DakotaVariante == Variante.DakotaVariante.Anwendungsdatenbestaetigung)
            {
                return Path.Combine(this.konfiguration.SystemVerzeichnis, "OSTCAG.???");
            }

            return Path.Combine(this.konfiguration.SystemVerzeichnis, "OSTCLE.???");
        }

        /// <summary>
        /// Methode liest die Konfigurationsdatei.
        /// </summary>
        /// <param name="datei">der Dateiname der Konfigurationsdatei ohne Erweiterung.</param>
        /// <param name="err">die Fehlermeldung, falls die Methode mit Fehler zurück kehrt.</param>
        /// <returns>true, wenn der Wert zu lesen war</returns>
        public bool GetOstc(string datei, out string err)
        {
            string configurationFileName;

            // Ermittle Dateiname
            if (!this.SetConfigurationFile(this.konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out configurationFileName, out err))
            {
                // Fehler beim Ermitteln des Dateinamens
                return false;
            }

            // The resolved name is stored so that every following read, and the error file lookup
            // at the end, use the same file. Until this assignment the getter falls back to the
            // name built from the variant.
            Konfigurationsdatei = configurationFileName;

            // Every value follows the same pattern: an error text that is not blank stops the read
            // at once and is expanded by GetErr with the file name. Properties already assigned
            // keep their new values, and later ones keep their previous values, so a failed call
            // can leave the object partly updated.
            this.TrustCenterId = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "TCBNIK", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            this.TrustCenterName = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "NAME", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // The timeout is read as an integer; a value that cannot be converted is reported
            // through err like any other read failure.
            this.Timeout = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PARAM_OSTC", "TIMEOUT", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // User name and password are stored in their encrypted form as read from the file; the
            // objects themselves are created once in the constructor and only their contents
            // change here.
            this.Benutzername.Verschluesselt = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "UID", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // Wert des Kennwortes aus OSTC lesen
            this.Kennwort.Verschluesselt = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "PWD", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            this.RegistrationId = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "REGISTRATIONID", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            this.UrlAntragSenden = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "URL_ANTRAG_SENDEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            this.PortAntragSenden = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PARAM_OSTC", "PORT_ANTRAG_SENDEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // Wert des SSL lesen
            var temp = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANTRAG_SENDEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // When the SSL key is blank or whitespace, SSL is derived from the port already read
            // above, so the port must be read before this check: port 443 gives true, any other
            // port (for example 80 or 8443) gives false. A non-blank value is read a second time
            // as a bool, and a failure of that conversion aborts the whole read.
            if (string.IsNullOrWhiteSpace(temp))
            {
                // Bei Leerem Parameter (Leer in der Konfig.) wird der Wert SSL aus der Portnummer abgeleitet
                this.SslAntragSenden = (this.PortAntragSenden == 443);
            }
            else
            {
                this.SslAntragSenden = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANTRAG_SENDEN", out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                    return false;
                }
            }

            this.UrlAntragBestaetigen = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "URL_ANTRAG_BESTAETIGEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            this.PortAntragBestaetigen = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PARAM_OSTC", "PORT_ANTRAG_BESTAETIGEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // Wert des SSL lesen
            temp = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANTRAG_BESTAETIGEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (string.IsNullOrWhiteSpace(temp))
            {
                // Bei Leerem Parameter (Leer in der Konfig.) wird der Wert SSL aus der Portnummer abgeleitet
                this.SslAntragBestaetigen = PortAntragBestaetigen == 443;
            }
            else
            {
                SslAntragBestaetigen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANTRAG_BESTAETIGEN", out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                    return false;
                }
            }

            UrlZertifikatAbholen = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "URL_ZERTIFIKAT_ABHOLEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            PortZertifikatAbholen = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PARAM_OSTC", "PORT_ZERTIFIKAT_ABHOLEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // Wert des SSL lesen
            temp = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ZERTIFIKAT_ABHOLEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (string.IsNullOrWhiteSpace(temp))
            {
                // Bei Leerem Parameter (Leer in der Konfig.) wird der Wert SSL aus der Portnummer abgeleitet
                this.SslZertifikatAbholen = this.PortZertifikatAbholen == 443;
            }
            else
            {
                SslZertifikatAbholen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ZERTIFIKAT_ABHOLEN", out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                    return false;
                }
            }

            this.UrlAnnahmestellenAbholen = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "URL_ANNAHMESTELLEN_ABHOLEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            this.PortAnnahmestellenAbholen = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PARAM_OSTC", "PORT_ANNAHMESTELLEN_ABHOLEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // Wert des SSL lesen
            temp = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANNAHMESTELLEN_ABHOLEN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (string.IsNullOrWhiteSpace(temp))
            {
                // Bei Leerem Parameter (Leer in der Konfig.) wird der Wert SSL aus der Portnummer abgeleitet
                this.SslAnnahmestellenAbholen = (this.PortAnnahmestellenAbholen == 443);
            }
            else
            {
                this.SslAnnahmestellenAbholen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANNAHMESTELLEN_ABHOLEN", out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                    return false;
                }
            }

            // Ostc-Fehlermeldungen einlesen.
            return this.LeseOstcFehlerMeldungen(Path.GetDirectoryName(this.Konfigurationsdatei), out err);
        }

        /// <summary>
        /// Methode ließt die Fehlermeldungen des OSTC aus der Konfigurationsdatei der Konfigurationsdatei ein.
        /// </summary>
        /// <param name="path">Der Pfad der Konfigurationsdatei, welche gelesen werden soll.</param>
        /// <param name="err">die Fehlermeldung, falls die Methode mit Fehler zurück kehrt.</param>
        /// <returns>true, wenn die Fehlermeldungen gelesen werden konnten</returns>
        private bool LeseOstcFehlerMeldungen(string path, out string err)
        {
            // Bestimme den Dateinamen der Konfigurationsdatei der Fehlermeldungen des OSTC.
            var konfigurationsdatei = Path.Combine(path, "OSTCERR.???");

            // The name is passed by ref, so after this call it may hold a different name than the
            // wildcard pattern built above, and later reads use that updated name.
            if (!this.konfiguration.KonfigurationsdateiExistiert(ref konfigurationsdatei, Konfiguration.AccessType.Lesen))
            {
                err = $"Die Konfigurationsdatei \"{konfigurationsdatei}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
                return false;
            }

            var liste = this.konfiguration.GetAllChildrenFromParent(konfigurationsdatei, "ERR", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = this.konfiguration.GetErr(konfigurationsdatei, err);
                return false;
            }

            // Each child key under ERR is taken as an error number and its value as the text. The
            // list is never cleared, so calling GetOstc more than once appends the same numbers
            // again; lookup then returns the first match, which is the entry added first.
            foreach (var id in liste)
            {
                var text = this.konfiguration.LeseWert(konfigurationsdatei, "ERR", id, out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    err = this.konfiguration.GetErr(konfigurationsdatei, err);
                    return false;
                }

                var ostcFehlerMeldung = new OstcFehlerMeldung
                {
                    Nummer = id,
                    Text = text
                };
                // An ERR section with no children leaves the list unchanged and still counts as
                // success.
                OstcFehlerMeldungen.Add(ostcFehlerMeldung);
            }

            return true;
        }

        /// <summary>
        /// Ermittelt die Fehlerbeschreibung zum OstcFehler
        /// </summary>
        /// <param name="fehlerNummer">Die laufende Nummer des OstcFehlers.</param>
        /// <param name="dakotaVariante">Die Variante, in welcher der Fehler aufgetreten ist.</param>
        /// <returns>Die Fehlerbeschreibung des gesuchten OSTC-Fehlers</returns>
        public string ErmittleFehlerBescheibung(string fehlerNummer, Variante.DakotaVariante dakotaVariante)
        {
            foreach (var fehler in OstcFehlerMeldungen)
            {
                // Numbers are matched as strings, ignoring case and ordinally, so "e12" and "E12"
                // match, but "012" does not match "12".
                if (String.Compare(fehler.Nummer, fehlerNummer, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The placeholder $BNIK is replaced by the name of the id for the given
                    // variant, and $ID by a possessive word plus the id's label. The possessive is
                    // "Ihre" only for the application data confirmation variant and "Ihr" for all
                    // others. Note that no space is inserted between that word and the label, so
                    // any separator must come from the label itself.
                    return fehler.Text.Replace("$BNIK", Variante.GetNameMitArtikelGrossDerId(dakotaVariante))
                        .Replace("$ID", (dakotaVariante == Variante.DakotaVariante.Anwendungsdatenbestaetigung ? "Ihre" : "Ihr") + Variante.GetBezeichnungDerId(dakotaVariante));
                }
            }

            // An unknown number, and also any number asked for before the error texts were loaded,
            // yields this fallback text instead of null, so callers can always display the result.
            return $"Die Beschreibung zu Fehlernummer \"{fehlerNummer}\" ist unbekannt!";
        }
    }
}
