/*
 * Loads one certificate's settings from its configuration file into an object graph (trust center,
 * request data, billing address, delivery channel with SMTP, MAPI or directory output), and writes
 * that graph back. GetZertifikat resolves the file, takes the certificate number and directory
 * name from the path, reads selection flags and older question/answer keys from the collection
 * file of Zertifikate, and then calls GetUebertragungsArt, GetZertifizierungsAntrag and
 * GetRechnungsAdresse in that order. When an ICryptCore is set, the request data is completed from
 * the installed certificate and the validity dates are written back. SetZertifikat writes the same
 * sections and moves question and answer into the certificate file. Any value found in non-Base64
 * form sets DateiAktualisieren, which makes GetZertifikat end with a rewrite through
 * SetZertifikat.
 */
using System;
using System.IO;
using Solratia.dakota.Ostc;

namespace Solratia.dakota
{
  /// <summary>
  /// Diese Klasse bietet Methoden zum Lesen (GetZertifikat) und Schreiben (SetZertifikat) von Zertifikatseinträgen in der Syscon-Datei.           \n
  /// Es ist zu beachten, das Methoden, die mit vorangestelltem 'Set' beginnen, nur bereits bestehende Einträge wieder nach
  /// syscon.ini zurückschreiben und die 'Set'-Methode somit erst nach Initialisierung mit GetZertifikat(...) sinnvoll einsetzbar ist.
  /// </summary>
  [Serializable]    //Für das Proxy
  public class Zertifikat : KonfigurationBase
  {

    #region Member

    /// <summary>
    /// Shared access object for every read, write and delete in this class; all section/key
    /// operations go through it with an explicit file name.
    /// </summary>
    private readonly Konfiguration konfiguration;                 //!<@brief Instanz zum Arbeiten mit der Konfigurationsdatei
    #endregion

    #region Properties

    /// <summary>
    /// ProxyKonfiguration
    /// </summary>
    public ProxyKonfiguration ProxyKonfiguration { private get; set; }
    /// <summary>
    /// Set by the read methods when a question, answer, request password or SMTP password is not in
    /// Base64-encrypted form, or when GetZertifikat fills the request email address; GetZertifikat
    /// then rewrites the file and clears the flag.
    /// </summary>
    private bool DateiAktualisieren { get; set; }

    #endregion

    #region Konstruktoren/Destruktor

    /// <summary>        
    /// Konstruktor                
    /// </summary>                

    public Zertifikat(Konfiguration konfiguration)
    {
      // Only the configuration access is injected; all other state comes from GetZertifikat or
      // from the setters.
      this.konfiguration = konfiguration;
      // Creates the sub-objects that GetZertifikat fills field by field, so those assignments need
      // no null checks; SmtpEinstellungen, MapiEinstellungen and VerzeichnisAusgabeEinstellungen
      // stay null until GetUebertragungsArt sets the ones it finds.
      TrustCenter = new TrustCenter();
      TestEmailAdresse = new EmailAdresse();
      KontaktEmailAdresse = new EmailAdresse();
      Antrag = new ZertifizierungsAntrag();
      RechnungsAdresse = new Ostc.Rechnungsadresse();
      Sicherheitsfrage = new VerschlWort();
      Sicherheitsantwort = new VerschlWort();

      // Without an ICryptCore, GetZertifizierungsAntrag reads validity, serial number and key
      // length from the file, and SicherungsKuerzel uses the stored status instead of asking for
      // the current one.
      Icrypt = null;
    }
    #endregion


    #region Public-Methoden

    /// <summary>
    /// Write-only from outside; when null, the certificate-store lookups in
    /// GetZertifizierungsAntrag and SicherungsKuerzel are skipped.
    /// </summary>
    public ICryptCore Icrypt { private get; set; }
    /// <summary>
    /// When blank, no CryptProtokollierung is created and null is passed to the ICryptCore calls.
    /// </summary>
    public string ProtokollVerzeichnis { private get; set; }
    /// <summary>
    /// Updated by every public Get/Set call to the file name returned by SetConfigurationFile, so
    /// later calls without a file name work on the same file.
    /// </summary>
    public string Konfigurationsdatei { get; internal set; }               //!<@brief Voller Pfadname der Konfigurationsdatei
    /// <summary>
    /// True when the certificate directory name starts with "DEL_" (case ignored); in
    /// GetZertifizierungsAntrag it turns several certificate-store errors into a success with
    /// values taken from the file.
    /// </summary>
    public bool IstGeloescht { get; private set; }
    public bool IstClientZertifikat { get; set; }
    public string Sid { get; set; }                                        //!<@brief SID
    //! \brief \htmlonly <PRE> Bezeichnung </PRE> \endhtmlonly Bezeichnung Zertifikat
    public string Bezeichnung { get; set; }
    //! \brief \htmlonly <PRE> VerzeichnisName </PRE> \endhtmlonly Verzeichnis für das Zertifikat
    public string VerzeichnisName { get; set; }                            //!<@brief Verzeichnis für das Zertifikat
    /// <summary>
    /// Taken from the directory path in GetZertifikat and always greater than zero after a
    /// successful read; it forms the key names ZERT{n}, QUESTION{n} and ANSWER{n} in the collection
    /// file, so ZertifikatsNummer 3 gives ZERT3.
    /// </summary>
    public int ZertifikatsNummer { get; set; }                               //!<@brief Zertifikatsnummer
    public VerschlWort Sicherheitsfrage { get; }                           //!<@brief Sicherheitsfrage
    public VerschlWort Sicherheitsantwort { get; }                         //!<@brief Sicherheitsantwort
    public TrustCenter TrustCenter { get; }                                //!<@brief TrustCenter-Daten
    public string TrustCenterName { get; set; }                            //!<@brief Name des Trustcenters
    public EmailAdresse TestEmailAdresse { get; set; }                     //!<@brief Email Adresse für den Zertifikatsantrag
    /// <summary>
    /// Computed on each read, with no backing field; the getter tries sources in a fixed order
    /// until one gives a non-blank address.
    /// </summary>
    public EmailAdresse EmailAdresse                                       //!<@brief Email-Adresse des Zertifikats
    {
      get
      {
        // The starting object depends on the delivery type: the SMTP sender address for
        // EMAIL_SMTP, the request's address for every other type; the fallbacks below write into
        // whichever object was chosen here.
        EmailAdresse result = UebertragungsArt == UebertragungCore.TransmissionType.EMAIL_SMTP ? SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse
          : Antrag.EmailAdresse;
        // First fallback: the SMTP sender address, if SMTP settings exist; for EMAIL_SMTP this is
        // the same object as the start and changes nothing.
        if (string.IsNullOrWhiteSpace(result.Adresse))
        {
          if (!string.IsNullOrWhiteSpace(SmtpEinstellungen?.Einstellungen?.AbsenderEmailAdresse?.Adresse))
          {
            result.Adresse = SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse;
          }
        }
        // Second fallback: the extra contact address read from VERSAND/EXTRAKONTAKT.
        if (string.IsNullOrWhiteSpace(result.Adresse) && !string.IsNullOrWhiteSpace(KontaktEmailAdresse.Adresse))
        {
          result.Adresse = KontaktEmailAdresse.Adresse;
        }
        // Third fallback: the request's contact address, which matters when the start was the SMTP
        // sender.
        if (string.IsNullOrWhiteSpace(result.Adresse))
        {
          if (!string.IsNullOrWhiteSpace(Antrag.EmailAdresse?.Adresse))
          {
            result.Adresse = Antrag.EmailAdresse.Adresse;
          }
        }
        // Last fallback reads VERSAND/SMTPEMAIL directly from the file, which covers delivery
        // types whose SMTP settings were never loaded; the read error is ignored and a blank value
        // leaves the address blank.
        if (string.IsNullOrWhiteSpace(result.Adresse))
        {
          string wert = konfiguration.LeseWert(Konfigurationsdatei, "VERSAND",
                                               "SMTPEMAIL", out string err);
          if (!string.IsNullOrWhiteSpace(wert))
          {
            result.Adresse = wert;
          }
        }
        return result;
      }
    }
    public EmailAdresse KontaktEmailAdresse { get; set; }                  //!<@brief Kontakt Email-Adresse des Zertifikats
    public UebertragungCore.TransmissionType UebertragungsArt { get; set; }  //!<@brief Übertragungsart
    public Smtp SmtpEinstellungen { get; set; }                            //!<@brief SMTP-Einstellungen
    public Mapi MapiEinstellungen { get; set; }                            //!<@brief MAPI-Einstellungen
    public VerzeichnisAusgabe VerzeichnisAusgabeEinstellungen { get; set; } //!<@brief VerzeichnisAusgabe-Einstellungen
    public ZertifizierungsAntrag Antrag { get; set; }                      //!<@brief Zertifizierungsantrag
    public Ostc.Rechnungsadresse RechnungsAdresse { get; set; }            //!<@brief Rechnungsadresse des Zertifikatnehmers
    public string ZertifikatsVerzeichnis { get; set; }                     //!<@brief Zertifikatverzeichnis
    public string LizenzNummer { get; set; }                               //!<@brief Name des Lizenzeintrages
    public bool IstAktivesZertifikat { get; set; }                         //!<@brief Zertifikat ist das Aktive
    public bool IstStandardZertifikat { get; set; }                        //!<@brief Zertifikat ist das Standard Zertifikat

    /// <summary>
    /// Gives a one-letter code for the request/backup state: "B" for a confirmed request with a
    /// confirmation date, "A" for a confirmed request without one or when a certificate response
    /// exists, "N" for everything else.
    /// </summary>
    public string SicherungsKuerzel                                        //!<@brief Anzeigekuerzel des Sicherungsvorgang
    {
      get
      {
        // Starts from the status stored by GetZertifizierungsAntrag; only an OK status is checked
        // again against the certificate store.
        Crypt.CertificateStatus certStatus = Antrag.CertificateStatus;

        // With Icrypt null, or with any stored status other than ZERTIFIKAT_OK, no lookup happens
        // and the stored status goes straight to the switch below.
        if ((certStatus == Crypt.CertificateStatus.ZERTIFIKAT_OK)
            && (Icrypt != null))
        {
          // Zertifikatsstatus (prüfen ob aktuell) ermitteln
          ICryptProtokollierung protokollierung = null;
          // A log is only created when a log directory is configured; the log is named after the
          // request Id.
          if (!string.IsNullOrWhiteSpace(ProtokollVerzeichnis))
          {
            protokollierung = new Crypt.CryptProtokollierung(ProtokollVerzeichnis,
                                                             Antrag.Id);
          }

          // The current status replaces the stored one, so a certificate that was OK when loaded
          // can now map to "N" in the switch.
          certStatus = Icrypt.ErmittleZertifikatsStatus(ZertifikatsVerzeichnis, Antrag.Id,
                                                         Antrag.Kennwort, protokollierung, out string statusErr);
          // Any error text from the status lookup counts as an invalid certificate, which maps to
          // "N".
          if (!string.IsNullOrWhiteSpace(statusErr))
          {
            certStatus = Crypt.CertificateStatus.ZERTIFIKAT_IST_UNGUELTIG;
          }
          // A ready certificate is still invalid outside its validity window, for example when
          // GueltigBis is already past or GueltigVon still lies ahead of DateTime.Now.
          if (certStatus == Crypt.CertificateStatus.ZERTIFIKAT_BEREIT)
          {
            if ((Antrag.ZertifikatGueltigBis < DateTime.Now)
                || (Antrag.ZertifikatGueltigVon > DateTime.Now))

              certStatus = Crypt.CertificateStatus.ZERTIFIKAT_IST_UNGUELTIG;
          }
        }

        // Only two statuses give a letter other than "N"; every ready, OK or invalid status falls
        // to the default.
        switch (certStatus)
        {
          case Crypt.CertificateStatus.ZERT_ANTRAG_BESTAETIGT:
            // A confirmed request gives "A" while AntragBestaetigtAm is null and "B" once a
            // confirmation date is recorded.
            return (Antrag.AntragBestaetigtAm == null) ? "A" : "B";
          case Crypt.CertificateStatus.ZERTIFIKATSANTWORT_VORHANDEN:
            return "A";
          default:
            return "N";
        }
      }
    }

    /// <summary>
    /// Zertifikatsdaten einlesen
    /// <param name="datei">Dateiname | null, aus dem die Zertifikatseigenschaften zu lesen sind.</param>
    /// <param name="err">Rückgabe Fehlermeldung</param>
    /// <returns>true, wenn Zertifikatsdaten gelesen werden konnten.</returns>
    /// </summary>                                                     

    public bool GetZertifikat(string datei, out string err)
    {
      // SetConfigurationFile gets the given name and the current Konfigurationsdatei, and returns
      // the resolved name in kDatei; on failure nothing on this object has been changed yet.
      if (!SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out string kDatei, out err))
      {
        return false;
      }
      Konfigurationsdatei = kDatei;                                //Dateiname, aus dem Einstellungen gelesen werden
      string verz;

      #region Zertifikatsverzeichnis
      //Zertifikatsverzeichnis erkennen
      if (!Helper.GetDirecoryName(kDatei, out verz, out err))
      {
        // Each failing step passes its error through GetErr with the file it was reading, so the
        // message names that file.
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }
      ZertifikatsVerzeichnis = verz;

      //Zertifikatsnummer erkennen                                  
      int zertNr = Helper.GetZertifikatsNummerVonPfadName(ZertifikatsVerzeichnis, out err);
      // The number must be positive; zero or less makes the whole read fail, because the
      // collection-file keys below depend on it.
      if (zertNr <= 0)
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }
      ZertifikatsNummer = zertNr;

      //Verzeichniseintrag daraus extrahieren
      VerzeichnisName = ZertifikatsVerzeichnis.Substring(ZertifikatsVerzeichnis.LastIndexOf('\\')).TrimStart('\\');
      // A "DEL_" prefix marks the certificate as deleted; this flag is needed before
      // GetZertifizierungsAntrag runs.
      IstGeloescht = VerzeichnisName.StartsWith("DEL_", StringComparison.OrdinalIgnoreCase);
      #endregion

      // A Zertifikate instance is created only to get the collection file name; the proxy setting
      // is passed on to it.
      Zertifikate zertifikate = new Zertifikate(konfiguration) { ProxyKonfiguration = ProxyKonfiguration };
      // SELECTED and STANDARD in the collection file hold directory names; this certificate is the
      // active or standard one when its own directory name matches, case ignored.
      string wert = konfiguration.LeseWert(zertifikate.Konfigurationsdatei, "ZERTIFIKAT",
                                           "SELECTED", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(zertifikate.Konfigurationsdatei, err);
        return false;
      }
      // A missing SELECTED value yields no match, so IstAktivesZertifikat becomes false and no
      // error is raised.
      IstAktivesZertifikat = (String.Compare(VerzeichnisName, wert, StringComparison.OrdinalIgnoreCase) == 0);

      wert = konfiguration.LeseWert(zertifikate.Konfigurationsdatei, "ZERTIFIKAT",
                                    "STANDARD", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(zertifikate.Konfigurationsdatei, err);
        return false;
      }
      IstStandardZertifikat = (String.Compare(VerzeichnisName, wert, StringComparison.OrdinalIgnoreCase) == 0);

      // The collection file's ZERT{n} entry is the first source for the display name; a non-blank
      // INFO/BEZEICHNUNG in the certificate file replaces it further down.
      Bezeichnung = konfiguration.LeseWert(zertifikate.Konfigurationsdatei, "ZERTIFIKAT",
                                            string.Format(DakotaConstant.FormatProvider,
                                            "ZERT{0}", ZertifikatsNummer), out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(zertifikate.Konfigurationsdatei, err);
        return false;
      }

      //Sicherheitsfrage aus syscon.ini lesen
      Sicherheitsfrage.Verschluesselt = konfiguration.LeseWert(zertifikate.Konfigurationsdatei, "SECURE",
                                                                    string.Format(DakotaConstant.FormatProvider,
                                                                    "QUESTION{0}", ZertifikatsNummer), out err);
      // QUESTION{n} and ANSWER{n} come from the collection file first; non-blank SECURE/QUESTION
      // and SECURE/ANSWER in the certificate file override them, and SetZertifikat later deletes
      // the collection-file keys.
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(zertifikate.Konfigurationsdatei, err);
        return false;
      }
      // The flag uses |= so that it collects over all encrypted values read in this call and is
      // never reset by a later value that is already in Base64 form.
      DateiAktualisieren |= !Sicherheitsfrage.IsBase64Verschluesselt;

      Sicherheitsantwort.Verschluesselt = konfiguration.LeseWert(zertifikate.Konfigurationsdatei, "SECURE",
                                                                    string.Format(DakotaConstant.FormatProvider,
                                                                    "ANSWER{0}", ZertifikatsNummer), out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(zertifikate.Konfigurationsdatei, err);
        return false;
      }
      DateiAktualisieren |= !Sicherheitsantwort.IsBase64Verschluesselt;

      // Per-certificate values only override when non-blank, so an empty INFO/BEZEICHNUNG keeps
      // the name from the collection file.
      wert = konfiguration.LeseWert(Konfigurationsdatei, "INFO",
                                     "BEZEICHNUNG", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }
      // An empty entry here must not clear the name taken from ZERT{n}.
      if (!string.IsNullOrWhiteSpace(wert))
      {
        Bezeichnung = wert;
      }

      // Reading the per-certificate question after the collection-file value gives it precedence;
      // its encoding is checked again because it replaces the value checked above.
      wert = konfiguration.LeseWert(Konfigurationsdatei, "SECURE",
                                    "QUESTION", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }
      if (!string.IsNullOrWhiteSpace(wert))
      {
        Sicherheitsfrage.Verschluesselt = wert;
        DateiAktualisieren |= !Sicherheitsfrage.IsBase64Verschluesselt;
      }

      wert = konfiguration.LeseWert(Konfigurationsdatei, "SECURE",
                                    "ANSWER", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }
      if (!string.IsNullOrWhiteSpace(wert))
      {
        Sicherheitsantwort.Verschluesselt = wert;
        DateiAktualisieren |= !Sicherheitsantwort.IsBase64Verschluesselt;
      }

      //TrustCenter Stammdaten aus syscon.ini lesen
      TrustCenter.Id = konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER",
                                              "AIK", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }

      // The trust center email goes into the existing EmailAdresse object of TrustCenter, whose
      // creation is not in this class.
      TrustCenter.EmailAdresse.Adresse = konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER",
                                                                "EMAIL", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }

      TrustCenterName = konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER",
                                              "NAME", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }

      // Testmail aus Default.??? holen  
      DefaultWerte defaults = new DefaultWerte(konfiguration);
      // The defaults file lives in the system directory; if it cannot be read, GetZertifikat fails
      // with the error from GetDefault, not wrapped by GetErr.
      if (!defaults.GetDefault(Path.Combine(konfiguration.SystemVerzeichnis, "Default.???"), out err))
      {
        return false;
      }

      // The test address always comes from the defaults file and is written straight into
      // VERSAND/TESTEMAIL, so this read also changes the certificate file.
      TestEmailAdresse.Adresse = defaults.TestEmailAdresse.Adresse;
      // A failed write of the test address ends the read with false.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND",
                                      "TESTEMAIL", TestEmailAdresse.Adresse, out err))
        return false;

      // Extra Kontaktadresse für Zertifikat aus syscon.ini lesen
      KontaktEmailAdresse.Adresse = konfiguration.LeseWert(Konfigurationsdatei, "VERSAND",
                                                           "EXTRAKONTAKT", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }

      // The delivery type must be read before the request, because SMTP reading can set
      // DateiAktualisieren and fills SmtpEinstellungen, which the EmailAdresse getter below uses.
      if (!GetUebertragungsArt(out err))  //Übertragungsart aus syscon.ini lesen
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }

      // Reads the request block and, with an ICryptCore, the certificate details; this also sets
      // Antrag.Id, which the default name below uses.
      if (!GetZertifizierungsAntrag(out err))
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }

      if (!GetRechnungsAdresse(out err))
      {
        err = konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }

      // Without any stored name, a name is built from the request Id, for example "Zertifikat für
      // " followed by the Id.
      if (string.IsNullOrWhiteSpace(Bezeichnung))
      {
        Bezeichnung = "Zertifikat für " + Antrag.Id;  //Bezeichnung ist noch leer, dann belegen
      }

      // The EmailAdresse getter runs its full fallback chain here, so a blank contact address is
      // filled from the SMTP sender, the request or the VERSAND/SMTPEMAIL entry.
      if (string.IsNullOrWhiteSpace(KontaktEmailAdresse.Adresse))
      {
        KontaktEmailAdresse.Adresse = EmailAdresse.Adresse;
      }

      // When the request itself has no email address, the contact address is copied into it and
      // the file is marked for rewriting so the copy is saved.
      if (!string.IsNullOrWhiteSpace(KontaktEmailAdresse?.Adresse))
      {
        if (string.IsNullOrWhiteSpace(Antrag.EmailAdresse?.Adresse))
        {
          // Antrag.EmailAdresse can be null here, for example when Antrag was replaced through its
          // setter, so it is created before use.
          if (Antrag.EmailAdresse == null)
          {
            Antrag.EmailAdresse = new EmailAdresse();
          }
          Antrag.EmailAdresse.Adresse = KontaktEmailAdresse.Adresse;
          DateiAktualisieren = true;
        }
      }

      //hat die Konfigurationsdatei eine veraltete Syntax ?
      if (DateiAktualisieren)
      {
        // Rewrites the whole certificate into the same file; the error of this rewrite is
        // discarded, so GetZertifikat still returns true if the rewrite fails.
        SetZertifikat(Konfigurationsdatei, out string _);
        DateiAktualisieren = false;
      }
      return true;
    }


    /// <summary>
    /// Zertifikatsdaten in Datei schreiben                          
    /// <param name="datei">Dateiname | null, in den die Zertifikatseigenschaften zu schreiben sind.</param>
    /// <param name="err">Rückgabe Fehlermeldung</param>
    /// <returns>true, wenn Zertifikatsdaten geschrieben werden konnten.</returns>
    /// </summary>                

    public bool SetZertifikat(string datei, out string err)
    {
      // Write counterpart to GetZertifikat; it writes the values this object holds, so calling it
      // without a prior GetZertifikat writes default or empty values.
      if (!SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Schreiben, out string kDatei, out err))
      {
        return false;
      }
      Konfigurationsdatei = kDatei;                                //Dateiname, in den Einstellungen geschrieben werden

      // The same default name as in GetZertifikat, so a blank name is never written.
      if (string.IsNullOrWhiteSpace(Bezeichnung))
      {
        Bezeichnung = "Zertifikat für " + Antrag.Id;  //Bezeichnung ist noch leer, dann belegen
      }
      // Every failing write is passed through SetErr with the certificate file name, including the
      // deletes in the collection file further down.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "INFO",
                                      "BEZEICHNUNG", Bezeichnung, out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }

      // The question is written into the certificate file before its QUESTION{n} copy is removed
      // from the collection file, so a failed write leaves the old entry in place.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "SECURE",
                                      "QUESTION", Sicherheitsfrage.Verschluesselt, out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }
      // Used only for the collection file name in the two deletes below.
      Zertifikate zertifikate = new Zertifikate(konfiguration) { ProxyKonfiguration = ProxyKonfiguration };

      // Removes the collection file's QUESTION{n}; later reads then take the question from the
      // certificate file only.
      if (!konfiguration.LoescheWert(zertifikate.Konfigurationsdatei, "SECURE",
                                     string.Format(DakotaConstant.FormatProvider,
                                     "QUESTION{0}", ZertifikatsNummer), out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }

      // Same write-then-delete order as for the question, with ANSWER{n}.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "SECURE",
                                      "ANSWER", Sicherheitsantwort.Verschluesselt, out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }

      // Deleting ANSWER{n} completes moving both security values out of the collection file.
      if (!konfiguration.LoescheWert(zertifikate.Konfigurationsdatei, "SECURE",
                                     string.Format(DakotaConstant.FormatProvider,
                                     "ANSWER{0}", ZertifikatsNummer), out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }


      //TrustCenter Stammdaten in syscon.ini schreiben
      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "TRUSTCENTER",
                                      "AIK", TrustCenter.Id, out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "TRUSTCENTER",
                                      "EMAIL", TrustCenter.EmailAdresse.Adresse, out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "TRUSTCENTER",
                                      "NAME", TrustCenterName, out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }

      // The delivery settings are written before the request block and the billing address; a
      // failure stops before those sections are written.
      if (!SetUebertragungsArt(out err))
      {                          // Übertragungsart in syscon.ini schreiben
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }

      // Writes every TCANTRAG key, including the dates in a fixed text format.
      if (!SetZertifizierungsAntrag(out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }

      // The billing address is written last.
      if (!SetRechnungsAdresse(out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }

      return true;
    }

    #endregion

    #region Private-Methoden

    /// <summary>
    /// Liest die Übertragungsart aus der Zertifikatsdatei ein.
    /// <param name="err">Rückgabe Fehlermeldung</param>
    /// <returns>true, wenn die Daten gelesen werden konnten.</returns>
    /// </summary>                                                     
    private bool GetUebertragungsArt(out string err)
    {
      // VERSAND/ART must hold one of the four known TransmissionType values; anything else,
      // including a number that does not match any of them, fails with a message that contains the
      // number read, for example "Der Wert "7" für die Übertragungsart ist ungültig!".
      int uebartNrWert = konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND",
                                                    "ART", out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }
      if ((uebartNrWert != (int)UebertragungCore.TransmissionType.MIX) &&
          (uebartNrWert != (int)UebertragungCore.TransmissionType.EMAIL_SMTP) &&
          (uebartNrWert != (int)UebertragungCore.TransmissionType.EMAIL_MAPI) &&
          (uebartNrWert != (int)UebertragungCore.TransmissionType.VERZEICHNIS_KOPIE))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der Wert \"{0}\" für die Übertragungsart ist ungültig!", uebartNrWert);
        return false;
      }
      // The type is only stored after validation, so a failed check leaves the previous
      // UebertragungsArt unchanged.
      UebertragungsArt = (UebertragungCore.TransmissionType)uebartNrWert;

      switch (UebertragungsArt)
      {
        // MIX loads all three channels but treats each as optional: read errors of the SMTP and
        // MAPI reads are discarded, and a channel is kept only when its key fields are non-blank.
        case UebertragungCore.TransmissionType.MIX:
          Smtp smtpEinstellungen = new Smtp();
          // SMTP counts as configured only when both server and sender address are non-blank;
          // otherwise SmtpEinstellungen keeps its previous value, which is null on a fresh object.
          if (GetSmtpEinstellungen(ref smtpEinstellungen, out string _) &&
              !string.IsNullOrWhiteSpace(smtpEinstellungen.Einstellungen.Server) &&
              !string.IsNullOrWhiteSpace(smtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse))
          {
            SmtpEinstellungen = smtpEinstellungen;
          }

          Mapi mapiEinstellungen = new Mapi();
          // MAPI counts as configured only when an email client is named.
          if (GetMapiEinstellungen(ref mapiEinstellungen, out string _) &&
              !string.IsNullOrWhiteSpace(mapiEinstellungen.Einstellungen.EmailClient))
          {
            MapiEinstellungen = mapiEinstellungen;
          }

          VerzeichnisAusgabe verzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe();
          // Directory output counts as configured only when the read succeeds and an output
          // directory is set; the method still returns true if the read fails.
          if (GetVerzeichnisAusgabeEinstellungen(ref verzeichnisAusgabeEinstellungen, out err))
          {
            if (!string.IsNullOrWhiteSpace(verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis))
            {
              VerzeichnisAusgabeEinstellungen = verzeichnisAusgabeEinstellungen;
            }
          }

          break;

        // For the single-channel types the matching settings are required, so a read error ends
        // the whole method with false.
        case UebertragungCore.TransmissionType.EMAIL_SMTP:
          Smtp smtpEinstellungen1 = new Smtp();
          if (!GetSmtpEinstellungen(ref smtpEinstellungen1, out err))
          {
            return false;
          }
          SmtpEinstellungen = smtpEinstellungen1;
          break;

        // MAPI read errors end the method, but an empty client name is still accepted here.
        case UebertragungCore.TransmissionType.EMAIL_MAPI:
          Mapi mapiEinstellungen1 = new Mapi();
          if (!GetMapiEinstellungen(ref mapiEinstellungen1, out err))
          {
            return false;
          }
          MapiEinstellungen = mapiEinstellungen1;
          break;

        // An empty output directory is accepted here, since only a read error fails.
        case UebertragungCore.TransmissionType.VERZEICHNIS_KOPIE:
          VerzeichnisAusgabe verzeichnisAusgabeEinstellungen1 = new VerzeichnisAusgabe();
          if (!GetVerzeichnisAusgabeEinstellungen(ref verzeichnisAusgabeEinstellungen1, out err))
          {
            return false;
          }
          VerzeichnisAusgabeEinstellungen = verzeichnisAusgabeEinstellungen1;
          break;
      }

      return true;
    }


    /// <summary>
    /// Speichert die Übertragungsart in eine Zertifikatsdatei.
    /// <param name="datei">Dateiname | null, in dem die Übertragungsart zu speichern ist.</param>
    /// <param name="err">Rückgabe Fehlermeldung</param>
    /// <returns>true, wenn die Daten geschrieben werden konnten.</returns>
    /// </summary>                                                     
    public bool SetUebertragungsArt(string datei, out string err)
    {
      // Public entry that can target another file; on success Konfigurationsdatei now names that
      // file for all later calls.
      if (!SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Schreiben, out string kDatei, out err))
      {
        return false;
      }
      Konfigurationsdatei = kDatei;                                //Dateiname, in den Antragsdaten geschrieben werden

      if (!SetUebertragungsArt(out err))
      {
        err = konfiguration.SetErr(Konfigurationsdatei, err);
        return false;
      }

      return true;
    }


    /// <summary>
    /// Speichert die Übertragungsart in eine Zertifikatsdatei.
    /// <param name="err">Rückgabe Fehlermeldung</param>
    /// <returns>true, wenn die Daten geschrieben werden konnten.</returns>
    /// </summary>                                                     
    private bool SetUebertragungsArt(out string err)
    {
      // ART is written as the enum's integer value, which GetUebertragungsArt checks against the
      // four allowed values when reading.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND",
                                      "ART", (int)UebertragungsArt, out err))
      {
        return false;
      }

      // The test address is written for every delivery type.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND",
                                      "TESTEMAIL", TestEmailAdresse.Adresse, out err))
      {
        return false;
      }

      switch (UebertragungsArt)
      {
        case UebertragungCore.TransmissionType.MIX:
          // Uses the EmailAdresse getter so that MIX always writes a contact address when any
          // source has one.
          if (string.IsNullOrWhiteSpace(KontaktEmailAdresse.Adresse))
          {
            KontaktEmailAdresse.Adresse = EmailAdresse.Adresse;
          }

          // EXTRAKONTAKT is kept only in MIX mode; the single-channel cases below delete it.
          if (!konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND",
                                          "EXTRAKONTAKT", KontaktEmailAdresse.Adresse, out err))
          {
            return false;
          }

          // The write-or-delete test for each channel matches the test GetUebertragungsArt uses
          // when reading MIX, so a channel that would be ignored on reading is removed from the
          // file.
          if (!string.IsNullOrWhiteSpace(SmtpEinstellungen?.Einstellungen.Server)
            && !string.IsNullOrWhiteSpace(SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse))
          {
            if (!SetSmtpEinstellungen(SmtpEinstellungen, out err))
            {
              return false;
            }
          }
          else
          {
            if (!DelSmtpEinstellungen(out err))
            {
              return false;
            }
          }

          // A null MapiEinstellungen or a blank client name deletes VERSAND/EMAILCLIENT.
          if (!string.IsNullOrWhiteSpace(MapiEinstellungen?.Einstellungen.EmailClient))
          {
            if (!SetMapiEinstellungen(MapiEinstellungen, out err))
            {
              return false;
            }
          }
          else
          {
            if (!DelMapiEinstellungen(out err))
            {
              return false;
            }
          }

          // A null VerzeichnisAusgabeEinstellungen or a blank directory deletes VERSAND/OUTDIR.
          if (!string.IsNullOrWhiteSpace(VerzeichnisAusgabeEinstellungen?.Einstellungen.AusgabeVerzeichnis))
          {
            if (!SetVerzeichnisAusgabeEinstellungen(VerzeichnisAusgabeEinstellungen, out err))
            {
              return false;
            }
          }
          else
          {
            if (!DelVerzeichnisAusgabeEinstellungen(out err))
            {
              return false;
            }
          }

          break;

        case UebertragungCore.TransmissionType.EMAIL_SMTP:
          // Only EXTRAKONTAKT is removed in single-channel modes; keys of the other channels stay
          // in the file, and the matching settings object must be set.
          if (!konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND",
                                         "EXTRAKONTAKT", out err))
          {
            return false;
          }
          if (!SetSmtpEinstellungen(SmtpEinstellungen, out err))
          {
            return false;
          }
          break;

        case UebertragungCore.TransmissionType.EMAIL_MAPI:
          if (!konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND",
                                         "EXTRAKONTAKT", out err))
          {
            return false;
          }
          if (!SetMapiEinstellungen(MapiEinstellungen, out err))
          {
            return false;
          }
          break;

        case UebertragungCore.TransmissionType.VERZEICHNIS_KOPIE:
          if (!konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND",
                                         "EXTRAKONTAKT", out err))
          {
            return false;
          }
          if (!SetVerzeichnisAusgabeEinstellungen(VerzeichnisAusgabeEinstellungen, out err))
          {
            return false;
          }
          break;
      }
      return true;
    }


    /// <summary>
    /// Liest den Zertifizierungsantrag-Block aus Zertifikatsdatei ein.
    /// <param name="err">Rückgabe Fehlermeldung</param>
    /// <returns>true, wenn Daten gefunden und gelesen werden konnten.</returns>
    /// </summary>                                                     
    private bool GetZertifizierungsAntrag(out string err)
    {
      //Eintrag ENCART lesen
      string wert = konfiguration.LeseWert(Konfigurationsdatei,
                                           "TCANTRAG",
                                           "ENCART",
                                           out err);

      // Reads the TCANTRAG section into Antrag, completes it from the certificate store when
      // Icrypt is set, and then corrects two dates; any read error ends it with false.
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Crypt crypt = new Crypt();
      // ENCART holds a text that Crypt maps to an encryption-method value; a text it cannot map
      // sets err and fails the read.
      Antrag.VerschluesselungsVerfahren = crypt.GetVerschluesselungsverfahrenEnum(wert, out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.AuftragsNummer = konfiguration.LeseWert(Konfigurationsdatei,
                                                     "TCANTRAG",
                                                     "AUFTRAGSNR",
                                                     out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      // VORGANGSNR holds the process GUID as text.
      Antrag.VorgangsnummerGuid = konfiguration.LeseWert(Konfigurationsdatei,
                                                         "TCANTRAG",
                                                         "VORGANGSNR",
                                                         out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.Id = konfiguration.LeseWert(Konfigurationsdatei,
                                          "TCANTRAG",
                                          "BN",
                                          out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.Institution = konfiguration.LeseWert(Konfigurationsdatei,
                                           "TCANTRAG",
                                           "FIRMA",
                                           out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.AnsprechPartner = konfiguration.LeseWert(Konfigurationsdatei,
                                                     "TCANTRAG",
                                                     "ANSPRECHPARTNER",
                                                     out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.VornameAnsprechPartner = konfiguration.LeseWert(Konfigurationsdatei,
                                                             "TCANTRAG",
                                                             "APVORNAME",
                                                             out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.NachnameAnsprechPartner = konfiguration.LeseWert(Konfigurationsdatei,
                                                             "TCANTRAG",
                                                             "APNACHNAME",
                                                             out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.Strasse = konfiguration.LeseWert(Konfigurationsdatei,
                                       "TCANTRAG",
                                       "STRASSE",
                                       out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.HausNummer = konfiguration.LeseWert(Konfigurationsdatei,
                                                 "TCANTRAG",
                                                 "HAUSNR",
                                                 out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.Land = konfiguration.LeseWert(Konfigurationsdatei,
                                    "TCANTRAG",
                                    "LAND",
                                    out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      // An empty country falls back to "D".
      if (string.IsNullOrWhiteSpace(Antrag.Land))
      {
        Antrag.Land = "D";     //Default = D statt ger setzen
      }

      Antrag.Postleitzahl = konfiguration.LeseWert(Konfigurationsdatei,
                                            "TCANTRAG",
                                            "PLZ",
                                            out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.Ort = konfiguration.LeseWert(Konfigurationsdatei,
                                   "TCANTRAG",
                                   "ORT",
                                   out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.Telefon.Nummer = konfiguration.LeseWert(Konfigurationsdatei,
                                             "TCANTRAG",
                                             "TEL",
                                             out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.EmailAdresse.Adresse = konfiguration.LeseWert(Konfigurationsdatei,
                                                         "TCANTRAG",
                                                         "APEMAIL",
                                                         out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.Kennwort.Verschluesselt = konfiguration.LeseWert(Konfigurationsdatei,
                                                              "TCANTRAG",
                                                              "PWD",
                                                              out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }
      // The request password is checked for Base64 form like the security question and answer.
      DateiAktualisieren |= !Antrag.Kennwort.IsBase64Verschluesselt;

      // CREATED, CONFIRMED and RELEASED are read as dates; KorrigiereDatum methods at the end may
      // replace the last two.
      Antrag.AntragGestelltAm = konfiguration.LeseWertDateTime(Konfigurationsdatei,
                                                               "TCANTRAG",
                                                               "CREATED",
                                                               out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.AntragBestaetigtAm = konfiguration.LeseWertDateTime(Konfigurationsdatei,
                                                             "TCANTRAG",
                                                             "CONFIRMED",
                                                             out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      Antrag.ZertifizierungsAntwortEingelesenAm = konfiguration.LeseWertDateTime(Konfigurationsdatei,
                                                                   "TCANTRAG",
                                                                   "RELEASED",
                                                                   out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      // Zertifikat aus dem Zertifikatsverzeichnis einlesen
      if (Icrypt != null)
      {
        // One log object, or null, is shared by the detail, status and hash lookups below.
        ICryptProtokollierung protokollierung = null;
        if (!string.IsNullOrWhiteSpace(ProtokollVerzeichnis))
        {
          protokollierung = new Crypt.CryptProtokollierung(ProtokollVerzeichnis,
                                                           Antrag.Id);
        }
        // The procedure prefix depends on the program variant: Interaktiv uses LOKAL_ISACERT, all
        // other variants EXTERN_DAKOTA.
        Crypt.ZertifikatsDetails certDetails = Icrypt.LeseZertifikatDetails(ZertifikatsVerzeichnis,
                                                              Antrag.Id,
                                                              konfiguration.DakotaVariante == Variante.DakotaVariante.Interaktiv
                                                              ? Crypt.ProcedurePrefix.LOKAL_ISACERT
                                                              : Crypt.ProcedurePrefix.EXTERN_DAKOTA,
                                                              protokollierung, out err);

        // When the certificate cannot be read from the store, a deleted certificate still loads
        // with validity dates from the file and returns true early, skipping status, hash, license
        // and date correction; a current certificate fails.
        if (!string.IsNullOrWhiteSpace(err))
        {
          if (IstGeloescht)
          {
            Antrag.ZertifikatGueltigVon = konfiguration.LeseWertDateTime(Konfigurationsdatei,
                                                                        "TCANTRAG",
                                                                        "VALIDFROM",
                                                                        out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
              return false;
            }

            Antrag.ZertifikatGueltigBis = konfiguration.LeseWertDateTime(Konfigurationsdatei,
                                                               "TCANTRAG",
                                                               "VALIDUNTIL",
                                                               out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
              return false;
            }
            return true;
          }
          else
          {
            return false;
          }
        }

        // For current certificates the validity comes from the certificate itself; deleted ones
        // keep the dates stored in the file.
        if (!IstGeloescht)    //habe ich den Wert aus der Datei gezogen, brauche ich nicht nachlesen
        {
          Antrag.ZertifikatGueltigVon = certDetails.GueltigVon;
          Antrag.ZertifikatGueltigBis = certDetails.GueltigBis;
        }
        else
        {
          Antrag.ZertifikatGueltigVon = konfiguration.LeseWertDateTime(Konfigurationsdatei,
                                                                      "TCANTRAG",
                                                                      "VALIDFROM",
                                                                      out err);
          if (!string.IsNullOrWhiteSpace(err))
          {
            return false;
          }

          Antrag.ZertifikatGueltigBis = konfiguration.LeseWertDateTime(Konfigurationsdatei,
                                                                      "TCANTRAG",
                                                                      "VALIDUNTIL",
                                                                      out err);
          if (!string.IsNullOrWhiteSpace(err))
          {
            return false;
          }
        }

        // Zertifikatsstatus (prüfen ob aktuell) ermitteln
        Crypt.CertificateStatus certStatus = Icrypt.ErmittleZertifikatsStatus(ZertifikatsVerzeichnis,
                                                                              Antrag.Id,
                                                                              Antrag.Kennwort,
                                                                              protokollierung,
                                                                              out err);

        // A failed status lookup fails current certificates but marks deleted ones invalid and
        // returns true early.
        if (!string.IsNullOrWhiteSpace(err))
        {
          if (!IstGeloescht)
          {
            return false;
          }
          else
          {
            Antrag.CertificateStatus = Crypt.CertificateStatus.ZERTIFIKAT_IST_UNGUELTIG;
            return true;
          }
        }

        // The same validity-window check as in SicherungsKuerzel: a ready certificate whose
        // GueltigBis is past or whose GueltigVon lies ahead becomes invalid.
        if (certStatus == Crypt.CertificateStatus.ZERTIFIKAT_BEREIT)
        {
          if ((Antrag.ZertifikatGueltigBis < DateTime.Now)
              || (Antrag.ZertifikatGueltigVon > DateTime.Now))

            certStatus = Crypt.CertificateStatus.ZERTIFIKAT_IST_UNGUELTIG;
        }
        // The status is stored before the hash lookup, so it stays set even if the hash step ends
        // the method early.
        Antrag.CertificateStatus = certStatus;

        // Fingerprint ermitteln
        Antrag.HashCode = Icrypt.ErmittleHashWertDesOeffentlichenSchluessels(ZertifikatsVerzeichnis,
                                                                               Antrag.Id,
                                                                               Antrag.Kennwort,
                                                                               protokollierung,
                                                                               out err);
        // A failed fingerprint lookup fails current certificates; deleted ones return true with
        // the status already stored and without serial number, key data or license.
        if (!string.IsNullOrWhiteSpace(err))
        {
          if (!IstGeloescht)
          {
            return false;
          }
          else
          {
            Antrag.CertificateStatus = certStatus;
            return true;
          }
        }
        // Serial number, key length and signature algorithm come from the details read above.
        Antrag.SerienNummer = certDetails.SerienNummer;
        Antrag.KeyBitLength = certDetails.KeyBitLength;
        Antrag.Signaturalgorithmus = certDetails.Signaturalgorithmus;

        //Lizenznummer aus mf.dat ermitteln.
        string mfDateiName = Path.Combine(ZertifikatsVerzeichnis, "mf.dat");
        Crypt crypt1 = new Crypt();
        // The license key is read from mf.dat in the certificate directory; an error there fails
        // the whole read.
        LizenzNummer = crypt1.LeseLizenzSchluessel(mfDateiName, out int _, out err);
        if (!string.IsNullOrWhiteSpace(err))
        {
          return false;
        }

        // The validity dates, serial number and key length are written back so that a later read
        // without an ICryptCore can take them from the file.
        if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                 "TCANTRAG",
                                 "VALIDFROM",
                                 Antrag.ZertifikatGueltigVon, out err))
        {
          return false;
        }

        if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                 "TCANTRAG",
                                 "VALIDUNTIL",
                                 Antrag.ZertifikatGueltigBis, out err))
        {
          return false;
        }

        if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                 "TCANTRAG",
                                 "SERIENNUMMER",
                                 Antrag.SerienNummer, out err))
        {
          return false;
        }

        if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                 "TCANTRAG",
                                 "KEYBITLENGTH",
                                 Antrag.KeyBitLength, out err))
        {
          return false;
        }
      }
      else     // kein Crypt-Objekt vorhanden, Daten aus der Konfigurationsdatei lesen
      {
        // Without an ICryptCore these four values come only from the file, where an earlier read
        // with an ICryptCore may have stored them; the status stays as it was.
        Antrag.ZertifikatGueltigVon = konfiguration.LeseWertDateTime(Konfigurationsdatei,
                                                                    "TCANTRAG",
                                                                    "VALIDFROM",
                                                                    out err);
        if (!string.IsNullOrWhiteSpace(err))
        {
          return false;
        }

        Antrag.ZertifikatGueltigBis = konfiguration.LeseWertDateTime(Konfigurationsdatei,
                                                                    "TCANTRAG",
                                                                    "VALIDUNTIL",
                                                                    out err);
        if (!string.IsNullOrWhiteSpace(err))
        {
          return false;
        }

        // Signature algorithm and license number are not read on this path.
        Antrag.SerienNummer = konfiguration.LeseWert(Konfigurationsdatei,
                                                    "TCANTRAG",
                                                    "SERIENNUMMER",
                                                    out err);
        if (!string.IsNullOrWhiteSpace(err))
        {
          return false;
        }

        Antrag.KeyBitLength = konfiguration.LeseWertInt(Konfigurationsdatei,
                                                      "TCANTRAG",
                                                      "KEYBITLENGTH",
                                                      out err);
        if (!string.IsNullOrWhiteSpace(err))
        {
          return false;
        }
      }

      // Both date corrections run only after status and validity are known, because they depend on
      // CertificateStatus and ZertifikatGueltigVon.
      if (!KorrigiereDatumZertifizierungsAntwortEingelesenAm(out err))
        return false;

      // A failure in either correction fails the read; they return false only when writing the
      // corrected date fails.
      if (!KorrigiereDatumAntragBestaetigtAm(out err))
        return false;

      return true;
    }


    /// <summary>
    /// Reads nine RECHNUNG keys into RechnungsAdresse in fixed order and stops at the first error.
    /// </summary>
    private bool GetRechnungsAdresse(out string err)
    {
      RechnungsAdresse.Firma = konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG",
                                                     "FIRMA",
                                                     out err);
      if (!string.IsNullOrWhiteSpace(err)) { return false; }

      RechnungsAdresse.Vorname = konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG",
                                                      "APVORNAME",
                                                      out err);
      if (!string.IsNullOrWhiteSpace(err)) { return false; }

      RechnungsAdresse.Nachname = konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG",
                                                      "APNACHNAME",
                                                      out err);
      if (!string.IsNullOrWhiteSpace(err)) { return false; }

      RechnungsAdresse.Strasse = konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG",
                                                      "STRASSE",
                                                      out err);
      if (!string.IsNullOrWhiteSpace(err)) { return false; }

      RechnungsAdresse.Hausnummer = konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG",
                                                      "HAUSNR",
                                                      out err);
      if (!string.IsNullOrWhiteSpace(err)) { return false; }

      RechnungsAdresse.Postfach = konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG",
                                                       "POSTFACH",
                                                       out err);
      if (!string.IsNullOrWhiteSpace(err)) { return false; }

      RechnungsAdresse.Laenderkennzeichen = konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG",
                                                      "LAND",
                                                      out err);
      if (!string.IsNullOrWhiteSpace(err)) { return false; }

      RechnungsAdresse.Postleitzahl = konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG",
                                                            "PLZ",
                                                            out err);
      if (!string.IsNullOrWhiteSpace(err)) { return false; }

      RechnungsAdresse.Ort = konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG",
                                                   "ORT",
                                                   out err);
      if (!string.IsNullOrWhiteSpace(err)) { return false; }

      return true;
    }

    /// <summary>
    /// Ermittelt das Erstelldatum der p7c-Datei mit der Zertifikatsantwort, die vom tc geliefert wird.<br/>                                       
    /// Das Datum wird in dem Antrag im Datenfeld ZertifizierungsAntwortEingelesenAm gespeichert und in die syscon*.ini geschrieben.<br/>
    /// Es kann vorkommen, dass Zertifikatsantworten von einer fehlerhafter Zertifikatssoftware erstellt wurden.                                   
    /// Dabei wurde möglicherweise das Erstelldatum der p7c-Datei falsch gesetzt.                                                                 
    /// Wenn das Erstelldatum der p7c-Datei jünger als Antrag.ZertifikatGueltigVon ist, gibt es weitere Verarbeitungsprobleme (z.B. Eingangskorrb).<br/>  
    /// Daher wird das Erstelldatum der p7c-Datei als Zertifikatantwort-Eingangsdatum von den Inhalt des Zertifikat (Gültig von) abgestützt.
    /// </summary>        
    /// <param name="err">Fehlertext, falls ein technischer Fehler aufgetreten ist.</param>  
    /// <returns>TRUE = o.k., FALSE = es ist ein technischer Fehler aufgetreten</returns>                                              
    private bool KorrigiereDatumZertifizierungsAntwortEingelesenAm(out string err)
    {
      // result is never changed, so the method returns false only from a failed write.
      bool result = true;

      #region warum korrigieren Sie?
      err = string.Empty;
      // Correction runs only when the date is missing or before 1900 and the certificate is ready;
      // any date from 1900 on, or any other status, returns true unchanged.
      if (!Antrag.ZertifizierungsAntwortEingelesenAm.HasValue
          || Antrag.ZertifizierungsAntwortEingelesenAm < new DateTime(1900, 1, 1))
      {
        if (Antrag.CertificateStatus != Crypt.CertificateStatus.ZERTIFIKAT_BEREIT)//Zertifikat ist noch nicht installiert
        {
          return true;
        }
      }
      else     // alles ok, keine Korrektur
      {
        return true;
      }
      #endregion

      // Holds the time of day of the file timestamp used, needed when the date is replaced by a
      // validity date at midnight.
      TimeSpan timeDiffDatum = new TimeSpan();

      try
      {
        #region Datum der p7c Datei

        // The response file is looked for under CertRpls, first named by the first eight
        // characters of the request Id; an Id shorter than eight characters makes Substring throw,
        // which leads to the catch branch.
        string p7cFullName = Path.Combine(ZertifikatsVerzeichnis, "CertRpls\\" + Antrag.Id.Substring(0, 8) + ".p7c");

        if (!File.Exists(p7cFullName))
        {
          // Second try: the file named by the full request Id.
          p7cFullName = Path.Combine(ZertifikatsVerzeichnis, "CertRpls\\" + Antrag.Id + ".p7c");
        }

        // Without a response file the date stays missing and nothing is written.
        if (!File.Exists(p7cFullName))      //p7c-Datei nicht vorhanden, dann Logik hier nicht möglich
        {
          return true;
        }

        FileInfo p7cFileInfo = new FileInfo(p7cFullName);

        // The earlier of creation and last-write time is taken as the receipt time.
        DateTime p7c_Datum = p7cFileInfo.CreationTime < p7cFileInfo.LastWriteTime ? p7cFileInfo.CreationTime : p7cFileInfo.LastWriteTime;

        // Time of day of that same timestamp, taken as the distance from midnight of its own day.
        timeDiffDatum = p7cFileInfo.CreationTime < p7cFileInfo.LastWriteTime
                        ? p7cFileInfo.CreationTime - p7cFileInfo.CreationTime.Date
                        : p7cFileInfo.LastWriteTime - p7cFileInfo.LastWriteTime.Date;

        #endregion

        // The file time is capped at the certificate's GueltigVon, so the receipt date never lies
        // after the start of validity.
        if (Antrag.ZertifikatGueltigVon.HasValue )
        {
          if (p7c_Datum > Antrag.ZertifikatGueltigVon.Value)
          {
            p7c_Datum = Antrag.ZertifikatGueltigVon.Value;
            // When GueltigVon has no time part, the file's time of day is added: GueltigVon at
            // 00:00:00 and a file time of 14:25:10 on a later day give GueltigVon's day at
            // 14:25:10.
            if (p7c_Datum.Hour == 0
                && p7c_Datum.Minute == 0
                && p7c_Datum.Second == 0)
            {
              p7c_Datum = p7c_Datum.Add(new TimeSpan(timeDiffDatum.Hours, timeDiffDatum.Minutes, timeDiffDatum.Seconds));
            }
          } 
        }
        // The corrected date is stored before writing, so it stays in Antrag even if the write
        // fails.
        Antrag.ZertifizierungsAntwortEingelesenAm = p7c_Datum;

        // Antrag neu auf Platte schreiben
        if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                 "TCANTRAG",
                                 "RELEASED",
                                 Antrag.ZertifizierungsAntwortEingelesenAm, out err))
        {
          // A failed write returns false and err comes from SchreibeWert.
          return false;
        }
      }
      catch
      {
        // falls die Verarbeitung abgebrochen werden muss, einfach das ZertGueltigVonDatum nehmen!!!
        try
        {
          // alternativ ZertifikatGueltigVon nehmen
          Antrag.ZertifizierungsAntwortEingelesenAm = Antrag.ZertifikatGueltigVon;

          // Antrag neu auf Platte schreiben
          if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                   "TCANTRAG",
                                   "RELEASED",
                                   Antrag.ZertifizierungsAntwortEingelesenAm, out err))
          {
            // If the p7c handling throws, GueltigVon is used as the date instead, which may be
            // null; exceptions in this fallback are swallowed and the method returns true.
            return false;
          }
        }
        catch
        {
          // bei allen weiteren Exceptions wird das Datum ZertifizierungsAntwortEingelesenAm nicht verändert
        }
      }

      // Reached after a successful write, after a swallowed exception, or with the fallback
      // written.
      return result;
    }

    /// <summary>
    /// Ermittelt das Bestätigungsdatum des Antrage (Datenname des tc-Trustcenters) Beim dakota-TC heißt das Datum <tt>zur Unterschrift beim TC eingegangen</tt>.    
    /// Das Datum wird in dem Antrag im Datenfeld AntragBestaetigtAm gespeichert und in die syscon*.ini geschrieben.   <br/>                             
    /// Es kann vorkommen, dass das Datum von einer fehlerhafter Zertifikatssoftware erstellt wurden. <br/>                                                   
    /// Dabei wurde möglicherweise das Erstelldatum der p7c-Datei falsch gesetzt.                                        <br/>                           
    /// Wenn das Erstelldatum der p7c-Datei jünger als Antrag.ZertifikatGueltigVon ist, gibt es weitere Verarbeitungsprobleme.  <br/>                  
    /// Daher wird das Erstelldatum der p7c-Datei als Zertifikatantwort-Eingangsdatum von den validity-Datum (Gültig von) des Zertifikat abgestützt.<br/> 
    /// </summary>        
    /// <param name="err">Fehlertext, falls ein technischer Fehler aufgetreten ist.</param>  
    /// <returns>TRUE = o.k., FALSE = es ist ein technischer Fehler aufgetreten</returns>    
    private bool KorrigiereDatumAntragBestaetigtAm(out string err)
    {
      // Same procedure as KorrigiereDatumZertifizierungsAntwortEingelesenAm, applied to
      // AntragBestaetigtAm and the CONFIRMED key.
      bool result = true;

      #region warum prüfen sie das
      err = string.Empty;
      // Only a missing or pre-1900 confirmation date of a ready certificate is corrected.
      if (!Antrag.AntragBestaetigtAm.HasValue
          || Antrag.AntragBestaetigtAm < new DateTime(1900, 1, 1))
      {
        if (Antrag.CertificateStatus != Crypt.CertificateStatus.ZERTIFIKAT_BEREIT)//Zertifikat ist noch nicht installiert
        {
          return true;
        }
      }
      else     // alles ok, keine Korrektur
      {
        return true;
      }
      #endregion

      TimeSpan timeDiffDatum = new TimeSpan();

      try
      {
        #region Datum der p7c Datei
        //Datum der p7c Datei
        string p7cFullName = Path.Combine(ZertifikatsVerzeichnis, "CertRpls\\" + Antrag.Id.Substring(0, 8) + ".p7c");

        // Same file search under CertRpls: first eight characters of the Id, then the full Id; a
        // short Id throws and leads to the catch branch.
        if (!File.Exists(p7cFullName))
        {
          p7cFullName = Path.Combine(ZertifikatsVerzeichnis, "CertRpls\\" + Antrag.Id + ".p7c");
        }

        if (!File.Exists(p7cFullName))      //p7c-Datei nicht vorhanden, dann Logik hier nicht möglich
        {
          return true;
        }

        FileInfo p7cFileInfo = new FileInfo(p7cFullName);

        // The earlier of creation and last-write time of the response file becomes the
        // confirmation date, capped at GueltigVon below.
        DateTime p7c_Datum = p7cFileInfo.CreationTime < p7cFileInfo.LastWriteTime ? p7cFileInfo.CreationTime : p7cFileInfo.LastWriteTime;

        timeDiffDatum = p7cFileInfo.CreationTime < p7cFileInfo.LastWriteTime
                        ? p7cFileInfo.CreationTime - p7cFileInfo.CreationTime.Date
                        : p7cFileInfo.LastWriteTime - p7cFileInfo.LastWriteTime.Date;

        #endregion

        // Capping at GueltigVon and restoring the time of day for midnight values works as in the
        // other correction.
        if (Antrag.ZertifikatGueltigVon.HasValue )
        {
          if (p7c_Datum > Antrag.ZertifikatGueltigVon.Value)
          {
            p7c_Datum = Antrag.ZertifikatGueltigVon.Value;
            if (p7c_Datum.Hour == 0
                && p7c_Datum.Minute == 0
                && p7c_Datum.Second == 0)
            {
              p7c_Datum = p7c_Datum.Add(new TimeSpan(timeDiffDatum.Hours, timeDiffDatum.Minutes, timeDiffDatum.Seconds));
            }
          }
        }
        // This value also changes SicherungsKuerzel: a confirmed request with a date gives "B".
        Antrag.AntragBestaetigtAm = p7c_Datum;

        // Antrag neu auf Platte schreiben
        if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                 "TCANTRAG",
                                 "CONFIRMED",
                                 Antrag.AntragBestaetigtAm, out err))
        {
          // A failed write returns false with the error from SchreibeWert.
          return false;
        }
      }
      catch
      {
        // falls die Verarbeitung abgebrochen werden muss, einfach das ZertGueltigVonDatum nehmen!!!
        try
        {
          // alternativ ZertifikatGueltigVon nehmen
          Antrag.AntragBestaetigtAm = Antrag.ZertifikatGueltigVon;

          // Antrag neu auf Platte schreiben
          if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                   "TCANTRAG",
                                   "CONFIRMED", Antrag.AntragBestaetigtAm, out err))
          {
            // Fallback after an exception: GueltigVon becomes the confirmation date; a failed
            // write returns false, further exceptions are swallowed.
            return false;
          }
        }
        catch
        {
          // bei allen weiteren Exceptions wird nichts weiter unternommen
        }
      }

      // Always true on this path, since result is never changed.
      return result;
    }

    /// <summary>
    /// Speichert den Zertifizierungsantrag-Block in eine Zertifikatsdatei.
    /// <param name="err">Rückgabe Fehlermeldung</param>
    /// <returns>true, wenn Daten gefunden und geschrieben werden konnten.</returns>
    /// </summary>                                                     
    private bool SetZertifizierungsAntrag(out string err)
    {
      // The encryption method is turned back into the text form that GetZertifizierungsAntrag maps
      // from ENCART; a value without a text form fails before anything is written.
      string wert = new Crypt().GetVerschluesselungsverfahrenText(Antrag.VerschluesselungsVerfahren, out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      // The keys are written in a fixed order and the method stops at the first failed write,
      // leaving earlier keys already written.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "ENCART",
                               wert, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "AUFTRAGSNR",
                               Antrag.AuftragsNummer, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "BN",
                               Antrag.Id, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "FIRMA",
                               Antrag.Institution, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "ANSPRECHPARTNER",
                               Antrag.AnsprechPartner, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "APVORNAME",
                               Antrag.VornameAnsprechPartner, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "APNACHNAME",
                               Antrag.NachnameAnsprechPartner, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "STRASSE",
                               Antrag.Strasse, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "HAUSNR",
                               Antrag.HausNummer, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "LAND",
                               Antrag.Land, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "PLZ",
                               Antrag.Postleitzahl, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "ORT",
                               Antrag.Ort, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "TEL",
                               Antrag.Telefon.Nummer, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "APEMAIL",
                               Antrag.EmailAdresse.Adresse, out err))
      {
        return false;
      }

      // The password is written in its encrypted form, so a value read in non-Base64 form is saved
      // in the form now held by Kennwort.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                      "TCANTRAG",
                                      "PWD",
                                      Antrag.Kennwort.Verschluesselt, out err))
      {
        return false;
      }

      // Dates are written as text in the pattern dd.MM.yyyy HH:mm:ss through Helper.FormatDate,
      // which also gets nullable dates.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                      "TCANTRAG",
                                      "CREATED",
                                      Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", Antrag.AntragGestelltAm), out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                      "TCANTRAG",
                                      "CONFIRMED",
                                      Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", Antrag.AntragBestaetigtAm), out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                       "TCANTRAG",
                                       "RELEASED",
                                       Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", Antrag.ZertifizierungsAntwortEingelesenAm), out err))
      {
        return false;
      }

      // VALIDFROM and VALIDUNTIL are written on every save, so a file read without an ICryptCore
      // keeps the validity dates it had.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "VALIDFROM",
                               Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", Antrag.ZertifikatGueltigVon), out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                               "TCANTRAG",
                               "VALIDUNTIL",
                               Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", Antrag.ZertifikatGueltigBis), out err))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Writes ten RECHNUNG keys in fixed order and stops at the first failed write.
    /// </summary>
    private bool SetRechnungsAdresse(out string err)
    {
      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG",
                                     "FIRMA",
                                     RechnungsAdresse.Firma,
                                     out err)) { return false; }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG",
                                     "APVORNAME",
                                     RechnungsAdresse.Vorname,
                                     out err)) { return false; }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG",
                                     "APNACHNAME",
                                     RechnungsAdresse.Nachname,
                                     out err)) { return false; }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG",
                                     "STRASSE",
                                     RechnungsAdresse.Strasse,
                                     out err)) { return false; }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG",
                                     "HAUSNR",
                                     RechnungsAdresse.Hausnummer,
                                     out err)) { return false; }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG",
                                     "POSTFACH",
                                     RechnungsAdresse.Postfach,
                                     out err)) { return false; }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG",
                                     "LAND",
                                     RechnungsAdresse.Laenderkennzeichen,
                                     out err)) { return false; }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG",
                                     "PLZ",
                                     RechnungsAdresse.Postleitzahl,
                                     out err)) { return false; }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG",
                                     "ORT",
                                     RechnungsAdresse.Ort,
                                     out err)) { return false; }

      // EMAIL is written here, while GetRechnungsAdresse reads only the nine other keys.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG",
                                     "EMAIL",
                                     RechnungsAdresse.Email,
                                     out err)) { return false; }

      return true;
    }

    /// <summary>
    /// Fills the Smtp object passed in by the caller field by field; a read error returns false
    /// with the fields read so far already set.
    /// </summary>
    private bool GetSmtpEinstellungen(ref Smtp smtpEinstellungen, out string err)
    {
      smtpEinstellungen.Einstellungen.Server = konfiguration.LeseWert(Konfigurationsdatei,
                                                                       "VERSAND",
                                                                       "SMTPSERVER",
                                                                       out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      smtpEinstellungen.Einstellungen.HeloDomain = konfiguration.LeseWert(Konfigurationsdatei,
                                                                         "VERSAND",
                                                                         "SMTPFQDN",
                                                                         out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      smtpEinstellungen.Einstellungen.Port = konfiguration.LeseWertInt(Konfigurationsdatei,
                                                                       "VERSAND",
                                                                       "SMTPPORT",
                                                                       out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      smtpEinstellungen.Einstellungen.Timeout = konfiguration.LeseWertInt(Konfigurationsdatei,
                                                                         "VERSAND",
                                                                         "SMTPTIMEOUT",
                                                                         out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      smtpEinstellungen.Einstellungen.SPAErforderlich = konfiguration.LeseWertBool(Konfigurationsdatei,
                                                                       "VERSAND",
                                                                       "SMTPUSESPA",
                                                                       out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      // The stored integer is cast to EncryptedConnectionType without a range check.
      smtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = (Smtp.EncryptedConnectionType)konfiguration.LeseWertInt(Konfigurationsdatei,
                                                                       "VERSAND",
                                                                       "SMTPUSESSL",
                                                                       out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      smtpEinstellungen.Einstellungen.VerbindungsSendeVersuche = konfiguration.LeseWertInt(Konfigurationsdatei,
                                                                       "VERSAND",
                                                                       "SMTPTRY",
                                                                       out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      smtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = konfiguration.LeseWert(Konfigurationsdatei,
                                                                       "VERSAND",
                                                                       "SMTPEMAIL",
                                                                       out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      smtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = konfiguration.LeseWert(Konfigurationsdatei,
                                                                       "VERSAND",
                                                                       "SMTPUID",
                                                                       out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }

      smtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Verschluesselt = konfiguration.LeseWert(Konfigurationsdatei,
                                                                                       "VERSAND",
                                                                                       "SMTPPWD",
                                                                                       out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }
      // The SMTP password also takes part in the Base64 check that triggers a rewrite in
      // GetZertifikat.
      DateiAktualisieren |= !smtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.IsBase64Verschluesselt;

      // SMTPAUTH is deleted on every read, so reading SMTP settings changes the file.
      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                     "VERSAND",
                                     "SMTPAUTH",
                                     out err))
      {
        return false;
      }

      // Without a proxy setting given by the caller, the proxy is loaded through a new
      // ProxyKonfiguration; a load error fails the read.
      if (ProxyKonfiguration?.SmtpProxy == null)
      {
        //Proxy behandeln
        //Proxy aus der Versandkonfigurationsdatei einlesen
        ProxyKonfiguration proxyKonfiguration = new ProxyKonfiguration(konfiguration);
        proxyKonfiguration.GetProxy(out err);

        if (!string.IsNullOrWhiteSpace(err))
        {
          return false;
        }
        else
        {
          // A clone is stored, so later changes to the SMTP settings' proxy do not reach the
          // ProxyKonfiguration object.
          smtpEinstellungen.Kommunikation.Proxy = (Proxy)(proxyKonfiguration.SmtpProxy.Clone());
        }
      }
      else
      {
        //Proxy vom Cert setzen
        smtpEinstellungen.Kommunikation.Proxy = (Proxy)(ProxyKonfiguration.SmtpProxy.Clone());
      }

      return true;
    }


    /// <summary>
    /// Writes every SMTP field as read by GetSmtpEinstellungen; smtpEinstellungen must not be null,
    /// and the proxy is not written here.
    /// </summary>
    private bool SetSmtpEinstellungen(Smtp smtpEinstellungen, out string err)
    {
      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPSERVER",
                                      smtpEinstellungen.Einstellungen.Server, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPFQDN",
                                      smtpEinstellungen.Einstellungen.HeloDomain, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPPORT",
                                      smtpEinstellungen.Einstellungen.Port, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPTIMEOUT",
                                      smtpEinstellungen.Einstellungen.Timeout, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                       "VERSAND",
                                       "SMTPUSESPA",
                                       smtpEinstellungen.Einstellungen.SPAErforderlich, out err))
      {
        return false;
      }

      // The connection type is stored as its integer value, matching the LeseWertInt read.
      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                       "VERSAND",
                                       "SMTPUSESSL",
                                       (int)smtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp,
                                       out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                       "VERSAND",
                                       "SMTPTRY",
                                       smtpEinstellungen.Einstellungen.VerbindungsSendeVersuche,
                                       out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                       "VERSAND",
                                       "SMTPEMAIL",
                                       smtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse,
                                       out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPUID",
                                      smtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, out err))
      {
        return false;
      }

      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPPWD",
                                      smtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Verschluesselt,
                                      out err))
      {
        return false;
      }

      // SMTPAUTH is removed on writing as well as on reading.
      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                     "VERSAND",
                                     "SMTPAUTH",
                                     out err))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Deletes all eleven SMTP keys of VERSAND, used when MIX mode has no usable SMTP settings; it
    /// stops at the first failed delete.
    /// </summary>
    private bool DelSmtpEinstellungen(out string err)
    {
      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPSERVER", out err))
      {
        return false;
      }

      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPFQDN", out err))
      {
        return false;
      }

      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPPORT", out err))
      {
        return false;
      }

      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPTIMEOUT", out err))
      {
        return false;
      }

      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                     "VERSAND",
                                     "SMTPUSESPA", out err))
      {
        return false;
      }

      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                     "VERSAND",
                                     "SMTPUSESSL", out err))
      {
        return false;
      }

      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                     "VERSAND",
                                     "SMTPTRY", out err))
      {
        return false;
      }

      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPEMAIL", out err))
      {
        return false;
      }

      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPUID", out err))
      {
        return false;
      }

      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "SMTPPWD", out err))
      {
        return false;
      }

      if (!konfiguration.LoescheWert(Konfigurationsdatei,
                                     "VERSAND",
                                     "SMTPAUTH",
                                     out err))
      {
        return false;
      }

      return true;
    }
    /// <summary>
    /// Reads only the email client name into the given object; an empty value is not an error here.
    /// </summary>
    private bool GetMapiEinstellungen(ref Mapi mapiEinstellungen, out string err)
    {
      mapiEinstellungen.Einstellungen.EmailClient = konfiguration.LeseWert(Konfigurationsdatei,
                                                                           "VERSAND",
                                                                           "EMAILCLIENT",
                                                                           out err);
      if (!string.IsNullOrWhiteSpace(err))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Writes the client name; mapiEinstellungen must not be null.
    /// </summary>
    private bool SetMapiEinstellungen(Mapi mapiEinstellungen, out string err)
    {
      if (!konfiguration.SchreibeWert(Konfigurationsdatei,
                                     "VERSAND",
                                     "EMAILCLIENT",
                                     mapiEinstellungen.Einstellungen.EmailClient,
                                     out err))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Removes the MAPI client key, used when MIX mode has no usable MAPI setting.
    /// </summary>
    private bool DelMapiEinstellungen(out string err)
    {
      return konfiguration.LoescheWert(Konfigurationsdatei,
                                     "VERSAND",
                                     "EMAILCLIENT",
                                     out err);
    }

    /// <summary>
    /// Reads the output directory into the given object; success means no error text, so an empty
    /// directory still counts as success.
    /// </summary>
    private bool GetVerzeichnisAusgabeEinstellungen(ref VerzeichnisAusgabe verzeichnisAusgabeEinstellungen,  out string err)
    {
      verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = konfiguration.LeseWert(Konfigurationsdatei,
                                                                                                 "VERSAND",
                                                                                                 "OUTDIR",
                                                                                                 out err);
      // The result is derived only from err, since LeseWert reports errors through it.
      return string.IsNullOrWhiteSpace(err);
    }

    /// <summary>
    /// Writes the output directory; the settings object must not be null.
    /// </summary>
    private bool SetVerzeichnisAusgabeEinstellungen(VerzeichnisAusgabe verzeichnisAusgabeEinstellungen, out string err)
    {
      return konfiguration.SchreibeWert(Konfigurationsdatei,
                                     "VERSAND",
                                     "OUTDIR",
                                     verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis,
                                     out err);
    }

    /// <summary>
    /// Removes the output directory key, used when MIX mode has no usable directory setting.
    /// </summary>
    private bool DelVerzeichnisAusgabeEinstellungen(out string err)
    {
      return konfiguration.LoescheWert(Konfigurationsdatei,
                                      "VERSAND",
                                      "OUTDIR",
                                      out err);
    }

    #endregion
  }
}
