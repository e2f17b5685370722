/*
 * Registers the GUI's services, forms and controller with the Microsoft dependency-injection
 * container. Most services are singletons, so every consumer shares one instance for the
 * provider's lifetime. The print service, the forms and the controller are transient and are
 * created anew on each resolve. Registration must finish before the provider is built.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using SOLRATIA.dakota.Common.DependencyInjection;
using SOLRATIA.dakota.DakotaGui.Controllers;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui
{
    /// <summary>
    /// Dependency-Injection-Modul fuer das DakotaGui-Projekt
    /// </summary>
    public class DakotaGuiDiModule : DiModule
    {
      /// <summary>
      /// The configuration parameter is not read here; only type registrations are added to the
      /// collection.
      /// </summary>
      public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
      {
        services.AddSingleton<AnnahmeStellen>();
        services.AddSingleton<AntragsDaten>();
        // Transient unlike its neighbours, so each resolve creates a separate print service.
        services.AddTransient<DruckService>();
        services.AddSingleton<ErgebnisDateien>();
        services.AddSingleton<KurzProtokoll>();
        services.AddSingleton<Loeschauftraege>();
        services.AddSingleton<Rueckmeldungen>();
        services.AddSingleton<DakotaGui>();
        // Consumers request the interface, and the container supplies the one shared DateiVersand
        // instance.
        services.AddSingleton<IDateiVersand, DateiVersand>();
        services.AddSingleton<FormularHelper>();
        services.AddSingleton<Hilfe>();
        services.AddSingleton<IMessageBoxService, MessageBoxService>();
        services.AddSingleton<Journal>();
        services.AddSingleton<Sendearchiv>();
        services.AddSingleton<SicherungImportieren>();
        services.AddSingleton<VersicherungsNummer>();
        services.AddSingleton<VersandArt>();
        services.AddSingleton<ZertifikatBeantragen>();
        services.AddSingleton<ZertifizierungsAntrag>();
        services.AddSingleton<ZertifizierungsAntwortEinlesen>();

        // Forms
        services.AddTransient<AnnahmeStellenEinlesenForm>();
        services.AddTransient<AnnahmeStellenListeForm>();
        services.AddTransient<ZertifikatsListeForm>();

        // Controller
        services.AddTransient<AnnahmeStellenListeController>();
      }
    }
}
