/*
 * Binds the ICryptService contract to the CryptasHealth50 implementation when the
 * dependency-injection module registers its services.
 */
using SOLRATIA.dakota.Common;
using SOLRATIA.dakota.Common.DependencyInjection;
using SOLRATIA.dakota.Crypt;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.CryptasHealth50
{
    public class CryptServiceDiModule : DiModule
    {
        public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
        {
            // Transient lifetime: each resolution of ICryptService constructs a new
            // CryptasHealth50 instance.
            services.AddTransient<ICryptService, CryptasHealth50>();
        }
    }
}
