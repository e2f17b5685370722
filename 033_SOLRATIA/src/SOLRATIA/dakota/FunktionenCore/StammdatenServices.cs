/*
 * Groups a master-data update service and a server connection into one object that other code can
 * receive as a single dependency. The DI module first runs the modules for both dependencies, then
 * registers this holder as transient, so each resolution creates a new instance.
 */
using SOLRATIA.dakota.Common.DependencyInjection;
using SOLRATIA.dakota.StammdatenServer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.FunktionenCore
{
    /// <summary>
    /// Services für die Stammdaten
    /// </summary>
    public class StammdatenServices
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public StammdatenServices(IStammdatenUpdate stammdatenUpdate, IStammdatenServerAnbindung stammdatenServerAnbindung)
        {
            // Both checks fail fast at construction, so the get-only properties below are never
            // null afterwards.
            ArgumentNullException.ThrowIfNull(stammdatenUpdate, nameof(stammdatenUpdate));
            ArgumentNullException.ThrowIfNull(stammdatenServerAnbindung, nameof(stammdatenServerAnbindung));

            StammdatenUpdate = stammdatenUpdate;
            StammdatenServerAnbindung = stammdatenServerAnbindung;
        }

        public IStammdatenUpdate StammdatenUpdate { get; }


        public IStammdatenServerAnbindung StammdatenServerAnbindung { get; }

    }

    public class StammdatenServicesDiModule : DiModule
    {
        /// <summary>
        /// The configuration may be null and is passed unchanged to both nested modules.
        /// </summary>
        public override void RegisterServices(IServiceCollection services, IConfiguration? configuration)
        {
            // StammdatenUpdate
            new StammdatenUpdateDiModule().RegisterServices(services, configuration);
            
            // StammdatenServerAnbindung
            new StammdatenServerAnbindungDiModule().RegisterServices(services, configuration);

            // StammdatenServices
            services.AddTransient<StammdatenServices>();
        }
    }
}
