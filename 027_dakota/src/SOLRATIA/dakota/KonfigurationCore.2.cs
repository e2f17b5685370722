/*
 * Builds the full set of configuration objects in one pass, reading each area mostly from files in
 * the system directory and stopping at the first failure with a message in err. LeseKonfiguration
 * creates the parts of KonfigurationGesamt in a fixed order. Several parts are read only when the
 * passed Konfiguration has AlleKonfigurationsdatenLesen set, while general settings, proxy,
 * certificates, customer server, license, update server and license number are read every time.
 * Order matters because the general settings supply directories and the crypt API, and the proxy
 * settings are handed to the certificate reader. Each read of SystemVerzeichnis also refreshes
 * IstDakotaInstalliert.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using NLog;

namespace SOLRATIA.dakota
{
  public class KonfigurationCore
  {
    /// <summary>
    /// Every use in this code goes through ?., so a null logger only suppresses warnings.
    /// </summary>
    internal Logger Logger;
    internal readonly IGetSystemVerzeichnis GetSystemVerzeichnis;

    /// <summary>
    /// LeseKonfiguration reads this flag from the Konfiguration passed to it, which need not be
    /// this instance.
    /// </summary>
    public bool AlleKonfigurationsdatenLesen { private get; set; }

    public InstallationsTypEnum InstallationsTyp { get; set; }

    public Variante.DakotaVarianteEnum DakotaVariante { get; protected set; }

    public bool IstDakotaInstalliert { get; private set; }

    public string ClientSystemVerzeichnis { get; set; }

    /// <summary>
    /// Copied into Allgemein by LeseKonfiguration before the general settings are read.
    /// </summary>
    public bool VerzeichnisseBeimLesenPruefen { private get; set; }

    public string SystemVerzeichnis
    {
      get
      {
        //----------------------------
        // Wenn kein Objekt mit IGetSystemVerzeichnis vorhanden ist, dann wird das Client-Systemverzeichnis
        // akzeptiert!
        var systemVerzeichnis = GetSystemVerzeichnis == null ? ClientSystemVerzeichnis : GetSystemVerzeichnis.SystemVerzeichnis(DakotaVariante);
        // Each read of this property updates the flag: a null or empty directory marks the
        // installation as absent.
        IstDakotaInstalliert = !string.IsNullOrEmpty(systemVerzeichnis);
        return systemVerzeichnis;
      }
    }

    /// <summary>
    /// Both read-mode flags start as true, so a full read with directory checks is the default.
    /// </summary>
    protected KonfigurationCore(IGetSystemVerzeichnis getSystemVerzeichnis)
    {
      GetSystemVerzeichnis = getSystemVerzeichnis;
      AlleKonfigurationsdatenLesen = true;
      VerzeichnisseBeimLesenPruefen = true;
    }

    public bool LeseKonfiguration(Konfiguration konfiguration, DakotaApplication application, out KonfigurationGesamt konfigurationGesamt, out string err)
    {
      // Parts are assigned as they are created, so on a false return konfigurationGesamt is only
      // partly filled.
      konfigurationGesamt = new KonfigurationGesamt { Allgemein = new Allgemein(konfiguration) };
      konfigurationGesamt.Allgemein.VerzeichnisseBeimLesenPruefen = VerzeichnisseBeimLesenPruefen;

      try
      {
        // Each reader's exceptions are caught and turned into a message plus false, so callers see
        // failures only through err and the return value.
        if (!konfigurationGesamt.Allgemein.GetAllgemein(Path.Combine(SystemVerzeichnis, @"Konfig.???"), out err))
          return false;
      }
      catch (Exception exception)
      {
        err = string.Format(StringHelper.FormatProvider, @"Die allgemeinen Parameter können nicht gelesen werden! {0}", exception.Message);
        return false;
      }

      // Always created, but filled only in full-read mode; otherwise its list stays empty and its
      // lookups return their not-found values.
      konfigurationGesamt.Annahmestellen = new Annahmestellen(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          if (!konfigurationGesamt.Annahmestellen.GetAnnahmestellen(string.Empty, out err))
            return false;
        }
        catch (Exception exception)
        {
          err = string.Format(StringHelper.FormatProvider, @"Die Annahmestellen können nicht gelesen werden! {0}", exception.Message);
          return false;
        }
      }

      // In the LE variant, a data folder and a dispatch folder are created for each entry with a
      // non-empty Id, each named after the first eight characters of the id. Those ids therefore
      // need at least eight characters. A folder that cannot be created is only logged.
      if (DakotaVariante == Variante.DakotaVarianteEnum.LE)
      {
        foreach (var annahmestelle in konfigurationGesamt.Annahmestellen.AnnahmestellenListe.Where(annahmestelle => !string.IsNullOrEmpty(annahmestelle.Id)))
        {
          string err2;
          if (!Helper.CreateDirectory(Path.Combine(konfigurationGesamt.Allgemein.Verzeichnis.Daten, annahmestelle.Id.Substring(0, 8)), out err2))
            Logger?.Warn(err2);

          if (!Helper.CreateDirectory(Path.Combine(konfigurationGesamt.Allgemein.Verzeichnis.Versand, annahmestelle.Id.Substring(0, 8)), out err2))
            Logger?.Warn(err2);
        }
      }

      // Only Product and Manufacturer are copied from the passed application into a new object.
      konfigurationGesamt.DakotaApplication = new DakotaApplication { Product = application.Product, Manufacturer = application.Manufacturer };

      konfigurationGesamt.DefaultWerte = new DefaultWerte(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          if (!konfigurationGesamt.DefaultWerte.GetDefault(Path.Combine(SystemVerzeichnis, @"Default.???"), out err))
            return false;
        }
        catch (Exception exception)
        {
          err = string.Format(StringHelper.FormatProvider, @"Die Standardwerte können nicht gelesen werden! {0}", exception.Message);
          return false;
        }
      }

      konfigurationGesamt.Email = new Email(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          if (!konfigurationGesamt.Email.GetNichtUnterstuetzteEmailClients(string.Empty, out err))
            return false;
        }
        catch (Exception exception)
        {
          err = string.Format(StringHelper.FormatProvider, @"Die nicht unterstützten E-Mail-Programme können nicht gelesen werden! {0}", exception.Message);
          return false;
        }
      }

      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        // Extra and OstcKonfiguration are created only in full-read mode and stay null otherwise,
        // unlike the parts above that are created every time.
        konfigurationGesamt.Extra = new Extra(konfiguration);
        try
        {
          if (!konfigurationGesamt.Extra.GetExtra(Path.Combine(SystemVerzeichnis, @"eXTRa.???"), out err))
            return false;
        }
        catch (Exception exception)
        {
          err = string.Format(StringHelper.FormatProvider, @"Die eXTra-Parameter können nicht gelesen werden! {0}", exception.Message);
          return false;
        }
      }

      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        konfigurationGesamt.OstcKonfiguration = new OstcKonfiguration(konfiguration);
        try
        {
          if (!konfigurationGesamt.OstcKonfiguration.GetOstc(string.Empty, out err))
            return false;
        }
        catch (Exception exception)
        {
          err = string.Format(StringHelper.FormatProvider, @"Die OSTC-Parameter können nicht gelesen werden! {0}", exception.Message);
          return false;
        }
      }

      konfigurationGesamt.ProxyKonfiguration = new ProxyKonfiguration(konfiguration);
      try
      {
        if (!konfigurationGesamt.ProxyKonfiguration.GetProxy(out err))
          return false;
      }
      catch (Exception exception)
      {
        err = string.Format(StringHelper.FormatProvider, @"Die Proxyeinstelllungen können nicht gelesen werden! {0}", exception.Message);
        return false;
      }

      konfigurationGesamt.Provider = new Provider(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          if (!konfigurationGesamt.Provider.GetProvider(string.Empty, out err))
            return false;
        }
        catch (Exception exception)
        {
          err = string.Format(StringHelper.FormatProvider, @"Die Provider-Voreinstellungen können nicht gelesen werden! {0}", exception.Message);
          return false;
        }
      }

      konfigurationGesamt.SperrListe = new SperrListe(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          if (!konfigurationGesamt.SperrListe.GetSperrliste(out err))
            return false;
        }
        catch (Exception exception)
        {
          err = string.Format(StringHelper.FormatProvider, @"Die Sperrliste kann nicht gelesen werden! {0}", exception.Message);
          return false;
        }
      }

      konfigurationGesamt.Verfahren = new Verfahren(konfiguration);
      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          if (!konfigurationGesamt.Verfahren.GetVerfahren(Path.Combine(SystemVerzeichnis, @"Verfahren.???"), out err))
            return false;
        }
        catch (Exception exception)
        {
          err = string.Format(StringHelper.FormatProvider, @"Die Verfahren können nicht gelesen werden! {0}", exception.Message);
          return false;
        }
      }

      if (konfiguration.AlleKonfigurationsdatenLesen)
      {
        try
        {
          var konfigurationsdatei = Path.Combine(SystemVerzeichnis, @"Auf.???");
          // The assignment inside the condition records whether the optional file is present. A
          // missing file is not an error and leaves VorbelegungAuftragssatz null.
          if ((konfigurationGesamt.VorbelegungAuftragssatzVorhanden = konfiguration.KonfigurationsdateiExistiert(ref konfigurationsdatei, Konfiguration.ZugriffEnum.Lesen)))
          {
            konfigurationGesamt.VorbelegungAuftragssatz = new VorbelegungAuftragssatz(konfiguration);
            if (!konfigurationGesamt.VorbelegungAuftragssatz.GetAuf(konfigurationsdatei, out err))
              return false;
          }
        }
        catch (Exception exception)
        {
          err = string.Format(StringHelper.FormatProvider, @"Die Vorbelgung für die Auftragssatzdatei kann nicht gelesen werden! {0}", exception.Message);
          return false;
        }
      }

      // A crypt implementation is attached only for the HealthOffCard API; for any other API the
      // certificates get null.
      ICryptCore verschluesselung = null;
      if (konfigurationGesamt.Allgemein.Optionen.CryptApi == Crypt.VerschluesselungsApi.HealthOffCard)
        verschluesselung = new CryptasHealth50();

      // The proxy settings must already be read here, because the certificate reader receives
      // them.
      konfigurationGesamt.Zertifikate = new Zertifikate(konfiguration) { ProxyKonfiguration = konfigurationGesamt.ProxyKonfiguration };
      try
      {
        konfigurationGesamt.Zertifikate.Icrypt = verschluesselung;
        konfigurationGesamt.Zertifikate.ProtokollVerzeichnis = konfigurationGesamt.Allgemein.Verzeichnis.Protokoll;
        if (!konfigurationGesamt.Zertifikate.GetAlleZertifikate(out err))
          return false;
      }
      catch (Exception exception)
      {
        err = string.Format(StringHelper.FormatProvider, @"Die Zertifikate können nicht gelesen werden! {0}", exception.Message);
        return false;
      }

      konfigurationGesamt.KuServer = new KuServer(konfiguration);
      try
      {
        if (!konfigurationGesamt.KuServer.GetKuServer(string.Empty, out err))
          return false;
      }
      catch (Exception exception)
      {
        err = string.Format(StringHelper.FormatProvider, @"Die Kundenserverdaten können nicht gelesen werden! {0}", exception.Message);
        return false;
      }

      konfigurationGesamt.Lizenz = new Lizenz(konfiguration);
      try
      {
        if (!konfigurationGesamt.Lizenz.GetLizenz(string.Empty, out err))
          return false;
      }
      catch (Exception exception)
      {
        err = string.Format(StringHelper.FormatProvider, @"Die Lizenzdaten können nicht gelesen werden! {0}", exception.Message);
        return false;
      }

      konfigurationGesamt.UpdateServer = new UpdateServer(konfiguration);
      try
      {
        if (!konfigurationGesamt.UpdateServer.GetUpdateServer(string.Empty, out err))
          return false;
      }
      catch (Exception exception)
      {
        err = string.Format(StringHelper.FormatProvider, @"Die Zusatzeinstellungen für den Stammdatenserver können nicht gelesen werden! {0}", exception.Message);
        return false;
      }

      var crypt = new Crypt();
      try
      {
        var dateiLizenznummer = Path.Combine(SystemVerzeichnis, @"mf.dat");
        int startIndex;
        // The start index is not used further, and a failed read is detected through err rather
        // than through the return value.
        konfigurationGesamt.Lizenznummer = crypt.LeseLizenzSchluessel(dateiLizenznummer, out startIndex, out err);
        if (!string.IsNullOrEmpty(err))
        {
          err = string.Format(StringHelper.FormatProvider, @"Die Lizenznummer kann nicht ermittelt werden! {0}", err);
          return false;
        }
      }
      catch (Exception exception)
      {
        err = string.Format(StringHelper.FormatProvider, @"Die Lizenznummer kann nicht ermittelt werden! {0}", exception.Message);
        return false;
      }

      // The developer flag is set when the license number equals a fixed value, compared ignoring
      // case.
      konfigurationGesamt.IstEntwicklerVersion = string.Compare(konfigurationGesamt.Lizenznummer, @"00004711", StringComparison.OrdinalIgnoreCase) == 0;

      return true;
    }

    /// <summary>
    /// Plain holder for all parts; LeseKonfiguration fills every property except AnwenderDaten.
    /// </summary>
    public class KonfigurationGesamt
    {
      public Allgemein Allgemein { get; set; }
      public Annahmestellen Annahmestellen { get; set; }
      public DakotaApplication DakotaApplication { get; set; }
      public DefaultWerte DefaultWerte { get; set; }
      public Email Email { get; set; }
      public Extra Extra { get; set; }
      public OstcKonfiguration OstcKonfiguration { get; set; }
      public Provider Provider { get; set; }
      public ProxyKonfiguration ProxyKonfiguration { get; set; }
      public SperrListe SperrListe { get; set; }
      public bool VorbelegungAuftragssatzVorhanden { get; set; }
      public Verfahren Verfahren { get; set; }
      public VorbelegungAuftragssatz VorbelegungAuftragssatz { get; set; }
      public Zertifikate Zertifikate { get; set; }
      public KuServer KuServer { get; set; }
      public Lizenz Lizenz { get; set; }
      public UpdateServer UpdateServer { get; set; }
      public string Lizenznummer { get; set; }
      public bool IstEntwicklerVersion { get; set; }
      public AnwenderDat AnwenderDaten { get; set; }
    }

    public enum InstallationsTypEnum
    {
      Unbekannt,
      NormaleInstallation,
      ClientInstallation,
      ServerInstallation
    }
  }
}
