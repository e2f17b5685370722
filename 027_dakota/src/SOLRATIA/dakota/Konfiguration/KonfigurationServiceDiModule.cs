/*
 * Registers KonfigurationService as a singleton, so every consumer shares one instance and sees
 * flags set by any other consumer.
 */
using SOLRATIA.dakota.Common.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.Konfiguration
{
    public class KonfigurationServiceDiModule : DiModule
    {
        public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
        {
            services.AddSingleton<KonfigurationService>();
        }
    }
}
