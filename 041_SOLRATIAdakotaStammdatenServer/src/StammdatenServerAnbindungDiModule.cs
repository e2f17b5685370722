using SOLRATIA.dakota.Common.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.StammdatenServer
{
    public class StammdatenServerAnbindungDiModule : DiModule
    {
        /// <summary>
        /// Transient: der Zustand der Verbindungsversuche steht in ServerAnbindung.xml, ServerAnbindungIstNotwendig
        /// gilt nur für die jeweilige Instanz.
        /// </summary>
        public override void RegisterServices(IServiceCollection services, IConfiguration configuration) =>
            services.AddTransient<IStammdatenServerAnbindung, StammdatenServerAnbindung>();
    }
}
