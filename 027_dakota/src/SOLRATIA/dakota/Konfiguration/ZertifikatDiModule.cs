/*
 * Registers Encryption as the IEncryption implementation in the dependency injection container;
 * the configuration argument goes unused.
 */
using SOLRATIA.dakota.Common.DependencyInjection;
using SOLRATIA.dakota.NorneNia;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.Konfiguration;

public class ZertifikatDiModule : DiModule
{
    public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
    {
        // Transient lifetime gives every resolution of IEncryption a new Encryption instance.
        services.AddTransient<IEncryption, Encryption>();
    }
}
