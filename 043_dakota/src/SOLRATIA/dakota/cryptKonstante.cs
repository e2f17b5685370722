namespace Solratia.dakota
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Security.Cryptography;

  /// <summary>
  /// Enthält alle zulässige Werten und Felder, die von anderen Bibliotheken und Programmen verwendet werden können.
  /// </summary>
  public class Crypt
  {
    #region Zertifikatsaussteller
    /// <summary>
    /// Filled on first read of ZulaessigeAussteller and then shared by all callers, so issuers
    /// added through ZertifikatsAusstellerHinzufuegen stay for the life of the process.
    /// </summary>
    static private List<String> zulaessigeAussteller = null;
    internal static IEnumerable<String> ZulaessigeAussteller
    {
      get
      {
        if ( Crypt.zulaessigeAussteller == null )
        {
          Crypt.zulaessigeAussteller = new List<string> ();
          Crypt.zulaessigeAussteller.Add ( "Datenaustausch im Gesundheits- und Sozialwesen" );
          Crypt.zulaessigeAussteller.Add ( "SOLRATIA TrustCenter fuer Arbeitgeber" );
          Crypt.zulaessigeAussteller.Add ( "SOLRATIA TrustCenter fuer sonstige Leistungserbringer" );
          Crypt.zulaessigeAussteller.Add ( "DKTIG TrustCenter fuer Krankenhaeuser und Leistungserbringer PKC" );
        }
        return Crypt.zulaessigeAussteller;
      }
    }

    public static void ZertifikatsAusstellerHinzufuegen ( string aussteller )
    {
      // Empty or whitespace-only issuer names are rejected with an ArgumentException instead of
      // being stored.
      if ( aussteller.IsEmpty () || aussteller.Trim ().IsEmpty () )
      {
        throw new ArgumentException ( "Der Wert ist nicht zulässig.", "aussteller" );
      }

      // Issuers are matched case-insensitively, so adding a name that differs from an existing one
      // only in case leaves the list unchanged.
      if ( Crypt.ZulaessigeAussteller.Any ( issuer => string.Compare ( issuer, aussteller, StringComparison.OrdinalIgnoreCase ) == 0 ) )
      {
        return;
      }

      // The backing field is written directly; the property read in the check above has already
      // created the list.
      Crypt.zulaessigeAussteller.Add ( aussteller );
    }
    #endregion

    #region Methoden (public)
    /// <summary>
    /// Liefert die eingesetzte Verschlüsselungsmethode als Enum zurück.
    /// </summary>
    /// <param name="art">Die Verschlüsselungsmethode als ein Text.</param>
    /// <param name="err">Ist nichts in diesem Parameter zurückgegeben worden, dann wurde der Wert in der Funktion konvertiert, sonst ist ein Fehler aufgetreten.</param>
    /// <returns>Die Verschlüsselungsmethode als ein Enum.</returns>
    public EncryptionType GetVerschluesselungsverfahrenEnum ( string art, out string err )
    {
      err = String.Empty;
      // Only a prefix is compared, so "PKCS", "PKCS7" or "pkcs#7" all map to PKCS7, and "PEM..."
      // likewise maps to PEM.
      if ( art.StartsWith ( "PKCS", StringComparison.CurrentCultureIgnoreCase ) )
      {
        return EncryptionType.PKCS7;
      }

      if ( art.StartsWith ( "PEM", StringComparison.CurrentCultureIgnoreCase ) )
      {
        return EncryptionType.PEM;
      }

      // "NONE" must match in full, unlike the prefix checks above.
      if ( String.Compare ( art, "NONE", StringComparison.CurrentCultureIgnoreCase ) == 0 )
      {
        return EncryptionType.Unverschluesselt;
      }

      err = "Die Verschlüsselungsart \"" + art + "\" wird nicht unterstützt!";
      // Every other text yields Unbekannt, with err non-empty so the caller can tell it from a
      // valid result.
      return EncryptionType.Unbekannt;
    }

    /// <summary>
    /// Liefert die eingesetzte Verschlüsselungsmethode als Text zurück.
    /// </summary>
    /// <param name="verschluesselungsart">Die Verschlüsselungsmethode als enum.</param>
    /// <param name="err">Ist nichts in diesem Parameter zurückgegeben worden, dann wurde der Wert in der Funktion konvertiert, sonst ist ein Fehler aufgetreten.</param>
    /// <returns>Die Verschlüsselungsmethode als text.</returns>
    public string GetVerschluesselungsverfahrenText ( EncryptionType verschluesselungsart, out string err )
    {
      err = String.Empty;
      switch ( verschluesselungsart )
      {
        case EncryptionType.Unverschluesselt:
          return "NONE";
        case EncryptionType.PEM:
          return "PEM";
        case EncryptionType.PKCS7:
          // The texts returned here are read back to the same values by
          // GetVerschluesselungsverfahrenEnum, e.g. PKCS7 gives "PKCS", which gives PKCS7 again.
          return "PKCS";
        default:
          err = string.Format ( "Die Verschlüsselungsart \"{0}\" wird nicht unterstützt!", verschluesselungsart.ToString () );
          // Unbekannt and any undefined value give an empty string together with an error text.
          return string.Empty;
      }
    }

    /// <summary>
    /// Liefert den Lizenz-Schlüssel.<br />
    /// </summary>
    /// <param name="lizenzDatei">Dateiname der zu lesenden Lizenzdatei.</param>
    /// <param name="err">Ist der string empty, dann wurde der Lizenzschlüssel erfogreich gelesen, im anderen Fall ist das ein Fehler.</param>
    /// <returns>Der Lizenz-Schlüssel.</returns>
    public string LeseLizenzSchluessel ( string lizenzDatei, out int securityNummer, out string err )
    {
      err = String.Empty;
      securityNummer = 0;

      if ( !File.Exists ( lizenzDatei ) )
      {
        err = string.Format ( DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden!", lizenzDatei );
        return String.Empty;
      }
      string attr;
      // Write protection is removed before the file is opened; the returned attribute value is not
      // used here.
      Helper.LoescheSchreibschutz ( lizenzDatei, out attr );

      FileStream datei = null;
      try
      {
        // LicenceKeys sollten immer ohne Write-Rechte geöffnet werden, damit werden
        // eventuelle Veränderungen der Lizenskey-Daten oder deren Löschung vermieden.
        datei = new FileStream ( lizenzDatei, FileMode.Open, FileAccess.Read, FileShare.Read );
        // The file holds records of two Int32 values (8 bytes each); 43 records are read, 43 * 8 =
        // 344 bytes, so a shorter file cannot hold the license number.
        if ( datei.Length < 344 )
        {
          err = string.Format ( DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist keine gültige Lizenzdatei!", lizenzDatei );
          datei.Dispose ();
          return String.Empty;
        }

        using ( BinaryReader sr = new BinaryReader ( datei ) )
        {
          // FileStream - Objekt wird von BinaryReader "eingepackt".  
          // Stream ist danach nicht mehr verwendbar und darf nicht mehr verwendet werden.  
          datei = null;

          try
          {
            string lizenzSchluessel = string.Empty;
            const int iStart = 0;
            // Records 0 to 40 are read only to advance to record 41; their content is ignored.
            for ( int i = iStart; i < 43; i++ )
            {
              Mf daten = new Mf
              {
                position = sr.ReadInt32 (),
                wert = sr.ReadInt32 ()
              };

              if ( i == 41 )
              {
                // Record 41 stores the license number plus 4711. Example: stored 12350389 gives
                // 12350389 - 4711 = 12345678, written as "12345678"; a smaller number is padded to
                // 8 digits.
                lizenzSchluessel = string.Format ( DakotaConstant.FormatProvider, "{0:00000000}", Math.Abs ( daten.wert - 4711 ) );
              }

              if ( i == 42 )
              {
                // Record 42 holds 0 when the license number was 4711 and 9 otherwise, as written
                // by SetMfDat.
                securityNummer = daten.wert;
              }
            }

            sr.Close ();
            return lizenzSchluessel;
          }
          catch ( Exception exp )
          {
            err = string.Format ( DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", lizenzDatei, exp.Message );
            return String.Empty;
          }
        }
      }
      catch ( Exception exp )
      {
        err = string.Format ( DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht geöffnet werden! {1}", lizenzDatei, exp.Message );
        return String.Empty;
      }
      finally
      {
        // Falls das umgebaute Stream-Objekt nicht erzeugt werden konnte,  
        // muss das vorhandene Stream-Objekt aufgeraeumt werden !!!!  
        if ( datei != null )
        {
          datei.Dispose ();
        }
      }
    }
    #endregion


    #region Methoden (public, but private for other components)
    /// <summary>
    /// Generiert eine Zufallszahl zwischen einem minimalen und maximalen Wert.
    /// Achtung: obermen ist exklusiv.
    /// </summary>
    /// <param name="min">Untermn ist inklusiv</param>
    /// <param name="max">Obermen ist exklusiv</param>
    /// <returns>Eine zufällige Ziffer.</returns>
    private static int GenerateRandomNumber ( int min, int max )
    {
      RNGCryptoServiceProvider wuerfel = new RNGCryptoServiceProvider ();
      Byte[] buffer = new Byte[ 4 ];
      wuerfel.GetBytes ( buffer );

      int wert = Math.Abs ( BitConverter.ToInt32 ( buffer, 0 ) );
      // The result lies in [min, min + max), so with min = 0 it lies in [0, max). A new random
      // provider is created on every call.
      return wert % max + min;
    }

    /// <summary>
    /// Schreibt den Lizenz-Schlüssel in die Lizenzdatei.
    /// </summary>
    /// <param name="lizenzNummer">Die einzufügende Lizenznummer.</param>
    /// <param name="lizenzDatei">Dateiname der zu schreibenden Lizenzdatei.</param>
    /// <param name="err">Leerstring, wenn der Aufruf erfolgreich ausgeführt wurde, sonst die Fehlermeldung.</param>
    /// <returns>true, wenn der Schlüssel erfolgreich geschrieben wurde, sonst false.</returns>
    public bool SchreibeLizenzSchluessel ( string lizenzNummer, string lizenzDatei, out string err )
    {
      // Wenn ein Fehler beim Prüfen des Schlüssels gefunden wird, dann wird der Schlüssel nicht geschrieben.
      if ( !Crypt.IsValidLicenecKey ( lizenzNummer, out err ) )
      {
        return false;
      }

      FileStream os = null;
      try
      {
        // FileMode.Open requires the license file to exist already; it is locked with
        // FileShare.None while it is rewritten.
        os = new FileStream ( lizenzDatei, FileMode.Open, FileAccess.ReadWrite, FileShare.None );
        // The same 344-byte minimum as on reading applies, so only a file that already has the
        // layout is overwritten.
        if ( os.Length < 344 )
        {
          err = string.Format ( DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist keine gültige Lizenzdatei!", lizenzDatei );
          os.Dispose ();
          return false;
        }

        Mf[] daten = Crypt.SetMfDat ( lizenzNummer );

        using ( BinaryWriter sw = new BinaryWriter ( os ) )
        {
          // FileStream - Objekt wird von BinaryWriter "eingepackt".  
          // Stream ist danach nicht mehr verwendbar und darf nicht mehr verwendet werden.  
          os = null;

          // All 50 records are written from the start of the file (50 * 8 = 400 bytes),
          // overwriting its first 400 bytes; LeseLizenzSchluessel reads only the first 43.
          for ( int i = 0; i < 50; i++ )
          {
            sw.Write ( daten[ i ].position );
            sw.Write ( daten[ i ].wert );
          }

          sw.Flush ();
          sw.Close ();

          return true;
        }
      }
      catch ( Exception exp )
      {
        err = string.Format ( DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht geschrieben werden! {1}", lizenzDatei, exp.Message );
        return false;
      }
      finally
      {
        // Falls das umgebaute Stream-Objekt nicht erzeugt werden konnte,  
        // muss das vorhandene Stream-Objekt aufgeraeumt werden !!!!  
        if ( os != null )
        {
          os.Dispose ();
        }
      }
    }

    /// <summary>
    /// Erzeugt die Daten der Lizenzdatei.
    /// </summary>
    /// <param name="lz">Die einzufügende Lizenznummer.</param>
    /// <returns>Die Daten für die Lizenzdatei.</returns>
    private static Mf[] SetMfDat ( string lz )
    {
      // Builds the 50 records written by SchreibeLizenzSchluessel; only records 41 and 42 carry
      // data, all others hold random values.
      Mf[] members = new Mf[ 50 ];
      const int MAX_LIZENZ_STRING = 50;
      const int MAX_WERT = int.MaxValue;
      for ( int i = 0; i < MAX_LIZENZ_STRING; i++ )
      {
        members[ i ] = new Mf
        {
          position = 0,
          wert = 0
        };

        switch ( i )
        {
          case 2:
          case 5:
          case 13:
            // Records 2, 5 and 13 keep position and wert at zero.
            continue;
        }

        members[ i ].position = GenerateRandomNumber ( 0, MAX_WERT );
        const int MIN_WERT = 0;
        members[ i ].wert = GenerateRandomNumber ( MIN_WERT, MAX_WERT );
        if ( i == 41 )
        {
          // The number is stored with 4711 added; IsValidLicenecKey limits it to 8 digits, so the
          // sum stays below int.MaxValue, e.g. 99999999 + 4711 = 100004710.
          members[ i ].wert = Convert.ToInt32 ( lz ) + 4711;
        }

        if ( i == 42 )
        {
          // Marker read back as securityNummer: 0 only for license number 4711, otherwise 9.
          members[ i ].wert = Convert.ToInt32 ( lz ) == 4711 ? 0 : 9;
        }
      }
      return members;
    }

    /// <summary>
    /// Die Lizenznummer wird auf ungültige Werte geprüft (Ist die Zeichenkette gleich 8 Ziffern? Gibt es nur Ziffern?) und liefert true, wenn sie gültig ist, sonst false.
    /// </summary>
    /// <param name="lizenzNummer">Die zu prüfende Lizenznummer.</param>
    /// <param name="err">Leerstring, wenn die Lizenznummer gültig ist, sonst die Fehlermeldung.</param>
    /// <returns>True, wenn die Lizenznummer gültig ist, sonst false.</returns>
    private static bool IsValidLicenecKey ( string lizenzNummer, out string err )
    {
      err = string.Empty;
      // Exactly 8 characters are required, so leading zeros count, e.g. "00004711".
      if ( lizenzNummer.Length != 8 )
      {
        err = "Die Lizenummer muss " + 8 + "-stellig sein!";
        return false;
      }
      long l;
      if ( !long.TryParse ( lizenzNummer, out l ) )
      {
        err = "Die Lizenummer muss numerisch sein!";
        return false;
      }

      // Values below 4711 are rejected, so 4711 is the smallest accepted number.
      if ( l < 4711 )
      {
        err = "Die Lizenummer muss größer als oder gleich 4711 sein!";
        return false;
      }

      // With 8 characters the parsed value is at most 99999999, below this bound.
      if ( l > 1000004710 )
      {
        err = string.Format ( DakotaConstant.FormatProvider, "Die Lizenummer muss kleiner als {0} sein!", 999995288 );
        return false;
      }

      return true;
    }
    #endregion

    #region Entscheidungs-Structuren
    public enum EncryptionType
    {
      Unbekannt = 0,
      Unverschluesselt = 1,
      PKCS7 = 2,
      PEM = 3
    };

    /// <summary>
    /// Entscheidung, ob das Programm mit der richtigen dakota.jar gestartet wurde.
    /// </summary>
    public enum EncryptionApi
    {
      Unbekannt = 0,
      CryptApi50 = 1
    };

    /// <summary>
    /// Entscheidung, nach welchem algorythmus die Prüfung erfolgt ist.
    /// </summary>
    public enum SignatureAlgorithm
    {
      Unbekannt = 0,
      Sha1 = 1,
      Sha256 = 2,
      RSASSA_PSS = 3,
      Gemischt = 4
    };

    /// <summary>
    /// Modelliert die Ergebnisstati für die Entschlüsselung.
    /// </summary>
    public enum DecryptionResult
    {
      /// <summary>
      /// Ergebnis ist nicht festgelegt
      /// </summary>
      NichtEntschluesselt = 0,

      /// <summary>
      /// Die Entschlüsselung hat geklappt.
      /// </summary>
      Ok = 1,

      /// <summary>
      /// Irgendein Parameter in einer Schnittstelle ist falsch
      /// </summary>
      ParameterNichtGueltig = 2,

      /// <summary>
      /// Ein unbestimmter Fehler ist bei der Verschlüsselung aufgetreten.
      /// </summary>
      FehlerAufgetreten = 3,

      /// <summary>
      /// Die Daten sind beschädigt oder nicht verschlüsselt.
      /// </summary>
      BeschaedigtOderNichtVerschluesselt = 4
    }

    /// <summary>
    /// Modelliert den Inhalt der Antwortdateien bei der Zertifizierung.
    /// </summary>
    public enum CertificateResponse
    {
      /// <summary>
      /// Datein sind in Ordnung.
      /// </summary>
      DateiIstOk = 0,

      /// <summary>
      /// Datei ist beschädigt! Eventuell ein brechen bei der Datenübertragung oder sonstige Dinge.
      /// </summary>
      DateiIstBeschaedigt = 1,

      /// <summary>
      /// Datei ist in Ordnung, aber die Daten passen nicht zum privaten Schlüssel vom Empfänger.
      /// </summary>
      DateiPasstNichtZumPrivatenSchluessel = 2
    }

    /// <summary>
    /// Modelliert die Ergebnisstatus bei der Verschlüsselung.
    /// </summary>
    public enum EncryptionResult
    {
      /// <summary>
      /// Ergebnis ist noch nicht dokumentiert
      /// </summary>
      NichtVerschluesselt = 0,

      /// <summary>
      /// Die Verschlüsselung hat geklappt.
      /// </summary>
      Ok = 1,

      /// <summary>
      /// Irgendein Parameter in einer Schnittstelle ist falsch
      /// </summary>
      ParameterNichtGueltig = 2,

      /// <summary>
      /// Ein unbestimmter Fehler ist bei der Verschlüsselung aufgetreten.
      /// </summary>
      FehlerAufgetreten = 3,

      /// <summary>
      /// Der Empfänger, oder die Daten des Empfängers sind nicht gültig.
      /// </summary>
      EmpfaengerHatKeinenGueltigenSchluessel = 4,

      /// <summary>
      /// Das Empfängerzertifikat ist nicht im getrusteten Container gespeichert.
      /// </summary>
      EmpfaengerHatKeinenSchluessel = 5
    }

    /// <summary>
    /// Modelliert den Status eines Zertifikates.
    /// </summary>
    public enum CertificateStatus
    {
      /// <summary>
      /// Unbekannt, was nicht dokumentiert ist.<br />
      /// (Der Wert steht hier, damit nur wenige Entscheidungen geändert werden müssen.) 
      /// </summary>
      Unbekannt = 0,

      /// <summary>
      /// Fertig konfiguriert.
      /// </summary>
      FertigKonfiguriert = 1,

      /// <summary>
      /// Es wurde kein privater Schlüssel gefunden, aber bevor das Zertifikat abläuft, 
      /// muss es zwingend ersetzt werden. 
      /// </summary>
      KeinPrivaterSchluessel = 2,

      /// <summary>
      /// Der Zertifizierungs-Antrag für die nächste Zertifikatsgeneration wurde noch nicht gestellt.<br />
      /// Die Frist für diesen Schritt ist abgelaufen.
      /// </summary>
      ZertifizierungsAntragNichtGestellt = 3,

      /// <summary>
      /// Der Zertifizierungs-Antrag wurde gestellt.<br />
      /// Die Antwort wurde aber noch nicht importiert.<br />
      /// Die Frist für diesen Schritt ist abgelaufen.
      /// </summary>
      ZertifizierungsAntwortNichtEingelesen = 4,

      /// <summary>
      /// In der Software ist der Empfänger nicht für diese Frist eining konfiguriert.
      /// </summary>
      ZuWenigZertifikate = 5,

      /// <summary>
      /// Das Zertifikat ist abgelaufen.
      /// </summary>
      Abgelaufen = 6
    }

    /// <summary>
    /// Status, als das Update durchgeführt wurde.
    /// </summary>
    public enum UpdateCertificateStoreResult
    {
      /// <summary>
      /// Das Update hat geklappt.
      /// </summary>
      Ok = 0,

      /// <summary>
      /// Ein Parameter in der Schnittstelle ist ungültig.
      /// </summary>
      ParameterNichtGueltig = 1,

      /// <summary>
      /// Ein unbestimmter Fehler ist aufgetreten.
      /// </summary>
      FehlerAufgetreten = 2,

      /// <summary>
      /// Das Zertifikat und der Private Schlüssel sind nicht zueinander passend.
      /// </summary>
      NichtZulaessig = 3,

      /// <summary>
      /// Die Dateien mit dem Zertifikat oder dem privaten Schlüssel sind nicht intakt.
      /// </summary>
      Beschaedigt = 4,

      /// <summary>
      /// Der Algorithmus der Signatur ist nicht mehr zulässig.
      /// </summary>
      SignaturAlgorithmusNichtZulaessig = 5
    }

    /// <summary>
    /// Status, wenn Zertifikate gelöscht werden sollen.
    /// </summary>
    public enum DeleteCertificateResult
    {
      /// <summary>
      /// Das Löschen hat geklappt.
      /// </summary>
      Ok = 0,

      /// <summary>
      /// Ein Parameter in der Schnittstelle ist ungültig.
      /// </summary>
      ParameterNichtGueltig = 1,

      /// <summary>
      /// Ein unbestimmter Fehler ist beim Löschen aufgetreten.
      /// </summary>
      FehlerAufgetreten = 2,

      /// <summary>
      /// Die zu löschenden Informationen wurden nicht gefunden.
      /// </summary>
      ZertifikatNichtGefunden = 3
    }

    public enum ProcedurePrefix
    {
      Unbekannt = 0,
      BN = 1,
      IK = 2
    }
    #endregion Entscheidungs-Structuren

    #region Hilfsklassen
    /// <summary>
    /// One record of the license file: two Int32 values, position first, then wert.
    /// </summary>
    private class Mf
    {
      public int position = 0;
      public int wert = 0;
    };

    public class ZertifikatsDetails
    {
      public string Id { get; set; }

      public string SerienNummer { get; set; }

      public string Institution { get; set; }

      public string Ansprechpartner { get; set; }

      public DateTime? GueltigVon { get; set; }

      public DateTime? GueltigBis { get; set; }

      public SignatureAlgorithm Signaturalgorithmus { get; set; }

      public CertificateStatus CertificateStatus { get; set; }

      public int KeyBitLength { get; set; }

      public string CertificateData { get; set; }
    }

    public class VerschluesselungsParameter
    {
      public ICryptCore CryptCore { get; set; }

      public ICryptProtokollierung Protokollierung { get; set; }

      public string ZertifikatsVerzeichnis { get; set; }

      public string AbsenderId { get; set; }

      public VerschlWort Kennwort { get; set; }

      public string EmpfaengerId { get; set; }

      public ProcedurePrefix VerfahrensPraefix { get; set; }
    }
    #endregion
  public class CryptProtokollierung : ICryptProtokollierung
  {
    #region Constructor
    /// <summary>Erzeugt ein neues Objekt zum Protokollieren</summary>
    /// <param name="protokollVerzeichnis">Verzeichnis für die Protokolldatei</param>
    /// <param name="id">ID für Verschlüsselung</param>
    /// <param name="ausgabeVerzeichnis">Ausgabeverzeichnis für csv-Datei</param>
    public CryptProtokollierung ( string protokollVerzeichnis, string id, string ausgabeVerzeichnis )
    {
      protokollVerzeichnis_ = protokollVerzeichnis;
      id_ = id;
      ausgabeVerzeichnis_ = ausgabeVerzeichnis;

      // Logging of decrypted files is switched on by default; callers can turn it off through
      // SchreibeInProcFiles.
      SchreibeInProcFiles = true;
    }
    #endregion

    #region ICryptProtokollierung members
    /// <summary>
    /// Bestimmt, ob geschrieben werden soll oder nicht.
    /// </summary>
    public bool SchreibeInProcFiles { get; set; }

    /// <summary>Protokolliert das Entschlüsseln einer Datei</summary>
    /// <param name="zeitPunkt">Zeitpunkt des Entschlüsselns</param>
    /// <param name="zielPfad">Pfad der entschlüsselten Datei</param>
    public void ProtokolliereEntschluesseln ( DateTime zeitPunkt, string zielPfad )
    {
      // When logging is switched off, no CSV file is created or changed.
      if ( SchreibeInProcFiles == false )
        return;

      string procFile = Path.Combine ( ausgabeVerzeichnis_, "ProcFiles.csv" );

      try
      {
        // csv-Datei existiert nicht: csv-Datei erzeugen
        string kopfZeile = string.Empty;
        // The header is written only when the CSV file is new, so appending to an existing file
        // never repeats it.
        if ( File.Exists ( procFile ) == false )
        {
          kopfZeile = "Datum;Uhrzeit;Datei;Verzeichnis";
        }

        // csv-Datei zum Hinzufügen öffnen
        using ( var sw = new StreamWriter ( procFile, true, DakotaConstant.StandardEncoding ) )
        {
          if ( !kopfZeile.IsEmpty () )
          {
            sw.WriteLine ( kopfZeile );
          }

          // Fields are separated by ';'. Date and time come from the same instant, e.g.
          // "03.04.2021;14:05:09;a.xml;C:\out".
          sw.WriteLine ( "{0:dd.MM.yyyy};{1:HH:mm:ss};{2};{3}", zeitPunkt, zeitPunkt, Path.GetFileName ( zielPfad ), Path.GetDirectoryName ( zielPfad ) );
        }
      }
      catch
      {
        // Wir tun absichtlich nichts, wenn es einen Fehler gibt,  
        // weil hier sowieso nur Protokolle geschrieben werden und wenn zum Beispiel die
        // Verzeichnisse nicht vorhanden sind, dann wollen wir das auch nicht anlegen.
      }
    }

    /// <summary>
    /// Erzeugt den Name der Log-Datei und gibt den Namen als pfadname zurück.
    /// </summary>
    /// <returns>Der Name der Protokoll-Datei (*_pkcs.log).</returns>
    public string CryptLogFileName ()
    {
      // Zuerst eine eindeutige Fehlerlogdatei für die ID anlegen, die in den Dateien verwendet wurde.
      string fileName;
      try
      {
        // With an ID the name is "<id>_pkcs.log", otherwise "alle_pkcs.log"; Path.Combine throws
        // on invalid path characters, which leads to the fallback below.
        fileName = Path.Combine ( this.protokollVerzeichnis_, ( !this.id_.IsEmpty () ? // Wenn die ID gesetzt ist, einen bestimmten Namen festlegen
                                                                 string.Format ( DakotaConstant.FormatProvider, "{0}_pkcs.log", this.id_ )
                                                                                 : "alle_pkcs.log" ) );
      }
      catch
      {
        // Verzeichnis für die Protokolle ist hier vermutlich falsch.
        // Ein default-Verzeichnis auswählen.
        string tmpVerzeichnis = ( this.protokollVerzeichnis_.IsEmpty () ? // Wenn das Protokollverzeichnis nicht gesetzt ist,
                                      Helper.GetTempDirectory ()          // dann das temp. Verzeichnis verwenden.
                                                                        :                            // Wenn es gesetzt ist,
                                      // Dann verwenden wir das im Parameter set gesetzte, weil es falsch ist aber gesetzt ist.
                                      protokollVerzeichnis_ );

        if ( this.id_.IsEmpty () )
        {
          // Um einen Fehler zu verringern bei Datei-Dateinamen, die nicht bekannt sind, das auch noch nachgelagert hinzufügen.
          try
          {
            // In the fallback, an empty ID gives "dakota_pkcs.log" instead of "alle_pkcs.log".
            fileName = Path.Combine ( tmpVerzeichnis, "dakota_pkcs.log" );
          }
          catch
          {
            // Um die Ordner auf jedenfall korrekt zu haben, etwas dumm an die Datei anhängen
            fileName = tmpVerzeichnis + "\\dakota_pkcs.log";
          }
        }
        else
        {
          string nextName = string.Format ( DakotaConstant.FormatProvider, "{0}_pkcs.log", this.id_ );
          try
          {
            fileName = Path.Combine ( tmpVerzeichnis, nextName );
          }
          catch
          {
            // Um die Ordner auf jedenfall korrekt zu haben, etwas dumm an die Datei anhängen
            fileName = tmpVerzeichnis + "\\dakota_pkcs.log";
          }
        }
      }
      return fileName;
    }
    #endregion

    #region Felder
    /// <summary>Verzeichnis für die Protokolldatei</summary>
    private readonly string protokollVerzeichnis_;

    /// <summary>ID für Verschlüsselung</summary>
    private readonly string id_;

    /// <summary>Ausgabeverzeichnis für csv-Datei</summary>
    private readonly string ausgabeVerzeichnis_;
    #endregion
  }
  }
}
