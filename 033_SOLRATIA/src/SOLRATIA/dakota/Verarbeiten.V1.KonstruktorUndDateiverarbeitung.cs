using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Http;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Solratia.dakota.eXTraCore;
using Solratia.dakota.Proxy;
using Solratia.dakota.Smtp;
using Solratia.dakota.Zip;

namespace Solratia.dakota
{
    /// <summary>
    /// Diese Klasse kapselt die verschiedenen Funktionen und stellt diese zur Verfügung.
    /// </summary>
    public partial class Verarbeiten
    {

        #region IstEuBpDatenart
        /// <summary>
        /// Diese Methode prüft, ob die angegebene Datenart eine EU-BP-Datenart ist.
        /// </summary>
        /// <param name="dataType">Die zu untersuchende Datenart</param>
        /// <returns>zurückgegeben wird ein Boolean:<br />
        /// true: EU-BP-Datenart<br />
        /// false: andere Datenart
        /// </returns>
        private static bool IsEuBpSpecialDataType(string dataType)
        {
            return (string.Compare(dataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf",
                       StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(dataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen",
                       StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(dataType, "http://www.extra-standard.de/datatypes/pdf",
                       StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(dataType, "http://www.extra-standard.de/datatypes/txt",
                       StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(dataType, "http://www.extra-standard.de/datatypes/binary",
                       StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(dataType, "http://www.extra-standard.de/datatypes/other",
                       StringComparison.OrdinalIgnoreCase) == 0);
        }
        #endregion

        #region ErmittleDateiInformationAusDatei
        /// <summary>
        /// Die Funktion liest aus einer verschlüsselten oder unverschlüsselten xml-Datei die enthaltenen
        /// Informationen aus und füllt ein DateiInfo-Objekt.
        /// </summary>
        /// <param name="b64">Base64-kodierte Datei</param>
        /// <param name="encoding">Datei-Encoding</param>
        /// <param name="verschluesselungsverfahren">Ausgabe: benutztes Verschlüsselungsverfahren</param>
        /// <param name="dateiInfo">Ausgabe: Dateiinformationen</param>
        /// <param name="err">Fehlermeldung (wird nur gefüllt, wenn der Aufruf fehlschlägt)</param>
        /// <returns>zurückgegeben wird ein Boolean:<br />
        /// true: Der Aufruf war erfolgreich.<br />
        /// false: Der Aufruf ist mit einem Fehler abgebrochen worden, dabei wird das Ausgabe-Argument "err" gefüllt.</returns>
        private static bool ErmittleDateiInformationAusDatei(byte[] b64, Encoding encoding,
                                                             out Crypt.EncryptionType verschluesselungsverfahren,
                                                             out DateiInfo dateiInfo, out string err)
        {
            // Defaults that hold when an early exit happens before the file type is known: S/MIME
            // and a DateiInfo with empty strings instead of null.
            verschluesselungsverfahren = Crypt.EncryptionType.Smime;
            dateiInfo = new DateiInfo
            {
                Ersteller = string.Empty,
                Verursacher = string.Empty,
                EmpfaengerNutzer = string.Empty,
                EmpfaengerPhysikalisch = string.Empty,
                DateifolgeNummerAg = string.Empty,
                DateifolgeNummerDav = string.Empty,
                Verfahren = string.Empty,
            };

            // The bytes are written into a fresh temporary directory so the encryption check and
            // the read work on a real file.
            var verzeichnis = Helper.GetTempDirectory();
            if (!Helper.CreateDirectory(verzeichnis, out err))
            {
                return false;
            }

            string datei;
            try
            {
                datei = Path.Combine(verzeichnis, Helper.GetRandomTempFileName());
            }
            catch (Exception ex)
            {
                err = "Der Dateipfad kann nicht ermittelt werden! " + ex.Message;
                Helper.DeleteDirectory(verzeichnis, true);
                return false;
            }

            if (!Helper.ByteArrayToFile(datei, encoding, b64, out err))
            {
                Helper.LoescheDatei(datei);
                Helper.DeleteDirectory(verzeichnis, true);
                return false;
            }

            var cryptHelper = new CryptHelper(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ValidateCertificateIssuer);
            // The type is read from the written file, not from the byte array, which is why the
            // bytes are first stored to disk.
            verschluesselungsverfahren = cryptHelper.ErmittleVerschluesselungsverfahrenDerDatei(datei, out err);
            // This exit leaves the temporary directory and the file in place, unlike the other
            // error returns of this method.
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // Only types other than S/MIME and None are decrypted here; S/MIME and unencrypted
            // files are read as they are.
            if (verschluesselungsverfahren != Crypt.EncryptionType.Smime
                && verschluesselungsverfahren != Crypt.EncryptionType.None)
            {
                //die Datei muss erst entschlüsselt werden
                Helper.DeleteDirectory(verzeichnis, true);
                if (!EntschluessleBase64(b64, encoding, out verzeichnis, out datei, out err))
                {
                    // On failure "verzeichnis" already names the directory created by
                    // EntschluessleBase64, so this removes that one.
                    Helper.DeleteDirectory(verzeichnis, true);
                    return false;
                }
            }

            // After decryption "datei" is the ".out" file inside the new directory; otherwise it
            // is the file written above.
            if (NutzdatenDatei.GetDateiInfo(FunktionenCore.KonfigurationGesamt.euBPSetting,
                                            FunktionenCore.ProgrammArgumente.DakotaVariante, datei, string.Empty, true,
                                            out dateiInfo, out err))
            {
                Helper.LoescheDatei(datei);
                Helper.DeleteDirectory(verzeichnis, true);
                return true;
            }
            
            // Both on success and on failure the file and its directory are removed, so nothing
            // stays in the temp directory; the result is carried only in dateiInfo and err.
            Helper.LoescheDatei(datei);
            Helper.DeleteDirectory(verzeichnis, true);
            return false;
        }
        #endregion

        #region EntschluessleDataei
        /// <summary>
        /// Diese Methode entschlüsselt die als byte-Array übergebene verschlüsselte Datei.
        /// </summary>
        /// <param name="b64">Die zu entschlüsselnde Datei</param>
        /// <param name="encoding">Datei-Encoding</param>
        /// <param name="verzeichnis">Ausgabe: das temporäre Verzeichnis, in dem die Dateien abgelegt werden.</param>
        /// <param name="entschluesselteDatei">Ausgabe: der Pfad der entschlüsselten Datei</param>
        /// <param name="err">Rückgabetext im Fehlerfall</param>
        /// <returns>zurückgegeben wird ein Boolean:<br />
        /// true: Entschlüsseln erfolgreich. In der Variable "entschluesselteDatei" steht der Pfad der entschlüsselten Datei.<br />
        /// false: beim Entschlüsseln ist ein Fehler aufgetreten. In der Variable "err" steht die Fehlerbeschreibung.</returns>
        private static bool EntschluessleBase64(byte[] b64, Encoding encoding, out string verzeichnis,
                                                out string entschluesselteDatei, out string err)
        {
            entschluesselteDatei = string.Empty;
            verzeichnis = Helper.GetTempDirectory();
            if (!Helper.CreateDirectory(verzeichnis, out err))
            {
                return false;
            }

            string datei;
            try
            {
                datei = Path.Combine(verzeichnis, Helper.GetRandomTempFileName());
            }
            catch (Exception ex)
            {
                err = "Der Dateipfad kann nicht ermittelt werden! " + ex.Message;
                Helper.DeleteDirectory(verzeichnis, true);
                return false;
            }

            if (!Helper.ByteArrayToFile(datei, encoding, b64, out err))
            {
                Helper.LoescheDatei(datei);
                Helper.DeleteDirectory(verzeichnis, true);
                return false;
            }

            // A GefundeneDatei is built around the temporary file so the regular certificate and
            // decryption routines can be used; the result goes to the same path with ".out"
            // appended.
            var gefundeneDatei = new GefundeneDatei
            {
                DateiTyp = DakotaConstant.FileType.DakotaDaten,
                Dateipfad = datei,
                Zielpfad = datei + ".out"
            };

            Zertifikat zertifikat;
            // On failure the warning comes from the file's VerOderEntschluesselungsFehler, not
            // from err.
            if (!SetzeEntschluesselungsZertifikat(ref gefundeneDatei, out zertifikat, out err))
            {
                FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.VerOderEntschluesselungsFehler);
                Helper.LoescheDatei(gefundeneDatei.Dateipfad);
                Helper.LoescheDatei(gefundeneDatei.Zielpfad);
                Helper.DeleteDirectory(verzeichnis, true);
                return false;
            }

            var icrypt = FunktionenCore.KonfigurationGesamt.Zertifikate.Icrypt;
            // SchreibeInProcFiles is switched off so that decrypting this temporary file does not
            // write processing files like a regular transfer.
            var protokollierung = new Crypt.CryptProtokollierung(
                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                zertifikat.Antrag.Id,
                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt)
                { SchreibeInProcFiles = false };

            // Only Decrypted counts as success; every other DecryptionResult leads to the error
            // branch.
            if (icrypt.EntschluessleDatei(zertifikat.ZertifikatsVerzeichnis,
                                          zertifikat.Antrag.Id, zertifikat.Antrag.Kennwort,
                                          gefundeneDatei.Dateipfad, gefundeneDatei.Zielpfad,
                                          protokollierung, gefundeneDatei.Guid,
                                          out err) != Crypt.DecryptionResult.Decrypted)
            {
                FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.VerOderEntschluesselungsFehler);

                // Sicherungskopie löschen (.SICH.AUF-Datei ebenfalls löschen)
                string err2;
                // The backup (".SICH" and ".SICH.AUF") belongs to the temporary file, so it is
                // removed rather than restored; a failure there is only logged.
                if (!SicherungsKopieLoeschen(gefundeneDatei, out err2))
                {
                    FunktionenCore.ProgrammLogger.Warn(err2);
                }
                Helper.LoescheDatei(gefundeneDatei.Zielpfad);
                Helper.DeleteDirectory(verzeichnis, true);
                return false;
            }

            // The directory is not deleted on success; the caller owns "verzeichnis" and must
            // remove it after reading the decrypted file.
            entschluesselteDatei = gefundeneDatei.Zielpfad;

            // Sicherungskopie löschen (.SICH.AUF-Datei ebenfalls löschen)
            string err1;
            if (!SicherungsKopieLoeschen(gefundeneDatei, out err1))
            {
                FunktionenCore.ProgrammLogger.Warn(err1);
            }
            return true;
        }

        #endregion

        #region Eigenschaften
        /// <summary>
        /// Diese Eigenschaft getet oder setzt, ob Fehler im Synchronen-Response ein technischer Fehler sind oder nicht<br />
        /// true: technischer Fehler<br />
        /// false: kein technischer Fehler<br />
        /// </summary>
        public bool IsSynchronousTechnicalError { get; set; }

        /// <summary>
        /// Diese Eigenschaft getet oder setzt,ob Fehler im Synchronen-Response ein fachlicher Fehler sind oder nicht<br />
        /// true: fachlicher Fehler<br />
        /// false: kein fachlicher Fehler<br />
        /// </summary>
        public bool IsSynchronousContentError { get; set; }
        #endregion

        #region Verarbeiten
        #region Eigenschaften

        /// <summary>
        /// Diese Eigenschaft stellt den Fortschritts-Dialog dar.
        /// </summary>
        private Form FortschrittFormular { get; set; }
        
        /// <summary>
        /// Diese Eigenschaft stellt die Resultate der BackgroundWorker dar
        /// </summary>
        private BgwResponseResult ResponseResult { get; set; }

        /// <summary>
        /// Diese Eigenschaft stellt Parameter dar, die den BgwSender steuern.
        /// </summary>
        private BgwSendingParameter SendingParameter { get; set; }
        private IWin32Window FortschrittFormularOwner { get; set; }

        #endregion

        #region Konstruktors
        /// <summary>
        /// Diese Methode stellt den Standard-Konstruktor dar.
        /// </summary>
        /// <param name="dateiVersand">Ausprägung von IDateiVersand, spezielle Funktionen für den jeweiligen VerfahrensMode</param>
        public Verarbeiten(IDateiVersand dateiVersand)
        {
            // The instance cannot work without a sending interface, so a missing one fails at
            // construction instead of at the first send.
            this.dateiVersand = dateiVersand ?? throw new ArgumentException("Das Versand-Interface wurde nicht angegeben!", "dateiVersand");
            this.dakotaXml = new DakotaXml(FunktionenCore.ProgrammLogger);
        }
        #endregion

        #region Lokale Variable
        /// <summary>
        /// Diese Eigenschaft gibt die Anzahl der im letzten Lauf gefundenen Nutzdatendateien zurück.
        /// </summary>
        public int AnzahlNutzdatenDateien {get; set;}

        /// <summary>
        /// Diese Eigenschaft gibt die Anzahl der im letzten Lauf gefundenen verschlüsselten Dateien zurück.
        /// </summary>
        public int AnzahlVerschluesselteDateien { get; set; }

        /// <summary>
        /// Diese Eigenschaft gibt die Anzahl der im letzten Lauf gefundenen Extra-Statusabfragen zurück.
        /// </summary>
        public int AnzahlExtraStatusabfragen { get; set; }

        /// <summary>
        /// Diese Eigenschaft gibt die Anzahl der im letzten Lauf gefundenen Extra-Quittungen zurück.
        /// </summary>
        public int AnzahlExtraQuittungen { get; set; }

        /// <summary>
        /// Diese Eigenschaft gibt die Anzahl der im letzten Lauf verarbeiteten Dateien zurück.
        /// </summary>
        public int AnzahlVerarbeiteteDateien { get; set; }
        #endregion

        #endregion

        #region VerzeichnisMitZeitStempel
        /// <summary>
        /// Diese Eigenschaft gibt einen Verzeichnisnamen mit Zeitstempel zurück, um bei einem Versand per SOAP-MTOM
        /// die ausgehende Datei besser zuzuordnen.
        /// </summary>
        private static string VerzeichnisMitZeitStempel
        {
            get
            {
                // Ergebnis: Zeitstempel als Verzeichnisname
                return string.Format(DakotaConstant.FormatProvider, "{0:yyyyMMdd_HHmmss}", DateTime.Now);
            }
        }
        #endregion

        #region VerarbeiteDateien
        /// <summary>
        /// Diese Methode verarbeitet die zu versendenden Dateien.
        /// </summary>
        /// <param name="programFunktion">Die Funktion von DAKOTA</param>
        /// <param name="err">Im Fehlerfall steht hier die Fehlerbeschreibung.</param>
        /// <returns>zurückgegeben wird ein Integer:<br />
        /// 0: Verarbeitung erfolgreich abgeschlossen.<br />
        /// 2: Es wurden keine Dateien zum Versand gefunden.<br />
        /// 4: Fehler beim Senden der Datei(en)<br />
        /// 5: Warnung beim Senden der Datei(en)<br />
        /// andere: Fehler bei der Verarbeitung.
        /// </returns>
        public int VerarbeiteDateien(ProgArg.ProgramFunction programFunktion, out string err)
        {
            // Read once so every file sent in this run uses the same timestamp directory.
            var verzeichnisNameMitZeitStempel = VerzeichnisMitZeitStempel;

            // Ausgabe-Fehlercode
            var returnCode = 0;

            // Ermittle alle Dateien, die übertragen werden sollen.
            List<GefundeneDatei> gefundeneDateien;
            // A non-zero code (2: nothing found, 14: search error) is passed back unchanged to the
            // caller.
            var rCode = SucheZuVerarbeitendeDateien(out gefundeneDateien, out err);
            if (rCode != 0)
            {
                return rCode;
            }

            // alle Dateien als empfangen protokollieren
            for (var i = 0; i < gefundeneDateien.Count; i++)
            {
                // Every found file is logged as received first; the file counts as a success only
                // when it has no PruefFehler.
                ProtokolliereDatei(gefundeneDateien[i],
                                    DakotaConstant.ActionType.Empfangen,
                                    (string.IsNullOrWhiteSpace(gefundeneDateien[i].PruefFehler)),
                                    gefundeneDateien[i].PruefFehler);
            }


            // Vorliegende Extra-Quittungen werden vorab verschickt.
            string err1;
            // eXTra acknowledgements are sent before all other files, except in the receive-only
            // functions.
            if (programFunktion != ProgArg.ProgramFunction.ReceiveOnly
                && programFunktion != ProgArg.ProgramFunction.ReceiveXtra
                && !UebertrageExtraQuittungen(ref gefundeneDateien, out err1))
            {
                returnCode = 4;
            }

            // Ignored DAKOTA acknowledgements also count as a send error (code 4), even though
            // they are not sent.
            if (gefundeneDateien
                .Where(gefundeneDatei => gefundeneDatei.IgnoriereDatei)
                .Where(gefundeneDatei => gefundeneDatei.DateiTyp == DakotaConstant.FileType.DakotaQuittung)
                .Select(gefundeneDatei => gefundeneDatei.DakotaQuittung).ToList().Count != 0)
            {
                returnCode = 4;
            }

            // Ordner für die weiteren Dateien suchen.
            for (var i = 0; i < gefundeneDateien.Count; i++)
            {
                // Both kinds of acknowledgement are skipped in this loop; eXTra acknowledgements
                // are handled in the acknowledgement loop further down.
                if (gefundeneDateien[i].DateiTyp == DakotaConstant.FileType.DakotaQuittung
                    || gefundeneDateien[i].DateiTyp == DakotaConstant.FileType.eXTraQuittung)
                {
                    // Diese Dateien wurden vorher verschickt.
                    continue;
                }

                // The return code is only set while it is still 0, so the first error or warning
                // decides the result of the whole run.
                if (!string.IsNullOrWhiteSpace(gefundeneDateien[i].PruefFehler) && returnCode == 0)
                {
                    returnCode = 4;
                }

                if (gefundeneDateien[i].IgnoriereDatei)
                {
                    // Die Datei soll ignoriert werden.
                    continue;
                }

                // Verschlüsseln / Entschlüsseln Datei
                var gefDate = gefundeneDateien[i];
                // A failed encryption or decryption only skips this file; the other files are
                // still processed.
                rCode = VerOderEntschluessleDatei(ref gefDate, out err);
                if (rCode != 0)
                {
                    if (returnCode == 0)
                    {
                        returnCode = 4;
                    }

                    // springe zur nächsten Datei
                    continue;
                }

                // Falls die Programmfunktion ReceiveOnly oder ReceiveXtra ist, dann fällt der eigentliche Datenversand weg
                if (programFunktion == ProgArg.ProgramFunction.ReceiveOnly || programFunktion == ProgArg.ProgramFunction.ReceiveXtra)
                {
                    continue;
                }
                
                // Übertrage die Datei
                bool beendeBeimErstenVersand;
                // A failure gives 5 when the file was marked as a warning, otherwise 4.
                if (!UebertrageDatei(ref gefDate, gefDate.UebertragungsArt, verzeichnisNameMitZeitStempel, false, null,
                                     out beendeBeimErstenVersand, out err))
                {
                    if (returnCode == 0)
                    {
                        returnCode = gefDate.Warnung ? 5 : 4;
                    }
                }

                // beendeBeimErstenVersand is also checked after a failed send, so the loop can
                // stop even when nothing went out.
                if (beendeBeimErstenVersand)
                {
                    // wenn das VerfahrensInterface auch ohne Erfolg zurückgeben kann, dass nur ein Packet bei jedem
                    // Aufruf durch dakota versendet wird, wird hier der Programmablauf gestoppt.
                    break;
                }
            }

            // Programmfunktion ReceiveOnly oder ReceiveXtra, dann wird returnCode sofort zurückgegeben
            if (programFunktion == ProgArg.ProgramFunction.ReceiveOnly || programFunktion == ProgArg.ProgramFunction.ReceiveXtra)
            {
                // In the receive-only functions there is no acknowledgement sending, so the result
                // is returned here.
                return returnCode;
            }

            // Ordner für die Quittungen suchen.
            for (var i = 0; i < gefundeneDateien.Count; i++)
            {
                // Only eXTra acknowledgements are handled here, after all data files; the rules
                // for error codes and stopping are the same as in the first loop.
                if (gefundeneDateien[i].DateiTyp != DakotaConstant.FileType.eXTraQuittung)
                {
                    continue;
                }

                if (!string.IsNullOrWhiteSpace(gefundeneDateien[i].PruefFehler) && returnCode == 0)
                {
                    returnCode = 4;
                }

                if (gefundeneDateien[i].IgnoriereDatei)
                {
                    // Die Datei soll ignoriert werden.
                    continue;
                }

                // Verschlüsseln/Entschlüsseln Datei
                var gefDate = gefundeneDateien[i];
                rCode = VerOderEntschluessleDatei(ref gefDate, out err);
                if (rCode != 0)
                {
                    if (returnCode == 0)
                    {
                        // setze den Rückgabewert auf 4
                        returnCode = 4;
                    }
                    // weiter an Verarbeitung
                    continue;
                }

                // Übertrage die Datei
                bool beendeBeimErstenVersand;
                if (!UebertrageDatei(ref gefDate, gefDate.UebertragungsArt, verzeichnisNameMitZeitStempel, false, null,
                                     out beendeBeimErstenVersand, out err))
                {
                    if (returnCode == 0)
                    {
                        returnCode = gefDate.Warnung ? 5 : 4;
                    }
                }

                if (!beendeBeimErstenVersand)
                {
                    continue;
                }

                // wenn das VerfahrensInterface auch ohne Erfolg zurückgeben kann, dass nur ein Packet bei jedem
                // Aufruf durch dakota versendet wird, wird hier der Programmablauf gestoppt.
                break;
            }

            return returnCode;
        }
        #endregion

        #region Suche nach zu verarbeitenden Dateien: SucheZuVerarbeitendeDateien
        /// <summary>
        /// Diese Methode sucht im angegeben Verzeichnis nach den zu versendenden (verschlüsselten)-Dateien
        /// und extra-Statusabfragen. Ist das Template-Verzeichnis gesetzt, dann werden ebenfalls die
        /// Dateien und Extra-Statusabfragen im Tempplate-Verzeichnis abgefragt.
        /// </summary>
        /// <param name="gefundeneDateien">Null im Fehlerfall sonst werden die Dateien zurückgegeben.</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>zurückgegeben wird ein Integer:<br />
        /// 0: Suche erfolgreich abgeschlossen.<br />
        /// 2: Es wurden keine Dateien zum Versand in den Verzeichnissen gefunden.<br />
        /// 14: Fehler beim versuch, die zu verschickenden Dateien zu ermitteln.</returns>
        public int SucheZuVerarbeitendeDateien(out List<GefundeneDatei> gefundeneDateien, out string err)
        {
            // Suche Dateien
            if (!SucheDateienInVerzeichnissen(out gefundeneDateien, out err))
            {
                // gefundeneDateien may be null here, as the search failed.
                return 14;
            }
            if (gefundeneDateien.Count == 0)
            {
                // Keine Dateien zum Senden vorhanden!
                return 2;
            }

            // Dateien mit Schreibschutz und nicht benötigte Dateien löschen.
            EntferneSchreibschutzUndLoescheNichtBenoetigteDateien(ref gefundeneDateien);

            if (AnzahlExtraQuittungen + AnzahlExtraStatusabfragen + AnzahlNutzdatenDateien + AnzahlVerschluesselteDateien == 0)
            {
                // Keine Dateien zum Senden vorhanden!
                return 2;
            }

            // Versand in der vorgesehenen Reihenfolge.
            // verarbeite Extra-Statusabfragen, danach Extra-Quittungen, Mimes, eXTra-Datenpaket
            var gefundeneDateienVergleicher = new GefundeneDateiComparer();
            // The order set by GefundeneDateiComparer decides the sending order in
            // VerarbeiteDateien, so the sort must come after the clean-up.
            gefundeneDateien.Sort(gefundeneDateienVergleicher);

            return 0;
        }
        #endregion

        #region VerschluesselnDatei / EntschluesseleDatei
        /// <summary>
        /// Diese Methode ruft die Funktionen zum verschlüsseln oder entschlüsseln einer Datei auf.
        /// </summary>
        /// <param name="datei">Die gefundene Datei.</param>
        /// <param name="err">Fehlermeldung (wird nur gefüllt, wenn es Probleme beim Ver-/Entschlüsseln gab.</param>
        /// <returns>zurückgegeben wird ein Integer<br />
        /// 0: Verschlüsselung/Entschlüsselung  erfolgreich durchgeführt;<br />
        /// andere: das Ergebnis der fehlgeschlagenen Verschlüsselung bzw. Entschlüsselung.<br />
        /// </returns>
        public int VerOderEntschluessleDatei(ref GefundeneDatei datei, out string err)
        {
            err = string.Empty;

            // Datei verschlüsseln (S/MIME). Nicht bei den Programmfunktionen ReceiveOnly und ReceiveXtra.
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.ReceiveOnly
                && FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.ReceiveXtra)
            {
                // Encryption runs first; if it does not end with ErledigtInCrypt, decryption is
                // not tried and the enum value becomes the return code.
                var resultCrypt = VerschluessleDatei(ref datei);
                if (resultCrypt != Solratia.dakota.Crypt.EncryptionResult.ErledigtInCrypt)
                {
                    ProtokolliereDatei(datei,
                                        DakotaConstant.ActionType.Verschluesseln,
                                        resultCrypt == Solratia.dakota.Crypt.EncryptionResult.ErledigtInCrypt,
                                        datei.VerOderEntschluesselungsFehler);
                    err = datei.VerOderEntschluesselungsFehler;
                    return (int)resultCrypt;
                }
            }
            // Decryption runs for every file, also after a successful encryption.
            var resultDeCrypt = EntschluessleDatei(ref datei);
            if (resultDeCrypt != Solratia.dakota.Crypt.DecryptionResult.Decrypted)
            {
                ProtokolliereDatei(datei,
                                    DakotaConstant.ActionType.Entschluesseln,
                                    resultDeCrypt == Solratia.dakota.Crypt.DecryptionResult.Decrypted,
                                    datei.VerOderEntschluesselungsFehler);
                err = datei.VerOderEntschluesselungsFehler;
                // The numeric DecryptionResult is returned; callers only check for non-zero.
                return (int)resultDeCrypt;
            }

            if (datei.DateiTyp == DakotaConstant.FileType.DakotaDaten)
            {
                // Only DAKOTA data files are counted as processed.
                AnzahlVerarbeiteteDateien++;
            }
            // The logged action depends on the file type: data files are logged as decryption, all
            // other types as encryption.
            ProtokolliereDatei(datei, datei.DateiTyp == DakotaConstant.FileType.DakotaDaten ? DakotaConstant.ActionType.Entschluesseln : DakotaConstant.ActionType.Verschluesseln,
                                resultDeCrypt == Solratia.dakota.Crypt.DecryptionResult.Decrypted,
                                datei.VerOderEntschluesselungsFehler);

            return 0;
        }
        #endregion

        #region DateiFuerHttpZuGross
        /// <summary>
        /// Diese Methode überprüft, ob die Datei zu groß für den HTTP-Versand ist.
        /// </summary>
        /// <param name="datei">Die gefundene Datei.</param>
        /// <param name="uebertragungsArt">Übertragsart der Datei</param>
        /// <param name="err">Fehlermeldung (wird gefüllt, wenn die Datei zu groß ist und true zurückgegeben wird.</param>
        /// <returns>zurückgegeben wird ein Boolean<br />
        /// true: Datei ist zu groß;<br />
        /// false: Datei ist nicht zu groß oder es wird nicht 10 (Dakota-Nachrichten-Client) verwendet.<br />
        /// </returns>
        public bool DateiFuerHttpZuGross(ref GefundeneDatei datei, UebertragungCore.TransmissionType uebertragungsArt, out string err)
        {
            err = string.Empty;
            // The size limit only applies to the NachrichtenClient variant; for all others the
            // file is never too large.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.NachrichtenClient)
            {
                return false;
            }

            if (uebertragungsArt != UebertragungCore.TransmissionType.UbtPerMtom
                && uebertragungsArt != UebertragungCore.TransmissionType.UbtPerExtra
                && uebertragungsArt != UebertragungCore.TransmissionType.EvpPerMtom
                && uebertragungsArt != UebertragungCore.TransmissionType.EvpPerExtra)
            {
                return false;
            }

            // EvpPerMtom together with output of the user data file is never treated as too large
            // here.
            if (uebertragungsArt == UebertragungCore.TransmissionType.EvpPerMtom
                && FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.VerzeichnisAusgabeMitNutzdatenDatei)
            {
                //Bei dieser Einstellung wird zusätzlich zu der Nutzdatendatei auch eine eXTra-Datei in den Verzeichnis-
                //Ausgabe-Ordner geschrieben. Diese Einstellung darf nicht kombiniert werden.
                return false;
            }

            // Sizes are compared in MiB: for example 5,242,880 bytes is 5.0 and passes a limit of
            // 5.
            if (uebertragungsArt == UebertragungCore.TransmissionType.UbtPerMtom && datei.DateiGroesseVerschluesselt / 1024d / 1024d <= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.MaximaleDateiGroesseBeiMtom)
            {
                // Datei ist nicht zu groß, deshalb false
                return false;
            }

            // UbtPerMtom files above the MTOM limit skip this check, so only the MTOM limit
            // applies to them.
            if (uebertragungsArt != UebertragungCore.TransmissionType.UbtPerMtom && datei.DateiGroesseVerschluesselt / 1024d / 1024d <= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.MaximaleDateiGroesseBeiExtra)
            {
                // Datei ist nicht zu groß, deshalb false
                return false;
            }

            if (uebertragungsArt == UebertragungCore.TransmissionType.UbtPerMtom)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                                     "Die verschlüsselte Datei ist größer als {0} und kann nicht per SOAP/MTOM übertragen werden",
                                     Helper.FormatiereBytes((long)(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.MaximaleDateiGroesseBeiMtom * 1024 * 1024)));
            }
            else
            {
                err = string.Format(DakotaConstant.FormatProvider,
                                     "Die verschlüsselte Datei ist größer als {0} und kann nicht per HTTPS übertragen werden",
                                     Helper.FormatiereBytes((long)(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.MaximaleDateiGroesseBeiExtra * 1024 * 1024)));
            }

            // The file is marked as not transferred and logged as a transfer (or resend) failure
            // here, so the caller only has to skip it.
            datei.Uebertragen = false;
            datei.UebertragungsFehler = err;

            ProtokolliereDatei(datei,
                                !datei.NeuversandAusArchiv ? DakotaConstant.ActionType.Uebertragen : DakotaConstant.ActionType.Neusenden,
                                datei.Uebertragen,
                                datei.UebertragungsFehler);

            if (!datei.Uebertragen)
            {
                FunktionenCore.ProgrammLogger.Warn(datei.UebertragungsFehler);
            }

            // Datei nicht übertragen, deshalb true
            return true;
        }
        #endregion

        #region Sonstige Funktionen

        #region LoescheTemporaeresAusgabeVerzeichnis
        /// <summary>
        /// Diese Methoden löscht das temporäre Ausgabeverzeichnis.
        /// </summary>
        /// <param name="datei">Die Datei.</param>
        private static void LoescheTemporaeresAusgabeVerzeichnis(GefundeneDatei datei)
        {
            // lösche das temporäre Ausgabeverzeichnis
            try
            {
                // The output file lies one level below the temporary directory, so the parent of
                // the file's directory is removed.
                var tempDir = Path.GetDirectoryName(datei.Ausgabepfad);
                if (string.IsNullOrWhiteSpace(tempDir))
                {
                    return;
                }
                // With a path without a backslash nothing is deleted, so a relative name cannot
                // remove an unexpected directory.
                var i = tempDir.LastIndexOf(@"\", tempDir.Length - 1, StringComparison.OrdinalIgnoreCase);
                if (i < 0)
                {
                    return;
                }
                tempDir = tempDir.Substring(0, i);

                string err;
                if (!Helper.DeleteDirectory(tempDir, true, out err))
                {
                    FunktionenCore.ProgrammLogger.Warn(err);
                }
            }
            catch (Exception ex)
            {
                var errProt = string.Format(DakotaConstant.FormatProvider,
                                             "Das Verzeichnis der Datei \"{0}\" kann nicht ermittelt werden! {1}",
                                             datei.Ausgabepfad, ex.Message);
                FunktionenCore.ProgrammLogger.Warn(errProt);
            }

        }
        #endregion

        #region SicherungsKopieWiederHerstellen
        /// <summary>
        /// Diese Methode stellt die Sicherungskopie der verschlüsselten Datei wieder her.
        /// </summary>
        /// <param name="datei">Die gefundene Datei.</param>
        /// <param name="err">Ausgabeparameter für zurückgegebene erweiterte Fehlerinformationen. In diesem Fall für
        /// Status- oder Fehlermeldungen aus der Methode "Helper.VerschiebeDatei"</param>
        /// <returns>zurückgegeben wird ein Boolean:<br />
        /// true: Sicherungsdatei wurde erfolgreich wiederhergestellt.<br />
        /// false: Wiederherstellen ist fehlgeschlagen.</returns>
        private static bool SicherungsKopieWiederHerstellen(GefundeneDatei datei, out string err)
        {
            // The ".SICH" copy replaces the current file; the ".AUF" companion is only restored if
            // its backup exists.
            if (!Helper.VerschiebeDatei(datei.Dateipfad + ".SICH", datei.Dateipfad, out err))
            {
                return false;
            }
            FunktionenCore.ProgrammLogger.Debug(String.Format(DakotaConstant.FormatProvider, "Datei \"{0}\" wiederhergestellt!",
                                      datei.Dateipfad));
            if (!File.Exists(datei.Dateipfad + ".SICH.AUF"))
            {
                return true;
            }
            if (!Helper.VerschiebeDatei(datei.Dateipfad + ".SICH.AUF", datei.Dateipfad + ".AUF", out err))
            {
                return false;
            }
            FunktionenCore.ProgrammLogger.Debug(String.Format(DakotaConstant.FormatProvider, "Datei \"{0}\" wiederhergestellt!",
                                      datei.Dateipfad + ".AUF"));
            return true;
        }
        #endregion

        #region SicherungsKopieLoeschen
        /// <summary>
        /// Diese Methode löscht die erstellte Sicherungskopie der Datei.
        /// </summary>
        /// <param name="datei">Die gefundene Datei.</param>
        /// <param name="err">Ausgabeparameter für zurückgegebene erweiterte Fehlerinformationen. In diesem Fall für
        /// Status- oder Fehlermeldungen aus der Methode "Helper.LoescheDatei"</param>
        /// <returns>zurückgegeben wird ein Boolean:<br />
        /// true: Sicherungsdatei wurde erfolgreich gelöscht.<br />
        /// false: Löschung hat zu einem Fehler geführt.</returns>
        private static bool SicherungsKopieLoeschen(GefundeneDatei datei, out string err)
        {
            if (!Helper.LoescheDatei(datei.Dateipfad + ".SICH", out err))
            {
                return false;
            }
            FunktionenCore.ProgrammLogger.Debug(String.Format(DakotaConstant.FormatProvider, "Datei \"{0}\" gelöscht", datei.Dateipfad + ".SICH"));
            // The deletion stops at the first file that cannot be removed; later files then stay
            // in place.
            if (!Helper.LoescheDatei(datei.Dateipfad + ".SICH.AUF", out err))
            {
                return false;
            }
            FunktionenCore.ProgrammLogger.Debug(String.Format(DakotaConstant.FormatProvider, "Datei \"{0}\" gelöscht", datei.Dateipfad + ".SICH.AUF"));

            // For ZIP files the matching ".auf" file has the same name without ".zip", for example
            // "a.zip" gives "a.auf".
            if (!datei.Dateipfad.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // auch die AUF-Datei löschen
            var aufPfad = datei.Dateipfad.Substring(0, datei.Dateipfad.Length - 4) + ".auf";
            if (!Helper.LoescheDatei(aufPfad, out err))
            {
                return false;
            }
            FunktionenCore.ProgrammLogger.Debug(String.Format(DakotaConstant.FormatProvider, "Datei \"{0}\" gelöscht", aufPfad));

            return true;
        }
        #endregion

        #region DeleteExtraFiles
        /// <summary>
        /// Diese Methode löscht alle Dateien, die mit eXTra versendet wurden
        /// </summary>
        /// <param name="data">HTTP-Daten Objekt (Request/Response)</param>
        private void DeleteExtraFiles(ExtraData data)
        {
            // With eXTra debug switched on, request, response and MTOM files are kept for
            // analysis.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
            {
                return;
            }

            FunktionenCore.ProgrammLogger.Debug(string.Format("eXTra-Debug ist {0}", FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug));

            // lösche die Request-Datei
            string err;
            if (!data.RequestFile.IsEmpty())
            {
                FunktionenCore.ProgrammLogger.Debug("lösche " + data.RequestFile);
                Helper.LoescheDatei(data.RequestFile, out err);
                if (!err.IsEmpty())
                {
                    FunktionenCore.ProgrammLogger.Warn("Die Datei " + data.RequestFile + " kann nicht gelöscht werden! " + err);
                }
            }

            // lösche die Response-Datei
            if (!data.ResponseFile.IsEmpty())
            {
                FunktionenCore.ProgrammLogger.Debug("lösche " + data.ResponseFile);
                Helper.LoescheDatei(data.ResponseFile, out err);
                if (!err.IsEmpty())
                {
                    FunktionenCore.ProgrammLogger.Warn("Die Datei " + data.ResponseFile + " kann nicht gelöscht werden! " + err);
                }
            }

            // lösche die MTOM-Dateien
            FunktionenCore.ProgrammLogger.Debug(string.Format("Anzahl MIME-Dateien: {0}", data.MtomFiles != null ? data.MtomFiles.Count : 0));
            if (data.MtomFiles != null)
            {
                foreach (var mtomFileKeyValuePair in data.MtomFiles)
                {
                    FunktionenCore.ProgrammLogger.Debug(string.Format("lösche {0}", mtomFileKeyValuePair.Value));

                    // Each MTOM entry is deleted through its FilePath; a failure is logged and the
                    // other files are still deleted.
                    Helper.LoescheDatei(mtomFileKeyValuePair.Value.FilePath, out err);
                    if (!err.IsEmpty())
                    {
                        FunktionenCore.ProgrammLogger.Warn("Die Datei " + mtomFileKeyValuePair.Value.FilePath + " kann nicht gelöscht werden! " + err);
                    }
                }
            }
        }
        #endregion

        #region DeleteHttpLogFiles
        /// <summary>
        /// Diese Methode löscht alle Dateien, die im Zusammenhang mit eXTra-per-HTTP versendet wurden
        /// </summary>
        /// <param name="httpServerSettings">die HTTP-Objekt-Einstellungen</param>
        private void DeleteHttpLogFiles(HttpServerSettings httpServerSettings)
        {
            Helper.LoescheDatei(httpServerSettings.DebugLogFile);
        }
        #endregion

        #region GeneriereStatusabfragen
        /// <summary>
        /// Diese Methode generiert die Statusabfragen.
        /// </summary>
        /// <param name="dakotaStatusabfrage">Der Inhalt der empfangenen Statusabfrage.</param>
        /// <param name="statusabfrageListe">Die Ausgabe-Liste mit den zu übertragenden Statusabfragen.</param>
        /// <param name="err">im Fehlerfall die Fehlermeldung</param>
        /// <returns>zurückgegeben wird ein Boolean:<br />
        /// true: Generieren erfolgreich.<br />
        /// false: Fehler beim generieren aufgetreten, (Fehlermeldung in Variable "err").</returns>
        public bool GeneriereStatusabfragen(DakotaXml.Statusabfrage dakotaStatusabfrage, out List<eXTra.Statusabfrage> statusabfrageListe, out string err)
        {
            err = string.Empty;
            statusabfrageListe = new List<eXTra.Statusabfrage>();
            // trage alle Statusabfragen ein, die über Extra abgefragt werden sollen.
            foreach (var extraVerfahren in FunktionenCore.KonfigurationGesamt.Extra.Verfahren)
            {
                // "*" as the server matches every configured eXTra server.
                if (string.Compare(dakotaStatusabfrage.Server,
                                    DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraVerfahren.ExtraServer),
                                    StringComparison.OrdinalIgnoreCase) != 0
                    && string.Compare(dakotaStatusabfrage.Server, "*", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    //Extraserver passt nicht
                    continue;
                }
                if (!EintragFuerServerZugelassen(extraVerfahren.ExtraServer, dakotaStatusabfrage.Datenannahmestelle, dakotaStatusabfrage.Verfahren))
                {
                    // nicht zuzulassen
                    continue;
                }

                var neuerEintrag = extraVerfahren;
                // A procedure configured more than once yields only one query per server and
                // transport header procedure.
                if (ExtraStatusabfrageVorhanden(neuerEintrag, statusabfrageListe))
                {
                    //schon vorhanden
                    continue;
                }

                // getExtraServer
                var maxPackets = 100;
                var maxSize = "128M";

                foreach (var extraServerEintrag
                         in FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer.Where
                             (extraServerEintrag => extraServerEintrag.ExtraServer == extraVerfahren.ExtraServer))
                {
                    // Extra max in mkl-Server gesetzt
                    maxPackets = extraServerEintrag.MaximaleAnzahlAbzurufenderPackages;
                    maxSize = extraServerEintrag.MaximaleGroesseAbzurufenderPackages;
                }

                var urlStatusabfrage = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlStatusabfrage(extraVerfahren.ExtraServer);
                var statusabfrage = new eXTra.Statusabfrage
                {
                    ExtraServer = extraVerfahren.ExtraServer,
                    Url = urlStatusabfrage,
                    DatenannahmeStelle = dakotaStatusabfrage.Datenannahmestelle,
                    MaximumPackages = maxPackets,
                    MaximumSize = maxSize
                };

                // "T*" and "E*" are taken over unchanged; otherwise the part after the first
                // character must equal the procedure short name, so Verfahren must have at least
                // one character.
                if (string.Compare(dakotaStatusabfrage.Verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0
                    || string.Compare(dakotaStatusabfrage.Verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    statusabfrage.Verfahren = dakotaStatusabfrage.Verfahren;
                }
                else if (string.Compare(dakotaStatusabfrage.Verfahren.Substring(1),
                                         neuerEintrag.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Verfahren soll Abgefragt werden
                    statusabfrage.Verfahren = dakotaStatusabfrage.Verfahren;
                }
                else
                {
                    // weiter zum nächsten Verfahren
                    continue;
                }

                statusabfrage.TransportHeaderProcedure =
                    FunktionenCore.KonfigurationGesamt.DsrvExtraSetting.GetTransportHeaderProcedure
                        (extraVerfahren.VerfahrensKuerzel, DakotaConstant.FileType.eXTraQuittung);

                // Eintrag hinzufügen
                statusabfrageListe.Add(statusabfrage);
            }

            var statusabfrageListe2 = new List<eXTra.Statusabfrage>();

            // trage die Statusabfragen für die eVPt ein (Meldeverfahren und Steuerdaten).
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.eVPtStatusAbfrage)
            {
                // Only the receiving offices 99300001 and 99300222 that exist in the configuration
                // get the extra eVPt queries.
                var datenAnnahmeStellen = new List<string>();
                datenAnnahmeStellen.AddRange
                (
                    FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Where(davAnnahmestelle =>
                        string.Compare(davAnnahmestelle.Id, "99300001", StringComparison.OrdinalIgnoreCase) == 0
                        || string.Compare(davAnnahmestelle.Id, "99300222", StringComparison.OrdinalIgnoreCase) == 0
                    ).Select(davAnnahmestelle => davAnnahmestelle.Id)
                );

                // alle eintragen, die in vorher eingetragener Liste vorhanden sind
                foreach (var statusAbfrage in statusabfrageListe)
                {
                    // Only queries for the Eltax and Ims servers are extended.
                    if (statusAbfrage.ExtraServer != DakotaConstant.Extra.ExtraServerType.Eltax && statusAbfrage.ExtraServer != DakotaConstant.Extra.ExtraServerType.Ims)
                    {
                        // nur für Server 1 und 8
                        continue;
                    }

                    var maxPackets = 100;
                    var maxSize = "128M";

                    // Here only the package count is taken from the server entry; the size stays
                    // at "128M".
                    foreach (ExtraServerEintrag extraServerEintrag in 
                            FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer.Where
                                (extraServerEintrag => extraServerEintrag.ExtraServer == DakotaConstant.Extra.ExtraServerType.Eltax
                                                       || extraServerEintrag.ExtraServer == DakotaConstant.Extra.ExtraServerType.Ims))
                    {
                        maxPackets = extraServerEintrag.MaximaleAnzahlAbzurufenderPackages;
                    }

                    var urlStatusabfrage = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlStatusabfrage(statusAbfrage.ExtraServer);

                    foreach (var datenAnnahmeStelle in datenAnnahmeStellen)
                    {
                        var statusabfrage = new eXTra.Statusabfrage
                        {
                            ExtraServer = statusAbfrage.ExtraServer,
                            Url = urlStatusabfrage,
                            DatenannahmeStelle = datenAnnahmeStelle,
                            MaximumPackages = maxPackets,
                            MaximumSize = maxSize,
                            Verfahren = String.Concat(dakotaStatusabfrage.Verfahren[0].ToString(), @"*")
                        };

                        // Eintrag hinzufügen
                        statusabfrageListe2.Add(statusabfrage);
                    }
                    // After the first Eltax or Ims query the loop stops, so the extra queries are
                    // built for one server only.
                    break;
                }

                // The extra queries are added after the loop, so the list being looped over is not
                // changed during the loop.
                if (statusabfrageListe2.Count > 0)
                {
                    statusabfrageListe.AddRange(statusabfrageListe2);
                }
            }

            return true;
        }
        #endregion

        #region EintragFuerServerZugelassen
        /// <summary>
        /// Diese Methode prüft, ob der Server zugelässig ist.
        /// </summary>
        /// <param name="extraServer">Der betreffende Extra-Server.</param>
        /// <param name="datenannahmestelle">Die zugehörige Datenannahmestelle.</param>
        /// <param name="verfahren">Das betreffende Verfahren</param>
        /// <returns>zurückgegeben wird ein Boolean:<br />
        /// true: Server ist zugelässig.<br />
        /// false: Server ist nicht zugelässig.</returns>
        public bool EintragFuerServerZugelassen(DakotaConstant.Extra.ExtraServerType extraServer, string datenannahmestelle, string verfahren)
        {
            // alle Datenannahmestellen
            if (string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // "E*" or "T*" together with "*" as the receiving office permits every server
                // without looking at the configuration.
                if (string.Compare(datenannahmestelle, "*", StringComparison.OrdinalIgnoreCase) ==0)
                {
                    // alle Verfahren von allen Datenannahmestellen eintragen
                    return true;
                }
            }

            // Staus-Ermittlung für ein Verfahren (nur wenn das Verfahren auch in der KonfigurationGesamt
            // eingetragen ist, alle anderen werden ignoriert).
            foreach (VerfahrensEinstellung verfahrensEintragInManageMkl in FunktionenCore.KonfigurationGesamt.Extra.Verfahren)
            {
                if (verfahrensEintragInManageMkl.ExtraServer != extraServer)
                {
                    continue;
                }
                if (string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0
                    || string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // normales Statusverfahren
                    if (string.Compare(verfahrensEintragInManageMkl.Id, datenannahmestelle, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return true;
                    }
                }

                // keine Statusabfrage vorhanden, aber z.B. eVpt über Extra?
                if (FunktionenCore.KonfigurationGesamt.Extra.StatusabfrageViaExtra(verfahrensEintragInManageMkl.ExtraServer, datenannahmestelle, verfahren.Substring(1)))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region ExtraStatusabfrageVorhanden
        /// <summary>
        /// Diese Methode prüft, ob der Eintrag für den ExtraServer bereits vorhanden ist
        /// und in die Statusabfrageliste getragen war. (Z.B. könnte ein Verfahren mehrfach in der mkl eingetragen sein).
        /// </summary>
        /// <param name="neuEintrag">Neuer Eintrag, Kurzverfahrens-Name.</param>
        /// <param name="statusabfrageListe">Liste mit den bereits eingetragenen Statusabfragen.</param>
        /// <returns>zurückgegeben wird ein Boolean:<br />
        /// true: Server ist bereits vorhanden.<br />
        /// false: Server ist noch nicht vorhanden.</returns>
        private static bool ExtraStatusabfrageVorhanden(VerfahrensEinstellung neuEintrag, IEnumerable<eXTra.Statusabfrage> statusabfrageListe)
        {
            foreach (eXTra.Statusabfrage eintrag in statusabfrageListe)
            {
                if (eintrag.ExtraServer != neuEintrag.ExtraServer)
                {
                    // nicht der gleiche ExtraServer
                    continue;
                }

                // Beim Statusabruf gibt es nur einen TransportHeaderProcedure für alle Datendatei-Typen.
                if (eintrag.TransportHeaderProcedure != FunktionenCore.KonfigurationGesamt.DsrvExtraSetting.GetTransportHeaderProcedure(neuEintrag.VerfahrensKuerzel, DakotaConstant.FileType.eXTraQuittung))
                {
                    continue;
                }

                return true;
            }
            return false;
        }
        #endregion

        #endregion

    }
}
