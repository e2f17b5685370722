/*
 * Runs one test chosen by the caller's flags: an SMTP send, a MAPI send or an output directory
 * check. It shows progress and the outcome in a rich-text label. Before showing the form, the
 * caller sets a flag and the matching Smtp, Mapi, VerzeichnisAusgabe and TestEmailAdresse, and the
 * Shown event then calls StarteTest. SMTP and directory tests run on the BackgroundWorker, while
 * the MAPI test runs on the UI thread. Both paths end in bgWorker_RunWorkerCompleted, which sets
 * Ergebnis, rewrites the label, grows the form if needed, deletes the test mail's attachment files
 * and enables OK.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Solratia.dakota.Views
{
  public partial class TestVersandForm : Form
  {
    /// <summary>
    /// Carrier passed to the worker as its argument and returned as its result, so DoWork fills it
    /// off the UI thread and the completion handler copies it into the form's public properties.
    /// </summary>
    private class TestErgebnis
    {
      public string FehlerMeldung { get; set; }

      public bool Ergebnis { get; set; }
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public TestVersandForm()
    {
      Formular.SystemZeichenSatzSetzen(this);

      InitializeComponent();

      // The icon depends on the program variant: the ag icon for varianteAg, the le icon for every
      // other value.
      this.Icon = (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.varianteAg) ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
    }

    /// <summary>
    /// liefert oder setzt, ob der Postausgangserver getestet werden soll
    /// </summary>
    public bool TestSmtp { private get; set; }

    /// <summary>
    /// liefert oder setzt, ob das E-Mail-Programm getestet werden soll
    /// </summary>
    public bool TestMapi { private get; set; }

    /// <summary>
    /// liefert oder setzt, ob das Ausgabeverzeichnis getestet wird
    /// </summary>
    public bool TestVerzeichnisAusgabe { private get; set; }


    /// <summary>
    /// liefert oder setzt die E-Mail-Adresse, an die die Test-Mail gesendet werden soll
    /// </summary>
    public EmailAdresse TestEmailAdresse { private get; set; }
    /// <summary>
    /// liefert oder setzt die SMTP-Instanz
    /// </summary>
    public Smtp Smtp { private get; set; }

    /// <summary>
    /// liefert oder setzt die MAPI-Instanz
    /// </summary>
    public Mapi Mapi { private get; set; }

    /// <summary>
    /// liefert oder setzt die Verzeichnisausgabe-Instanz
    /// </summary>
    public VerzeichnisAusgabe VerzeichnisAusgabe { private get; set; }

    /// <summary>
    /// liefert den Testergebnis
    /// </summary>
    public bool Ergebnis { get; private set; }

    /// <summary>
    /// liefert die Fehlermeldung
    /// </summary>
    public string FehlerMeldung { get; private set; }

    /// <summary>
    /// führt den Test im Hintergrund aus
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void bgWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      try
      {
        // The argument is the TestErgebnis created in StarteTest; if it is missing, neither branch
        // runs and e.Result stays null.
        var testErgebnis = e.Argument as TestErgebnis;

        // SMTP takes precedence when several flags are set; a MAPI test does nothing here, because
        // StarteTest never starts the worker for it.
        if (this.TestSmtp && testErgebnis != null)
        {
          string fehler;
          // SendeEmail returns success as a bool and passes the failure text through the out
          // parameter; both are copied into the result object.
          testErgebnis.Ergebnis = Smtp.SendeEmail(out fehler);
          testErgebnis.FehlerMeldung = fehler;
          e.Result = testErgebnis;
        }
        else if (this.TestVerzeichnisAusgabe && testErgebnis != null)
        {
          string err;
          // The directory is read from the VerzeichnisAusgabe settings at run time, so that
          // property must be set whenever TestVerzeichnisAusgabe is.
          testErgebnis.Ergebnis = TestVerzeichnis(VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, out err);
          testErgebnis.FehlerMeldung = err;
          e.Result = testErgebnis;
        }
      }
      catch (Exception ex)
      {
        // Exceptions are caught here and written straight to the form's Ergebnis and FehlerMeldung
        // instead of the worker result, so the completion handler sees neither e.Error nor a
        // TestErgebnis; the message prefix follows the flags.
        this.Ergebnis = false;

        if (this.TestSmtp || this.TestMapi)
        {
          this.FehlerMeldung = "Es ist nicht möglich, die Test-E-Mail zu senden! " + ex.Message;
        }
        else
        if (this.TestVerzeichnisAusgabe)
        {
          this.FehlerMeldung = "Es ist nicht möglich, das Ausgabeverzeichnis zu testen! " + ex.Message;
        }
        else
        {
          this.FehlerMeldung = "Es ist nicht möglich, den Versand zu testen! " + ex.Message;
        }
      }
    }

    /// <summary>
    /// startet den Test
    /// </summary>
    private void StarteTest()
    {
      // Cursor.Current changes the pointer at once, while this.Cursor keeps the wait cursor over
      // the form until the completion handler resets both.
      System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
      this.Cursor = Cursors.WaitCursor;

      pgbMarquee.Visible = true;

      // The wait text follows the first set flag in the order SMTP, MAPI, directory; it is markup
      // for the C1 label, hence the <br> tags.
      if (TestSmtp)
      {
        lblInfo.Text = "Haben Sie etwas Geduld!<br><br>" +
                       Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " prüft, ob der Postausgangsserver\"" + Smtp.Einstellungen.Server + "\" erreichbar ist." +
                       "<br><br>Hierzu sendet " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " eine Test-E-Mail an\"" + TestEmailAdresse.Adresse + "\".";
      }
      else if (TestMapi)
      {
        lblInfo.Text = "Haben Sie etwas Geduld!<br><br>" +
                       Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " prüft, ob das E-Mail-Programm\"" + Mapi.Einstellungen.EmailClient + "\" bereits eingerichtet ist." +
                       "<br><br>Hierzu sendet " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " eine Test-E-Mail an\"" + TestEmailAdresse.Adresse + "\".";
      }
      else if (TestVerzeichnisAusgabe)
      {
        lblInfo.Text = "Haben Sie etwas Geduld!<br><br>" +
                       Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " prüft, ob das Ausgabeverzeichnis \"" + VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis + "\" zulässig ist.";
      }

      var ergebnis = new TestErgebnis();

      // Only MAPI is kept on the UI thread; the other tests go to the worker, which leaves the UI
      // thread free while they run.
      if (!TestMapi)
      {
        bgWorker.RunWorkerAsync(ergebnis);
      }
      else
      {
        // Update repaints the form now, because the Sleep and the SendeEmail call below block the
        // UI thread and no paint messages are handled until they return.
        this.Update();
        System.Threading.Thread.Sleep(750);
        this.Update();

        string error;
        ergebnis.Ergebnis = Mapi.SendeEmail(out error);
        ergebnis.FehlerMeldung = error;

        // Calling the completion handler directly, with no error and not cancelled, sends the MAPI
        // result through the same display and cleanup code as the worker tests.
        bgWorker_RunWorkerCompleted(null,
                                    new System.ComponentModel.RunWorkerCompletedEventArgs(ergebnis, null, false));
      }
    }

    private void bgWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
      // err stays empty if no TestErgebnis came back; Ergebnis then keeps its previous value,
      // which is false unless set earlier.
      string err = string.Empty;

      if (e.Error != null)
      {
        this.Ergebnis = false;
        err = e.Error.Message;
      }
      else if (!e.Cancelled)
      {
        var testErgebnis = e.Result as TestErgebnis;
        if (testErgebnis != null)
        {
          this.Ergebnis = testErgebnis.Ergebnis;
          err = testErgebnis.FehlerMeldung;
        }
      }

      // These are separate ifs, not else-ifs, so with several flags set each later block
      // overwrites the text: directory beats MAPI, and MAPI beats SMTP.
      if (!Ergebnis)
      {
        if (TestSmtp)
        {
          lblInfo.Text = "Es ist nicht möglich, die Test-E-Mail an den Postausgangsserver \"" + Smtp.Einstellungen.Server + "\" zu versenden!" +
                         "<br><br>Bitte prüfen Sie, ob <br><br>" +
                         "<b>- eine Verbindung zum Internet besteht</b><br>" +
                         "<b>- die Angaben zu Ihrem Konto korrekt sind</b><br>" +
                         "<br>Folgender Fehler ist aufgetreten<br><br><font color='red'>" + err + "</font>";
        }

        if (TestMapi)
        {
          lblInfo.Text = "Es ist nicht möglich, die Test-E-Mail über das E-Mail-Programm \"" + Mapi.Einstellungen.EmailClient + "\" zu versenden!" +
                         "<br><br>Bitte prüfen Sie, ob <br><br>" +
                         "<b>- eine Verbindung zum Internet besteht</b><br>" +
                         "<b>- Sie die erforderlichen Rechte haben, über das E-Mail-Programm E-Mails zu versenden</b><br>" +
                         "<br>Folgender Fehler ist aufgetreten:<br><br><font color='red'>" + err + "</font>";
        }

        if (TestVerzeichnisAusgabe)
        {
          lblInfo.Text = "Das Ausgabeverzeichnis \"" + VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis + "\" ist nicht zulässigg!" +
                         "<br><br><font color='red'>" + err + "</font>";
        }

        // A proposed height of 0 leaves the height open, so the text wraps at the label's width
        // and the returned height is what the wrapped text needs.
        var textGroesse = TextRenderer.MeasureText(lblInfo.Text, lblInfo.Font, new System.Drawing.Size(lblInfo.Size.Width, 0), TextFormatFlags.WordBreak);
        // Example: a text height of 200 and a label height of 131 give (int)220.0 - 131 = 89 extra
        // pixels. The label is anchored top and bottom, so growing the form stretches it.
        int zusatzHoehe = (int)(textGroesse.Height * 1.1) - lblInfo.Height;

        // The form only grows, and only after a failure; a zero or negative difference leaves its
        // size unchanged.
        if (zusatzHoehe > 0)
        {
          this.Height += zusatzHoehe;
        }
      }
      else
      {
        if (TestSmtp)
        {
          lblInfo.Text = "Der Postausgangsserver \"" + Smtp.Einstellungen.Server + "\" ist erreichbar! Die Test-E-Mail wurde erfolgreich versandt!";
        }

        if (TestMapi)
        {
          lblInfo.Text = "Das E-Mail-Programm \"" + Mapi.Einstellungen.EmailClient + "\" ist bereits eingerichtet! Die Test-E-Mail wurde erfolgreich versandt!";
        }

        if (TestVerzeichnisAusgabe)
        {
          lblInfo.Text = "Das Ausgabeverzeichnis \"" + VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis + "\" ist zulässig!";
        }
      }

      // Cleanup runs after success and failure alike, and each attachment file of the test mail is
      // deleted.
      if (Smtp != null)
      {
        foreach (string s in Smtp.Kommunikation.Email.Dateianlagen)
        {
          Helper.LoescheDatei(s);
        }

        // The SMTP communication log file is kept only when debug or trace logging is enabled.
        if (!FunktionenCore.ProgrammLogger.IsDebugEnabled && !FunktionenCore.ProgrammLogger.IsTraceEnabled)
        {
          Helper.LoescheDatei(Smtp.Kommunikation.LogFile);
        }
      }

      if (Mapi != null)
      {
        foreach (string s in Mapi.Kommunikation.Email.Dateianlagen)
        {
          Helper.LoescheDatei(s);
        }
      }

      pgbMarquee.Visible = false;
      System.Windows.Forms.Cursor.Current = Cursors.Default;
      this.Cursor = Cursors.Default;

      // OK is disabled in the designer and enabled only here, so the form cannot be dismissed with
      // it before a result is shown; as AcceptButton it then also answers Enter.
      cmdOk.Enabled = true;
    }

    /// <summary>
    /// startet den Test, sobald die Form angezeigt wird
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TestVersandForm_Shown(object sender, EventArgs e)
    {
      StarteTest();
    }

    /// <summary>
    /// schließt die Form
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cmdOk_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// verhindert das Schließen der Form, solange der Test läuft
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TestVersandForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Every close request, including the title-bar button, is cancelled while the worker runs;
      // the MAPI path never makes the worker busy.
      e.Cancel = bgWorker.IsBusy;
    }

    /// <summary>
    /// prüft, ob das Ausgabeverzeichnis zulässig ist
    /// </summary>
    /// <param name="ausgabeVerzeichnis"></param>
    /// <returns></returns>
    private static bool TestVerzeichnis(string ausgabeVerzeichnis, out string err)
    {
      // A null, empty or whitespace-only path is rejected before any disk access.
      if (string.IsNullOrWhiteSpace(ausgabeVerzeichnis))
      {
        err = "Das Ausgabeverzeichnis wurde nicht angegeben!";
        return false;
      }

      // A missing directory is created first; if creation fails, the helper's message is returned
      // in err.
      if (!Directory.Exists(ausgabeVerzeichnis))
      {
        if (!Helper.CreateDirectory(ausgabeVerzeichnis, out err))
        {
          return false;
        }
      }

      var verzeichnis = new Verzeichnis(FunktionenCore.Konfiguration);

      // General check through Verzeichnis with type VZ_TYP_KEINER and the configured installation
      // type; on failure its message comes back in err.
      if (!verzeichnis.VerzeichnisPruefen(ausgabeVerzeichnis, Verzeichnis.DirectoryType.VZ_TYP_KEINER, FunktionenCore.Konfiguration.InstallationsTyp, out err))
      {
        return false;
      }

      // Gathers the program's own configured directories, none of which may match the output
      // directory; entries with empty paths are dropped by the Where filter below.
      var liste = new System.Collections.Generic.List<Verzeichnis.VerzeichnisEintrag>();
      Verzeichnis.VerzeichnisEintrag eintrag;

      eintrag = new Verzeichnis.VerzeichnisEintrag() { VerzeichnisTyp = Verzeichnis.DirectoryType.VZ_TYP_DATEN, Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten };
      liste.Add(eintrag);
      eintrag = new Verzeichnis.VerzeichnisEintrag() { VerzeichnisTyp = Verzeichnis.DirectoryType.VZ_TYP_PROTOKOLLE, Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll };
      liste.Add(eintrag);
      eintrag = new Verzeichnis.VerzeichnisEintrag() { VerzeichnisTyp = Verzeichnis.DirectoryType.VZ_TYP_VERSAND, Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand };
      liste.Add(eintrag);
      eintrag = new Verzeichnis.VerzeichnisEintrag() { VerzeichnisTyp = Verzeichnis.DirectoryType.VZ_TYP_BACKUP, Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup };
      liste.Add(eintrag);
      eintrag = new Verzeichnis.VerzeichnisEintrag() { VerzeichnisTyp = Verzeichnis.DirectoryType.VZ_TYP_EINGANG_VERSCHLUESSELT, Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt };
      liste.Add(eintrag);
      eintrag = new Verzeichnis.VerzeichnisEintrag() { VerzeichnisTyp = Verzeichnis.DirectoryType.VZ_TYP_AUSGANG_ENTSCHLUESELT, Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt };
      liste.Add(eintrag);
      eintrag = new Verzeichnis.VerzeichnisEintrag() { VerzeichnisTyp = Verzeichnis.DirectoryType.VZ_TYP_EXTRA, Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra };
      liste.Add(eintrag);
      eintrag = new Verzeichnis.VerzeichnisEintrag() { VerzeichnisTyp = Verzeichnis.DirectoryType.VZ_TYP_EXTRA_INFO, Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ExtraInfo };
      liste.Add(eintrag);

      // jedes Verzeichnis pruefen
      foreach (var e in liste.Where(pfadEintrag => !String.IsNullOrWhiteSpace(pfadEintrag.Pfadnamen)))
      {
        // im Falle des Backupverzeichnisses darf der Pfadname nicht identisch sein, wenn der
        // DAKOTA-Pfad man nachträglich geändert wurde

        if ((e.VerzeichnisTyp == Verzeichnis.DirectoryType.VZ_TYP_BACKUP) && (!Directory.Exists(e.Pfadnamen)))
        {
          // For a backup path that does not exist on disk, only a case-insensitive string
          // comparison is made: "D:\Out" and "d:\out" count as equal and are rejected, while any
          // other string is skipped.
          if (String.Compare(e.Pfadnamen, ausgabeVerzeichnis, StringComparison.OrdinalIgnoreCase) != 0)
          {
            continue;
          }

          err = String.Format(DakotaConstant.FormatProvider, "Das Ausgabeverzeichnis darf nicht identisch mit dem \"{0}\" sein! Bitte geben Sie ein anderes  Verzeichnis an!", verzeichnis.GetVerzeichnisName(e.VerzeichnisTyp));
          return false;
        }
        else
        {
          // Helper result: true means the same directory and is rejected; false with an empty err
          // means different paths and moves on; false with a message returns that message.
          if (!Helper.VerzeichnisPfadeIdentisch(e.Pfadnamen, ausgabeVerzeichnis, out err))
          {
            if (String.IsNullOrWhiteSpace(err))
            {
              continue;
            }

            return false;
          }
          else
          {
            err = String.Format(DakotaConstant.FormatProvider, "Das Ausgabeverzeichnis darf nicht identisch mit dem \"{0}\" sein! Bitte geben Sie ein anderes  Verzeichnis an!", verzeichnis.GetVerzeichnisName(e.VerzeichnisTyp));
            return false;
          }
        }
      }

      // etwas warten
      System.Threading.Thread.Sleep(500);

      // der Testlauf war erfolgreich
      return true;
    }
  }
}
