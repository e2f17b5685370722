/*
 * Shows the list of deletion orders with a checkbox column and keeps the ribbon's send and delete
 * buttons enabled only while at least one row is checked. Anzeigen builds the form, disables both
 * buttons, shows and selects the ribbon tab, and loads the entries through SetzeLoeschAuftraege.
 * If loading fails, the controls are disabled instead of wired up. IgnoriereEreignis is set around
 * programmatic changes of chkAlle so that its CheckStateChanged handler does not react to them.
 * Column 3 of listEintraege holds each row's check state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota
{
   public partial class DakotaGui
   {
      #region Loeschauftraege

      public partial class Loeschauftraege
      {
         #region Eigenschaften

         /// <summary>
         /// Die Löschauftrag-Listeneinträge.
         /// </summary>
         private List<LoeschauftragEintrag> _loeschauftragEintraege;

         /// <summary>
         /// Das Löschaufträge-Formular.
         /// </summary>
         private LoeschAuftraegeForm LoeschAuftraegeFormular
         {
            get; set;
         }

         /// <summary>
         /// Flag um Ereignisse zu überspringen.
         /// </summary>
         private bool IgnoriereEreignis
         {
            get; set;
         }

         /// <summary>
         /// Die Anzahl der ausgewählten Aufträge.
         /// </summary>
         private int AnzahlAusgewaehlteEintraege
         {
            get; set;
         }

         #endregion

         #region Methoden

         /// <summary>
         /// Zeigt die Löschaufträge an.
         /// </summary>
         public void Anzeigen()
         {
            Hauptformular.Cursor = Cursors.WaitCursor;

            LoeschAuftraegeFormular = new LoeschAuftraegeForm();

            // Both buttons start disabled and are enabled only once a selection exists.
            Hauptformular.ribLoeschAuftraegeSenden.Enabled  = false;
            Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = false;

            Hauptformular.ribLoeschauftraege.Visible = true;
            SetzeLoeschAuftraege();
            Hauptformular.SelectTab( Hauptformular.ribLoeschauftraege );

            SetzeFormularInHauptPanel( LoeschAuftraegeFormular );
         }

         /// <summary>
         /// Setzt alle Löschaufträge.
         /// </summary>
         private void SetzeLoeschAuftraege()
         {
            LoeschAuftraegeFormular.Select();

            // Fills the entry field. On failure the wait cursor is reset first so it does not stay
            // visible during the message, and no event handlers are attached.
            if( !LiesLoeschauftragEintraege( out _loeschauftragEintraege, out string fehler ) )
            {
               Hauptformular.Cursor = Cursors.Default;
               MsgBox.Show( MessageBoxIcon.Exclamation, fehler, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Löschaufträge anzeigen", fehler );

               DisableControls();

               return;
            }

            FuelleLoeschAuftragsListe();

            SetzeEreignisse();

            Hauptformular.Cursor = Cursors.Default;
            LoeschAuftraegeFormular.listEintraege.Select();
         }

         /// <summary>
         /// Disabled die Controls.
         /// </summary>
         private void DisableControls()
         {
            // Without the guard, unchecking chkAlle here would run AuswahlAlleCheckStateChanged
            // and rewrite the rows.
            IgnoriereEreignis = true;

            LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Unchecked;

            IgnoriereEreignis = false;

            Hauptformular.ribLoeschAuftraegeSenden.Enabled   = false;
            Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = false;
            LoeschAuftraegeFormular.chkAlle.Enabled          = false;
            LoeschAuftraegeFormular.listEintraege.Enabled    = false;
         }

         /// <summary>
         /// Setzt alle Ereignisse.
         /// </summary>
         private void SetzeEreignisse()
         {
            // Ribbon and mouse-click handlers are removed before being added, so repeated calls
            // keep one subscription each.
            Hauptformular.ribLoeschAuftraegeSenden.Click  -= LoeschAuftraegeSendenClick;
            Hauptformular.ribLoeschAuftraegeSenden.Click  += LoeschAuftraegeSendenClick;
            Hauptformular.ribLoeschAuftraegeLoeschen.Click -= LoeschAuftraegeLoeschenClick;
            Hauptformular.ribLoeschAuftraegeLoeschen.Click += LoeschAuftraegeLoeschenClick;
            LoeschAuftraegeFormular.listEintraege.CellChecked += EintragCellChecked;
            LoeschAuftraegeFormular.listEintraege.MouseClick -= EintragClick;
            LoeschAuftraegeFormular.listEintraege.MouseClick += EintragClick;
            LoeschAuftraegeFormular.chkAlle.CheckStateChanged += AuswahlAlleCheckStateChanged;
         }

         #region Ereignisse

         /// <summary>
         /// Ändert die Auswahl aller Einträge.
         /// </summary>
         private void AuswahlAlleCheckStateChanged( object sender, EventArgs e )
         {
            if( IgnoriereEreignis )
            {
               return;
            }

            // A mixed state is forced to Unchecked, so the action clears all rows. The guard keeps
            // this nested state change from re-entering the handler.
            if( LoeschAuftraegeFormular.chkAlle.CheckState == CheckState.Indeterminate )
            {
               IgnoriereEreignis = true;
               LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Unchecked;
               IgnoriereEreignis = false;
            }

            AnzahlAusgewaehlteEintraege = 0;

            // Starts after the fixed header rows. Each row's column 3 is set to match the box and
            // then read back as bool to count the checked rows.
            for( var row = LoeschAuftraegeFormular.listEintraege.Rows.Fixed; row < LoeschAuftraegeFormular.listEintraege.Rows.Count; row++ )
            {
               LoeschAuftraegeFormular.listEintraege.SetCellCheck( row, 3, LoeschAuftraegeFormular.chkAlle.CheckState == CheckState.Checked ? CheckEnum.Checked : CheckEnum.Unchecked );

               if( ( bool )LoeschAuftraegeFormular.listEintraege[row, 3] )
               {
                  Hauptformular.ribLoeschAuftraegeSenden.Enabled   = true;
                  Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = true;

                  AnzahlAusgewaehlteEintraege++;
               }
            }

            // These final assignments decide the button state from the count, for example an
            // unchecked box gives 0 and disables both buttons, whatever the loop enabled.
            Hauptformular.ribLoeschAuftraegeSenden.Enabled   = AnzahlAusgewaehlteEintraege > 0;
            Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = AnzahlAusgewaehlteEintraege > 0;
         }
         #endregion

         #endregion
      }

      #endregion
   }
}
