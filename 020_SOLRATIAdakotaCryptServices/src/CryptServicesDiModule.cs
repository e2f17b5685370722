/*
 * Registers the bundling class with the dependency-injection container.
 */
using SOLRATIA.dakota.Common.DependencyInjection;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.CryptServices
{
    public class CryptServicesDiModule : DiModule
    {
        public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
        {
            // Transient, so each resolution constructs a new instance rather than sharing one.
            services.AddTransient<CryptServices>();
        }
    }
}
