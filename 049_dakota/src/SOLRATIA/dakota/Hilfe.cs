/*
 * Shows the help overview in the main panel and handles its two ribbon buttons, contacts and
 * manual. UebersichtAnzeigen resolves the program directory into _programmPfad, builds the
 * overview form, rewires the Click handlers and places the form. Both handlers read _programmPfad,
 * so they depend on UebersichtAnzeigen having run before. Problems are logged and shown as warning
 * dialogs rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;

namespace SOLRATIA.dakota
{
   public partial class DakotaGui
   {
      #region Hilfe

      private class Hilfe
      {
         #region Eigenschaften (private)

         /// <summary>
         /// Refreshed on each UebersichtAnzeigen call; it can be null or empty when the lookup
         /// fails, which both handlers have to cope with.
         /// </summary>
         private string _programmPfad;

         #endregion

         #region Eigenschaften

         /// <summary>
         /// Das Hilfe-Übersicht-Formular.
         /// </summary>
         private HilfeUebersichtForm HilfeUebersichtFormular
         {
            get; set;
         }

         #endregion

         #region Methoden

         /// <summary>
         /// Zeigt die Hilfe an.
         /// </summary>
         public void UebersichtAnzeigen()
         {
            // ProgrammPfad reports problems through the fehler out value. A non-empty fehler is
            // logged and shown, but the method carries on and still builds the form.
            _programmPfad = FunktionenCore.ProgrammPfad( FunktionenCore.ProgrammArgumente.DakotaVariante, out string fehler );
            if( !string.IsNullOrEmpty( fehler ) )
            {
               FunktionenCore.ProgrammLogger.Warn( fehler );
               var text = string.Format( StringHelper.FormatProvider, "Das Programmverzeichnis kann nicht ermittelt werden! {0}", fehler );
               MsgBox.Show( HilfeUebersichtFormular, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning
                                                        , "Programmverzeichnis ermitteln", text );
            }

            // An empty path only produces a warning; the overview still opens, and the contacts
            // handler later returns without doing anything.
            if( string.IsNullOrEmpty( _programmPfad ) )
            {
               MsgBox.Show( HilfeUebersichtFormular, "Das Programmverzeichnis enthält keinen Wert! {0}", FunktionenCore.ProgrammTitel
                                                   , TaskDialogCommonIcon.Warning, "Programmverzeichnis ermitteln"
                                                   , "Das Programmverzeichnis enthält keinen Wert! {0}" );
            }

            var hilfeUebersichtForm = new HilfeUebersichtForm();

            // The label takes HTML-like markup, and the variant's display name fills both {0}
            // places.
            hilfeUebersichtForm.lblInfo.Text = string.Format( StringHelper.FormatProvider, "<b>{0} Hilfe</b><br><br>Zeigen Sie sich die Kontakte Ihres Softwarehaus an, öffnen Sie das Benutzerhandbuch von {0} oder lassen Sie sich die Programminformation anzeigen.<br><br>Im Supportfall erzeugen Sie eine Analysedatei, um Ihrem Softwarehaus Ihre Konfiguration mitzuteilen.", Variante.GetName( FunktionenCore.ProgrammArgumente.DakotaVariante ) );

            HilfeUebersichtFormular = hilfeUebersichtForm;

            // ... Click-Ereignisse.
            Hauptformular.ribHilfeKontakte.Click -= HilfeKontakteClick;
            // Each handler is removed before it is added, so repeated visits to the overview keep
            // exactly one subscription; otherwise a click would run the handler once per earlier
            // visit.
            Hauptformular.ribHilfeKontakte.Click += HilfeKontakteClick;
            Hauptformular.ribHilfeHandbuch.Click -= HilfeHandbuchClick;
            Hauptformular.ribHilfeHandbuch.Click += HilfeHandbuchClick;

            SetzeFormularInHauptPanel( HilfeUebersichtFormular );
         }

         #region Ereignisse

         /// <summary>
         /// Zeigt das zur Version passende Handbuch.
         /// </summary>
         private void HilfeHandbuchClick( object sender, EventArgs e )
         {
            string handbuch;
            // Path.Combine throws on a null path or invalid path characters. The catch turns that
            // into a logged warning and ends the click.
            try
            {
               handbuch = Path.Combine( _programmPfad, "Handbuch.pdf" );
            }
            catch( Exception ex )
            {
               FunktionenCore.ProgrammLogger.Warn( ex.Message );

               var text = string.Format( StringHelper.FormatProvider, "Das Handbuch kann nicht angezeigt werden! {0}", ex.Message );
               MsgBox.Show( HilfeUebersichtFormular, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Programmverzeichnis ermitteln"
                          , text );

               return;
            }

            // A missing file gets its own message and stops before any launch attempt.
            if( !File.Exists( handbuch ) )
            {
               MsgBox.Show( HilfeUebersichtFormular, "Das Handbuch befindet sich nicht im Programmverzeichnis!", FunktionenCore.ProgrammTitel
                          , TaskDialogCommonIcon.Warning, "Handbuch anzeigen", "Das Handbuch befindet sich nicht im Programmverzeichnis!" );
               return;
            }

            try
            {
               // Starting a document path opens it with the program associated with its file type.
               // A failure, such as no viewer for PDF files, ends up in the catch below.
               Process.Start( handbuch );
            }
            catch( Exception ex )
            {
               FunktionenCore.ProgrammLogger.Warn( ex.Message );

               var text = string.Format( StringHelper.FormatProvider, "Das Handbuch kann nicht angezeigt werden! {0}", ex.Message );
               MsgBox.Show( HilfeUebersichtFormular, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Handbuch anzeigen", text );
            }
         }

         /// <summary>
         /// Zeigt die Kontakte an.
         /// </summary>
         private void HilfeKontakteClick( object sender, EventArgs e )
         {
            // Without a program directory the click does nothing, and no message is shown.
            if( string.IsNullOrEmpty( _programmPfad ) )
            {
               return;
            }

            // Starts empty so that the dialog still opens, with an empty label, when reading
            // fails.
            var text = string.Empty;
            try
            {
               // Read problems arrive either through fehler or as an exception; both paths show a
               // warning, and in both cases the contacts dialog is still shown afterwards.
               text = FunktionenCore.LiesTextDatei( Path.Combine( _programmPfad, "Kontakte.txt" ), out string fehler );

               if( !string.IsNullOrEmpty( fehler ) )
               {
                  FunktionenCore.ProgrammLogger.Warn( fehler );

                  var inhalt = string.Format( StringHelper.FormatProvider, "Die Kontakte können nicht gelesen werden! {0}", fehler );
                  MsgBox.Show( HilfeUebersichtFormular, inhalt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Programmverzeichnis ermitteln"
                             , inhalt );
               }
            }
            catch( Exception ex )
            {
               var inhalt = string.Format( StringHelper.FormatProvider, "Die Kontakte können nicht gelesen werden! {0}", ex.Message );
               MsgBox.Show( HilfeUebersichtFormular, inhalt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Programmverzeichnis ermitteln"
                          , inhalt );
            }

            var kontakteForm = new HilfeKontakteForm
                               {
                                  lblInfo =
                                  {
                                     Text = text
                                  }
                               };
            // Shown modally, owned by the overview form, so the click returns only after the
            // dialog closes.
            kontakteForm.ShowDialog( HilfeUebersichtFormular );
         }

         #endregion

         #endregion
      }

      #endregion
   }
}
