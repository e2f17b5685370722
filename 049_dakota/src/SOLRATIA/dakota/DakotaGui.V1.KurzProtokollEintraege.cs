using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using C1.Win.C1Ribbon;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;

namespace Solratia.dakota
{
    public partial class DakotaGui
    {
        /// <summary>
        /// Die Klasse <c>KurzProtokoll</c> stellt das Kurzprotokoll formatiert zur Anzeige bereit und kümmert sich um Sortierung, Filterung und Löschung von Protokolleinträgen.
        /// </summary>
        public partial class KurzProtokoll
        {
            /// <summary>
            /// Methode <c>VersendeEintragErneut</c> versendet den zu übergebenen Kurzprotokollereignis mit der zugehörigen Nutzdaten- und Auftragssatzdatei erneut.
            /// </summary>
            /// <param name="owner">Übergebener Eigentümer des Fortschrittbalkens.</param>
            /// <param name="nutzdatenDatei">Übergebene Nutzdaten-/Politikeindatei.</param>
            /// <param name="protokollEintrag">Übergebener KurzProtokollEintrag.</param>
            /// <param name="err">Rückgabeparameter, welcher mögliche Fehlercodes und/oder Fehlermeldungen auflistet.</param>
            /// <returns>Rückgabe, ob ein Kurzprotokollereignis bis hin zur Übertragung zur Annahmestelle erfolgreich durchgelaufen ist.</returns>
            bool VersendeEintragErneut(IWin32Window? owner, string? nutzdatenDatei, Protokoll.ProtokollEintrag? protokollEintrag, out string? err)
            {
                // Prüfen, ob alle notwendigen Eingabedateien vorhanden sind
                string auftragssatzDatei = nutzdatenDatei + ".AUF";

                if (string.IsNullOrWhiteSpace(nutzdatenDatei))
                {
                    err = "Die Nutzdatendatei ist im Protokoll nicht enthalten!";

                    return false;
                }

                if (!File.Exists(nutzdatenDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei \"{0}\" existiert nicht!", nutzdatenDatei);

                    return false;
                }

                if (!File.Exists(auftragssatzDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Auftragssatzdatei \"{0}\" existiert nicht!", nutzdatenDatei);

                    return false;
                }


                // Dateinamen für Ausgabe-, Nutzdaten und Auftragssatzdatei ermitteln
                string dateiName;
                string auftragsSatzDateiName = string.Empty;

                try
                {
                    dateiName = Path.GetFileName(nutzdatenDatei);

                    if (!string.IsNullOrWhiteSpace(dateiName))
                    {
                        // The stored file name is the logged file name with the entry's Guid
                        // inserted before it plus one separator character; removing the Guid and
                        // then the last character yields the name used for sending. Example:
                        // "DATEI_<guid>" becomes "DATEI_" and then "DATEI". If the Guid does not
                        // occur, the last character of the plain name is still cut off, and an
                        // empty name makes Substring throw, which the catch below turns into an
                        // error message.
                        dateiName = dateiName.Replace(protokollEintrag.Guid, string.Empty);
                        dateiName = dateiName.Substring(0, dateiName.Length - 1);
                        auftragsSatzDateiName = dateiName + ".AUF";
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Nutzdatendatei \"{0}\" kann nicht bestimmt werden! {1}", nutzdatenDatei, ex.Message);

                    return false;
                }

                if (string.IsNullOrWhiteSpace(dateiName))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Nutzdatendatei \"{0}\" ist leer!", nutzdatenDatei);

                    return false;
                }

                var quellPfad = Helper.GetTempDirectory();

                // Everything from here on is staged in a temporary directory; every failure path
                // below deletes it again so that no copies are left behind, and the success path
                // deletes it after the transfer.
                if (!Helper.CreateDirectory(quellPfad, out err))
                {
                    return false;
                }

                try
                {
                    File.Copy(nutzdatenDatei, Path.Combine(quellPfad, dateiName), true);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", nutzdatenDatei, quellPfad, ex.Message);
                    Helper.DeleteDirectory(quellPfad, true);

                    return false;
                }

                // The copied files keep the attributes of the archived originals, so the read-only
                // flag is removed, or the later transfer and directory cleanup could fail on them.
                if (!Helper.LoescheSchreibschutz(Path.Combine(quellPfad, dateiName), out err))
                {
                    Helper.DeleteDirectory(quellPfad, true);
                    return false;
                }

                try
                {
                    File.Copy(auftragssatzDatei, Path.Combine(quellPfad, auftragsSatzDateiName), true);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Auftragssatzdatei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", nutzdatenDatei, quellPfad, ex.Message);
                    Helper.DeleteDirectory(quellPfad, true);

                    return false;
                }

                if (!Helper.LoescheSchreibschutz(Path.Combine(quellPfad, auftragsSatzDateiName), out err))
                {
                    Helper.DeleteDirectory(quellPfad, true);
                    return false;
                }

                // Allgemeine Verarbeitungsklasse bereitstellen
                Verarbeiten verarbeiten = new Verarbeiten(new DateiVersand
                {
                    ZeigeFortschrittsFormularAn = true,
                    FortschrittFormularOwner = owner
                });

                // Transaktionsnummer erstellen
                string transaktionsNr = string.Format(DakotaConstant.FormatProvider, "{0:yyyyMMdd_HHmmss}", DateTime.Now);

                // Gefundene Datei erstellen
                GefundeneDatei gefundeneDatei = new GefundeneDatei
                {
                    Guid = protokollEintrag.Guid,
                    Verschluesselungsverfahren = protokollEintrag.VerschluesselungsVerfahren == Crypt.EncryptionType.Keine ? Crypt.EncryptionType.MitZertifikatPruefung : protokollEintrag.VerschluesselungsVerfahren,
                    NeuversandAusArchiv = true,
                    Dateipfad = Path.Combine(quellPfad, dateiName),
                    Ausgabepfad = verarbeiten.ErmittleAusgabepfad(),
                    Dateiname = dateiName,
                    DateiTyp = DakotaConstant.FileType.Input
                };

                // The size of the staged file is taken as the encrypted size, because a resent
                // archive file is already in its final form; the error text of this call is
                // ignored.
                long dateiGroesseVonErmittlung = Helper.GetFileLength(gefundeneDatei.Dateipfad, out _);
                gefundeneDatei.DateiGroesseVerschluesselt = dateiGroesseVonErmittlung;
                gefundeneDatei.AbsenderEigner = protokollEintrag.AbsenderEigner;
                gefundeneDatei.AbsenderPhysikalisch = protokollEintrag.AbsenderPhysikalisch;
                gefundeneDatei.EmpfaengerNutzer = protokollEintrag.EmpfaengerNutzer;
                gefundeneDatei.EmpfaengerPhysikalisch = protokollEintrag.EmpfaengerPhysikalisch;
                // Which recipient is used for the mail lookup depends on the program variant: the
                // standard variant uses the user recipient, every other variant the physical
                // recipient.
                gefundeneDatei.EmpfaengerEmailAdresse = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetEmailAdresse(FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DakotaStandard ? gefundeneDatei.EmpfaengerNutzer : gefundeneDatei.EmpfaengerPhysikalisch, verarbeiten.GetVerschluesselungsVerfahren());
                gefundeneDatei.VerfahrensKennung = verarbeiten.ErmittleVerfahrensKennung(gefundeneDatei.Dateiname, FunktionenCore.ProgrammArgumente.DakotaVariante);
                gefundeneDatei.EmpfaengerSynchron = Verarbeiten.GetSynchronEmpfaenger(gefundeneDatei.Dateipfad, gefundeneDatei.VerfahrensKennung);
                gefundeneDatei.UebertragungsArt = Verarbeiten.GetTransferType(gefundeneDatei.VerfahrensKennung, gefundeneDatei.EmpfaengerNutzer, gefundeneDatei.EmpfaengerSynchron);
                gefundeneDatei.UebertragungsArtAlternativ = verarbeiten.ErmittleAlternativeUebertragungsArt(gefundeneDatei, gefundeneDatei.VerfahrensKennung, gefundeneDatei.EmpfaengerNutzer);
                gefundeneDatei.Zeichensatz = verarbeiten.ErmittleZeichensatz();
                gefundeneDatei.Komprimierung = verarbeiten.ErmittleKomprimierung();

                if (gefundeneDatei.UebertragungsArt == UebertragungCore.TransmissionType.Archive)
                {
                    // For the archive transfer type the output folder is replaced by a fresh
                    // temporary directory, so the later KassenArt subfolder and both copies land
                    // there instead of the regular output path.
                    gefundeneDatei.Ausgabepfad = Helper.GetTempDirectory();
                }

                // The file sequence number of the logged entry is reused, so the resent file
                // carries the same number as the original transmission.
                gefundeneDatei.DateifolgeNummer = protokollEintrag.DateifolgeNummerAg;

                // Kassenart, für den Versand in der Ausgabe, ermitteln
                gefundeneDatei.KassenArt = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(gefundeneDatei.EmpfaengerNutzer, verarbeiten.GetVerschluesselungsVerfahren(), FunktionenCore.ProgrammArgumente.DakotaVariante);
                // Annahmestelle an den Ausgabepfad anhängen
                gefundeneDatei.Ausgabepfad = Path.Combine(gefundeneDatei.Ausgabepfad,
                    gefundeneDatei.KassenArt);

                // Für den Rücklauf diesen Pfad zwischenspeichern (sofern eine Rücklaufabholung notwendig ist)
                var rueckLaufPfad = gefundeneDatei.Ausgabepfad;

                // Ausgabedatei zusammensetzen
                gefundeneDatei.Ausgabepfad = Path.Combine(gefundeneDatei.Ausgabepfad, gefundeneDatei.Dateiname);

                // Versand Datei kopieren
                try
                {
                    File.Copy(nutzdatenDatei, gefundeneDatei.Ausgabepfad, true);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", nutzdatenDatei, gefundeneDatei.Ausgabepfad, ex.Message);
                    Helper.DeleteDirectory(quellPfad, true);

                    return false;
                }

                if (!Helper.LoescheSchreibschutz(gefundeneDatei.Ausgabepfad, out err))
                {
                    Helper.DeleteDirectory(quellPfad, true);

                    return false;
                }

                // Auftragssatz Versand Datei kopieren
                try
                {
                    // The order file goes into the office folder without the file name, so it lies
                    // beside the output file under the same base name plus ".AUF", where the
                    // transfer step is expected to find it.
                    File.Copy(auftragssatzDatei, Path.Combine(rueckLaufPfad, auftragsSatzDateiName), true);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Auftragssatzdatei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", nutzdatenDatei + ".AUF", rueckLaufPfad, ex.Message);
                    Helper.DeleteDirectory(quellPfad, true);

                    return false;
                }

                if (!Helper.LoescheSchreibschutz(Path.Combine(rueckLaufPfad, auftragsSatzDateiName), out err))
                {
                    Helper.DeleteDirectory(quellPfad, true);

                    return false;
                }

                // Size and creation time are read again from the staged copy; a failing read
                // aborts without deleting the temporary directory.
                gefundeneDatei.DateiGroesse = Helper.GetFileLength(gefundeneDatei.Dateipfad, out err);

                if (!string.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                gefundeneDatei.DateiErstellungsZeitpunkt = Helper.GetFileCreationTime(gefundeneDatei.Dateipfad, out err);

                if (!string.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                // If the transfer fails, the error recorded on the found file has priority over
                // the general transfer message in the error text.
                if (!verarbeiten.UebertrageDatei(ref gefundeneDatei, gefundeneDatei.UebertragungsArt, transaktionsNr, false, owner, out _, out string uebertragungsmeldung))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei \"{0}\" kann nicht übertragen werden! {1}", nutzdatenDatei,
                        !string.IsNullOrWhiteSpace(gefundeneDatei?.UebertragungsFehler)
                            ? gefundeneDatei.UebertragungsFehler
                            : uebertragungsmeldung);

                    Helper.DeleteDirectory(quellPfad, true);

                    return false;
                }

                Helper.DeleteDirectory(quellPfad, true);

                return true;
            }

            #region Event-Handler

            /// <summary>
            /// Event-Handler <c>KurzProtoDrucken</c> wird beim Klick auf den Drucken-Button aufgerufen und veranlasst den Ausdruck des Kurzprotokolls.
            /// </summary>
            /// <param name="sender">Objekt, welches das Ereignis ausgelöst hat.</param>
            /// <param name="e">Übergebene Argumente des Ereignisses.</param>
            /// <remarks>Die Methode baut darauf auf, dass das Kurzprotokoll bereits geladen ist und mithilfe der Drucken-Klasse für den Ausdruck formatiert wird.</remarks>
            private void KurzProtoDrucken(object? sender, EventArgs e)
            {
                // Only entries not hidden by the filter are printed; the result and the error text
                // of printing are ignored.
                _ = new Drucken().Kurzprotokoll(KurzprotokollFormular, FunktionenCore.ProgrammArgumente.DakotaVariante, protokollEintraege.Where(x => !x.Gefiltert).ToList(), FunktionenCore.ProgrammTitel, ErmittleNameDesAbsendersOderEmpfaengers, out _);
            }

            /// <summary>
            /// Event-Handler <c>FehlerhafteEintraegeLoeschen</c> wird beim Klick auf einen der Buttons "Alle fehlerhaften Einträge löschen" aufgerufen und veranlasst die Löschung der fehlerhaften Protokolleinträge sowohl im Protokoll als auch von Dateien.
            /// </summary>
            /// <param name="sender">Objekt, welches das Ereignis ausgelöst hat.</param>
            /// <param name="e">Übergebene Argumente des Ereignisses.</param>
            private void FehlerhafteEintraegeLoeschen(object sender, EventArgs e)
            {
                // Nutzer um Bestätigung bitten, ob die Protokolleinträge wirklich gelöscht werden sollen
                string msgBox = "Wollen Sie wirklich alle fehlerhaften Einträge löschen?";

                if (MsgBox.Show(KurzprotokollFormular, MessageBoxIcon.Question, msgBox, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Alle fehlerhaften Einträge löschen", msgBox, MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                // Cursor auf Warten setzen.
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;
                // Alle zu löschenden Guids ermitteln.
                var tmpGuidListe = protokollEintraege
                    .Where(protokollEintrag => IstFehlerHafterEintrag(protokollEintrag))
                    .Select(protokollEintrag => protokollEintrag.Guid).ToList();
                // Die Anzahl der Guids vor der Erweiterung um die zugehörigen PruefprotokollGuids ermitteln.
                var tmpAnzahlMarkierteEintraege = tmpGuidListe.Count;
                // Die zugehörigen Guids der Prüfprotokolle der zu löschenden Guids ermitteln.
                ErmittleZugehoerigeProtokolleintraege(ref tmpGuidListe);
                // Nun werden die Guids der zugehörigen Datein und damit auch die Prüfprotokolldateien mit den ermittelten Guids gelöscht.
                LoescheDateienDerProtokolleintraege(tmpGuidListe);

                // Den Protokolleintrag im Protokoll löschen.
                var rErgebnis = protokoll.ProtokolleintragLoeschen(tmpGuidListe, out string? tmpMeldung);
                DakotaGui.Hauptformular.Cursor = Cursors.Default;

                // On a persistence error the warning is shown first, the list is reloaded anyway
                // so that the display matches the stored log, and then the method returns without
                // the success message.
                if (rErgebnis == Protokoll.ProcessingResult.PersistenzError)
                {
                    MsgBox.Show(KurzprotokollFormular, MessageBoxIcon.Warning, tmpMeldung, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning, "Alle fehlerhaften Einträge löschen", tmpMeldung);
                }

                // Aktualisieren aufrufen
                AktualisiereKurzprotokollListe();

                if (rErgebnis == Protokoll.ProcessingResult.PersistenzError)
                {
                    return;
                }

                msgBox = tmpAnzahlMarkierteEintraege + Helper.GetSingularPlural(tmpAnzahlMarkierteEintraege, " Eintrag wurde", " Einträge wurden") +
                         " gelöscht!";

                MsgBox.Show(KurzprotokollFormular, MessageBoxIcon.Warning, msgBox, FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Warning, "Alle fehlerhaften Einträge löschen", msgBox);
            }

            /// <summary>
            /// Methode <c>AktualisiereKurzprotokollListe</c> aktualisiert Kurzprotokoll-Liste.
            /// </summary>
            private void AktualisiereKurzprotokollListe()
            {
                // Cursor auf Warten setzen.
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

                // The list is cleared and then replaced by a freshly read one; on a read error a
                // message is shown, and sorting and filling still run with whatever was returned.
                protokollEintraege?.Clear();
                // Alle Protokolleinträge einlesen.
                protokollEintraege = protokoll.AlleProtokolleintraegeLesen(out string? tmpErrorMsg);

                if (!string.IsNullOrWhiteSpace(tmpErrorMsg))
                {
                    DakotaGui.Hauptformular.Cursor = Cursors.Default;
                    _ = MsgBox.Show(KurzprotokollFormular,
                        "Das Kurzprotokoll kann nicht gelesen werden!" + Environment.NewLine + tmpErrorMsg, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning, "Kurzprotokoll lesen", tmpErrorMsg);
                }

                // The stored column and order are applied again after every reload, so the display
                // keeps the user's sort order.
                SortiereProtokoll(FunktionenCore.ProgrammArgumente.DakotaVariante, SortierSpalte, SortierReihenFolge);
                FuelleKurzprotokollListe();
            }

            /// <summary>
            /// Event-Handler <c>MarkierteEintraegeLoeschen</c> wird beim Klick auf einen der Buttons "Markierte Einträge löschen" aufgerufen und veranlasst die Löschung der markierten Protokolleinträge sowohl im Protokoll als auch von Dateien.
            /// </summary>
            /// <param name="sender">Objekt, welches das Ereignis ausgelöst hat.</param>
            /// <param name="e">Übergebene Argumente des Ereignisses.</param>
            private void MarkierteEintraegeLoeschen(object sender, EventArgs e)
            {
                // Nutzer um Bestätigung bitten, ob die Protokolleinträge wirklich gelöscht werden sollen
                string msgBox = $"Wollen Sie {Helper.GetSingularPlural(KurzprotokollFormular.listProtokoll.SelectedIndices.Count, "den", "die")} " +
                                $"{Helper.GetSingularPlural(KurzprotokollFormular.listProtokoll.SelectedIndices.Count, "markierten Eintrag", $"{KurzprotokollFormular.listProtokoll.SelectedIndices.Count} markierten Einträge")} wirklich löschen?";

                if (MsgBox.Show(KurzprotokollFormular, MessageBoxIcon.Question, msgBox, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Markierte Einträge löschen", msgBox, MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                LoescheMarkierteEintraege($"Markierte Einträge löschen");
            }

            /// <summary>
            /// Methode <c>LoescheMarkierteEintraege</c> löscht alle vorher markierten Kurzprotokolleinträge.
            /// </summary>
            /// <param name="ueberschrift">Übergebene Überschrift im Fehlerfall.</param>
            private void LoescheMarkierteEintraege(string ueberschrift)
            {
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

                // Hier werden die aus der Kurzprotokoll-Liste zu löschenden Guids geholt.
                var tmpGuidListe = new List<string>();

                // Ablauf zum löschen
                for (var i = 0; i < KurzprotokollFormular.listProtokoll.ListCount; i++)
                {
                    // Guids are taken from column 0 of the display text of each selected row, so
                    // that column must always hold the Guid.
                    if (KurzprotokollFormular.listProtokoll.SelectedIndices.Contains(i))
                    {
                        // Guid aus der markierten Zeile holen
                        tmpGuidListe.Add(KurzprotokollFormular.listProtokoll.GetDisplayText(i, 0));
                    }
                }

                // Anzahl der markierten Zeilen ermitteln.
                var tmpAnzahlMarkierteEintraege = tmpGuidListe.Count;
                // Die zugehörigen Guids der Prüfprotokolle der zu löschenden Guids ermitteln.
                ErmittleZugehoerigeProtokolleintraege(ref tmpGuidListe);
                // Nun werden die Guids der zugehörigen Datein und damit auch die Prüfprotokolldateien mit den ermittelten Guids gelöscht.
                LoescheDateienDerProtokolleintraege(tmpGuidListe);

                // Den Protokolleintrag im Protokoll löschen.
                Protokoll.ProcessingResult rErgebnis =
                    protokoll.ProtokolleintragLoeschen(tmpGuidListe, out string? tmpMeldung);

                DakotaGui.Hauptformular.Cursor = Cursors.Default;

                // Same order as for faulty entries: warning, reload, then return without the count
                // message.
                if (rErgebnis == Protokoll.ProcessingResult.PersistenzError)
                {
                    MsgBox.Show(KurzprotokollFormular, MessageBoxIcon.Warning, tmpMeldung, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning, ueberschrift, tmpMeldung);
                }

                // Aktualisieren aufrufen, um die Anzeige im Kurzprotokoll, zu aktualisieren.
                AktualisiereKurzprotokollListe();

                if (rErgebnis == Protokoll.ProcessingResult.PersistenzError)
                {
                    return;
                }

                string msgBox = tmpAnzahlMarkierteEintraege +
                                Helper.GetSingularPlural(tmpAnzahlMarkierteEintraege, " Eintrag wurde",
                                    " Einträge wurden") +
                                " gelöscht!";

                MsgBox.Show(KurzprotokollFormular, MessageBoxIcon.Warning, msgBox, FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Warning, ueberschrift, msgBox);
            }

            /// <summary>
            /// Methode <c>ErmittleZugehoerigeProtokolleintraege</c> ermittelt alle zugehörigen Protokolleinträge.
            /// </summary>
            /// <param name="guidListe">Die Übergabegeparameter werden von der Aufrufenden Routine gesetzt. Die Guids entsprechen nur den Daten im Protokoll. Zusätzlich werden die GUIDs der dazu gehörenden Prüfprotokolle erstmals mit Hilfe der Nutzdateidateien ermittelt. Diese Ermittelten GUIDs werden hier am gleichen Parameter zurück übergeben.</param>
            private void ErmittleZugehoerigeProtokolleintraege(ref List<string> guidListe)
            {
                // Hier werden alle GUIDs für Prüfprotokolle gesammelt
                var tmpGuidListeMiotPruefprotokollen = new List<string>();
                // The list is read through a local copy of the reference so that the foreach does
                // not enumerate the list that is extended at the end; the new Guids are only
                // appended after the loop.
                var tmpGuidListe = guidListe;

                foreach (var tmpProtokollEintrag in tmpGuidListe
                             .SelectMany(guid => protokollEintraege
                                 .Where(protokollEintrag => string.Compare(guid, protokollEintrag.Guid, StringComparison.OrdinalIgnoreCase) == 0)))
                {
                    string? tmpNutzdateiName;

                    if (!string.IsNullOrWhiteSpace(tmpProtokollEintrag.Dateipfad))
                    {
                        // A data file and its order file differ only by the suffix ".AUF", so each
                        // entry's partner path is derived by cutting or appending it. Example:
                        // "X.DAT.AUF" gives "X.DAT", and "X.DAT" gives "X.DAT.AUF". The length
                        // check keeps a path that is only ".AUF" from becoming empty.
                        if (tmpProtokollEintrag.Dateipfad.EndsWith(".AUF",
                                StringComparison.OrdinalIgnoreCase) && tmpProtokollEintrag.Dateipfad.Length > 4)
                        {
                            tmpNutzdateiName = tmpProtokollEintrag.Dateipfad.Substring(0,
                                tmpProtokollEintrag.Dateipfad.Length - 4);
                        }
                        else
                        {
                            tmpNutzdateiName = tmpProtokollEintrag.Dateipfad + ".AUF";
                        }

                        // All log entries whose path matches the partner path are added, so the
                        // list can contain duplicates when an entry was selected together with its
                        // partner.
                        tmpGuidListeMiotPruefprotokollen.AddRange(protokollEintraege
                            .Where(zugehoerigerProtokollEintrag =>
                                string.Compare(zugehoerigerProtokollEintrag.Dateipfad, tmpNutzdateiName,
                                    StringComparison.OrdinalIgnoreCase) == 0).Select(zugehoerigerProtokollEintrag =>
                                zugehoerigerProtokollEintrag.Guid));
                    }
                }

                // The count taken by the caller before this call stays the number of entries the
                // user chose; the added partner entries are not counted in the success message.
                if (tmpGuidListeMiotPruefprotokollen.Count > 0)
                {
                    guidListe.AddRange(tmpGuidListeMiotPruefprotokollen);
                }
            }

            /// <summary>
            /// Methode <c>LoescheDateienDerProtokolleintraege</c> löscht zur ermittelten Protokolleinträge die vorhanden Dateien.
            /// </summary>
            /// <param name="guidListe">Die GUID-Liste entsprechen den Prüfprotokoll-Einträge mitamt den dazu notwendigen Datein.</param>
            private void LoescheDateienDerProtokolleintraege(IEnumerable<string> guidListe)
            {
                // One entry object is reused for every Guid; it is filled by reference on each
                // read, and a failed read or an empty path skips the Guid.
                var protokollEintrag = new Protokoll.ProtokollEintrag();

                foreach (var guid in guidListe)
                {
                    if (protokoll.ProtokolleintragLesen(ref protokollEintrag, guid,
                                out _) != Protokoll.ProcessingResult.Success ||
                        string.IsNullOrWhiteSpace(protokollEintrag.Dateipfad))
                    {
                        continue;
                    }

                    // Both files of a pair are deleted, whichever of the two the entry points to;
                    // the results of the deletes are ignored, so missing files do not stop the
                    // loop.
                    _ = Helper.LoescheDatei(protokollEintrag.Dateipfad);

                    if (protokollEintrag.Dateipfad.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase) &&
                        protokollEintrag.Dateipfad.Length > 4)
                    {
                        _ = Helper.LoescheDatei(protokollEintrag.Dateipfad.Substring(0,
                            protokollEintrag.Dateipfad.Length - 4));
                    }
                    else
                    {
                        _ = Helper.LoescheDatei(protokollEintrag.Dateipfad + ".AUF");
                    }

                    if (protokollEintrag.AktionsListe == null)
                    {
                        continue;
                    }

                    // Only the first return pickup action is used; its archived file and its
                    // partner are deleted the same way as the entry's own files.
                    List<Protokoll.AktionsEintrag> tmpRueckLaufEintraege =
                        protokollEintrag.AktionsListe.Where(aktionsEintrag =>
                                aktionsEintrag.Aktion == DakotaConstant.ActionType.RueckLaufAbholen)
                            .ToList();

                    if (tmpRueckLaufEintraege.Count <= 0)
                    {
                        continue;
                    }

                    _ = Helper.LoescheDatei(tmpRueckLaufEintraege[0].ArchivDatei);

                    if (tmpRueckLaufEintraege[0].ArchivDatei.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase) &&
                        tmpRueckLaufEintraege[0].ArchivDatei.Length > 4)
                    {
                        _ = Helper.LoescheDatei(
                            tmpRueckLaufEintraege[0].ArchivDatei.Substring(0,
                                tmpRueckLaufEintraege[0].ArchivDatei.Length - 4));
                    }
                    else
                    {
                        _ = Helper.LoescheDatei(tmpRueckLaufEintraege[0].ArchivDatei +
                                                ".AUF");
                    }
                }
            }

            /// <summary>
            /// Event-Handler <c>ListProtokollClick</c> wird beim einfachen Klick auf die Kurzprotokoll-Liste aufgerufen und veranlasst die Aktivierung, bzw. Deaktivierung der Schaltflächen "Alle fehlerhaften Einträge löschen", "Markierte Einträge löschen", "Liste Drucken" und "Details anzeigen".
            /// </summary>
            /// <param name="sender">Objekt, welches das Ereignis ausgelöst hat.</param>
            /// <param name="e">Übergebene Argumente des Ereignisses.</param>
            private void ListProtokollClick(object sender, EventArgs e)
            {
                ((RibbonItem)DakotaGui.Hauptformular.ribKurzProtoFehlerhafteLoeschen).Enabled = FehlerHafteEintraegeVorhanden();
                ((RibbonItem)DakotaGui.Hauptformular.ribKurzProtoMarkierteLoeschen).Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
                ((RibbonItem)DakotaGui.Hauptformular.ribKurzProtoDrucken).Enabled = protokollEintraege is { Count: > 0 };
                ((RibbonItem)DakotaGui.Hauptformular.ribKurzProtoDetails).Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
                // The context menu items follow the same rules as the ribbon buttons: deleting
                // needs a selection, printing needs entries, details need exactly one selected
                // row.
                DakotaGui.Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
                DakotaGui.Hauptformular.listeDruckenToolStripMenuItem.Enabled = protokollEintraege is { Count: > 0 };
                DakotaGui.Hauptformular.detailsAnzeigenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
            }

            /// <summary>
            /// Methode <c>IstFehlerHafterEintrag</c> ermittelt ob es sich beim übergebenen Protokolleintrag um einen fehlerhaften Eintrag handelt.
            /// </summary>
            /// <param name="protokollEintrag">Übergebener Protokolleintrag, welcher geprüft werden soll.</param>
            /// <returns>Rückgabe, ob es sich um einen fehlerhaften Eintrag handelt.</returns>
            private static bool IstFehlerHafterEintrag(Protokoll.ProtokollEintrag protokollEintrag)
            {
                // The checks run in the order of processing steps; each later check runs only if
                // all earlier ones were successful, so the first step that is not successful
                // decides the result.
                Protokoll.ProtokollEintrag.PruefZeitpunkt(protokollEintrag, out Protokoll.ActionResult rAusgabe, out _);

                if (rAusgabe == Protokoll.ActionResult.Successful)
                {
                    Protokoll.ProtokollEintrag.VerEntschluesselnZeitpunkt(protokollEintrag, out rAusgabe, out _);
                }

                if (rAusgabe == Protokoll.ActionResult.Successful)
                {
                    Protokoll.ProtokollEintrag.UebertragenZeitpunkt(protokollEintrag, out rAusgabe, out _);
                }

                if (rAusgabe == Protokoll.ActionResult.Successful)
                {
                    Protokoll.ProtokollEintrag.VerarbeitungsBestaetigungZeitpunkt(protokollEintrag, out rAusgabe, out _);
                }

                if (rAusgabe == Protokoll.ActionResult.Successful)
                {
                    Protokoll.ProtokollEintrag.LoeschAuftragZeitpunkt(protokollEintrag, out rAusgabe, out _);
                }

                // Only a successful result or one with a warning counts as not faulty; any other
                // result makes the entry faulty.
                if (rAusgabe == Protokoll.ActionResult.Successful)
                {
                    return false;
                }

                if (rAusgabe == Protokoll.ActionResult.SuccessfulWithWarning)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Methode <c>FehlerHafteEintraegeVorhanden</c> ermittelt, ob im Kurzprotokoll fehlerhafte Einträge vorhanden sind.
            /// </summary>
            /// <returns>Rückgabe, ob im Kurzprotokoll fehlerhafte Einträge vorhanden sind.</returns>
            private bool FehlerHafteEintraegeVorhanden()
            {
                if (protokollEintraege == null)
                {
                    return false;
                }

                if (protokollEintraege.Count == 0)
                {
                    return false;
                }

                bool rErgebnis = protokollEintraege.Any(IstFehlerHafterEintrag);

                return rErgebnis;
            }

            /// <summary>
            /// Event-Handler <c>ContextMenuKurzProtokollOpening</c> wird beim Klick auf das Kontextmenu der Kurzprotokoll-Liste aufgerufen und veranlasst die Aktivierung, bzw. Deaktivierung der Kontextmenu-Befehle.
            /// </summary>
            /// <param name="sender">Objekt, welches das Ereignis ausgelöst hat.</param>
            /// <param name="e">Übergebene Argumente des Ereignisses.</param>
            private void ContextMenuKurzProtokollOpening(object sender, System.ComponentModel.CancelEventArgs e)
            {
                DakotaGui.Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
                DakotaGui.Hauptformular.listeDruckenToolStripMenuItem.Enabled = protokollEintraege is { Count: > 0 };
                DakotaGui.Hauptformular.detailsAnzeigenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
            }

            #endregion

            #region MouseEvents

            /// <summary>
            /// Event-Handler <c>ListProtokollMouseClick</c> wird beim einfachen Mausklick auf die Kurzprotokoll-Liste aufgerufen und veranlasst bei einem Rechtsklick die Anzeige des Kontextmenus.
            /// </summary>
            /// <param name="sender">Objekt, welches das Ereignis ausgelöst hat.</param>
            /// <param name="e">Übergebene Argumente des Ereignisses.</param>
            private void ListProtokollMouseClick(object sender, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Right)
                {
                    return;
                }

                // The click location is relative to the list, while Bounds is in parent
                // coordinates, so this check depends on where the list is placed; the menu opens
                // at the screen cursor position.
                if (KurzprotokollFormular.listProtokoll.Bounds.Contains(e.Location))
                {
                    DakotaGui.Hauptformular.contextMenuKurzProtokoll.Show(Cursor.Position);
                }
            }

            /// <summary>
            /// Event-Handler <c>SpaltenKopfClick</c> wird beim Klick auf den Spaltenkopf der Kurzprotokoll-Liste aufgerufen und veranlasst eine Sortierung nach Spaltenüberschrift und Sortierreihenfolge.
            /// </summary>
            /// <param name="sender">Objekt, welches das Ereignis ausgelöst hat.</param>
            /// <param name="e">Übergebene Argumente des Ereignisses.</param>
            private void SpaltenKopfClick(object sender, ColEventArgs e)
            {
                // A new column always starts ascending; clicking the same column again toggles the
                // order.
                if (SortierSpalte != e.ColIndex)
                {
                    SortierSpalte = e.ColIndex;
                    SortierReihenFolge = Protokoll.ProtokollEintrag.SortOrder.Ascending;
                }
                else
                {
                    SortierReihenFolge = SortierReihenFolge == Protokoll.ProtokollEintrag.SortOrder.Descending
                        ? Protokoll.ProtokollEintrag.SortOrder.Ascending
                        : Protokoll.ProtokollEintrag.SortOrder.Descending;
                }

                KurzprotokollFormular.Cursor = Cursors.WaitCursor;
                SortiereProtokoll(FunktionenCore.ProgrammArgumente.DakotaVariante, SortierSpalte, SortierReihenFolge);
                FuelleKurzprotokollListe();

                KurzprotokollFormular.Cursor = Cursors.Default;
            }

            #endregion

            #region Filter

            /// <summary>
            /// Event-Handler <c>FilterChanged</c> wird beim Neusetzen der Filterkriterien durch den Nutzer aufgerufen, wiegt das Kurzprotokoll neu zu durchsuchen.
            /// </summary>
            /// <param name="sender">Objekt, welches das Ereignis ausgelöst hat.</param>
            /// <param name="e">Übergebene Argumente des Ereignisses.</param>
            private void FilterChanged(object? sender, EventArgs e)
            {
                // Set while the filter fields are reset in code, so those changes do not refill
                // the list once per field.
                if (IgnoriereFilterEreignisse)
                {
                    return;
                }

                // Changes of the filter fields only refill the list while filtering is switched
                // on.
                if (!DatenFiltern)
                {
                    return;
                }

                FuelleKurzprotokollListe();
            }

            /// <summary>
            /// Event-Handler <c>KurzProtoFilternClick</c> wird beim Klick auf den Filtern-Button aufgerufen und veranlasst die Filterung der Protokolleinträge.
            /// </summary>
            /// <param name="sender">Objekt, welches das Ereignis ausgelöst hat.</param>
            /// <param name="e">Übergebene Argumente des Ereignisses.</param>
            private void KurzProtoFilternClick(object sender, EventArgs e)
            {
                // Filter aktiv bzw. nicht aktiv setzen
                DatenFiltern = !DatenFiltern;
                // When filtering is switched off, all criteria are cleared with the events
                // suppressed, then the list is filled once.
                if (!DatenFiltern)
                {
                    IgnoriereFilterEreignisse = true;
                    // Filterkriterien zurücksetzen
                    DakotaGui.Hauptformular.vonDatum.Text = string.Empty;
                    DakotaGui.Hauptformular.vonDatum.ValueIsNull = true;
                    DakotaGui.Hauptformular.bisDatum.Text = string.Empty;
                    DakotaGui.Hauptformular.bisDatum.ValueIsNull = true;
                    // Index 0 is always the "all offices" entry added first when the office list
                    // is filled.
                    DakotaGui.Hauptformular.cboAnnahmeStellen.SelectedIndex = 0;
                    DakotaGui.Hauptformular.chkNurFehlerhafteAnzeigen.Checked = false;
                    IgnoriereFilterEreignisse = false;
                }

                FuelleKurzprotokollListe();
            }

            /// <summary>
            /// Methode <c>FuelleAnnahmeStellenInKurzprotokoll</c> befüllt die Annahmestellen im Kurzprotokoll.
            /// </summary>
            private static void FuelleAnnahmeStellenInKurzprotokoll()
            {
                // A hidden ComboBox is only used to sort the items by their text; it is never
                // shown.
                ComboBox sortierung = new ComboBox();
                ((IList)DakotaGui.Hauptformular.cboAnnahmeStellen.Items).Clear();
                ComboBoxItem item;

                foreach (var annahmestelle in FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe)
                {
                    // The office's institution name is shown when it is present, otherwise its Id;
                    // the Id is always kept as the key.
                    item = new ComboBoxItem()
                    {
                        Key = annahmestelle.Id,
                        Value = !string.IsNullOrWhiteSpace(annahmestelle.Institution)
                            ? annahmestelle.Institution
                            : annahmestelle.Id
                    };
                    sortierung.Items.Add(item);
                }

                sortierung.Sorted = true;
                // The "all offices" entry is added before the sorted offices, so it stays at index
                // 0, and its Tag "*" marks it.
                DakotaGui.Hauptformular.cboAnnahmeStellen.Items.Add(new RibbonButton("Alle Annahmestellen"));
                DakotaGui.Hauptformular.cboAnnahmeStellen.Items[DakotaGui.Hauptformular.cboAnnahmeStellen.Items.Count - 1].Tag = "*";

                foreach (ComboBoxItem? tmpItem in sortierung.Items)
                {
                    item = tmpItem;
                    DakotaGui.Hauptformular.cboAnnahmeStellen.Items.Add(new RibbonButton(item.Value));
                    // The office Id is stored in the Tag of each ribbon button, so the filter can
                    // match by Id and not by displayed name.
                    DakotaGui.Hauptformular.cboAnnahmeStellen.Items[DakotaGui.Hauptformular.cboAnnahmeStellen.Items.Count - 1].Tag = item.Key;
                }

                if (DakotaGui.Hauptformular.cboAnnahmeStellen.Items.Count > 0)
                {
                    DakotaGui.Hauptformular.cboAnnahmeStellen.SelectedIndex = 0;
                }
            }

            #endregion
        }
    }
}
