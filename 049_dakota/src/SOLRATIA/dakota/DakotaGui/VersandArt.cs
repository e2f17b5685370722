/*
 * Backs the dialogs for choosing and testing a dispatch method. It fills SMTP and HTTP input forms
 * from stored settings, reads SMTP settings back out of the form, validates SMTP and
 * output-directory input, and runs send tests. Validation shows message boxes only in dialog mode;
 * otherwise it returns false quietly or logs a warning. TesteVersandArt is the entry point for
 * tests and picks SMTP, the HTTP fallback or directory output by TransmissionType. SendeTestEmail
 * and TesteAusgangsverzeichnis create a temporary test file pair through ErzeugeTestDatei, then
 * give the objects obtained by cloning the settings to a modal TestVersandForm, whose Ergebnis
 * becomes the result. A global configuration object supplies providers, directories, Bcc options
 * and the variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.DakotaGui.Controls;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Define the <see cref="VersandArt" />
/// </summary>
public class VersandArt
{
    /// <summary>
    /// Defines the DakotaSmtpLogger
    /// </summary>
    private readonly ILogger<DakotaSmtp> DakotaSmtpLogger;

    /// <summary>
    /// Defines the FormularHelper
    /// </summary>
    private readonly SOLRATIA.dakota.Helper.FormularHelper FormularHelper;

    /// <summary>
    /// Defines the DakotaHelper
    /// </summary>
    private readonly SOLRATIA.dakota.Helper.Helper Helper;

    /// <summary>
    /// Defines the Logger
    /// </summary>
    private readonly ILogger<VersandArt> Logger;

    /// <summary>
    /// Defines the MessageBoxService
    /// </summary>
    private readonly SOLRATIA.dakota.Helper.IMessageBoxService MessageBoxService;

    /// <summary>
    /// Defines the ServiceProvider
    /// </summary>
    private readonly IServiceProvider ServiceProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="VersandArt"/> class.
    /// </summary>
    /// <param name="logger">The logger<see cref="ILogger"/></param>
    /// <param name="serviceProvider">The serviceProvider<see cref="IServiceProvider"/></param>
    /// <param name="helper">The helper<see cref="SOLRATIA.dakota.Helper.Helper"/></param>
    /// <param name="messageBoxService">The messageBoxService<see cref="IMessageBoxService"/></param>
    /// <param name="formularHelper">The formularHelper<see cref="FormularHelper"/></param>
    /// <param name="dakotaSmtpLogger">The logger for <see cref="DakotaSmtp"/></param>
    public VersandArt(ILogger<VersandArt> logger, IServiceProvider serviceProvider, Helper.Helper helper, SOLRATIA.dakota.Helper.IMessageBoxService messageBoxService,
                            SOLRATIA.dakota.Helper.FormularHelper formularHelper, ILogger<DakotaSmtp> dakotaSmtpLogger)
    {
        // Every dependency is checked here, so each readonly field below is non-null for the
        // lifetime of the instance and no method checks them again.
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(helper);
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(dakotaSmtpLogger);

        ServiceProvider = serviceProvider;
        Logger = logger;
        Helper = helper;
        MessageBoxService = messageBoxService;
        FormularHelper = formularHelper;
        DakotaSmtpLogger = dakotaSmtpLogger;
    }

    /// <summary>
    /// Fuellt die HTTP-Eingabefelder
    /// </summary>
    /// <param name="antragHttpForm">Das Eingabeformular</param>
    /// <param name="kontaktEmailAdresse">Die konfigurierte E-Mail-Adresse</param>
    /// <param name="sendeImFehlerfallPerMail">Im Fehlerfall SMTP server nutzen</param>
    /// <param name="ersatzverfahrenSmtp">Ist das Ersatzverfahren SMPT</param>
    public static void FuelleHttp(AntragHttpForm antragHttpForm, EmailAdresse kontaktEmailAdresse, bool sendeImFehlerfallPerMail, bool ersatzverfahrenSmtp)
    {
        // Static and stateless: the address and the two flags go straight into the three controls,
        // and a null kontaktEmailAdresse throws NullReferenceException on this line.
        antragHttpForm.txtEmailAdresse.Text = kontaktEmailAdresse.Adresse;
        antragHttpForm.chkErsatzverfahren.Checked = sendeImFehlerfallPerMail;
        antragHttpForm.optSmtp.Checked = ersatzverfahrenSmtp;
    }

    /// <summary>
    /// Fuelle die Eingabefelder in der Form
    /// </summary>
    /// <param name="antragSmtpForm">Das Formular</param>
    /// <param name="ersatzVerfahren">Ersatzverfahren vorhanden</param>
    /// <param name="smtpEinstellungen">Bisherigen Einstellungen</param>
    /// <param name="ersatzverfahrenSmtpEinstellungen">Einstellungen für das Ersatzverfahren</param>
    public void FuelleSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren, DakotaSmtp smtpEinstellungen, DakotaSmtp ersatzverfahrenSmtpEinstellungen)
    {
        // The list is rebuilt on every call so repeated fills do not duplicate entries, and the
        // leading empty string lets the user pick no provider at all.
        antragSmtpForm.cboProvider.Items.Clear();
        antragSmtpForm.cboProvider.Items.Add(string.Empty);
        // Provider names come from the global configuration in its list order, and only
        // Bezeichnung is shown in the box.
        foreach (Stammdaten.ProviderEintrag ad in FunktionenCore.FunktionenCore.KonfigurationGesamt.Provider.ProviderListe)
        {
            _ = antragSmtpForm.cboProvider.Items.Add(ad.Bezeichnung);
        }

        // daten is the one settings object the form displays: the fallback settings when
        // ersatzVerfahren is true, otherwise the regular settings.
        DakotaSmtp daten;
        if (ersatzVerfahren)
        {
            // A missing fallback configuration is replaced by a new DakotaSmtp; the nested
            // initializer sets ConnectionSendTries to 1 on the Einstellungen object the
            // constructor created. The parameter is reassigned only locally, so this default
            // object is shown in the form but not handed back to the caller.
            ersatzverfahrenSmtpEinstellungen ??= new(DakotaSmtpLogger)
            {
                Einstellungen =
                    {
                        ConnectionSendTries = 1
                    }
            };
            daten = ersatzverfahrenSmtpEinstellungen;
        }
        else
        {
            // Same as above for the regular settings, but keeping the constructor's defaults
            // unchanged.
            smtpEinstellungen ??= new(DakotaSmtpLogger);
            daten = smtpEinstellungen;
        }

        // Only an empty or whitespace EhloDomain is replaced. A value set earlier is kept even if
        // it no longer resolves, and PruefeSmtp checks that later.
        if (string.IsNullOrWhiteSpace(daten.Einstellungen.EhloDomain))
        {
            // Vollqualifizierter Hostname wird eingetragen, wenn er nicht bereits vorhanden ist.
            daten.Einstellungen.EhloDomain = Helper.FQDN;
        }

        // Each combo box is filled from the enum members, with the stored value's name passed as
        // the key to select; the same string form is compared against the selected item just
        // below.
        string ausgewaehlterSchluessel = daten.Einstellungen.EncryptedConnectionType.ToString();
        new ComboBoxHelper().PopulateComboBoxWithEnum<EncryptedConnectionType>(antragSmtpForm.cboSsl, ausgewaehlterSchluessel, null);
        ausgewaehlterSchluessel = daten.Einstellungen.LogonType.ToString();
        new ComboBoxHelper().PopulateComboBoxWithEnum<LogonType>(antragSmtpForm.cboLogonType, ausgewaehlterSchluessel, null);
        // Both flags compare the selected item's Key with the enum member names. If nothing is
        // selected or the item is not a ComboBoxItem, both flags are false, so both credential
        // groups are hidden and their fields emptied.
        bool username = (antragSmtpForm.cboLogonType.SelectedItem as ComboBoxItem)?.Key == LogonType.UserNamePassword.ToString();
        bool outlook = (antragSmtpForm.cboLogonType.SelectedItem as ComboBoxItem)?.Key == LogonType.OutlookOAuth.ToString();
        antragSmtpForm.txtServer.Text = daten.Einstellungen.Server;
        antragSmtpForm.txtVollQualifizierterHostname.Text = daten.Einstellungen.EhloDomain;
        antragSmtpForm.txtEmailAdresse.Text = daten.Einstellungen.SenderEmailAdress.Adresse;
        antragSmtpForm.grpUserNamePassword.Visible = username;
        // Credentials are filled only for UserNamePassword; for any other logon type the boxes are
        // emptied so values belonging to another type are not displayed.
        antragSmtpForm.txtBenutzer.Text = username ? daten.Einstellungen.LogonData.User : string.Empty;
        antragSmtpForm.txtKennwort.Text = username ? daten.Einstellungen.LogonData.Password.Unverschluesselt : string.Empty;
        antragSmtpForm.chkSpa.Checked = username && daten.Einstellungen.SPARequired;
        // Formatted with the invariant culture so the text does not depend on the user's locale;
        // GetSmtpEinstellungen parses it back with int.TryParse.
        antragSmtpForm.txtPort.Text = daten.Einstellungen.Port.ToString(System.Globalization.CultureInfo.InvariantCulture);
        antragSmtpForm.grpOutlookOAuth.Visible = outlook;
        // OAuthOulook may be null. The null-conditional access then yields null, and assigning
        // null to a TextBox's Text leaves it empty.
        antragSmtpForm.txtClientId.Text = outlook ? daten.Einstellungen.OAuthOulook?.ClientId : string.Empty;
        antragSmtpForm.txtTenantId.Text = outlook ? daten.Einstellungen.OAuthOulook?.TenantId : string.Empty;
        antragSmtpForm.txtRedirectUri.Text = outlook ? daten.Einstellungen.OAuthOulook?.RedirectUri : string.Empty;
        antragSmtpForm.txtScopes.Text = outlook ? daten.Einstellungen.OAuthOulook?.Scopes : string.Empty;
    }

    /// <summary>
    /// Liefert die SMTP-Einstellungen aus der Form
    /// </summary>
    /// <param name="antragSmtpForm">Das Formular</param>
    /// <param name="einstellungen">Die zu füllenden Einstellungen</param>
    /// <returns>Das Ergebnis aus dem Formular<see cref="SmtpEinstellungen"/></returns>
    public SmtpEinstellungen GetSmtpEinstellungen(AntragSmtpForm antragSmtpForm, SmtpEinstellungen einstellungen)
    {
        // Runs before any text is read, so whatever TextBoxTrim changes in the boxes is what ends
        // up in the settings. The passed einstellungen object is modified in place and also
        // returned.
        FormularHelper.TextBoxTrim(antragSmtpForm);
        einstellungen.Server = antragSmtpForm.txtServer.Text;
        einstellungen.EhloDomain = antragSmtpForm.txtVollQualifizierterHostname.Text;
        einstellungen.SenderEmailAdress.Adresse = antragSmtpForm.txtEmailAdresse.Text;
        // Port text that is not a whole number leaves the previous Port unchanged. PruefeSmtp
        // later rejects a Port of zero or less.
        if (int.TryParse(antragSmtpForm.txtPort.Text, out int port))
        {
            einstellungen.Port = port;
        }

        // SelectedValue is parsed by member name. If it is null or not a member name, the stored
        // LogonType stays as it was, while the local logonType holds the enum's default value and
        // decides the two branches below.
        if (Enum.TryParse(antragSmtpForm.cboLogonType.SelectedValue?.ToString(), out LogonType logonType))
        {
            einstellungen.LogonType = logonType;
        }

        // For any type other than UserNamePassword, the user, the password and the SPA flag are
        // reset, so switching the logon type leaves no old credentials in the settings.
        if (logonType == LogonType.UserNamePassword)
        {
            einstellungen.LogonData.User = antragSmtpForm.txtBenutzer.Text;
            einstellungen.LogonData.Password.Unverschluesselt = antragSmtpForm.txtKennwort.Text;
            einstellungen.SPARequired = antragSmtpForm.chkSpa.Checked;
        }
        else
        {
            einstellungen.LogonData.User = string.Empty;
            einstellungen.LogonData.Password.Unverschluesselt = string.Empty;
            einstellungen.SPARequired = false;
        }

        // OAuthOulook is always replaced with a new object. It is filled from the form for
        // OutlookOAuth and with empty strings otherwise, so it is never null after this method.
        if (logonType == LogonType.OutlookOAuth)
        {
            einstellungen.OAuthOulook = new OAuthOutlookSettings(
                clientId: antragSmtpForm.txtClientId.Text,
                tenantId: antragSmtpForm.txtTenantId.Text,
                redirectUri: antragSmtpForm.txtRedirectUri.Text,
                scopes: antragSmtpForm.txtScopes.Text);
        }
        else
        {
            einstellungen.OAuthOulook = new OAuthOutlookSettings(
                    clientId: string.Empty,
                    tenantId: string.Empty,
                    redirectUri: string.Empty,
                    scopes: string.Empty);
        }

        // As with the logon type, a selection that does not parse keeps the previous
        // EncryptedConnectionType.
        if (Enum.TryParse(antragSmtpForm.cboSsl.SelectedValue?.ToString(), out EncryptedConnectionType connectionType))
        {
            einstellungen.EncryptedConnectionType = connectionType;
        }

        return einstellungen;
    }

    /// <summary>
    /// Prüft die Eingabe in der SMTP-Form
    /// </summary>
    /// <param name="form">Die Form</param>
    /// <param name="dialogModus">im Dialogmodus</param>
    /// <param name="smtpSettings">Die SMTP-Einstellungen</param>
    /// <returns>
    /// Die Formeingaben sind gültig
    /// </returns>
    public bool PruefeSmtp(AntragSmtpForm form, bool dialogModus, SmtpEinstellungen smtpSettings)
    {
        // Checks run in a fixed order and the first failure returns false, so the user sees one
        // message at a time and focus lands on the control concerned. In non-dialog mode Meldung
        // shows nothing and only returns false.
        if (string.IsNullOrWhiteSpace(smtpSettings.Server))
        {
            return Meldung("Geben Sie den Postausgangsserver an!", form.txtServer);
        }

        if (string.IsNullOrWhiteSpace(smtpSettings.SenderEmailAdress.Adresse))
        {
            return Meldung("Geben Sie die E-Mail-Adresse an!", form.txtEmailAdresse);
        }

        // IsValid is read once and the result is used for both checks below.
        EmailAdresse.VerifyResult e = smtpSettings.SenderEmailAdress.IsValid;
        // Because of the unsigned cast, this rejects exactly the results whose numeric value is 0
        // or 1; every other result goes on to the next check.
        if ((uint)e <= 1u)
        {
            return Meldung("Die E-Mail-Adresse ist ungültig! " + smtpSettings.SenderEmailAdress.VerifyHint, form.txtEmailAdresse);
        }

        if (e == EmailAdresse.VerifyResult.ValidWithUmlauts)
        {
            // Without a dialog nobody can confirm an address with umlauts, so it is refused
            // outright; in dialog mode the user may accept it.
            if (!dialogModus)
            {
                return false;
            }

            string m = "Die E-Mail-Adresse enthält Umlaute!" + Environment.NewLine + Environment.NewLine + "Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!" + Environment.NewLine + Environment.NewLine + "Wollen Sie die E-Mail-Adresse dennoch übernehmen?";
            // Answering No puts focus back on the address box; Yes continues with the remaining
            // checks.
            if (MessageBoxService.Show(form, System.Windows.Forms.MessageBoxIcon.Question, m, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
            {
                form.txtEmailAdresse.Select();
                return false;
            }
        }

        // With this limit, an address of 256 characters fails and one of 255 passes.
        int maxLength = 255;
        if (smtpSettings.SenderEmailAdress.Adresse.Length > maxLength)
        {
            return Meldung($"Die E-Mail-Adresse darf nicht mehr als {maxLength} Zeichen enthalten!", form.txtEmailAdresse);
        }

        // The credential checks depend on the logon type; for types other than UserNamePassword
        // and OutlookOAuth no further input is checked here.
        if (smtpSettings.LogonType == LogonType.UserNamePassword)
        {
            if (string.IsNullOrWhiteSpace(smtpSettings.LogonData.User))
            {
                return Meldung("Geben Sie den Benutzernamen an!", form.txtBenutzer);
            }

            if (string.IsNullOrWhiteSpace(smtpSettings.LogonData.Password.Verschluesselt))
            {
                return Meldung("Geben Sie das Kennwort an!", form.txtKennwort);
            }

            if (smtpSettings.SPARequired)
            {
                string spaWarnung = "Achtung: Die gesicherte Kennwortauthentifizierung (SPA) wird von den meisten SMTP-Servern nicht unterstützt. Aktivieren Sie diese Option nur, wenn Ihr Server sie explizit verlangt." + Environment.NewLine + Environment.NewLine + "Wollen Sie die gesicherte Kennwortauthentifizierung (SPA) dennoch verwenden?";
                // SPA needs confirmation only in dialog mode and is accepted without one. The
                // warning is logged whenever SPA is kept.
                if (dialogModus && MessageBoxService.Show(form, System.Windows.Forms.MessageBoxIcon.Question, spaWarnung, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                {
                    form.chkSpa.Select();
                    return false;
                }

                Logger.LogWarning("{Info}", spaWarnung);
            }
        }
        else if (smtpSettings.LogonType == LogonType.OutlookOAuth)
        {
            // OAuthOulook may be null here; the null-conditional access then counts as a missing
            // Client-ID.
            if (string.IsNullOrWhiteSpace(smtpSettings.OAuthOulook?.ClientId))
            {
                return Meldung("Geben Sie die Client-ID an!", form.txtClientId);
            }

            if (string.IsNullOrWhiteSpace(smtpSettings.OAuthOulook?.TenantId))
            {
                return Meldung("Geben Sie die Tenant-ID an!", form.txtTenantId);
            }

            // The Redirect-URI is the only OAuth field allowed to be empty. In dialog mode the
            // user must confirm with Yes, and any other answer aborts; without a dialog it passes
            // with a logged warning.
            if (string.IsNullOrWhiteSpace(smtpSettings.OAuthOulook?.RedirectUri))
            {
                if (dialogModus)
                {
                    string redirectUriFrage = "Die Redirect-URI wurde nicht angegeben." + Environment.NewLine + Environment.NewLine + "Ist das korrekt?";
                    if (MessageBoxService.Show(form, System.Windows.Forms.MessageBoxIcon.Question, redirectUriFrage, System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
                    {
                        form.txtRedirectUri.Select();
                        return false;
                    }
                }

                Logger.LogWarning("Die Redirect-URI wurde nicht angegeben.");
            }

            if (string.IsNullOrWhiteSpace(smtpSettings.OAuthOulook?.Scopes))
            {
                return Meldung("Geben Sie die Scopes getrennt mit einem Komma an!", form.txtScopes);
            }
        }

        // Catches both an unset port and a negative value; no upper bound is checked.
        if (smtpSettings.Port <= 0)
        {
            return Meldung("Geben Sie den Port an!", form.txtPort);
        }

        // The EHLO domain is optional, but when given it must resolve through DNSLookup. On
        // failure the local FQDN, if there is one, is written into the text box only, not into
        // smtpSettings, and the check still fails, so the user must submit again.
        if (!string.IsNullOrWhiteSpace(smtpSettings.EhloDomain?.Trim()) && string.IsNullOrWhiteSpace(DNSLookup(smtpSettings.EhloDomain.Trim())))
        {
            string fQDN = Helper.FQDN;
            string hostnameMeldung = "Der angegebene vollqualifizierte Hostname '" + smtpSettings.EhloDomain + "' konnte nicht aufgelöst werden!";
            if (!string.IsNullOrWhiteSpace(fQDN))
            {
                hostnameMeldung = $"{hostnameMeldung}{Environment.NewLine}{Environment.NewLine}'{fQDN}' wurde als als vollqualifizierten Hostname eingetragen.";
                form.txtVollQualifizierterHostname.Text = fQDN;
            }

            return Meldung(hostnameMeldung, form.txtVollQualifizierterHostname);
        }

        if (dialogModus)
        {
            // The cursor is reset to the default only in dialog mode, after all checks have
            // passed.
            Cursor.Current = Cursors.Default;
        }

        return true;

        // Gibt eine Meldung aus und setzt den Fokus auf das Eingabefeld
        bool Meldung(string message, Control control = null)
        {
            // Local function that captures form and dialogModus. It returns false in every case,
            // so callers can write return Meldung(...) directly.
            if (!dialogModus)
            {
                return false;
            }

            _ = MessageBoxService.Show(form, System.Windows.Forms.MessageBoxIcon.Information, message);
            control?.Select();
            return false;
        }
    }

    /// <summary>
    /// Prüft die Eingabe in der Verzeichnis-Form
    /// </summary>
    /// <param name="antragVerzeichnisAusgabeForm">Die Form</param>
    /// <param name="dialogModus">im Dialogmodus</param>
    /// <param name="verzeichnisAusgabeEinstellungen">Die verzeichnisAusgabe Einstellungen</param>
    /// <returns>
    /// Die Formeingaben sind gültig
    /// </returns>
    public bool PruefeVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm, bool dialogModus, VerzeichnisAusgabe.VerzeichnisAusgabe verzeichnisAusgabeEinstellungen)
    {
        // Two checks run in order: the directory must be given, and it must pass the
        // configuration's VerzeichnisPruefen as an output directory. Both failures return false;
        // only in dialog mode is a message shown and the path box focused.
        if (string.IsNullOrWhiteSpace(verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis))
        {
            if (dialogModus)
            {
                string err = "Geben Sie das Ausgabeverzeichnis an oder wählen Sie eines aus!";
                _ = MessageBoxService.Show(antragVerzeichnisAusgabeForm, System.Windows.Forms.MessageBoxIcon.Information, err);
                antragVerzeichnisAusgabeForm.txtVerzeichnis.Select();
            }

            return false;
        }

        // pruefFehler holds the reason given by VerzeichnisPruefen and is appended to the message.
        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis, Konfiguration.Enumeration.DirectoryType.AusgabeVerzeichnis, out string pruefFehler))
        {
            if (dialogModus)
            {
                string err = "Das Ausgabeverzeichnis ist nicht zulässig! " + pruefFehler;
                _ = MessageBoxService.Show(antragVerzeichnisAusgabeForm, System.Windows.Forms.MessageBoxIcon.Information, err);
                antragVerzeichnisAusgabeForm.txtVerzeichnis.Select();
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Sendet eine Testemail
    /// </summary>
    /// <param name="testVersandForm">Die TestForm</param>
    /// <param name="ownerForm">Die aufrufende Form</param>
    /// <param name="smtpEinstellungen">Die SMTP-Einstellungen</param>
    /// <param name="smtpKommunikation">Die SMTP-Kommunikation</param>
    /// <param name="testEmailAdresse">Die Empfänger-E-Mailadresse</param>
    /// <param name="err">Der Fehler</param>
    /// <returns>Ein Erfogsmeldung<see cref="bool"/></returns>
    public bool SendeTestEmail(TestVersandForm testVersandForm, Form ownerForm, SmtpEinstellungen smtpEinstellungen, SmtpKommunikation smtpKommunikation, EmailAdresse testEmailAdresse, out string err)
    {
        // The test uses the objects returned by Clone, and the log file, receiver, Bcc list and
        // attachments below are set on those objects.
        DakotaSmtp smtp = new(DakotaSmtpLogger)
        {
            Einstellungen = (SmtpEinstellungen)smtpEinstellungen.Clone(),
            Kommunikation = (SmtpKommunikation)smtpKommunikation.Clone()
        };
        // SMTP-Sitzung wird nur bei aktiviertem Debug-Modus protokolliert
        bool debugEnabled = SolratiaFunctions.SolratiaFunctions.IsDebugEnabled(Logger);
        // With debug logging on, the session log goes to the protocol directory, named
        // 'smtpSession_' plus a timestamp and '.log'; otherwise LogFile is empty.
        smtp.Kommunikation.LogFile = !debugEnabled ? string.Empty : System.IO.Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "smtpSession_" + SolratiaFunctions.SolratiaFunctions.GetUtcDateForFileName(DateTime.Now) + ".log");
        smtp.Kommunikation.Receiver.Adresse = testEmailAdresse.Adresse;
        // Blind copies are added only when enabled in the options. The list is replaced by a new
        // one first, so the receivers are exactly those from the configuration.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.SendBlindCopy)
        {
            smtp.Kommunikation.BccReceiver = [];
            smtp.Kommunikation.BccReceiver.AddRange(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BccReceiver);
        }

        // Creates the two temporary files attached below. On failure, the error text is logged (or
        // a null file is reported) and no mail is sent.
        bool ergebnis = ErzeugeTestDatei(out GefundeneDatei testDatei, out string dir, out err);
        if (!ergebnis || testDatei == null)
        {
            if (!err.IsEmpty())
            {
                Logger.LogError("{Fehler}", err);
            }
            else if (testDatei == null)
            {
                Logger.LogError("Die Testdatei ist NULL.");
            }
            return false;
        }
        // The subject is the variant name followed by '-Testnachricht'.
        smtp.Kommunikation.Email.Subject = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name + "-Testnachricht";
        // SetzeNachrichtenText runs while the body is built and sets err, so err has to be checked
        // right after this line, before anything is sent.
        smtp.Kommunikation.Email.Text = $"Diese E-Mail-Nachricht wurde von {MessageBoxService.Caption} gesendet, um die Versandeinstellungen zu testen.{Environment.NewLine}{Environment.NewLine}{FunktionenCore.FunktionenCore.SetzeNachrichtenText(testDatei, out err)}";
        // On a body error, the temporary files and directory are removed and nothing is sent.
        if (!err.IsEmpty())
        {
            LoescheTestDatei(testDatei, dir);
            return false;
        }
        // Attachments are cleared so only the test pair is sent: first the '.AUF' file, then the
        // main file.
        smtp.Kommunikation.Email.Attachments.Clear();
        smtp.Kommunikation.Email.Attachments.Add(testDatei.Ausgabepfad + ".AUF");
        smtp.Kommunikation.Email.Attachments.Add(testDatei.Ausgabepfad);
        // The dialog receives the address, the SMTP test flag and the prepared DakotaSmtp. After
        // the modal ShowDialog returns, its FehlerMeldung and Ergebnis give the outcome.
        testVersandForm.TestEmailAdresse = testEmailAdresse;
        testVersandForm.TestSmtp = true;
        testVersandForm.Smtp = smtp;
        _ = testVersandForm.ShowDialog(ownerForm);
        // err is overwritten with the dialog's error text, so any earlier value is replaced.
        err = testVersandForm.FehlerMeldung;
        if (!err.IsEmpty())
        {
            Logger.LogError("{Fehler}", err);
        }

        return testVersandForm.Ergebnis;
    }

    /// <summary>
    /// Prüft das Ausgabeverzeichnis
    /// </summary>
    /// <param name="testVersandForm">Die TestFormular</param>
    /// <param name="ownerForm">Die aufrufende Form</param>
    /// <param name="verzeichnisEinstellungen">Verzeichnis-Ausgabeeinstellungen</param>
    /// <param name="verzeichnisKommunikation">Verzeichnis-Ausgabenkommunikation</param>
    /// <param name="err">Der Fehler</param>
    /// <returns>Das Ergebnis<see cref="bool"/></returns>
    public bool TesteAusgangsverzeichnis(TestVersandForm testVersandForm, Form ownerForm, VerzeichnisEinstellungen verzeichnisEinstellungen, VerzeichnisKommunikation verzeichnisKommunikation, out string err)
    {
        // As in SendeTestEmail, the dialog receives a VerzeichnisAusgabe built from the Clone
        // results.
        VerzeichnisAusgabe.VerzeichnisAusgabe verzeichnisAusgabe = new()
        {
            Einstellungen = (VerzeichnisEinstellungen)verzeichnisEinstellungen.Clone(),
            Kommunikation = (VerzeichnisKommunikation)verzeichnisKommunikation.Clone()
        };
        // The test file pair is created first; if that fails, the dialog is never shown.
        bool ergebnis = ErzeugeTestDatei(out GefundeneDatei testDatei, out string dir, out err);
        if (!ergebnis)
        {
            if (!err.IsEmpty())
            {
                Logger.LogError("{Fehler}", err);
            }

            return false;
        }

        testVersandForm.TestVerzeichnisAusgabe = true;
        testVersandForm.VerzeichnisAusgabe = verzeichnisAusgabe;
        _ = testVersandForm.ShowDialog(ownerForm);
        err = testVersandForm.FehlerMeldung;
        if (!err.IsEmpty())
        {
            Logger.LogError("{Fehler}", err);
        }

        return testVersandForm.Ergebnis;
    }

    /// <summary>
    /// Prüft den angegebenen Postausgangsserver
    /// </summary>
    /// <param name="ownerForm">Die aufrufende Form</param>
    /// <param name="uebertragungsArt">Die Übertragungsart<see cref="TransmissionType"/></param>
    /// <param name="testeErsatzVerfahren">ersatzv</param>
    /// <param name="smtpEinstellungen">Die SMTP-Einstellungen</param>
    /// <param name="smtpKommunikation">Die SMTP-Kommunikation</param>
    /// <param name="ersatzverfahrenSmtpEinstellungen">Die Einstellungen für das Ersatzverfahren</param>
    /// <param name="ersatzverfahrenSmtpKommunikation">Die Kommunikation für das Ersatzverfahren</param>
    /// <param name="verzeichnisAusgabeEinstellungen">Die Einstellungen für die Verzeichnis-Ausgabe</param>
    /// <param name="verzeichnisKommunikation">Die Kommunikation für die Verzeichnis-Ausgabe</param>
    /// <param name="testEmailAdresse">Die Test-Empfänger-Email-Adresse</param>
    /// <param name="sendeImFehlerfallPerMail">Im Fehlerfall SMTP verwenden</param>
    /// <param name="ersatzverfahrenSmtp">Es wird immer SMTP genutzt</param>
    /// <returns>
    /// Der Test wurde erfolgreich durchgeführt
    /// </returns>
    public bool TesteVersandArt(Form ownerForm, TransmissionType uebertragungsArt, bool testeErsatzVerfahren, SmtpEinstellungen smtpEinstellungen = null, SmtpKommunikation smtpKommunikation = null, SmtpEinstellungen ersatzverfahrenSmtpEinstellungen = null, SmtpKommunikation ersatzverfahrenSmtpKommunikation = null, VerzeichnisEinstellungen verzeichnisAusgabeEinstellungen = null, VerzeichnisKommunikation verzeichnisKommunikation = null, EmailAdresse testEmailAdresse = null, bool sendeImFehlerfallPerMail = false, bool ersatzverfahrenSmtp = false)
    {
        using TestVersandForm testVersandForm = new(ServiceProvider, Helper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
        // The dialog created above is disposed by its using declaration on every exit path,
        // including the exceptions thrown below.
        switch (uebertragungsArt)
        {
            case TransmissionType.Smtp:
                {
                    // Missing SMTP arguments are treated as a caller error and throw instead of
                    // returning false.
                    if (smtpEinstellungen is null || smtpKommunikation is null || testEmailAdresse is null)
                    {
                        throw new InvalidOperationException("Für den SMTP-Test müssen smtpEinstellungen, smtpKommunikation und testEmailAdresse übergeben werden.");
                    }

                    testVersandForm.Text = "Postausgangsserver prüfen";
                    return SendeTestEmail(testVersandForm, ownerForm, smtpEinstellungen, smtpKommunikation, testEmailAdresse, out _);
                }
            case TransmissionType.Http:
                {
                    // For HTTP (KomServer) only the fallback can be tested; when no fallback test is requested
                    // the check counts as passed.
                    if (!testeErsatzVerfahren)
                    {
                        return true;
                    }

                    // Both operands are plain bools, so & gives the same result as &&. The
                    // fallback SMTP test runs only when both flags are true.
                    if (sendeImFehlerfallPerMail & ersatzverfahrenSmtp)
                    {
                        if (ersatzverfahrenSmtpEinstellungen is null || ersatzverfahrenSmtpKommunikation is null || testEmailAdresse is null)
                        {
                            throw new InvalidOperationException("Für den SMTP-Test müssen ersatzverfahrenSmtpEinstellungen, ersatzverfahrenSmtpKommunikation und testEmailAdresse übergeben werden.");
                        }

                        testVersandForm.Text = "Postausgangsserver prüfen";
                        return SendeTestEmail(testVersandForm, ownerForm, ersatzverfahrenSmtpEinstellungen, ersatzverfahrenSmtpKommunikation, testEmailAdresse, out _);
                    }

                    // HTTP with fallback test but without SMTP fallback falls through to the final
                    // false.
                    break;
                }
            // Directory output needs both directory arguments and is tested through
            // TesteAusgangsverzeichnis.
            case TransmissionType.VerzeichnisAusgabe:
                {
                    if (verzeichnisAusgabeEinstellungen is null || verzeichnisKommunikation is null)
                    {
                        throw new InvalidOperationException("Für den Verzeichnis-Ausgabe-Test müssen verzeichnisAusgabeEinstellungen und verzeichnisKommunikation übergeben werden.");
                    }

                    testVersandForm.Text = "Ausgabeverzeichnis prüfen";
                    return TesteAusgangsverzeichnis(testVersandForm, ownerForm, verzeichnisAusgabeEinstellungen, verzeichnisKommunikation, out _);
                }
        }

        // Reached for HTTP with a fallback test but no SMTP fallback, and for any TransmissionType
        // not handled above.
        return false;
    }

    /// <summary>
    /// DNSs the lookup.
    /// </summary>
    /// <param name="domain">The domain<see cref="string"/>.</param>
    /// <returns>The <see cref="string"/>.</returns>
    private string DNSLookup(string domain)
    {
        try
        {
            // Any resolution error is caught and returned as an empty string, which PruefeSmtp
            // treats as a name that could not be resolved.
            return System.Net.Dns.GetHostEntry(domain).HostName;
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Erzeuge eine Testdatei
    /// </summary>
    /// <param name="datei">Die Testdaten<see cref="GefundeneDatei"/></param>
    /// <param name="verzeichnis">Das Verzeichnis der Datei<see cref="string"/></param>
    /// <param name="err">Der Fehler<see cref="string"/></param>
    /// <returns>Die Datei wurde erstellt<see cref="bool"/></returns>
    private bool ErzeugeTestDatei(out GefundeneDatei datei, out string verzeichnis, out string err)
    {
        // datei stays null only on the directory failure path. Later failures return a non-null
        // datei whose files have already been deleted.
        datei = null;
        // Each test gets its own temporary directory, which LoescheTestDatei removes again on the
        // error paths.
        verzeichnis = Helper.GetTempDirectory();
        if (!Helper.CreateDirectory(verzeichnis, out err))
        {
            return false;
        }

        // Name and path use 'TDUA0001' for the AG variant and 'TSOL0001' for every other variant;
        // the path is the temp directory joined with that name, without an extension.
        datei = new GefundeneDatei()
        {
            Ausgabepfad = System.IO.Path.Combine(verzeichnis, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "TDUA0001" : "TSOL0001"),
            Dateiname = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "TDUA0001" : "TSOL0001"
        };
        // Each test file holds a single line, the MessageBoxService caption.
        try
        {
            using System.IO.StreamWriter streamWriter = new(datei.Ausgabepfad, false, DakotaConstant.StandardEncoding);
            streamWriter.WriteLine(MessageBoxService.Caption);
            streamWriter.Close();
        }
        catch (Exception e)
        {
            // A write failure removes whatever was already created and returns the exception
            // message in err.
            err = "Die Datei " + datei.Ausgabepfad + " für den Versandtest kann nicht erzeugt werden! " + e.Message;
            LoescheTestDatei(datei, verzeichnis);
            return false;
        }

        try
        {
            // The '.AUF' companion is written the same way next to the main file; SendeTestEmail
            // attaches both.
            using (System.IO.StreamWriter streamWriter = new(datei.Ausgabepfad + ".AUF", false, DakotaConstant.StandardEncoding))
            {
                streamWriter.WriteLine(MessageBoxService.Caption);
                streamWriter.Close();
            }
        }
        catch (Exception e)
        {
            err = "Die Datei " + datei.Ausgabepfad + ".AUF für den Versandtest kann nicht erzeugt werden! " + e.Message;
            LoescheTestDatei(datei, verzeichnis);
            return false;
        }

        // Size and creation time are read from the main file only, and a failure in either reports
        // through err and cleans up.
        datei.DateiGroesseVerschluesselt = Helper.GetFileLength(datei.Ausgabepfad, out err);
        if (!err.IsEmpty())
        {
            LoescheTestDatei(datei, verzeichnis);
            return false;
        }

        // err is empty at this point because the check above passed; GetFileCreationTime may set
        // it through ref.
        datei.DateiErstellungsZeitpunkt = Helper.GetFileCreationTime(datei.Ausgabepfad, ref err);
        if (!err.IsEmpty())
        {
            LoescheTestDatei(datei, verzeichnis);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Loesche die Testdatei
    /// </summary>
    /// <param name="datei">Die Testdatei<see cref="GefundeneDatei"/></param>
    /// <param name="verzeichnis">Das Verzeichnis der Testdatei<see cref="string"/></param>
    private void LoescheTestDatei(GefundeneDatei datei, string verzeichnis)
    {
        // The two files are deleted first, then the directory. The return values are ignored, so
        // each step is attempted whatever the one before returned.
        _ = Helper.FileDelete(datei.Ausgabepfad);
        _ = Helper.FileDelete(datei.Ausgabepfad + ".AUF");
        _ = Helper.DeleteDirectory(verzeichnis, true);
    }
}
