/*
 * Shows a list of returned insurance numbers in the main window's panel and opens a details dialog
 * for the selected row. Anzeigen builds a new list form on each call and disables the three ribbon
 * buttons. It then wires the event handlers and fills the list from the given files, with a wait
 * cursor shown during loading. Finally it embeds the form and selects the ribbon tab. The Click,
 * double-click and key handlers all lead to one parameterless DetailsAnzeigen. That method reads
 * the first selected row's eleven subitems into the details form's fields in column order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.FunktionenCore;


namespace SOLRATIA.dakota
{
    using static DakotaGui;


    public partial class DakotaGui
    {
        /// <summary>
        /// Dient zum Abrufen von Versicherungsnummern aus Nutzdatenmeldungen der Krankenkasse (KK).
        /// </summary>
        private partial class VersicherungsNummer
        {
            #region Methode - Anzeige                

            /// <summary>
            /// Dient zum Anzeigen von importierten Versicherungsnummern.
            /// </summary>
            /// <param name="nutzdatenDateien">
            /// Nutzdateien (als System.String).
            /// </param>
            public void Anzeigen(IEnumerable<string> nutzdatenDateien = null)
            {
                //----------------------------------------------------------------------------------------
                // Wartenanzeige
                //----------------------------------------------------------------------------------------
                Hauptformular.Cursor = Cursors.WaitCursor;

                //----------------------------------------------------------------------------------------
                // Formular
                //----------------------------------------------------------------------------------------
                VersicherungsNummernListeFormular = new VersicherungsNummernListeForm();

                //----------------------------------------------------------------------------------------
                // Buttons
                //----------------------------------------------------------------------------------------
                Hauptformular.vsNrListeDrucken.Enabled = false; // vsNrListeDrucken
                // The print and details buttons start disabled after each new load.
                Hauptformular.vsNrEintragDrucken.Enabled = false; // vsNrEintragDrucken
                Hauptformular.vsNrDetailsAnzeigen.Enabled = false; // vsNrDetailsAnzeigen

                //----------------------------------------------------------------------------------------
                // Ereignisse
                //----------------------------------------------------------------------------------------
                SetzeEreignisse();

                //----------------------------------------------------------------------------------------
                // Versicherungsnummern anzeigen
                //----------------------------------------------------------------------------------------
                FuelleVersicherungsNummernListe(nutzdatenDateien);

                //----------------------------------------------------------------------------------------
                // Zufuß-Anzeige
                //----------------------------------------------------------------------------------------
                Hauptformular.Cursor = Cursors.Default;

                //----------------------------------------------------------------------------------------
                // Einbinden in Formular
                //----------------------------------------------------------------------------------------
                SetzeFormularInHauptPanel(VersicherungsNummernListeFormular);

                //----------------------------------------------------------------------------------------
                // TabPage anzeigen
                //----------------------------------------------------------------------------------------
                Hauptformular.ribVsNrAnzeigen.Visible = true;

                // The tab is made visible first, because it is only selected after that.
                Hauptformular.SelectTab(Hauptformular.ribVsNrAnzeigen);
            }

            #endregion
            #region Klasseneigenschaften                

            /// <summary>
            /// Replaced on every Anzeigen call, so handlers and data always refer to the newest
            /// list form.
            /// </summary>
            private VersicherungsNummernListeForm VersicherungsNummernListeFormular { get; set; }

            private List<VersicherungsNummern.RueckgemeldeteVersicherungsNummer> RueckgemeldeteVersicherungsNummern { get; set; }

            #endregion
            #region Ereignisse festlegen/Akualisieren                

            /// <summary>
            /// Dient zum Setzen der notwendigen Ereignisse.
            /// </summary>
            private void SetzeEreignisse()
            {
                // Removing before adding keeps exactly one subscription on the main form's
                // buttons, which outlive each list form and would otherwise gain another handler
                // on every Anzeigen call.
                Hauptformular.vsNrListeDrucken.Click -= ListeDrucken;
                Hauptformular.vsNrListeDrucken.Click += ListeDrucken;

                Hauptformular.vsNrEintragDrucken.Click -= EintragDrucken;
                Hauptformular.vsNrEintragDrucken.Click += EintragDrucken;

                Hauptformular.vsNrDetailsAnzeigen.Click -= DetailsAnzeigen;
                Hauptformular.vsNrDetailsAnzeigen.Click += DetailsAnzeigen;

                // This list form is new on each call, so the removal finds nothing. It is kept in
                // the same pattern as the ribbon buttons.
                VersicherungsNummernListeFormular.listVersicherungsNummern.MouseDoubleClick -= DetailsAnzeigen;
                VersicherungsNummernListeFormular.listVersicherungsNummern.MouseDoubleClick += DetailsAnzeigen;

                VersicherungsNummernListeFormular.listVersicherungsNummern.KeyDown -= DetailsAnzeigen;
                VersicherungsNummernListeFormular.listVersicherungsNummern.KeyDown += DetailsAnzeigen;

                VersicherungsNummernListeFormular.listeDruckenToolStrip.Click -= ListeDrucken;
                VersicherungsNummernListeFormular.listeDruckenToolStrip.Click += ListeDrucken;

                VersicherungsNummernListeFormular.eintragDruckenToolStrip.Click -= EintragDrucken;
                VersicherungsNummernListeFormular.eintragDruckenToolStrip.Click += EintragDrucken;

                VersicherungsNummernListeFormular.detailsAnzeigenToolStrip.Click -= DetailsAnzeigen;
                VersicherungsNummernListeFormular.detailsAnzeigenToolStrip.Click += DetailsAnzeigen;
            }

            /// <summary>
            /// Dient zum Anzeigen von Details der Versicherungsnummer.
            /// </summary>
            private void DetailsAnzeigen()
            {
                // With MultiSelect only the first selected row is shown. With no selection nothing
                // happens.
                var lvi = VersicherungsNummernListeFormular.listVersicherungsNummern.SelectedItems.Cast<ListViewItem>().FirstOrDefault();

                if (lvi == null)
                {
                    return;
                }

                // Subitems 0 to 10 map to the dialog fields in list column order. The row must
                // therefore have at least eleven subitems.
                var dialog = new VersicherungsNummernDetailsForm
                {
                    txtDatei = { Text = lvi.SubItems[0].Text },
                    txtErstellDatum = { Text = lvi.SubItems[1].Text },
                    txtKrankenKasse = { Text = lvi.SubItems[2].Text },
                    txtArbeitGeber = { Text = lvi.SubItems[3].Text },
                    txtPersonalNummer = { Text = lvi.SubItems[4].Text },
                    txtName = { Text = lvi.SubItems[5].Text },
                    txtVorname = { Text = lvi.SubItems[6].Text },
                    txtGeburtsdatum = { Text = lvi.SubItems[7].Text },
                    txtVersicherungsNummer = { Text = lvi.SubItems[8].Text },
                    txtBeschaeftigungsBeginn = { Text = lvi.SubItems[9].Text },
                    txtPruefErgebnis = { Text = lvi.SubItems[10].Text }
                };

                // Modal and owned by the list form, so the list stays blocked until the dialog
                // closes.
                dialog.ShowDialog(VersicherungsNummernListeFormular);
            }

            /// <summary>
            /// Dient zum Anzeigen von Details der Versicherungsnummer.
            /// </summary>
            /// <param name="sender">Absender.</param>
            /// <param name="e">KeyEventArgs.</param>
            private void DetailsAnzeigen(object sender, KeyEventArgs e)
            {
                // In Windows Forms Keys.Enter and Keys.Return share the same value, so either test
                // alone would match. Other keys are ignored.
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                {
                    DetailsAnzeigen();
                }
            }

            /// <summary>
            /// Dient zum Anzeigen von Details der Versicherungsnummer.
            /// </summary>
            /// <param name="sender">Absender.</param>
            /// <param name="e">MouseEventArgs.</param>
            private void DetailsAnzeigen(object sender, MouseEventArgs e)
            {
                // Reacts to a double-click with any mouse button.
                DetailsAnzeigen();
            }

            /// <summary>
            /// Dient zum Anzeigen von Details der Versicherungsnummer.
            /// </summary>
            /// <param name="sender">Absender.</param>
            /// <param name="e">EventArgs.</param>
            private void DetailsAnzeigen(object sender, EventArgs e)
            {
                // Serves the Click events of the ribbon button and the context menu entry.
                DetailsAnzeigen();
            }

            #endregion
        }
    }
}
