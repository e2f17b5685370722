/*
 * Shows the short log (Kurzprotokoll) in the main window and handles its detail dialog. Anzeigen
 * creates a fresh form and reads every entry through a Protokoll built on the active certificate's
 * directory. It then resets the filter controls and calls SetzeKurzprotokoll, which fills, sorts,
 * lists and wires the ribbon, context-menu and list events. The class shares state across these
 * steps: protokollEintraege, SortierSpalte, SortierReihenFolge and the static
 * Protokoll.ProtokollEintrag.SortierReihenFolge. DetailsAnzeigen takes the GUID of the selected
 * row and fills a modal detail dialog for the matching entry. Its resend button is offered only
 * when ErmittleNutzdatenDatei finds both the data file and its ".AUF" companion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using C1.Win.C1List;
using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Views;

namespace Solratia.dakota
{
    public partial class DakotaGui
    {
        /// <summary>
        /// Verwaltung des Kurzprotokolls
        /// </summary>
        public partial class KurzProtokoll
        {
            /// <summary>
            /// Anzeigen des Kurzprotokolls
            /// </summary>
            public void Anzeigen()
            {
                // The wait cursor is set on both the current thread cursor and the main form. Both
                // are put back to Default only near the end of SetzeKurzprotokoll, after sorting
                // and filling the list.
                Cursor.Current = Cursors.WaitCursor;
                Hauptformular.Cursor = Cursors.WaitCursor;

                // A new form instance is created on every call, so a form from an earlier call is
                // replaced, not reused.
                KurzprotokollFormular = new KurzprotokollForm();

                // The ribbon button that ends the short log, and its group, are visible only when
                // the program was started with the KurzprotokollAnzeigen function. In normal use
                // the short log is one view among others.
                Hauptformular.ribbonKurzProtoBeenden.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.KurzprotokollAnzeigen;
                Hauptformular.ribbonKurzProtoBeenden.Group.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.KurzprotokollAnzeigen;

                Hauptformular.ribTabKurzProtokoll.Visible = true;
                Hauptformular.SelectTab(Hauptformular.ribTabKurzProtokoll);

                // The log is read from the active certificate's directory, so a different active
                // certificate shows a different log.
                var zertifikatsVerzeichnis = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis;
                // The three limit settings from the general options are copied into the Protokoll
                // instance before any entry is read.
                this.protokoll = new Protokoll(zertifikatsVerzeichnis)
                {
                    ProtokolleintraegeBegrenzen = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen,
                    MaximaleAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl,
                    RestAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl
                };

                // The old list, if there is one, is emptied before its reference is replaced by
                // the freshly read list. A null list from a first call is skipped by the
                // null-conditional call.
                this.protokollEintraege?.Clear();
                this.protokollEintraege = this.protokoll.AlleProtokolleintraegeLesen(out var fehlermeldung);
                // On a read error the message is shown and the list control is disabled. Execution
                // still continues with whatever list AlleProtokolleintraegeLesen returned;
                // SortiereProtokoll tolerates a null or empty list.
                if (!string.IsNullOrWhiteSpace(fehlermeldung))
                {
                    MsgBox.Show(this.KurzprotokollFormular, "Das Kurzprotokoll kann nicht gelesen werden!" + Environment.NewLine + fehlermeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Kurzprotokoll lesen", fehlermeldung);
                    this.KurzprotokollFormular.listProtokoll.Enabled = false;
                }

                // IgnoriereFilterEreignisse is raised around the control resets so that code
                // checking it can skip them. From the second call on, FilterChanged is already
                // attached and would otherwise fire for each reset. The flag must be lowered again
                // afterwards.
                this.DatenFiltern = false;
                this.IgnoriereFilterEreignisse = true;
                Hauptformular.KurzProtoFiltern.Pressed = false;
                Hauptformular.vonDatum.Text = string.Empty;
                Hauptformular.vonDatum.ValueIsNull = true;
                Hauptformular.bisDatum.Text = string.Empty;
                Hauptformular.bisDatum.ValueIsNull = true;
                Hauptformular.chkNurFehlerhafteAnzeigen.Checked = false;
                this.IgnoriereFilterEreignisse = false;

                // This must run after the entries are loaded and the filters are reset, because it
                // sorts and lists protokollEintraege.
                this.SetzeKurzprotokoll();
                SetzeFormularInHauptPanel(KurzprotokollFormular);
            }

            /// <summary>
            /// Kurzprotokoll im Dialogformular anzeigen
            /// </summary>
            private void SetzeKurzprotokoll()
            {
                // The receiving-office list is filled first, then the column headers are set for
                // the variant: Ag gets its own headers and every other variant gets the Le
                // headers.
                this.FuelleAnnahmeStellenInKurzprotokoll();

                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag)
                {
                    this.SetzeHeaderKurzprotokollAg();
                }
                else
                {
                    this.SetzeHeaderKurzprotokollLe();
                }

                // Focus auf Formular zur Tastatureingabe ohne vorherige Mausklicks
                this.KurzprotokollFormular.Select();

                // The default sort is descending by the check (Pruefen) column. The index comes
                // from the enum of the current variant because ColumnsAg and ColumnsLe are
                // separate enums, and the same column need not have the same number in both.
                this.SortierReihenFolge = Protokoll.ProtokollEintrag.SortOrder.Descending;

                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag)
                {
                    this.SortierSpalte = (int)ColumnsAg.Pruefen;
                }
                else
                {
                    this.SortierSpalte = (int)ColumnsLe.Pruefen;
                }

                // The list is sorted before FuelleKurzprotokollListe, so rows are listed in sorted
                // order. Events are wired only after the list is filled.
                this.SortiereProtokoll(FunktionenCore.ProgrammArgumente.DakotaVariante, this.SortierSpalte, this.SortierReihenFolge);
                this.FuelleKurzprotokollListe();
                this.SetzeEreignisse();
                Hauptformular.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
                // Focus ends on the list so that the Enter key reaches ListProtokollKeyDown
                // without a prior mouse click.
                this.KurzprotokollFormular.listProtokoll.Select();
            }

            /// <summary>
            /// Sortiert nach der ausgewählten Spalte und speichert die Sortierung
            /// </summary>
            /// <param name="dakotaVariante">aktuelle Variante der Anwendung LE oder AG</param>
            /// <param name="sortierSpalte">die zu sortiernde Spalte in der Liste; die Angabe muss korelieren mit Slaplte'n</param>
            /// <param name="sortierReihenFolge">die Sortierreihenfolge; <see cref="Protokoll.ProtokollEintrag.SortierReihenFolge"/></param>
            private void SortiereProtokoll(Variante.DakotaVariante dakotaVariante, int sortierSpalte, Protokoll.ProtokollEintrag.SortOrder sortierReihenFolge)
            {
                // A null or empty list returns before the static sort order is changed.
                if (this.protokollEintraege == null || this.protokollEintraege.Count == 0)
                {
                    return; // keine Einträge im Protokoll zum Sortieren
                }

                // The order is stored in a static property on ProtokollEintrag before any Sort
                // call. Being static, it is shared by every list sorted with these comparison
                // methods.
                Protokoll.ProtokollEintrag.SortierReihenFolge = sortierReihenFolge;

                switch (dakotaVariante)
                {
                    case Variante.DakotaVariante.Ag:

                        // The column index is cast to the Ag enum. The three Info columns return
                        // without sorting and leave the current order, and so does any value that
                        // matches no case. For example, (int)ColumnsAg.Kassenart sorts with
                        // KassenartVergleichen. List.Sort is not stable, so entries that compare
                        // equal may change places.
                        switch ((ColumnsAg)sortierSpalte)
                        {
                            case ColumnsAg.PruefenInfo:
                            case ColumnsAg.VerEntschluesselnInfo:
                            case ColumnsAg.UebertragenEmpfangenInfo:
                                return;
                            case ColumnsAg.Datei:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.DateinameVergleichen);
                                break;
                            case ColumnsAg.Kassenart:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.KassenartVergleichen);
                                break;
                            case ColumnsAg.Dateifolgenummer:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.DateifolgenummerVergleichen);
                                break;
                            case ColumnsAg.Pruefen:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.PruefZeitpunktVergleichen);
                                break;
                            case ColumnsAg.VerEntschluesseln:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.VerEntschluesselnZeitpunktVergleichen);
                                break;
                            case ColumnsAg.UebertragenEmpfangen:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.UebertragenZeitpunktVergleichen);
                                break;
                            case ColumnsAg.Uebertragungsart:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.UebertragungsartVergleichen);
                                break;
                        }

                        break;

                    // The Le variant has no Kassenart or Dateifolgenummer column but sorts by
                    // Absender and Empfaenger instead. A variant that is neither Ag nor Le falls
                    // through both cases and leaves the list unsorted.
                    case Variante.DakotaVariante.Le:

                        switch ((ColumnsLe)sortierSpalte)
                        {
                            case ColumnsLe.Datei:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.DateinameVergleichen);
                                break;
                            case ColumnsLe.Absender:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.AbsenderVergleichen);
                                break;
                            case ColumnsLe.Empfaenger:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.EmpfaengerVergleichen);
                                break;
                            case ColumnsLe.Pruefen:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.PruefZeitpunktVergleichen);
                                break;
                            case ColumnsLe.VerEntschluesseln:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.VerEntschluesselnZeitpunktVergleichen);
                                break;
                            case ColumnsLe.UebertragenEmpfangen:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.UebertragenZeitpunktVergleichen);
                                break;
                            case ColumnsLe.Uebertragungsart:
                                this.protokollEintraege.Sort(Protokoll.ProtokollEintrag.UebertragungsartVergleichen);
                                break;
                            case ColumnsLe.PruefenInfo:
                            case ColumnsLe.VerEntschluesselnInfo:
                            case ColumnsLe.UebertragenEmpfangenInfo:
                                return;
                        }

                        break;
                }
            }

            /// <summary>
            /// Ereignisse der UI-Elemente setzen
            /// </summary>
            private void SetzeEreignisse()
            {
                // Each handler is first removed and then added, so repeated calls to Anzeigen
                // leave exactly one subscription per event. Removing a handler that is not
                // attached does nothing.
                Hauptformular.vonDatum.ChangeCommitted -= this.FilterChanged;
                Hauptformular.vonDatum.ChangeCommitted += this.FilterChanged;

                Hauptformular.bisDatum.ChangeCommitted -= this.FilterChanged;
                Hauptformular.bisDatum.ChangeCommitted += this.FilterChanged;

                Hauptformular.cboAnnahmeStellen.SelectedIndexChanged -= this.FilterChanged;
                Hauptformular.cboAnnahmeStellen.SelectedIndexChanged += this.FilterChanged;

                Hauptformular.chkNurFehlerhafteAnzeigen.CheckedChanged -= this.FilterChanged;
                Hauptformular.chkNurFehlerhafteAnzeigen.CheckedChanged += this.FilterChanged;

                Hauptformular.KurzProtoFiltern.Click -= this.KurzProtoFilternClick;
                Hauptformular.KurzProtoFiltern.Click += this.KurzProtoFilternClick;

                // The context-menu items take their images from the matching ribbon buttons, so
                // both places show the same icon.
                Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Image = Hauptformular.ribKurzProtoMarkierteLoeschen.LargeImage;
                Hauptformular.detailsAnzeigenToolStripMenuItem.Image = Hauptformular.ribKurzProtoDetails.LargeImage;
                Hauptformular.listeDruckenToolStripMenuItem.Image = Hauptformular.ribKurzProtoDrucken.LargeImage;

                // Clicking a column header goes to SpaltenKopfClick, which is where sorting by
                // another column is started.
                this.KurzprotokollFormular.listProtokoll.ColHeadClick -= this.SpaltenKopfClick;
                this.KurzprotokollFormular.listProtokoll.ColHeadClick += this.SpaltenKopfClick;

                this.KurzprotokollFormular.listProtokoll.Click -= this.ListProtokollClick;
                this.KurzprotokollFormular.listProtokoll.Click += this.ListProtokollClick;

                // DetailsAnzeigen is reached from a double click, the ribbon, the context menu and
                // the Enter key. For that reason it ignores sender and args and reads only the
                // list selection.
                this.KurzprotokollFormular.listProtokoll.MouseDoubleClick -= this.DetailsAnzeigen;
                this.KurzprotokollFormular.listProtokoll.MouseDoubleClick += this.DetailsAnzeigen;

                this.KurzprotokollFormular.listProtokoll.MouseClick -= this.ListProtokollMouseClick;
                this.KurzprotokollFormular.listProtokoll.MouseClick += this.ListProtokollMouseClick;

                this.KurzprotokollFormular.listProtokoll.KeyDown -= this.ListProtokollKeyDown;
                this.KurzprotokollFormular.listProtokoll.KeyDown += this.ListProtokollKeyDown;

                Hauptformular.contextMenuKurzProtokoll.Opening -= this.ContextMenuKurzProtokollOpening;
                Hauptformular.contextMenuKurzProtokoll.Opening += this.ContextMenuKurzProtokollOpening;

                Hauptformular.ribKurzProtoDrucken.Click -= this.KurzProtoDrucken;
                Hauptformular.ribKurzProtoDrucken.Click += this.KurzProtoDrucken;

                Hauptformular.ribKurzProtoDetails.Click -= this.DetailsAnzeigen;
                Hauptformular.ribKurzProtoDetails.Click += this.DetailsAnzeigen;

                Hauptformular.ribKurzProtoMarkierteLoeschen.Click -= this.MarkierteEintraegeLoeschen;
                Hauptformular.ribKurzProtoMarkierteLoeschen.Click += this.MarkierteEintraegeLoeschen;

                Hauptformular.ribKurzProtoFehlerhafteLoeschen.Click -= this.FehlerhafteEintraegeLoeschen;
                Hauptformular.ribKurzProtoFehlerhafteLoeschen.Click += this.FehlerhafteEintraegeLoeschen;

                Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Click -= this.MarkierteEintraegeLoeschen;
                Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Click += this.MarkierteEintraegeLoeschen;

                Hauptformular.listeDruckenToolStripMenuItem.Click -= this.KurzProtoDrucken;
                Hauptformular.listeDruckenToolStripMenuItem.Click += this.KurzProtoDrucken;

                Hauptformular.detailsAnzeigenToolStripMenuItem.Click -= this.DetailsAnzeigen;
                Hauptformular.detailsAnzeigenToolStripMenuItem.Click += this.DetailsAnzeigen;
            }

            private void ListProtokollKeyDown(object sender, KeyEventArgs e)
            {
                // Pressing Enter on the list opens the details of the selected entry, like a
                // double click.
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                {
                    this.DetailsAnzeigen(sender, e);
                }
            }

            /// <summary>
            /// Details des Eintrags anzeigen
            /// </summary>
            private void DetailsAnzeigen(object sender, EventArgs e)
            {
                // The loop takes the first selected row in list order and reads the GUID from
                // column 0. If no row is selected, guid stays empty.
                string guid = string.Empty;

                for (int i = 0; i < this.KurzprotokollFormular.listProtokoll.ListCount; i++)
                {
                    if (this.KurzprotokollFormular.listProtokoll.SelectedIndices.Contains(i))
                    {
                        guid = this.KurzprotokollFormular.listProtokoll.GetDisplayText(i, 0);
                        break;
                    }
                }

                // The GUID is matched against the entries case-insensitively and ordinally. If no
                // entry matches, the method returns without showing a dialog.
                var detailProtokollEintrag = this.protokollEintraege.FirstOrDefault(protokollEintrag => string.Compare(guid, protokollEintrag.Guid, StringComparison.OrdinalIgnoreCase) == 0);

                if (detailProtokollEintrag == null)
                {
                    return;
                }

                var kurzprotokollDetailForm = new KurzprotokollDetailForm();

                // The delete confirmation defaults to No (Button2). After a Yes the dialog closes
                // once LoescheMarkierteEintraege has run.
                kurzprotokollDetailForm.cmdLoeschen.Click += (a, b) =>
                {
                    if (MsgBox.Show(kurzprotokollDetailForm, MessageBoxIcon.Question,
                                    "Wollen Sie den Eintrag wirklich löschen?",
                                    FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                    "Eintrag löschen", "Wollen Sie den Eintrag wirklich löschen?", MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2)
                        == DialogResult.No)
                    {
                        return;
                    }

                    // der angezeigte Eintrag muss entfernt werden, markieren ist aber nur möglich im
                    // Kurzprotokollformular (oder "HauptForm")
                    this.LoescheMarkierteEintraege("Eintrag löschen");
                    kurzprotokollDetailForm.Close();
                };

                // Resend is enabled only when both the data file and its ".AUF" file exist. An
                // empty path from ErmittleNutzdatenDatei makes File.Exists return false, so the
                // button stays disabled.
                string nutzdatenDatei = this.ErmittleNutzdatenDatei(detailProtokollEintrag.AktionsListe, detailProtokollEintrag.Guid);
                kurzprotokollDetailForm.cmdNeuversand.Enabled = File.Exists(nutzdatenDatei) && File.Exists(nutzdatenDatei + ".AUF");
                if (kurzprotokollDetailForm.cmdNeuversand.Enabled)
                {
                    // The resend handler asks for confirmation with No as default and then calls
                    // VersendeEintragErneut. On failure it shows the reason, refreshes the list
                    // and keeps the dialog open. On success it reports, refreshes and closes.
                    kurzprotokollDetailForm.cmdNeuversand.Click += (a, b) =>
                    {
                        string fragetext = "Wollen Sie die Datei wirklich erneut versenden?";
                        if (MsgBox.Show(kurzprotokollDetailForm,
                                        MessageBoxIcon.Question,
                                        fragetext,
                                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                        "Neuversand",
                                        fragetext,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxDefaultButton.Button2)
                            == DialogResult.No)
                        {
                            return;
                        }

                        if (!this.VersendeEintragErneut(kurzprotokollDetailForm, nutzdatenDatei, detailProtokollEintrag, out string fehlertext))
                        {
                            fehlertext = string.Format(DakotaConstant.FormatProvider, "Die Datei konnte nicht versandt werden! {0}", fehlertext);
                            MsgBox.Show(
                                kurzprotokollDetailForm,
                                MessageBoxIcon.Warning,
                                fehlertext,
                                FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
                                "Neuversand",
                                fehlertext);

                            this.AktualisiereKurzprotokollListe();
                            return;
                        }

                        fehlertext = "Die Datei wurde erfolgreich versandt!";
                        MsgBox.Show(
                            kurzprotokollDetailForm,
                            MessageBoxIcon.Information,
                            fehlertext,
                            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                            "Neuversand",
                            fehlertext);

                        this.AktualisiereKurzprotokollListe();
                        kurzprotokollDetailForm.Close();
                    };
                }

                // uebertragungsart starts as Http, which hides the response ID fields unless a
                // matching action is found below.
                var transmission = new UebertragungCore();
                string versandEmpfangsart = string.Empty;
                var uebertragungsart = UebertragungCore.TransmissionType.Http;
                string responseid = string.Empty;

                if (detailProtokollEintrag.AktionsListe != null)
                {
                    // The action list is scanned from the end, so the latest non-HTTP action that
                    // is a pending, successful or failed send/receive decides the transfer type
                    // and response text.
                    for (int i = detailProtokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                    {
                        Protokoll.AktionsEintrag aktionsEintrag = detailProtokollEintrag.AktionsListe[i];
                        if (aktionsEintrag.UebertragungsArt == UebertragungCore.TransmissionType.Http)
                        {
                            continue;
                        }

                        if (aktionsEintrag.Aktion != DakotaConstant.ActionType.SendOrReceivePending &&
                            aktionsEintrag.Aktion != DakotaConstant.ActionType.SendOrReceiveSuccessful &&
                            aktionsEintrag.Aktion != DakotaConstant.ActionType.SendOrReceiveUnsuccessful)
                        {
                            continue;
                        }

                        versandEmpfangsart = transmission.UebertragungsartKurzBezeichnung(aktionsEintrag.UebertragungsArt);

                        uebertragungsart = aktionsEintrag.UebertragungsArt;
                        responseid = aktionsEintrag.ResponseId.IfEmpty(string.Empty);
                        // The text is built as the response ID, then the business process ID in
                        // parentheses (falling back to the response ID), then a comma and the
                        // EXTRA server name.
                        responseid = responseid + " (" + aktionsEintrag.BusinessProcessId.IfEmpty(aktionsEintrag.ResponseId.IfEmpty(string.Empty)) + ")";
                        responseid = responseid + ", " + DakotaConstant.Extra.GetExtraServerBezeichnung(aktionsEintrag.ExtraServer);

                        break;
                    }
                }

                // When a status-query list exists, its text replaces the one built above
                // completely. That also holds when no entry has a response ID, in which case the
                // text becomes empty. Each entry with a response ID adds one line, separated by
                // newlines.
                if (detailProtokollEintrag.StatusabfrageListe != null)
                {
                    var respIdBuilder = new System.Text.StringBuilder("");
                    foreach (Protokoll.StatusabfrageEintrag statusabfrageEintrag in detailProtokollEintrag.StatusabfrageListe)
                    {
                        if (statusabfrageEintrag.ResponseId.IsEmpty())
                        {
                            continue;
                        }

                        if (respIdBuilder.Length > 0)
                        {
                            respIdBuilder.Append(Environment.NewLine);
                        }

                        respIdBuilder.Append(statusabfrageEintrag.ResponseId);
                        respIdBuilder.Append(" (" + statusabfrageEintrag.ResponseId.IfEmpty(string.Empty) + ")");
                        respIdBuilder.Append(", " + DakotaConstant.Extra.GetExtraServerBezeichnung(statusabfrageEintrag.ExtraServer));
                    }

                    responseid = respIdBuilder.ToString();
                }

                // The response ID label and box are shown only for Extra, Pseudo and TestSystem
                // transfers. The Http default hides them, even though their text is still set.
                kurzprotokollDetailForm.lblResponseId.Visible = IsKomServerTransmission(uebertragungsart);
                kurzprotokollDetailForm.txtResponseId.Visible = IsKomServerTransmission(uebertragungsart);
                kurzprotokollDetailForm.txtResponseId.Text = responseid;
                kurzprotokollDetailForm.txtVersandEmpfangsart.Text = versandEmpfangsart;

                // The file type is mapped to a German display label. Other shows as a technical
                // error, and any unlisted value shows as "Unbekannt".
                switch (detailProtokollEintrag.DateiTyp)
                {
                    case DakotaConstant.FileType.NutzdatenDatei:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Nutzdatendatei";
                        break;

                    case DakotaConstant.FileType.AuftragssatzdateiZurNutzdatendatei:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Auftragssatzdatei der NutzdatenDatei";
                        break;

                    case DakotaConstant.FileType.Verschluesselt:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Verschlüsselte Datei";
                        break;

                    case DakotaConstant.FileType.AuftragssatzdateiZurverschluesseltenDatei:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Auftragssatzdatei der verschlüsselten Datei";
                        break;

                    case DakotaConstant.FileType.Statusabfrage:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Statusabfrage";
                        break;

                    case DakotaConstant.FileType.Quittung:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Quittung";
                        break;

                    case DakotaConstant.FileType.NurAuftragssatzdatei:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Auftragssatzdatei ohne Nutzdatendatei";
                        break;

                    case DakotaConstant.FileType.NurNutzdatendatei:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Nutzdatendatei ohne Auftragssatzdatei";
                        break;

                    case DakotaConstant.FileType.Zertifizierungsantrag:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Zertifizierungsantrag";
                        break;

                    case DakotaConstant.FileType.Other:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Technischer Fehler";
                        break;

                    default:
                        kurzprotokollDetailForm.txtDateiTyp.Text = "Unbekannt";
                        break;
                }

                kurzprotokollDetailForm.Guid = detailProtokollEintrag.Guid;

                // The Kassenart field and its label appear only in the Ag variant.
                kurzprotokollDetailForm.txtKassenArt.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag;
                kurzprotokollDetailForm.lblKassenArt.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag;
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag)
                {
                    kurzprotokollDetailForm.txtKassenArt.Text = Protokoll.ProtokollEintrag.KassenartWert(detailProtokollEintrag);
                }

                // Ag shows the raw sender and receiver values. Other variants turn each value into
                // a name through ErmittleNameDesAbsendersOderEmpfaengers.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag)
                {
                    kurzprotokollDetailForm.txtAbsender.Text = Protokoll.ProtokollEintrag.AbsenderWert(detailProtokollEintrag);
                    kurzprotokollDetailForm.txtEmpfaenger.Text = Protokoll.ProtokollEintrag.EmpfaengerWert(detailProtokollEintrag);
                }
                else
                {
                    kurzprotokollDetailForm.txtAbsender.Text = this.ErmittleNameDesAbsendersOderEmpfaengers(Protokoll.ProtokollEintrag.AbsenderWert(detailProtokollEintrag));
                    kurzprotokollDetailForm.txtEmpfaenger.Text = this.ErmittleNameDesAbsendersOderEmpfaengers(Protokoll.ProtokollEintrag.EmpfaengerWert(detailProtokollEintrag));
                }

                // Each stage shows its time as dd.MM.yyyy HH:mm:ss, then a newline and the info
                // text only when the info is not blank. With no time and info "X" the text is a
                // newline followed by "X"; with a time and blank info it is just the time.
                var pruefZeitpunkt = Protokoll.ProtokollEintrag.PruefZeitpunkt(detailProtokollEintrag, out var pruefResult, out var pruefInfo);
                kurzprotokollDetailForm.txtPruefen.Text = string.Format(DakotaConstant.FormatProvider, "{0}{1}{2}", pruefZeitpunkt.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", pruefZeitpunkt) : string.Empty, !string.IsNullOrWhiteSpace(pruefInfo) ? Environment.NewLine : string.Empty, pruefInfo);
                var verEntschluesselnZeitpunkt = Protokoll.ProtokollEintrag.VerEntschluesselnZeitpunkt(detailProtokollEintrag, out var verEntschluesselnResult, out var verEntschluesselnInfo);
                kurzprotokollDetailForm.txtVerEntschluesseln.Text = string.Format(DakotaConstant.FormatProvider, "{0}{1}{2}", verEntschluesselnZeitpunkt.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", verEntschluesselnZeitpunkt) : string.Empty, !string.IsNullOrWhiteSpace(verEntschluesselnInfo) ? Environment.NewLine : string.Empty, verEntschluesselnInfo);
                var uebertragenZeitpunkt = Protokoll.ProtokollEintrag.UebertragenZeitpunkt(detailProtokollEintrag, out var uebertragenResult, out var uebertragenInfo);
                kurzprotokollDetailForm.txtUebertragenEmpfangen.Text = string.Format(DakotaConstant.FormatProvider, "{0}{1}{2}", uebertragenZeitpunkt.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", uebertragenZeitpunkt) : string.Empty, !string.IsNullOrWhiteSpace(uebertragenInfo) ? Environment.NewLine : string.Empty, uebertragenInfo);
                kurzprotokollDetailForm.txtDatei.Text = Protokoll.ProtokollEintrag.DateinamenWert(detailProtokollEintrag);

                // The dialog is modal, with the short-log form as owner. The delete and resend
                // handlers above are attached only to this new instance.
                kurzprotokollDetailForm.ShowDialog(this.KurzprotokollFormular);
            }

            /// <summary>
            /// Übertragungsart ist über KomServer
            /// </summary>
            /// <param name="uebertragungsArt">die Übertragungsart, die getestet werden soll</param>
            /// <returns>true, wenn die Übertragungsart über den Exra- oder Pseudo- (Testsystems) erfolgt ist</returns>
            private static bool IsKomServerTransmission(UebertragungCore.TransmissionType uebertragungsArt)
            {
                // Extra, Pseudo and TestSystem count as KomServer transfers. Every other type,
                // Http included, returns false.
                switch (uebertragungsArt)
                {
                    case UebertragungCore.TransmissionType.Extra:
                    case UebertragungCore.TransmissionType.Pseudo:
                    case UebertragungCore.TransmissionType.TestSystem:
                        return true;
                }

                return false;
            }

            /// <summary>
            /// The data file path comes from the first ArchivFileAdded action. If that file no
            /// longer exists, the Archiv folder is searched instead. The path is returned only if
            /// its ".AUF" file exists; otherwise the result is an empty string.
            /// </summary>
            private string ErmittleNutzdatenDatei(List<Protokoll.AktionsEintrag> aktionsListe, string guidDesProtokollEintrags)
            {
                string nutzdatenDatei = string.Empty;
                string aufDatei = string.Empty;

                if (aktionsListe == null)
                {
                    return string.Empty;
                }

                // nach dem eintrag suchen, der den original dateinamen enthällt
                foreach (Protokoll.AktionsEintrag aktionsEintrag in aktionsListe)
                {
                    if (aktionsEintrag.Aktion != DakotaConstant.ActionType.ArchivFileAdded)
                    {
                        continue;
                    }

                    nutzdatenDatei = aktionsEintrag.ArchivDatei;
                    aufDatei = nutzdatenDatei + ".AUF";
                    break;
                }

                // An empty list, or a list without an ArchivFileAdded action, leaves the path
                // empty and returns empty.
                if (string.IsNullOrWhiteSpace(nutzdatenDatei))
                {
                    return string.Empty;
                }

                // wenn die Datei mit dem im Eintrag vorhandenen Namen nicht mehr vorhanden ist im Archivverzeichnis suchen
                if (!File.Exists(nutzdatenDatei))
                {
                    // The fallback search runs under the Archiv subfolder of the active
                    // certificate's directory, not under the folder of the recorded path.
                    var archivVerzeichnis = Path.Combine(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, "Archiv");
                    string[] findeArchivNutzdatendatei;

                    try
                    {
                        // The search covers all subdirectories for names containing the entry's
                        // GUID. When the folder search itself finds nothing, the method returns
                        // empty straight away.
                        findeArchivNutzdatendatei = Directory.GetFiles(archivVerzeichnis, "*" + guidDesProtokollEintrags + "*.*", SearchOption.AllDirectories);
                        if (findeArchivNutzdatendatei.Length == 0)
                        {
                            return string.Empty;
                        }

                        // Files ending in ".auf" in any case are skipped. The loop does not stop
                        // at the first hit, so the last other match in GetFiles order wins.
                        // GetFiles returns paths that already contain archivVerzeichnis, and when
                        // that is rooted Path.Combine returns the found path unchanged.
                        foreach (var verschluesselndeDatenPfad in findeArchivNutzdatendatei)
                        {
                            if (verschluesselndeDatenPfad.EndsWith(".auf", StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }

                            nutzdatenDatei = Path.Combine(archivVerzeichnis, verschluesselndeDatenPfad);
                            aufDatei = nutzdatenDatei + ".AUF";
                        }
                    }
                    catch (Exception ex)
                    {
                        FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden. {1}", archivVerzeichnis, ex.Message));
                        return string.Empty;
                    }
                }

                // aufDatei is either derived from the recorded archive path or from the last
                // search match. If it does not exist, the method returns empty even though the
                // data file may exist.
                return !File.Exists(aufDatei) ? string.Empty : nutzdatenDatei;
            }
        }
    }
}
