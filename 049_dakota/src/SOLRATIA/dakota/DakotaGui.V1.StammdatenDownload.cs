/*
 * Downloads a master data file on a background worker and hands the outcome back to the owning
 * object. BgWorkerDownload runs off the UI thread, asks a StammdatenServerAnbindung for the file,
 * and packs status, error text and file name into a StammdatenDownloadParameter that travels out
 * through e.Result. BgWorkerCompleted then copies those values into the shared Ergebnis, resets
 * the cursor and closes BackgroundWorkerForm, so that form has to exist before the worker starts.
 */
using System;
using System.Windows.Forms;
using Solratia.dakota.Datentypen;
using Solratia.dakota.Drucken;
using Solratia.dakota.FunktionenCore;
using Solratia.dakota.Konstanten;
using Solratia.dakota.KundenServer;
using Solratia.dakota.Mapi;
using Solratia.dakota.Protokoll;
using Solratia.dakota.Smtp;
using Solratia.dakota.UebertragungCore;
using Solratia.dakota.Views;
using Solratia.dakota.VerschlWort;
using Solratia.StammdatenServer.Core;


namespace Solratia.dakota
{
  public partial class DakotaGui
  {
    public partial class StammdatenDownLoad
    {
      /// <summary>
      /// Carries the file name into the worker and the download outcome back out of it through
      /// DoWorkEventArgs.
      /// </summary>
      public class StammdatenDownloadParameter
      {
        public StammdatenDownloadParameter()
        {
          // Ergebnis has a private setter, so it is created here and callers fill its properties
          // in place.
          Ergebnis = new StammdatenUpdateErgebnis();
        }

        public String StammdatenDatei { get; set; }

        public StammdatenUpdateErgebnis Ergebnis { get; private set; }

        public IKundenServer StammdatenServer { get; set; }
      }

      public void BgWorkerDownload(object sender, System.ComponentModel.DoWorkEventArgs e)
      {
        try
        {
          // A missing or wrong-typed argument leaves e.Result null, which BgWorkerCompleted treats
          // as no result, leaving Ergebnis unchanged.
          StammdatenDownloadParameter parameter = e.Argument as StammdatenDownloadParameter;
          if (parameter == null)
            return;

          String stammdatenDatei = parameter.StammdatenDatei;

          var serverAnbindung = new StammdatenServerAnbindung();
          serverAnbindung.ServerAnbindungIstNotwendig = true;

          String error;
          // The server status goes to AnfrageErgebnis and the out error text is copied next, so
          // both describe the same call.
          parameter.Ergebnis.AnfrageErgebnis = serverAnbindung.LadeStammdateiHerunter(FunktionenCore.KundenServer, FunktionenCore.ProgrammArgumente.DakotaVariante, stammdatenDatei, out error);
          parameter.Ergebnis.Fehlermeldung = error;
          parameter.Ergebnis.StammdatenDatei = stammdatenDatei;
          e.Result = parameter;
        }
        catch (Exception ex)
        {
          // The nested initializer sets properties on the Ergebnis created by the constructor,
          // which is why the private setter is no obstacle; StammdatenDatei stays unset in this
          // case.
          StammdatenDownloadParameter parameter = new StammdatenDownloadParameter { Ergebnis = { AnfrageErgebnis = Solratia.StammdatenServer.ServerResponseResult.Error, Fehlermeldung = "Die Stammdatendatei kann nicht heruntergeladen werden! " + ex.Message } };
          e.Result = parameter;
        }
      }

      public void BgWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
      {
        // Error is checked first because reading e.Result of a worker that threw raises an
        // exception.
        if (e.Error != null)
        {
          Ergebnis.AnfrageErgebnis = Solratia.StammdatenServer.ServerResponseResult.Error;
          Ergebnis.Fehlermeldung = e.Error.Message;
        }
        else
        {
          // A cancelled run leaves Ergebnis as it was.
          if (!e.Cancelled)
          {
            StammdatenDownloadParameter parameter = e.Result as StammdatenDownloadParameter;
            if (parameter != null)
            {
              Ergebnis.AnfrageErgebnis = parameter.Ergebnis.AnfrageErgebnis;
              Ergebnis.StammdatenDatei = parameter.Ergebnis.StammdatenDatei;
              Ergebnis.Fehlermeldung = parameter.Ergebnis.Fehlermeldung;
            }
          }
        }

        // These steps run for every outcome, cancellation included, so the waiting form closes
        // whether or not the download worked.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        BackgroundWorkerForm.Cursor = System.Windows.Forms.Cursors.Default;
        BackgroundWorkerForm.Close();
      }
    }
  }
}
