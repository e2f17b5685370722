using SOLRATIA.ExtraGenerator.Common.DependencyInjection;
using SOLRATIA.ExtraGenerator.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.ExtraGenerator.Generator;

/// <summary>
/// Module für die Assembly SOLRATIA.ExtraGenerator.Generator.
/// </summary>
public class ExtraGeneratorServiceDiModule : DiModule
{
    /// <summary>
    /// Registers the services of this assembly.
    /// </summary>
    public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
    {
        // Registered by concrete type, so consumers must request ExtraGeneratorService itself.
        services.AddTransient(typeof(ExtraGeneratorService));
        services.AddTransient(typeof(HttpTransfer));
        // Transient: each resolution creates a new CorrelationIdImp, so an id set through one
        // instance is not seen by another unless the same instance is passed along.
        services.AddTransient<ICorrelationIdProvider, CorrelationIdImp>();
    }
}
