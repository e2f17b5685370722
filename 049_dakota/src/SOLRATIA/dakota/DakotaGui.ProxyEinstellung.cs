/*
 * Loads the shared proxy configuration in FunktionenCore.KonfigurationGesamt.ProxyKonfiguration
 * into a ProxyForm for HTTP, HTTPS and SMTP, and writes the user's edits back to it.
 * FuelleProxyFormular fills the form and shows it modally. A button click reaches the static
 * PruefeProxyEinstellung handler, which builds a fresh instance and runs
 * PruefeUndSpeichereProxyEinstellungen. That method validates each proxied protocol through
 * PruefeHttpProxy, PruefeHttpsProxy and PruefeSmtpProxy, then calls SetProxy, and closes the form
 * only when SetProxy succeeds. StammdatenserverNichtErreichbar offers the same form after a failed
 * request to the master data server in dialog or OLE mode; the class itself holds only
 * DialogModus, which decides whether messages appear.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Solratia.StammdatenServer;
using Solratia.dakota.Logging;
using Solratia.dakota.Views;
using Solratia.Http;

namespace Solratia.dakota
{
    /// <summary>
    /// Behandelt die Proxy-Einstellung
    /// </summary>
    public class ProxyEinstellung
    {
        /// <summary>
        /// Gibt an, ob das Programm im Dialog-Modus läuft, 
        /// d.h. ob Nachfragen angezeigt werden sollen.
        /// </summary>
        public bool DialogModus { private get; set; }


        /// <summary>
        /// Proxy prüfen
        /// </summary>
        /// <param name="proxyForm">entsprechendes Fenster</param>
        private void PruefeUndSpeichereProxyEinstellungen(ProxyForm proxyForm)
        {
            // Runs Formular.TextBoxTrim on the whole form before any field is read, so every blank
            // check, int.TryParse and stored text below sees the text as that call leaves it.
            Formular.TextBoxTrim(proxyForm);

            // Alle HTTP Proxyeinstellungen prüfen
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy =
                proxyForm.chkProxyHttp.Checked
                && proxyForm.chkProxyEinstellungVerwenden.Checked;

            // A protocol counts as proxied only when its own checkbox and
            // chkProxyEinstellungVerwenden are both checked; e.g. chkProxyHttp checked with the
            // master box unchecked gives false. In that case the whole HTTP entry is replaced by a
            // new Proxy instance, so the server, port, credentials and authentication method held
            // by the old one are not carried over.
            if (!FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy)
            {
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy = new Proxy();
            }

            // Alle HTTPS Proxyeinstellungen prüfen
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy =
                proxyForm.chkProxyHttps.Checked
                && proxyForm.chkProxyEinstellungVerwenden.Checked;

            // Same rule for HTTPS: own checkbox and master checkbox, otherwise the HTTPS entry is
            // replaced by a new Proxy and its earlier values are dropped.
            if (!FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy)
            {
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy = new Proxy();
            }

            // Alle SMTP Proxyeinstellungen prüfen
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy =
                proxyForm.chkProxySmtp.Checked
                && proxyForm.chkProxyEinstellungVerwenden.Checked;

            // Same rule for SMTP; a replacement here also drops the stored SMTP proxy type.
            if (!FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy)
            {
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy = new Proxy();
            }

            // Also tied to the master checkbox, so unchecking chkProxyEinstellungVerwenden clears
            // this flag even when chkProxyEinstellungFuerAlle stays checked. When true, the HTTPS
            // and SMTP blocks below skip PruefeHttpsProxy and PruefeSmtpProxy, so their fields on
            // the form are not read and those entries keep what they already hold.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.ProxyEinstellungFuerAlle =
                proxyForm.chkProxyEinstellungFuerAlle.Checked
                && proxyForm.chkProxyEinstellungVerwenden.Checked;

            // wenn eine Http-Verbindung über einen Proxy hergestellt werden soll, dann die entsprechenden Einstellungen übernehmen
            if (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy)
            {
                // Daten in der Proxykonfiguration speichern
                PruefeHttpProxy(proxyForm);

                // Bei ungültigen Eingaben bleibt das Formular offen, damit sie korrigiert werden können.
                if (string.IsNullOrWhiteSpace(proxyForm.txtServerHttp.Text)
                    || !int.TryParse(proxyForm.txtPortHttp.Text, out _)
                    || string.IsNullOrWhiteSpace(proxyForm.txtBenutzerHttp.Text)
                    != string.IsNullOrWhiteSpace(proxyForm.txtKennwortHttp.Text))
                {
                    // PruefeHttpProxy returns nothing, so its failure is detected again here with
                    // the same conditions; returning skips SetProxy and leaves the form open for
                    // correction. Example: server "proxy1", port "abc": PruefeHttpProxy has
                    // already stored the server and shown the port message, and TryParse fails
                    // here too. The last condition compares the two blank checks, so exactly one
                    // blank of user and password returns, while both blank or both filled pass.
                    // Flags and replacements made above stay in the configuration.
                    return;
                }
            }

            // Reads the flag on whichever Proxy is now current, which after the replacement above
            // is the new instance, so ProxyDeaktivieren lands on that instance. When HTTP is
            // proxied, chkHttpProxyDeaktiveren is not read and the stored flag stays as it was.
            if (!FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy)
            {
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyDeaktivieren =
                    proxyForm.chkHttpProxyDeaktiveren.Checked;
            }

            // wenn eine Https-Verbindung über einen Proxy hergestellt werden soll und die Einstellungen nicht für alle gelten, dann die entsprechenden Einstellungen übernehmen
            if (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy
                && !FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.ProxyEinstellungFuerAlle)
            {
                // Daten in der Proxykonfiguration speichern
                PruefeHttpsProxy(proxyForm);
            }

            // As for HTTP: the HTTPS deactivation checkbox is applied only when HTTPS is not
            // proxied.
            if (!FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy)
            {
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.ProxyDeaktivieren =
                    proxyForm.chkHttpsProxyDeaktiveren.Checked;
            }

            // Skipped when ProxyEinstellungFuerAlle is set; a proxied SMTP entry then keeps the
            // server, port, credentials and proxy type it already holds.
            if (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy
                && !FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.ProxyEinstellungFuerAlle)
            {
                // Daten in der Proxykonfiguration speichern
                PruefeSmtpProxy(proxyForm);
            }

            // As for HTTP: the SMTP deactivation checkbox is applied only when SMTP is not
            // proxied.
            if (!FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy)
            {
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.ProxyDeaktivieren =
                    proxyForm.chkSmtpProxyDeaktiveren.Checked;
            }

            // SetProxy receives the finished configuration and reports through its return value
            // and the out text. Only on true is the form closed; on false the form stays open for
            // another attempt, with the edited values still in the shared configuration.
            if (!FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SetProxy(out string einstellungsinformation))
            {
                // Without dialog mode the failure is silent: the method returns and the form stays
                // open.
                if (this.DialogModus)
                {
                    // The text from SetProxy is appended to the fixed sentence, so the user sees
                    // the reason it reported.
                    var informationstext = "Die Proxyeinstellungen können nicht gespeichert werden! " +
                                       einstellungsinformation;

                    MsgBox.Show(proxyForm, MessageBoxIcon.Exclamation,
                        informationstext, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning,
                        "Proxyeinstellungen speichern", informationstext);
                }
                return;
            }

            // The form was shown with ShowDialog, and Close only hides a modal form, so Dispose
            // releases it explicitly; proxyForm must not be used after this, and the ShowDialog
            // call in FuelleProxyFormular returns.
            proxyForm.Close();
            proxyForm.Dispose();
        }

        /// <summary>
        /// Einstellungen für Http prüfen und im Proxy Konfiguration speichern falls keine Fehler vorliegen
        /// </summary>
        /// <param name="proxyForm">entsprechendes Fenster</param>
        private void PruefeHttpProxy(ProxyForm proxyForm)
        {
            // One message text per call, reused by each check; it stays empty when every check
            // passes.
            var informationstext = "";

            // eingegebene Serveradresse prüfen
            if (string.IsNullOrWhiteSpace(proxyForm.txtServerHttp.Text))
            {
                // A blank server ends the method before anything is stored for HTTP. In non-dialog
                // mode it returns without a message, and the re-check in
                // PruefeUndSpeichereProxyEinstellungen still keeps the form open.
                if (this.DialogModus)
                {
                    informationstext = "Bitte geben Sie einen Wert für den Server an!";

                    MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                        informationstext, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                        "Eingabe prüfen", informationstext);
                    // Puts the focus on the field in error so it can be corrected directly.
                    proxyForm.txtServerHttp.Select();
                }

                return;
            }

            // Stored before the port is checked, so a later failing check in this method still
            // leaves the new server in the configuration.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.Server.Unverschluesselt =
                proxyForm.txtServerHttp.Text;

            // eingegebene Port-Nummer prüfen
            if (!int.TryParse(proxyForm.txtPortHttp.Text, out var port))
            {
                // Any text int.TryParse accepts is stored, e.g. "8080" becomes Port 8080, while
                // "80a" lands here. This message is shown regardless of DialogModus.
                informationstext = "Bitte geben Sie einen numerischen Wert für den Port an!";

                MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                    informationstext, FunktionenCore.ProgrammTitel,
                    C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                    "Eingabe prüfen", informationstext);
                proxyForm.txtPortHttp.Select();

                return;
            }

            // From here on, server and port are both in the configuration even if a credential
            // check below fails.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.Port = port;

            // eingegebenen Benutzer prüfen
            if (string.IsNullOrWhiteSpace(proxyForm.txtBenutzerHttp.Text)
                && !string.IsNullOrWhiteSpace(proxyForm.txtKennwortHttp.Text))
            {
                // Fails only when the user is blank but a password was entered; with both blank
                // the method goes on and stores empty credentials.
                if (this.DialogModus)
                {
                    informationstext = "Bitte geben Sie einen Wert für den Benutzer an!";

                    MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                        informationstext, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                        "Eingabe prüfen", informationstext);
                    proxyForm.txtBenutzerHttp.Select();
                }

                return;
            }

            // May store an empty user name when both credential fields are blank.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.AnmeldeInformation.Benutzername =
                proxyForm.txtBenutzerHttp.Text;

            // eingegebenes Kennwort prüfen
            if (string.IsNullOrWhiteSpace(proxyForm.txtKennwortHttp.Text)
                && !string.IsNullOrWhiteSpace(proxyForm.txtBenutzerHttp.Text))
            {
                // Mirror of the user check: fails only when the password is blank while a user is
                // given.
                if (this.DialogModus)
                {
                    informationstext = "Bitte geben Sie einen Wert für das Kennwort an!";

                    MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                        informationstext, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                        "Eingabe prüfen", informationstext);
                    proxyForm.txtKennwortHttp.Select();
                }

                return;
            }

            // The password is written through Unverschluesselt, the same member FuelleHttpProxy
            // reads to show it again.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.AnmeldeInformation.Kennwort.Unverschluesselt =
                proxyForm.txtKennwortHttp.Text;

            // SelectedValue is the Key of the chosen ComboBoxItem, since FuelleHttpProxy sets
            // ValueMember to "Key"; Enum.Parse turns that text back into a ProxyAuthMethod, the
            // reverse of the ToString comparison used there to preselect the item. Text naming no
            // member makes Enum.Parse throw an ArgumentException.
            FunktionenCore
                .KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyAuthentifizierungsMethode =
                (Proxy.ProxyAuthMethod)Enum.Parse(typeof(Proxy.ProxyAuthMethod),
                    proxyForm.cboHttpAuth.SelectedValue.ToString());
        }

        /// <summary>
        /// Einstellungen für Https prüfen und im Proxy Konfiguration speichern falls keine Fehler vorliegen
        /// </summary>
        /// <param name="proxyForm">entsprechendes Fenster</param>
        private void PruefeHttpsProxy(ProxyForm proxyForm)
        {
            // Same check order and rules as PruefeHttpProxy, applied to the HTTPS fields and the
            // HttpsProxy entry.
            var informationstext = "";

            // eingegebene Serveradresse prüfen
            if (string.IsNullOrWhiteSpace(proxyForm.txtServerHttps.Text))
            {
                // A blank server ends the method before anything is stored for HTTPS.
                if (this.DialogModus)
                {
                    informationstext = "Bitte geben Sie einen Wert für den Server an!";

                    MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                        informationstext, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                        "Eingabe prüfen", informationstext);
                    proxyForm.txtServerHttps.Select();
                }

                return;
            }

            // Stored before the port check, so a failing later check still leaves the new server
            // in place.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.Server.Unverschluesselt =
                proxyForm.txtServerHttps.Text;

            // eingegebene Port-Nummer prüfen
            if (!int.TryParse(proxyForm.txtPortHttps.Text, out var port))
            {
                // This message is shown regardless of DialogModus; e.g. "443" passes and becomes
                // Port 443.
                informationstext = "Bitte geben Sie einen numerischen Wert für den Port an!";

                MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                    informationstext, FunktionenCore.ProgrammTitel,
                    C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                    "Eingabe prüfen", informationstext);
                proxyForm.txtPortHttps.Select();

                return;
            }

            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.Port = port;

            // eingegebenen Benutzer prüfen
            if (string.IsNullOrWhiteSpace(proxyForm.txtBenutzerHttps.Text)
                && !string.IsNullOrWhiteSpace(proxyForm.txtKennwortHttps.Text))
            {
                // Fails only when the user is blank but a password was entered; both blank passes
                // with empty credentials.
                if (this.DialogModus)
                {
                    informationstext = "Bitte geben Sie einen Wert für den Benutzer an!";

                    MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                        informationstext, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                        "Eingabe prüfen", informationstext);
                    proxyForm.txtBenutzerHttps.Select();
                }

                return;
            }

            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.AnmeldeInformation.Benutzername =
                proxyForm.txtBenutzerHttps.Text;

            // eingegebenes Kennwort prüfen
            if (string.IsNullOrWhiteSpace(proxyForm.txtKennwortHttps.Text)
                && !string.IsNullOrWhiteSpace(proxyForm.txtBenutzerHttps.Text))
            {
                // Fails only when the password is blank while a user is given.
                if (this.DialogModus)
                {
                    informationstext = "Bitte geben Sie einen Wert für das Kennwort an!";

                    MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                        informationstext, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                        "Eingabe prüfen", informationstext);
                    proxyForm.txtKennwortHttps.Select();
                }

                return;
            }

            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.AnmeldeInformation.Kennwort
                .Unverschluesselt =
                proxyForm.txtKennwortHttps.Text;

            // Same mapping as for HTTP: the combo's Key text is parsed back into a
            // ProxyAuthMethod, and a name that is no member throws.
            FunktionenCore
                .KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.ProxyAuthentifizierungsMethode =
                (Proxy.ProxyAuthMethod)Enum.Parse(typeof(Proxy.ProxyAuthMethod),
                    proxyForm.cboHttpsAuth.SelectedValue.ToString());
        }

        /// <summary>
        /// Einstellungen für SMTP prüfen und im Proxy Konfiguration speichern falls keine Fehler vorliegen
        /// </summary>
        /// <param name="proxyForm">entsprechendes Fenster</param>
        private void PruefeSmtpProxy(ProxyForm proxyForm)
        {
            // Same check order as PruefeHttpProxy for the SMTP fields, except that the last step
            // sets a proxy type instead of an authentication method.
            var informationstext = "";

            // eingegebene Serveradresse prüfen
            if (string.IsNullOrWhiteSpace(proxyForm.txtServerSmtp.Text))
            {
                // A blank server ends the method before anything is stored for SMTP.
                if (this.DialogModus)
                {
                    informationstext = "Bitte geben Sie einen Wert für den Server an!";

                    MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                        informationstext, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                        "Eingabe prüfen", informationstext);
                    proxyForm.txtServerSmtp.Select();
                }

                return;
            }

            // Stored before the port check, so a failing later check still leaves the new server
            // in place.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.Server.Unverschluesselt =
                proxyForm.txtServerSmtp.Text;

            // eingegebene Port-Nummer prüfen
            if (!int.TryParse(proxyForm.txtPortSmtp.Text, out var port))
            {
                // This message is shown regardless of DialogModus.
                informationstext = "Bitte geben Sie einen numerischen Wert für den Port an!";

                MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                    informationstext, FunktionenCore.ProgrammTitel,
                    C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                    "Eingabe prüfen", informationstext);
                proxyForm.txtPortSmtp.Select();

                return;
            }

            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.Port = port;

            // eingegebenen Benutzer prüfen
            if (string.IsNullOrWhiteSpace(proxyForm.txtBenutzerSmtp.Text)
                && !string.IsNullOrWhiteSpace(proxyForm.txtKennwortSmtp.Text))
            {
                // Fails only when the user is blank but a password was entered; both blank passes.
                if (this.DialogModus)
                {
                    informationstext = "Bitte geben Sie einen Wert für den Benutzer an!";

                    MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                        informationstext, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                        "Eingabe prüfen", informationstext);
                    proxyForm.txtBenutzerSmtp.Select();
                }

                return;
            }

            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.AnmeldeInformation.Benutzername =
                proxyForm.txtBenutzerSmtp.Text;

            // eingegebenes Kennwort prüfen
            if (string.IsNullOrWhiteSpace(proxyForm.txtKennwortSmtp.Text)
                && !string.IsNullOrWhiteSpace(proxyForm.txtBenutzerSmtp.Text))
            {
                // Fails only when the password is blank while a user is given.
                if (this.DialogModus)
                {
                    informationstext = "Bitte geben Sie einen Wert für das Kennwort an!";

                    MsgBox.Show(proxyForm, MessageBoxIcon.Asterisk,
                        informationstext, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                        "Eingabe prüfen", informationstext);
                    proxyForm.txtKennwortSmtp.Select();
                }

                return;
            }

            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.AnmeldeInformation.Kennwort
                .Unverschluesselt =
                proxyForm.txtKennwortSmtp.Text;

            // The Key of the selected protocol item is parsed into Proxy.ProxyType, the reverse of
            // the ToString comparison in FuelleSmtpProxy; a name that is no member throws an
            // ArgumentException.
            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.ProxyTyp =
                (Proxy.ProxyType)Enum.Parse(typeof(Proxy.ProxyType), proxyForm.cboSmtpProtokoll.SelectedValue.ToString());
        }

        /// <summary>
        /// Proxy-Formular schließen
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private static void PruefeProxyEinstellung(object sender, EventArgs e)
        {
            // The sender is cast directly, so the handler expects to be raised only by a Button;
            // any other sender throws InvalidCastException.
            Button button = (Button) sender;
            // A button whose DialogResult is Cancel ends here; nothing is read or saved.
            if (button.DialogResult == DialogResult.Cancel)
            {
                return;
            }

            // Only a button whose direct Parent is the ProxyForm passes; a button inside a panel
            // or group box has that container as Parent and the click does nothing.
            if (!(button.Parent is ProxyForm proxyForm))
            {
                return;
            }

            // A new instance is built per click instead of the one that opened the form, and
            // DialogModus comes from the program arguments, so DialogModus = true set in
            // StammdatenserverNichtErreichbar does not carry over into saving.
            new ProxyEinstellung
                { DialogModus = FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus }
                .PruefeUndSpeichereProxyEinstellungen(proxyForm);
        }


        /// <summary>
        /// füllt das Proxy-Formular mit den Inhalten des 
        /// aktuellen Proxy-Datensatzes
        /// </summary>
        /// <param name="owner"></param>
        public void FuelleProxyFormular(Form owner)
        {
            // The master checkbox is set in the initializer, checked when any of the three entries
            // is proxied, because the three Fuelle methods below read it; PruefeProxyEinstellung
            // is handed to the form, and its sender must be a Button whose Parent is this form.
            var proxyForm = new ProxyForm(PruefeProxyEinstellung)
            {
                chkProxyEinstellungVerwenden =
                {
                    Checked = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy
                              || FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy
                              || FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy
                },
                chkProxyEinstellungFuerAlle =
                {
                    Checked = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.ProxyEinstellungFuerAlle
                }
            };

            // Must run after the initializer above; each of the three calls touches only its own
            // protocol's controls, so their order among themselves does not matter.
            this.FuelleHttpProxy(proxyForm);
            this.FuelleHttpsProxy(proxyForm);
            this.FuelleSmtpProxy(proxyForm);

            //Checkbox-Untersetzungen:
            proxyForm.chkProxyDeaktiveren.Checked =
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyDeaktivieren
                || FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.ProxyDeaktivieren
                || FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.ProxyDeaktivieren;

            // The general deactivation box set above is checked when any entry's ProxyDeaktivieren
            // is true; the three per-protocol boxes mirror their own flags one to one.
            proxyForm.chkHttpProxyDeaktiveren.Checked =
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyDeaktivieren;

            proxyForm.chkHttpsProxyDeaktiveren.Checked =
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.ProxyDeaktivieren;

            proxyForm.chkSmtpProxyDeaktiveren.Checked =
                FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.ProxyDeaktivieren;

            // Blocks until the form closes; any saving has already happened inside through
            // PruefeProxyEinstellung when this returns. Owner may be null, as passed by
            // StammdatenserverNichtErreichbar.
            proxyForm.ShowDialog(owner);
        }

        /// <summary>
        /// HTTP Proxyeinstellungen übernehmen
        /// </summary>
        /// <param name="proxyForm">entsprechendes Fenster</param>
        private void FuelleHttpProxy(ProxyForm proxyForm)
        {
            // Checked only when the master box, set before this call, is checked and the stored
            // HTTP entry is proxied.
            proxyForm.chkProxyHttp.Checked = proxyForm.chkProxyEinstellungVerwenden.Checked
                                             && FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy
                                                 .UeberProxy;

            // The HTTP input fields are editable only while their protocol checkbox is checked.
            proxyForm.txtServerHttp.Enabled = proxyForm.chkProxyHttp.Checked;
            proxyForm.txtPortHttp.Enabled = proxyForm.chkProxyHttp.Checked;
            proxyForm.txtBenutzerHttp.Enabled = proxyForm.chkProxyHttp.Checked;
            proxyForm.txtKennwortHttp.Enabled = proxyForm.chkProxyHttp.Checked;

            // Stored values are shown only for a proxied entry; otherwise the field is emptied
            // even if the Proxy still holds a server.
            proxyForm.txtServerHttp.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.Server.Unverschluesselt
                : string.Empty;

            // Invariant culture writes plain digits, e.g. 8080 becomes "8080", which int.TryParse
            // in PruefeHttpProxy reads back unchanged.
            proxyForm.txtPortHttp.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.Port.ToString(CultureInfo
                    .InvariantCulture)
                : string.Empty;

            proxyForm.txtBenutzerHttp.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy
                .UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.AnmeldeInformation.Benutzername
                : string.Empty;

            proxyForm.txtKennwortHttp.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy
                .UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.AnmeldeInformation.Kennwort
                    .Unverschluesselt
                : string.Empty;

            //Combobox für Auth-Methods:
            var proxy = new Proxy();
            // Items is cleared before binding; WinForms does not allow Items to be changed once a
            // DataSource is set, so this must stay ahead of the binding.
            proxyForm.cboHttpAuth.Items.Clear();
            // The list of methods comes from a throwaway Proxy instance, not from the configured
            // entry.
            proxyForm.cboHttpAuth.DataSource = proxy.HttpAuthentifizierungsMethoden();
            proxyForm.cboHttpAuth.DisplayMember = "Value";
            proxyForm.cboHttpAuth.ValueMember = "Key";
            // Index 0 is the fallback selection when no item matches the stored method.
            proxyForm.cboHttpAuth.SelectedIndex = 0;
            // Items yields the bound ComboBoxItem objects; the first whose Key equals the name of
            // the stored ProxyAuthentifizierungsMethode is selected, and break stops there.
            foreach (var value in proxyForm.cboHttpAuth.Items)
            {
                if (((ComboBoxItem)value).Key == FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy
                    .ProxyAuthentifizierungsMethode.ToString())
                {
                    proxyForm.cboHttpAuth.SelectedItem = value;
                    break;
                }
            }
        }

        /// <summary>
        /// HTTPS Proxyeinstellungen übernehmen
        /// </summary>
        /// <param name="proxyForm">entsprechendes Fenster</param>
        private void FuelleHttpsProxy(ProxyForm proxyForm)
        {
            // Same rule as for HTTP: master box and the stored HTTPS flag must both be true.
            proxyForm.chkProxyHttps.Checked = proxyForm.chkProxyEinstellungVerwenden.Checked
                                              && FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy
                                                  .UeberProxy;

            proxyForm.txtServerHttps.Enabled = proxyForm.chkProxyHttps.Checked;
            proxyForm.txtPortHttps.Enabled = proxyForm.chkProxyHttps.Checked;
            proxyForm.txtBenutzerHttps.Enabled = proxyForm.chkProxyHttps.Checked;
            proxyForm.txtKennwortHttps.Enabled = proxyForm.chkProxyHttps.Checked;

            // Stored HTTPS values appear only for a proxied entry; otherwise the fields are
            // emptied.
            proxyForm.txtServerHttps.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.Server.Unverschluesselt
                : string.Empty;

            proxyForm.txtPortHttps.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy
                .UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.Port.ToString(CultureInfo
                    .InvariantCulture)
                : string.Empty;

            proxyForm.txtBenutzerHttps.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy
                .UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.AnmeldeInformation.Benutzername
                : string.Empty;

            proxyForm.txtKennwortHttps.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy
                .UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy.AnmeldeInformation.Kennwort
                    .Unverschluesselt
                : string.Empty;

            //Combobox für Auth-Methods:
            var proxy = new Proxy();
            // Cleared before the DataSource is bound, for the same WinForms reason as the HTTP
            // combo.
            proxyForm.cboHttpsAuth.Items.Clear();
            proxyForm.cboHttpsAuth.DataSource = proxy.HttpAuthentifizierungsMethoden();
            proxyForm.cboHttpsAuth.DisplayMember = "Value";
            proxyForm.cboHttpsAuth.ValueMember = "Key";
            proxyForm.cboHttpsAuth.SelectedIndex = 0;
            // Selects the item whose Key matches the stored HTTPS method name; without a match
            // index 0 remains.
            foreach (var value in proxyForm.cboHttpsAuth.Items)
            {
                if (((ComboBoxItem)value).Key == FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpsProxy
                    .ProxyAuthentifizierungsMethode.ToString())
                {
                    proxyForm.cboHttpsAuth.SelectedItem = value;
                    break;
                }
            }
        }

        /// <summary>
        /// SMTP Proxyeinstellungen übernehmen
        /// </summary>
        /// <param name="proxyForm">entsprechendes Fenster</param>
        private void FuelleSmtpProxy(ProxyForm proxyForm)
        {
            // Same rule for SMTP: master box and the stored SMTP flag must both be true.
            proxyForm.chkProxySmtp.Checked = proxyForm.chkProxyEinstellungVerwenden.Checked
                                             && FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy
                                                 .UeberProxy;

            proxyForm.txtServerSmtp.Enabled = proxyForm.chkProxySmtp.Checked;
            proxyForm.txtPortSmtp.Enabled = proxyForm.chkProxySmtp.Checked;
            proxyForm.txtBenutzerSmtp.Enabled = proxyForm.chkProxySmtp.Checked;
            proxyForm.txtKennwortSmtp.Enabled = proxyForm.chkProxySmtp.Checked;

            // Stored SMTP values appear only for a proxied entry; otherwise the fields are
            // emptied.
            proxyForm.txtServerSmtp.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.Server.Unverschluesselt
                : string.Empty;

            proxyForm.txtPortSmtp.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.Port.ToString(CultureInfo
                    .InvariantCulture)
                : string.Empty;

            proxyForm.txtBenutzerSmtp.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.AnmeldeInformation.Benutzername
                : string.Empty;

            proxyForm.txtKennwortSmtp.Text = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy
                .UeberProxy
                ? FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy.AnmeldeInformation.Kennwort
                    .Unverschluesselt
                : string.Empty;

            //Combobox für Protokolle:
            var proxy = new Proxy();
            proxyForm.cboSmtpProtokoll.Items.Clear();
            // SMTP offers proxy types from SmtpProxyTypen instead of authentication methods, again
            // from a throwaway Proxy.
            proxyForm.cboSmtpProtokoll.DataSource = proxy.SmtpProxyTypen();
            proxyForm.cboSmtpProtokoll.DisplayMember = "Value";
            proxyForm.cboSmtpProtokoll.ValueMember = "Key";
            proxyForm.cboSmtpProtokoll.SelectedIndex = 0;
            // Selects the item whose Key equals the name of the stored ProxyTyp; without a match
            // index 0 remains.
            foreach (var value in proxyForm.cboSmtpProtokoll.Items)
            {
                if (((ComboBoxItem)value).Key == FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy
                    .ProxyTyp.ToString())
                {
                    proxyForm.cboSmtpProtokoll.SelectedItem = value;
                    break;
                }
            }
        }

        /// <summary>
        /// Die Proxy-Einstellungsseite wird angezeigt, falls der Stammdatenserver nicht erreichbar ist.
        /// </summary>
        /// <param name="parent">Parent-Form</param>
        /// <param name="anfrageErgebnis">Ergebnis der Anfrage an den Stammdatenserver</param>
        /// <returns>true wenn die Proxy-Einstellungsseite angezeigt wurde, sonst false</returns>
        public bool StammdatenserverNichtErreichbar(IWin32Window parent, ServerResponseResult anfrageErgebnis)
        {
            // Outside dialog and OLE mode no question is asked and false is returned.
            if (!FunktionenCore.ProgrammArgumente.DialogModus && !FunktionenCore.ProgrammArgumente.OleModus)
            {
                return false;
            }

            // Also returns false when IgnoriereRegistrierungBeiProgrammfunktion reports true,
            // before the request result is even looked at.
            if (FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
            {
                return false;
            }
            
            // Only ServerResponseResult.Error leads to the question; every other result returns
            // false.
            if (anfrageErgebnis != ServerResponseResult.Error)
            {
                return false;
            }
            
            // The default button is the first one, Yes; any answer other than Yes returns false.
            if (MsgBox.Show(parent, MessageBoxIcon.Question,
                    "Der Stammdaten-Server konnte nicht erreicht werden! Wollen Sie Ihre Proxyeinstellungen prüfen?",
                    FunktionenCore.ProgrammTitel,
                    C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                    "Kommunikation mit dem Stammdaten-Server",
                    "Der Stammdaten-Server konnte nicht erreicht werden! Wollen Sie Ihre Proxyeinstellungen prüfen?",
                    MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) !=
                DialogResult.Yes)
            {
                return false;
            }            

            // A separate instance with DialogModus true opens the form; this instance is not used,
            // and saving later runs on yet another instance built by PruefeProxyEinstellung.
            var proxyEinstellung = new ProxyEinstellung
            {
                DialogModus = true
            };

            // No owner window is passed, so the form is shown without an owner.
            proxyEinstellung.FuelleProxyFormular(null);

            // True means the form was shown and has closed, not that any settings were saved.
            return true;
        }
    }
}
