/*
 * Manages the Kurzprotokoll list in the main window: resending a failed entry, deleting faulty or
 * selected entries along with their files, sorting on column clicks, reacting to filter changes,
 * enabling menu items and filling the acceptance-point filter combo. Both delete paths follow the
 * same order. They collect Guids, add the Guids of paired ".AUF" entries, delete the files on
 * disk, and then delete the entries in _protokoll. AktualisiereKurzprotokollListe then re-reads,
 * re-sorts and refills the list. _protokollEintraege, SortierSpalte, SortierReihenFolge,
 * DatenFiltern and IgnoriereFilterEreignisse carry state between these handlers.
 */
using C1.Win.C1List;
using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        /// <summary>
        /// Stellt Funktionen zur Behandlung des Kurzprotokolls im DakotaGui zur Verfügung.
        ///
        /// Beinhaltet alle Methoden, die sich auf die Verarbeitung des Kurzprotokolls beziehen sowie alle sonstigen
        /// Methoden die nur für das Kurzprotokoll benötigt werden.
        /// </summary>
        public partial class KurzProtokoll
        {
            /// <summary>
            /// Versendet einen fehlerhaften Protokolleintrag erneut.
            /// </summary>
            /// <param name="owner">Der Eigentümer des Fortschrittsformulars.</param>
            /// <param name="nutzdatenDatei">Der Pfad zur Nutzdatendatei.</param>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <param name="err">Feld für eventuelle Fehlermeldungen.</param>
            /// <returns>True, wenn der Eintrag mit Erfolg versendet wurde, sonst false.</returns>
            private bool VersendeEintragErneut(IWin32Window owner, string nutzdatenDatei, Protokoll.ProtokollEintrag protokollEintrag, out string err)
            {
                // The order-record file is the data file path with ".AUF" appended, e.g.
                // "D:\Archiv\DATEI_x" gives "D:\Archiv\DATEI_x.AUF".
                var auftragsSatzDatei = nutzdatenDatei + ".AUF";

                // The path must be set, and both the data file and its ".AUF" partner must exist
                // on disk. Each failed check sets err and returns before anything is copied.
                if (string.IsNullOrEmpty(nutzdatenDatei))
                {
                    err = "Die Nutzdatendatei ist im Protokoll nicht enthalten!";
                    return false;
                }

                if (!File.Exists(nutzdatenDatei))
                {
                    err = $"Die Nutzdatendatei \"{nutzdatenDatei}\" existiert nicht!";
                    return false;
                }

                if (!File.Exists(auftragsSatzDatei))
                {
                    err = $"Die Auftragssatzdatei \"{auftragsSatzDatei}\" existiert nicht!";
                    return false;
                }

                string nutzDatenDateiName;
                var auftragsSatzDateiName = string.Empty;

                try
                {
                    // The archived file name contains the entry's Guid plus one extra character.
                    // Removing the Guid and dropping the last character gives the name to send
                    // under. For example, with Guid "G1", "DATEI_G1" becomes "DATEI_" and then
                    // "DATEI". If the name is only the Guid, Substring gets length -1 and throws,
                    // and the catch below turns that into err.
                    nutzDatenDateiName = Path.GetFileName(nutzdatenDatei);

                    if (!string.IsNullOrEmpty(nutzDatenDateiName))
                    {
                        nutzDatenDateiName = nutzDatenDateiName.Replace(protokollEintrag.Guid, string.Empty);
                        nutzDatenDateiName = nutzDatenDateiName.Substring(0, nutzDatenDateiName.Length - 1);

                        // The order-record copy gets the same stripped name plus ".AUF", so the
                        // pair stays matched in the temp and output folders.
                        auftragsSatzDateiName = nutzDatenDateiName + ".AUF";
                    }
                }
                catch (Exception ex)
                {
                    err = $"Der Dateiname der Nutzdatendatei \"{nutzdatenDatei}\" kann nicht bestimmt werden! {ex.Message}";
                    return false;
                }

                // Reached when Path.GetFileName returns an empty string, for example when the path
                // ends with a directory separator, because the stripping block above is then
                // skipped.
                if (string.IsNullOrEmpty(nutzDatenDateiName))
                {
                    err = $"Der Dateiname der Nutzdatendatei \"{nutzdatenDatei}\" ist leer!";
                    return false;
                }

                // The data file and order record are copied into a temporary directory, so the
                // transfer works on copies and the archived originals stay where they are.
                var tempDir = Helper.GetTempDirectory();

                if (!Helper.CreateDirectory(tempDir, out err))
                {
                    return false;
                }

                try
                {
                    // The copy is stored under the stripped name and overwrites any file of that
                    // name already in the temp directory.
                    File.Copy(nutzdatenDatei, Path.Combine(tempDir, nutzDatenDateiName), true);
                }
                catch (Exception ex)
                {
                    err = $"Die Nutzdatendatei \"{nutzdatenDatei}\" kann nicht nach \"{tempDir}\" kopiert werden! {ex.Message}";
                    Helper.DeleteDirectory(tempDir, true);
                    return false;
                }

                // File.Copy carries over the source attributes, so read-only is cleared here so
                // that later steps, including the temp directory removal, can change or delete the
                // copy.
                if (!Helper.LoescheSchreibschutz(Path.Combine(tempDir, nutzDatenDateiName), out err))
                {
                    Helper.DeleteDirectory(tempDir, true);
                    return false;
                }

                try
                {
                    File.Copy(auftragsSatzDatei, Path.Combine(tempDir, auftragsSatzDateiName), true);
                }
                catch (Exception ex)
                {
                    err = $"Die Auftragssatzdatei \"{auftragsSatzDatei}\" kann nicht nach \"{tempDir}\" kopiert werden! {ex.Message}";
                    Helper.DeleteDirectory(tempDir, true);
                    return false;
                }

                if (!Helper.LoescheSchreibschutz(Path.Combine(tempDir, auftragsSatzDateiName), out err))
                {
                    Helper.DeleteDirectory(tempDir, true);
                    return false;
                }

                // The transfer pipeline is built from the extra sender, the response reader and
                // the file sender. Its progress form is shown and owned by the caller's window.
                var eXTra = new eXTra(FunktionenCore.ProgrammLogger)
                {
                    ZeigeFortschrittsFormularAn = true,
                    FortschrittFormularOwner = owner
                };

                var leseExtraResponse = new LeseExtraReponse(FunktionenCore.ProgrammLogger);
                var dateiVersand = new DateiVersand();

                var verarbeiten = new Verarbeiten(eXTra, leseExtraResponse, dateiVersand);
                // This timestamp in yyyyMMdd_HHmmss form is passed further down as archivPfad to
                // UebertrageDatei.
                var guid = $"{DateTime.Now:yyyyMMdd_HHmmss}";

                // The entry's original Guid is kept. An unknown encryption method falls back to
                // Smime. Dateipfad points to the temp copy, and NeuversandAusArchiv marks the run
                // as a resend.
                var gefundeneDatei = new GefundeneDatei
                {
                    Guid = protokollEintrag.Guid,
                    Verschluesselungsverfahren = protokollEintrag.VerschluesselungsVerfahren == Crypt.VerschluesselungsverfahrenEnum.Unbekannt
                        ? Crypt.VerschluesselungsverfahrenEnum.Smime
                        : protokollEintrag.VerschluesselungsVerfahren,
                    NeuversandAusArchiv = true,
                    Dateipfad = Path.Combine(tempDir, nutzDatenDateiName),
                    Ausgabepfad = verarbeiten.ErmittleAusgabepfad(),
                    Dateiname = nutzDatenDateiName,
                    DateiTyp = Konstanten.DateiTypEnum.Nutzdaten
                };

                gefundeneDatei.DateiGroesseVerschluesselt = Helper.GetFileLength(gefundeneDatei.Dateipfad, out err);
                gefundeneDatei.AbsenderEigner = protokollEintrag.AbsenderEigner;
                gefundeneDatei.AbsenderPhysikalisch = protokollEintrag.AbsenderPhysikalisch;
                gefundeneDatei.EmpfaengerNutzer = protokollEintrag.EmpfaengerNutzer;
                gefundeneDatei.EmpfaengerPhysikalisch = protokollEintrag.EmpfaengerPhysikalisch;

                // In the SBD variant the recipient address is looked up by EmpfaengerNutzer; in
                // all other variants it is looked up by EmpfaengerPhysikalisch.
                gefundeneDatei.EmpfaengerEmailAdresse = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetEmailAdresse(
                    FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.SBD ? gefundeneDatei.EmpfaengerNutzer : gefundeneDatei.EmpfaengerPhysikalisch,
                    verarbeiten.GetVerschluesselungsVerfahren());

                // The procedure code is taken from the stripped file name. The primary and
                // alternative transfer types are then derived from it and from EmpfaengerNutzer,
                // so the name stripping above decides the routing.
                gefundeneDatei.VerfahrensKennung = verarbeiten.ErmittleVerfahrensKennung(gefundeneDatei.Dateiname);
                gefundeneDatei.UebertragungsArt = Verarbeiten.ErmittleUebertragungsArt(gefundeneDatei.VerfahrensKennung, gefundeneDatei.EmpfaengerNutzer);

                gefundeneDatei.UebertragungsArtAlternativ =
                    verarbeiten.ErmittleAlternativeUebertragungsArt(gefundeneDatei, gefundeneDatei.VerfahrensKennung, gefundeneDatei.EmpfaengerNutzer);

                // For mail transfer the output base from ErmittleAusgabepfad is replaced by a
                // temporary directory.
                if (gefundeneDatei.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Mail)
                {
                    // Temporäres Verzeichnis
                    gefundeneDatei.Ausgabepfad = Helper.GetTempDirectory();
                }

                // The file sequence number is reused from the entry, so the resend carries the
                // same number as the original.
                gefundeneDatei.DateifolgeNummer = protokollEintrag.DateifolgeNummerAg;

                gefundeneDatei.KassenArt = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(
                    gefundeneDatei.EmpfaengerNutzer,
                    verarbeiten.GetVerschluesselungsVerfahren(),
                    FunktionenCore.ProgrammArgumente.DakotaVariante);

                // The path is built in two steps: base, then base\KassenArt, then
                // base\KassenArt\Dateiname. For example, "D:\Aus" with KassenArt "K1" and name
                // "DATEI" gives ausgabePfad "D:\Aus\K1" and Ausgabepfad "D:\Aus\K1\DATEI". The
                // folder part is kept separately for the ".AUF" copy.
                gefundeneDatei.Ausgabepfad = Path.Combine(gefundeneDatei.Ausgabepfad, gefundeneDatei.KassenArt);

                var ausgabePfad = gefundeneDatei.Ausgabepfad;
                gefundeneDatei.Ausgabepfad = Path.Combine(gefundeneDatei.Ausgabepfad, gefundeneDatei.Dateiname);

                try
                {
                    // The original archived file, not the temp copy, is copied into the output
                    // folder. File.Copy does not create directories, so base\KassenArt must
                    // already exist.
                    File.Copy(nutzdatenDatei, gefundeneDatei.Ausgabepfad, true);
                }
                catch (Exception ex)
                {
                    err = $"Die Nutzdatendatei \"{nutzdatenDatei}\" kann nicht nach \"{gefundeneDatei.Ausgabepfad}\" kopiert werden! {ex.Message}";
                    Helper.DeleteDirectory(tempDir, true);
                    return false;
                }

                if (!Helper.LoescheSchreibschutz(gefundeneDatei.Ausgabepfad, out err))
                {
                    Helper.DeleteDirectory(tempDir, true);
                    return false;
                }

                try
                {
                    // The order record is placed next to the data file under the stripped name
                    // with ".AUF", matching the pair layout in the temp directory.
                    File.Copy(auftragsSatzDatei, Path.Combine(ausgabePfad, auftragsSatzDateiName), true);
                }
                catch (Exception ex)
                {
                    err = $"Die Auftragssatzdatei \"{nutzdatenDatei + ".AUF"}\" kann nicht nach \"{ausgabePfad}\" kopiert werden! {ex.Message}";
                    Helper.DeleteDirectory(tempDir, true);
                    return false;
                }

                if (!Helper.LoescheSchreibschutz(Path.Combine(ausgabePfad, auftragsSatzDateiName), out err))
                {
                    Helper.DeleteDirectory(tempDir, true);
                    return false;
                }

                // Size and creation time are read from the temp copy in Dateipfad. A non-empty err
                // from either call stops the resend.
                gefundeneDatei.DateiGroesse = Helper.GetFileLength(gefundeneDatei.Dateipfad, out err);

                if (!string.IsNullOrEmpty(err))
                {
                    return false;
                }

                gefundeneDatei.DateiErstellungsZeitpunkt = Helper.GetFileCreationTime(gefundeneDatei.Dateipfad, out err);

                if (!string.IsNullOrEmpty(err))
                {
                    return false;
                }

                var archivPfad = guid;
                var istMailVersand = false;
                var errText = string.Empty;

                // UebertrageDatei takes gefundeneDatei by ref and may replace it, hence the
                // null-conditional below. Its own UebertragungsFehler is preferred over errText in
                // the message.
                if (!verarbeiten.UebertrageDatei(ref gefundeneDatei, gefundeneDatei.UebertragungsArt, archivPfad, false, owner, ref istMailVersand, ref errText))
                {
                    err = $"Die Nutzdatendatei \"{nutzdatenDatei}\" kann nicht übertragen werden! {(!string.IsNullOrEmpty(gefundeneDatei?.UebertragungsFehler) ? gefundeneDatei.UebertragungsFehler : errText)}";
                    Helper.DeleteDirectory(tempDir, true);
                    return false;
                }

                // After a successful transfer only the temp directory is removed; the copies in
                // the output folder are left in place.
                Helper.DeleteDirectory(tempDir, true);
                return true;
            }

            /// <summary>
            /// Erstellt ein Kurzprotokoll als Druckdatei (.dcp) und lässt sie anzeigen.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void KurzProtoDrucken(object sender, EventArgs e)
            {
                // The current in-memory list is printed in its current sort order.
                // ErmittleNameDesAbsendersOderEmpfaengers is passed as a method group to resolve
                // the displayed names.
                string errText;
                new Drucken().Kurzprotokoll(
                    KurzprotokollFormular,
                    FunktionenCore.ProgrammArgumente.DakotaVariante,
                    _protokollEintraege,
                    FunktionenCore.ProgrammTitel,
                    ErmittleNameDesAbsendersOderEmpfaengers,
                    out errText);
            }

            /// <summary>
            /// Löscht alle fehlerhaften Einträge im Kurzprotokoll.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void FehlerhafteEintraegeLoeschen(object sender, EventArgs e)
            {
                var overLayText = "Wollen Sie wirklich alle fehlerhaften Einträge löschen?";

                // The default button is the second one (No), so pressing Enter does not delete
                // anything.
                if (MsgBox.Show(
                        KurzprotokollFormular,
                        MessageBoxIcon.Question,
                        overLayText,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Alle fehlerhaften Einträge löschen",
                        overLayText,
                        MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                Hauptformular.Cursor = Cursors.WaitCursor;

                // Faulty entries are chosen from the whole in-memory list with
                // IstFehlerHafterEintrag, not from the rows currently shown by a filter.
                var guidListe = (from protokollEintrag in _protokollEintraege
                                 where IstFehlerHafterEintrag(protokollEintrag)
                                 select protokollEintrag.Guid).ToList();

                // The count is taken before paired entries are added, so the final message reports
                // only the faulty entries found. For example, 3 faulty entries with 2 ".AUF"
                // partners report 3.
                var anz = guidListe.Count;

                ErmittleZugehoerigeProtokolleintraege(ref guidListe);

                // The file paths come from the stored entries, which
                // LoescheDateienDerProtokolleintraege reads by Guid. Files are therefore deleted
                // while those entries still exist, before ProtokolleintragLoeschen removes them.
                LoescheDateienDerProtokolleintraege(guidListe);

                var ergebnis = _protokoll.ProtokolleintragLoeschen(guidListe, out string errText);

                Hauptformular.Cursor = Cursors.Default;

                if (ergebnis == Protokoll.ErgebnisEnum.Error)
                {
                    MsgBox.Show(
                        KurzprotokollFormular,
                        MessageBoxIcon.Warning,
                        errText,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning,
                        "Alle fehlerhaften Einträge löschen",
                        errText);
                }

                // The list is reloaded even after an error, so the display reflects whatever was
                // actually removed before the success message is skipped.
                AktualisiereKurzprotokollListe();

                if (ergebnis == Protokoll.ErgebnisEnum.Error)
                {
                    return;
                }

                overLayText = $"{anz} {(anz == 1 ? "Eintrag wurde" : "Einträge wurden")} gelöscht!";

                MsgBox.Show(
                    KurzprotokollFormular,
                    MessageBoxIcon.Warning,
                    overLayText,
                    FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Warning,
                    "Alle fehlerhaften Einträge löschen",
                    overLayText);
            }

            /// <summary>
            /// Aktualisiert die Anzeige in der Kurzprotokoll-Liste.
            /// </summary>
            private void AktualisiereKurzprotokollListe()
            {
                Hauptformular.Cursor = Cursors.WaitCursor;
                // The old list is emptied and then replaced by a fresh read from _protokoll.
                _protokollEintraege?.Clear();

                _protokollEintraege = _protokoll.AlleProtokolleintraegeLesen(out string err);

                // A read error is shown, but sorting and filling still run on whatever list the
                // read returned.
                if (!string.IsNullOrEmpty(err))
                {
                    Hauptformular.Cursor = Cursors.Default;
                    MsgBox.Show(
                        KurzprotokollFormular,
                        "Das Kurzprotokoll kann nicht gelesen werden!" + Environment.NewLine + err,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning,
                        "Kurzprotokoll lesen",
                        err);
                }

                // The remembered column and direction are reapplied, so a reload keeps the order
                // the user chose with the column headers.
                SortiereProtokoll(FunktionenCore.ProgrammArgumente.DakotaVariante, SortierSpalte, SortierReihenFolge);
                FuelleKurzprotokollListe();
            }

            /// <summary>
            /// Löscht alle markierten Einträge von der Protokoll-Liste.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void MarkierteEintraegeLoeschen(object sender, EventArgs e)
            {
                // The question adapts to the selection count: one row gives "den markierten
                // Eintrag", three rows give "die 3 markierten Einträge".
                var overLayText =
                    $"Wollen Sie {(KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1 ? "den" : "die")} {(KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1 ? "markierten Eintrag" : $"{KurzprotokollFormular.listProtokoll.SelectedIndices.Count} markierten Einträge")} wirklich löschen?";

                if (MsgBox.Show(
                        KurzprotokollFormular,
                        MessageBoxIcon.Question,
                        overLayText,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Markierte Einträge löschen",
                        overLayText,
                        MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                LoescheMarkierteEintraege("Markierte Einträge löschen");
            }

            /// <summary>
            /// Löscht die im Kurzprotokoll markierten Einträge.
            /// </summary>
            /// <param name="ueberschrift">Die Überschrift der Info-Nachricht.</param>
            private void LoescheMarkierteEintraege(string ueberschrift)
            {
                Hauptformular.Cursor = Cursors.WaitCursor;

                var guidListe = new List<string>();

                // Every row is checked against the selection, and the display text of column 0 is
                // taken as the Guid. Column 0 must therefore show the entry's Guid.
                for (var i = 0; i < KurzprotokollFormular.listProtokoll.ListCount; i++)
                {
                    if (KurzprotokollFormular.listProtokoll.SelectedIndices.Contains(i))
                    {
                        guidListe.Add(KurzprotokollFormular.listProtokoll.GetDisplayText(i, 0));
                    }
                }

                // Counted before paired entries are added, so the message reports only the rows
                // the user marked.
                var anz = guidListe.Count;

                ErmittleZugehoerigeProtokolleintraege(ref guidListe);

                LoescheDateienDerProtokolleintraege(guidListe);

                var ergebnis = _protokoll.ProtokolleintragLoeschen(guidListe, out string errText);

                Hauptformular.Cursor = Cursors.Default;

                if (ergebnis == Protokoll.ErgebnisEnum.Error)
                {
                    MsgBox.Show(
                        KurzprotokollFormular,
                        MessageBoxIcon.Warning,
                        errText,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning,
                        ueberschrift,
                        errText);
                }

                AktualisiereKurzprotokollListe();

                if (ergebnis == Protokoll.ErgebnisEnum.Error)
                {
                    return;
                }

                var overLayText = $"{anz} {(anz == 1 ? "Eintrag wurde" : "Einträge wurden")} gelöscht!";

                MsgBox.Show(
                    KurzprotokollFormular,
                    MessageBoxIcon.Warning,
                    overLayText,
                    FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Warning,
                    ueberschrift,
                    overLayText);
            }

            /// <summary>
            /// Extends guidListe with partner entries. For an entry whose path is "X.AUF", the
            /// partner is the entry whose path is "X", and vice versa. Matching is
            /// case-insensitive. Guids already in the list are not filtered out, so a pair that was
            /// selected together ends up with both Guids twice.
            /// </summary>
            private void ErmittleZugehoerigeProtokolleintraege(ref List<string> guidListe)
            {
                var erg = new List<string>();
                var protokollEintraege = guidListe.SelectMany(guid => _protokollEintraege.Where(protokollEintrag => string.Compare(guid, protokollEintrag.Guid, StringComparison.OrdinalIgnoreCase) == 0));

                foreach (var protokollEintrag in protokollEintraege)
                {
                    // Entries without a file path have no partner and are skipped.
                    if (string.IsNullOrEmpty(protokollEintrag.Dateipfad))
                    {
                        continue;
                    }

                    string auftragsDatei;

                    // The length check keeps a path of exactly ".AUF" from giving an empty
                    // partner; such a path is instead paired with ".AUF.AUF".
                    if (protokollEintrag.Dateipfad.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase) && protokollEintrag.Dateipfad.Length > 4)
                    {
                        auftragsDatei = protokollEintrag.Dateipfad.Substring(0, protokollEintrag.Dateipfad.Length - 4);
                    }
                    else
                    {
                        auftragsDatei = protokollEintrag.Dateipfad + ".AUF";
                    }

                    erg.AddRange(_protokollEintraege.Where(
                            zugehoerigerProtokollEintrag
                                => string.Compare(zugehoerigerProtokollEintrag.Dateipfad, auftragsDatei, StringComparison.OrdinalIgnoreCase) == 0)
                        .Select(zugehoerigerProtokollEintrag => zugehoerigerProtokollEintrag.Guid));
                }

                // New Guids are added only after the loop, because the lazy SelectMany query above
                // still enumerates guidListe. Changing the list during that enumeration would
                // throw InvalidOperationException.
                if (erg.Count > 0)
                {
                    guidListe.AddRange(erg);
                }
            }

            /// <summary>
            /// For each Guid, the stored entry is read from _protokoll. The entry's file and its
            /// ".AUF" or base counterpart are deleted. Then, from the entry's action list, the
            /// archive file of the first ArchivierungNeuversandAuftrag action and its counterpart
            /// are deleted. Entries that cannot be read, or have no path, are skipped.
            /// </summary>
            private void LoescheDateienDerProtokolleintraege(IEnumerable<string> guidListe)
            {
                // The same variable is passed by ref to each read and overwritten for each Guid.
                var protokollEintrag = default(Protokoll.ProtokollEintrag);
                string errText = null;

                foreach (var guid in guidListe)
                {
                    if (_protokoll.ProtokolleintragLesen(ref protokollEintrag, guid, ref errText) != Protokoll.ErgebnisEnum.Ok)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(protokollEintrag.Dateipfad))
                    {
                        continue;
                    }

                    Helper.LoescheDatei(protokollEintrag.Dateipfad);

                    if (protokollEintrag.Dateipfad.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase) && protokollEintrag.Dateipfad.Length > 4)
                    {
                        Helper.LoescheDatei(protokollEintrag.Dateipfad.Substring(0, protokollEintrag.Dateipfad.Length - 4));
                    }
                    else
                    {
                        Helper.LoescheDatei(protokollEintrag.Dateipfad + ".AUF");
                    }

                    if (protokollEintrag.AktionsListe == null)
                    {
                        continue;
                    }

                    // Both branches end with break, so only the first matching action's archive
                    // files are deleted per entry.
                    foreach (var aktionsEintrag in protokollEintrag.AktionsListe.Where(aktionsEintrag => aktionsEintrag.Aktion == Konstanten.AktionEnum.ArchivierungNeuversandAuftrag))
                    {
                        Helper.LoescheDatei(aktionsEintrag.ArchivDatei);

                        if (aktionsEintrag.ArchivDatei.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase) && aktionsEintrag.ArchivDatei.Length > 4)
                        {
                            Helper.LoescheDatei(aktionsEintrag.ArchivDatei.Substring(0, aktionsEintrag.ArchivDatei.Length - 4));
                            break;
                        }

                        Helper.LoescheDatei(aktionsEintrag.ArchivDatei + ".AUF");
                        break;
                    }
                }
            }

            /// <summary>
            /// Behandelt das Ereignis, das ausgelöst wird, wenn der Benutzer auf die List2-Listbox im
            /// Kurzprotokoll klickt.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void ListProtokollClick(object sender, EventArgs e)
            {
                // Delete-faulty depends on a scan of the whole list. Delete-selected needs at
                // least one marked row, details needs exactly one, and print needs a non-empty
                // list. The ribbon buttons and context-menu items follow the same rules.
                Hauptformular.ribKurzProtoFehlerhafteLoeschen.Enabled = FehlerHafteEintraegeVorhanden();

                Hauptformular.ribKurzProtoMarkierteLoeschen.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
                Hauptformular.ribKurzProtoDrucken.Enabled = _protokollEintraege != null && _protokollEintraege.Count > 0;
                Hauptformular.ribKurzProtoDetails.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;

                Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
                Hauptformular.listeDruckenToolStripMenuItem.Enabled = _protokollEintraege != null && _protokollEintraege.Count > 0;
                Hauptformular.detailsAnzeigenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
            }

            private static bool IstFehlerHafterEintrag(Protokoll.ProtokollEintrag protokollEintrag)
            {
                // The steps are checked in a chain, and each later check runs only while the
                // previous one reported Ok. The entry counts as faulty only when the final status
                // is neither Ok nor NichtOk. For example, Ok at the check step followed by NichtOk
                // at decryption stops the chain and is not faulty. Any other status at any step
                // marks the entry as faulty.
                Protokoll.ProtokollEintrag.PruefZeitpunkt(protokollEintrag, out Protokoll.AktionErfolgreichEnum erfolgreich, out _);

                //2.) Danach wird geprüft ob der VerEntschl. Zeitpunkt gesandet ist
                if (erfolgreich == Protokoll.AktionErfolgreichEnum.Ok)
                {
                    Protokoll.ProtokollEintrag.VerEntschluesselnZeitpunkt(protokollEintrag, out erfolgreich, out _);
                }

                //3.) Danach wird geprüft ob der Transport (in das Archiv) Zeitpunkt gesetzt ist
                if (erfolgreich == Protokoll.AktionErfolgreichEnum.Ok)
                {
                    Protokoll.ProtokollEintrag.UebertragenZeitpunkt(protokollEintrag, out erfolgreich, out _);
                }

                //4.) Danach wird geprüft ob der Empfang der Verarbeitungsbestätigung Zeitpunkt gesetzt ist
                if (erfolgreich == Protokoll.AktionErfolgreichEnum.Ok)
                {
                    Protokoll.ProtokollEintrag.VerarbeitungsBestaetigungZeitpunkt(protokollEintrag, out erfolgreich, out _);
                }

                //5.) Danach wird geprüft ob der LoeschAuftrag Zeitpunkt gesesetzt ist
                if (erfolgreich == Protokoll.AktionErfolgreichEnum.Ok)
                {
                    Protokoll.ProtokollEintrag.LoeschAuftragZeitpunkt(protokollEintrag, out erfolgreich, out _);
                }

                if (erfolgreich == Protokoll.AktionErfolgreichEnum.Ok)
                {
                    return false;
                }

                //SonderFall Da keine Verschlüsselung bei Aufträgen für diese gesetzt wird
                if (erfolgreich == Protokoll.AktionErfolgreichEnum.NichtOk)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// A missing or empty list has no faulty entries. Otherwise the first faulty entry
            /// found ends the scan.
            /// </summary>
            private bool FehlerHafteEintraegeVorhanden()
            {
                if (_protokollEintraege == null)
                {
                    return false;
                }

                if (_protokollEintraege.Count == 0)
                {
                    return false;
                }

                return _protokollEintraege.Any(IstFehlerHafterEintrag);
            }

            /// <summary>
            /// Wird ausgelöst, bevor das Kontextmenü zur Protokoll-Listbox angezeigt wird.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void ContextMenuKurzProtokollOpening(object sender, CancelEventArgs e)
            {
                // Recomputed right before the menu opens, so the items match the selection even
                // when it changed without a click.
                Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
                Hauptformular.listeDruckenToolStripMenuItem.Enabled = _protokollEintraege != null && _protokollEintraege.Count > 0;
                Hauptformular.detailsAnzeigenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
            }

            /// <summary>
            /// Behandelt das Ereignis, das ausgelöst wird, wenn der Benutzer mit der Maus im Protokoll klickt.
            /// </summary>
            /// <param name="sender">Der Auslösder des Ereignisses.</param>
            /// <param name="e">Enthält Ereignisdaten des Ereignisses.</param>
            private void ListProtokollMouseClick(object sender, MouseEventArgs e)
            {
                // Prüfen, ob die rechte Maus-Taste gedrückt wurde
                if (e.Button != MouseButtons.Right)
                {
                    return;
                }

                // Prüfen, ob der Mausklick in der Protokoll-Listbox statt gefunden hat
                if (KurzprotokollFormular.listProtokoll.Bounds.Contains(e.Location))
                {
                    // The context menu opens at the screen position of the mouse cursor.
                    Hauptformular.contextMenuKurzProtokoll.Show(Cursor.Position);
                }
            }

            /// <summary>
            /// Wird ausgelöst, wenn auf den Kein eines Spaltenkopfes geklickt wird.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void SpaltenKopfClick(object sender, ColEventArgs e)
            {
                // Clicking a new column sorts it ascending. Clicking the same column again toggles
                // the direction, so two clicks on one column give ascending and then descending.
                if (SortierSpalte != e.ColIndex)
                {
                    SortierSpalte = e.ColIndex;
                    SortierReihenFolge = Protokoll.ProtokollEintrag.SortierReihenFolgeEnum.Aufsteigend;
                }
                else
                {
                    SortierReihenFolge = SortierReihenFolge == Protokoll.ProtokollEintrag.SortierReihenFolgeEnum.Absteigend
                        ? Protokoll.ProtokollEintrag.SortierReihenFolgeEnum.Aufsteigend
                        : Protokoll.ProtokollEintrag.SortierReihenFolgeEnum.Absteigend;
                }

                KurzprotokollFormular.Cursor = Cursors.WaitCursor;
                SortiereProtokoll(FunktionenCore.ProgrammArgumente.DakotaVariante, SortierSpalte, SortierReihenFolge);
                FuelleKurzprotokollListe();
                KurzprotokollFormular.Cursor = Cursors.Default;
            }

            /// <summary>
            /// Filtert die Liste des Kurzprotokolls nach dem Von-Datum.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void VonDatumGeaendert(object sender, EventArgs e)
            {
                // While KurzProtoFilternClick resets the filter controls it sets
                // IgnoriereFilterEreignisse, so those changes do not each trigger a refill. With
                // filtering off, a changed date is only applied once filtering is switched on.
                if (IgnoriereFilterEreignisse)
                {
                    return;
                }

                if (!DatenFiltern)
                {
                    return;
                }

                FuelleKurzprotokollListe();
            }

            /// <summary>
            /// Filtert die Liste des Kurzprotokolls nach dem Bis-Datum.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void BisDatumGeaendert(object sender, EventArgs e)
            {
                // Same guards as VonDatumGeaendert: no refill during a programmatic reset or while
                // filtering is off.
                if (IgnoriereFilterEreignisse)
                {
                    return;
                }

                if (!DatenFiltern)
                {
                    return;
                }

                FuelleKurzprotokollListe();
            }

            /// <summary>
            /// Filtert die Liste des Kurzprotokolls nach den Annahmestellen.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void AnnahmeStellenSelectedIndexChanged(object sender, EventArgs e)
            {
                // Same guards as the date handlers, so a selection made while filtering is off
                // only takes effect when filtering is switched on.
                if (IgnoriereFilterEreignisse)
                {
                    return;
                }

                if (!DatenFiltern)
                {
                    return;
                }

                FuelleKurzprotokollListe();
            }

            /// <summary>
            /// Filtert die Liste des Kurzprotokolls so, dass nur fehlerhafte Aufträge/Verarbeitungsbestätigungen
            /// angezeigt werden.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void NurFehlerhafteAnzeigenCheckedChanged(object sender, EventArgs e)
            {
                // Same guards as the other filter handlers: resets and changes made while
                // filtering is off do not refill the list.
                if (IgnoriereFilterEreignisse)
                {
                    return;
                }

                if (!DatenFiltern)
                {
                    return;
                }

                FuelleKurzprotokollListe();
            }

            /// <summary>
            /// Setzt/Löscht ein Filter auf das Kurzprotokoll.
            /// </summary>
            /// <param name="sender">Der Auslöser des Ereignisses.</param>
            /// <param name="e">Ereignisargumente.</param>
            private void KurzProtoFilternClick(object sender, EventArgs e)
            {
                // Toggles filtering. Switching off clears both dates, selects "Alle
                // Annahmestellen" at index 0 and unticks the error filter, with events suppressed,
                // and then refills once. Switching on refills with the current control values.
                DatenFiltern = !DatenFiltern;

                if (!DatenFiltern)
                {
                    IgnoriereFilterEreignisse = true;
                    Hauptformular.vonDatum.Text = string.Empty;
                    Hauptformular.vonDatum.ValueIsNull = true;
                    Hauptformular.bisDatum.Text = string.Empty;
                    Hauptformular.bisDatum.ValueIsNull = true;
                    Hauptformular.cboAnnahmeStellen.SelectedIndex = 0;
                    Hauptformular.chkNurFehlerhafteAnzeigen.Checked = false;
                    IgnoriereFilterEreignisse = false;
                }

                FuelleKurzprotokollListe();
            }

            /// <summary>
            /// Lädt die Annahmestellen in die Combobox, in der sie im Kurzprotokoll als Filter angezeigt werden.
            /// </summary>
            private static void FuelleAnnahmeStellenInKurzprotokoll()
            {
                // A temporary WinForms ComboBox is used only for its Sorted property, to put the
                // acceptance points in order before they are copied into the ribbon combo. An
                // acceptance point without an institution is shown under its Id.
                var cbTemp = new ComboBox();
                Hauptformular.cboAnnahmeStellen.Items.Clear();

                foreach (var annahmestelle in FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe)
                {
                    var item = new ComboBoxItem
                    {
                        Key = annahmestelle.Id,
                        Value = !string.IsNullOrEmpty(annahmestelle.Institution) ? annahmestelle.Institution : annahmestelle.Id
                    };

                    cbTemp.Items.Add(item);
                }

                cbTemp.Sorted = true;

                // The first item, "Alle Annahmestellen", carries the Tag "*". Index 0 is what
                // KurzProtoFilternClick selects to reset the filter.
                Hauptformular.cboAnnahmeStellen.Items.Add(new RibbonButton("Alle Annahmestellen"));
                Hauptformular.cboAnnahmeStellen.Items[Hauptformular.cboAnnahmeStellen.Items.Count - 1].Tag = "*";

                foreach (ComboBoxItem item in cbTemp.Items)
                {
                    Hauptformular.cboAnnahmeStellen.Items.Add(new RibbonButton(item.Value));
                    // Each ribbon item shows the display name and keeps the acceptance point's Id
                    // in Tag for filtering.
                    Hauptformular.cboAnnahmeStellen.Items[Hauptformular.cboAnnahmeStellen.Items.Count - 1].Tag = item.Key;
                }

                // The "Alle Annahmestellen" item added above means the list is not empty here, so
                // index 0 is selected.
                if (Hauptformular.cboAnnahmeStellen.Items.Count > 0)
                {
                    Hauptformular.cboAnnahmeStellen.SelectedIndex = 0;
                }
            }
        }
    }
}
