/*
 * Builds the journal overview, a form whose label lists how many files of each kind lie in the
 * data directories. Anzeigen creates a new form on every call, fills its label through
 * AktualisiereInfoText and places it in the main panel, with the wait cursor shown meanwhile.
 * AktualisiereInfoText gets each count from a freshly created Loeschauftraege, ErgebnisDateien,
 * Sendearchiv or Rueckmeldungen object. It then writes the text, whose lines depend on the program
 * variant.
 */
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;

namespace SOLRATIA.dakota
{
   public partial class DakotaGui
   {
      #region Journal

      private class Journal
      {
         #region Eigenschaften

         /// <summary>
         /// Das Journal-Übersicht-Formular.
         /// </summary>
         private JournalUebersichtForm JournalUebersichtFormular
         {
            get; set;
         }

         #endregion

         #region Methoden

         /// <summary>
         /// Zeigt das Journal an.
         /// </summary>
         public void Anzeigen()
         {
            Hauptformular.Cursor = Cursors.WaitCursor;

            // The property must hold the new form before AktualisiereInfoText runs, because that
            // method writes its cursor and label directly.
            JournalUebersichtFormular = new JournalUebersichtForm();

            AktualisiereInfoText();

            SetzeFormularInHauptPanel( JournalUebersichtFormular );

            Hauptformular.Cursor = Cursors.Default;
         }

         /// <summary>
         /// Aktualisiert alle Infodaten.
         /// </summary>
         private void AktualisiereInfoText()
         {
            JournalUebersichtFormular.Cursor = Cursors.WaitCursor;

            // Each count comes from a new helper object, so values are recomputed on every visit
            // and nothing is cached.
            var anzahlLoeschAuftraege   = ErmittleAnzahlDerLoeschAuftraege();
            var anzahlErgebnisdateien   = ErmittleAnzahlDerErgebnisdateien();

            // A single archive pass returns the file count, the count of files with insurance
            // numbers and the total size in bytes.
            ErmittleWerteDesArchivVerzeichnisses( out long anzahlArchivDateien, out long anzahlVsNrDatein, out long groesseArchivDateien );

            var anzahlRueckgemeldeteDateien = ErmittleAnzahlDerRueckgemeldetenDateien();

            // The Labor variant lists five categories; other variants list only the decrypted
            // files, taken from the returned-files count, and the archive.
            if( FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Labor )
            {
               // ... Zertifikatsverzeichnis-Link anzeigen
               JournalUebersichtFormular.lblInfo.Text = string.Format( StringHelper.FormatProvider, "<b>In Ihren Datenverzeichnissen und Ihrem <a href=\"{0}\">Zertifikatsverzeichnis</a> befinden sich</b><br><br>", FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis );
               // {0:#,0} prints a whole number with group separators from the format provider. The
               // noun is singular only for exactly 1, so 0 prints "Dateien".
               JournalUebersichtFormular.lblInfo.Text += string.Format( StringHelper.FormatProvider, "- {0:#,0} {1} mit Versicherungsnummern,<br><br>", anzahlVsNrDatein, anzahlVsNrDatein == 1 ? "Datei" : "Dateien" );
               JournalUebersichtFormular.lblInfo.Text += string.Format( StringHelper.FormatProvider, "- {0:#,0} {1} mit Rückmeldungen der Kassen, Berufsständischen Versorgungseinrichtungen und Sozialversicherungsträger,<br><br>", anzahlRueckgemeldeteDateien, anzahlRueckgemeldeteDateien == 1 ? "Datei" : "Dateien" );
               JournalUebersichtFormular.lblInfo.Text += string.Format( StringHelper.FormatProvider, "- {0:#,0} {1}, die noch nicht versandt wurden,<br><br>", anzahlLoeschAuftraege, anzahlLoeschAuftraege == 1 ? "Löschauftrag" : "Löschaufträge" );
               JournalUebersichtFormular.lblInfo.Text += string.Format( StringHelper.FormatProvider, "- {0:#,0} {1} und <br><br>", anzahlErgebnisdateien, anzahlErgebnisdateien == 1 ? "Ergebnisdatei" : "Ergebnisdateien" );
               // FormatiereBytes turns the byte total into display text, and the verb follows the
               // file count just like the noun does.
               JournalUebersichtFormular.lblInfo.Text += string.Format( StringHelper.FormatProvider, "- {0:#,0} verschlüsselte {1} im Sendearchiv, die {2} Speicherplatz {3}.<br><br>", anzahlArchivDateien, anzahlArchivDateien == 1 ? "Datei" : "Dateien", Helper.FormatiereBytes( groesseArchivDateien ), anzahlArchivDateien == 1 ? "belegt" : "belegen" );
            }
            else
            {
               // ... Zertifikatsverzeichnis-Link anzeigen
               JournalUebersichtFormular.lblInfo.Text = string.Format( StringHelper.FormatProvider, "<b>In Ihren Datenverzeichnissen und Ihrem <a href=\"{0}\">Zertifikatsverzeichnis</a> befinden sich</b><br><br>", FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis );
               // In other variants the returned-files count is shown as the number of decrypted
               // files.
               JournalUebersichtFormular.lblInfo.Text += string.Format( StringHelper.FormatProvider, "- {0:#,0} entschlüsselte {1},<br><br>", anzahlRueckgemeldeteDateien, anzahlRueckgemeldeteDateien == 1 ? "Datei" : "Dateien" );
               JournalUebersichtFormular.lblInfo.Text += string.Format( StringHelper.FormatProvider, "- {0:#,0} verschlüsselte {1} im Sendearchiv, die {2} Speicherplatz {3}.<br><br>", anzahlArchivDateien, anzahlArchivDateien == 1 ? "Datei" : "Dateien", Helper.FormatiereBytes( groesseArchivDateien ), anzahlArchivDateien == 1 ? "belegt" : "belegen" );
            }

            JournalUebersichtFormular.Cursor = Cursors.Default;
         }

         /// <summary>
         /// Each helper wrapper builds its worker object and returns its count unchanged.
         /// </summary>
         private long ErmittleAnzahlDerLoeschAuftraege()
         {
            var loeschauftraege = new Loeschauftraege();
            return loeschauftraege.ErmittleAnzahlDerLoeschAuftraege();
         }

         private static long ErmittleAnzahlDerErgebnisdateien()
         {
            var ergebnisDateien = new ErgebnisDateien();
            return ergebnisDateien.ErmittleAnzahlDerErgebnisdateien();
         }

         /// <summary>
         /// Passes the journal form to the Sendearchiv call and forwards its three out values as
         /// they come.
         /// </summary>
         private void ErmittleWerteDesArchivVerzeichnisses( out long anzahlArchivDateien, out long anzahlVsNrDatein, out long groesseArchivDateien )
         {
            var sendea = new Sendearchiv();
            sendea.ErmittleWerteDesArchivVerzeichnisses( JournalUebersichtFormular, out anzahlArchivDateien, out anzahlVsNrDatein, out groesseArchivDateien );
         }

         private static long ErmittleAnzahlDerRueckgemeldetenDateien()
         {
            var rueckmeldungen = new Rueckmeldungen();
            return rueckmeldungen.ErmittleAnzahlDerRueckgemeldetenDateien();
         }

         #endregion
      }

      #endregion
   }
}
