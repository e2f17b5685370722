/*
 * Fills a certificate application with values taken either from a source certificate configuration
 * or from the decrypted registration file. Most fields keep the value already set on the
 * application, and only empty ones are filled, but a few switches make the source win instead.
 * Both fill methods read the shared ProgrammArgumente for program type, function and variant, and
 * they report failure only through their bool result and the err text. The same class also holds
 * the wizard's data types: one object per form page, the application state (which also decides
 * whether it continues an earlier certificate), and a wrapper that gives the application a new
 * Guid and derives the next and back button state from the current page index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using SOLRATIA.dakota.Ftp;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.VerzeichnisAusgabe;

namespace SOLRATIA.dakota
{
  public partial class DakotaGui
  {
    public partial class ZertifizierungsAntrag
    {
      /// <summary>
      /// Merges zertifikatsQuelle into zertifikatBeantragen.Zertifikat and returns false only when
      /// the source is null and the program runs with function ZertifizierungsAntragAusQuelle.
      /// Applicant fields depend on trageWerteEin, trust centre and test address fields are always
      /// filled, and transfer settings are copied only for the transfer type the application ends
      /// up with.
      /// </summary>
      private static bool TrageWerteVonQuelleEin(ref ZertifikatBeantragen zertifikatBeantragen, Konfiguration.Zertifikat zertifikatsQuelle, out string err)
      {
        // err stays empty on every path except the null-source failure, so callers can show it
        // without checking the result first.
        err = string.Empty;

        // With no source there is nothing to merge; whether that counts as an error depends only
        // on the program function.
        if (zertifikatsQuelle == null)
        {
          if (ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ZertifizierungsAntragAusQuelle)
          {
            err = "Das Quellzertifikat wurde nicht angegeben!";
            // The process exit code is set to 16 in addition to returning false, so a run started
            // from the command line ends with a non-zero code.
            Environment.ExitCode = 16;
            return false;
          }
          // In any other program function a missing source is accepted and the application is left
          // unchanged.
          return true;
        }

        // False only for a server run with function RegistrierungAnAnwedendungZur whose data does
        // not come from the user file; for example Server plus that function plus
        // DatenVonAnwenderDat false gives false, while a non-server run gives true whatever the
        // function.
        var trageWerteEin = zertifikatBeantragen.DatenVonAnwenderDat || ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Server ||
                            ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.RegistrierungAnAnwedendungZur;

        if (trageWerteEin)
        {
          // IdKopie receives the same value the Id gets just below, so right after this fill
          // FolgeAntrag's Id comparison matches until the Id is changed later.
          zertifikatBeantragen.IdKopie = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id)
                                           ? zertifikatsQuelle.ZertifizierungsAntrag.Id
                                           : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id;
          zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id)
                                                                     ? zertifikatsQuelle.ZertifizierungsAntrag.Id : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id;
          // Each of these lines fills a field only when it is null or empty, so a value already
          // entered on the application is never replaced by the source.
          zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution)
                                                                              ? zertifikatsQuelle.ZertifizierungsAntrag.Institution : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution;
          zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Strasse = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Strasse)
                                                                          ? zertifikatsQuelle.ZertifizierungsAntrag.Strasse : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Strasse;
          zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer)
                                                                             ? zertifikatsQuelle.ZertifizierungsAntrag.HausNummer : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer;
          zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Postleitzahl = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Postleitzahl)
                                                                               ? zertifikatsQuelle.ZertifizierungsAntrag.Postleitzahl : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Postleitzahl;
          zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Ort = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Ort)
                                                                      ? zertifikatsQuelle.ZertifizierungsAntrag.Ort : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Ort;
          zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer)
                                                                                 ? zertifikatsQuelle.ZertifizierungsAntrag.Telefon.Nummer : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer;
          zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer)
                                                                                 ? zertifikatsQuelle.ZertifizierungsAntrag.Telefax.Nummer : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer;
          zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnsprechPartner = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnsprechPartner)
                                                                                 ? zertifikatsQuelle.ZertifizierungsAntrag.AnsprechPartner : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnsprechPartner;
          // An empty password is taken from the source only when the data comes from the user
          // file; otherwise it is set to an empty string rather than copied.
          zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt)
                                                                                 ? (zertifikatBeantragen.DatenVonAnwenderDat ? zertifikatsQuelle.ZertifizierungsAntrag.Kennwort.Unverschluesselt : string.Empty)
                                                                                 : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt;
        }
        // Trust centre Id, address and name are filled even when trageWerteEin is false, so a
        // server registration run still gets them.
        zertifikatBeantragen.Zertifikat.TrustCenter.Id = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.TrustCenter.Id)
                                                           ? zertifikatsQuelle.TrustCenter.Id : zertifikatBeantragen.Zertifikat.TrustCenter.Id;
        zertifikatBeantragen.Zertifikat.TrustCenter.EmailAdresse.Adresse = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.TrustCenter.EmailAdresse.Adresse)
                                                                           ? zertifikatsQuelle.TrustCenter.EmailAdresse.Adresse : zertifikatBeantragen.Zertifikat.TrustCenter.EmailAdresse.Adresse;
        zertifikatBeantragen.Zertifikat.TrustCenterName = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.TrustCenterName)
                                                              ? zertifikatsQuelle.TrustCenterName : zertifikatBeantragen.Zertifikat.TrustCenterName;

        // A source marked ServerGeneriertNachholen leaves the application's own transfer type and
        // contact address untouched.
        if (zertifikatsQuelle.UebertragungsArt != UebertragungsArtEnum.ServerGeneriertNachholen)
        {
          if (zertifikatBeantragen.DatenVonAnwenderDat)
          {
            // With user-file data the source's transfer type and contact address are taken as they
            // are, overwriting the current ones.
            zertifikatBeantragen.Zertifikat.UebertragungsArt = zertifikatsQuelle.UebertragungsArt;

            if (zertifikatsQuelle.KontaktEmailAdresse != null)
            {
              zertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse = zertifikatsQuelle.KontaktEmailAdresse.Adresse;
            }
          }
          else
          {
            // Otherwise the TeleSec variant always switches to Ostc, and every other variant takes
            // the source's transfer type.
            zertifikatBeantragen.Zertifikat.UebertragungsArt = ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.TeleSec ? 
              UebertragungsArtEnum.Ostc : zertifikatsQuelle.UebertragungsArt;

            if (zertifikatsQuelle.SmtpEinstellungen != null)
            {
              // Without user-file data the contact address is the source's SMTP sender address,
              // provided the source has SMTP settings.
              zertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse;
            }
          }
        }

        // Runs after the block above, so for Ostc the source's contact address replaces an address
        // just taken from the SMTP sender; the contact object is created first if the application
        // has none.
        if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Ostc && zertifikatsQuelle.KontaktEmailAdresse != null)
        {
          if (zertifikatBeantragen.Zertifikat.KontaktEmailAdresse == null)
          {
            zertifikatBeantragen.Zertifikat.KontaktEmailAdresse = new EmailAdresse();
          }
          zertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse = zertifikatsQuelle.KontaktEmailAdresse.Adresse;
        }

        // SMTP values are only taken when the source has SMTP settings.
        if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Smtp && zertifikatsQuelle.SmtpEinstellungen != null)
        {
          if (zertifikatsQuelle.SmtpEinstellungen != null)
          {
            // The application may have no SMTP settings yet, so an empty object is created before
            // its fields are read.
            if (zertifikatBeantragen.Zertifikat.SmtpEinstellungen == null) { zertifikatBeantragen.Zertifikat.SmtpEinstellungen = new Smtp.Smtp(); }
            zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse)
                                                                                                                 ? zertifikatsQuelle.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse : zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse;
          }
          // User name, password, server and HELO domain follow the fill-if-empty rule, so values
          // already entered on the application win.
          zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername)
                                                                                                               ? zertifikatsQuelle.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername : zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername;
          zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt)
                                                                                                               ? zertifikatsQuelle.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt : zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt;
          zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Server = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Server)
                                                                                                               ? zertifikatsQuelle.SmtpEinstellungen.Einstellungen.Server : zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Server;
          zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain)
                                                                                                               ? zertifikatsQuelle.SmtpEinstellungen.Einstellungen.HeloDomain : zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain;
          // Timeout, port and retry count are not checked for emptiness and are always overwritten
          // with the source's values.
          zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Timeout = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.Timeout;
          zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Port = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.Port;
          zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche;
        }

        // The test address is filled regardless of transfer type or trageWerteEin.
        zertifikatBeantragen.Zertifikat.TestEmailAdresse.Adresse = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.TestEmailAdresse.Adresse)
                                                                   ? zertifikatsQuelle.TestEmailAdresse.Adresse : zertifikatBeantragen.Zertifikat.TestEmailAdresse.Adresse;

        if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Mapi && zertifikatsQuelle.MapiEinstellungen != null)
        {
          // For MAPI the email client setting is always copied, after creating the settings object
          // if it is missing.
          if (zertifikatBeantragen.Zertifikat.MapiEinstellungen == null) { zertifikatBeantragen.Zertifikat.MapiEinstellungen = new Mapi.Mapi(); }
          zertifikatBeantragen.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient = zertifikatsQuelle.MapiEinstellungen.Einstellungen.EmailClient;
        }

        if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.VerzeichnisAusgabe && zertifikatsQuelle.VerzeichnisAusgabeEinstellungen != null)
        {
          // For directory output the output directory is always copied from the source, after
          // creating the settings object if it is missing.
          if (zertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen == null) { zertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe.VerzeichnisAusgabe(); }
          zertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = zertifikatsQuelle.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
        }

        if (trageWerteEin)
        {
          // The order number is replaced only with user-file data; otherwise the application's own
          // order number stays even when empty.
          if (zertifikatBeantragen.DatenVonAnwenderDat) { zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AuftragsNummer = zertifikatsQuelle.ZertifizierungsAntrag.AuftragsNummer; }
          // From here on, user-file data makes the source win outright, while otherwise the
          // application's value stays unless it is empty; for example an existing security
          // question "A" and source "B" give "B" with DatenVonAnwenderDat and "A" without.
          if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt))
          {
            zertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt = zertifikatsQuelle.Sicherheitsfrage.Unverschluesselt;
          }
          if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt))
          {
            zertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt = zertifikatsQuelle.Sicherheitsantwort.Unverschluesselt;
          }
          if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner))
          {
            zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner = zertifikatsQuelle.ZertifizierungsAntrag.AnredeAnsprechPartner;
          }
          if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.VornameAnsprechPartner))
          {
            zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.VornameAnsprechPartner = zertifikatsQuelle.ZertifizierungsAntrag.VornameAnsprechPartner;
          }
          if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner))
          {
            zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner = zertifikatsQuelle.ZertifizierungsAntrag.NachnameAnsprechPartner;
          }
          if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.EmailAdresse.Adresse))
          {
            zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.EmailAdresse.Adresse = zertifikatsQuelle.ZertifizierungsAntrag.EmailAdresse.Adresse;
          }
        }

        // The SPA flag is always overwritten for SMTP, unlike the fill-if-empty fields above.
        if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Smtp && zertifikatsQuelle.SmtpEinstellungen != null)
        {
          zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.SPAErforderlich;
        }

        // The encrypted connection type is likewise always overwritten for SMTP.
        if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Smtp && zertifikatsQuelle.SmtpEinstellungen != null)
        {
          zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp;
        }

        // When trageWerteEin holds, the country is always the source's, even if the source's value
        // is empty; otherwise the application's country is kept.
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Land = trageWerteEin
                                                                      ? zertifikatsQuelle.ZertifizierungsAntrag.Land : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Land;

        // Every transfer type except FTP is finished at this point.
        if (zertifikatBeantragen.Zertifikat.UebertragungsArt != UebertragungsArtEnum.Ftp) { return true; }
        if (zertifikatsQuelle.FtpEinstellungen == null)
        {
          return true;
        }

        // For FTP with source settings the method makes sure the application has an FTP settings
        // object.
        if (zertifikatBeantragen.Zertifikat.FtpEinstellungen == null) { zertifikatBeantragen.Zertifikat.FtpEinstellungen = new Ftp.Ftp(); }

        return true;
      }

      /// <summary>
      /// Fills the application's applicant data from the encrypted registration file
      /// Registrierung.xml. Returns false only when decryption fails, in which case err carries the
      /// decryption message.
      /// </summary>
      private static bool TrageWerteVonRegistrierungEin(ref ZertifikatBeantragen zertifikatBeantragen, out string err)
      {
        // The file is looked up in the system directory that belongs to the current program
        // variant.
        var regDatenDatei = System.IO.Path.Combine(GetSystemVerzeichnis.SystemVerzeichnis(ProgrammArgumente.DakotaVariante), "Registrierung.xml");
        object regDaten;
        // Decryption deserialises the file into a RegisterRequest; on failure the method returns
        // at once and the application stays unchanged.
        if (!new SOLRATIA.StammdatenServer.VerEntSchluesseln().Entschluesseln(regDatenDatei, typeof(SOLRATIA.StammdatenServer.RegisterRequest), out regDaten, out err))
        {
          return false;
        }

        var aktuelleLizenzdaten = (SOLRATIA.StammdatenServer.RegisterRequest)regDaten;

        // A server registration run still requires the file to decrypt but then leaves the
        // application unchanged and does not set DatenAusRegistrierung.
        if (ProgrammArgumente.Programmtyp == ProgArg.ProgramTypEnum.Server && ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.RegistrierungAnAnwedendungZur)
        {
          return true;
        }

        // Marks that registration data was applied, even when every field below already had a
        // value.
        zertifikatBeantragen.DatenAusRegistrierung = true;
        // Each field is filled only when it is null or empty, following the same rule as the
        // source merge.
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id)
                                                                   ? aktuelleLizenzdaten.Lizenzdaten.Id : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution)
                                                                            ? aktuelleLizenzdaten.Lizenzdaten.Institution : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Strasse = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Strasse)
                                                                        ? aktuelleLizenzdaten.Lizenzdaten.Strasse : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Strasse;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer)
                                                                           ? aktuelleLizenzdaten.Lizenzdaten.HausNummer : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Postleitzahl = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Postleitzahl)
                                                                             ? aktuelleLizenzdaten.Lizenzdaten.Postleitzahl : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Postleitzahl;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Ort = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Ort)
                                                                    ? aktuelleLizenzdaten.Lizenzdaten.Ort : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Ort;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer)
                                                                               ? aktuelleLizenzdaten.Lizenzdaten.Telefon.Nummer : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer)
                                                                               ? aktuelleLizenzdaten.Lizenzdaten.Telefax.Nummer : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner)
                                                                   ? aktuelleLizenzdaten.Lizenzdaten.AnredeAnsprechPartner : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.VornameAnsprechPartner = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.VornameAnsprechPartner)
                                                                   ? aktuelleLizenzdaten.Lizenzdaten.VornameAnsprechPartner : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.VornameAnsprechPartner;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner)
                                                                   ? aktuelleLizenzdaten.Lizenzdaten.NachnameAnsprechPartner : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner;
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnsprechPartner = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnsprechPartner)
                                                                                ? aktuelleLizenzdaten.Lizenzdaten.AnsprechPartner : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnsprechPartner;
        // As in the source merge, an empty password is taken from the registration only for
        // user-file data and otherwise becomes an empty string.
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt = string.IsNullOrEmpty(zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt)
                                                                               ? (zertifikatBeantragen.DatenVonAnwenderDat ? aktuelleLizenzdaten.Lizenzdaten.Kennwort.Unverschluesselt : string.Empty)
                                                                               : zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt;
        // The contact address is always replaced by a new object holding the registration's email
        // address, whatever the application had before.
        zertifikatBeantragen.Zertifikat.KontaktEmailAdresse = new EmailAdresse(aktuelleLizenzdaten.Lizenzdaten.EmailAdresse.Adresse);
        return true;
      }

      /// <summary>
      /// State for one form page of the application wizard.
      /// </summary>
      public class AntragsFormular
      {
        public AntragsFormular()
        {
          // New pages start in dialog mode; AntragsDaten.DialogModus later overwrites this for
          // every page in the list.
          DialogModus = true;
        }

        public Form Formular { get; set; }
        /// <summary>
        /// DialogModus and Index can be set from outside but read only inside AntragsFormular.
        /// </summary>
        public bool DialogModus { private get; set; }
        public AntragsFormularEnum Index { private get; set; }

      }

      /// <summary>
      /// Mutable state of one certificate application, shared by the fill methods and the wizard
      /// through AntragsDaten.
      /// </summary>
      public class ZertifikatBeantragen
      {
        public string Guid { get; set; }
        /// <summary>
        /// DatenGeaendert, ZertifikatKopieGueltigBis and IdKopie have private getters, so outside
        /// code can only set them.
        /// </summary>
        public bool DatenGeaendert { private get; set; }
        /// <summary>
        /// DatenVonAnwenderDat decides in the fill methods whether source values overwrite existing
        /// ones and whether a password may be copied.
        /// </summary>
        public bool DatenVonAnwenderDat { get; set; }
        public bool DatenVonZertifikat { get; set; }
        public bool DatenAusRegistrierung { get; set; }
        public Zertifikat Zertifikat { get; set; }
        public bool SendeImFehlerfallAlternativ { get; set; }
        public bool ErsatzverfahrenSmtp { get; set; }
        public bool ErsatzverfahrenMapi { get; set; }
        public AntragsFormularEnum FormularIndex { get; set; }
        public List<AntragsFormular> AntragsFormulare { get; set; }
        public Smtp.Smtp ErsatzverfahrenSmtpEinstellungen { get; set; }
        public Mapi.Mapi ErsatzverfahrenMapiEinstellungen { get; set; }
        /// <summary>
        /// Null means the copied certificate has no expiry, so FolgeAntrag skips the date check.
        /// </summary>
        public DateTime? ZertifikatKopieGueltigBis { private get; set; }
        /// <summary>
        /// True when this application continues an earlier one: there must be a copied Id, a
        /// non-empty certificate list with an active certificate, and the copy must not have
        /// expired, a case-insensitive match of the copied Id with the current Id and none of the
        /// exclusions below.
        /// </summary>
        public bool FolgeAntrag
        {
          get
          {
            // Each early return makes the property false; an empty copied Id or a missing or empty
            // certificate configuration already rules out a follow-up application.
            if (string.IsNullOrEmpty(IdKopie)) { return false; }
            if (KonfigurationGesamt.Zertifikate == null) { return false; }
            if (KonfigurationGesamt.Zertifikate.AktivesZertifikat == null) { return false; }
            if (KonfigurationGesamt.Zertifikate.ZertifikatsListe == null) { return false; }
            if (KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0) { return false; }
            // The comparison uses local time via DateTime.Now; for example a copy valid until
            // yesterday makes the result false.
            if (ZertifikatKopieGueltigBis != null && ZertifikatKopieGueltigBis < DateTime.Now) { return false; }
            // The Id comparison ignores case, so "abc" and "ABC" match; if the user edits the Id
            // after the fill, this fails.
            if (string.Compare(IdKopie, Zertifikat.ZertifizierungsAntrag.Id, StringComparison.OrdinalIgnoreCase) != 0) { return false; }
            // Only a non-server run with function RegistrierungAnAnwedendungZur whose active
            // certificate has status Gueltig gets past this check.
            if (ProgrammArgumente.Programmtyp == ProgArg.ProgramTypEnum.Server ||
                ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.RegistrierungAnAnwedendungZur ||
                KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.ZertifikatsStatus != ZertifikatsStatusEnum.Gueltig)
            {
              return false;
            }
            return string.Compare(IdKopie, Zertifikat.ZertifizierungsAntrag.Id, StringComparison.OrdinalIgnoreCase) == 0;
          }
        }
        /// <summary>
        /// Set by TrageWerteVonQuelleEin to the Id the application ends up with, and read only by
        /// FolgeAntrag.
        /// </summary>
        public string IdKopie { private get; set; }
        public string OstcRequestSchluessel { get; set; }
        public bool ZertifizierungsAnfrageAlternativVersandt { get; set; }
      }

      private partial class AntragsDaten : IAntragsDaten
      {
        /// <summary>
        /// Holds the same ZertifikatBeantragen instance the caller passed in, so changes made
        /// through the wizard are visible to the caller.
        /// </summary>
        public ZertifikatBeantragen ZertifikatBeantragen { get; private set; }
        public Formulare.AssistentForm AssistentFormular { get; set; }
        /// <summary>
        /// Backing field, because setting DialogModus also pushes the value to every form page.
        /// </summary>
        private bool _dialogModus;
        public bool DialogModus
        {
          private get { return _dialogModus; }
          set
          {
            _dialogModus = value;
            // With no page list only the own flag is stored; pages added later keep their own
            // dialog mode until the property is set again.
            if (ZertifikatBeantragen.AntragsFormulare == null) { return; }
            foreach (var ap in ZertifikatBeantragen.AntragsFormulare)
            {
              ap.DialogModus = value;
            }
          }
        }

        public AntragsDaten(ZertifikatBeantragen zertifikatBeantragen)
        {
          ZertifikatBeantragen = zertifikatBeantragen;
          // The constructor writes a new Guid into the passed application, replacing any Guid it
          // had.
          zertifikatBeantragen.Guid = Helper.GetGuid();
          // Both button flags start enabled, but their getters still apply the page index limits.
          WeiterEnabled = true;
          ZurueckEnabled = true;
        }

        private bool _weiternabled;
        /// <summary>
        /// Reading this requires AntragsFormulare to be set, since its Count is used; for example
        /// with 3 pages, index 2 gives true and index 3 gives false, even when the flag is set.
        /// </summary>
        public bool WeiterEnabled { get { return _weiternabled && ZertifikatBeantragen.FormularIndex < (AntragsFormularEnum)ZertifikatBeantragen.AntragsFormulare.Count; } set { _weiternabled = value; } }

        private bool _zurueckEnabled;
        /// <summary>
        /// Back is possible only past the first page, so index 0 gives false whatever the flag; the
        /// setter is private, so only the constructor enables it.
        /// </summary>
        public bool ZurueckEnabled { get { return _zurueckEnabled && ZertifikatBeantragen.FormularIndex > 0; } private set { _zurueckEnabled = value; } }

        /// <summary>
        /// Event handler that fills the proxy settings into the assistant form, using a new
        /// ProxyEinstellung that takes this object's dialog mode; AssistentFormular has to be set
        /// before the event fires.
        /// </summary>
        public void FuelleProxyAntrag(object sender, EventArgs e)
        {
          var proxyEinstellung = new ProxyEinstellung();
          proxyEinstellung.DialogModus = DialogModus;
          proxyEinstellung.FuelleProxyFormular(AssistentFormular);
        }
      }
    }
  }
}
