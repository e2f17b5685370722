/*
 * Wires the encryption service into dependency injection for this server.
 */
using SOLRATIA.dakota.Common.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.KundenServer;

public class EncryptionDiModule : DiModule
{
    public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
    {
        // Singleton lifetime: all consumers of IEncryption share one Encryption instance.
        services.AddSingleton<NorneNia.IEncryption, NorneNia.Encryption>();
    }
}
