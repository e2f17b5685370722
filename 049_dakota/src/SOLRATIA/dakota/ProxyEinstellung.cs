/*
 * Edits the program-wide proxy settings for HTTP, HTTPS, SMTP and FTP through a modal ProxyForm.
 * FuelleProxyFormular copies the shared FunktionenCore.KonfigurationGesamt.ProxyKonfiguration into
 * the form's controls and shows it. A button on the form calls the static PruefeProxyEinstellung,
 * which builds a new instance and runs PruefeUndSpeichereProxyEinstellungen: it resets unused
 * protocols, checks and copies the entered fields per protocol, calls SetProxy and closes the form
 * on success. The settings live only in that shared configuration object; an instance keeps just
 * DialogModus and the HTTP completeness flag. StammdatenserverNichtErreichbar offers the same
 * dialog after a failed master-data server request.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Holds no proxy data of its own: every read and write goes to
    /// FunktionenCore.KonfigurationGesamt.ProxyKonfiguration, so a second open form or a save
    /// elsewhere sees the same objects.
    /// </summary>
    public class ProxyEinstellung
    {
        /// <summary>
        /// When false, the checks for empty server, user and password return without a message box
        /// or focus change. The port message below is shown either way. The getter is private, so
        /// callers can only set it.
        /// </summary>
        public bool DialogModus { private get; set; }

        /// <summary>
        /// Set by PruefeHttpProxy once all HTTP entries were taken over into the configuration.
        /// </summary>
        private bool _httpProxyVollstaendig;

        /// <summary>
        /// Runs on the button click. On any return before the end the form stays open, so the user
        /// can correct the input and press the button again.
        /// </summary>
        private void PruefeUndSpeichereProxyEinstellungen(ProxyForm proxyForm)
        {
            // Called before any check, so the emptiness tests and the values copied below see the
            // form's text after this helper has processed it.
            Formular.TextBoxTrim(proxyForm);


            // A protocol counts as used only if its own box and the master box are both checked;
            // clearing the master box turns off all four protocols.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy =
                proxyForm.chkProxyHttp.Checked && proxyForm.chkProxyEinstellungVerwenden.Checked;
            // Replacing the object throws away server, port, credentials and methods of an unused
            // protocol, so a later FuelleProxyFormular shows empty fields for it. Later writes to
            // HttpProxy in this method go to the new object.
            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy == false))
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy = new Proxy();

            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy =
                proxyForm.chkProxyHttps.Checked && proxyForm.chkProxyEinstellungVerwenden.Checked;
            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy == false))
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy = new Proxy();

            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy =
                proxyForm.chkProxySmtp.Checked && proxyForm.chkProxyEinstellungVerwenden.Checked;
            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy == false))
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy = new Proxy();

            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.UeberProxy =
                proxyForm.chkProxyFtp.Checked && proxyForm.chkProxyEinstellungVerwenden.Checked;
            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.UeberProxy == false))
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy = new Proxy();

            // Also needs the master box. When true, the HTTPS, SMTP and FTP inputs are skipped
            // below and those protocols keep the data already in the configuration.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.ProxyEinstellungFuerAlle =
                proxyForm.chkProxyEinstellungFuerAlle.Checked && proxyForm.chkProxyEinstellungVerwenden.Checked;

            // HTTP is the only protocol whose check can stop the save: PruefeHttpProxy sets
            // _httpProxyVollstaendig only after writing its last field, so a failed HTTP check
            // leaves SetProxy uncalled.
            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy))
            {
                PruefeHttpProxy(proxyForm);
                if ((!_httpProxyVollstaendig))
                    return;
            }
            // The per-protocol disable box is stored only for an unused protocol. For a used one
            // the stored value stays as it was.
            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy == false))
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyDeaktivieren =
                    proxyForm.chkHttpProxyDeaktiveren.Checked;

            // These checks return no result, so SetProxy runs after them whatever they found. A
            // failed check here leaves the fields before the failure written and the later ones
            // unchanged, as in PruefeHttpProxy.
            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy) && !(FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.ProxyEinstellungFuerAlle))
                PruefeHttpsProxy(proxyForm);
            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy == false))
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.ProxyDeaktivieren =
                    proxyForm.chkHttpsProxyDeaktiveren.Checked;

            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy) && !(FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.ProxyEinstellungFuerAlle))
                PruefeSmtpProxy(proxyForm);
            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy == false))
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.ProxyDeaktivieren =
                    proxyForm.chkSmtpProxyDeaktiveren.Checked;

            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.UeberProxy) && !(FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.ProxyEinstellungFuerAlle))
                PruefeFtpProxy(proxyForm);
            if ((FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.UeberProxy == false))
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.ProxyDeaktivieren =
                    proxyForm.chkFtpProxyDeaktiveren.Checked;

            // Receives the text that SetProxy hands back, appended to the warning when saving
            // fails.
            string ergebnis;
            // The flags and fields written above are already in the shared configuration at this
            // point, even if SetProxy reports failure.
            if ((!FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SetProxy(out ergebnis)))
            {
                if ((DialogModus))
                {
                    // The same text fills the message and the task dialog content.
                    MsgBox.Show(proxyForm, MessageBoxIcon.Warning,
                        "Die Proxyeinstellungen können nicht gespeichert werden! " + ergebnis,
                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Proxyeinstellungen speichern",
                        "Die Proxyeinstellungen können nicht gespeichert werden! " + ergebnis);
                    // Focus goes to the FTP password box whatever the reason SetProxy gave.
                    proxyForm.txtKennwortFtp.Select();
                }
                return;
            }
            // Only reached after SetProxy succeeded. Closing ends the ShowDialog call in
            // FuelleProxyFormular, and Dispose frees the form's controls, so the form cannot be
            // shown again.
            proxyForm.Close();
            proxyForm.Dispose();
        }

        /// <summary>
        /// Copies the HTTP entries into the configuration field by field, in the order server,
        /// port, user, password, authentication method. An early return leaves the fields written
        /// before it already changed, and the later fields keep their previous values. The caller
        /// stops before SetProxy unless the last field was written.
        /// </summary>
        private void PruefeHttpProxy(ProxyForm proxyForm)
        {
            // Reset on entry so that every early return below leaves the flag false and the caller
            // stops.
            _httpProxyVollstaendig = false;
            // Null and "" count as missing. A server of only spaces passes this test unless
            // TextBoxTrim turned it into "".
            if ((string.IsNullOrEmpty(proxyForm.txtServerHttp.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information, "Bitte geben Sie einen Wert für den Server an!",
                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für den Server an!");
                    proxyForm.txtServerHttp.Select();
                }
                return;
            }
            // The server is written before the port is checked, so a bad port still leaves the new
            // server in the configuration.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.Server.Unverschluesselt =
                proxyForm.txtServerHttp.Text;
            int port;
            // TryParse with default styles takes any value that fits an int. "8080" gives 8080,
            // "80a" fails and shows the message, and "70000" or "-1" pass unchanged into Port.
            if ((!int.TryParse(proxyForm.txtPortHttp.Text, out port)))
            {
                // Not guarded by DialogModus, unlike the other messages here, so a bad port always
                // shows a box and moves focus.
                MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                    "Bitte geben Sie einen numerischen Wert für den Port an!", FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Information, "Eingabe prüfen",
                    "Bitte geben Sie einen numerischen Wert für den Port an!");
                proxyForm.txtPortHttp.Select();
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.Port = port;
            // User and password must be both empty or both filled. User "" with password "x" stops
            // here; user "a" with password "" passes here and stops at the password check; both
            // empty pass both checks and write empty strings.
            if ((string.IsNullOrEmpty(proxyForm.txtBenutzerHttp.Text)) &&
                !(string.IsNullOrEmpty(proxyForm.txtKennwortHttp.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                        "Bitte geben Sie einen Wert für den Benutzer an!", FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für den Benutzer an!");
                    proxyForm.txtBenutzerHttp.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.AnmeldeInformation.Benutzername =
                proxyForm.txtBenutzerHttp.Text;
            // Re-reads the user box rather than the stored value; both come from the same text at
            // this point, so the rule is the mirror of the one above.
            if ((string.IsNullOrEmpty(proxyForm.txtKennwortHttp.Text)) &&
                !(string.IsNullOrEmpty(proxyForm.txtBenutzerHttp.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                        "Bitte geben Sie einen Wert für das Kennwort an!", FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für das Kennwort an!");
                    proxyForm.txtKennwortHttp.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.AnmeldeInformation.Kennwort.Unverschluesselt =
                proxyForm.txtKennwortHttp.Text;
            // SelectedValue is the Key of the chosen ComboBoxItem, since FuelleHttpProxy sets
            // ValueMember to "Key". The key must be a member name of the enum, otherwise
            // Enum.Parse throws ArgumentException and the flag below stays unset.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyAuthentifizierungsMethode =
                (Proxy.ProxyAuthentifizierungsMethodeEnum)
                Enum.Parse(typeof(Proxy.ProxyAuthentifizierungsMethodeEnum),
                    proxyForm.cboHttpAuth.SelectedValue.ToString());
            // Set only here, after all five fields were written; the caller reads it right after
            // this method returns.
            _httpProxyVollstaendig = true;
        }

        /// <summary>
        /// Same steps and rules as PruefeHttpProxy on the HTTPS controls, but it keeps no
        /// completeness flag, so the caller cannot tell whether it ran to the end.
        /// </summary>
        private void PruefeHttpsProxy(ProxyForm proxyForm)
        {
            if ((string.IsNullOrEmpty(proxyForm.txtServerHttps.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information, "Bitte geben Sie einen Wert für den Server an!",
                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für den Server an!");
                    proxyForm.txtServerHttps.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.Server.Unverschluesselt =
                proxyForm.txtServerHttps.Text;
            int port;
            // Parsed the same way as the HTTP port; the message is again shown whatever
            // DialogModus is.
            if ((!int.TryParse(proxyForm.txtPortHttps.Text, out port)))
            {
                MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                    "Bitte geben Sie einen numerischen Wert für den Port an!", FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Information, "Eingabe prüfen",
                    "Bitte geben Sie einen numerischen Wert für den Port an!");
                proxyForm.txtPortHttps.Select();
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.Port = port;
            // Same pairing rule for user and password as for HTTP: one filled and the other empty
            // stops the method.
            if ((string.IsNullOrEmpty(proxyForm.txtBenutzerHttps.Text)) &&
                !(string.IsNullOrEmpty(proxyForm.txtKennwortHttps.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                        "Bitte geben Sie einen Wert für den Benutzer an!", FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für den Benutzer an!");
                    proxyForm.txtBenutzerHttps.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.AnmeldeInformation.Benutzername =
                proxyForm.txtBenutzerHttps.Text;
            if ((string.IsNullOrEmpty(proxyForm.txtKennwortHttps.Text)) &&
                !(string.IsNullOrEmpty(proxyForm.txtBenutzerHttps.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                        "Bitte geben Sie einen Wert für das Kennwort an!", FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für das Kennwort an!");
                    proxyForm.txtKennwortHttps.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.AnmeldeInformation.Kennwort.Unverschluesselt =
                proxyForm.txtKennwortHttps.Text;
            // Reads the HTTPS combo, which FuelleHttpsProxy fills from the same HTTP method list
            // as the HTTP combo.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.ProxyAuthentifizierungsMethode =
                (Proxy.ProxyAuthentifizierungsMethodeEnum)
                Enum.Parse(typeof(Proxy.ProxyAuthentifizierungsMethodeEnum),
                    proxyForm.cboHttpsAuth.SelectedValue.ToString());
        }

        /// <summary>
        /// Same steps as the HTTPS check on the SMTP controls, but the last field is the proxy type
        /// from the protocol combo instead of an authentication method.
        /// </summary>
        private void PruefeSmtpProxy(ProxyForm proxyForm)
        {
            if ((string.IsNullOrEmpty(proxyForm.txtServerSmtp.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information, "Bitte geben Sie einen Wert für den Server an!",
                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für den Server an!");
                    proxyForm.txtServerSmtp.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.Server.Unverschluesselt =
                proxyForm.txtServerSmtp.Text;
            int port;
            if ((!int.TryParse(proxyForm.txtPortSmtp.Text, out port)))
            {
                MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                    "Bitte geben Sie einen numerischen Wert für den Port an!", FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Information, "Eingabe prüfen",
                    "Bitte geben Sie einen numerischen Wert für den Port an!");
                proxyForm.txtPortSmtp.Select();
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.Port = port;
            // Same pairing rule for user and password as for HTTP.
            if ((string.IsNullOrEmpty(proxyForm.txtBenutzerSmtp.Text)) &&
                !(string.IsNullOrEmpty(proxyForm.txtKennwortSmtp.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                        "Bitte geben Sie einen Wert für den Benutzer an!", FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für den Benutzer an!");
                    proxyForm.txtBenutzerSmtp.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.AnmeldeInformation.Benutzername =
                proxyForm.txtBenutzerSmtp.Text;
            if ((string.IsNullOrEmpty(proxyForm.txtKennwortSmtp.Text)) &&
                !(string.IsNullOrEmpty(proxyForm.txtBenutzerSmtp.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                        "Bitte geben Sie einen Wert für das Kennwort an!", FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für das Kennwort an!");
                    proxyForm.txtKennwortSmtp.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.AnmeldeInformation.Kennwort.Unverschluesselt =
                proxyForm.txtKennwortSmtp.Text;
            // The combo keys come from SmtpProxyTypen and must be names of ProxyTypEnum for the
            // parse to succeed.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.ProxyTyp =
                (Proxy.ProxyTypEnum)
                Enum.Parse(typeof(Proxy.ProxyTypEnum), proxyForm.cboSmtpProtokoll.SelectedValue.ToString());
        }

        /// <summary>
        /// Same steps as the HTTPS check on the FTP controls, ending with two combo values: the
        /// proxy type and then the authentication method.
        /// </summary>
        private void PruefeFtpProxy(ProxyForm proxyForm)
        {
            if ((string.IsNullOrEmpty(proxyForm.txtServerFtp.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information, "Bitte geben Sie einen Wert für den Server an!",
                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für den Server an!");
                    proxyForm.txtServerFtp.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.Server.Unverschluesselt =
                proxyForm.txtServerFtp.Text;
            int port;
            if ((!int.TryParse(proxyForm.txtPortFtp.Text, out port)))
            {
                MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                    "Bitte geben Sie einen numerischen Wert für den Port an!", FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Information, "Eingabe prüfen",
                    "Bitte geben Sie einen numerischen Wert für den Port an!");
                proxyForm.txtPortFtp.Select();
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.Port = port;
            // Same pairing rule for user and password as for HTTP.
            if ((string.IsNullOrEmpty(proxyForm.txtBenutzerFtp.Text)) &&
                !(string.IsNullOrEmpty(proxyForm.txtKennwortFtp.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                        "Bitte geben Sie einen Wert für den Benutzer an!", FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für den Benutzer an!");
                    proxyForm.txtBenutzerFtp.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.AnmeldeInformation.Benutzername =
                proxyForm.txtBenutzerFtp.Text;
            if ((string.IsNullOrEmpty(proxyForm.txtKennwortFtp.Text)) &&
                !(string.IsNullOrEmpty(proxyForm.txtBenutzerFtp.Text)))
            {
                if ((DialogModus))
                {
                    MsgBox.Show(proxyForm, MessageBoxIcon.Information,
                        "Bitte geben Sie einen Wert für das Kennwort an!", FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Bitte geben Sie einen Wert für das Kennwort an!");
                    proxyForm.txtKennwortFtp.Select();
                }
                return;
            }
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.AnmeldeInformation.Kennwort.Unverschluesselt =
                proxyForm.txtKennwortFtp.Text;
            // The type is written before the method; if parsing the method throws, the new type is
            // already stored.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.ProxyTyp =
                (Proxy.ProxyTypEnum) Enum.Parse(typeof(Proxy.ProxyTypEnum), proxyForm.cboFtpProtokoll.SelectedValue.ToString());
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.ProxyAuthentifizierungsMethode =
                (Proxy.ProxyAuthentifizierungsMethodeEnum)
                Enum.Parse(typeof(Proxy.ProxyAuthentifizierungsMethodeEnum),
                    proxyForm.cboFtpAuth.SelectedValue.ToString());
        }

        /// <summary>
        /// Handed to the ProxyForm constructor in FuelleProxyFormular. It relies on sender being a
        /// Button placed directly on the form; the cast throws InvalidCastException for any other
        /// sender.
        /// </summary>
        private static void PruefeProxyEinstellung(object sender, EventArgs e)
        {
            var button = ((Button) sender);
            // A button whose DialogResult is Cancel closes the form through WinForms without
            // saving anything.
            if (button.DialogResult == DialogResult.Cancel)
                return;

            // Parent is the button's direct container; a button inside a panel or group box gives
            // null here and the click does nothing.
            var proxyForm = button.Parent as ProxyForm;
            if ((proxyForm == null))
                return;

            // A new instance is made per click, so DialogModus comes from the program arguments
            // and not from the instance that opened the form. The DialogModus = true set in
            // StammdatenserverNichtErreichbar does not reach the save.
            var pe = new ProxyEinstellung
            {
                DialogModus = FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus
            };
            pe.PruefeUndSpeichereProxyEinstellungen(proxyForm);
        }

        /// <summary>
        /// Blocks in ShowDialog until the form closes; the saving happens through the click handler
        /// while the form is open, not after this call returns.
        /// </summary>
        public void FuelleProxyFormular(Form owner)
        {
            // The nested initializers set Checked on the checkboxes the ProxyForm constructor
            // already created. The master box is checked when at least one protocol has UeberProxy
            // set.
            var proxyForm = new ProxyForm(PruefeProxyEinstellung)
            {
                chkProxyEinstellungVerwenden =
                {
                    Checked =
                        (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy ||
                         FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy ||
                         FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy ||
                         FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.UeberProxy)
                },
                chkProxyEinstellungFuerAlle =
                {
                    Checked = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.ProxyEinstellungFuerAlle
                }
            };

            // Must run after the master box is set above: each fill method ANDs it into its
            // protocol box. Since the master box is the OR of all four flags, each protocol box
            // ends up equal to its own UeberProxy.
            FuelleHttpProxy(proxyForm);
            FuelleHttpsProxy(proxyForm);
            FuelleSmtpProxy(proxyForm);
            FuelleFtpProxy(proxyForm);

            // The overall disable box is checked if any protocol has ProxyDeaktivieren set; the
            // four per-protocol boxes below show each value on its own.
            proxyForm.chkProxyDeaktiveren.Checked = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyDeaktivieren ||
                                                     FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.ProxyDeaktivieren ||
                                                     FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.ProxyDeaktivieren ||
                                                     FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.ProxyDeaktivieren);
            proxyForm.chkHttpProxyDeaktiveren.Checked = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyDeaktivieren;
            proxyForm.chkHttpsProxyDeaktiveren.Checked = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.ProxyDeaktivieren;
            proxyForm.chkSmtpProxyDeaktiveren.Checked = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.ProxyDeaktivieren;
            proxyForm.chkFtpProxyDeaktiveren.Checked = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.ProxyDeaktivieren;

            // A null owner, as passed by StammdatenserverNichtErreichbar, shows the dialog without
            // an owner window.
            proxyForm.ShowDialog(owner);
        }

        /// <summary>
        /// Enables the four HTTP text boxes only when the protocol box is checked. The texts are
        /// filled only for a used protocol, so an unused one shows empty boxes.
        /// </summary>
        private void FuelleHttpProxy(ProxyForm proxyForm)
        {
            proxyForm.chkProxyHttp.Checked = (proxyForm.chkProxyEinstellungVerwenden.Checked &&
                                              FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy);
            proxyForm.txtServerHttp.Enabled = proxyForm.chkProxyHttp.Checked;
            proxyForm.txtPortHttp.Enabled = proxyForm.chkProxyHttp.Checked;
            proxyForm.txtBenutzerHttp.Enabled = proxyForm.chkProxyHttp.Checked;
            proxyForm.txtKennwortHttp.Enabled = proxyForm.chkProxyHttp.Checked;
            proxyForm.txtServerHttp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.Server.Unverschluesselt
                : string.Empty;
            // Empty format with the invariant culture gives plain digits, e.g. 8080 becomes
            // "8080", which int.TryParse in PruefeHttpProxy reads back as 8080.
            proxyForm.txtPortHttp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.Port.ToString("", CultureInfo.InvariantCulture)
                : string.Empty;
            proxyForm.txtBenutzerHttp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.AnmeldeInformation.Benutzername
                : string.Empty;
            proxyForm.txtKennwortHttp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.AnmeldeInformation.Kennwort.Unverschluesselt
                : string.Empty;
            // A throwaway Proxy used only to get the list of HTTP authentication methods for the
            // combo.
            var proxy = new Proxy();
            proxyForm.cboHttpAuth.Items.Clear();
            // Each entry must be a ComboBoxItem: the loop below casts every item to it. Key is the
            // enum name later handed to Enum.Parse and Value the shown text.
            proxyForm.cboHttpAuth.DataSource = proxy.HttpAuthentifizierungsMethoden();
            proxyForm.cboHttpAuth.DisplayMember = "Value";
            proxyForm.cboHttpAuth.ValueMember = "Key";
            // Preselects the first entry so a value exists even when no key matches the stored
            // method.
            proxyForm.cboHttpAuth.SelectedIndex = 0;
            // Picks the entry whose Key equals the stored enum's name; with no match the first
            // entry from above stays selected.
            foreach (ComboBoxItem cbi in proxyForm.cboHttpAuth.Items)
            {
                if (cbi.Key != FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyAuthentifizierungsMethode.ToString())
                    continue;

                proxyForm.cboHttpAuth.SelectedItem = cbi;
                break;
            }

        }

        /// <summary>
        /// Same steps as FuelleHttpProxy on the HTTPS controls and the HTTPS configuration, using
        /// the same HTTP method list.
        /// </summary>
        private void FuelleHttpsProxy(ProxyForm proxyForm)
        {
            proxyForm.chkProxyHttps.Checked = (proxyForm.chkProxyEinstellungVerwenden.Checked &&
                                               FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy);
            proxyForm.txtServerHttps.Enabled = proxyForm.chkProxyHttps.Checked;
            proxyForm.txtPortHttps.Enabled = proxyForm.chkProxyHttps.Checked;
            proxyForm.txtBenutzerHttps.Enabled = proxyForm.chkProxyHttps.Checked;
            proxyForm.txtKennwortHttps.Enabled = proxyForm.chkProxyHttps.Checked;
            proxyForm.txtServerHttps.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.Server.Unverschluesselt
                : string.Empty;
            proxyForm.txtPortHttps.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.Port.ToString("", CultureInfo.InvariantCulture)
                : string.Empty;
            proxyForm.txtBenutzerHttps.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.AnmeldeInformation.Benutzername
                : string.Empty;
            proxyForm.txtKennwortHttps.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.AnmeldeInformation.Kennwort.Unverschluesselt
                : string.Empty;
            var proxy = new Proxy();
            proxyForm.cboHttpsAuth.Items.Clear();
            proxyForm.cboHttpsAuth.DataSource = proxy.HttpAuthentifizierungsMethoden();
            proxyForm.cboHttpsAuth.DisplayMember = "Value";
            proxyForm.cboHttpsAuth.ValueMember = "Key";
            proxyForm.cboHttpsAuth.SelectedIndex = 0;
            foreach (ComboBoxItem cbi in proxyForm.cboHttpsAuth.Items)
            {
                if (cbi.Key != FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.ProxyAuthentifizierungsMethode.ToString())
                    continue;

                proxyForm.cboHttpsAuth.SelectedItem = cbi;
                break;
            }

        }

        /// <summary>
        /// Same steps as FuelleHttpProxy on the SMTP controls, but the combo lists proxy types from
        /// SmtpProxyTypen and selects the stored ProxyTyp.
        /// </summary>
        private void FuelleSmtpProxy(ProxyForm proxyForm)
        {
            proxyForm.chkProxySmtp.Checked = (proxyForm.chkProxyEinstellungVerwenden.Checked &&
                                              FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy);
            proxyForm.txtServerSmtp.Enabled = proxyForm.chkProxySmtp.Checked;
            proxyForm.txtPortSmtp.Enabled = proxyForm.chkProxySmtp.Checked;
            proxyForm.txtBenutzerSmtp.Enabled = proxyForm.chkProxySmtp.Checked;
            proxyForm.txtKennwortSmtp.Enabled = proxyForm.chkProxySmtp.Checked;
            proxyForm.txtServerSmtp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.Server.Unverschluesselt
                : string.Empty;
            proxyForm.txtPortSmtp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.Port.ToString("", CultureInfo.InvariantCulture)
                : string.Empty;
            proxyForm.txtBenutzerSmtp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.AnmeldeInformation.Benutzername
                : string.Empty;
            proxyForm.txtKennwortSmtp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.AnmeldeInformation.Kennwort.Unverschluesselt
                : string.Empty;
            var proxy = new Proxy();
            proxyForm.cboSmtpProtokoll.Items.Clear();
            proxyForm.cboSmtpProtokoll.DataSource = proxy.SmtpProxyTypen();
            proxyForm.cboSmtpProtokoll.DisplayMember = "Value";
            proxyForm.cboSmtpProtokoll.ValueMember = "Key";
            proxyForm.cboSmtpProtokoll.SelectedIndex = 0;
            foreach (ComboBoxItem cbi in proxyForm.cboSmtpProtokoll.Items)
            {
                // The stored type's name must equal an entry's Key to be selected; otherwise the
                // first type stays selected.
                if (cbi.Key != FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.ProxyTyp.ToString())
                    continue;

                proxyForm.cboSmtpProtokoll.SelectedItem = cbi;
                break;
            }

        }

        /// <summary>
        /// Same steps as FuelleHttpProxy on the FTP controls, filling two combos: the proxy type
        /// and the authentication method.
        /// </summary>
        private void FuelleFtpProxy(ProxyForm proxyForm)
        {
            proxyForm.chkProxyFtp.Checked = (proxyForm.chkProxyEinstellungVerwenden.Checked &&
                                             FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.UeberProxy);
            proxyForm.txtServerFtp.Enabled = proxyForm.chkProxyFtp.Checked;
            proxyForm.txtPortFtp.Enabled = proxyForm.chkProxyFtp.Checked;
            proxyForm.txtBenutzerFtp.Enabled = proxyForm.chkProxyFtp.Checked;
            proxyForm.txtKennwortFtp.Enabled = proxyForm.chkProxyFtp.Checked;
            proxyForm.txtServerFtp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.Server.Unverschluesselt
                : string.Empty;
            proxyForm.txtPortFtp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.Port.ToString("", CultureInfo.InvariantCulture)
                : string.Empty;
            proxyForm.txtBenutzerFtp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.AnmeldeInformation.Benutzername
                : string.Empty;
            proxyForm.txtKennwortFtp.Text = (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.UeberProxy)
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.AnmeldeInformation.Kennwort.Unverschluesselt
                : string.Empty;
            // One Proxy instance supplies both FTP lists.
            var proxy = new Proxy();
            proxyForm.cboFtpProtokoll.Items.Clear();
            proxyForm.cboFtpProtokoll.DataSource = proxy.FtpProxyTypen();
            proxyForm.cboFtpProtokoll.DisplayMember = "Value";
            proxyForm.cboFtpProtokoll.ValueMember = "Key";
            proxyForm.cboFtpProtokoll.SelectedIndex = 0;
            foreach (ComboBoxItem cbi in proxyForm.cboFtpProtokoll.Items)
            {
                if (cbi.Key != FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.ProxyTyp.ToString())
                    continue;

                proxyForm.cboFtpProtokoll.SelectedItem = cbi;
                break;
            }
            // The method combo is filled after the type combo; both fall back to their first entry
            // when nothing matches.
            proxyForm.cboFtpAuth.Items.Clear();
            proxyForm.cboFtpAuth.DataSource = proxy.FtpAuthentifizierungsmethoden();
            proxyForm.cboFtpAuth.DisplayMember = "Value";
            proxyForm.cboFtpAuth.ValueMember = "Key";
            proxyForm.cboFtpAuth.SelectedIndex = 0;
            foreach (ComboBoxItem cbi in proxyForm.cboFtpAuth.Items)
            {
                if (cbi.Key != FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy.ProxyAuthentifizierungsMethode.ToString())
                    continue;

                proxyForm.cboFtpAuth.SelectedItem = cbi;
                // Leaves the method at the match; since this loop is the last step, return has the
                // same effect as break.
                return;
            }
        }
        /// <summary>
        /// Returns true only when the proxy dialog was shown, after it has closed; every check that
        /// fails returns false without any message.
        /// </summary>
        public bool StammdatenserverNichtErreichbar(IWin32Window parent, StammdatenServer.AnfrageErgebnisEnum anfrageErgebnis)
        {
            // Outside dialog and OLE mode no question is asked, since no user is expected to
            // answer it.
            if ((!FunktionenCore.ProgrammArgumente.DialogModus && !FunktionenCore.ProgrammArgumente.OleModus))
                return false;

            if (FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
                return false;

            // Only the no-connection result leads to the question; any other result, including
            // other failures, returns false.
            if ((anfrageErgebnis != StammdatenServer.AnfrageErgebnisEnum.NichtErreichtKeineVerbingung))
                return false;

            // Button1 is Yes, so Enter opens the proxy dialog. Closing the box or answering No
            // returns false.
            if ((MsgBox.Show(parent, MessageBoxIcon.Question,
                "Der Stammdaten-Server konnte nicht erreicht werden! Wollen Sie Ihre Proxyeinstellungen prüfen?",
                FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Kommunikation mit dem Stammdaten-Server",
                "Der Stammdaten-Server konnte nicht erreicht werden! Wollen Sie Ihre Proxyeinstellungen prüfen?",
                MessageBoxButtons.YesNo,
                MessageBoxDefaultButton.Button1) != DialogResult.Yes))
                return false;

            // Opens the dialog on a new instance with no owner window and waits until it closes.
            new ProxyEinstellung { DialogModus = true }.FuelleProxyFormular(null);
            return true;
        }
    }
}
