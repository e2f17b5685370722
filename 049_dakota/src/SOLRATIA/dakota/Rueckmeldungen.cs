/*
 * Shows the Rueckmeldungen list in the main panel and keeps its check boxes and ribbon buttons in
 * step. Anzeigen creates a new RuckmeldungenForm, which SetzeRueckmeldungen, DisableControls and
 * the handlers all use, so Anzeigen must run first. SetzeRueckmeldungen reads the entries, fills
 * the list and wires the events, or disables the controls when reading fails. The check handlers
 * share AnzahlAusgewaehlteEintraege and IgnoriereEreignis, so changes to chkAlle made by code are
 * not treated as user input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {

        public partial class Rueckmeldungen
        {

            /// <summary>
            /// Entries read by LiesRueckmeldungsEintraege; the list is replaced on each load.
            /// </summary>
            private List<RueckmeldungsEintrag> _rueckmeldungsEintraege;

            private RuckmeldungenForm RueckmeldungenFormular { get; set; }

            /// <summary>
            /// Raised while code sets chkAlle, so AuswahlAlleCheckStateChanged returns at once
            /// instead of rewriting every row.
            /// </summary>
            private bool IgnoriereEreignis { get; set; }

            /// <summary>
            /// Number of checked rows, recounted whenever the select-all box changes.
            /// </summary>
            private int AnzahlAusgewaehlteEintraege { get; set; }

            public void Anzeigen()
            {
                Cursor.Current = Cursors.WaitCursor;
                // SetzeRueckmeldungen resets the main form's cursor both on success and on a read
                // error.
                Hauptformular.Cursor = Cursors.WaitCursor;

                RueckmeldungenFormular = new RuckmeldungenForm();
                // The DakotaEX variant shows the same list under a different title.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaEX)
                {
                    RueckmeldungenFormular.Text = @"Entschlüsselte Dateien";
                }
                // Both buttons stay off until a row is checked.
                Hauptformular.ribRueckMeldungenArchivieren.Enabled = false;
                Hauptformular.ribRueckMeldungenLoeschen.Enabled = false;

                Hauptformular.ribRueckmeldungen.Visible = true;
                SetzeRueckmeldungen();

                Hauptformular.SelectTab(Hauptformular.ribRueckmeldungen);
                SetzeFormularInHauptPanel(RueckmeldungenFormular);
            }

            private void SetzeRueckmeldungen()
            {
                RueckmeldungenFormular.Select();

                string lErrorMessage;
                // On a read error it shows a warning whose caption depends on the variant, then
                // disables the controls. In that case the list is neither filled nor wired to
                // events.
                if (!LiesRueckmeldungsEintraege(out _rueckmeldungsEintraege, out lErrorMessage))
                {
                    Hauptformular.Cursor = Cursors.Default;
                    MsgBox.Show(MessageBoxIcon.Warning, lErrorMessage, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaCS ? @"Rückmeldungen" : @"Dateien anzeigen", lErrorMessage);
                    DisableControls();
                    return;
                }

                FuelleRueckmeldungsListe();
                SetzeEreignisse();

                Hauptformular.Cursor = Cursors.Default;
                RueckmeldungenFormular.listEintraege.Select();
            }

            /// <summary>
            /// Resets chkAlle under IgnoriereEreignis so that the reset does not run the select-all
            /// handler. It then turns off the buttons, the box and the list.
            /// </summary>
            private void DisableControls()
            {
                IgnoriereEreignis = true;
                RueckmeldungenFormular.chkAlle.CheckState = CheckState.Unchecked;
                IgnoriereEreignis = false;
                Hauptformular.ribRueckMeldungenArchivieren.Enabled = false;
                Hauptformular.ribRueckMeldungenLoeschen.Enabled = false;

                RueckmeldungenFormular.chkAlle.Enabled = false;
                RueckmeldungenFormular.listEintraege.Enabled = false;
            }

            /// <summary>
            /// Removing each handler before adding it keeps the ribbon buttons and the mouse click
            /// to one subscription when this runs again for the same controls.
            /// </summary>
            private void SetzeEreignisse()
            {
                Hauptformular.ribRueckMeldungenArchivieren.Click -= RueckMeldungenArchivierenClick;
                Hauptformular.ribRueckMeldungenArchivieren.Click += RueckMeldungenArchivierenClick;

                Hauptformular.ribRueckMeldungenLoeschen.Click -= RueckMeldungenLoeschenClick;
                Hauptformular.ribRueckMeldungenLoeschen.Click += RueckMeldungenLoeschenClick;

                RueckmeldungenFormular.listEintraege.CellChecked += EintragCellChecked;

                RueckmeldungenFormular.listEintraege.MouseClick -= EintragClick;
                RueckmeldungenFormular.listEintraege.MouseClick += EintragClick;

                RueckmeldungenFormular.chkAlle.CheckStateChanged += AuswahlAlleCheckStateChanged;
            }

            /// <summary>
            /// Applies the select-all box to every row. An Indeterminate state is forced to
            /// Unchecked under IgnoriereEreignis, so clicking a partly checked box clears all rows.
            /// </summary>
            private void AuswahlAlleCheckStateChanged(object sender, EventArgs e)
            {
                if (IgnoriereEreignis)
                {
                    return;
                }

                if (RueckmeldungenFormular.chkAlle.CheckState == CheckState.Indeterminate)
                {
                    IgnoriereEreignis = true;
                    RueckmeldungenFormular.chkAlle.CheckState = CheckState.Unchecked;
                    IgnoriereEreignis = false;
                }

                AnzahlAusgewaehlteEintraege = 0;
                for (int Zaehler = RueckmeldungenFormular.listEintraege.Rows.Fixed; Zaehler < RueckmeldungenFormular.listEintraege.Rows.Count; Zaehler++)
                {
                    // Column index 4 is the check column. Each row is set to match the box and
                    // then read back to be counted.
                    RueckmeldungenFormular.listEintraege.SetCellCheck(Zaehler, 4, RueckmeldungenFormular.chkAlle.CheckState == CheckState.Checked ? CheckEnum.Checked : CheckEnum.Unchecked);
                    if ((bool)RueckmeldungenFormular.listEintraege[Zaehler, 4])
                    {
                        Hauptformular.ribRueckMeldungenArchivieren.Enabled = true;
                        Hauptformular.ribRueckMeldungenLoeschen.Enabled = true;
                        AnzahlAusgewaehlteEintraege++;
                    }
                }

                // The final enabled state follows the count. This also covers zero, because the
                // loop only ever turns the buttons on.
                Hauptformular.ribRueckMeldungenArchivieren.Enabled = AnzahlAusgewaehlteEintraege > 0;
                Hauptformular.ribRueckMeldungenLoeschen.Enabled = AnzahlAusgewaehlteEintraege > 0;
            }
        }
    }
}
