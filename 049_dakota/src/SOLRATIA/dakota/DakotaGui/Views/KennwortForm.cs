using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

using C1.Win.SuperTooltip;

using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Eingabemaske für Passwort.
/// </summary>
public partial class KennwortForm : Form
{
    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="KennwortForm"/>-Klasse.
    /// </summary>
    /// <param name="serviceProvider">Der <see cref="IServiceProvider"/>.</param>
    /// <param name="kennwort">Das im aktiven Zertifikat vorhandene Passwort.</param>
    /// <param name="sicherheitsfrage">Das Vergessen-Kennwort zur Prüfung der Sicherheitsfrage.</param>
    /// <param name="sicherheitsantwort">Die im aktiven Zertifikat vorhandene Sicherheitsantwort.</param>
    /// <param name="variante">Die <see cref="Variante"/></param>
    /// <param name="druckService">Der <see cref="DruckService"/></param>

    public KennwortForm(IServiceProvider serviceProvider,
                        VerschlWort kennwort,
                        VerschlWort sicherheitsfrage,
                        VerschlWort sicherheitsantwort,
                        Variante.Variante variante,
                        DruckService druckService)
    {
        // Every argument is required, and the check runs before any service is resolved.
        ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));
        ArgumentNullException.ThrowIfNull(kennwort, nameof(kennwort));
        ArgumentNullException.ThrowIfNull(sicherheitsfrage, nameof(sicherheitsfrage));
        ArgumentNullException.ThrowIfNull(sicherheitsantwort, nameof(sicherheitsantwort));
        ArgumentNullException.ThrowIfNull(variante, nameof(variante));
        ArgumentNullException.ThrowIfNull(druckService, nameof(druckService));

        ServiceProvider = serviceProvider;
        DruckService = druckService;
        // GetRequiredService throws if the service is not registered, so the dialog cannot be
        // built without a message service and a FormularHelper.
        MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
        FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
        InitializeComponent();
        // The font is applied after InitializeComponent, once the controls exist.
        FormularHelper.SystemZeichenSatzSetzen(this);
        this.SetVarianteIcon(variante);
        // Kennwort and Versuche are static, so they are shared by all instances, and each new
        // dialog overwrites them.
        Kennwort = kennwort;
        Sicherheitsfrage = sicherheitsfrage;
        Sicherheitsantwort = sicherheitsantwort;
        // The static counter is reset here, so every dialog counts its own failed attempts from
        // zero.
        Versuche = 0;
    }

    /* ********************************************************** Properties **********************************************************/

    /// <summary>
    /// Holt den <see cref="DruckService"/>.
    /// </summary>
    private DruckService DruckService { get; }

    /// <summary>
    /// Holt den <see cref="FormularHelper"/>.
    /// </summary>
    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Holt ob das eingegebene Kennwort korrekt ist.
    /// </summary>
    /// <returns>
    /// TRUE, wenn das eingegebene Kennwort korrekt ist, sonst FALSE.
    /// </returns>
    public bool KennwortKorrektEingegeben { get; private set; } = false;

    /// <summary>
    /// Holt das im aktiven Zertifikat vorhandene Passwort.
    /// </summary>
    private static VerschlWort Kennwort { get; set; } = new(string.Empty);

    /// <summary>
    /// Holt den <see cref="IMessageBoxService"/>.
    /// </summary>
    private IMessageBoxService MessageBoxService { get; }

    /// <summary>
    /// Holt den <see cref="IServiceProvider"/>.
    /// </summary>
    private IServiceProvider ServiceProvider { get; }

    /// <summary>
    /// Holt die im aktiven Zertifikat vorhandene Sicherheitsantwort.
    /// </summary>
    private VerschlWort Sicherheitsantwort { get; }

    /// <summary>
    /// Holt das VergessenKennwort
    /// </summary>
    private VerschlWort Sicherheitsfrage { get; }

    /// <summary>
    /// Holt die Anzahl der ungültigen Versuche das Passwort einzugeben.
    /// </summary>
    private static int Versuche { get; set; }

    /* ********************************************************** Functions **********************************************************/

    /// <summary>
    /// Löst das Click-Ereignis aus.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ein <see cref="EventArgs"/>, das die Ereignisdaten enthält.</param>
    private void cmdCancel_Click(object sender, EventArgs e) => Close();

    /// <summary>
    /// Löst das Click-Ereignis aus.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ein <see cref="EventArgs"/>, das die Ereignisdaten enthält.</param>
    private void cmdOK_Click(object sender, EventArgs e)
    {
        // Ordinal comparison, so the match is exact and case-sensitive.
        if (string.Equals(txtKennwort.Text, Kennwort.Unverschluesselt, StringComparison.Ordinal))
        {
            // cmdOk carries no DialogResult. Callers read KennwortKorrektEingegeben after the
            // dialog has closed to learn the outcome.
            Close();
            KennwortKorrektEingegeben = true;
        }
        else
        {
            // The field is focused and then cleared, so the next attempt starts empty.
            _ = MessageBoxService.Show(this, "Das eingegebene Passwort ist nicht korrekt!");
            txtKennwort.Select();
            txtKennwort.Text = string.Empty;
            Versuche++;
            // The first two failures show only the message. The third raises Versuche to 3 and
            // reveals the forgotten-password link. The visibility check keeps this relayout from
            // running more than once.
            if (Versuche is > 2 && !picFalschesKennwort.Visible)
            {
                // The wrong-password picture takes the place of the key picture.
                picFalschesKennwort.Top = picKennwort.Top;
                picFalschesKennwort.Left = picKennwort.Left;
                picFalschesKennwort.Visible = true;
                lblInfo.Visible = true;
                picKennwort.Visible = false;
                // The buttons move 5 pixels below the now-visible hint. With the designer sizes,
                // 73 + 54 + 5 = 132 gives a Height of 132 + 26 + 60 = 218, the extra 60 covering
                // the title bar and border.
                cmdOk.Top = lblInfo.Top + lblInfo.Height + 5;
                cmdAbbrechen.Top = cmdOk.Top;
                Height = cmdOk.Top + cmdOk.Height + 60;
            }
        }
    }

    /// <summary>
    /// Formatiert das Formular.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ein <see cref="EventArgs"/>, das die Ereignisdaten enthält.</param>
    private void Kennwort_Load(object sender, EventArgs e)
    {
        // On load, the link is hidden and the buttons sit 5 pixels below the password row. With
        // the designer sizes, 39 + 32 + 5 = 76 gives a Height of 76 + 26 + 60 = 162.
        txtKennwort.Select();
        cmdOk.Top = txtKennwort.Top + picKennwort.Height + 5;
        cmdAbbrechen.Top = cmdOk.Top;
        lblInfo.Visible = false;
        Height = cmdOk.Top + cmdOk.Height + 60;
        lblInfo.Visible = false;
        picFalschesKennwort.Visible = false;
        // Repaints at once after the size and visibility changes.
        Refresh();
    }

    /// <summary>
    /// Löst das LinkClicked-Ereignis aus.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ein <see cref="C1SuperLabelLinkClickedEventArgs"/>, das die Ereignisdaten enthält.</param>
    private void lblInfo_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
    {
        using SicherheitsFrageForm sicherheitsFrageForm = new(FormularHelper,
                                                              FunktionenCore.FunktionenCore.ProgrammArgumente.Variante,
                                                              MessageBoxService,
                                                              Sicherheitsfrage,
                                                              Sicherheitsantwort);
        // Modal; the answer is evaluated only after the security-question dialog has closed.
        _ = sicherheitsFrageForm.ShowDialog(this);
        if (sicherheitsFrageForm.SicherheitsantwortKorrektEingegeben)
        {
            // Printing needs the active certificate, so without one it stops with a message.
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
            {
                _ = MessageBoxService.Show(this, "Es ist kein aktives Zertifikat vorhanden!");
                return;
            }

            DruckService.Konfiguration(this,
                                        FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante,
                                        FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
                                        false,
                                        MessageBoxService.Caption,
                                        out var meldung);
            // A message is shown only in dialog mode; otherwise it is dropped.
            if (!meldung.IsEmpty() && FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus)
            {
                _ = MessageBoxService.Show(this, MessageBoxIcon.Error, meldung);
            }
        }
    }
}
