/*
 * Copies a list of source files into a subfolder of an output directory and then writes a text
 * file with given content next to them, reporting the outcome as a KopierErgebnis plus a message
 * in err. Callers fill the Einstellungen and Kommunikation objects first and then call
 * KopiereDatei, which runs four steps in a fixed order. The steps are validation (which also
 * creates missing directories), a check for targets that already exist, the copy loop and writing
 * the text file. Every step builds the same target folder from AusgabeVerzeichnis and
 * UnterVerzeichnis, and the first failing step ends the run with its message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solratia.dakota.Enumeration;

namespace Solratia.dakota
{
    /// <summary>
    /// Klasse enthält die Umsetzung für die Verzeichnisausgabe
    /// </summary>
    public class VerzeichnisAusgabe
    {
        /// <summary>
        /// Holds only the output root folder; MemberwiseClone yields a new object with the same
        /// string reference, which is enough because strings are immutable.
        /// </summary>
        [Serializable]
        public class VerzeichnisEinstellungen : ICloneable
        {
            /// <summary>
            /// Pad des Ausgabeverzeichnis
            /// </summary>
            public string AusgabeVerzeichnis { get; set; }

            /// <summary>
            /// Clonen der Daten
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }
        }

        [Serializable]
        public class VerzeichnisKommunikation : ICloneable
        {
            /// <summary>
            /// Name des Unterverzeichnisses
            /// </summary>
            public string UnterVerzeichnis { get; set; }
            /// <summary>
            /// Dateinamen der Quelldateien
            /// </summary>
            public List<string> Dateien { get; set; }
            /// <summary>
            /// Text der in die Informationsdatei geschrieben wird
            /// </summary>
            public string InformationsText { get; set; }
            /// <summary>
            /// Name der Informationsdatei
            /// </summary>
            public string InformationsDatei { get; set; }

            /// <summary>
            /// Clonen der Daten
            /// </summary>
            public object Clone()
            {
                // This is a shallow copy, so the clone and the original share the same Dateien
                // list instance; adding a file to one list shows up in the other.
                return this.MemberwiseClone();
            }
        }

        /// <summary>
        /// Einstellungen
        /// </summary>
        public VerzeichnisEinstellungen Einstellungen { get; set; }

        /// <summary>
        /// Parameter
        /// </summary>
        public VerzeichnisKommunikation Kommunikation { get; set; }

        /// <summary>
        /// Ctor
        /// </summary>
        public VerzeichnisAusgabe()
        {
            // Einstellungen
            this.Einstellungen = new VerzeichnisEinstellungen();

            // Kommunikation
            this.Kommunikation = new VerzeichnisKommunikation() { Dateien = new List<string>() };
        }

        /// <summary>
        /// Kopiert 1..n Quelldateien in das Zielverzeichnis und erstellt zusaetzlich eine Informationsdatei
        /// </summary>
        /// <param name="ueberschreiben">Überschreiben</param>
        /// <param name="err">Evtl. enthaltene Fehlermeldungen</param>
        /// <returns>KopierErgebnis</returns>
        public KopierErgebnis KopiereDatei(bool ueberschreiben, out string err)
        {
            // Validation is not free of side effects: it may already create the output folder and
            // the subfolder before any file is checked.
            if (!this.ParameterGueltig(out err))
            {
                return KopierErgebnis.Fehler;
            }

            // Pruefen ob die Zieldateien bereits vorhanden sind
            KopierErgebnis zielDateienErgebnis = this.ZielDateienVorhanden(out err);

            // ZielDateienVorhanden returns only Fehler, VorhandenUndNichtKopiert or NichtKopiert,
            // so after this check one of the last two remains.
            if (zielDateienErgebnis == KopierErgebnis.Fehler)
            {
                return KopierErgebnis.Fehler;
            }

            // VorhandenUndNichtKopiert means at least one target file already exists; err then
            // names the first one found.
            if (zielDateienErgebnis == KopierErgebnis.VorhandenUndNichtKopiert)
            {
                // nur wenn die Dateien ueberschrieben werden sollen, kopieren
                if (!ueberschreiben)
                {
                    // Nothing has been copied at this point, and err still carries the message
                    // naming the existing file, although the result is not Fehler.
                    return zielDateienErgebnis;
                }
            }

            // If ueberschreiben is false here, no target existed at check time, but the copy loop
            // checks again per file because earlier copies in the same run can create a clash.
            if (!this.DateienInZielverzeichnisKopieren(ueberschreiben, out err))
            {
                return KopierErgebnis.Fehler;
            }

            // The text file is written only after every copy succeeded; if a copy fails midway,
            // files copied before it stay in the target folder.
            if (!this.InformationsdateiErzeugenUndInZielverzeichnisKopieren(out err))
            {
                return KopierErgebnis.Fehler;
            }

            // Kopiert is returned only when both the copy loop and the text file step returned
            // true.
            return KopierErgebnis.Kopiert;
        }

        #region private member
        /// <summary>
        /// Kopiert die Dateien in das Zielverzeichnis
        /// </summary>
        /// <param name="ueberschreiben">Überschreiben</param>
        /// <param name="err">Evtl. enthaltene Fehlermeldungen</param>
        /// <returns>ein Wert der angibt ob die Kopieraktion erfolgreich war</returns>
        private bool DateienInZielverzeichnisKopieren(bool ueberschreiben, out string err)
        {
            // Starts empty so a successful run hands an empty message back to KopiereDatei.
            err = string.Empty;

            foreach (var quellDatei in this.Kommunikation.Dateien)
            {
                string zielVerzeichnisMitUnterverzeichnis;
                string zielDatei;

                // Zielverzeichnis zusammensetzen
                try
                {
                    // The same combined folder is rebuilt on every pass; the result does not
                    // depend on the loop variable.
                    zielVerzeichnisMitUnterverzeichnis = Path.Combine(this.Einstellungen.AusgabeVerzeichnis, this.Kommunikation.UnterVerzeichnis);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Das Ausgabeverzeichnis oder das Unterverzeichnis enthält einen ungültigen Wert: {0}", ex.Message);
                    return false;
                }


                // Dateiname vom Quellpfad abholen
                try
                {
                    // GetFileName keeps only the part after the last separator, so a path ending
                    // in a separator such as "C:\daten\" gives an empty name, which the check
                    // below rejects.
                    zielDatei = Path.GetFileName(quellDatei);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Name der Datei \"{0}\" kann nicht ermittelt werden: {1}", quellDatei, ex.Message);
                    return false;
                }

                // Name vorhanden?
                if (string.IsNullOrWhiteSpace(zielDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Name der Datei \"{0}\" ist leer!", quellDatei);
                    return false;
                }

                // Dateinamen der ZielDatei zusammensetzen
                zielDatei = Path.Combine(zielVerzeichnisMitUnterverzeichnis, zielDatei);

                // existiert die Datei
                if (File.Exists(zielDatei) & !ueberschreiben)
                {
                    // Reached only without overwrite. For example, sources "a\x.txt" and "b\x.txt"
                    // both map to the target name x.txt; the first copy succeeds and the second
                    // stops here, because the first copy now exists.
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert!", zielDatei);
                    return false;
                }

                // Datei kopieren
                try
                {
                    // Overwrite is always passed as true to File.Copy, because the decision about
                    // existing files was already made by the check above.
                    File.Copy(quellDatei, zielDatei, true);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden: {2}", quellDatei, zielDatei, ex.Message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Informationsdatei erzeugen
        /// </summary>
        /// <param name="err">Evtl. enthaltene Fehlermeldungen</param>
        /// <returns>ein Wert der angibt ob die Erzeugung erfolgreich war</returns>
        private bool InformationsdateiErzeugenUndInZielverzeichnisKopieren(out string err)
        {
            // The target folder is derived here in the same way as in the copy loop, so the text
            // file lands beside the copied files.
            err = string.Empty;

            // Zielverzeichnis zusammensetzen
            string zielVerzeichnisMitUnterverzeichnis;
            try
            {
                // No existence check is done for the folder here, because ParameterGueltig has
                // already created it if it was missing.
                zielVerzeichnisMitUnterverzeichnis = Path.Combine(this.Einstellungen.AusgabeVerzeichnis, this.Kommunikation.UnterVerzeichnis);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Ausgabeverzeichnis oder das Unterverzeichnis enthält einen ungültigen Wert: {0}", ex.Message);
                return false;
            }

            // Zielinformationsdatei
            string zielInformationsDatei = Path.Combine(zielVerzeichnisMitUnterverzeichnis, this.Kommunikation.InformationsDatei);

            // existiert die InformationsDatei
            if (File.Exists(zielInformationsDatei))
            {
                // dann wird sie geloescht
                try
                {
                    // An existing text file with this name is removed first, so the file ends up
                    // holding only the new text.
                    File.Delete(zielInformationsDatei);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden: {1}", zielInformationsDatei, ex.Message);
                    return false;
                }
            }

            // Informationsdatei schreiben
            StreamWriter sw = null;
            try
            {
                // The StreamWriter(string) constructor creates the file and writes UTF-8 text by
                // default; WriteLine adds a line break after the text.
                sw = new StreamWriter(zielInformationsDatei);
                sw.WriteLine(this.Kommunikation.InformationsText);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht geschrieben werden: {1}", zielInformationsDatei, ex.Message);
                return false;
            }
            finally
            {
                if (sw != null)
                {
                    // Close in finally releases the file handle even when WriteLine throws, so a
                    // failed write does not leave the file locked.
                    sw.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Prüft ob die Parameter korrekt sind
        /// </summary>
        /// <param name="err">Enthält evtl Fehlermeldung</param>
        /// <returns>ein wert der angibt ob die Parameter ok sind</returns>
        private bool ParameterGueltig(out string err)
        {
            // The checks run in a fixed order, and each failure returns immediately with a message
            // in err; a later failure leaves any directories already created in place.
            err = string.Empty;

            // AusgabeVerzeichnis vorhanden?
            if (string.IsNullOrWhiteSpace(this.Einstellungen.AusgabeVerzeichnis))
            {
                err = "Das Ausgabeverzeichnis wurde nicht angegeben!";
                return false;
            }

            // existiert das Verzeichnis?
            if (!Directory.Exists(this.Einstellungen.AusgabeVerzeichnis))
            {
                // nein, muss angelegt werden
                if (!Helper.CreateDirectory(this.Einstellungen.AusgabeVerzeichnis, out err))
                {
                    // Helper.CreateDirectory fills err itself, so its message is passed on
                    // unchanged.
                    return false;
                }
            }

            // UnterVerzeichnis vorhanden?
            if (string.IsNullOrWhiteSpace(this.Kommunikation.UnterVerzeichnis))
            {
                err = "Das Unterverzeichnis wurde nicht angegeben!";
                // The subfolder is only checked for content, after the output folder may already
                // have been created.
                return false;
            }

            // existiert der Unterverzeichnis
            if (!Directory.Exists(Path.Combine(this.Einstellungen.AusgabeVerzeichnis, this.Kommunikation.UnterVerzeichnis)))
            {
                // nein, muss angelegt werden
                if (!Helper.CreateDirectory(Path.Combine(this.Einstellungen.AusgabeVerzeichnis, this.Kommunikation.UnterVerzeichnis), out err))
                {
                    // The subfolder is created below the output root, so later steps can write
                    // into it without their own existence checks.
                    return false;
                }
            }

            // Dateien vorhanden?
            if (this.Kommunikation.Dateien.Count < 1)
            {
                // The constructor sets an empty list; if a caller replaces Dateien with null,
                // Count throws a NullReferenceException instead of producing a message.
                err = "Die zu kopierende(n) Datei(en) wurde(n) nicht angegeben!";
                return false;
            }

            // Datei(en) vorhanden?
            foreach (var file in this.Kommunikation.Dateien)
            {
                // existiert die Datei
                if (!File.Exists(file))
                {
                    // File.Exists also returns false when the file cannot be accessed, which is
                    // why the message covers both cases.
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                    return false;
                }
            }

            // wurde Text für die Informationsdatei uebergeben
            if (string.IsNullOrWhiteSpace(this.Kommunikation.InformationsText))
            {
                err = "Der Text für die Informationsdatei wurde nicht angegeben!";
                // A text of only whitespace counts as missing, so the text file never ends up
                // holding only blanks.
                return false;
            }

            // Name für die Informationsdatei wurde uebergeben
            if (string.IsNullOrWhiteSpace(this.Kommunikation.InformationsDatei))
            {
                err = "Der Name der  wurde nicht angegeben!";
                return false;
            }

            // Dateinamen Validierung
            if (!Helper.FileNameValid(this.Kommunikation.InformationsDatei))
            {
                err = "Der Name der Informationsdatei ist ungültig!";
                // Helper.FileNameValid decides what counts as a valid name for the text file.
                return false;
            }

            // ueberpruefen, dass die Informationsdatei anders benannt wurde wie die Quelldateien
            // -> ansonsten wuerde sie die Datei ueberschreiben
            if (this.Kommunikation.Dateien.Select(Path.GetFileName).Any(file => string.Compare(file, this.Kommunikation.InformationsDatei, StringComparison.OrdinalIgnoreCase) == 0))
            {
                // Only file names are compared, ignoring case: a text file named "info.txt" is
                // rejected if a source is "C:\x\INFO.TXT", because it would otherwise overwrite
                // that copied file.
                err = "Der Name der Informationsdatei darf nicht wie eine Quelldatei benannt werden!";
                return false;
            }

            // Reaching this point means both folders exist and every source file was found.
            return true;
        }

        /// <summary>
        /// Prüft ob die Quelldateien bereits im Zielverzeichnis vorhanden sind
        /// </summary>
        /// <param name="err">Evtl. enthaltene Fehlermeldungen</param>
        /// <returns>KopierErgebnis</returns>
        private KopierErgebnis ZielDateienVorhanden(out string err)
        {
            // The loop only reads the file system; it copies nothing and creates no folders.
            err = string.Empty;

            // The loop stops at the first source whose target already exists, so at most one name
            // is reported.
            foreach (var quellDatei in this.Kommunikation.Dateien)
            {
                string zielverzeichnisMitUnterverzeichnis;
                string zielDatei;

                // Zielverzeichnis zusammensetzen
                try
                {
                    zielverzeichnisMitUnterverzeichnis = Path.Combine(this.Einstellungen.AusgabeVerzeichnis, this.Kommunikation.UnterVerzeichnis);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Das Ausgabeverzeichnis oder das Unterverzeichnis enthält einen ungültigen Wert: {0}", ex.Message);
                    return KopierErgebnis.Fehler;
                }

                // Dateiname vom Quellpfad abholen
                try
                {
                    zielDatei = Path.GetFileName(quellDatei);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Name der Datei \"{0}\" kann nicht ermittelt werden: {1}", quellDatei, ex.Message);
                    return KopierErgebnis.Fehler;
                }

                // Name vorhanden?
                if (string.IsNullOrWhiteSpace(zielDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Name der Datei \"{0}\" ist leer!", quellDatei);
                    return KopierErgebnis.Fehler;
                }

                // Dateinamen der ZielDatei zusammensetzen
                zielDatei = Path.Combine(zielverzeichnisMitUnterverzeichnis, zielDatei);

                // existiert die Datei
                if (File.Exists(zielDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert!", zielDatei);
                    // Reports existing targets as a separate result, not as Fehler, so
                    // KopiereDatei can still copy when overwriting is allowed.
                    return KopierErgebnis.VorhandenUndNichtKopiert;
                }
            }

            // NichtKopiert here means no target file existed yet, so KopiereDatei goes on to copy.
            return KopierErgebnis.NichtKopiert;
        }


        #endregion

    }
}
