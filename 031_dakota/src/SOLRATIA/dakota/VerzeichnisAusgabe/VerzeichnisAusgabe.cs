namespace SOLRATIA.dakota.VerzeichnisAusgabe
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using SOLRATIA.dakota.Datentypen.Enumeration;
    using SOLRATIA.dakota.SolratiaFunctions;

    /// <summary>
    /// Runs one copy job described by Einstellungen and Kommunikation. Each step reports its
    /// problem through an out message, and the first failing step ends the run.
    /// </summary>
    public class VerzeichnisAusgabe
    {

        /// <summary>
        /// Standard-Konstruktor.
        /// Initialisiert die Einstellungen und die Kommunikation
        /// </summary>
        public VerzeichnisAusgabe()
        {
            // Both objects are created here so the checks can read their properties without null
            // tests. Callers may still replace them through the setters.
            Einstellungen = new VerzeichnisEinstellungen();
            // Dateien starts as an empty list, so an unconfigured instance fails validation with a
            // message instead of an exception.
            Kommunikation = new VerzeichnisKommunikation()
            {
                Dateien = new List<string>()
            };
        }

        /// <summary>
        /// Enthält die Einstellungen für das Kopieren von Dateien in das Zielverzeichnis
        /// </summary>
        public VerzeichnisEinstellungen Einstellungen { get; set; }

        /// <summary>
        /// Enthält die zu übertragenden Datei(en) und zusätzliche Informationen dafür
        /// </summary>
        public VerzeichnisKommunikation Kommunikation { get; set; }



        /// <summary>
        /// Prüft/erstellt die Verzeichnisstruktur des Ausgabeverzeichnisses und kopiert anschließend die eingestellten Dateien in das Unterverzeichnis
        /// </summary>
        /// <param name="ueberschreiben">Bestimmt, ob vorhandene Dateien an der Zielposition überschrieben werden können</param>
        /// <param name="err">Enthält die Fehlermeldung, falls eine auftritt</param>
        /// <returns>ein Wert vom Typ KopierErgebnis lt. der aktuellen Einstellungen</returns>
        public KopierErgebnis KopiereDatei(bool ueberschreiben, out string err)
        {

            // Gültigkeit der Parameter prüfen
            if (!ParameterGueltig(out err))
            {
                // Validation can already have created the output folder and the subfolder before
                // it fails on a later check.
                return KopierErgebnis.Fehlgeschlagen;
            }

            // Prüfen, ob die Zieldatei(en) vorhandenen ist/sind
            KopierErgebnis kopierErgebnis = ZielDateienVorhanden(out err);
            // DateiExistiertNicht has no case of its own and falls through to the copy step.
            switch (kopierErgebnis)
            {
                case KopierErgebnis.DateiExistiert:
                    // wenn die Datei(en) vohanden ist/sind und überschreiben wurde nicht angegeben
                    if (!ueberschreiben)
                    {
                        // The result is DateiExistiert and err names the first target file found, so
                        // nothing is copied and no information file is written.
                        return kopierErgebnis;
                    }

                    // When overwriting is allowed, every file is copied again and the information
                    // file is rewritten.
                    break;
                case KopierErgebnis.Fehlgeschlagen:
                    return kopierErgebnis;
            }

            // Datei(en) kopieren
            if (!DateienInZielverzeichnisKopieren(ueberschreiben, out err))
            {
                return KopierErgebnis.Fehlgeschlagen;
            }

            // Informationsdatei erstellen und kopieren
            if (!InformationsdateiErzeugenUndInZielverzeichnisKopieren(out err))
            {
                return KopierErgebnis.Fehlgeschlagen;
            }

            // Wenn kein Fehler aufgetreten ist, ist das Ergebnis des Kopiervorgangs in Ordnung
            return KopierErgebnis.Kopiert;
        }



        /// <summary>
        /// Kopiert die Datei(en) in das Zielverzeichnis
        /// </summary>
        /// <param name="ueberschreiben">Bestimmt, ob vorhandene Dateien an der Zielposition überschrieben werden können</param>
        /// <param name="err">Out-Parameter für den Fehler im Fehlerfall</param>
        /// <returns>True, wenn das Kopieren erfolgreich war, false im Fehlerfall</returns>
        private bool DateienInZielverzeichnisKopieren(bool ueberschreiben, out string err)
        {
            // Files are copied one at a time in list order. When a later file fails, the earlier
            // copies stay in the target folder.
            err = string.Empty;
            string zielVerzeichnis;
            try
            {
                // If UnterVerzeichnis is a rooted path, Path.Combine returns it alone and the
                // output folder is ignored.
                zielVerzeichnis = Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis);
                // CreateDirectory does nothing when the folder already exists, so repeating the
                // call after validation costs nothing.
                Directory.CreateDirectory(zielVerzeichnis);
            }
            catch (System.Exception e)
            {
                err = "Das Ausgabeverzeichnis oder Unterverzeichnis ist ungültig: " + e.Message;
                return false;
            }

            foreach (string item in Kommunikation.Dateien)
            {
                string dateiname;
                try
                {
                    // Only the file name is kept. Sources such as "a\x.txt" and "b\x.txt" both map
                    // to the target "x.txt".
                    dateiname = Path.GetFileName(item);
                }
                catch (System.Exception e)
                {
                    err = "Der Name der Datei \"" + item + "\" kann nicht ermittelt werden: " + e.Message;
                    return false;
                }

                if (string.IsNullOrWhiteSpace(dateiname))
                {
                    err = "Der Name der Datei \"" + item + "\" ist leer!";
                    return false;
                }

                string zieldatei = Path.Combine(zielVerzeichnis, dateiname);
                // With two sources of the same name and no overwriting, the second one fails here
                // because the first was just copied.
                if (File.Exists(zieldatei) && !ueberschreiben)
                {
                    err = "Die Datei \"" + zieldatei + "\" existiert bereits!";
                    return false;
                }

                try
                {
                    // The overwrite flag is passed on as well. A target that appears after the
                    // check above then makes the copy throw instead of being replaced.
                    File.Copy(item, zieldatei, ueberschreiben);
                }
                catch (System.Exception e)
                {
                    err = $"Die Datei \"{item}\" kann nicht nach \"{zieldatei}\" kopiert werden: {e.Message}";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Erstellt die Informationsdatei für die Übertragung in das Zielverzeichnis
        /// </summary>
        /// <param name="err">Out-Parameter für den Fehler im Fehlerfall</param>
        /// <returns>True, wenn das Erstellen und Kopieren erfolgreich war, false im Fehlerfall</returns>
        private bool InformationsdateiErzeugenUndInZielverzeichnisKopieren(out string err)
        {
            err = string.Empty;
            string zielVerzeichnis;
            try
            {
                zielVerzeichnis = Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis);
            }
            catch (System.Exception e)
            {
                err = "Das Ausgabeverzeichnis oder das Unterverzeichnis enthält einen ungültigen Wert: " + e.Message;
                return false;
            }
            // The name was checked by IsPathValid and may not equal the name of any source file,
            // so this file cannot replace a copied file.
            string zielinformationsDatei = Path.Combine(zielVerzeichnis, Kommunikation.InformationsDatei);

            if (File.Exists(zielinformationsDatei))
            {
                try
                {
                    // An existing information file is removed first, so its old content never
                    // survives, even when it was longer than the new text.
                    File.Delete(zielinformationsDatei);
                }
                catch (System.Exception e)
                {
                    err = "Die Datei \"" + zielinformationsDatei + "\" kann nicht gelöscht werden: " + e.Message;
                    return false;
                }
            }

            StreamWriter? w = null;
            try
            {
                // StreamWriter writes UTF-8 by default, and WriteLine adds a line break after the
                // text.
                w = new StreamWriter(zielinformationsDatei);
                w.WriteLine(Kommunikation.InformationsText);
            }
            catch (System.Exception e)
            {
                err = "Die Datei \"" + zielinformationsDatei + "\" kann nicht geschrieben werden: " + e.Message;
                return false;
            }
            finally
            {
                // Closing in finally releases the file handle even when the write fails.
                if (w != null)
                {
                    w.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Überprüft und korrigiert, falls möglich, die zur Verfügung gestellten Parameter
        /// </summary>
        /// <param name="err">Enthält die Fehlermeldung, falls Parameter ungültig sind</param>
        /// <returns>true, wenn die Parameter in Ordnung sind</returns>
        private bool ParameterGueltig(out string err)
        {
            // The checks run in order, and the first one that fails sets err and returns false.
            // The folder checks also create missing folders as a side effect.
            err = string.Empty;
            // Prüfung des Ausgabeverzeichnisses
            if (string.IsNullOrWhiteSpace(Einstellungen.AusgabeVerzeichnis))
            {
                err = "Das Ausgabeverzeichnis wurde nicht angegeben!";
                return false;
            }

            if (!Directory.Exists(Einstellungen.AusgabeVerzeichnis))
            {
                // Das Verzeichnis existiert nicht, so wird dann versucht das Verzeichnis anzulegen
                try
                {
                    Directory.CreateDirectory(Einstellungen.AusgabeVerzeichnis);
                }
                catch (System.Exception e)
                {
                    err = "Das Ausgabeverzeichnis \"" + Einstellungen.AusgabeVerzeichnis + "\" kann nicht erstellt werden: " + e.Message;
                    return false;
                }
            }
            // Prüfung des Unterverzeichnisses zur Bearbeitung
            if (string.IsNullOrWhiteSpace(Kommunikation.UnterVerzeichnis))
            {
                err = "Das Unterverzeichnis wurde nicht angegeben!";
                return false;
            }
            // This check combines the two paths itself, so a rooted UnterVerzeichnis is checked
            // and created on its own.
            if (!Directory.Exists(Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis)))
            {
                // Das Verzeichnis existiert nicht, so wird dann versucht das Verzeichnis anzulegen
                try
                {
                    Directory.CreateDirectory(Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis));
                }
                catch (System.Exception e)
                {
                    err = "Das Unterverzeichnis \"" + Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis) + "\" kann nicht erstellt werden: " + e.Message;
                    return false;
                }
            }
            // Prüfung der Eingabedatei
            if (Kommunikation.Dateien.Count == 0)
            {
                err = "Die zu kopierende(n) Datei(en) wurde(n) nicht angegeben!";
                return false;
            }
            foreach (string item in Kommunikation.Dateien)
            {
                // File.Exists also returns false when access is denied, so the message covers both
                // cases.
                if (!File.Exists(item))
                {
                    err = "Die Datei \"" + item + "\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
                    return false;
                }
            }
            // Prüfung der Daten für die Datei an das Zielverzeichnis
            if (string.IsNullOrWhiteSpace(Kommunikation.InformationsText))
            {
                err = "Der Text für die Informationsdatei wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(Kommunikation.InformationsDatei))
            {
                err = "Der Name der  wurde nicht angegeben!";
                return false;
            }
            // The name is only checked for validity. It may still contain folder parts, which
            // Path.Combine then places below the subfolder.
            if (!SolratiaFunctions.IsPathValid(Kommunikation.InformationsDatei))
            {
                err = "Der Name der Informationsdatei ist ungültig!";
                return false;
            }

            // The comparison ignores case, so "Info.txt" matches the source "C:\in\info.TXT" and
            // is rejected.
            if (Kommunikation.Dateien
                .Select(Path.GetFileName)
                .Any(file => string.Equals(file, Kommunikation.InformationsDatei, System.StringComparison.OrdinalIgnoreCase)))
            {
                err = "Der Name der Informationsdatei darf nicht wie eine Quelldatei benannt werden!";
                return false;
            }


            return true;
        }

        /// <summary>
        /// überprüft ob die Datei(en) im Zielverzeichnis bereits vorhanden ist/sind
        /// </summary>
        /// <param name="err">Enthält die Meldung, falls eine Datei vorhanden ist oder ein Fehler auftritt</param>
        /// <returns>Kopiererbenis vom Typ: "DateiExistiert", "DateiExistiertNicht" oder "Fehlgeschlagen"</returns>
        private KopierErgebnis ZielDateienVorhanden(out string err)
        {
            err = string.Empty;
            // The target folder is the same for every file, but it is still built inside the loop.
            foreach (string itemDatei in Kommunikation.Dateien)
            {
                string zielVerzeichnis;
                try
                {
                    zielVerzeichnis = Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis);
                }
                catch (System.Exception e)
                {
                    err = "Das Ausgabeverzeichnis oder das Unterverzeichnis enthält einen ungültigen Wert: " + e.Message;
                    return KopierErgebnis.Fehlgeschlagen;
                }

                string zieldatei;
                try
                {
                    zieldatei = Path.GetFileName(itemDatei);
                }
                catch (System.Exception e)
                {
                    err = "Der Name der Datei \"" + itemDatei + "\" kann nicht ermittelt werden: " + e.Message;
                    return KopierErgebnis.Fehlgeschlagen;
                }

                if (string.IsNullOrWhiteSpace(zieldatei))
                {
                    err = "Der Name der Datei \"" + itemDatei + "\" ist leer!";
                    return KopierErgebnis.Fehlgeschlagen;
                }

                zieldatei = Path.Combine(zielVerzeichnis, zieldatei);
                if (File.Exists(zieldatei))
                {
                    err = "Die Datei \"" + zieldatei + "\" existiert!";
                    // The search stops at the first existing file. DateiExistiert therefore means at
                    // least one target exists, not all of them.
                    return KopierErgebnis.DateiExistiert;
                }
            }

            // DateiExistiertNicht is returned only when none of the target files exists, and also when
            // the list is empty.
            return KopierErgebnis.DateiExistiertNicht;
        }
    }
}
