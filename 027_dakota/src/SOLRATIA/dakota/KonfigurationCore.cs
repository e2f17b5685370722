/*
 * Reads all configuration data from the system directory into one KonfigurationGesamt object, one
 * section after another. LeseKonfiguration builds each section object from the passed
 * Konfiguration and calls its reader, either with a file path under SystemVerzeichnis or with an
 * empty string. It stops at the first section that returns false or throws, and leaves a message
 * for that section in err. The order is fixed because later sections use earlier results: Extra
 * needs the Allgemein options, and Zertifikate needs the proxy, crypt and log-directory settings.
 * Each read of SystemVerzeichnis works out the directory again and also updates
 * IstDakotaInstalliert.
 */
using System.IO;
using System.Linq;

namespace Solratia.dakota
{
  /// <summary>
  /// Konfiguration
  /// </summary>
  public class KonfigurationCore
  {
    /// <summary>
    /// Used only through the null-conditional operator, so when no logger is assigned, the warnings
    /// about failed directory creation are dropped without any message.
    /// </summary>
    internal NLog.Logger logger;
    /// <summary>
    /// Supplies the default system directory. It may be null; then only ClientSystemVerzeichnis can
    /// provide a path.
    /// </summary>
    internal readonly IGetSystemVerzeichnis getSystemVerzeichnis;


    /// <summary>Konfigurations Klasse (interne Kapselung)
    ///
    /// Die Konfiguration beschreibt die Parameter, welche das Verhalten von DAKOTA regelt.
    /// </summary>
    protected KonfigurationCore(IGetSystemVerzeichnis getSystemVerzeichnis)
    {
      this.getSystemVerzeichnis = getSystemVerzeichnis;
      // Both flags start as true, so a new instance reads everything and checks directories unless
      // the caller turns them off before calling LeseKonfiguration.
      this.AlleKonfigurationsdatenLesen = true;
      this.VerzeichnisseBeimLesenPruefen = true;
    }

    /// <summary>
    /// Sollen alle Konfigurationsdaten gelesen werden?
    /// </summary>
    public bool AlleKonfigurationsdatenLesen { private get; set; }

    /// <summary>
    /// Für welches System soll die Konfiguration genutzt werden?
    /// </summary>
    public InstallationType InstallationsTyp { get; set; }

    /// <summary>
    /// Variante
    /// </summary>
    public Variante.DakotaVariante DakotaVariante { get; protected set; }

    /// <summary>
    /// Ist DAKOTA für die angegebene Variante installiert?
    /// </summary>
    public bool IstDakotaInstalliert { get; private set; }

    /// <summary>
    /// Das Systemverzeichnis für den Client kann auch, wenn es von der normalen Suche
    /// abweicht, hier eingetragen werden.
    /// </summary>
    public string ClientSystemVerzeichnis { get; set; }

    /// <summary>
    /// Sollen die konfigurierten Verzeichnisse beim Lesen geprüft(und ggf. angelegt) werden?
    /// </summary>
    public bool VerzeichnisseBeimLesenPruefen { private get; set; }

    /// <summary>
    /// Systemverzeichnis
    /// </summary>
    public string SystemVerzeichnis
    {
      get
      {
        // ClientSystemVerzeichnis wins when it is not blank. It is also returned when no
        // getSystemVerzeichnis exists, even if it is blank or null. Example:
        // ClientSystemVerzeichnis is empty and getSystemVerzeichnis.Path is "D:\Sys", so the
        // result is "D:\Sys". With ClientSystemVerzeichnis "E:\Alt", the result is "E:\Alt"
        // whatever the injected path says.
        string pfad = (!string.IsNullOrWhiteSpace(this.ClientSystemVerzeichnis) || getSystemVerzeichnis == null)
          ? this.ClientSystemVerzeichnis : getSystemVerzeichnis.Path;

        // Side effect of every get. IstDakotaInstalliert is only current after SystemVerzeichnis
        // has been read, and it becomes false when the chosen path is null, empty or whitespace.
        this.IstDakotaInstalliert = !string.IsNullOrWhiteSpace(pfad);

        return pfad;
      }
    }

    /// <summary>
    /// Liest die Konfiguration ein.
    /// 
    /// Die folgenden Eigenschaften sind vor dem Aufruf vorzubelegen:
    /// AlleKonfigurationsdatenLesen, DakotaVariante, SystemVerzeichnis
    /// </summary>
    /// <param name="konfiguration">Konfiguration</param>
    /// <param name="application">Informationen zu Produkt und Hersteller</param>
    /// <param name="konfigurationGesamt">Konfiguration</param>
    /// <param name="err">Fehlertext</param>
    /// <returns>True, wenn die Konfiguration gelesen werden konnte</returns>
    public bool LeseKonfiguration(Konfiguration konfiguration, DakotaApplication application, out KonfigurationGesamt konfigurationGesamt, out string err)
    {
      // Allgemein is created and read first, because later steps use its Verzeichnis and Optionen
      // values (the Daten and Versand folders, IsKV264Enabled, CryptApi and Protokoll).
      konfigurationGesamt = new KonfigurationGesamt
      {
        Allgemein = new Allgemein(konfiguration)
      };
      // Passes this instance's directory-check setting on to Allgemein before reading, so it
      // applies to that read.
      konfigurationGesamt.Allgemein.VerzeichnisseBeimLesenPruefen = this.VerzeichnisseBeimLesenPruefen;
      bool ergebnis;
      try
      {
        // If SystemVerzeichnis is null, Path.Combine throws ArgumentNullException. The catch below
        // turns that into an error text, so a missing installation ends the method with false
        // here.
        ergebnis = konfigurationGesamt.Allgemein.GetAllgemein(Path.Combine(this.SystemVerzeichnis, "Konfig.???"), out err);
      }
      catch (System.Exception ex)
      {
        // Every catch block in this method follows the same pattern: a German prefix for the
        // section plus the exception message, then return false. konfigurationGesamt keeps the
        // sections filled so far.
        err = string.Format(DakotaConstant.FormatProvider, "Die allgemeinen Parameter können nicht gelesen werden! {0}", ex.Message);
        return false;
      }

      if (!ergebnis)
      {
        return false;
      }

      // Annahmestellen is always constructed, even when reading is skipped, so the Erstellung loop
      // below can still reach AnnahmestellenListe.
      konfigurationGesamt.Annahmestellen = new Annahmestellen(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          ergebnis = konfigurationGesamt.Annahmestellen.GetAnnahmestellen(string.Empty, out err);
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Annahmestellen können nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      // For the Erstellung variant, each Annahmestelle with a non-blank Id gets a subfolder under
      // both Daten and Versand. The folder name is the first eight characters of the Id. Example:
      // Id "12345678XYZ" gives Daten\12345678 and Versand\12345678. Failures are only logged and
      // do not stop the method.
      if (this.DakotaVariante == Variante.DakotaVariante.Erstellung)
      {
        foreach (var annahmestelle in konfigurationGesamt.Annahmestellen.AnnahmestellenListe.Where(annahmestelle => !string.IsNullOrWhiteSpace(annahmestelle.Id)))
        {
          string err2;
          if (!Helper.CreateDirectory(Path.Combine(konfigurationGesamt.Allgemein.Verzeichnis.Daten, annahmestelle.Id.Substring(0, 8)), out err2))
          {
            this.logger?.Warn(err2);
          }
          if (!Helper.CreateDirectory(Path.Combine(konfigurationGesamt.Allgemein.Verzeichnis.Versand, annahmestelle.Id.Substring(0, 8)), out err2))
          {
            this.logger?.Warn(err2);
          }
        }
      }

      // Builds a new DakotaApplication holding only Product and Manufacturer from the caller's
      // object, instead of storing the caller's instance.
      konfigurationGesamt.DakotaApplication = new DakotaApplication
      {
        Product = application.Product,
        Manufacturer = application.Manufacturer
      };

      // DefaultWerte, Email, Provider, SperrListe and Verfahren are always constructed but only
      // filled when AlleKonfigurationsdatenLesen is set on the passed Konfiguration.
      konfigurationGesamt.DefaultWerte = new DefaultWerte(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          ergebnis = konfigurationGesamt.DefaultWerte.GetDefault(Path.Combine(this.SystemVerzeichnis, "Default.???"), out err);
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Standardwerte können nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      konfigurationGesamt.Email = new Email(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          ergebnis = konfigurationGesamt.Email.GetNichtUnterstuetzteEmailClients(string.Empty, out err);
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die nicht unterstützten E-Mail-Programme können nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      // Extra, Synchron, DsrvExtraSetting and OstcKonfiguration are constructed only inside the
      // flag check. Without the flag these properties stay null, unlike the sections that are
      // constructed without it.
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        // Depends on Allgemein.Optionen, so this step must stay after the Allgemein read.
        konfigurationGesamt.Extra = new Extra(konfiguration, konfigurationGesamt.Allgemein.Optionen.IsKV264Enabled);
        try
        {
          ergebnis = konfigurationGesamt.Extra.GetExtra(Path.Combine(this.SystemVerzeichnis, "eXTra.???"), out err);
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die eXTra-Parameter können nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        konfigurationGesamt.Synchron = new Synchron(konfiguration);
        try
        {
          ergebnis = konfigurationGesamt.Synchron.GetSynchron(Path.Combine(this.SystemVerzeichnis, "Synchron.xml"), out err);
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Synchron-Parameter können nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        konfigurationGesamt.DsrvExtraSetting = new DsrvExtraSetting(konfiguration);
        try
        {
          ergebnis = konfigurationGesamt.DsrvExtraSetting.GetDsrvProcedureSetting(Path.Combine(this.SystemVerzeichnis, "DSRVExtra.xml"), out err);
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Einstellung für den DSRV-Kommunikationsserver können nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        konfigurationGesamt.OstcKonfiguration = new OstcKonfiguration(konfiguration);
        try
        {
          ergebnis = konfigurationGesamt.OstcKonfiguration.GetOstc(string.Empty, out err);
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die OSTC-Parameter können nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      // The proxy settings are read regardless of the flag. Zertifikate is given this same
      // ProxyKonfiguration further down, so this step must come first.
      konfigurationGesamt.ProxyKonfiguration = new ProxyKonfiguration(konfiguration);

      try
      {
        ergebnis = konfigurationGesamt.ProxyKonfiguration.GetProxy(out err);
      }
      catch (System.Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Proxyeinstelllungen können nicht gelesen werden! {0}", ex.Message);
        return false;
      }

      if (!ergebnis)
      {
        return false;
      }

      konfigurationGesamt.Provider = new Provider(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          ergebnis = konfigurationGesamt.Provider.GetProvider(string.Empty, out err);
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Provider-Voreinstellungen können nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      // GetSperrliste and GetProxy take no path argument, unlike the file-based readers.
      konfigurationGesamt.SperrListe = new SperrListe(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          ergebnis = konfigurationGesamt.SperrListe.GetSperrliste(out err);
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Sperrliste kann nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      konfigurationGesamt.Verfahren = new Verfahren(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          ergebnis = konfigurationGesamt.Verfahren.GetVerfahren(Path.Combine(this.SystemVerzeichnis, "Verfahren.???"), out err);
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Verfahren können nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      // The Auf file is optional. Its absence is not an error; only a failed read of an existing
      // file is.
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          var pfad = Path.Combine(this.SystemVerzeichnis, "Auf.???");
          // The path is passed by ref, so KonfigurationsdateiExistiert may replace it. GetAuf
          // receives whatever path comes back.
          konfigurationGesamt.VorbelegungAuftragssatzVorhanden = konfiguration.KonfigurationsdateiExistiert(ref pfad, Konfiguration.AccessType.Lesen);
          // When the file is missing, GetAuf is skipped. ergebnis still holds true from the
          // Verfahren read, because any false there already returned, so the check below passes.
          if (konfigurationGesamt.VorbelegungAuftragssatzVorhanden)
          {
            konfigurationGesamt.VorbelegungAuftragssatz = new VorbelegungAuftragssatz(konfiguration);
            ergebnis = konfigurationGesamt.VorbelegungAuftragssatz.GetAuf(pfad, out err);
          }
        }
        catch (System.Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Vorbelgung für die Auftragssatzdatei kann nicht gelesen werden! {0}", ex.Message);
          return false;
        }

        if (!ergebnis)
        {
          return false;
        }
      }

      // The encryption implementation is chosen by the CryptApi option from Allgemein and handed
      // to Zertifikate below.
      var icrypt = CryptFactory.GetCrpytApi(konfigurationGesamt.Allgemein.Optionen.CryptApi);


      // Zertifikate is read whether or not the flag is set. It needs the proxy settings, the crypt
      // implementation and the protocol directory, all assigned before GetAlleZertifikate runs.
      konfigurationGesamt.Zertifikate = new Zertifikate(konfiguration)
      {
        ProxyKonfiguration = konfigurationGesamt.ProxyKonfiguration
      };
      try
      {
        konfigurationGesamt.Zertifikate.Icrypt = icrypt;
        konfigurationGesamt.Zertifikate.ProtokollVerzeichnis = konfigurationGesamt.Allgemein.Verzeichnis.Protokoll;
        ergebnis = konfigurationGesamt.Zertifikate.GetAlleZertifikate(out err);
      }
      catch (System.Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Zertifikate können nicht gelesen werden! {0}", ex.Message);
        return false;
      }

      if (!ergebnis)
      {
        return false;
      }

      // KuServer, Lizenz and UpdateServer are always constructed and read, each with an empty path
      // argument. Any failure ends the method like the sections before.
      konfigurationGesamt.KuServer = new KuServer(konfiguration);
      try
      {
        ergebnis = konfigurationGesamt.KuServer.GetKuServer(string.Empty, out err);
      }
      catch (System.Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Kundenserverdaten können nicht gelesen werden! {0}", ex.Message);
        return false;
      }

      if (!ergebnis)
      {
        return false;
      }

      konfigurationGesamt.Lizenz = new Lizenz(konfiguration);
      try
      {
        ergebnis = konfigurationGesamt.Lizenz.GetLizenz(string.Empty, out err);
      }
      catch (System.Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Lizenzdaten können nicht gelesen werden! {0}", ex.Message);
        return false;
      }

      if (!ergebnis)
      {
        return false;
      }


      konfigurationGesamt.UpdateServer = new UpdateServer(konfiguration);
      try
      {
        ergebnis = konfigurationGesamt.UpdateServer.GetUpdateServer(string.Empty, out err);
      }
      catch (System.Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Zusatzeinstellungen für den Stammdatenserver können nicht gelesen werden! {0}", ex.Message);
        return false;
      }

      if (!ergebnis)
      {
        return false;
      }

      // The license number is read from mf.dat in the system directory with a separate Crypt
      // instance, not with the CryptApi implementation chosen above.
      var mfCrypt = new Crypt();
      try
      {
        var pfad = Path.Combine(this.SystemVerzeichnis, "mf.dat");
        // This reader reports failure through err, not through a return flag. Any non-blank err
        // counts as an error, even when a number was returned. Its second out value is discarded.
        konfigurationGesamt.Lizenznummer = mfCrypt.LeseLizenzSchluessel(pfad, out _, out err);
        if (!string.IsNullOrWhiteSpace(err))
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Lizenznummer kann nicht ermittelt werden! {0}", err);
          return false;
        }
      }
      catch (System.Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Lizenznummer kann nicht ermittelt werden! {0}", ex.Message);
        return false;
      }

      // Ordinal, case-insensitive comparison against one fixed license number. A null Lizenznummer
      // compares as unequal, so IstEntwicklerVersion becomes false.
      konfigurationGesamt.IstEntwicklerVersion = (string.Compare(konfigurationGesamt.Lizenznummer, "00004711", System.StringComparison.OrdinalIgnoreCase) == 0);

      // The euBP settings exist only for the EU variant. For the EU variant the object is created
      // regardless of the flag, but it is only filled when AlleKonfigurationsdatenLesen is set.
      // For other variants the property stays null.
      if (this.DakotaVariante == Variante.DakotaVariante.EU)
      {
        konfigurationGesamt.euBPSetting = new EubpSetting(konfiguration);
        if (konfiguration.AlleKonfigurationsdatenLesen)
        {
          try
          {
            ergebnis = konfigurationGesamt.euBPSetting.GetSetting(Path.Combine(this.SystemVerzeichnis, "euBPSetting.???"), out err);
          }
          catch (System.Exception ex)
          {
            err = string.Format(DakotaConstant.FormatProvider, "Die euBP-Einstellungen können nicht gelesen werden! {0}", ex.Message);
            return false;
          }

          if (!ergebnis)
          {
            return false;
          }
        }
      }

      // Reaching this point means every section that was attempted reported success. Sections
      // skipped because of the flag or the variant are left null or unread.
      return true;
    }

    /// <summary>
    /// Abbildung aller gelesenen Konfigurationsdaten
    /// </summary>
    public class KonfigurationGesamt
    {
      /// <summary>
      /// Allgemein
      /// </summary>
      public Allgemein Allgemein { get; set; }

      /// <summary>
      /// Annahmestellen
      /// </summary>
      public Annahmestellen Annahmestellen { get; set; }

      /// <summary>
      /// Umgebung
      /// </summary>
      public DakotaApplication DakotaApplication { get; set; }

      /// <summary>
      /// Standardwerte
      /// </summary>
      public DefaultWerte DefaultWerte { get; set; }

      /// <summary>
      /// Email
      /// </summary>
      public Email Email { get; set; }

      /// <summary>
      /// Extra
      /// </summary>
      public Extra Extra { get; set; }

      /// <summary>
      /// Synchron
      /// </summary>
      public Synchron Synchron { get; set; }

      /// <summary>
      /// DSRVExtra
      /// </summary>
      public DsrvExtraSetting DsrvExtraSetting { get; set; }

      /// <summary>
      /// Ostc
      /// </summary>
      public OstcKonfiguration OstcKonfiguration { get; set; }

      /// <summary>
      /// Provider
      /// </summary>
      public Provider Provider { get; set; }

      /// <summary>
      /// Proxy
      /// </summary>
      public ProxyKonfiguration ProxyKonfiguration { get; set; }

      /// <summary>
      /// Sperrliste
      /// </summary>
      public SperrListe SperrListe { get; set; }

      /// <summary>
      /// Vorbelegung für Auftragssatzdatei existiert?
      /// </summary>
      public bool VorbelegungAuftragssatzVorhanden { get; set; }

      /// <summary>
      /// Verfahren
      /// </summary>
      public Verfahren Verfahren { get; set; }

      /// <summary>
      /// VorbelegungAuftragssatz
      /// </summary>
      public VorbelegungAuftragssatz VorbelegungAuftragssatz { get; set; }

      /// <summary>
      /// Zertifikate
      /// </summary>
      public Zertifikate Zertifikate { get; set; }

      /// <summary>
      /// Kundenserver
      /// </summary>
      public KuServer KuServer { get; set; }

      /// <summary>
      /// Lizenz
      /// </summary>
      public Lizenz Lizenz { get; set; }

      /// <summary>
      /// UpdateServer
      /// </summary>
      public UpdateServer UpdateServer { get; set; }

      /// <summary>
      /// euBPSetting
      /// </summary>
      public EubpSetting euBPSetting { get; set; }

      /// <summary>
      /// Lizenznummer
      /// </summary>
      public string Lizenznummer { get; set; }

      /// <summary>
      /// Prüft, ob es sich um eine Entwicklerversion handelt
      /// </summary>
      public bool IstEntwicklerVersion { get; set; }

      /// <summary>
      /// AnwenderDat-Datei für einen Benutzer
      /// </summary>
      public AnwenderDat AnwenderDaten { get; set; }
    }

    /// <summary>
    /// Für welches System soll die Konfiguration genutzt werden?
    /// </summary>
    public enum InstallationType
    {
      /// <summary>
      /// Noch nicht definiert
      /// </summary>
      Unbekannt = 0,

      /// <summary>
      /// Normale Installation == Client und Server auf einem PC
      /// </summary>
      NormaleInstallation = 1,

      /// <summary>
      /// Client-Installation
      /// </summary>
      ClientInstallation = 2,

      /// <summary>
      /// Server-Installation
      /// </summary>
      ServerInstallation = 3
    }
  }
}
