/*
 * Runs a step-by-step dialog for reading in a certification response. The current step is chosen
 * by Index, and each step's sub-form sits in UnterFormulare at position (int)Index. FuelleFormular
 * fills the current sub-form and PruefeFormular validates and acts on it. The response step first
 * makes sure the request has been confirmed with the server, which may close the main form with
 * Abort or Cancel. It then checks the chosen .p7c file, imports it through FunktionenCore.Crypt,
 * copies it next to the certificate, saves and logs the result. The other steps read an
 * acceptance-office file through StammdatenUpdate or back up certificate data. All steps share
 * AktivesZertifikat, which must be set before the first fill, the AktionAutomatischAusfuehren
 * flag, the stored ZertifizierungsAntwortDatei and the Guid used for log entries.
 */
namespace Solratia.dakota
{
    /// <summary>
    /// Klasse mit allen Eigenschaften/Methoden des Einlesen der Zertifizierungsantwortformulars (DarotaGui.dll)
    /// </summary>
    public partial class DakotaGui
    {
        /// <summary>
        /// Klasse mit allen Eigenschaften/Methoden des Einlesen der Zertifizierungsantwortformulars (DarotaGui.dll)
        /// </summary>
        public partial class ZertifizierungsAntwortEinlesen
        {
            /// <summary>
            /// Konstruktor
            /// </summary>
            public ZertifizierungsAntwortEinlesen(bool windowsFormsAktivieren)
            {
                // A new Guid is created once per instance and used as the entry id in every
                // confirmation log entry this instance writes.
                this.Guid = Helper.GetGuid();
                // Without Windows Forms the constructor only sets the Guid; visual styles and text
                // rendering stay as the host process has them.
                if (!windowsFormsAktivieren)
                {
                    return;
                }
                // Allgemeine visuelle Darstellung
                System.Windows.Forms.Application.EnableVisualStyles();
                // SetCompatibleTextRenderingDefault must run before the application creates its
                // first window, or Windows Forms throws InvalidOperationException, which is why it
                // is called here in the constructor.
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            }

            /// <summary>
            /// Instanz des Formulars
            /// </summary>
            private Solratia.dakota.Views.ZertifizierungsAntwortForm ZertifizierungsAntwortFormular { get; set; }

            /// <summary>
            /// Liste mit allen zu verwaltenden Unterformularen
            /// </summary>
            public System.Collections.Generic.List<ZertifizierungsAntwortUnterFormular> UnterFormulare { get; private set; }

            /// <summary>
            /// Index des gerade betrachteten Unterformulars aus der Liste der zu verwaltenden Unterformulare
            /// </summary>
            public ZertifizierungsAntwortEnum Index { get; set; }

            /// <summary>
            /// Datei aus der die Zertifizierungsantwort eingelsen wird
            /// </summary>
            private string ZertifizierungsAntwortDatei { get; set; }

            /// <summary>
            /// das aktive Zertifikat
            /// </summary>
            public Zertifikat AktivesZertifikat { private get; set; }

            /// <summary>
            /// die Guid
            /// </summary>
            private string Guid { get; set; }

            /// <summary>
            /// ZertifizierungsAntwortEinlesenForm über separate Schaltfläche geöffnet
            /// </summary>
            private bool AktionAutomatischAusfuehren { get; set; }

            /// <summary>
            /// Formulare füllen
            /// </summary>
            public void FuelleFormular()
            {
                // Each case takes the sub-form at position (int)Index and casts it with as; if
                // that position holds another form type, the cast gives null and the case does
                // nothing. An Index that no case lists also leaves the form untouched.
                switch (this.Index)
                {
                    case ZertifizierungsAntwortEnum.ZertifizierungsAntwortEinlesen:
                        // This relies on the enum value of the current step matching the list
                        // position of its sub-form in UnterFormulare.
                        Solratia.dakota.Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm = this.UnterFormulare[(int)this.Index].Formular as Solratia.dakota.Views.ZertifizierungsAntwortEinlesenForm;
                        if (zertifizierungsAntwortEinlesenForm == null)
                        {
                            break;
                        }

                        // Filling runs the request confirmation, and a failed confirmation clears
                        // AktionAutomatischAusfuehren. That is why this call must come before the
                        // flag check below, so a declined request never reaches the automatic
                        // fetch.
                        this.FuelleZertifizierungsAntwortEinlesen(zertifizierungsAntwortEinlesenForm);

                        // nach dem Start über Schaltfläche wird die Aktion direkt ausgeführt
                        if (this.AktionAutomatischAusfuehren)
                        {
                            // If Index equals AnnahmeStellenEinlesen after the fetch, the flag is
                            // left set on purpose. The AnnahmeStellenEinlesen case then sees it on
                            // its next fill and starts the master data update.
                            this.HoleZertifizierungsAntwortDateiAb(zertifizierungsAntwortEinlesenForm);
                            if (this.Index == ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen)
                            {
                                break;
                            }

                            // Otherwise the flag is cleared, so later refills of this step do not
                            // fetch the file again.
                            this.AktionAutomatischAusfuehren = false;
                        }
                        break;

                    case ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen:
                        Solratia.dakota.Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm = this.UnterFormulare[(int)this.Index].Formular as Solratia.dakota.Views.AnnahmeStellenEinlesenForm;
                        if (annahmeStellenEinlesenForm == null)
                        {
                            break;
                        }

                        // A fresh AnnahmeStellen helper is made for each fill; this class keeps no
                        // state from it.
                        DakotaGui.AnnahmeStellen annahmeStellen = new DakotaGui.AnnahmeStellen();
                        annahmeStellen.FuelleAnnahmeStellenEinlesen(annahmeStellenEinlesenForm, true);

                        // wenn das Formular mit der Schaltfläche geöffnet wurde, mache einen Stammdaten-Update
                        if (this.AktionAutomatischAusfuehren)
                        {
                            // The update handler is called directly, with this instance as sender
                            // and null event arguments. The flag is cleared only afterwards, so
                            // the update runs once per automatic start.
                            this.StammdatenUpdateClick(this, null);
                            this.AktionAutomatischAusfuehren = false;
                        }
                        break;

                    case ZertifizierungsAntwortEnum.Sicherung:
                        Solratia.dakota.Views.DatenSicherungForm datenSicherungForm = this.UnterFormulare[(int)this.Index].Formular as Solratia.dakota.Views.DatenSicherungForm;
                        if (datenSicherungForm == null)
                        {
                            break;
                        }

                        // The backup step only shows the configured backup folder; the actual
                        // backup runs in PruefeFormular.
                        this.FuelleDatenSicherung(datenSicherungForm);
                        break;

                    case ZertifizierungsAntwortEnum.Fertig:
                        break;
                }
            }

            /// <summary>
            /// Das Formular Zertifizierungsantwort Einlesen mit Daten füllen
            /// </summary>
            /// <param name="zertifizierungsAntwortEinlesenForm">das Formular</param>
            private void FuelleZertifizierungsAntwortEinlesen(Solratia.dakota.Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
            {
                // AktivesZertifikat and its Antrag are used without a null check, so both must be
                // set before the response step is filled.
                zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text = this.AktivesZertifikat.Antrag.AuftragsNummer;

                // Fetching from the server and the proxy settings both need an order number, so
                // both buttons stay off while the order number box is blank.
                zertifizierungsAntwortEinlesenForm.cmdAbholen.Enabled = !string.IsNullOrWhiteSpace(zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text);
                zertifizierungsAntwortEinlesenForm.cmdProxy.Enabled = !string.IsNullOrWhiteSpace(zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text);

                // With no order number the only way forward is to read a file by hand, so focus
                // goes to the read button.
                if (string.IsNullOrWhiteSpace(zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text))
                {
                    zertifizierungsAntwortEinlesenForm.cmdEinlesen.Select();
                }

                // wenn die Antwort per Mail kam, kann sie auch ausgewählt werden...
                zertifizierungsAntwortEinlesenForm.lblInfo2.Text = string.Format(DakotaConstant.FormatProvider, "Wenn Sie die Zertifizierungsantwort per E-Mail erhalten haben, können Sie die Datei \"{0}.p7c\" auch in ein Verzeichnis Ihrer Festplatte speichern (z.B. unter \"{1}\"). <br>Klicken Sie anschließend <b>\"<img src='res://dateiOeffnenKlein.png'> Auswählen\"</b> an und wählen Sie die Datei <b>\"{0}.p7c\"</b> aus.", ((ZertifikatsDaten)this.AktivesZertifikat.Antrag).Id.Substring(0, 8), this.AktivesZertifikat.ZertifikatsVerzeichnis);

                // The info label set just above takes the first eight characters of the request Id
                // as the expected file name, so that Id needs at least eight characters. A stored
                // response path is put into the file box only when it is not blank; otherwise the
                // box keeps its current text.
                if (!string.IsNullOrWhiteSpace(this.ZertifizierungsAntwortDatei))
                {
                    zertifizierungsAntwortEinlesenForm.txtDatei.Text = this.ZertifizierungsAntwortDatei;
                }

                // The confirmation check runs on every fill of this step. Clearing the flag on
                // failure stops FuelleFormular from starting the automatic fetch after the user
                // declined, or after the form was closed.
                if (!this.ZertifizierungsAntragBestaetigen())
                {
                    this.AktionAutomatischAusfuehren = false;
                }
            }

            /// <summary>
            /// Zertifizierungsantrag bestätigen
            /// </summary>
            /// <returns>true wenn die Bestätigung erfolgreich durchgeführt wurde</returns>
            private bool ZertifizierungsAntragBestaetigen()
            {
                // Holds the question text, which is reused for the second, stricter question.
                string frage;
                // Receives the error reason from the server call and from saving, and is passed on
                // to the log entry.
                string grund;

                // den schon bestätigt?
                if (this.AktivesZertifikat.Antrag.AntragBestaetigtAm != null)
                {
                    // alles SUPI, er ist schon bestätigt worden...
                    return true;
                }
                // eine Auftragsnummer noch nicht verfügbar?
                if (this.AktivesZertifikat.Antrag.AntragBestaetigtAm == null && string.IsNullOrWhiteSpace(this.AktivesZertifikat.Antrag.AuftragsNummer))
                {
                    // alles SUPI, eine Auftragsnummer ist noch nicht verfügbar (alter Zustand)...
                    return true;
                }

                // The article before the variant name is "der" for the AOK variant and "dem" for
                // any other. {4} is the line break, used twice to leave a blank line between
                // paragraphs.
                frage = string.Format(DakotaConstant.FormatProvider, "Sie haben am {0:dd.MM.yyyy HH:mm:ss} einen Zertifizierungsantrag für {1} {2} {3} gestellt!{4}{4}Der Zertifizierungsantrag wurde jedoch noch nicht bestätigt!{4}{4}Wollen Sie jetzt den Zertifizierungsantrag bestätigen?", this.AktivesZertifikat.Antrag.AntragGestelltAm, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AOK ? "der" : "dem", Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), ((ZertifikatsDaten)this.AktivesZertifikat.Antrag).Id, System.Environment.NewLine);

                // Only the answer No leads to the second question. Yes, the default button, goes
                // straight on to the server confirmation below.
                if (MsgBox.Show(this.ZertifizierungsAntwortFormular, System.Windows.Forms.MessageBoxIcon.Question, frage, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Zertifizierungsantrag bestätigen", frage, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
                {
                    // This second question asks the user to be sure, because the request is not
                    // kept when confirmation is refused.
                    frage = string.Format(DakotaConstant.FormatProvider, "Sind Sie sicher, dass Sie den Zertifizierungsantrag nicht bestätigen wollen?{0}{0}Wenn Sie diese Frage mit \"Ja\" beantworten, wird das beantragte Zertifikat unwiderruflich von Ihrem System gelöscht!{0}{0}Wenn Sie diese Frage mit \"Nein\" beantworten, wird der Zertifizierungsantrag bestätigt!", System.Environment.NewLine);
                    // The default is the third button, Cancel. Answering No falls out of both ifs
                    // and confirms the request after all.
                    System.Windows.Forms.DialogResult frageAntwort = MsgBox.Show(this.ZertifizierungsAntwortFormular, System.Windows.Forms.MessageBoxIcon.Exclamation, frage, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Zertifizierungsantrag bestätigen", frage, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxDefaultButton.Button3);
                    // Yes closes the main form with DialogResult Abort, while Cancel below uses
                    // DialogResult Cancel. The code that opened the form can tell the two answers
                    // apart only by this value.
                    if (frageAntwort == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The flag on the form is set before Close is called, and it is set the
                        // same way in the Cancel branch.
                        this.ZertifizierungsAntwortFormular.ProgrammGesteuertSchliessen = true;
                        this.ZertifizierungsAntwortFormular.Close();
                        this.ZertifizierungsAntwortFormular.DialogResult = System.Windows.Forms.DialogResult.Abort;
                        return false;
                    }

                    if (frageAntwort == System.Windows.Forms.DialogResult.Cancel)
                    {
                        this.ZertifizierungsAntwortFormular.ProgrammGesteuertSchliessen = true;
                        this.ZertifizierungsAntwortFormular.Close();
                        this.ZertifizierungsAntwortFormular.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        return false;
                    }
                }

                // If the server confirmation fails, the confirmation date is set back to null.
                // Both early-return checks at the top then still see the request as unconfirmed,
                // so the user is asked again next time.
                OstcAnbindung ostc = new OstcAnbindung();
                if (!ostc.BestaetigeZertifizierungsAntrag(this.ZertifizierungsAntwortFormular, this.AktivesZertifikat, out grund))
                {
                    this.AktivesZertifikat.Antrag.AntragBestaetigtAm = null;
                    ProtokolliereZertifizierungsAntrag(DakotaConstant.ActionType.Bestaetigung, this.AktivesZertifikat, this.Guid, grund, false);
                    return false;
                }

                // Saving comes after the server confirmed. If saving fails, the date is cleared
                // again so the saved state and the in-memory state agree on "not confirmed".
                if (!this.ZertifizierungsAntwortSpeichern(out grund))
                {
                    FunktionenCore.ProgrammLogger.Warn(grund);
                    ProtokolliereZertifizierungsAntrag(DakotaConstant.ActionType.Bestaetigung, this.AktivesZertifikat, this.Guid, grund, false);
                    this.AktivesZertifikat.Antrag.AntragBestaetigtAm = null;
                    return false;
                }

                // A successful confirmation is logged with empty information text under the same
                // Guid as any failed attempts.
                ProtokolliereZertifizierungsAntrag(DakotaConstant.ActionType.Bestaetigung, this.AktivesZertifikat, this.Guid, string.Empty, true);

                // den bestätigten Zertifizierungsantrag sichern
                DakotaGui.SichereZertifikatsDaten(this.ZertifizierungsAntwortFormular, true, this.AktivesZertifikat);
                // The registration is updated only after the certificate data has been backed up
                // in the line above. Its errors are only logged and do not change the true result.
                this.RegistrierungZertifizierungsAntwortEingelesen();

                return true;
            }

            /// <summary>
            /// Die Registrierung aktualisieren wenn die Zertifizierungsantwort eingelesen wurde.
            /// </summary>
            private void RegistrierungZertifizierungsAntwortEingelesen()
            {
                // The registration helper is built from the whole certificate list in the
                // configuration, not only the active certificate, together with the logger, system
                // folder and license number.
                RegistrierungCore registrierungCore = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                {
                    Logger = FunktionenCore.ProgrammLogger,
                    SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.Path,
                    Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
                };

                // These four out values are filled by AktualisiereRegistrierDaten from the active
                // request.
                System.DateTime? registrierDatum;
                string auftragsNuemmer;
                string fehler;
                Solratia.StammdatenServer.StammdatenServerResponse wennErneuernSichtbar;
                registrierungCore.AktualisiereRegistrierDaten(this.AktivesZertifikat.Antrag, out wennErneuernSichtbar, out registrierDatum, out auftragsNuemmer, out fehler);

                // Any non-blank error stops here, before the program-wide registration date is
                // changed and before the customer server is contacted.
                if (!string.IsNullOrWhiteSpace(fehler))
                {
                    FunktionenCore.ProgrammLogger.Warn(fehler);
                    return;
                }

                // da das Registrierungsdatum immer sofort an den KundenServer gemeldet werden soll, muss das Datum auch im Programm aktualisiert werden.
                FunktionenCore.RegistrierDatum = registrierDatum;

                // The order number returned by the registration update, not the one stored on the
                // request, is what is sent to the customer server.
                Solratia.StammdatenServer.StammdatenServerResponse stammdatenServerResponse;
                bool energizerSichtbar;
                // A failed server request is only logged. The registration date set above stays in
                // place.
                if (!new StammdatenServerAnbindung().SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, auftragsNuemmer, out stammdatenServerResponse, out energizerSichtbar, out fehler))
                {
                    FunktionenCore.ProgrammLogger.Warn(fehler);
                    return;
                }
                // A null response leaves the previously stored server response untouched.
                if (stammdatenServerResponse != null)
                {
                    // in der Registrierungsansicht muss der Link-/Schaltflächentext evtl. ausgetauscht werden
                    FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
                }
            }

            /// <summary>
            /// Protokolliert den Erhalt der Zertifizierungsantwort
            /// </summary>
            /// <param name="aktion">Aktion die protokolliert werden soll</param>
            /// <param name="aktivesZertifikat">Instanz für das aktive Zertifikat</param>
            /// <param name="guidDesProtokollEintrags">Guid des Protokolleintrages</param>
            /// <param name="information">anzuzeigende Information</param>
            /// <param name="aktionErfolgreichAusgefuehrt">true wenn die Aktion erfolgreich ausgeführt wurde</param>
            private static void ProtokolliereZertifizierungsAntrag(DakotaConstant.ActionType aktion, Zertifikat aktivesZertifikat, string guidDesProtokollEintrags, string information, bool aktionErfolgreichAusgefuehrt)
            {
                // A new AntragProtokollieren is created for each log entry. This static helper
                // holds no state between calls.
                AntragProtokollieren antragProtokollieren = new AntragProtokollieren();
                antragProtokollieren.ProtokolliereZertifizierungsAntrag(aktion, aktivesZertifikat, guidDesProtokollEintrags, information, aktionErfolgreichAusgefuehrt);
            }

            /// <summary>
            /// Das Formular Datensicherung mit Daten füllen
            /// </summary>
            /// <param name="datenSicherungForm">das Formular</param>
            private void FuelleDatenSicherung(Solratia.dakota.Views.DatenSicherungForm datenSicherungForm)
            {
                // The backup folder is always taken from the configuration, so edits made earlier
                // in the box are replaced on every fill.
                datenSicherungForm.txtVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
            }

            /// <summary>
            /// Proxyformular füllen
            /// </summary>
            /// <param name="sender">das aufrufende Objekt</param>
            /// <param name="e">not used</param>
            private void FuelleProxyFormular(object sender, System.EventArgs e)
            {
                // The proxy settings open in dialog mode, with the main response form as owner.
                // The sender and event arguments of this handler are not read.
                ProxyEinstellung proxyEinstellung = new ProxyEinstellung() { DialogModus = true };
                proxyEinstellung.FuelleProxyFormular(this.ZertifizierungsAntwortFormular);
            }

            /// <summary>
            /// Prüft Formulareingaben ab und zeigt zugehörige Fehlermeldungen an
            /// </summary>
            /// <returns>true = Ok</returns>
            public bool PruefeFormular()
            {
                // Each step both checks its sub-form and carries out its action. A step returns
                // true only when the action succeeded, and the Fertig step always returns true.
                switch (this.Index)
                {
                    case ZertifizierungsAntwortEnum.ZertifizierungsAntwortEinlesen:
                        // The confirmation is checked again before the file is read. A declined or
                        // failed confirmation, or one that closed the form, stops this step.
                        if (!this.ZertifizierungsAntragBestaetigen())
                        {
                            return false;
                        }

                        Solratia.dakota.Views.ZertifizierungsAntwortEinlesenForm formular = this.UnterFormulare[(int)this.Index].Formular as Solratia.dakota.Views.ZertifizierungsAntwortEinlesenForm;
                        if (formular != null)
                        {
                            // The result of reading the file becomes the result of the step.
                            return this.PruefeZertifizierungsAntwortEinlesen(formular);
                        }
                        break;

                    case ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen:
                        Solratia.dakota.Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm = this.UnterFormulare[(int)this.Index].Formular as Solratia.dakota.Views.AnnahmeStellenEinlesenForm;
                        if (annahmeStellenEinlesenForm != null)
                        {
                            return this.PruefeAnnahmeStellenEinlesen(annahmeStellenEinlesenForm);
                        }
                        break;

                    case ZertifizierungsAntwortEnum.Sicherung:
                        Solratia.dakota.Views.DatenSicherungForm datenSicherungForm = this.UnterFormulare[(int)this.Index].Formular as Solratia.dakota.Views.DatenSicherungForm;
                        if (datenSicherungForm != null)
                        {
                            // The backup folder is checked first, and the certificate data is
                            // saved only if that check passed. Either failure makes the step
                            // return false.
                            bool ok = DakotaGui.PruefeDatenSicherung(datenSicherungForm, true);
                            if (ok)
                            {
                                ok = DakotaGui.SichereZertifikatsDaten(datenSicherungForm, true, this.AktivesZertifikat);
                            }

                            return ok;
                        }
                        break;

                    case ZertifizierungsAntwortEnum.Fertig:
                        return true;
                }

                // Reached when the sub-form at the current position is not of the type the step
                // expects, or when Index is not one of the listed steps.
                return false;
            }

            /// <summary>
            /// Das Einlesen der Zertifizierungsantwort prüfen
            /// </summary>
            /// <param name="zertifizierungsAntwortEinlesenForm">das belegte Formular zum Einlesen der Zertifizierungsantwort</param>
            /// <returns>true = Ok</returns>
            private bool PruefeZertifizierungsAntwortEinlesen(Solratia.dakota.Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
            {
                // The text boxes are trimmed first, so a path made only of spaces counts as empty
                // and the existence check sees the trimmed path.
                Formular.TextBoxTrim(zertifizierungsAntwortEinlesenForm);

                // Zertifizierungsanwort-Datei
                if (string.IsNullOrWhiteSpace(zertifizierungsAntwortEinlesenForm.txtDatei.Text))
                {
                    // Each failed check shows its own message, puts focus back on the file box and
                    // returns false. The checks run in the order empty, not found, not valid.
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm, System.Windows.Forms.MessageBoxIcon.Asterisk, "Geben Sie die Datei mit der Zertifizierungsantwort an oder wählen Sie eine aus!", FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", "Geben Sie die Datei mit der Zertifizierungsantwort an oder wählen Sie eine aus!");
                    zertifizierungsAntwortEinlesenForm.txtDatei.Select();
                    return false;
                }
                if (!System.IO.File.Exists(zertifizierungsAntwortEinlesenForm.txtDatei.Text))
                {
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm, System.Windows.Forms.MessageBoxIcon.Asterisk, "Die Datei mit der Zertifizierungsantwort existiert nicht!", FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", "Die Datei mit der Zertifizierungsantwort existiert nicht!");
                    zertifizierungsAntwortEinlesenForm.txtDatei.Select();
                    return false;
                }

                // The file path is stored as the last explorer location once the file exists. This
                // happens before the validity check, so the location is kept even for a file that
                // is rejected.
                FunktionenCore.LetztesExplorerVerzeichnis = zertifizierungsAntwortEinlesenForm.txtDatei.Text;

                string fehler;
                // The validity check rejects the file early with a message.
                // VerarbeiteZertifizierungsAntwortDatei runs the same check again before
                // importing.
                if (!this.ZertifizierungsAntwortDateiGueltig(zertifizierungsAntwortEinlesenForm.txtDatei.Text, out fehler))
                {
                    string meldung = fehler;
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm, System.Windows.Forms.MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    zertifizierungsAntwortEinlesenForm.txtDatei.Select();
                    return false;
                }

                // The form itself is passed as owner. Only then can the processing method reset
                // the form's busy state and show its messages on this form.
                return this.VerarbeiteZertifizierungsAntwortDatei(zertifizierungsAntwortEinlesenForm, zertifizierungsAntwortEinlesenForm.txtDatei.Text);
            }

            /// <summary>
            /// Das Einlesen der Annahmestellen prüfen
            /// </summary>
            /// <param name="annahmeStellenEinlesenForm">das belegte Formular zum Einlesen der Annahmestellen</param>
            /// <returns>true = Ok</returns>
            private bool PruefeAnnahmeStellenEinlesen(Solratia.dakota.Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm)
            {
                // These checks mirror the response-file checks above: trim, empty, exists, then
                // the file-specific validity check of AnnahmeStellen.
                Formular.TextBoxTrim(annahmeStellenEinlesenForm);

                // Datei mit den Annahmestellen
                if (string.IsNullOrWhiteSpace(annahmeStellenEinlesenForm.txtDatei.Text))
                {
                    string meldungFehler = "Geben Sie die Datei mit den Annahmestellen an oder wählen Sie eine aus!";
                    MsgBox.Show(annahmeStellenEinlesenForm, System.Windows.Forms.MessageBoxIcon.Asterisk, meldungFehler, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldungFehler);
                    annahmeStellenEinlesenForm.txtDatei.Select();
                    return false;
                }
                if (!System.IO.File.Exists(annahmeStellenEinlesenForm.txtDatei.Text))
                {
                    string meldungFehler = "Die Datei mit den Annahmestellen existiert nicht!";
                    MsgBox.Show(annahmeStellenEinlesenForm, System.Windows.Forms.MessageBoxIcon.Asterisk, meldungFehler, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldungFehler);
                    annahmeStellenEinlesenForm.txtDatei.Select();
                    return false;
                }

                Solratia.dakota.DakotaGui.AnnahmeStellen annahmeStellen = new DakotaGui.AnnahmeStellen();
                string fehler;
                if (!annahmeStellen.AnnahmeStellenDateiGueltig(annahmeStellenEinlesenForm.txtDatei.Text, out fehler))
                {
                    string meldung = fehler;
                    MsgBox.Show(annahmeStellenEinlesenForm, System.Windows.Forms.MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    annahmeStellenEinlesenForm.txtDatei.Select();
                    return false;
                }

                // The acceptance-office file is processed into a temporary folder taken from
                // Helper.
                string zielVerzeichnis = Solratia.dakota.Helper.GetTempDirectory();
                Solratia.dakota.StammdatenUpdate stammdatenUpdate = new StammdatenUpdate();

                // The list starts with the chosen file only. It is passed by ref, so
                // LadeZertifikatsDateiHerunter may replace or extend it before processing.
                System.Collections.Generic.List<string> stammdatenDateien = new System.Collections.Generic.List<string>() { annahmeStellenEinlesenForm.txtDatei.Text };
                Solratia.dakota.StammdatenUpdate.LadeZertifikatsDateiHerunter(ref stammdatenDateien);

                // The empty string is passed as the third argument, and the active certificate is
                // used for processing.
                if (!stammdatenUpdate.VerarbeiteZertifikatsDatei(stammdatenDateien, this.AktivesZertifikat, string.Empty, zielVerzeichnis, out fehler))
                {
                    // The busy state of the form is switched off before the message appears, both
                    // here and on success.
                    annahmeStellenEinlesenForm.Arbeite = false;

                    MsgBox.Show(annahmeStellenEinlesenForm, fehler, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Annahmestellen einlesen", fehler);
                    FunktionenCore.ProgrammLogger.Warn(fehler);

                    // When the program was started with a valid program function, the process exit
                    // code is set to 6. A calling program can detect this failure from the exit
                    // code.
                    if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.ungueltig)
                    {
                        // Hilfsrogramm DakotaGui.exe
                        System.Environment.ExitCode = 6;
                    }

                    return false;
                }

                // On success the form leaves busy state and a confirmation message is shown. The
                // method returns true so the step can move on.
                annahmeStellenEinlesenForm.Arbeite = false;

                string meldungOk = "Die Annahmestellendatei wurde erfolgreich eingelesen!";
                MsgBox.Show(annahmeStellenEinlesenForm, meldungOk, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Annahmestellen einlesen", meldungOk);

                return true;
            }

            /// <summary>
            /// Wird aufgerufen, wenn an der Position txtVerzeichnis im FormUnterFormularZertifizierungsAntwort der Text geändert wird
            /// </summary>
            /// <param name="sender">Instanz des aufrufenden Objektes</param>
            /// <param name="e">EventArgs e</param>
            private void SicherungsVerzeichnisTextChangedAntwort(object sender, System.EventArgs e)
            {
                // The backup sub-form is looked up at the fixed position 2, not through Index. If
                // that position holds another form type, the handler does nothing.
                Solratia.dakota.Views.DatenSicherungForm datenSicherungForm = this.UnterFormulare[2].Formular as Solratia.dakota.Views.DatenSicherungForm;
                if (datenSicherungForm == null)
                {
                    return;
                }

                Solratia.dakota.Views.DatenSicherungForm form = datenSicherungForm;
                // The save button is enabled only while the folder box holds non-blank text.
                datenSicherungForm.cmdSichern.Enabled = !string.IsNullOrWhiteSpace(form.txtVerzeichnis.Text);
            }

            /// <summary>
            /// Zertifizierungsantwortdatei auswählen
            /// </summary>
            /// <param name="zertifizierungsAntwortEinlesenForm">das aufrufende Formular</param>
            private void WaehleZertifizierungsAntwortDateiAus(Solratia.dakota.Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
            {
                // Choosing a file is blocked until the request is confirmed, the same as reading
                // it.
                if (!this.ZertifizierungsAntragBestaetigen())
                {
                    return;
                }

                string startVerzeichnis = string.Empty;

                // A stored response file is used as the start point of the dialog only if it
                // passes the validity check. Otherwise the dialog opens without a start file.
                if (!string.IsNullOrWhiteSpace(this.ZertifizierungsAntwortDatei))
                {
                    // The stored path is used as a start point only if it passes the validity
                    // check. Otherwise a message is shown and the dialog starts without a preset
                    // file.
                    startVerzeichnis = this.ZertifizierungsAntwortDatei;

                    string fehler;
                    if (!this.ZertifizierungsAntwortDateiGueltig(startVerzeichnis, out fehler))
                    {
                        MsgBox.Show(this.ZertifizierungsAntwortFormular, System.Windows.Forms.MessageBoxIcon.Asterisk, fehler, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Zertifizierungsantwort einlesen", fehler);
                        startVerzeichnis = string.Empty;
                    }
                }

                zertifizierungsAntwortEinlesenForm.openFileDialog.Title = "Wählen Sie die Zertifizierungsantwort aus, die Sie einlesen wollen.";

                if (!string.IsNullOrWhiteSpace(startVerzeichnis))
                {
                    try
                    {
                        // If getting the folder from the path throws, the dialog falls back to the
                        // last explorer location.
                        zertifizierungsAntwortEinlesenForm.openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(startVerzeichnis);
                    }
                    catch
                    {
                        zertifizierungsAntwortEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
                    }
                }
                else
                {
                    zertifizierungsAntwortEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
                }

                if (!string.IsNullOrWhiteSpace(startVerzeichnis))
                {
                    try
                    {
                        // The file name is preset from the stored path; if that throws, the name
                        // is left empty.
                        zertifizierungsAntwortEinlesenForm.openFileDialog.FileName = System.IO.Path.GetFileName(startVerzeichnis);
                    }
                    catch
                    {
                        zertifizierungsAntwortEinlesenForm.openFileDialog.FileName = string.Empty;
                    }
                }
                else
                {
                    zertifizierungsAntwortEinlesenForm.openFileDialog.FileName = string.Empty;
                }

                zertifizierungsAntwortEinlesenForm.openFileDialog.ShowReadOnly = false;
                zertifizierungsAntwortEinlesenForm.openFileDialog.AutoUpgradeEnabled = true;
                // The FileOk handler is removed before it is added. The dialog object is reused on
                // each call, so the handler stays attached only once however often the user opens
                // it.
                zertifizierungsAntwortEinlesenForm.openFileDialog.FileOk -= this.ZertifizierungAntwortDateiOk;
                zertifizierungsAntwortEinlesenForm.openFileDialog.FileOk += this.ZertifizierungAntwortDateiOk;

                // This builds the single filter "Zertifizierungsantwort (*.p7c)|*.p7c"; the text
                // before the bar is what the user sees, the pattern after it does the filtering.
                string filter = "Zertifizierungsantwort ";
                filter += "(*.p7c)";
                filter += "|";
                filter += "*.p7c";

                zertifizierungsAntwortEinlesenForm.openFileDialog.Filter = filter;
                // FilterIndex is one-based, so 1 selects the only .p7c filter.
                zertifizierungsAntwortEinlesenForm.openFileDialog.FilterIndex = 1;

                // Cancel leaves the file box unchanged. Any other result copies the chosen full
                // path into the box, where PruefeZertifizierungsAntwortEinlesen reads it later.
                if (zertifizierungsAntwortEinlesenForm.openFileDialog.ShowDialog(zertifizierungsAntwortEinlesenForm) == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }

                zertifizierungsAntwortEinlesenForm.txtDatei.Text = zertifizierungsAntwortEinlesenForm.openFileDialog.FileName;
            }

            /// <summary>
            /// Die Zertifizierungsantwortdatei verarbeiten.
            /// </summary>
            private bool VerarbeiteZertifizierungsAntwortDatei(System.Windows.Forms.Form owner, string zertifizierungsAntwortDatei)
            {
                // Each attempt is logged with the file path before any check, so failed attempts
                // appear in the log as well.
                FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "lese Zertifizierungsantwortdatei \"{0}\" ein", zertifizierungsAntwortDatei));
                string fehler;

                // A missing certificate or a missing request is caught with the null-conditional
                // operator before any of their members are used.
                if (this.AktivesZertifikat?.Antrag == null)
                {
                    fehler = "Das Zertifikat zu der der Zertifizierungsantwort wurde nicht angegeben!";
                    // Messages are shown only in dialog or OLE mode. In every mode the error is
                    // still logged and written to the response log as failed.
                    if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    {
                        MsgBox.Show(owner, fehler, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Zertifizierungsantwort einlesen", fehler);
                    }

                    FunktionenCore.ProgrammLogger.Warn(fehler);
                    this.ProtokolliereZertifizierungsAntwort(fehler, false);
                    return false;
                }

                // prüfen ob Zertifizierungsantwortdatei zum aktivierten Zertifikat passt und gültig ist
                if (!this.ZertifizierungsAntwortDateiGueltig(zertifizierungsAntwortDatei, out fehler))
                {
                    if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    {
                        MsgBox.Show(owner, fehler, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Zertifizierungsantwort einlesen", fehler);
                    }

                    FunktionenCore.ProgrammLogger.Warn(fehler);
                    this.ProtokolliereZertifizierungsAntwort(fehler, false);
                    return false;
                }

                // ***** Die Zertifizierungsantwort kann eingelesen werden *****
                Solratia.dakota.Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm = owner as Solratia.dakota.Views.ZertifizierungsAntwortEinlesenForm;
                // The crypt log gets the log folder, the request Id and the folder for decrypted
                // output, so the import writes its own log under that Id.
                ICryptProtokollierung cryptProtokollierung = new Crypt.CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, ((ZertifikatsDaten)this.AktivesZertifikat.Antrag).Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

                Crypt.CertificateResponse certificateResponse;
                // The response is read into the certificate folder of the active certificate,
                // using the request Id and its password. When the import fails,
                // certificateResponse tells the error kinds apart.
                if (!FunktionenCore.Crypt.ZertifizierungsantwortEinlesen(this.AktivesZertifikat.ZertifikatsVerzeichnis, ((ZertifikatsDaten)this.AktivesZertifikat.Antrag).Id, this.AktivesZertifikat.Antrag.Kennwort, zertifizierungsAntwortDatei, out certificateResponse, cryptProtokollierung, out fehler))
                {
                    // By default the message from the crypt layer is used as it is. Only BadData
                    // and NoPrivateKey are replaced by a user message that names the file and
                    // links to the online order tracking page.
                    string fehlerguelig = fehler;

                    switch (certificateResponse)
                    {
                        case Crypt.CertificateResponse.BadData:
                            fehlerguelig = string.Format(DakotaConstant.FormatProvider, "Die Datei mit der Zertifizierungsantwort \"{0}\" ist beschädigt oder passt nicht zu Ihrem privaten Schlüssel!", zertifizierungsAntwortDatei);
                            fehlerguelig += " Bitte laden Sie die Datei erneut unter " + DakotaConstant.UrlOnlineAntragsverfolgung + " herunter.";
                            break;
                        case Crypt.CertificateResponse.NoPrivateKey:
                            fehlerguelig = string.Format(DakotaConstant.FormatProvider, "Die Datei mit der Zertifizierungsantwort \"{0}\" passt nicht zu Ihrem privaten Schlüssel!", zertifizierungsAntwortDatei);
                            fehlerguelig += " Bitte laden Sie die Datei erneut unter " + DakotaConstant.UrlOnlineAntragsverfolgung + " herunter.";
                            break;
                    }

                    // The busy state is switched off before the message, so the form is usable
                    // again while the message is shown.
                    if (zertifizierungsAntwortEinlesenForm != null)
                    {
                        zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    }

                    if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    {
                        MsgBox.Show(owner, fehlerguelig, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Zertifizierungsantwort einlesen", fehlerguelig);
                    }

                    FunktionenCore.ProgrammLogger.Warn(fehlerguelig);
                    this.ProtokolliereZertifizierungsAntwort(fehlerguelig, false);
                    return false;
                }

                // Wenn die Zertifizierungsantwort-Datei erfolgreich geprüft wurde, hinterlegen wir die Datei im Zertifikatsverzeichnus auf der Festplatte (wie ein Backup :-))
                try
                {
                    // Once the import succeeded, a copy of the response file is kept in the
                    // certificate folder under its own file name, overwriting any copy already
                    // there.
                    string fileName = System.IO.Path.GetFileName(zertifizierungsAntwortDatei);

                    // Path.GetFileName returns null only for a null path, so the else branch is a
                    // guard that only logs.
                    if (fileName != null)
                    {
                        string zertifikatsAntwortDateiImZertifikatsVerzeichnus = System.IO.Path.Combine(this.AktivesZertifikat.ZertifikatsVerzeichnis, fileName);
                        System.IO.File.Copy(zertifizierungsAntwortDatei, zertifikatsAntwortDateiImZertifikatsVerzeichnus, true);
                    }
                    else
                    {
                        fehler = "Der Dateiname der Zertifizierungsantwort kann nicht ermittelt werden!";
                        FunktionenCore.ProgrammLogger.Warn(fehler);
                    }
                }
                catch (System.Exception ex)
                {
                    // A failed copy is only logged and does not stop the method, because the
                    // response is already imported by then.
                    fehler = string.Format(DakotaConstant.FormatProvider, "Die Zertifizierungsantwort kann nicht in das Zertifikatsverzeichnis kopiert werden! {0}", ex.Message);
                    FunktionenCore.ProgrammLogger.Warn(fehler);
                }

                // Requests with no order number were never confirmed with the server. Reading the
                // response counts as confirmation for them, so the current time is set before
                // saving.
                if (this.AktivesZertifikat.Antrag.AntragBestaetigtAm == null && string.IsNullOrWhiteSpace(this.AktivesZertifikat.Antrag.AuftragsNummer))
                {
                    // hatten die alte Registrierung ohne eine Auftragsnummer, jetzt wird die Zertifizierung bestätigt, da geht das...
                    this.AktivesZertifikat.Antrag.AntragBestaetigtAm = System.DateTime.Now;
                }

                // Saving the certificate data decides the result. A failure is logged as a failed
                // response read and returns false.
                if (!this.ZertifizierungsAntwortSpeichern(out fehler))
                {
                    this.ProtokolliereZertifizierungsAntwort(fehler, false);
                    return false;
                }

                // A success entry is written with empty information. After that the busy state
                // ends and the request status changes.
                this.ProtokolliereZertifizierungsAntwort(string.Empty, true);

                if (zertifizierungsAntwortEinlesenForm != null)
                {
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                }

                ((ZertifikatsDaten)this.AktivesZertifikat.Antrag).CertificateStatus = Crypt.CertificateStatus.X509E01;

                // In dialog or OLE mode the user gets a success message; in other modes success is
                // shown only by the true result.
                string meldungOk = "Die Zertifizierungsantwort wurde erfolgreich eingelesen!";
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(owner, meldungOk, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Zertifizierungsantwort einlesen", meldungOk);
                }

                return true;
            }
        }
    }
}
