using System;
using System.ComponentModel;
using System.Windows.Forms;
using SOLRATIA.dakota.StammdatenServer;
#nullable disable
namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// 	Parameter für das Herunterladen der Stammdatendatei, enthält das Ergebnis der Anfrage.
/// </summary>
public class StammdatenDownloadParameter
{
    #region Konstruktoren + Destruktor

    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="StammdatenDownloadParameter"/> Klasse.
    /// </summary>
    public StammdatenDownloadParameter()
    {
        // Ergebnis has no setter, so the result object is created here and only its members are
        // filled in later.
        Ergebnis = new StammdatenUpdateErgebnis();
    }

    #endregion

    #region public

    /// <summary>
    /// Liefert StammdatenUpdateErgebnis
    /// </summary>
    public StammdatenUpdateErgebnis Ergebnis { get; }

    #endregion
}

/// <summary>
/// Event handlers for a BackgroundWorker that downloads the master data file and then closes the
/// form that is waiting for it.
/// </summary>
public class StammdatenDownLoad
{
    #region Konstruktoren + Destruktor

    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="StammdatenDownLoad"/> Klasse.
    /// </summary>
    public StammdatenDownLoad(IStammdatenServerAnbindung stammdatenServerAnbindung)
    {
        ArgumentNullException.ThrowIfNull(stammdatenServerAnbindung);
        this.StammdatenServerAnbindung = stammdatenServerAnbindung;
    }

    #endregion

    #region Properties
   
    /// <summary>
    /// Eigenschaft: StammdatenServerAnbindung
    /// </summary>
    private IStammdatenServerAnbindung StammdatenServerAnbindung { get; }

    /// <summary>
    /// Liefert oder setzt BackgroundWorkerForm
    /// </summary>
    public Form BackgroundWorkerForm { private get; set; }

    /// <summary>
    /// Liefert oder setzt StammdatenDownloadParameter
    /// </summary>
    public StammdatenDownloadParameter Parameter { get; set; }

    /// <summary>
    /// Liefert oder setzt Ergebnis
    /// </summary>
    internal StammdatenUpdateErgebnis Ergebnis { get; set; }

    #endregion

    #region public

    /// <summary>
    /// Übernimmt das Ergebnis des Downloads und schließt das BackgroundWorkerForm
    /// </summary>
    public void BgWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A worker exception is turned into a Failure result that carries the full exception text.
        // A cancelled run leaves Ergebnis unchanged.
        if (e.Error != null)
        {
            this.Ergebnis = new StammdatenUpdateErgebnis() { AnfrageErgebnis = new StammdatenDateiResponse { Result = ServerResponseResult.FehlerAufgetreten }, Fehlermeldung = e.Error.ToString() };
        }
        else if (!e.Cancelled)
        {
             // A null or foreign Result, for example when DoWork returned early because of a wrong
             // argument, also leaves Ergebnis unchanged and possibly null.
             if (e.Result is StammdatenDownloadParameter downloadParameter)
             {
                // An existing Ergebnis object is reused and only its two fields are replaced, so
                // any reference handed out earlier sees the new values.
                this.Ergebnis ??= new StammdatenUpdateErgebnis();
                this.Ergebnis.AnfrageErgebnis = downloadParameter.Ergebnis.AnfrageErgebnis;
                this.Ergebnis.Fehlermeldung = downloadParameter.Ergebnis.Fehlermeldung;
             }
        }
        Cursor.Current = Cursors.Default;
        if (BackgroundWorkerForm != null)
        {
            BackgroundWorkerForm.Cursor = Cursors.Default;
            // Closing the waiting form is what ends its modal display, so this must run in every
            // branch, including after an error.
            BackgroundWorkerForm.Close();
        }
    }

    /// <summary>
    /// Anfrage an StammdatenServer
    /// </summary>
    /// <param name="sender">Der Absender des Events</param>
    /// <param name="e">Eventargumente</param>
    public void BgWorkerDownload(object sender, DoWorkEventArgs e)
    {
        try
        {
            // Die Eingabeparameter aus dem e.Argument holen.
            var downloadParameter = e.Argument as StammdatenDownloadParameter;
            // A missing or wrongly typed argument ends the work with no Result; the completed
            // handler then records nothing.
            if (downloadParameter == null)
            {
                return;
            }
            this.StammdatenServerAnbindung.ServerAnbindungIstNotwendig = true;
            // Hier kann es blockieren
            downloadParameter.Ergebnis.AnfrageErgebnis = this.StammdatenServerAnbindung.LadeStammdateiHerunter(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp, FunktionenCore.FunktionenCore.KonfigurationGesamt.KuServer,
                                                                                                               FunktionenCore.FunktionenCore.ErmittleProgrammVersion(FunktionenCore.FunktionenCore.ProgrammAssembly),
                                                                                                               FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                                                                                                               out string errorMsg);
            downloadParameter.Ergebnis.Fehlermeldung = errorMsg;
            e.Result = downloadParameter;
        }
        catch (Exception exception)
        {
            // Exceptions are caught here and reported as a Failure result, so RunWorkerCompleted
            // sees e.Error as null for them and takes the Result branch.
            StammdatenDownloadParameter downloadParameter = new StammdatenDownloadParameter()
            {
                Ergebnis = { AnfrageErgebnis = new StammdatenDateiResponse { Result = ServerResponseResult.FehlerAufgetreten }, Fehlermeldung = "Die Stammdatendatei kann nicht heruntergeladen werden! " + exception.Message }
            };
            e.Result = downloadParameter;
        }
    }

    #endregion
}

/// <summary>
/// Ergebnis der Anfrage an StammdatenServer
/// </summary>
public class StammdatenUpdateErgebnis
{
    public StammdatenUpdateErgebnis()
    {
    }

    /// <summary>
    /// Stays null until a request has been answered or a failure has been recorded.
    /// </summary>
    public StammdatenDateiResponse AnfrageErgebnis { get; set; }
    public string Fehlermeldung { get; set; } = string.Empty;
}
