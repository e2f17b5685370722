using Solratia.dakota.ZertifizierungsAntrag;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Solratia.dakota
{
  /// <summary>
  /// Liest die Konfigurationsdatei eXTra.??? ein
  /// </summary>
  public class Extra : KonfigurationBase
  {
    private readonly Konfiguration konfiguration = null;

    public List<VerfahrensEinstellung> Verfahren { get; } = null;

    public List<ExtraKommunikation> KommunikationsEinstellungen { get; } = null;

    public List<eXTraCodes> ExtraCodes { get; } = null;

    public int VerzoegerungStatusabfrage { get; private set; }

    public Extra(Konfiguration konfiguration, bool isKV264Enabled)
    {
      // All lists start empty and are only appended to by GetExtra. Calling GetExtra a second time
      // adds the entries again.
      this.konfiguration = konfiguration;
      this.Verfahren = new List<VerfahrensEinstellung>();
      this.KommunikationsEinstellungen = new List<ExtraKommunikation>();
      this.ExtraCodes = new List<eXTraCodes>();
      this.IsKV264Enabled = isKV264Enabled;
    }

    private string Konfigurationsdatei
    {
      get
      {
        if (!string.IsNullOrWhiteSpace(this.konfigurationsdatei))
        {
          return this.konfigurationsdatei;
        }

        // If no file was set, the default is eXTra.??? in the system directory of the given
        // configuration.
        return Path.Combine(this.konfiguration.SystemVerzeichnis, "eXTra.???");
      }
      set => this.konfigurationsdatei = value;
    }
    private string konfigurationsdatei;

    /// <summary>
    /// Flag für KV264 Parametrierung
    /// </summary>
    private bool IsKV264Enabled { get; set; }

    /// <summary>
    /// Gibt die Kommunikationsdaten vom jeweillgen Extraserver zurück
    /// </summary>
    public ExtraKommunikation GetKommunikationsDaten(DakotaConstant.Extra.ExtraServerType extraServer)
    {
      //Sucht aus der Liste den gesuchten Extraserver raus
      ExtraKommunikation extraKommunikation = this.KommunikationsEinstellungen.FirstOrDefault(kommunikation => kommunikation.ExtraServer == extraServer);

      //Falls er nicht gefunden wird wird der GKVServer zurückgegeben
      if (extraKommunikation == null)
      {
        // If the server is not in the list, a new GKV object is returned instead of null. Its
        // addresses and ports are not read from the file.
        extraKommunikation = new ExtraKommunikation();
        extraKommunikation.ExtraServer = DakotaConstant.Extra.ExtraServerType.GKV;
      }

      return extraKommunikation;
    }

    /// <summary>
    /// Prüft den allgemeinen Aufbau der Parameterdatei für das Vorhandensein von zwingend notwendigen Eintragungen
    /// </summary>
    /// <param name="datei">Die zu prüfende Datei</param>
    /// <param name="err">Fehlertext</param>
    /// <returns>True wenn alles ok ist, false bei einem Fehler</returns>
    public bool GetExtra(string datei, out string err)
    {
      err = string.Empty;

      //Prüfung ob das Verfahren HKP ist, ansonsten wird die Datei nicht geprüft
      if (this.konfiguration.DakotaVariante != Variante.DakotaVariante.HKP)
      {
        return true;
      }

      //Die einzulesende Datei holen
      if (!this.SetConfigurationFile(this.konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out string konfigurationsDatei, out err))
      {
        return false;
      }
      // The resolved path must be stored before any section is read. Every later read uses
      // Konfigurationsdatei, and the APM code file is looked up in the same directory as this
      // file.
      this.Konfigurationsdatei = konfigurationsDatei;

      // The steps run in a fixed order: communication data, then server codes, then procedures,
      // then the delay. The first failure stops the read, so the lists stay only partly filled.
      if (!this.GetKommunikationsdaten(out err))
      {
        // Failures from reading the communication data are wrapped by GetErr, which is given the
        // active configuration file path. Failures from the server codes at 103 are passed on
        // unchanged.
        err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
        return false;
      }

      if (!this.GetExtraCodes(out err))
      {
        return false;
      }

      //Einlesen aller vorhanden Verfahren (werden standardmäßig an den eXTra gesendet)
      if (!this.GetVerfahren(out err))
      {
        err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
        return false;
      }

      //Wert für Verzögerung welche auslöst, dass die Statusabfrage vom Extra aus gestartet wird
      string verzoegerungStatusabfrage = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "VERZOEGERUNGSTATUSABFRAGE", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
        return false;
      }
      // The value is first read as a string so that a missing or blank entry takes the default
      // without error. Only a present value is parsed as an integer, and a value that does not
      // parse fails the whole read.
      if (!string.IsNullOrWhiteSpace(verzoegerungStatusabfrage))
      {
        this.VerzoegerungStatusabfrage = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "VERZOEGERUNGSTATUSABFRAGE", out err);
        if (!string.IsNullOrWhiteSpace(err))
        {
          err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
          return false;
        }
        //Wenn nichts gesetzt oder 0 tritt diese Einstellung nicht in Kraft, Default wird angenommen (1 Stunde)
        if (this.VerzoegerungStatusabfrage < 1)
        {
          this.VerzoegerungStatusabfrage = 60;
        }
      }
      else
      {
        // A missing or blank entry also gives 60.
        this.VerzoegerungStatusabfrage = 60;
      }

      //Alle Einlesung war erfolgreich
      return true;
    }

    /// <summary>
    /// Liest die Daten von den Extracodes des Konfigteils zum Server aus
    /// </summary>
    /// <param name="err">Enthählt die Fehlermeldung falls es nicht geklappt hat</param>
    /// <returns>True wenn alle Extracodes eingelesen werden konnten, sonst false</returns>
    private bool GetExtraCodes(out string err)
    {
      //Initialisierung
      err = string.Empty;

      //Jeden verwendeten Extraserver nach dessen Extra-Codes von GVUGKV überprüfen
      foreach (DakotaConstant.Extra.ExtraServerType extraServer in DakotaConstant.Extra.GetValidExtraServer())
      {
        // KV264 is skipped unless the constructor enabled it. No codes entry is added for it in
        // that case.
        if (extraServer == DakotaConstant.Extra.ExtraServerType.KV264 && !this.IsKV264Enabled)
        {
          continue;
        }

        if (!this.GetExtraCodes(extraServer, out err))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Liest die Daten des Konfigteils aus
    /// Die GKV-Kommunikationseinstellungen werden auf jeden Fall ausgelesen, andere nur wenn diese auch verwendet werden
    /// </summary>
    /// <param name="err">Enthählt die Fehlermeldung falls es nicht geklappt hat</param>
    /// <returns>True wenn alles erfolgreich war und alle notwendigen Kommunikationsparameter ausgelesen werden konnten</returns>
    private bool GetKommunikationsdaten(out string err)
    {
      //Initialisierung
      err = string.Empty;

      //Jeden verwendeten Extraserver nach dessen Kommunikations- einstellungen überprüfen
      foreach (DakotaConstant.Extra.ExtraServerType extraServer in DakotaConstant.Extra.GetValidExtraServer())
      {
        // When KV264 is disabled, no communication entry is created for it. GetKommunikationsDaten
        // then returns the GKV placeholder object for that server.
        if (extraServer == DakotaConstant.Extra.ExtraServerType.KV264 && !this.IsKV264Enabled)
        {
          continue;
        }

        string extraServerParam = DakotaConstant.Extra.GetExtraServerKuerzel(extraServer);

        ExtraKommunikation kommunikation = new ExtraKommunikation
        {
          ExtraServer = extraServer,
          Id = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_" + extraServerParam, "BNIK", out err)
        };
        if (!string.IsNullOrWhiteSpace(err))
        {
          return false;
        }

        // A BNIK entry is required for every server that is read. A blank value makes the whole
        // read fail.
        if (string.IsNullOrWhiteSpace(kommunikation.Id))
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Id des Kommunikationsservers \"{0}\" ist nicht eingetragen!", extraServerParam);
          return false;
        }

        // The object is added to KommunikationsEinstellungen only after all three communication
        // types have been read successfully.
        if (!this.GetExtraSettings(ref kommunikation, extraServerParam, out err))
        {
          return false;
        }

        this.KommunikationsEinstellungen.Add(kommunikation);
      }

      //Alles gut gegangen
      return true;
    }

    /// <summary>
    /// Holt die einstellungen für das Kommunikation des jeweiligen extraServers heraus
    /// </summary>
    private bool GetExtraSettings(ref ExtraKommunikation kommunikation, string server, out string err)
    {
      //Section für die gesuchten Daten erstellen
      string section = "PARAM_" + server;
      err = string.Empty;

      // Alle vorhandenen Kommunikationsarten auswerten
      foreach (string kommunikationsArt in new string[] { "MELDUNG", "ANFRAGE", "QUITTUNG" })
      {
        //Falls hier nicht die keys eXTra_url_gkv_MELDUNG etc genommen werden, dann wird das nicht genutzt bei Snippets die keys werden direkt durch DakotaAPI übergeben
        string httpUrl = this.konfiguration.LeseWert(this.Konfigurationsdatei, section, string.Format(DakotaConstant.FormatProvider, "URL_" + kommunikationsArt), out err);
        if (!StringExtensions.IsEmpty(err))
        {
          return false;
        }
        if (StringExtensions.IsEmpty(httpUrl))
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die URL des Kommunikationsservers \"{0}\" ({1}) ist nicht eingetragen!", server, kommunikationsArt);
          return false;
        }
        int httpPort = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, section, string.Format(DakotaConstant.FormatProvider, "PORT_" + kommunikationsArt), out err);
        if (!StringExtensions.IsEmpty(err))
        {
          return false;
        }
        // Only values greater than 0 are accepted here. No upper limit is checked.
        if (httpPort <= 0)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Der Wert {0} für PORT des Kommunikationsservers \"{1}\" ({2}) ist nicht zulässig!", httpPort, server, kommunikationsArt);
          return false;
        }
        // SSL-Parameter dürfen NICHT gefülltsein (1=wahr, 0 oder leer=falsch).
        bool sslEinstellung = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, section, string.Format(DakotaConstant.FormatProvider, "SSL_" + kommunikationsArt), out err);
        if (!StringExtensions.IsEmpty(err))
        {
          return false;
        }

        // The loop strings select the target. MELDUNG fills Meldung, ANFRAGE fills Statusabfrage,
        // and QUITTUNG fills Quittung.
        switch (kommunikationsArt)
        {
          case "MELDUNG":
            kommunikation.Meldung.URI = httpUrl;
            kommunikation.Meldung.Port = httpPort;
            kommunikation.Meldung.SSL = sslEinstellung;
            break;
          case "ANFRAGE":
            kommunikation.Statusabfrage.URI = httpUrl;
            kommunikation.Statusabfrage.Port = httpPort;
            kommunikation.Statusabfrage.SSL = sslEinstellung;
            break;
          case "QUITTUNG":
            kommunikation.Quittung.URI = httpUrl;
            kommunikation.Quittung.Port = httpPort;
            kommunikation.Quittung.SSL = sslEinstellung;
            break;
        }
      }
      return true;
    }

    /// <summary>
    /// Liest die Extracodes des angegebenen Servers aus
    /// -> Falls Server APM werden die GKV-Extracodes eingelesen
    /// </summary>
    /// <param name="server">Welcher DAKOTA Server überprüft werden soll</param>
    /// <param name="err">Enthällt im Fehlerfall die Fehlermeldung</param>
    /// <returns>Gibt die Extracodes des Server zurück, bei einem Fehler wird false zurückgegeben</returns>
    private bool GetExtraCodes(DakotaConstant.Extra.ExtraServerType server, out string err)
    {
      err = string.Empty;

      //Neues Objekt für Extracodes erstellen
      eXTraCodes extraCodes = new eXTraCodes(this.konfiguration, server);

      //Falls es sich um den APM Server handelt die GKV Codes hereinladen
      if (server == DakotaConstant.Extra.ExtraServerType.APM)
      {
        //Datei für die GKVCodes
        string dateiGKVCode = Path.Combine(Path.GetDirectoryName(this.Konfigurationsdatei), "GKVCode.???");

        //Extracodes des GKV-Servers aus den Config-Dateien holen
        if (!extraCodes.GetExtraCodes(dateiGKVCode, out err))
        {
          return false;
        }
      }

      //Codes einhängen zum rest
      this.ExtraCodes.Add(extraCodes);

      return true;
    }

    /// <summary>
    /// Holt alle Verfahren heraus die im Configdatei stehen
    /// </summary> 
    /// <param name="err">Fehlermeldung</param>
    private bool GetVerfahren(out string err)
    {
      //Bekommt die Hauptknoten des CFG
      string[] section = this.konfiguration.GetAllParents(this.Konfigurationsdatei, out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      //Geht durch alle Hauptknoten durch
      foreach (string parent in section)
      {
        //In diesem Fall durch die Knoten durch,  welche mit VERFAHREN_ beginnen, also verentwegen zuständig sind
        if (parent.StartsWith("VERFAHREN_", System.StringComparison.OrdinalIgnoreCase))
        {
          //Holt alle Kinder vom Verfahrensknoten
          IEnumerable<string> kindKnoten = this.konfiguration.GetAllChildrenFromParent(this.Konfigurationsdatei, parent, out err);
          if (!string.IsNullOrWhiteSpace(err))
          {
            return false;
          }

          //Geht durch die Kinder durch
          foreach (string knoten in kindKnoten)
          {
            //Gebraucht für die zukünftige Verfahrensliste
            VerfahrensEinstellung verfahrensEinstellung = new VerfahrensEinstellung
            {
              Id = knoten,
              VerfahrensKuerzel = parent.Substring("VERFAHREN_".Length)
            };

            //Holt sich den Value des aktuellen Kindknotens
            string kindValue = this.konfiguration.LeseWert(this.Konfigurationsdatei, parent, knoten, out err);

            //Schaut ob der Wert mit ",q" endet, wenn ja soll der Wert nicht an Dakota gesendet werden, sondern nur der Quittungsserver genutzt werden
            verfahrensEinstellung.Senden = !kindValue.EndsWith(",q", System.StringComparison.OrdinalIgnoreCase);

            //Statusabfrage ist für jedes Verfahren erlaubt
            verfahrensEinstellung.Statusabfrage = true;

            //Quittung ist für jedes Verfahren erlaubt
            verfahrensEinstellung.Quittung = true;

            //Gibt welcher Server für dieses Verfahren zuständig ist
            verfahrensEinstellung.ExtraServer = this.konfiguration.GetExtraServerValue(kindValue, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
              return false;
            }

            //Fügt das Verfahren der Liste hinzu
            this.Verfahren.Add(verfahrensEinstellung);
          }
        }
      }

      //Sortiert die Liste mittels Comparer
      if (this.Verfahren != null)
      {
        // The list is sorted after all entries are read. The lookups below return the first match,
        // so the comparer decides which of several matching entries wins.
        VerfahrensEinstellung.VerfahrensComparer comparer = new VerfahrensEinstellung.VerfahrensComparer();
        this.Verfahren.Sort(comparer);
      }

      return true;
    }

    /// <summary>
    /// Ermittelt ob dieses Verfahren (für bekannte DAEST) via Extra gesendet (Senden) werden soll
    /// </summary>
    /// <param name="verfahrensKuerzel">verfahren welches überprüft wird</param>
    /// <param name="datenannahmeStelle">aktuelle Datenannahmestelle</param>
    /// <returns>true falls gesendet werden soll, ansonsten false</returns>
    public bool SendenViaExtra(string verfahrensKuerzel, string datenannahmeStelle)
    {
      // The lookup is case-insensitive on both the short code and the data-acceptance-point Id.
      // With no match, FirstOrDefault returns false, so unknown entries are not sent.
      return this.Verfahren
        .Where(verfahrensEinstellung => string.Compare(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, System.StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(verfahrensEinstellung.Id, datenannahmeStelle, System.StringComparison.OrdinalIgnoreCase) == 0)
        .Select(verfahrensEinstellung => verfahrensEinstellung.Senden)
        .FirstOrDefault();
    }

    /// <summary>
    /// Gibt den Extraserver für das.. für diese DEST zurück
    /// </summary>
    public DakotaConstant.Extra.ExtraServerType ExtraServer(string verfahrensKuerzel, string datenannahmeStelle)
    {
      // With no match, the result is the enum's default value (0). This is unlike GetExtraServer,
      // which falls back to GKV explicitly.
      return this.Verfahren
        .Where(verfahrensEinstellung => string.Compare(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, System.StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(verfahrensEinstellung.Id, datenannahmeStelle, System.StringComparison.OrdinalIgnoreCase) == 0)
        .Select(verfahrensEinstellung => verfahrensEinstellung.ExtraServer)
        .FirstOrDefault();
    }

    /// <summary>
    /// Ermittelt ob eine Statusabfrage für dieses Verfahren (für bekannte DAEST) via Extra gestellt werden darf
    /// </summary>
    /// <param name="verfahrensKuerzel">verfahren welches überprüft wird</param>
    /// <param name="datenannahmeStelle">aktuelle Datenannahmestelle</param>
    /// <returns>true falls erlaubt, ansonsten false</returns>
    public bool StatusabfrageViaExtra(DakotaConstant.Extra.ExtraServerType extraServer, string datenannahmeStelle, string verfahrensKuerzel)
    {
      // The server must match first. A caller passing "*" as the data-acceptance point matches any
      // entry of the procedure on that server; a stored Id of "*" gets no special treatment. With
      // no match, the result is false.
      return this.Verfahren
        .Where(verfahrensEinstellung => verfahrensEinstellung.ExtraServer == extraServer)
        .Where(verfahrensEinstellung => (string.Compare(verfahrensKuerzel, verfahrensEinstellung.VerfahrensKuerzel, System.StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(datenannahmeStelle, verfahrensEinstellung.Id, System.StringComparison.OrdinalIgnoreCase) == 0) ||
                                     (string.Compare(verfahrensKuerzel, verfahrensEinstellung.VerfahrensKuerzel, System.StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(datenannahmeStelle, "*", System.StringComparison.OrdinalIgnoreCase) == 0))
        .Select(verfahrensEinstellung => verfahrensEinstellung.Statusabfrage)
        .FirstOrDefault();
    }

    /// <summary>
    /// Ermittelt ob für dieses Verfahren (für bekannte DAEST) eine Quittung/Message an den APM- Quittung- Adapter gesendet wird
    /// </summary>
    /// <param name="verfahrensKuerzel">verfahren welches überprüft wird</param>
    /// <param name="datenannahmeStelle">aktuelle Datenannahmestelle</param>
    /// <returns>true falls eine Quittung gestellt werden darf, ansonsten false</returns>
    public bool QuittungViaExtra(string verfahrensKuerzel, string datenannahmeStelle)
    {
      // Quittung is set to true for every read entry, so the result is true exactly when a
      // matching entry exists.
      return this.Verfahren
        .Where(verfahrensEinstellung => string.Compare(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, System.StringComparison.OrdinalIgnoreCase)
                                        == 0
                                        && string.Compare(verfahrensEinstellung.Id, datenannahmeStelle, System.StringComparison.OrdinalIgnoreCase) == 0)
        .Select(verfahrensEinstellung => verfahrensEinstellung.Quittung)
        .FirstOrDefault();
    }

    /// <summary>
    /// Gibt den Extraserver das gesuchte Verfahren zurück (Für dieses API die DAEST)
    /// </summary>
    /// <param name="verfahrensKuerzel">Verfahrenkuerzel des Verfahrens</param>
    /// <param name="datenannahmeStelle">Id des jeweiligen verfahrens also für das eXTra Pendant die DAEST</param>
    /// <returns>Extraserver Art</returns>
    public DakotaConstant.Extra.ExtraServerType GetExtraServer(string verfahrensKuerzel, string datenannahmeStelle)
    {
      // The first entry in sorted order wins. If nothing matches, or no procedures were read, the
      // result is GKV.
      foreach (VerfahrensEinstellung verfahrensEinstellung in this.Verfahren)
      {
        if (string.Compare(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, System.StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(verfahrensEinstellung.Id, datenannahmeStelle, System.StringComparison.OrdinalIgnoreCase) == 0)
        {
          return verfahrensEinstellung.ExtraServer;
        }
      }

      //Default wert GKV
      return DakotaConstant.Extra.ExtraServerType.GKV;
    }

    /// <summary>
    /// Gibt die URL des angefragten Extraservers zurück, falls dieser nicht gefunden wird dann wird ein Leerstring zurückgegeben
    /// </summary>
    /// <param name="extraServer">Zu suchender Extraserver</param>
    /// <returns>Suchergebnis oder Leerstring</returns>
    public string GetExtraServerUrlMeldung(DakotaConstant.Extra.ExtraServerType extraServer)
    {
      //Sucht alle in der Liste vorhandenen Kommunikationsservers raus
      foreach (ExtraKommunikation eXTraKommunikation in this.KommunikationsEinstellungen)
      {
        //Falls der gesuchte Server gefunden wird die URL zurückgegeben
        if (eXTraKommunikation.ExtraServer == extraServer)
        {
          // Returns the URL of the first entry for the server. Only one entry per server is added
          // during a single read.
          return eXTraKommunikation.Meldung.URI;
        }
      }

      // An empty string means the server was not read, for example a disabled KV264 or a non-HKP
      // variant.
      return string.Empty;
    }

    /// <summary>
    /// Gibt die URL des angefragten Extraservers zurück, falls dieser nicht gefunden wird dann wird ein Leerstring zurückgegeben
    /// </summary>
    /// <param name="extraServer">Zu suchender Extraserver</param>
    /// <returns>Suchergebnis oder Leerstring</returns>
    public string GetExtraServerUrlStatusabfrage(DakotaConstant.Extra.ExtraServerType extraServer)
    {
      //Sucht alle in der Liste vorhandenen Kommunikationsservers raus
      foreach (ExtraKommunikation eXTraKommunikation in this.KommunikationsEinstellungen)
      {
        //Falls der gesuchte Server gefunden wird die URL zurückgegeben
        if (eXTraKommunikation.ExtraServer == extraServer)
        {
          return eXTraKommunikation.Statusabfrage.URI;
        }
      }

      return string.Empty;
    }

    /// <summary>
    /// Gibt die URL des angefragten Extraservers zurück, falls dieser nicht gefunden wird dann wird ein Leerstring zurückgegeben
    /// </summary>
    /// <param name="extraServer">Zu suchender Extraserver</param>
    /// <returns>Suchergebnis oder Leerstring</returns>
    public string GetExtraServerUrlQuittung(DakotaConstant.Extra.ExtraServerType extraServer)
    {
      //Sucht alle in der Liste vorhandenen Kommunikationsservers raus
      foreach (ExtraKommunikation eXTraKommunikation in this.KommunikationsEinstellungen)
      {
        //Falls der gesuchte Server gefunden wird die URL zurückgegeben
        if (eXTraKommunikation.ExtraServer == extraServer)
        {
          return eXTraKommunikation.Quittung.URI;
        }
      }

      return string.Empty;
    }
  }
}
