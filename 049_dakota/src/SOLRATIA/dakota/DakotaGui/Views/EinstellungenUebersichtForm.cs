/*
 * Shows a settings overview whose rich-text label links to the active certificate. Clicking the
 * link opens a single-certificate dialog, and the label text is rebuilt only when that dialog
 * returns OK. All dependencies come from the service provider passed to the constructor. The
 * formular helper is resolved once, before the designer controls are built, while the logger is
 * resolved on each access. The Load handler replaces the designer's static label text with text
 * built from the current configuration.
 */
using C1.Win.SuperTooltip;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Programmeinstellungen ändern.
/// </summary>
public partial class EinstellungenUebersichtForm : Form
{
    /// <summary>
    /// Generierung des Formulars
    /// </summary>
    /// <param name="serviceProvider">Der globale <see cref="System.IServiceProvider"/>.</param>
    public EinstellungenUebersichtForm(IServiceProvider serviceProvider)
    {
        ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));

        ServiceProvider = serviceProvider;
        // Resolved before InitializeComponent because the font setup right after it needs the
        // helper. GetRequiredService throws if the type is not registered.
        FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();

        InitializeComponent();
        // Must follow InitializeComponent so that the controls it adjusts already exist.
        FormularHelper.SystemZeichenSatzSetzen(this);
    }

    #region Properties

    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Not cached: every use performs a new lookup in the service provider.
    /// </summary>
    private ILogger<EinstellungenUebersichtForm> Logger => ServiceProvider.GetRequiredService<ILogger<EinstellungenUebersichtForm>>();

    private IServiceProvider ServiceProvider { get; }

#endregion Properties

    #region Methods

    private void AktualisiereInfoText()
    {
        // The href carries the active certificate's Bezeichnung. With no active certificate, the
        // ?. yields null and the href is empty, but the link text stays "Zertifikat".
        lblInfo.Text = "<b>Konfiguration</b><br>"
            + "<br>"
            + "Ändern Sie die Versandart für Ihr "
            + $"<a href=\"{FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat?.Bezeichnung}\">Zertifikat</a> "
            + "oder nehmen Sie allgemeine Einstellungen vor.";
    }

    private void EinstellungenUebersichtForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1160);
    }

    private void EinstellungenUebersichtForm_Load(object sender, EventArgs e)
    {
        AktualisiereInfoText();
    }

    private void lblInfo_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
    {
        // Clicking the link without an active certificate only logs the error; no dialog opens.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
        {
            Logger.LogError("Es ist kein aktives Zertifikat konfiguriert.");
            return;
        }

        // The using declaration disposes the dialog when the handler ends. The active certificate
        // is set through the initializer and is also passed again to ZeigeEinzelnesZertifikatAn
        // below.
        using var zertifikatForm = new ZertifikatEinzelnForm(
                                                             serviceProvider: ServiceProvider,
                                                             variante: FunktionenCore.FunktionenCore.ProgrammArgumente.Variante,
                                                             cryptServices: ServiceProvider.GetRequiredService<SOLRATIA.dakota.CryptServices.CryptServices>(),
                                                             messageBoxService: ServiceProvider.GetRequiredService<IMessageBoxService>(),
                                                             formularHelper: FormularHelper
                                                            )
                                     {
                                         Zertifikat = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat
                                     };

        // The out value is discarded. Only an OK result triggers a rebuild of the link text from
        // the configuration.
        if (zertifikatForm.ZeigeEinzelnesZertifikatAn(this, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat, out _) == DialogResult.OK)
        {
            AktualisiereInfoText();
        }
    }
#endregion Methods
}
