using SOLRATIA.dakota.Common.DependencyInjection;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.Zip;

public class ZipDiModule : DiModule
{
    public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
    {
        // Transient, so each caller has its own Fehlermeldung; Backup (a singleton) keeps its one instance.
        services.AddTransient<Zip>();
    }
}
