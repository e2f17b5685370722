/*
 * Loads returned insurance numbers into a list view and prints them.
 * FuelleVersicherungsNummernListe reads the records either from the active certificate directory
 * or from given files into RueckgemeldeteVersicherungsNummern. It adds one row per record and
 * sorts the view by Name. It then copies the sort column and order into the form, and
 * SortiereListeWieInAnzeige later reads them back. ListeDrucken re-sorts the backing list to match
 * the view before printing it. EintragDrucken rebuilds a record from the texts of the selected
 * row. Header order, row order and the VsNrDateiFelder indices must therefore stay aligned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Crypt.CertMgmt;
using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Proxy;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.StammdatenServer.Core;
using NLog;
using SOLRATIA.dakota.Base64;
using SOLRATIA.dakota.StringHelper;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        private partial class VersicherungsNummer
        {
            /// <summary>
            /// Prints only the first selected row; with no selection it does nothing.
            /// </summary>
            private void EintragDrucken(object sender, EventArgs e)
            {
                var item = VersicherungsNummernListeFormular.listVersicherungsNummern.SelectedItems.Cast<ListViewItem>().FirstOrDefault();
                if (item == null)
                    return;
                // The record is rebuilt from the displayed cell texts by VsNrDateiFelder index,
                // not looked up in the backing list. The three date cells, shown as dd.MM.yyyy,
                // are parsed back with Text2DateTime.
                var eintrag = new VersicherungsNummern.RueckgemeldeteVersicherungsNummer
                {
                    Dateiname = item.SubItems[(int)VsNrDateiFelder.Dateiname].Text,
                    ErstellDatum = (item.SubItems[(int)VsNrDateiFelder.ErstellDatum].Text).Text2DateTime(),
                    KrankenkassenBetriebsnummer = item.SubItems[(int)VsNrDateiFelder.Krankenkasse].Text,
                    ArbeitgeberBetriebsnummer = item.SubItems[(int)VsNrDateiFelder.Arbeitgeber].Text,
                    Personalnummer = item.SubItems[(int)VsNrDateiFelder.Personalnummer].Text,
                    Name = item.SubItems[(int)VsNrDateiFelder.Name].Text,
                    Vorname = item.SubItems[(int)VsNrDateiFelder.Vorname].Text,
                    Geburtsdatum = (item.SubItems[(int)VsNrDateiFelder.Geburtsdatum].Text).Text2DateTime(),
                    Versicherungsnummer = item.SubItems[(int)VsNrDateiFelder.Versicherungsnummer].Text,
                    BeschaeftigungsBeginn = (item.SubItems[(int)VsNrDateiFelder.BeschaeftigungsBeginn].Text).Text2DateTime(),
                    PruefErgebnis = item.SubItems[(int)VsNrDateiFelder.PruefErgebnis].Text
                };

                string fehlerText;
                new Drucken.Drucken().VersicherungsNummernEintrag(Hauptformular, eintrag, FunktionenCore.ProgrammTitel, out fehlerText);
            }

            /// <summary>
            /// The backing list is sorted in place first, so the printout follows the order shown
            /// on screen and that list keeps the new order afterwards.
            /// </summary>
            private void ListeDrucken(object sender, EventArgs e)
            {
                var drucken = new Drucken.Drucken();
                SortiereListeWieInAnzeige();
                string fehlerText;
                drucken.VersicherungsNummernListe(Hauptformular, RueckgemeldeteVersicherungsNummern, FunktionenCore.ProgrammTitel, out fehlerText);
            }

            /// <summary>
            /// Each block checks SortColumn against one field, so at most one sort runs; if no
            /// field matches, the list stays as it is. A descending sort is the ascending
            /// comparison negated.
            /// </summary>
            private void SortiereListeWieInAnzeige()
            {
                // Strings are compared ordinally and case-insensitively. For example, "b", "A",
                // "c" sort ascending to "A", "b", "c", and descending to "c", "b", "A". List.Sort
                // is not stable, so rows with equal keys may end up in any order.
                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.Dateiname)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? string.Compare(x.Dateiname, y.Dateiname, StringComparison.OrdinalIgnoreCase)
                        : -string.Compare(x.Dateiname, y.Dateiname, StringComparison.OrdinalIgnoreCase));

                // A missing date is treated as DateTime.MinValue, so records without a date come
                // first in ascending order and last in descending order.
                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.ErstellDatum)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? DateTime.Compare(x.ErstellDatum ?? DateTime.MinValue, y.ErstellDatum ?? DateTime.MinValue)
                        : -DateTime.Compare(x.ErstellDatum ?? DateTime.MinValue, y.ErstellDatum ?? DateTime.MinValue));

                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.Krankenkasse)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? string.Compare(x.KrankenkassenBetriebsnummer, y.KrankenkassenBetriebsnummer, StringComparison.OrdinalIgnoreCase)
                        : -string.Compare(x.KrankenkassenBetriebsnummer, y.KrankenkassenBetriebsnummer, StringComparison.OrdinalIgnoreCase));

                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.Arbeitgeber)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? string.Compare(x.ArbeitgeberBetriebsnummer, y.ArbeitgeberBetriebsnummer, StringComparison.OrdinalIgnoreCase)
                        : -string.Compare(x.ArbeitgeberBetriebsnummer, y.ArbeitgeberBetriebsnummer, StringComparison.OrdinalIgnoreCase));

                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.Personalnummer)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? string.Compare(x.Personalnummer, y.Personalnummer, StringComparison.OrdinalIgnoreCase)
                        : -string.Compare(x.Personalnummer, y.Personalnummer, StringComparison.OrdinalIgnoreCase));

                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.Name)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase)
                        : -string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase));

                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.Vorname)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? string.Compare(x.Vorname, y.Vorname, StringComparison.OrdinalIgnoreCase)
                        : -string.Compare(x.Vorname, y.Vorname, StringComparison.OrdinalIgnoreCase));

                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.Geburtsdatum)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? DateTime.Compare(x.Geburtsdatum ?? DateTime.MinValue, y.Geburtsdatum ?? DateTime.MinValue)
                        : -DateTime.Compare(x.Geburtsdatum ?? DateTime.MinValue, y.Geburtsdatum ?? DateTime.MinValue));

                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.Versicherungsnummer)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? string.Compare(x.Versicherungsnummer, y.Versicherungsnummer, StringComparison.OrdinalIgnoreCase)
                        : -string.Compare(x.Versicherungsnummer, y.Versicherungsnummer, StringComparison.OrdinalIgnoreCase));

                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.BeschaeftigungsBeginn)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? DateTime.Compare(x.BeschaeftigungsBeginn ?? DateTime.MinValue, y.BeschaeftigungsBeginn ?? DateTime.MinValue)
                        : -DateTime.Compare(x.BeschaeftigungsBeginn ?? DateTime.MinValue, y.BeschaeftigungsBeginn ?? DateTime.MinValue));

                if (VersicherungsNummernListeFormular.SortColumn == (int)VsNrDateiFelder.PruefErgebnis)
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? string.Compare(x.PruefErgebnis, y.PruefErgebnis, StringComparison.OrdinalIgnoreCase)
                        : -string.Compare(x.PruefErgebnis, y.PruefErgebnis, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>
            /// A null argument means all returned numbers are read from the active certificate
            /// directory; otherwise only the given files are read.
            /// </summary>
            private void FuelleVersicherungsNummernListe(IEnumerable<string> nutzdatenDateien)
            {
                // The headers are added before any early return, so the columns exist even when
                // loading fails.
                SetzeHeaderVersicherungsNummernListe();
                string fehlermeldung = null;
                if (nutzdatenDateien == null)
                {
                    var versicherungsNr = new VersicherungsNummern();
                    RueckgemeldeteVersicherungsNummern = versicherungsNr.LeseRueckgemeldeteVersicherungsNummern(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, out fehlermeldung);
                    // On a read error the message is logged and shown, then the method returns.
                    // The enable lines at the end are skipped, so the list and print buttons keep
                    // their previous state.
                    if (!string.IsNullOrEmpty(fehlermeldung))
                    {
                        var text = string.Format(StringHelper.FormatProvider, "Die Versicherungsnummern können nicht angezeigt werden! {0}", fehlermeldung);
                        FunktionenCore.ProgrammLogger.Warn(text);
                        MsgBox.Show(VersicherungsNummernListeFormular, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Versicherungsnummern anzeigen", text);
                        return;
                    }
                }
                else
                {
                    // The backing list starts empty. One per-file list variable is passed by ref
                    // to every read call, and each result is appended after the read.
                    var versicherungsNr = new VersicherungsNummern();
                    RueckgemeldeteVersicherungsNummern = new List<VersicherungsNummern.RueckgemeldeteVersicherungsNummer>();
                    List<VersicherungsNummern.RueckgemeldeteVersicherungsNummer> versicherungsNrListe = null;
                    foreach (var datei in nutzdatenDateien)
                    {
                        // Null or empty paths are skipped without any message.
                        if (string.IsNullOrEmpty(datei)) continue;
                        // The first failing file aborts the whole load. Records from earlier files
                        // stay in the backing list, but no rows are added to the view.
                        if (!versicherungsNr.LeseDateiMitRueckgemeldeteVersicherungsNummern(datei, ref versicherungsNrListe, ref fehlermeldung))
                        {
                            var text = string.Format(StringHelper.FormatProvider, "Die Versicherungsnummern der Datei \"{0}\"  können nicht angezeigt werden! {1}", datei, fehlermeldung);
                            FunktionenCore.ProgrammLogger.Warn(text);
                            MsgBox.Show(VersicherungsNummernListeFormular, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Versicherungsnummern anzeigen", text);
                            return;
                        }
                        RueckgemeldeteVersicherungsNummern.AddRange(versicherungsNrListe);
                    }
                }
                // A null or empty result adds no rows, and the enable lines below then disable the
                // list and all three buttons.
                if (RueckgemeldeteVersicherungsNummern != null
                    && RueckgemeldeteVersicherungsNummern.Count > 0)
                {
                    foreach (var vsNr in RueckgemeldeteVersicherungsNummern)
                    {
                        var item = new ListViewItem(vsNr.Dateiname);
                        // Dates are written as dd.MM.yyyy. A missing date formats as an empty
                        // cell, because string.Format renders a null argument as empty text.
                        item.SubItems.Add(string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", vsNr.ErstellDatum));
                        item.SubItems.Add(vsNr.KrankenkassenBetriebsnummer);
                        item.SubItems.Add(vsNr.ArbeitgeberBetriebsnummer);
                        item.SubItems.Add(vsNr.Personalnummer);
                        item.SubItems.Add(vsNr.Name);
                        item.SubItems.Add(vsNr.Vorname);
                        item.SubItems.Add(string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", vsNr.Geburtsdatum));
                        item.SubItems.Add(vsNr.Versicherungsnummer);
                        item.SubItems.Add(string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", vsNr.BeschaeftigungsBeginn));
                        item.SubItems.Add(vsNr.PruefErgebnis);
                        VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Add(item);
                    }

                    // A new sorter replaces any previous one, and the view is sorted ascending by
                    // Name. The form's SortColumn and SortOrder are then set from the sorter, and
                    // SortiereListeWieInAnzeige reads them later.
                    VersicherungsNummernListeFormular.listVersicherungsNummern.ListViewItemSorter = new ListViewSorter();
                    var sorter = (ListViewSorter)VersicherungsNummernListeFormular.listVersicherungsNummern.ListViewItemSorter;
                    sorter.Column = (int)VsNrDateiFelder.Name;
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Sorting = SortOrder.Ascending;
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Sort();
                    VersicherungsNummernListeFormular.ResizeColumnHeaders();
                    VersicherungsNummernListeFormular.SortColumn = sorter.Column;
                    VersicherungsNummernListeFormular.SortOrder = sorter.Order;
                }

                // The list and all three print or detail buttons are enabled only when at least
                // one row was added.
                VersicherungsNummernListeFormular.listVersicherungsNummern.Enabled = VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;
                Hauptformular.vsNrListeDrucken.Enabled = VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;
                Hauptformular.vsNrEintragDrucken.Enabled = VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;
                Hauptformular.vsNrDetailsAnzeigen.Enabled = VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;
            }

            /// <summary>
            /// Appends 11 columns to whatever the list already holds, in the same order in which
            /// rows are filled and VsNrDateiFelder indexes them. Each alignment and tag is set on
            /// the column just added, via Count - 1.
            /// </summary>
            private void SetzeHeaderVersicherungsNummernListe()
            {
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Datei");
                // Date columns are centred and text columns are left-aligned.
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("vom");
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Krankenkasse");
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Arbeitgeber");
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Personal-Nr.");
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Name");
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Vorname");
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Geburtsdatum");
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
                // Only Geburtsdatum and Beschäftigungsbeginn carry the "Datum" tag; the date
                // column "vom" gets no tag.
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].Tag = "Datum";
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Versicherungs-Nr.");
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Beschäftigungsbeginn");
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].Tag = "Datum";
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Prüfergebnis");
                VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
            }


        }
    }
}
