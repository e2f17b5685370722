/*
 * Loads a list of receiving offices from a sectioned configuration file, writes that list back,
 * and answers lookups over it by receiver id and encryption method. GetAnnahmestellen first
 * settles which file to use and stores it in Konfigurationsdatei. It then reads every section into
 * one Annahmestelle through GetAnnahmestelle. The lookup methods only scan AnnahmestellenListe, so
 * they see what the last read, or any edits by a caller, left there. SetAnnahmestellen copies the
 * target to a .bak file, deletes the target and writes each entry with a non-empty Id as a
 * numbered section, restoring the copy if a step fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota
{
  public class Annahmestellen
  {
    private readonly Konfiguration _konfiguration;
    /// <summary>
    /// Holds the file stored by the last successful file check in GetAnnahmestellen; while it is
    /// null or empty the getter falls back to the default path.
    /// </summary>
    private string _konfigurationsdatei;

    /// <summary>
    /// Konfigurationsdatei
    /// </summary>
    private string Konfigurationsdatei
    {
      get
      {
        // The fallback is a file under ClientSystemVerzeichnis, or under SystemVerzeichnis when
        // the client directory is empty, with the name pattern shown; callers hand that path to
        // KonfigurationsdateiExistiert, which may rewrite it by ref.
        return !string.IsNullOrEmpty(_konfigurationsdatei) ? _konfigurationsdatei :
          Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis :
          _konfiguration.SystemVerzeichnis, @"Annahmest.???");
      }
      set { _konfigurationsdatei = value; }
    }

    /// <summary>
    /// Liste der Annahmestellen
    /// </summary>
    public List<Annahmestelle> AnnahmestellenListe;

    public Annahmestellen(Konfiguration konfiguration)
    {
      _konfiguration = konfiguration;
      // The list starts empty, so every lookup method returns its not-found value until
      // GetAnnahmestellen has filled it.
      AnnahmestellenListe = new List<Annahmestelle>();
    }

    /// <summary>
    /// Liest alle Annahmestellen aus einer Datei
    /// </summary>
    /// <param name="datei">Dateiname mit Pfad der Datei, wenn leer dann wird die vorhandene Konfigurationsdatei genommen</param>
    /// <param name="err">Liefert im Fehlerfall den Fehlerstring zurück</param>
    /// <returns>Gibt TRUE im Erfolgsfall und FALSE im Fehlerfall zurück</returns>
    public bool GetAnnahmestellen(string datei, out string err)
    {
      // An empty datei selects the stored or default file, which must pass the read-access check;
      // a given path only has to exist. Either way the chosen path is stored before any section is
      // read, because GetAnnahmestelle reads every value through Konfigurationsdatei.
      if (string.IsNullOrEmpty(datei))
      {
        var konfigDatei = Konfigurationsdatei;
        if (!_konfiguration.KonfigurationsdateiExistiert(ref konfigDatei, Konfiguration.ZugriffEnum.Lesen))
        {
          err = string.Format(StringHelper.FormatProvider, @"Die Konfigurationsdatei ""{0}"" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", konfigDatei);
          return false;
        }
        // Stores the path as the check resolved it, so later calls without a file name reuse it.
        Konfigurationsdatei = konfigDatei;
      }
      else
      {
        if (!File.Exists(datei))
        {
          err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", datei);
          return false;
        }
        Konfigurationsdatei = datei;
      }
      // Failure of the section listing shows only in err; a non-empty err returns before the list
      // is cleared, so the previous entries survive a failed listing.
      var sektionen = _konfiguration.GetAllParents(Konfigurationsdatei, out err);
      if (!string.IsNullOrEmpty(err))
      {
        err = _konfiguration.GetErr(Konfigurationsdatei, err);
        return false;
      }
      // Cleared only after the sections were listed; if a later section fails, the list keeps the
      // entries already added from this file and the method returns false.
      AnnahmestellenListe.Clear();
      foreach (var s in sektionen)
      {
        var annahmestelle = new Annahmestelle();
        //----------------------------
        // Es hat keine Fehler gegeben: dann einfach anhängen
        if (!GetAnnahmestelle(s, ref annahmestelle, out err))
        {
          err = _konfiguration.GetErr(Konfigurationsdatei, err);
          return false;
        }
        AnnahmestellenListe.Add(annahmestelle);
      }
      return true;
    }

    /// <summary>
    /// Fills one entry from one section, reading the keys in a fixed order and stopping at the
    /// first read that sets err, so a failed entry can be partly filled. The encryption method is
    /// derived from the section name itself. The id key is BN in the OM variant and IK otherwise,
    /// the same choice SetAnnahmestelle makes when writing.
    /// </summary>
    private bool GetAnnahmestelle(string section, ref Annahmestelle annahmestelle, out string err)
    {
      var crypt = new Crypt();
      annahmestelle.VerschluesselungsVerfahren = crypt.GetVerschluesselungsverfahrenEnum(section, out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.Id = _konfiguration.LeseWert(Konfigurationsdatei, section, _konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.OM ? @"BN" : @"IK", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.KassenArt = _konfiguration.LeseWert(Konfigurationsdatei, section, @"KASSENART", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.IdPhysikalischerEmpfaenger = _konfiguration.LeseWert(Konfigurationsdatei, section, @"PEMP", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.Institution = _konfiguration.LeseWert(Konfigurationsdatei, section, @"NAME", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.Strasse = _konfiguration.LeseWert(Konfigurationsdatei, section, @"STRASSE", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.Postleitzahl = _konfiguration.LeseWert(Konfigurationsdatei, section, @"PLZ", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.Ort = _konfiguration.LeseWert(Konfigurationsdatei, section, @"ORT", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.AnsprechPartner = _konfiguration.LeseWert(Konfigurationsdatei, section, @"ANSPRECHPARTNER", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.EmailAdresse.Adresse = _konfiguration.LeseWert(Konfigurationsdatei, section, @"EMAIL", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.Telefon.Nummer = _konfiguration.LeseWert(Konfigurationsdatei, section, @"TELEFON", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.Telefax.Nummer = _konfiguration.LeseWert(Konfigurationsdatei, section, @"FAX", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      // The two certificate dates are read with LeseWertDateTime instead of LeseWert;
      // SetAnnahmestelle writes them back only when they hold a value.
      annahmestelle.ZertifikatGueltigVon = _konfiguration.LeseWertDateTime(Konfigurationsdatei, section, @"ZERTAB", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.ZertifikatGueltigBis = _konfiguration.LeseWertDateTime(Konfigurationsdatei, section, @"ZERTBIS", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      annahmestelle.SerienNummer = _konfiguration.LeseWert(Konfigurationsdatei, section, @"SERIENNR", out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      return true;
    }

    /// <summary>
    /// Liefert zu einer Empfangsstelle die Kassenart zurück
    /// </summary>
    /// <param name="empfaengerId">ID des Empfängers</param>
    /// <param name="verschluesselungsverfahren">Verschlüsselungsverfahren</param>
    /// <param name="variante">DAKOTA-Variante</param>
    /// <returns>Gibt die Kassenart zurück</returns>
    public string GetKassenArt(string empfaengerId, Crypt.VerschluesselungsverfahrenEnum verschluesselungsverfahren, Variante.DakotaVarianteEnum variante)
    {
      // Returns on the first entry that matches both the encryption method and the id, ignoring
      // case, so later duplicates are never reached. For the variant passed in as OM, the stored
      // KASSENART is returned; for any other variant, the first eight characters of the id are
      // returned, which needs an id at least eight characters long. With a non-OM variant and a
      // matching nine-character id, only its first eight characters come back.
      foreach (var annahmestelle in AnnahmestellenListe.Where(annahmestelle => annahmestelle.VerschluesselungsVerfahren == verschluesselungsverfahren).Where(annahmestelle => string.Compare(annahmestelle.Id, empfaengerId, StringComparison.OrdinalIgnoreCase) == 0))
      {
        return variante == Variante.DakotaVarianteEnum.OM ? annahmestelle.KassenArt : annahmestelle.Id.Substring(0, 8);
      }
      // Also returned when the list has not been read yet.
      return @"Sonstige";
    }

    /// <summary>
    /// Liefert zu einer Empfangsstelle den Namen zurück
    /// </summary>
    /// <param name="empfaengerId">ID des Empfängers</param>
    /// <param name="verschluesselungsverfahren">Verschlüsselungsverfahren</param>
    /// <returns>Gibt den Namen zurück</returns>
    public string GetName(string empfaengerId, Crypt.VerschluesselungsverfahrenEnum verschluesselungsverfahren)
    {
      foreach (var annahmestelle in AnnahmestellenListe.Where(annahmestelle => annahmestelle.VerschluesselungsVerfahren == verschluesselungsverfahren).Where(annahmestelle => string.Compare(annahmestelle.Id, empfaengerId, StringComparison.OrdinalIgnoreCase) == 0))
      {
        // First match wins, as in GetKassenArt; an empty NAME value is returned as it was read.
        return annahmestelle.Institution;
      }
      return @"Sonstige";
    }

    /// <summary>
    /// Liefert zu einer Empfangsstelle die Email-Adresse zurück
    /// </summary>
    /// <param name="empfaengerId">ID des Empfängers</param>
    /// <param name="verschluesselungsverfahren">Verschlüsselungsverfahren</param>
    /// <returns>Gibt die Email-Adresse zurück</returns>
    public EmailAdresse GetEmailAdresse(string empfaengerId, Crypt.VerschluesselungsverfahrenEnum verschluesselungsverfahren)
    {
      // Same match rules as GetName, but a miss yields the default value of EmailAdresse instead
      // of a fixed text.
      return AnnahmestellenListe.Where(annahmestelle => annahmestelle.VerschluesselungsVerfahren == verschluesselungsverfahren).Where(annahmestelle => string.Compare(annahmestelle.Id, empfaengerId, StringComparison.OrdinalIgnoreCase) == 0).Select(annahmestelle => annahmestelle.EmailAdresse).FirstOrDefault();
    }

    /// <summary>
    /// Liefert den physikalischen Empfänger zu einem Empfänger unter Berücksichtigung des Verschlüsselungsverfahrens
    /// </summary>
    /// <param name="empfaengerId">Empfänger-Id</param>
    /// <param name="verschluesselungsverfahren">Verschlüsselungsverfahren</param>
    /// <returns>Gibt die Empfänger-Id des physikalischen Empfängers an, wenn keiner hinterlegt ist, dann die Id der Annahmestelle, wenn die Annahmestelle nicht gefunden wird, dann eine leere Zeichenkette</returns>
    public string GetPhysikalischerEmpfaenger(string empfaengerId, Crypt.VerschluesselungsverfahrenEnum verschluesselungsverfahren)
    {
      // A matching entry with an empty PEMP value yields its own id. The empty string is returned
      // only when no entry matches both method and id.
      foreach (var annahmestelle in AnnahmestellenListe)
        if (annahmestelle.VerschluesselungsVerfahren == verschluesselungsverfahren && string.Compare(annahmestelle.Id, empfaengerId, StringComparison.OrdinalIgnoreCase) == 0)
          return !string.IsNullOrEmpty(annahmestelle.IdPhysikalischerEmpfaenger) ? annahmestelle.IdPhysikalischerEmpfaenger : annahmestelle.Id;

      return string.Empty;
    }

    /// <summary>
    /// Schreibt alle Annahmestellen
    /// </summary>
    /// <param name="datei">Dateiname mit Pfad der Datei, wenn leer dann wird die vorhandene Konfigurationsdatei genommen</param>
    /// <param name="err">Liefert im Fehlerfall den Fehlerstring zurück</param>
    /// <returns>Gibt TRUE im Erfolgsfall und FALSE im Fehlerfall zurück</returns>
    /// <remarks>Die bisher vorhandenen Annahmestellen in der Datei werden überschrieben!</remarks>
    public bool SetAnnahmestellen(string datei, out string err)
    {
      // Unlike GetAnnahmestellen, a given datei is neither checked for existence here nor stored
      // in Konfigurationsdatei. Only the default file must pass the write-access check, which may
      // rewrite konfigDatei by ref.
      string konfigDatei;
      if (string.IsNullOrEmpty(datei))
      {
        konfigDatei = Konfigurationsdatei;
        if (!_konfiguration.KonfigurationsdateiExistiert(ref konfigDatei, Konfiguration.ZugriffEnum.Schreiben))
        {
          err = string.Format(StringHelper.FormatProvider, @"Die Konfigurationsdatei ""{0}"" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", konfigDatei);
          return false;
        }
      }
      else
        konfigDatei = datei;

      string dateinameDerSicherungsKopie;
      // The backup has to exist before the target is deleted, because each later failure path
      // restores from it.
      if (!ErstelleSicherungskopieDerDatei(konfigDatei, out dateinameDerSicherungsKopie, out err))
        return false;

      //------------------------------
      // Datei löschen
      if (!Helper.LoescheDatei(konfigDatei, out err))
      {
        string err2;
        // If the restore fails as well, only a warning is logged and the delete error is still
        // returned.
        if (!StelleSicherungskopieWiederHer(dateinameDerSicherungsKopie, konfigDatei, out err2))
          _konfiguration.Logger?.Warn(err2);
        return false;
      }

      // Sections are numbered from 1 in list order, skipping entries with an empty Id. For entries
      // A, one with an empty Id, and C, A gets number 1 and C gets number 2.
      var lfdNr = 1;
      foreach (var annahmestelle in AnnahmestellenListe.Where(annahmestelle => !string.IsNullOrEmpty(annahmestelle.Id)))
      {
        if (!SetAnnahmestelle(konfigDatei, annahmestelle, lfdNr, out err))
        {
          // SetErr decorates the message with the file name; the partly written file is then
          // replaced by the backup.
          err = _konfiguration.SetErr(konfigDatei, err);
          string err2;
          if (!StelleSicherungskopieWiederHer(dateinameDerSicherungsKopie, konfigDatei, out err2))
            _konfiguration.Logger?.Warn(err2);
          return false;
        }
        lfdNr++;
      }

      //------------------------------
      // Wenn alles erfolgreich gelaufen ist, dann Sicherungskopie löschen
      string err3;
      // The backup is removed only after every section was written; failing to delete it is logged
      // and does not change the result.
      if (!Helper.LoescheDatei(dateinameDerSicherungsKopie, out err3))
        _konfiguration.Logger?.Warn(err3);

      return true;
    }

    private static bool ErstelleSicherungskopieDerDatei(string datei, out string dateinameDerSicherungsKopie, out string err)
    {
      err = string.Empty;
      // The backup path is the full target path plus .bak, so a.ini is copied to a.ini.bak.
      dateinameDerSicherungsKopie = datei + @".bak";

      try
      {
        //----------------------------
        // Der Einfachheit halber wird jedesmal überschrieben.
        File.Copy(datei, dateinameDerSicherungsKopie, true);
      }
      catch (Exception exception)
      {
        err = string.Format(StringHelper.FormatProvider, @"Die Sicherungskopie der Datei ""{0}"" kann nicht erstellt werden! {1}", datei, exception.Message);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Copies the backup over the target and then deletes the backup; if the copy throws, the
    /// backup stays in place. An exception from either call becomes false, with err naming the
    /// target file.
    /// </summary>
    private bool StelleSicherungskopieWiederHer(string dateinameDerSicherungsKopie, string datei, out string err)
    {
      err = string.Empty;

      try
      {
        File.Copy(dateinameDerSicherungsKopie, datei, true);
        File.Delete(dateinameDerSicherungsKopie);
      }
      catch (Exception exception)
      {
        err = string.Format(StringHelper.FormatProvider, @"Die Sicherungskopie der Datei ""{0}"" kann nicht wiederhergestellt werden! {1}", datei, exception.Message);
        return false;
      }
      _konfiguration.Logger?.Debug(string.Format(StringHelper.FormatProvider, @"Die Sicherungskopie der Datei ""{0}"" wurde wiederhergestellt!", datei));
      return true;
    }

    private bool SetAnnahmestelle(string datei, Annahmestelle annahmestelle, int lfdNr, out string err)
    {
      //--------------------------------
      // Section-String wird aus Verschlüsselungsverfahren ("AK", "RK", ...), "IK"/"BN" und der laufenden Nummer gebildet
      var crypt = new Crypt();
      // The section name joins the text of the encryption method, BN or IK by variant, and the
      // running number. A method text of AK in a non-OM variant with lfdNr 2 gives AKIK2. On the
      // next load, GetAnnahmestelle derives the encryption method back from this name.
      var section = string.Format(StringHelper.FormatProvider, @"{0}{1}{2}", crypt.GetVerschluesselungsverfahrenText(annahmestelle.VerschluesselungsVerfahren, out err), _konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.OM ? @"BN" : @"IK", lfdNr);
      if (!string.IsNullOrEmpty(err))
        return false;

      var key = _konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.OM ? @"BN" : @"IK";
      // For the id key, a false result counts as failure only when err is also set.
      if (!_konfiguration.SchreibeWert(datei, section, key, annahmestelle.Id, out err))
        if (!string.IsNullOrEmpty(err))
          return false;

      // KASSENART is written only in the OM variant, matching GetKassenArt, which returns it only
      // for OM.
      if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.OM)
        if (!_konfiguration.SchreibeWert(datei, section, @"KASSENART", annahmestelle.KassenArt, out err))
          return false;

      // Optional values are written only when non-empty, so missing keys are left out of the
      // section rather than written blank. A section without PEMP makes
      // GetPhysikalischerEmpfaenger fall back to the id.
      if (!string.IsNullOrEmpty(annahmestelle.IdPhysikalischerEmpfaenger))
        if (!_konfiguration.SchreibeWert(datei, section, @"PEMP", annahmestelle.IdPhysikalischerEmpfaenger, out err))
          return false;

      if (!string.IsNullOrEmpty(annahmestelle.Institution))
        if (!_konfiguration.SchreibeWert(datei, section, @"NAME", annahmestelle.Institution, out err))
          return false;

      if (!string.IsNullOrEmpty(annahmestelle.Strasse))
        if (!_konfiguration.SchreibeWert(datei, section, @"STRASSE", annahmestelle.Strasse, out err))
          return false;

      if (!string.IsNullOrEmpty(annahmestelle.Postleitzahl))
        if (!_konfiguration.SchreibeWert(datei, section, @"PLZ", annahmestelle.Postleitzahl, out err))
          return false;

      if (!string.IsNullOrEmpty(annahmestelle.Ort))
        if (!_konfiguration.SchreibeWert(datei, section, @"ORT", annahmestelle.Ort, out err))
          return false;

      if (!string.IsNullOrEmpty(annahmestelle.AnsprechPartner))
        if (!_konfiguration.SchreibeWert(datei, section, @"ANSPRECHPARTNER", annahmestelle.AnsprechPartner, out err))
          return false;

      if (!string.IsNullOrEmpty(annahmestelle.EmailAdresse.Adresse))
        if (!_konfiguration.SchreibeWert(datei, section, @"EMAIL", annahmestelle.EmailAdresse.Adresse, out err))
          return false;

      if (!string.IsNullOrEmpty(annahmestelle.Telefon.Nummer))
        if (!_konfiguration.SchreibeWert(datei, section, @"TELEFON", annahmestelle.Telefon.Nummer, out err))
          return false;

      if (!string.IsNullOrEmpty(annahmestelle.Telefax.Nummer))
        if (!_konfiguration.SchreibeWert(datei, section, @"FAX", annahmestelle.Telefax.Nummer, out err))
          return false;

      // Dates are written only when set, and the nullable value itself is passed to SchreibeWert.
      if (annahmestelle.ZertifikatGueltigVon.HasValue)
        if (!_konfiguration.SchreibeWert(datei, section, @"ZERTAB", annahmestelle.ZertifikatGueltigVon, out err))
          return false;

      if (annahmestelle.ZertifikatGueltigBis.HasValue)
        if (!_konfiguration.SchreibeWert(datei, section, @"ZERTBIS", annahmestelle.ZertifikatGueltigBis, out err))
          return false;

      // SERIENNR is written every time, even when it is empty.
      if (!_konfiguration.SchreibeWert(datei, section, @"SERIENNR", annahmestelle.SerienNummer, out err))
        return false;


      return true;
    }
  }
}
