/*
 * Derives the values for an order record and prepares files for sending: it shortens file names in
 * a folder, resolves logical and physical recipients and their descriptions, and fills in the
 * sequence number, process code, transfer number, version, charset, compression, file name and
 * file description. It also picks a primary or fallback transmission type and checks status
 * requests against the Extra configuration. All methods read shared state from
 * FunktionenCore.KonfigurationGesamt and FunktionenCore.ProgrammArgumente. In most of them a
 * preset order record wins when all file identifiers are allowed and that preset exists, but where
 * it sits in the order of checks differs from method to method.
 */
namespace Solratia.dakota
{
    using global::SOLRATIA.ExtraGenerator;
    using Solratia.dakota.Crypt;
    using Solratia.dakota.Datentypen;
    using Solratia.dakota.Helper;
    using Solratia.dakota.Kommunikation;
    using Solratia.dakota.KundenServer;
    using Solratia.dakota.Nutzdatendatei;
    using Solratia.dakota.ProgArg;
    using Solratia.dakota.Protokoll;
    using Solratia.dakota.Smtp;
    using Solratia.dakota.UebertragungCore;
    using Solratia.dakota.VerzeichnisAusgabe;
    using Solratia.dakota.Zip;
    using Solratia.svnet.NutzdatenStd;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Fachliche Funktionen (in der Variante DakotaPlus natürgemäß ohne KBV-Anteile)
    /// </summary>
    public partial class Verarbeiten
    {
    
        /// <summary>
        /// kürzt die übergebenen Dateinamen in dem übergebenen Verzeichnis
        /// </summary>
        /// <param name="verzeichnis">Verzeichnis</param>
        /// <param name="err">Fehlermeldung (nur wenn die Funktion mit "false" beendet wird)</param>
        /// <returns>True, wenn die Funktion fehlerfrei beendet wird - sonst False</returns>
        private static bool KuerzeDateinamen(string verzeichnis, out string err)
        {
            // Set at once so that a caller which gets true always sees an empty message.
            err = string.Empty;
            // In the Stammdatenerweiterung variant no file is renamed, and the method reports
            // success without reading the DateinameKuerzen option.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Stammdatenerweiterung)
            {
                return true;
            }

            // Nur wenn DateinameKuerzen = true dann kurzen
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateinameKuerzen)
            {
                // alle im Zertifikat zu versendende Dateien ermitteln
                string[] dateNamen;
                // Only files directly in the folder are listed, taken as a snapshot up front. If
                // the folder is missing or cannot be read, the exception text goes into err and
                // the method returns false before any file is touched.
                try
                {
                    dateNamen = Directory.GetFiles(verzeichnis);
                }
                catch (Exception e)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", verzeichnis, e.Message);
                    return false;
                }

                // The snapshot can name files that an earlier pass of this loop has already
                // renamed as companion files. The File.Exists check below skips those, so no file
                // is moved twice.
                foreach (string fileName in dateNamen)
                {
                    if (File.Exists(fileName))
                    {
                        string dateiName;
                        string dateiNameOhneErweiterung;
                        string dateiErweiterung;
                        string verzeichnisZieldatei;
                        // Splits the full path into name, base name, extension and folder. The
                        // renamed files are always placed in the file's own folder.
                        try
                        {
                            dateiName = Path.GetFileName(fileName);
                            dateiNameOhneErweiterung = Path.GetFileNameWithoutExtension(fileName);
                            dateiErweiterung = Path.GetExtension(fileName);
                            verzeichnisZieldatei = Path.GetDirectoryName(fileName);
                            // GetDirectoryName yields null for a root path. That case ends the
                            // whole run with false, because no target path could be built.
                            if (verzeichnisZieldatei == null)
                            {
                                err = string.Format(DakotaConstant.FormatProvider, "Der Verzeichnisname der Datei \"{0}\" kann nicht bestimmt und daher nicht gekürzt werden!", fileName);
                                return false;
                            }
                        }
                        catch (Exception e)
                        {
                            err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht bestimmt und daher nicht gekürzt werden! {1}", fileName, e.Message);
                            return false;
                        }

                        // Example: "ABCDEFGHIJ.AUC" is not exempt, so it becomes "ABCDEFGH" with
                        // no extension. "ABCDEFGHIJ.AUF" becomes "ABCDEFGH.AUF". A short name such
                        // as "DATEN1.XML" is not exempt either, so it still loses its extension
                        // and becomes "DATEN1".
                        if (!IgnoreFileToShorten(dateiName, dateiErweiterung, dateiNameOhneErweiterung))
                        {
                            // Keeps at most the first 8 characters of the base name. Shorter names
                            // are kept whole, so Substring never runs past the end.
                            string dateiNameGekuerzt = dateiNameOhneErweiterung.Substring(0, Math.Min(dateiNameOhneErweiterung.Length, 8));
                            string dateiErweiterungGekuerzt = dateiErweiterung;
                            // Only the .AUF extension survives, in any case, and it keeps its
                            // original spelling. Every other extension is dropped from the target
                            // name.
                            if (string.Compare(dateiErweiterung, ".AUF", StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                dateiErweiterungGekuerzt = string.Empty;
                            }

                            // die Datei kann nur gekürzt werden, wenn die gekürzte Datei nicht schon vorhanden ist (Scenario, der Dateiname lautet ABCABC1.AUC und auch ABCABC1.AUF vorhanden, daher wird im Verzeichnis der Zieldatei gesucht)
                            string dateienImZielverzeichnis = Path.Combine(verzeichnisZieldatei, dateiNameGekuerzt + dateiErweiterungGekuerzt);
                            // If the short name already exists, the file stays as it is and its
                            // companion files are not processed either. This stops an existing
                            // file from being overwritten.
                            if (!File.Exists(dateienImZielverzeichnis))
                            {
                                // First tries to clear the write protection on the target path. A
                                // failure there is only logged as a warning and does not stop the
                                // move that follows.
                                try
                                {
                                    if (!Helper.LoescheSchreibschutz(Path.Combine(verzeichnisZieldatei, dateiNameGekuerzt + dateiErweiterungGekuerzt), out string errorText))
                                    {
                                        FunktionenCore.ProgrammLogger.Warn(errorText);
                                    }

                                    // Stammdatenaktualisierung (*.AUT und *.NFA)
                                    // haben keine zusätzlichen Kontrolldateien (*.NFA)
                                    File.Move(fileName, Path.Combine(verzeichnisZieldatei, dateiNameGekuerzt + dateiErweiterungGekuerzt));
                                }
                                catch (Exception e)
                                {
                                    // Any rename error aborts the run with false. Files renamed
                                    // earlier in the loop keep their new names.
                                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht umbenannt und daher nicht gekürzt werden! {1}", fileName, e.Message);
                                    return false;
                                }

                                // zugehörige Dateien muss es nicht geben, z.B. *.NFA Dateien
                                string[] zugehoerigeDateienNamen = Directory.GetFiles(verzeichnisZieldatei, dateiNameOhneErweiterung + ".*", SearchOption.TopDirectoryOnly);
                                // Searches the folder for companions, which are files named like
                                // the original base name followed by a dot and any extension. The
                                // main file has already been moved by now, so it is not among
                                // them, and finding no companions is a normal case.
                                foreach (string fileName1 in zugehoerigeDateienNamen)
                                {

                                    try
                                    {
                                        // Companions follow the same extension rule. Example: with
                                        // main file ABCDEFGHIJ.AUC now at ABCDEFGH, the companion
                                        // ABCDEFGHIJ.AUF moves to ABCDEFGH.AUF. The companion
                                        // ABCDEFGHIJ.NFA would map to ABCDEFGH, which already
                                        // exists, so it is skipped.
                                        dateiErweiterung = Path.GetExtension(fileName1);
                                        if (string.Compare(dateiErweiterung, ".AUF", StringComparison.OrdinalIgnoreCase) != 0)
                                        {
                                            dateiErweiterung = string.Empty;
                                        }

                                        dateiErweiterungGekuerzt = dateiErweiterung;

                                        // die Datei kann nur gekürzt werden, wenn die gekürzte Datei nicht schon vorhanden ist (Scenario, der Dateiname lautet ABCABC1.AUC und auch ABCABC1.AUF vorhanden, daher wird im Verzeichnis der Zieldatei gesucht)
                                        if (File.Exists(Path.Combine(verzeichnisZieldatei, dateiNameGekuerzt + dateiErweiterungGekuerzt)))
                                        {
                                            // A companion whose short target is taken keeps its
                                            // original name. The loop goes on with the next
                                            // companion instead of failing.
                                            continue;
                                        }

                                        // As for the main file, a failure to clear write
                                        // protection is only logged as a warning.
                                        if (!Helper.LoescheSchreibschutz(Path.Combine(verzeichnisZieldatei, dateiNameGekuerzt + dateiErweiterungGekuerzt), out string errorText))
                                        {
                                            FunktionenCore.ProgrammLogger.Warn(errorText);
                                        }

                                        File.Move(fileName1, Path.Combine(verzeichnisZieldatei, dateiNameGekuerzt + dateiErweiterungGekuerzt));
                                    }
                                    catch (Exception e)
                                    {
                                        // A rename error on a companion also aborts the whole run.
                                        // The main file has already been renamed at this point.
                                        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht umbenannt und daher nicht gekürzt werden! {1}", fileName1, e.Message);
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Also reached when the option is off, when the folder is empty, or when every file
            // was exempt or skipped.
            return true;
        }

        /// <summary>
        /// ermittelt, ob eine Datei vom Kürzen ausgenommen ist
        /// </summary>
        /// <param name="fileName">Dateiname</param>
        /// <param name="extension">Dateiname Erweiterung</param>
        /// <param name="fileNameWithoutExtension">Dateiname ohne Erweiterung</param>
        /// <returns>true = Datei muss nicht gekürzt werden; false = Datei muss gekürzt werden</returns>
        private static bool IgnoreFileToShorten(string fileName, string extension, string fileNameWithoutExtension)
        {
            // Statusabfrage muss unverändert aufs Zertifikat gelegt werden
            if (string.Compare(fileName, "STATUSABFRAGE.XML", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Matches the whole file name, ignoring case. The file keeps its name whatever its
                // length.
                return true;
            }

            // Statusabsfragen von Info-7 brauchen nicht gekürzt werden
            if (fileName.EndsWith(".QIT.XML", StringComparison.OrdinalIgnoreCase))
            {
                // Any name ending in .QIT.XML is exempt, ignoring case.
                return true;
            }

            // Achtung! Ticket-Datei für Abgabegebühr werden nicht gekürzt
            if (string.Compare(extension, ".SICH", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Files whose last extension is .SICH are exempt.
                return true;
            }

            // This catches a .SICH extension that is followed by a further one. Example:
            // "TICKET.SICH.TMP" has the base name "TICKET.SICH", so it is exempt.
            if (fileNameWithoutExtension.EndsWith(".SICH", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // Files that are neither .AUF nor of the form "name.AUF.ext" are always shortened,
            // however short they are. The caller then also drops their extension.
            if (!fileNameWithoutExtension.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase)
                && (string.Compare(extension, ".AUF", StringComparison.OrdinalIgnoreCase) != 0))
            {
                return false;
            }

            // AUF files are shortened only when the base name has more than 8 characters. Example:
            // "ABCDEFGH.AUF" (8 characters) is kept, while "ABCDEFGHI.AUF" (9 characters) is
            // shortened.
            if (fileNameWithoutExtension.Length > 8)
            {
                return false;
            }

            // AUF files with a base name of 8 characters or fewer need no change.
            return true;
        }

        /// <summary>
        /// Ermittelt den Empfänger
        /// </summary>
        /// <param name="empfaengerId">EmpfängerID</param>
        /// <returns>Empfänger-ID</returns>
        private static string ErmittleEmpfaenger(string empfaengerId)
        {
            // A recipient set explicitly in the program arguments wins over the list lookup and
            // over the preset. That ID is returned as given, without any check against the list.
            if (FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger)
            {
                FunktionenCore.ProgrammLogger.Debug(string.Format(DakotaConstant.FormatProvider, "verschlüsseln für bestimmten Empfänger \"{0}\"", FunktionenCore.ProgrammArgumente.VerschluesselnFuerId));
                return FunktionenCore.ProgrammArgumente.VerschluesselnFuerId;
            }

            string empfaenger;
            // Looks up the ID in the acceptance point list, ignoring case. On a match the ID is
            // returned as passed in, not in the spelling the list uses.
            if (FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Any(annahmestelle => string.Compare(empfaengerId, annahmestelle.Id, StringComparison.OrdinalIgnoreCase) == 0))
            {
                empfaenger = empfaengerId;  
            }
            else
            {
                empfaenger = string.Empty;
            }

            // The preset recipient is used only when the ID was not found, all file identifiers
            // are allowed and a preset exists. No warning is logged on this path.
            if (string.IsNullOrWhiteSpace(empfaenger) && FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                if (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.Empfaenger;
                }
            }

            // Tells apart an empty ID from an unknown one for the log. Both cases go on to return
            // an empty string.
            if (string.IsNullOrWhiteSpace(empfaengerId))
            {
                FunktionenCore.ProgrammLogger.Warn("der gesuchte Empfänger ist leer");
            }
            else if (string.IsNullOrWhiteSpace(empfaenger))
            {
                FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "der Empfänger \"{0}\" ist nicht in der Annahmestellenliste enthalten", empfaengerId));
            }

            // An empty string means the recipient could not be resolved.
            return empfaenger;
        }

        /// <summary>
        /// ermittelt die Bezeichnung des Empfängers
        /// </summary>
        /// <param name="empfaengerId">EmpfängerId</param>
        /// <returns>Empfängerbezeichnung</returns>
        private static string ErmittleBezeichnungDesEmpfaengers(string empfaengerId)
        {
            // bei Variante Dakota sind die Empfänger in der Annahmestellenliste nicht gepflegt
            if (FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger)
            {
                // nur die Id wird vom aufrufenden Programm übergeben
                FunktionenCore.ProgrammLogger.Debug(string.Format(DakotaConstant.FormatProvider, "verschlüsseln für bestimmten Empfänger \"{0}\"", FunktionenCore.ProgrammArgumente.VerschluesselnFuerId));
                // The ID itself serves as the description here, because only the ID is passed in
                // this mode.
                return FunktionenCore.ProgrammArgumente.VerschluesselnFuerId;
            }

            string bezeichnung = string.Empty;
            // When several entries share the ID, only the first one is used.
            List<Annahmestelle> annahmestellen = FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Where(annahmestelle => string.Compare(empfaengerId, annahmestelle.Id, StringComparison.OrdinalIgnoreCase) == 0).ToList();
            if (annahmestellen.Count > 0)
            {
                bezeichnung = empfaengerId;
                if (!string.IsNullOrWhiteSpace(annahmestellen[0].Institution))
                {
                    // Example: Institution "X" with ID "12345678" gives "X (12345678)". Without an
                    // institution the description is just the ID.
                    bezeichnung = string.Format(DakotaConstant.FormatProvider, "{0} ({1})", annahmestellen[0].Institution, bezeichnung);
                }
            }

            // The fallback returns the preset's recipient field, not a separate description.
            if (string.IsNullOrWhiteSpace(bezeichnung) && FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                if (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.Empfaenger;
                }
            }

            // An empty description is logged and returned as it is. Callers have to cope with an
            // empty value.
            if (string.IsNullOrWhiteSpace(bezeichnung))
            {
                FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "der Empfänger \"{0}\" ist nicht in der Annahmestellenliste enthalten", empfaengerId));
            }

            return bezeichnung;
        }

        /// <summary>
        /// Resolves the physical recipient. A preset order record comes first, then a recipient set
        /// in the program arguments, then the file's own value in the KVDT variant, then the
        /// acceptance point list, then the file's value again. The last fallback is the logical ID.
        /// </summary>
        private string ErmittlePhysikalischerEmpfaenger(DateiInfo dateiInfo, string empfaengerId)
        {
            // Unlike in ErmittleEmpfaenger, the preset is checked before the explicit recipient
            // from the program arguments.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                if (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.PhysikalischerEmpfaenger;
                }
            }

            if (FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger)
            {
                return FunktionenCore.ProgrammArgumente.VerschluesselnFuerId;
            }

            // In the StammdatenerweiterungKVDT variant, a physical recipient carried in the file
            // overrides the acceptance point list. In all other variants the list wins over the
            // file.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.StammdatenerweiterungKVDT)
            {
                if (!string.IsNullOrWhiteSpace(dateiInfo.EmpfaengerPhysikalisch))
                {
                    return dateiInfo.EmpfaengerPhysikalisch;
                }
            }


            // Only entries with a non-blank physical ID count. An entry with the same ID but an
            // empty physical ID falls through to the file value.
            List<Annahmestelle> annahmestellenListe = FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Where(annahmestelle => string.Compare(empfaengerId, annahmestelle.Id, StringComparison.OrdinalIgnoreCase) == 0)
                                                            .Where(annahmestelle => !string.IsNullOrWhiteSpace(annahmestelle.IdPhysikalischerEmpfaenger))
                                                            .ToList();

            if (annahmestellenListe.Count > 0)
            {
                return annahmestellenListe[0].IdPhysikalischerEmpfaenger;
            }

            // If neither the list nor the file supplies a physical recipient, the logical
            // recipient ID is used as the physical one.
            if (string.IsNullOrWhiteSpace(dateiInfo.EmpfaengerPhysikalisch))
            {
                return empfaengerId;
            }

            return dateiInfo.EmpfaengerPhysikalisch;
        }

        /// <summary>
        /// Builds a display text for the physical recipient. The explicit recipient from the
        /// program arguments is used only as a last resort, after the list and the preset.
        /// </summary>
        private string ErmittleBezeichnungDesPhysikalischerEmpfaengers(string empfaengerId)
        {
            string bezeichnung = string.Empty;
            List<Annahmestelle> annahmestellen = FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Where(annahmestelle => string.Compare(empfaengerId, annahmestelle.Id, StringComparison.OrdinalIgnoreCase) == 0)
                                                    .ToList();
            if (annahmestellen.Count > 0)
            {
                // Prefers the entry's physical ID and falls back to the logical ID. Example:
                // Institution "X" with physical ID "P1" gives "X (P1)".
                bezeichnung = !string.IsNullOrWhiteSpace(annahmestellen[0].IdPhysikalischerEmpfaenger) ? annahmestellen[0].IdPhysikalischerEmpfaenger : empfaengerId;
                if (!string.IsNullOrWhiteSpace(annahmestellen[0].Institution))
                {
                    bezeichnung = string.Format(DakotaConstant.FormatProvider, "{0} ({1})", annahmestellen[0].Institution, bezeichnung);
                }
            }

            // The preset's physical recipient is used only when no entry was found.
            if (string.IsNullOrWhiteSpace(bezeichnung) && FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                if (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.PhysikalischerEmpfaenger;
                }
            }

            // Reached only when neither the list nor the preset gave a value.
            if (string.IsNullOrWhiteSpace(bezeichnung) && FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger)
            {
                return FunktionenCore.ProgrammArgumente.VerschluesselnFuerId;
            }

            return bezeichnung;
        }

        /// <summary>
        /// Only a blank sequence number gives way to the preset. A non-blank value is always parsed
        /// and formatted, even when a preset exists.
        /// </summary>
        private string ErmittleDateifolgeNummer(string dateifolgeNummer)
        {
            if (string.IsNullOrWhiteSpace(dateifolgeNummer) && FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                if (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.DateifolgeNummer;
                }
            }

            // Text that is not a number leaves fileNumber at 0, so for example "AB" is formatted
            // as 0.
            int.TryParse(dateifolgeNummer, out int fileNumber);
            return FileNumber.FormatValue(fileNumber);
        }


        /// <summary>
        /// ermittelt die VerfahrensKennung 
        /// </summary>
        /// <param name="dateiName">Dateiname</param>
        /// <param name="dakotaVariante">die Dakotavariante</param>
        /// <returns>VerfahrensKennung</returns>
        public string ErmittleVerfahrensKennung(string dateiName, Variante.DakotaVariante dakotaVariante)
        {
            // The configured lookup always runs, but its result is used only when no preset takes
            // over.
            string verfahrensKennung = FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.ErmittleVerfahrensKennung(dateiName, dakotaVariante);
            if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                if (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.VerfahrenKennung;
                }
            }

            return verfahrensKennung;
        }

        /// <summary>
        /// ermittelt die Auftragssatz-Version
        /// </summary>
        /// <returns>die Version</returns>
        private static string ErmittleVersion()
        {
            if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                if (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.Version;
                }
            }

            // The version is "01" when no preset applies.
            return "01";
        }

        /// <summary>
        /// ermittelt die TransferNummer 
        /// </summary>
        /// <param name="dateiname">Dateiname</param>
        /// <returns>TransferNummer</returns>
        public string ErmittleTransferNummer(string dateiname)
        {
            // The preset transfer number wins over anything taken from the file name.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                if (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.TransferNummer;
                }
            }

            // Takes the last three characters when they parse as an integer. Example: "EDIAB123"
            // gives "123", while "EDIAB12X" and names shorter than three characters give "000".
            if (!string.IsNullOrWhiteSpace(dateiname) && dateiname.Length >= 3)
            {
                if (int.TryParse(dateiname.Substring(dateiname.Length-3), out int intValue))
                {
                    return dateiname.Substring(dateiname.Length-3);
                }
            }

            // Default transfer number when the name provides none.
            return "000";
        }

        /// <summary>
        /// ermittelt den Zeichensatz
        /// </summary>
        /// <returns>der Zeichensatz</returns>
        public string ErmittleZeichensatz()
        {
            // Uses the preset charset only when all file identifiers are allowed and a preset
            // exists. Otherwise the configured charset for order record files applies.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen && (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null))
            {
                return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.Zeichensatz;
            }

            return FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeichensatzAuftragssatzdatei;
        }

        /// <summary>
        /// ermittelt die Datenkompression
        /// </summary>
        /// <returns>die Datenkomprimierung</returns>
        public string ErmittleKomprimierung()
        {
            // Uses the preset compression value under the same two conditions, otherwise "00".
            if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen && (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null))
            {
                return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.Komprimierung;
            }

            return "00";
        }


        /// <summary>
        /// ermittelt den die Empfängerphysikalische Adresse
        /// </summary>
        /// <returns>die Empfängerphysikalische Adresse</returns>
        private static string ErmittleDateinamePhysikalischOderEmail()
        {
            // With a preset, its physical file name is used. Otherwise the email address of the
            // active certificate is returned, which therefore has to be set.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                if (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.PhysikalischerDateiname;
                }
            }

            // muss von Dakota und DakotaPlus gesetzt sein
            return FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse;
        }

        /// <summary>
        /// ermittelt die Datei-Bezeichnung
        /// </summary>
        /// <returns>die Parameter /DATEIBEZ=</returns>
        private static string ErmittleDateiBezeichnung()
        {
            // Only a preset supplies a file description, and without one the value is empty.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                if (FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    return FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.DateiBezeichnunng;
                }
            }
            return string.Empty;
        }


        /// <summary>
        /// ermittelt die Übertragungsart
        /// </summary>
        /// <param name="verfahrensKennung">Verfahrenskennung</param>
        /// <param name="empfaenger">Empfänger</param>
        /// <param name="krankenkasse">krankenkasse</param>
        /// <returns>TransmissionType</returns>
        public static UebertragungCore.TransmissionType GetTransferType(string verfahrensKennung, string empfaenger, string krankenkasse)
        {
            string verfahrenskuerzel;
            // Decides by the transmission type configured for the active certificate. The SMTP and
            // MAPI types first check for synchronous and Extra delivery, while the directory type
            // does not.
            switch (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.UebertragungsArt)
            {
                case UebertragungCore.TransmissionType.Smtp:
                case UebertragungCore.TransmissionType.Mapi:
                case UebertragungCore.TransmissionType.SmtpUndMapi:
                    {
                        // The process short code is characters 2 to 4 of the process key when the
                        // key is longer than 3 characters. Example: "EDIAB" gives "DIA". A shorter
                        // non-blank key is used whole, and a blank key gives an empty code.
                        verfahrenskuerzel = string.Empty;
                        if (!string.IsNullOrWhiteSpace(verfahrensKennung) && verfahrensKennung.Length > 3)
                        {
                            verfahrenskuerzel = verfahrensKennung.Substring(1, 3);
                        } 
                        else if (!string.IsNullOrWhiteSpace(verfahrensKennung))
                        {
                            verfahrenskuerzel = verfahrensKennung;
                        }

                        // Synchronous sending is checked before Extra, so a code allowed for both
                        // goes to the synchronous server.
                        if (FunktionenCore.KonfigurationGesamt.Synchron.SendSynchron(verfahrenskuerzel, krankenkasse))
                        {
                            // Da der DakotaServer mit dem KSP zusammenarbeitet ist hier TransmissionType.SynchronerServer vorzugeben
                            // Und die Usersession muss beendet werden und das Session-File gelöscht werden (sonst "KSP geht nicht weg - nach 30s Fehlermeldung")
                            return UebertragungCore.TransmissionType.SynchronerServer;
                        }

                        if (FunktionenCore.KonfigurationGesamt.Extra.SendenViaExtra(verfahrenskuerzel, empfaenger))
                        {
                            return UebertragungCore.TransmissionType.Extra;
                        }
#pragma warning disable SA1127
                        // The inner switch reads the same configured type again. SmtpUndMapi falls
                        // to the default branch, which prefers SMTP, then MAPI, then directory
                        // output, depending on which settings exist.
                        switch (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.UebertragungsArt)
                        {
                            case UebertragungCore.TransmissionType.Smtp:
                                // If the configured channel has no settings, the result is Nichts.
                                // There is no fallback to another channel here.
                                if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.SmtpEinstellungen == null)
                                {
                                    return UebertragungCore.TransmissionType.Nichts;
                                }
                                return UebertragungCore.TransmissionType.Smtp;
                            case UebertragungCore.TransmissionType.Mapi:
                                if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.MapiEinstellungen == null)
                                {
                                    return UebertragungCore.TransmissionType.Nichts;
                                }
                                return UebertragungCore.TransmissionType.Mapi;
                            default:
                                if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.SmtpEinstellungen != null)
                                {
                                    return UebertragungCore.TransmissionType.Smtp;
                                }

                                if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.MapiEinstellungen != null)
                                {
                                    return UebertragungCore.TransmissionType.Mapi;
                                }

                                if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen != null)
                                {
                                    return UebertragungCore.TransmissionType.Verzeichnis;
                                }

                                return UebertragungCore.TransmissionType.Nichts;
                        }
#pragma warning restore SA1127
                    }

                // Directory output is used only when its settings exist.
                case UebertragungCore.TransmissionType.Verzeichnis:
                    {
                        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen == null)
                        {
                            return UebertragungCore.TransmissionType.Nichts;
                        }

                        return UebertragungCore.TransmissionType.Verzeichnis;
                    }
                // Any other configured type means no transmission.
                default:
                    return UebertragungCore.TransmissionType.Nichts;
            }
        }

        /// <summary>
        /// ermittelt eine alternative Übertragungsart (dann, wenn die zugewiesene nicht zum Zug kam)
        /// </summary>
        /// <param name="datei">zu versendenden Datei</param>
        /// <param name="verfahrensKennung">Verfahrenskennung</param>
        /// <param name="empfaenger">Empfänger</param>
        /// <returns>TransmissionType</returns>
        public UebertragungCore.TransmissionType ErmittleAlternativeUebertragungsArt(GefundeneDatei datei, string verfahrensKennung, string empfaenger)
        {
            // Unlike GetTransferType, a process key of 3 characters or fewer gives an empty short
            // code here.
            string verfahrensKuerzel = string.Empty;
            if (!string.IsNullOrWhiteSpace(verfahrensKennung) && verfahrensKennung.Length > 3)
            {
                verfahrensKuerzel = verfahrensKennung.Substring(1, 3);
            }

            // The fallback depends on the transmission type that was assigned to the file before.
            switch (datei.UebertragungsArt)
            {
                // If synchronous sending was assigned and is allowed for this code and the file's
                // synchronous recipient, the fallback is Extra.
                case UebertragungCore.TransmissionType.SynchronerServer:
                    if (FunktionenCore.KonfigurationGesamt.Synchron.SendSynchron(verfahrensKuerzel, datei.EmpfaengerSynchron))
                    {
                        return UebertragungCore.TransmissionType.Extra;
                    }
                    // Otherwise there is no fallback for synchronous sending.
                    break;
                case UebertragungCore.TransmissionType.SmtpUndMapi:
                case UebertragungCore.TransmissionType.Extra:
                    // wenn ein Extra-Server angebunden werden kann, dann ist es aufgrund vorhergehende Prüfungen sicher, dass per Smtp- oder Mapi versendet werden darf
                    bool extraAngegebenAberFalsch = false;
                    // Checks whether the Extra server chosen for this code and recipient is listed
                    // in the configured Extra servers. If it is, email is allowed as a fallback as
                    // soon as SMTP or MAPI settings exist.
                    if (FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer.Any(extraServerEintrag => extraServerEintrag.ExtraServer == FunktionenCore.KonfigurationGesamt.Extra.ExtraServer(verfahrensKuerzel, empfaenger)))
                    {
                        extraAngegebenAberFalsch = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.SmtpEinstellungen != null || FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.MapiEinstellungen != null;
                    }

                    // Email is used when the program arguments ask for it after an Extra failure,
                    // or when the check above allows it. Both operands are always evaluated
                    // because of the single "|". SMTP is preferred over MAPI.
                    if (FunktionenCore.ProgrammArgumente.SendePerEmailWennExtraFehlschlaegt | extraAngegebenAberFalsch)
                    {
                        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.SmtpEinstellungen != null)
                        {
                            return UebertragungCore.TransmissionType.Smtp;
                        }

                        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.MapiEinstellungen != null)
                        {
                            return UebertragungCore.TransmissionType.Mapi;
                        }
                    }
                    // Nichts when email is not allowed or no email settings exist.
                    return UebertragungCore.TransmissionType.Nichts;
            }

            // SMTP, MAPI, directory and all other types have no fallback.
            return UebertragungCore.TransmissionType.Nichts;
        }


        /// <summary>
        /// Checks that a status request names a server and process allowed by the Extra
        /// configuration. On failure err gets a message for the user.
        /// </summary>
        private bool DakotaStausabfrageGueltig(DakotaXml.Statusabfrage dakotaStatusabfrage, out string err)
        {
            err = string.Empty;

            // A request is valid when an Extra process exists whose external server short code
            // matches the request's server, or the server is "*". In addition, the process must be
            // "E*" or "T*", the acceptance point "*", or StatusabfrageViaExtra must approve the
            // server, acceptance point and process without its first character. With "*" as
            // server, every configured process qualifies.
            if (FunktionenCore.KonfigurationGesamt.Extra.Verfahren.Where(extraVerfahren => string.Compare(dakotaStatusabfrage.Server, DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraVerfahren.ExtraServer), StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(dakotaStatusabfrage.Server, "*", StringComparison.OrdinalIgnoreCase) == 0)
                                                        .Any(extraVerfahren => string.Compare(dakotaStatusabfrage.Verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0
                                                                    || string.Compare(dakotaStatusabfrage.Verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0
                                                                    || string.Compare(dakotaStatusabfrage.Datenannahmestelle, "*", StringComparison.OrdinalIgnoreCase) == 0
                                                                    || FunktionenCore.KonfigurationGesamt.Extra.StatusabfrageViaExtra(extraVerfahren.ExtraServer, dakotaStatusabfrage.Datenannahmestelle, dakotaStatusabfrage.Verfahren.Substring(1))))
            {
                return true;
            }

            // Any other combination is rejected with a fixed message telling the user to contact
            // their software vendor.
            err = "Die in der Statusabfrage angegebenen Werte sind keine zulässigen Werte! Bitte wenden Sie sich an Ihr Softwarehaus!";
            return false;
        }
    }
}
