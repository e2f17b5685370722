using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;
using Solratia.dakota.Helper;
using Solratia.Common;

namespace Solratia.dakota
{
    public partial class Verarbeiten
    {
        //---------------------------------------------------------------------------
        /// <summary>
        /// ergaenzt fehlende Angaben in der uebergebenen GefundeneDatei
        /// </summary>
        /// <param name="gefundeneDatei"></param>
        /// <param name="gefundeneDateien"></param>
        private void SetzeWerteFuerVerschluesselteDatei(ref GefundeneDatei gefundeneDatei, IEnumerable<GefundeneDatei> gefundeneDateien)
        {
            // Only the two file types below are handled; a record of any other DateiTyp leaves
            // this method unchanged.
            switch (gefundeneDatei.DateiTyp)
            {
                // For an encrypted file, default sender and receiver values come from
                // configuration first and are then replaced by the values of a sibling ".AUF" file
                // if one exists and can be read.
                case DakotaConstant.FileType.DateiMitAuftragssatzverschluesselt:
                    // Both defaults come from GetKassenArt with a null first argument, so they do
                    // not depend on this particular file; they remain in place when no readable
                    // .AUF file exists.
                    gefundeneDatei.AbsenderEigner = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(null, GetVerschluesselungsVerfahren(), FunktionenCore.ProgrammArgumente.DakotaVariante);
                    gefundeneDatei.EmpfaengerNutzer = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(null, GetVerschluesselungsVerfahren(), FunktionenCore.ProgrammArgumente.DakotaVariante);

                    // wenn es noch eine Auftragssatzdatei gibt, deren Werte uebernehmen
                    if (File.Exists(gefundeneDatei.Dateipfad + ".AUF"))
                    {
                        // The read error text is discarded; if Read returns false, the
                        // configuration defaults set above stay and no error is recorded on the
                        // record.
                        var auftragsSatz = new AuftragsSatz();
                        if (auftragsSatz.Read(gefundeneDatei.Dateipfad + ".AUF", out _))
                        {
                            gefundeneDatei.AbsenderEigner = auftragsSatz.AbsenderEigner.Trim();
                            gefundeneDatei.AbsenderPhysikalisch = auftragsSatz.AbsenderPhysikalisch.Trim();
                            gefundeneDatei.EmpfaengerNutzer = auftragsSatz.EmpfaengerNutzer.Trim();
                            gefundeneDatei.EmpfaengerPhysikalisch = auftragsSatz.EmpfaengerPhysikalisch.Trim();
                            // The procedure code is the three characters starting at index 1 of
                            // the order record's field, so a field value "XABCD" yields "ABC".
                            gefundeneDatei.VerfahrensKennung = auftragsSatz.VerfahrenKennung.Substring(1, 3).Trim();
                        }
                    }
                    // KassenArt is computed after the .AUF values are taken over, so it uses the
                    // sender from the order record when one was read, otherwise the default
                    // sender.
                    gefundeneDatei.KassenArt = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(gefundeneDatei.AbsenderEigner, GetVerschluesselungsVerfahren(), FunktionenCore.ProgrammArgumente.DakotaVariante);
                    // The current local time formatted as yyyyMMdd_HHmmss, giving a stamp with
                    // one-second resolution that is stored on the record.
                    gefundeneDatei.VerzeichnisMitZeitStempel = string.Format(DakotaConstant.FormatProvider, "{0:yyyyMMdd_HHmmss}", DateTime.Now);
                    break;
                // Here the record is the .AUF file produced by encryption software; its values are
                // copied from the encrypted file's record whose path equals this path without its
                // last four characters.
                case DakotaConstant.FileType.DateiMitAuftragssatzVerschluesselungssoftware:
                    // die zu dieser Datei gehoerenden Werte ermitteln, diese Datei wird in Verzeichnis XX10 abgelegt,
                    // die Datei, deren Werte gebraucht werden, konnte schon verarbeitet oder ausgesondert worden sein
                    // XX01* => DakotaDatei.VerschluesselungsEingang => XX10* 
                    // XX01* => DakotaDatei.AuftragEingang => XX01* 

                    // Auftragssatzdatei ohne Auftragssatzverschluesselug_Softwareverschluesselung_
                    var dateipfadGefunden = gefundeneDatei.Dateipfad.Substring(0, gefundeneDatei.Dateipfad.Length - 4);
                    // The path without its last four characters is matched case-insensitively, so
                    // "C:\IN\A.AUF" finds a record with path "c:\in\a". Only the first match is
                    // used; if none matches, none of the fields is set.
                    foreach (var datei in gefundeneDateien)
                    {
                        // Only records of the encrypted type are candidates; records of other
                        // types with the same path are skipped.
                        if (datei.DateiTyp != DakotaConstant.FileType.DateiMitAuftragssatzverschluesselt)
                            continue;
                        if (string.Compare(datei.Dateipfad, dateipfadGefunden, StringComparison.OrdinalIgnoreCase) != 0)
                            continue;

                        // All seven values are copied, including VerzeichnisMitZeitStempel, so the
                        // .AUF record carries the same timestamp value as its encrypted file's
                        // record.
                        gefundeneDatei.AbsenderEigner = datei.AbsenderEigner;
                        gefundeneDatei.AbsenderPhysikalisch = datei.AbsenderPhysikalisch;
                        gefundeneDatei.EmpfaengerNutzer = datei.EmpfaengerNutzer;
                        gefundeneDatei.EmpfaengerPhysikalisch = datei.EmpfaengerPhysikalisch;
                        gefundeneDatei.VerfahrensKennung = datei.VerfahrensKennung;
                        gefundeneDatei.KassenArt = datei.KassenArt;
                        gefundeneDatei.VerzeichnisMitZeitStempel = datei.VerzeichnisMitZeitStempel;
                        break;
                    }
                    break;
            }
        }


        //---------------------------------------------------------------------------
        /// <summary>
        /// ergaenzt fehlende Angaben in der uebergebenen GefundeneDatei,
        /// Nutzdatendatei im Verzeichnis Xx01
        /// </summary>
        /// <param name="gefundeneDatei"></param>
        private void SetzeWerteFuerNutzdatenDatei(ref GefundeneDatei gefundeneDatei)
        {
            // Only unencrypted payload files are handled; a record of any other type returns
            // unchanged.
            if (gefundeneDatei.DateiTyp != DakotaConstant.FileType.NutzdatenUnverschluesselt)
                return;

            // The name check ignores procedure codes when the program argument says so or when the
            // configuration turns PruefeKennungen off; the same flag is passed again for the retry
            // below.
            gefundeneDatei.DateiZugelassen = FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.DateiKennungZulaessig(
                gefundeneDatei.Dateiname, FunktionenCore.ProgrammArgumente.VerfahrensKennungenIgnorieren || !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeKennungen,
                FunktionenCore.ProgrammArgumente.DakotaVariante);

            // A rejected name gets one retry: if it ends with ".sich" in any casing, that suffix
            // is removed and the shorter name is checked again.
            if (!gefundeneDatei.DateiZugelassen)
            {
                // die Datei entspricht nicht der Namenskonvention, es wird versuch an angehaengtes "SICH" zu entfernen
                bool dateiNameVeraendert = false;
                if (gefundeneDatei.Dateiname.EndsWith(".sich", StringComparison.OrdinalIgnoreCase))
                {
                    // Removes the five characters of ".sich", so "ABC.D1.sich" becomes "ABC.D1".
                    string dateinameSich = gefundeneDatei.Dateiname.Substring(0, gefundeneDatei.Dateiname.Length - ".sich".Length);
                    if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.DateiKennungZulaessig(
                        dateinameSich, FunktionenCore.ProgrammArgumente.VerfahrensKennungenIgnorieren || !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeKennungen,
                        FunktionenCore.ProgrammArgumente.DakotaVariante))
                    {
                        // The path is shortened by the same five characters as the name, giving
                        // the target path of the rename.
                        string dateipfadNeu = gefundeneDatei.Dateipfad.Substring(0, gefundeneDatei.Dateipfad.Length - ".sich".Length);
                        // The rename happens only if the target does not exist yet; otherwise
                        // dateiNameVeraendert stays false and the naming-convention error below
                        // applies.
                        if (!File.Exists(dateipfadNeu))
                        {
                            // Records whether the companion .AUF file was already moved, so the
                            // catch block knows whether to move it back.
                            bool aufUmbenannt = false;
                            try
                            {
                                // Only in Originaldatenaustausch is the companion .AUF renamed
                                // too, and it is moved before the payload file: "X.sich.AUF"
                                // becomes "X.AUF", so the pair keeps matching names.
                                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Originaldatenaustausch && File.Exists(gefundeneDatei.Dateipfad + ".AUF"))
                                {
                                    File.Move(gefundeneDatei.Dateipfad + ".AUF", dateipfadNeu + ".AUF");
                                    aufUmbenannt = true;
                                }
                                File.Move(gefundeneDatei.Dateipfad, dateipfadNeu);

                                // Path and name are updated only after both moves succeed; if the
                                // second move fails, the .AUF file is renamed back below.
                                gefundeneDatei.Dateipfad = dateipfadNeu;
                                // From here on the record points at the new name, so the later
                                // .AUF checks and the file information lookup use the path without
                                // ".sich".
                                gefundeneDatei.Dateiname = dateinameSich;
                                dateiNameVeraendert = true;
                            }
                            catch (Exception x)
                            {
                                // The message uses the old name, because the record is only
                                // updated after both moves succeed.
                                string msg = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht umbenannt werden. {1}", gefundeneDatei.Dateiname, x.ToString());
                                // A moved .AUF file is moved back to its ".sich" name; if that
                                // fails too, the failure is only logged as a warning.
                                if (aufUmbenannt)
                                {
                                    try
                                    {
                                        File.Move(dateipfadNeu + ".AUF", gefundeneDatei.Dateipfad + ".AUF");
                                    }
                                    catch (Exception xAuf)
                                    {
                                        FunktionenCore.ProgrammLogger.Warn(xAuf.Message);
                                    }
                                }
                                // Any rename failure marks the file as ignored and returns,
                                // skipping all later checks.
                                gefundeneDatei.IgnoriereDatei = true;
                                gefundeneDatei.PruefFehler = msg;
                                FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                                return;
                            }
                        }
                    }

                }
                // Reached with false when the name has no ".sich" suffix, when the shortened name
                // is also rejected, or when the target file already exists.
                if (!dateiNameVeraendert)
                {
                    // The example name in the message depends on the variant: "EDUA0xxx" for
                    // Datenduplikat, "ESOL0xxx" otherwise.
                    string err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" entspricht nicht der Namenskonvention (z.B. {1})! Führen Sie ggf. ein Stammdatenupdate aus.", gefundeneDatei.Dateiname,
                        FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Datenduplikat ? "EDUA0xxx" : "ESOL0xxx");
                    gefundeneDatei.IgnoriereDatei = true;
                    gefundeneDatei.PruefFehler = err;
                    FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                    return;
                }
            }

            // es darf nur Nutzdatendateien geben, zu der es eine Auftragssatzdatei gibt
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Originaldatenaustausch &&
                !File.Exists(gefundeneDatei.Dateipfad + ".AUF") &&
                (!FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen || FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz == null))
            {
                // wenn die Datei verschluesselt werden soll, muss die Auftragssatzdatei nicht vorhanden sein, 
                // es wird eine virtuelle Auftragssatzdatei uebergeben
                if (!FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger || string.IsNullOrWhiteSpace(FunktionenCore.ProgrammArgumente.VerschluesselnFuerId))
                {
                    // Reached in Originaldatenaustausch when the .AUF file is missing and the case
                    // "all codes allowed and a preset order record exists" does not hold, unless
                    // encryption for a specific receiver with a non-blank ID was requested. The
                    // type is changed to AuftragssatzFehlt.
                    gefundeneDatei.DateiTyp = DakotaConstant.FileType.AuftragssatzFehlt;
                    gefundeneDatei.PruefFehler = string.Format(DakotaConstant.FormatProvider, "Die Auftragssatzdatei \"{0}\" ist nicht vorhanden! Bitte setzen Sie sich mit dem Lieferanten des Abrechnungsprogramms in Verbindung!",
                        gefundeneDatei.Dateipfad + ".AUF");
                    gefundeneDatei.IgnoriereDatei = true;
                    FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                    return;
                }
            }
            // An existing .AUF file must be exactly AuftragsSatz.Length bytes long; the check
            // applies only in Originaldatenaustausch.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Originaldatenaustausch && File.Exists(gefundeneDatei.Dateipfad + ".AUF"))
            {
                // die Datei muss die vorgeschriebene Groesse haben
                if (Helper.Helper.GetFileLength(gefundeneDatei.Dateipfad + ".AUF", out var err) != AuftragsSatz.Length)
                {
                    // A non-blank err means the length could not be read at all; the helper's own
                    // message is then used instead of the size message.
                    if (!string.IsNullOrWhiteSpace(err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        gefundeneDatei.IgnoriereDatei = true;
                        gefundeneDatei.PruefFehler = err;
                        FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                        return;
                    }

                    // The file was readable but has the wrong size, so the size message is built
                    // with the expected byte count.
                    err = string.Format(DakotaConstant.FormatProvider, "Die Auftragssatzdatei \"{0}\" hat nicht die vorgeschriebene Größe von {1} Byte! Bitte setzen Sie sich mit dem Lieferanten des Abrechnungsprogramms in Verbindung!",
                        gefundeneDatei.Dateipfad + ".AUF", AuftragsSatz.Length);
                    gefundeneDatei.IgnoriereDatei = true;
                    gefundeneDatei.PruefFehler = err;
                    FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                    return;
                }
            }

            // die zu dieser Datei umbenannte oder bereits vorhandene Nutzdatendatei ohne ggf. vorangestelltes SICH,
            // die Datei, deren Werte gebraucht werden, konnte schon verarbeitet sein
            // XX01* => DakotaDatei.Eingang => XX10* 
            // XX01* => DakotaDatei.AuftragEingang => XX01* 
            if (!ErmittleDateiInformationenDerUnverschluesseltenNutzdatenDatei(ref gefundeneDatei, out var ermittleErr))
            {
                // The derivation step reports its own reason in ermittleErr, which becomes the
                // record's PruefFehler.
                gefundeneDatei.IgnoriereDatei = true;
                gefundeneDatei.PruefFehler = ermittleErr;
                FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                return;
            }
            // Runs only after the derivation succeeded, because the check works on the values just
            // filled in; as the last step it needs no return.
            if (!PruefeDateiInformationenDerUnverschluesseltenNutzdatenDatei(gefundeneDatei, out var pruefErr))
            {
                gefundeneDatei.IgnoriereDatei = true;
                gefundeneDatei.PruefFehler = pruefErr;
                FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
            }
        }


        //---------------------------------------------------------------------------
        /// <summary>
        /// ergaenzt fehlende Angaben in der uebergebenen GefundeneDatei
        /// </summary>
        /// <param name="gefundeneDatei"></param>
        /// <param name="gefundeneDateien"></param>
        /// <param name="err"></param>
        private void SetzeWerteFuerAuftragsSatzDatei(ref GefundeneDatei gefundeneDatei, List<GefundeneDatei> gefundeneDateien, out string err)
        {
            // err stays empty on success and for records whose directory type is neither of the
            // two handled below; those records are left unchanged.
            err = string.Empty;

            // beim Pruefen der urspruenglichen Nutzdatendatei wird sie von Dakota geaendert, enthaelt danach auch einen ZeitStempel im Verzeichnis
            // daher erst Teile des geaenderten Pfades ermitteln, dann im urspruenglichen Namen und im urspruenglichen Ordner suchen

            // unverschluesselte Datei im Verzeichnis XX01, z.B. "Ordner1\ESOLBEI01.D100403.T123456.I00001" oder "Ordner1\ESOLBEI01.D100403.T123456.I00001.sich.auf"
            if (gefundeneDatei.VerzeichnisTyp == VerzeichnisTypEnum.UnverschluesseltesEingangsverzeichnis)
            {
                // An order record in the unencrypted input directory gets the unencrypted
                // order-record type before any further check.
                gefundeneDatei.DateiTyp = DakotaConstant.FileType.DateiMitAuftragssatzUnverschluesselt;

                // SICH entfernen wenn noch nicht von Dakota erledigt
                if (gefundeneDatei.Dateiname.EndsWith(".sich.auf", StringComparison.OrdinalIgnoreCase))
                {
                    // Removes ".sich.auf" (9 characters) and appends the last four characters
                    // again, keeping their case: "ABC.SICH.AUF" becomes "ABC" + ".AUF" =
                    // "ABC.AUF".
                    string dateinameSich = gefundeneDatei.Dateiname.Substring(0, gefundeneDatei.Dateiname.Length - ".sich.auf".Length) + gefundeneDatei.Dateiname.Substring(gefundeneDatei.Dateiname.Length - ".auf".Length);
                    string dateipfadSich = gefundeneDatei.Dateipfad.Substring(0, gefundeneDatei.Dateipfad.Length - ".sich.auf".Length) + gefundeneDatei.Dateipfad.Substring(gefundeneDatei.Dateipfad.Length - ".auf".Length);

                    // The rename runs only if the target does not exist; otherwise the record
                    // keeps the ".sich" path unless the check below switches it.
                    if (!File.Exists(dateipfadSich))
                    {
                        try
                        {
                            // The record is updated only after a successful move; a failed move
                            // marks the file as ignored and returns with err set.
                            File.Move(gefundeneDatei.Dateipfad, dateipfadSich);
                            gefundeneDatei.Dateipfad = dateipfadSich;
                            gefundeneDatei.Dateiname = dateinameSich;
                        }
                        catch (Exception x)
                        {
                            err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht umbenannt werden. {1}", gefundeneDatei.Dateiname, x.ToString());
                            gefundeneDatei.IgnoriereDatei = true;
                            gefundeneDatei.PruefFehler = err;
                            FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                            return;
                        }
                    }
                    // es muss in diesem Fall ein Durchsuchen des Ordners nach Nutzdatendateien erfolgen,
                    // daher ist sonst die GefundeneDatei mit dem bereits umbenannten Namen nicht vorhanden
                    if (File.Exists(Helper.Helper.GetNutzdatenDatei(dateipfadSich, out _)))
                    {
                        // If a payload file is found for the stripped path, the record switches to
                        // the stripped name, even when the rename was skipped because the target
                        // already existed.
                        gefundeneDatei.Dateipfad = dateipfadSich;
                        gefundeneDatei.Dateiname = dateinameSich;
                    }
                }

                // (wieder) suchen nach zugehoeriger Nutzdatendatei,
                // dabei ggf. vorangestelltes SICH ignorieren, da sonst in Dakota X.2 bis X.4
                // der Nutzdatendateiname ermittelt wird!
                if (!File.Exists(Helper.Helper.GetNutzdatenDatei(gefundeneDatei.Dateipfad, out err)))
                {
                    // No payload file for this order record: the type becomes KeineNutzdatenDatei
                    // and the file is ignored in both cases below.
                    gefundeneDatei.DateiTyp = DakotaConstant.FileType.KeineNutzdatenDatei;

                    string errMsg;
                    // A non-blank err means the payload file name could not be determined, and the
                    // .AUF file is kept. A blank err means the payload file is absent, and the
                    // .AUF file is deleted; a failed delete is only logged.
                    if (!string.IsNullOrWhiteSpace(err))
                    {
                        errMsg = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei zu der Auftragssatzdatei \"{0}\" kann nicht bestimmt werden!",
                            gefundeneDatei.Dateipfad);
                    }
                    else
                    {
                        errMsg = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei zu der Auftragssatzdatei \"{0}\" fehlt! Die Auftragssatzdatei wird nicht verarbeitet und gelöscht.",
                            gefundeneDatei.Dateipfad);
                        if(!Helper.Helper.LoescheDatei(gefundeneDatei.Dateipfad, out err))
                        {
                            FunktionenCore.ProgrammLogger.Warn(err);
                        }
                    }
                    // The out parameter err holds the helper's or the delete's message, while
                    // PruefFehler holds the errMsg text built above.
                    gefundeneDatei.IgnoriereDatei = true;
                    gefundeneDatei.PruefFehler = errMsg;
                    FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                    return;
                }
                // die Datei muss die vorgeschriebene Groesse haben
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Originaldatenaustausch && Helper.Helper.GetFileLength(gefundeneDatei.Dateipfad, out err) != AuftragsSatz.Length)
                {
                    // Only in Originaldatenaustausch; here the record is the .AUF file itself, so
                    // its own length must equal AuftragsSatz.Length.
                    if (!string.IsNullOrWhiteSpace(err))
                    {
                        gefundeneDatei.IgnoriereDatei = true;
                        gefundeneDatei.PruefFehler = err;
                        FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                        return;
                    }

                    err = string.Format(DakotaConstant.FormatProvider, "Die Auftragssatzdatei \"{0}\" hat nicht die vorgeschriebene Größe von {1} Byte! Bitte setzen Sie sich mit dem Lieferanten des Abrechnungsprogramms in Verbindung!",
                        gefundeneDatei.Dateipfad, AuftragsSatz.Length);
                    gefundeneDatei.IgnoriereDatei = true;
                    gefundeneDatei.PruefFehler = err;
                    FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                    return;
                }
            }
            // verschluesselte Datei im Verzeichnis XX10
            else if (gefundeneDatei.VerzeichnisTyp == VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien)
            {
                // An order record in the encrypted-input directory is typed as coming from
                // encryption software before its payload file is looked up.
                gefundeneDatei.DateiTyp = DakotaConstant.FileType.DateiMitAuftragssatzVerschluesselungssoftware;

                // es muss in diesem Fall ein Durchsuchen des Ordners nach Nutzdatendateien erfolgen,
                // daher ist sonst die GefundeneDatei mit dem bereits umbenannten Namen nicht vorhanden
                // ggf. vorangestelltes SICH wurde bereits von der Methode ignoriert
                if (!File.Exists(Helper.Helper.GetNutzdatenDatei(gefundeneDatei.Dateipfad, out err)))
                {
                    // Same handling as for the unencrypted directory: the .AUF file is deleted
                    // only when the payload file is simply absent.
                    gefundeneDatei.DateiTyp = DakotaConstant.FileType.KeineNutzdatenDatei;

                    string errMsg;
                    if (!string.IsNullOrWhiteSpace(err))
                    {
                        errMsg = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei zu der Auftragssatzdatei \"{0}\" kann nicht bestimmt werden!",
                            gefundeneDatei.Dateipfad);
                    }
                    else
                    {
                        errMsg = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei zu der Auftragssatzdatei \"{0}\" fehlt! Die Auftragssatzdatei wird nicht verarbeitet und gelöscht.",
                            gefundeneDatei.Dateipfad);
                        if (!Helper.Helper.LoescheDatei(gefundeneDatei.Dateipfad, out err))
                        {
                            FunktionenCore.ProgrammLogger.Warn(err);
                        }
                    }
                    gefundeneDatei.IgnoriereDatei = true;
                    gefundeneDatei.PruefFehler = errMsg;
                    FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
                    return;
                }

                // diese Methode ergaenzt auch ggf. die gefundeneDatei anhand einer entsprechenden Verschluesselungssoftware.AUF Datei
                SetzeWerteFuerVerschluesselteDatei(ref gefundeneDatei, gefundeneDateien);
            }
        }


        //---------------------------------------------------------------------------
        /// <summary>
        /// ergaenzt fehlende Angaben in der uebergebenen GefundeneDatei
        /// </summary>
        /// <param name="gefundeneDatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ErmittleDateiInformationenDerUnverschluesseltenNutzdatenDatei(ref GefundeneDatei gefundeneDatei, out string err)
        {
            // Stays null for any variant other than the two cases below; that is caught by the
            // null check after the switch.
            DateiInfo dateiInfo = null;
            switch (FunktionenCore.ProgrammArgumente.DakotaVariante)
            {
                case Variante.DakotaVariante.Datenduplikat:
                    // In Datenduplikat with all codes allowed and a preset order record present,
                    // the info is built from the active certificate ID and the preset receivers,
                    // without reading the payload file.
                    if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen &&
                        FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                    {
                        dateiInfo = new DateiInfo
                        {
                            Ersteller = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                            EmpfaengerNutzer = ErmittleEmpfaenger(FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.Empfaenger),
                            EmpfaengerPhysikalisch = FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.PhysikalischerEmpfaenger
                        };
                    }
                    else
                    {
                        // Otherwise the info is read from the payload file together with its .AUF
                        // path; a failure or a null result ends the method with false.
                        if (!NutzdatenDatei.GetDateiInfo(FunktionenCore.KonfigurationGesamt.euBPSetting, FunktionenCore.ProgrammArgumente.DakotaVariante, gefundeneDatei.Dateipfad,
                            gefundeneDatei.Dateipfad + ".AUF", false, out dateiInfo, out var errDI))
                        {
                            err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation kann nicht ermittelt werden! {0}", errDI);
                            return false;
                        }
                        if (dateiInfo == null)
                        {
                            err = "Die Dateiinformation ist leer!";
                            return false;
                        }
                    }
                    // A blank interface version is filled in from the configured default.
                    if (string.IsNullOrWhiteSpace(dateiInfo.EubpSchnittstellenVersion))
                    {
                        dateiInfo.EubpSchnittstellenVersion = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.EubpSchnittstellenVersion;
                    }
                    // The creator read from the file must match the active certificate ID, unless
                    // IsAbsenderValid waives the check.
                    if (!IsAbsenderValid(dateiInfo.Ersteller))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Der Absender (Eigner) \"{0}\" der Nutzdatendatei ist nicht zulässig! {1} muss \"{2}\" entsprechen!", dateiInfo.Ersteller.Trim(),
                            Variante.GetNameMitArtikelGrossDerId(FunktionenCore.ProgrammArgumente.DakotaVariante),
                            FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id);
                        return false;
                    }
                    break;
                case Variante.DakotaVariante.Originaldatenaustausch:
                    // In Originaldatenaustausch the sources are tried in this order: a readable
                    // .AUF file, the preset order record when all codes are allowed, an explicit
                    // encrypt-for ID; if none applies, the method fails.
                    var auftragsSatz = new AuftragsSatz();
                    if (File.Exists(gefundeneDatei.Dateipfad + ".AUF") &&
                        auftragsSatz.Read(gefundeneDatei.Dateipfad + ".AUF", out _))
                    {
                        // die aus der Nutzdatendatei ermittelten Werte duerfen bei beiden Varianten nicht veraendert werden
                        // die Daten aus dem Auftragssatz werden hier benutzt
                        // die Daten aus der Nutzdateidatei bei dakotaVariante DatenDuplikat koennen dagegen nachtraeglich noch
                        // "vorbelegt" werden
                        string errMsg;
                        // Both sender IDs from the .AUF file must pass IdNummer.IsValid; the
                        // length argument is 8 for Datenduplikat and 9 otherwise, so in this
                        // branch it yields 9.
                        if (!IdNummer.IsValid(auftragsSatz.AbsenderEigner.Trim(),
                            FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Datenduplikat ? 8 : 9,
                            Variante.GetNameMitArtikelGrossDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), out errMsg))
                        {
                            err = string.Format(DakotaConstant.FormatProvider, "Der Absender (Eigner) \"{0}\" der Auftragssatzdatei ist nicht zulässig! {1}!", auftragsSatz.AbsenderEigner.Trim(), errMsg);
                            return false;
                        }
                        if (!IdNummer.IsValid(auftragsSatz.AbsenderPhysikalisch.Trim(),
                            FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Datenduplikat ? 8 : 9,
                            Variante.GetNameMitArtikelGrossDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), out errMsg))
                        {
                            err = string.Format(DakotaConstant.FormatProvider, "Der Absender (Physikalisch) \"{0}\" der Auftragssatzdatei ist nicht zulässig! {1}!", auftragsSatz.AbsenderPhysikalisch.Trim(), errMsg);
                            return false;
                        }
                        // The untrimmed owner field is passed here, because IsAbsenderValid trims
                        // it itself.
                        if (!IsAbsenderValid(auftragsSatz.AbsenderEigner))
                        {
                            err = string.Format(DakotaConstant.FormatProvider, "Der Absender (Eigner) \"{0}\" der Auftragssatzdatei ist nicht zulässig! {1} muss \"{2}\" entsprechen!", auftragsSatz.AbsenderEigner.Trim(),
                                Variante.GetNameMitArtikelGrossDerId(FunktionenCore.ProgrammArgumente.DakotaVariante),
                                FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id);
                            return false;
                        }

                        // Ersteller always comes from the certificate, not from the .AUF file; the
                        // order record contributes only the receiver values.
                        dateiInfo = new DateiInfo
                        {
                            Ersteller = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                            EmpfaengerNutzer = ErmittleEmpfaenger(auftragsSatz.EmpfaengerNutzer.Trim()),
                            EmpfaengerPhysikalisch = auftragsSatz.EmpfaengerPhysikalisch.Trim()
                        };
                    }
                    else if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen &&
                             FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                    {
                        dateiInfo = new DateiInfo
                        {
                            Ersteller = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                            EmpfaengerNutzer = ErmittleEmpfaenger(FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.Empfaenger),
                            EmpfaengerPhysikalisch = FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.PhysikalischerEmpfaenger
                        };
                    }
                    else if (FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger && !string.IsNullOrWhiteSpace(FunktionenCore.ProgrammArgumente.VerschluesselnFuerId))
                    {
                        // Both the logical and the physical receiver are derived from the same ID
                        // given as a program argument.
                        dateiInfo = new DateiInfo
                        {
                            Ersteller = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                            EmpfaengerNutzer = ErmittleEmpfaenger(FunktionenCore.ProgrammArgumente.VerschluesselnFuerId),
                            EmpfaengerPhysikalisch = FunktionenCore.ProgrammArgumente.VerschluesselnFuerId
                        };
                    }
                    else
                    {
                        err = "Die Dateiinformation kann nicht ermittelt werden!";
                        return false;
                    }
                    break;
            }

            // Also catches a variant that neither case handles, since dateiInfo is still null
            // then.
            if (dateiInfo == null)
            {
                err = "Die Dateiinformation ist leer!";
                return false;
            }

            // A blank Verursacher falls back to the active certificate ID; the physical sender
            // below follows the same rule with Ersteller.
            gefundeneDatei.AbsenderEigner = dateiInfo.Verursacher;
            if (string.IsNullOrWhiteSpace(gefundeneDatei.AbsenderEigner))
            {
                gefundeneDatei.AbsenderEigner = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id;
            }

            gefundeneDatei.AbsenderPhysikalisch = dateiInfo.Ersteller;
            if (string.IsNullOrWhiteSpace(gefundeneDatei.AbsenderPhysikalisch))
            {
                gefundeneDatei.AbsenderPhysikalisch = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id;
            }

            // A blank result of ErmittleEmpfaenger is treated as a receiver that is missing from
            // the acceptance-point list, and the method fails.
            gefundeneDatei.EmpfaengerNutzer = ErmittleEmpfaenger(dateiInfo.EmpfaengerNutzer);
            if (string.IsNullOrWhiteSpace(gefundeneDatei.EmpfaengerNutzer))
            {
                // The receiver is inserted with a trailing space only when it is non-blank, so the
                // sentence reads correctly with or without it.
                err = string.Format(DakotaConstant.FormatProvider, "Der Empfänger {0}ist nicht in der Annahmestellenliste enthalten! Führen Sie ggf. ein Stammdatenupdate aus.",
                    string.IsNullOrWhiteSpace(dateiInfo.EmpfaengerNutzer) ? string.Empty : dateiInfo.EmpfaengerNutzer + " ");
                return false;
            }
            // The physical receiver is derived from the info together with the logical receiver
            // just resolved, so this step must follow the check above.
            gefundeneDatei.EmpfaengerPhysikalisch = ErmittlePhysikalischerEmpfaenger(dateiInfo, gefundeneDatei.EmpfaengerNutzer);
            // The e-mail lookup key is the logical receiver in Datenduplikat and the physical
            // receiver otherwise.
            gefundeneDatei.EmpfaengerEmailAdresse = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetEmailAdresse(
                FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Datenduplikat ? gefundeneDatei.EmpfaengerNutzer : gefundeneDatei.EmpfaengerPhysikalisch, GetVerschluesselungsVerfahren());
            // The procedure code must be set before GetSynchronEmpfaenger and GetTransferType, and
            // the synchronous receiver before the transfer type, because each step reads the
            // earlier result.
            gefundeneDatei.VerfahrensKennung = ErmittleVerfahrensKennung(gefundeneDatei.Dateiname, FunktionenCore.ProgrammArgumente.DakotaVariante);
            gefundeneDatei.IsFileTransmissionVerzeichnisAusgabe = FunktionenCore.IsFileTransmissionVerzeichnisAusgabe(gefundeneDatei.Dateiname, gefundeneDatei.UebertragungsArt);
            gefundeneDatei.EmpfaengerSynchron = GetSynchronEmpfaenger(gefundeneDatei.Dateipfad, gefundeneDatei.VerfahrensKennung);
            gefundeneDatei.UebertragungsArt = GetTransferType(gefundeneDatei.VerfahrensKennung, gefundeneDatei.EmpfaengerNutzer, gefundeneDatei.EmpfaengerSynchron);
            // A file that goes to the file-transmission output directory is always sent as
            // Hotline, whatever GetTransferType returned.
            if (gefundeneDatei.IsFileTransmissionVerzeichnisAusgabe && gefundeneDatei.UebertragungsArt != UebertragungCore.TransmissionType.Hotline)
                gefundeneDatei.UebertragungsArt = UebertragungCore.TransmissionType.Hotline;
            // The alternative transfer type is computed after the Hotline override above, so it
            // sees the final UebertragungsArt on the record.
            gefundeneDatei.UebertragungsArtAlternativ = ErmittleAlternativeUebertragungsArt(gefundeneDatei, gefundeneDatei.VerfahrensKennung, gefundeneDatei.EmpfaengerNutzer);
            // For Hotline the base output path becomes the temp directory, giving
            // <temp>\<KassenArt>\<Dateiname> after the two Combine calls below.
            if(gefundeneDatei.UebertragungsArt == UebertragungCore.TransmissionType.Hotline)
                gefundeneDatei.Ausgabepfad = Helper.Helper.GetTempDirectory();

            gefundeneDatei.DateifolgeNummer = ErmittleDateifolgeNummer(dateiInfo.DateifolgeNummerAg);
            gefundeneDatei.KassenArt = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(gefundeneDatei.EmpfaengerNutzer, GetVerschluesselungsVerfahren(), FunktionenCore.ProgrammArgumente.DakotaVariante);
            // For other transfer types the KassenArt folder and the file name are appended to
            // whatever Ausgabepfad the record already held.
            gefundeneDatei.Ausgabepfad = System.IO.Path.Combine(gefundeneDatei.Ausgabepfad, gefundeneDatei.KassenArt);
            gefundeneDatei.Ausgabepfad = System.IO.Path.Combine(gefundeneDatei.Ausgabepfad, gefundeneDatei.Dateiname);
            // If the size or the creation time cannot be read, the helper's err is returned with
            // false, and the record keeps the fields filled in so far.
            gefundeneDatei.DateiGroesse = Helper.Helper.GetFileLength(gefundeneDatei.Dateipfad, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            gefundeneDatei.DateiErstellungsZeitpunkt = Helper.Helper.GetFileCreationTime(gefundeneDatei.Dateipfad, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            // The remaining fields come from helper methods; only the transfer number depends on
            // this record, through its file name.
            gefundeneDatei.Version = ErmittleVersion();
            gefundeneDatei.TransferNummer = ErmittleTransferNummer(gefundeneDatei.Dateiname);
            gefundeneDatei.Zeichensatz = ErmittleZeichensatz();
            gefundeneDatei.Komprimierung = ErmittleKomprimierung();
            gefundeneDatei.DateinamePhysikalischOderEmail = ErmittleDateinamePhysikalischOderEmail();
            gefundeneDatei.DateiBezeichnung = ErmittleDateiBezeichnung();
            return true;
        }

        /// <summary>
        /// prueft, ob das angegebene dem Absender entspricht
        /// </summary>
        /// <param name="absender">zu pruefender Absender</param>
        /// <returns></returns>
        private bool IsAbsenderValid(string absender)
        {
            // Returns true if the trimmed sender equals the active certificate ID ignoring case,
            // or if that ID equals the fixed value "12345678" (then any sender passes), or if the
            // AbsenderPruefen option is off.
            return string.Compare(absender?.Trim(), FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare("12345678", FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase) == 0 ||
                   !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.AbsenderPruefen;
        }

        /// <summary>
        /// gibt die Krankenkasse zurueck
        /// </summary>
        /// <param name="file">Nutzdatendatei</param>
        /// <param name="verfahrensKennung">grosse Verfahrenskennung</param>
        /// <returns></returns>
        public static string GetSynchronEmpfaenger(string file, string verfahrensKennung)
        {
            // Only Datenduplikat looks up a synchronous receiver; all other variants get an empty
            // string.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.Datenduplikat)
                return string.Empty;
            
            // Only XML payload files are read; any other file returns an empty string.
            if (!NutzdatenDatei.IsXmlFile(file))
                return string.Empty;
            try
            {
                FunktionenCore.ProgrammLogger.Debug(@"GetSynchronEmpfaenger(): Bearbeite Nutzdatendatei """ + file + @"""");
                // The code must be exactly five characters long; a null code fails too, because
                // null?.Length is not 5.
                if (verfahrensKennung?.Length != 5)
                {
                    FunktionenCore.ProgrammLogger.Debug(@"Länge der Verfahrenskennung """ + verfahrensKennung +
                                                        @""" != 5");
                    return string.Empty;
                }

                if (string.IsNullOrWhiteSpace(file) || !File.Exists(file))
                {
                    FunktionenCore.ProgrammLogger.Debug(@"""" + file +
                                                        @""" leer oder nicht vorhanden");
                    return string.Empty;
                }
                // The whole file is read with the standard encoding, and with XmlResolver null the
                // document loads without resolving external resources.
                var xml = File.ReadAllText(file, DakotaConstant.StandardEncoding);
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                if (FunktionenCore.KonfigurationGesamt.Synchron?.Data?.Procedures != null)
                {
                    // Procedures are matched by characters 1 to 3 of the code, so "XABCY" matches
                    // Identifier "ABC". Only the first matching procedure counts, because its body
                    // always returns.
                    foreach (var procedure in FunktionenCore.KonfigurationGesamt.Synchron.Data.Procedures.Where(procedure => string.Compare(procedure.Identifier, verfahrensKennung.Substring(1,3), StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        foreach (var nodeName in procedure.RecordIdentifier.NodeNames)
                        {
                            // If any configured record node occurs more than once, there is no
                            // single record, and the method returns an empty string.
                            if (doc.GetElementsByTagName(nodeName).Count <= 1) continue;
                            FunktionenCore.ProgrammLogger.Debug(@"mehr als 1 Datensatz (" + nodeName + @") in """ + file + @""" gefunden");
                            return string.Empty;
                        }
                        // The value is read from the raw XML text with the procedure's ValuePath
                        // and returned as the receiver, even if it is empty.
                        var synchron = XmlDataFileReader.GetNodeText(xml, procedure.ValuePath);
                        FunktionenCore.ProgrammLogger.Debug(@"Krankenkasse """ + synchron + @""" mit """ + procedure.ValuePath + @""" ermittelt");
                        return synchron;
                    }
                }
            }
            catch (Exception x)
            {
                // Any exception while reading or parsing is logged as an error, and the method
                // falls through to return an empty string.
                FunktionenCore.ProgrammLogger.Error("Die Krankenkasse kann nicht ermittelt werden! " + x.Message);
            }

            // Also reached when no procedure matches or when the synchronous configuration is
            // missing.
            return string.Empty;
        }

    }
}
