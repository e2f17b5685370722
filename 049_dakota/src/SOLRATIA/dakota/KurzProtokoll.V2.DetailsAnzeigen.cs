/*
 * Handles the details view, sorting and event wiring of the short protocol list inside DakotaGui.
 * SetzeEreignisse binds the filter controls, the list's mouse and keyboard events, the context
 * menu and the ribbon buttons to their handlers, and double-click, Enter, the ribbon button and
 * the menu item all lead to DetailsAnzeigen. DetailsAnzeigen takes the Guid from column 0 of the
 * first selected list row and finds the matching entry in the shared _protokollEintraege. It fills
 * a modal KurzprotokollDetailForm and attaches delete and resend handlers that call
 * LoescheMarkierteEintraege, VersendeEintragErneut and AktualisiereKurzprotokollListe.
 * ErmittleNutzdatenDatei finds the archived data file, which decides whether resending is offered.
 * SortiereProtokoll reorders _protokollEintraege in place with a comparer chosen by program
 * variant and column.
 */
#region

using C1.Win.C1List;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Variante;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

#endregion

// ReSharper disable once CheckNamespace
namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        public partial class KurzProtokoll
        {
            /// <summary>
            /// Protokolleinträge sortieren
            /// </summary>
            /// <param name="dakotaVariante">Die aktuelle Dakota-Variante</param>
            /// <param name="sortierSpalte">Die Spalte, nach der sortiert werden soll</param>
            /// <param name="sortierReihenFolge">Die Sortierreihenfolge</param>
            private void SortiereProtokoll(DakotaVarianteEnum dakotaVariante, int sortierSpalte, ProtokollEintrag.SortierReihenFolgeEnum sortierReihenFolge)
            {
                // An empty or missing list is left untouched, and the stored sort order is then
                // not changed either.
                if (_protokollEintraege == null || _protokollEintraege.Count == 0)
                    return;

                // The direction is stored in a static member of ProtokollEintrag instead of being
                // passed to the comparers, so it must be set before Sort runs. It stays set after
                // this method returns and affects later sorts too.
                ProtokollEintrag.SortierReihenFolge = sortierReihenFolge;

                // The same column index means different columns in each variant, so the int is
                // cast to the variant's own column enum. A variant or column without a case leaves
                // the list in its current order.
                switch (dakotaVariante)
                {
                    case DakotaVarianteEnum.Anwender:
                        // In the Anwender variant the columns include Kassenart and
                        // Dateifolgenummer, which the Leitstelle variant does not have.
                        switch ((SpaltenKurzprotokollAgEnum)sortierSpalte)
                        {
                            case SpaltenKurzprotokollAgEnum.Datei:
                                _protokollEintraege.Sort(ProtokollEintrag.DateinameVergleichen);
                                break;
                            case SpaltenKurzprotokollAgEnum.Kassenart:
                                _protokollEintraege.Sort(ProtokollEintrag.KassenartVergleichen);
                                break;
                            case SpaltenKurzprotokollAgEnum.Dateifolgenummer:
                                _protokollEintraege.Sort(ProtokollEintrag.DateifolgenummerVergleichen);
                                break;
                            case SpaltenKurzprotokollAgEnum.Pruefen:
                                _protokollEintraege.Sort(ProtokollEintrag.PruefZeitpunktVergleichen);
                                break;
                            case SpaltenKurzprotokollAgEnum.VerEntschluesseln:
                                _protokollEintraege.Sort(ProtokollEintrag.VerEntschluesselnZeitpunktVergleichen);
                                break;
                            case SpaltenKurzprotokollAgEnum.UebertragenEmpfangen:
                                _protokollEintraege.Sort(ProtokollEintrag.UebertragenZeitpunktVergleichen);
                                break;
                            case SpaltenKurzprotokollAgEnum.Uebertragungsart:
                                _protokollEintraege.Sort(ProtokollEintrag.UebertragungsartVergleichen);
                                break;
                        }
                        break;
                    case DakotaVarianteEnum.Leitstelle:
                        // In the Leitstelle variant, Absender and Empfaenger take the place of
                        // Kassenart and Dateifolgenummer. The remaining columns share their
                        // comparers with the Anwender variant.
                        switch ((SpaltenKurzprotokollLeEnum)sortierSpalte)
                        {
                            case SpaltenKurzprotokollLeEnum.Datei:
                                _protokollEintraege.Sort(ProtokollEintrag.DateinameVergleichen);
                                break;
                            case SpaltenKurzprotokollLeEnum.Absender:
                                _protokollEintraege.Sort(ProtokollEintrag.AbsenderVergleichen);
                                break;
                            case SpaltenKurzprotokollLeEnum.Empfaenger:
                                _protokollEintraege.Sort(ProtokollEintrag.EmpfaengerVergleichen);
                                break;
                            case SpaltenKurzprotokollLeEnum.Pruefen:
                                _protokollEintraege.Sort(ProtokollEintrag.PruefZeitpunktVergleichen);
                                break;
                            case SpaltenKurzprotokollLeEnum.VerEntschluesseln:
                                _protokollEintraege.Sort(ProtokollEintrag.VerEntschluesselnZeitpunktVergleichen);
                                break;
                            case SpaltenKurzprotokollLeEnum.UebertragenEmpfangen:
                                _protokollEintraege.Sort(ProtokollEintrag.UebertragenZeitpunktVergleichen);
                                break;
                            case SpaltenKurzprotokollLeEnum.Uebertragungsart:
                                _protokollEintraege.Sort(ProtokollEintrag.UebertragungsartVergleichen);
                                break;
                        }
                        break;
                }
            }

            /// <summary>
            /// Ereignisbehandlung für das Kurzprotokoll
            /// </summary>
            private void SetzeEreignisse()
            {
                // Each handler is first removed and then added. If this method runs more than
                // once, each handler therefore stays attached only once instead of firing several
                // times per event.
                Hauptformular.vonDatum.ChangeCommitted -= VonDatumGeaendert;
                Hauptformular.vonDatum.ChangeCommitted += VonDatumGeaendert;

                Hauptformular.bisDatum.ChangeCommitted -= BisDatumGeaendert;
                Hauptformular.bisDatum.ChangeCommitted += BisDatumGeaendert;

                Hauptformular.cboAnnahmeStellen.SelectedIndexChanged -= AnnahmeStellenSelectedIndexChanged;
                Hauptformular.cboAnnahmeStellen.SelectedIndexChanged += AnnahmeStellenSelectedIndexChanged;

                Hauptformular.chkNurFehlerhafteAnzeigen.CheckedChanged -= NurFehlerhafteAnzeigenCheckedChanged;
                Hauptformular.chkNurFehlerhafteAnzeigen.CheckedChanged += NurFehlerhafteAnzeigenCheckedChanged;

                Hauptformular.KurzProtoFiltern.Click -= KurzProtoFilternClick;
                Hauptformular.KurzProtoFiltern.Click += KurzProtoFilternClick;

                // The context menu items reuse the large images of the matching ribbon buttons, so
                // menu and ribbon show the same icons.
                Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Image = Hauptformular.ribKurzProtoMarkierteLoeschen.LargeImage;
                Hauptformular.detailsAnzeigenToolStripMenuItem.Image = Hauptformular.ribKurzProtoDetails.LargeImage;
                Hauptformular.listeDruckenToolStripMenuItem.Image = Hauptformular.ribKurzProtoDrucken.LargeImage;

                // A click on a column header goes to SpaltenKopfClick, which presumably leads into
                // SortiereProtokoll.
                KurzprotokollFormular.listProtokoll.ColHeadClick -= SpaltenKopfClick;
                KurzprotokollFormular.listProtokoll.ColHeadClick += SpaltenKopfClick;

                KurzprotokollFormular.listProtokoll.Click -= ListProtokollClick;
                KurzprotokollFormular.listProtokoll.Click += ListProtokollClick;

                // A double-click, the Enter key, the ribbon details button and the context menu
                // item all open the same details view. MouseEventArgs and KeyEventArgs are
                // accepted because DetailsAnzeigen takes a plain EventArgs.
                KurzprotokollFormular.listProtokoll.MouseDoubleClick -= DetailsAnzeigen;
                KurzprotokollFormular.listProtokoll.MouseDoubleClick += DetailsAnzeigen;

                KurzprotokollFormular.listProtokoll.MouseClick -= ListProtokollMouseClick;
                KurzprotokollFormular.listProtokoll.MouseClick += ListProtokollMouseClick;

                KurzprotokollFormular.listProtokoll.KeyDown -= ListProtokollKeyDown;
                KurzprotokollFormular.listProtokoll.KeyDown += ListProtokollKeyDown;

                Hauptformular.contextMenuKurzProtokoll.Opening -= ContextMenuKurzProtokollOpening;
                Hauptformular.contextMenuKurzProtokoll.Opening += ContextMenuKurzProtokollOpening;

                Hauptformular.ribKurzProtoDrucken.Click -= KurzProtoDrucken;
                Hauptformular.ribKurzProtoDrucken.Click += KurzProtoDrucken;

                Hauptformular.ribKurzProtoDetails.Click -= DetailsAnzeigen;
                Hauptformular.ribKurzProtoDetails.Click += DetailsAnzeigen;

                Hauptformular.ribKurzProtoMarkierteLoeschen.Click -= MarkierteEintraegeLoeschen;
                Hauptformular.ribKurzProtoMarkierteLoeschen.Click += MarkierteEintraegeLoeschen;

                Hauptformular.ribKurzProtoFehlerhafteLoeschen.Click -= FehlerhafteEintraegeLoeschen;
                Hauptformular.ribKurzProtoFehlerhafteLoeschen.Click += FehlerhafteEintraegeLoeschen;

                Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Click -= MarkierteEintraegeLoeschen;
                Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Click += MarkierteEintraegeLoeschen;

                Hauptformular.listeDruckenToolStripMenuItem.Click -= KurzProtoDrucken;
                Hauptformular.listeDruckenToolStripMenuItem.Click += KurzProtoDrucken;

                Hauptformular.detailsAnzeigenToolStripMenuItem.Click -= DetailsAnzeigen;
                Hauptformular.detailsAnzeigenToolStripMenuItem.Click += DetailsAnzeigen;
            }

            /// <summary>
            /// Verarbeitung von Tastatureingaben in der Liste
            /// </summary>
            private void ListProtokollKeyDown(object sender, KeyEventArgs e)
            {
                // Only Enter opens the details. The list handles every other key as usual.
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                    DetailsAnzeigen(sender, e);
            }

            /// <summary>
            /// Die Detaillierten Kurzprotokolldetails anzeigen
            /// </summary>
            private void DetailsAnzeigen(object sender, EventArgs e)
            {
                // Guid des markierten Protokolleintrages zur Anzeige der Details ermitteln
                var guid = string.Empty;
                // The rows are scanned in order, so with several rows selected the details show
                // the topmost one. Column 0 holds the Guid of each row.
                for (var i = 0; i < KurzprotokollFormular.listProtokoll.ListCount; i++)
                {
                    if (!KurzprotokollFormular.listProtokoll.SelectedIndices.Contains(i))
                        continue;
                    // GetDisplayText returns the text as shown in the list. The comparison below
                    // is therefore a string comparison that ignores case.
                    guid = KurzprotokollFormular.listProtokoll.GetDisplayText(i, 0);
                    break;
                }

                // den Protokolleintrag aus der Gui Protokollliste ermitteln
                var detailProtokollEintrag = _protokollEintraege
                    .FirstOrDefault(protokollEintrag =>
                        string.Compare(guid, protokollEintrag.Guid,
                            StringComparison.OrdinalIgnoreCase) == 0);
                // With no selected row, or with a Guid that has no entry in _protokollEintraege,
                // no form is created and nothing is shown.
                if (detailProtokollEintrag == null)
                {
                    return;
                }

                // Ein Formular zur Anzeige der Details des Eintrages vorbereiten
                var kurzprotokollDetailForm = new KurzprotokollDetailForm
                {
                    Text = string.Format(StringHelper.FormatProvider, "Kurzprotokolldetails {0}", detailProtokollEintrag.Guid)
                };
                // Zum Löschen das Ereignis anhängen
                kurzprotokollDetailForm.cmdLoeschen.Click +=
                    (km, g) =>
                    {
                        // The question defaults to the second button (No), so pressing Enter by
                        // accident does not delete the entry.
                        if (MsgBox.Show(kurzprotokollDetailForm, MessageBoxIcon.Question,
                                "Wollen Sie den Eintrag wirklich löschen?", FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Eintrag löschen",
                                "Wollen Sie den Eintrag wirklich löschen?",
                                MessageBoxButtons.YesNo,
                                MessageBoxDefaultButton.Button2) ==
                            DialogResult.No)
                            return;

                        // The delete works on the list's current selection, so the selection is
                        // first narrowed to the row of detailProtokollEintrag.
                        KurzprotokollFormular.listProtokoll.SelectedIndices.Clear();
                        // This finds the list row whose column 0 matches the entry's Guid and
                        // selects only that row. It stops at the first match.
                        for (var zeile = 0; zeile < KurzprotokollFormular.listProtokoll.ListCount; zeile++)
                        {
                            if (string.Compare(KurzprotokollFormular.listProtokoll.GetDisplayText(zeile, 0), detailProtokollEintrag.Guid, StringComparison.OrdinalIgnoreCase) != 0)
                                continue;
                            KurzprotokollFormular.listProtokoll.SelectedIndices.Add(zeile);
                            break;
                        }
                        // The delete goes through the same routine as deleting marked rows, with
                        // this text as the dialog title. The details form is closed afterwards,
                        // because its entry is gone.
                        LoescheMarkierteEintraege("Eintrag löschen");

                        // Das Formular wieder schließen
                        kurzprotokollDetailForm.Close();
                    };

                // Wenn die Nutzdatendatei aus irgendeinem Grund nicht vorhanden ist, kann ein Erneuter Versand nicht möglich sein
                // Dieses prüfen wir, und schalten evtl. den Versendeknopf ab
                var nutzdatenDatei = ErmittleNutzdatenDatei(detailProtokollEintrag.AktionsListe, detailProtokollEintrag.Guid);
                // Resending needs both the data file and its order record file, which is the same
                // path with ".AUF" appended. An empty path from ErmittleNutzdatenDatei makes both
                // checks false, so the button is disabled.
                kurzprotokollDetailForm.cmdNeuversand.Enabled = File.Exists(nutzdatenDatei) && File.Exists(nutzdatenDatei + ".AUF");
                if (kurzprotokollDetailForm.cmdNeuversand.Enabled)
                {
                    // The resend handler is attached only when the button is enabled, so a
                    // disabled button never has a handler behind it.
                    kurzprotokollDetailForm.cmdNeuversand.Click += (kn, g) =>
                {
                        var nachricht = "Wollen Sie die Datei wirklich erneut versenden?";
                        if (MsgBox.Show(kurzprotokollDetailForm, MessageBoxIcon.Question,
                            nachricht, FunktionenCore.ProgrammTitel,
                            TaskDialogCommonIcon.Information,
                            "Neuversand",
                            nachricht,
                            MessageBoxButtons.YesNo,
                            MessageBoxDefaultButton.Button2) ==
                        DialogResult.No)
                            return;

                        string fehlerMeldung;
                        // VersendeEintragErneut reports failure through its return value and gives
                        // the reason in fehlerMeldung, which is shown to the user.
                        if (!VersendeEintragErneut(kurzprotokollDetailForm, nutzdatenDatei, detailProtokollEintrag, out fehlerMeldung))
                        {
                            nachricht = string.Format(StringHelper.FormatProvider, "Die Datei konnte nicht versandt werden! {0}", fehlerMeldung);
                            MsgBox.Show(kurzprotokollDetailForm, MessageBoxIcon.Warning,
                                nachricht, FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Warning,
                                "Neuversand",
                                nachricht);
                            // The list is refreshed even after a failed resend, but the details
                            // form stays open so the user can try again or close it.
                            AktualisiereKurzprotokollListe();
                            return;
                        }

                        nachricht = "Die Datei wurde erfolgreich versandt!";
                        MsgBox.Show(kurzprotokollDetailForm, MessageBoxIcon.Information,
                            nachricht, FunktionenCore.ProgrammTitel,
                            TaskDialogCommonIcon.Information,
                            "Neuversand",
                            nachricht);

                        // After a successful resend the list is refreshed first and only then is
                        // the form closed, so the new state is visible at once.
                        AktualisiereKurzprotokollListe();
                        // Das Formular wieder schließen
                        kurzprotokollDetailForm.Close();

                    };
                }

                // These defaults remain if no non-Original transfer is found. The type text is
                // then empty and the ResponseId fields are hidden.
                var uebertragung = new SOLRATIA.dakota.UebertragungCore();
                var uebertragungsArtString = string.Empty;
                var letzteUebertragungsArt = UebertragungCore.UebertragungsArtEnum.Original;
                var responseId = string.Empty;
                if (detailProtokollEintrag.AktionsListe != null)
                {
                    // The action list is walked from the end, so the newest action counts. For
                    // example, with [Original send, Antwort received with ResponseId R1], index 1
                    // is checked first and gives type Antwort and ResponseId R1.
                    for (var index = detailProtokollEintrag.AktionsListe.Count - 1; index >= 0; index--)
                    {
                        var eintrag = detailProtokollEintrag.AktionsListe[index];
                        // Actions with type Original are skipped, so only an Antwort or another
                        // non-Original transfer is shown.
                        if (eintrag.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Original)
                            continue;

                        // Sending to or receiving from the customer server ends the search. Its
                        // type is taken even when it has no ResponseId.
                        if (eintrag.Aktion == AktionEnum.NutzdatendateiVonKundenServerEmpfangen ||
                            eintrag.Aktion == AktionEnum.NutzdatendateiAnKundenServerGesendet)
                        {
                            // das wird die letzte Aktion sein!
                            uebertragungsArtString = uebertragung.UebertragungsartKurzBezeichnung(eintrag.UebertragungsArt);
                            letzteUebertragungsArt = eintrag.UebertragungsArt;
                            if (string.IsNullOrEmpty(eintrag.ResponseId))
                                break;

                            responseId = eintrag.ResponseId;
                            break;
                        }
                        // Sending to an Annahmestelle is treated in the same way, with type and,
                        // if present, ResponseId.
                        if (eintrag.Aktion == AktionEnum.NutzdatendateiAnAnnahmestelleGesendet)
                        {
                            // das ist eine Aktion aus KAN befehlssendung
                            uebertragungsArtString = uebertragung.UebertragungsartKurzBezeichnung(eintrag.UebertragungsArt);
                            letzteUebertragungsArt = eintrag.UebertragungsArt;
                            if (string.IsNullOrEmpty(eintrag.ResponseId))
                                break;

                            responseId = eintrag.ResponseId;
                            break;
                        }
                    }
                }
                // A non-empty ResponseId from a status query replaces the one from the action
                // list. Because the loop does not stop, the last non-empty one in the list wins.
                if (detailProtokollEintrag.StatusabfrageListe != null)
                {
                    foreach (var eintrag in detailProtokollEintrag.StatusabfrageListe)
                    {
                        if (!string.IsNullOrEmpty(eintrag.ResponseId))
                            // Die Response-Id bleibt so lange erhalten, bis die Quittung vorhanden ist
                            responseId = eintrag.ResponseId;
                    }
                }

                // The ResponseId label and text box are shown only when the last counted transfer
                // was an Antwort. Otherwise the text is still set but cannot be seen.
                kurzprotokollDetailForm.lblResponseId.Visible = letzteUebertragungsArt == UebertragungCore.UebertragungsArtEnum.Antwort;
                kurzprotokollDetailForm.txtResponseId.Visible = letzteUebertragungsArt == UebertragungCore.UebertragungsArtEnum.Antwort;
                kurzprotokollDetailForm.txtResponseId.Text = responseId;
                kurzprotokollDetailForm.txtVersandEmpfangsart.Text = uebertragungsArtString;

                // DateiTyp
                switch (detailProtokollEintrag.DateiTyp)
                {
                    // Each file type gets a fixed German display text. A value without its own
                    // case shows "Unbekannt".
                    case DateiTypEnum.Nutzdaten:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Nutzdatendatei";
                        break;
                    case DateiTypEnum.AuftragsSatzVonNutzdaten:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Auftragssatzdatei der NutzdatenDatei";
                        break;
                    case DateiTypEnum.Container:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Verschlüsselte Datei";
                        break;
                    case DateiTypEnum.AuftragsSatzVonContainer:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Auftragssatzdatei der verschlüsselten Datei";
                        break;
                    case DateiTypEnum.Statusabfrage:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Statusabfrage";
                        break;
                    case DateiTypEnum.Quittung:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Quittung";
                        break;
                    case DateiTypEnum.AuftragsSatzOhneNutzdaten:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Auftragssatzdatei ohne Nutzdatendatei";
                        break;
                    case DateiTypEnum.NutzdatenOhneAuftragsSatz:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Nutzdatendatei ohne Auftragssatzdatei";
                        break;
                    case DateiTypEnum.ZertifizierungsAntrag:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Zertifizierungsantrag";
                        break;
                    case DateiTypEnum.TechnischerFehler:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Technischer Fehler";
                        break;
                    default:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Unbekannt";
                        break;
                }

                kurzprotokollDetailForm.Guid = detailProtokollEintrag.Guid;

                // Kassenart applies only in the Anwender variant. In every other variant the field
                // and its label are hidden and left empty.
                kurzprotokollDetailForm.txtKassenArt.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante ==
                                                               DakotaVarianteEnum.Anwender;
                kurzprotokollDetailForm.lblKassenArt.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante ==
                                                               DakotaVarianteEnum.Anwender;
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Anwender)
                {
                    kurzprotokollDetailForm.txtKassenArt.Text = ProtokollEintrag.KassenartWert(detailProtokollEintrag);
                }

                // In the Anwender variant, sender and receiver are shown as stored in the entry.
                // In the other variant they are resolved to names through
                // ErmittleNameDesAbsendersOderEmpfaengers.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Anwender)
                {
                    kurzprotokollDetailForm.txtAbsender.Text = ProtokollEintrag.AbsenderWert(detailProtokollEintrag);
                    kurzprotokollDetailForm.txtEmpfaenger.Text = ProtokollEintrag.EmpfaengerWert(detailProtokollEintrag);
                }
                else
                {
                    kurzprotokollDetailForm.txtAbsender.Text = ErmittleNameDesAbsendersOderEmpfaengers(ProtokollEintrag.AbsenderWert(detailProtokollEintrag));
                    kurzprotokollDetailForm.txtEmpfaenger.Text = ErmittleNameDesAbsendersOderEmpfaengers(ProtokollEintrag.EmpfaengerWert(detailProtokollEintrag));
                }
                DateTime? zeitpunkt;
                AktionErfolgreichEnum aktionErfolgreich;
                string meldung;
                // The success flag returned in aktionErfolgreich is not used here. Only the time
                // and the message reach the form.
                zeitpunkt = ProtokollEintrag.PruefZeitpunkt(detailProtokollEintrag, out aktionErfolgreich, out meldung);
                // The text is the time as dd.MM.yyyy HH:mm:ss, then a line break and the message
                // if there is one. With no time but a message, the text starts with the line
                // break. With neither, it is empty.
                kurzprotokollDetailForm.txtPruefen.Text = string.Format(StringHelper.FormatProvider, "{0}{1}{2}", zeitpunkt.HasValue ? string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", zeitpunkt) : string.Empty, !string.IsNullOrEmpty(meldung) ? Environment.NewLine : string.Empty, meldung);

                zeitpunkt = ProtokollEintrag.VerEntschluesselnZeitpunkt(detailProtokollEintrag, out aktionErfolgreich, out meldung);
                kurzprotokollDetailForm.txtVerEntschluesseln.Text = string.Format(StringHelper.FormatProvider, "{0}{1}{2}", zeitpunkt.HasValue ? string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", zeitpunkt) : string.Empty, !string.IsNullOrEmpty(meldung) ? Environment.NewLine : string.Empty, meldung);

                zeitpunkt = ProtokollEintrag.UebertragenZeitpunkt(detailProtokollEintrag, out aktionErfolgreich, out meldung);
                kurzprotokollDetailForm.txtUebertragenEmpfangen.Text = string.Format(StringHelper.FormatProvider, "{0}{1}{2}", zeitpunkt.HasValue ? string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", zeitpunkt) : string.Empty, !string.IsNullOrEmpty(meldung) ? Environment.NewLine : string.Empty, meldung);
                // The file name is filled last, after all other fields, and just before the modal
                // dialog is shown.
                kurzprotokollDetailForm.txtDatei.Text = ProtokollEintrag.DateinamenWert(detailProtokollEintrag);

                // Anzeige mittig über dem Kurzprotokoll-Formular
                kurzprotokollDetailForm.ShowDialog(KurzprotokollFormular);

            }

            /// <summary>
            /// Ermittle Nutzdatendatei
            /// </summary>
            private string ErmittleNutzdatenDatei(List<AktionsEintrag> aktionsListe, string guidDesProtokollEintrags)
            {
                var nutzdatendatei = string.Empty;
                var auftragsSatzDatei = string.Empty;
                // Without an action list there is no archive action to search for, so no path is
                // returned.
                if (aktionsListe == null)
                {
                    return string.Empty;
                }

                // Die Aktion suchen, mit der die Nutzdatendatei ins Archiv verschoben wurde. Sie enthält den Vollpfad zur Datei im Archiv
                foreach (var aktion in aktionsListe)
                {
                    // Only the first action that moved the data file into the archive counts. Its
                    // ArchivDatei is the full path of the file in the archive.
                    if (aktion.Aktion != AktionEnum.NutzdatendateiInsArchivVerschoben)
                        continue;
                    nutzdatendatei = aktion.ArchivDatei;
                    auftragsSatzDatei = nutzdatendatei + ".AUF";
                    break;
                }

                // If no such action exists, the method returns without searching the certificate
                // archive.
                if (string.IsNullOrEmpty(nutzdatendatei))
                    return string.Empty;

                // Ist die Datei nicht mehr vorhanden, wird im Archiv des aktiven Zertifikats nach der Guid gesucht
                if (!File.Exists(nutzdatendatei))
                {
                    // The fallback searches the "Archiv" folder under the directory of the active
                    // certificate. This line runs before the try, so only the search itself is
                    // covered by the catch.
                    var zertifikatDateiPfad = Path.Combine(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, "Archiv");
                    try
                    {
                        // The pattern finds every file whose name contains the Guid, in all
                        // subfolders. An empty result ends the search without a path.
                        var quittungsArchivDateien = Directory.GetFiles(zertifikatDateiPfad, "*" + guidDesProtokollEintrags + "*.*",
                            SearchOption.AllDirectories);
                        if (quittungsArchivDateien.Length == 0)
                            return string.Empty;

                        foreach (var dateiname in quittungsArchivDateien)
                        {
                            // Order record files end in ".auf" in any case and are skipped, so
                            // only data files are chosen. Because the loop does not stop, the last
                            // data file found wins.
                            if (dateiname.EndsWith(".auf", StringComparison.OrdinalIgnoreCase))
                                continue;
                            // Directory.GetFiles returns paths that already include the search
                            // folder. Path.Combine keeps a rooted second argument as it is, so the
                            // found path is used unchanged.
                            nutzdatendatei = Path.Combine(zertifikatDateiPfad, dateiname);
                            auftragsSatzDatei = nutzdatendatei + ".AUF";
                        }
                    }
                    catch (Exception e)
                    {
                        // Any error while searching, such as a folder that cannot be read, is only
                        // logged as a warning. The method then returns an empty path, and the
                        // caller disables resending.
                        FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden. {1}", zertifikatDateiPfad, e.Message));
                        return string.Empty;
                    }
                }
                // A data file is returned only when its ".AUF" file exists. DetailsAnzeigen checks
                // both files again before enabling the resend button.
                if (!File.Exists(auftragsSatzDatei))
                    return string.Empty;
                return nutzdatendatei;
            }
        }
    }
}
