/*
 * Registers the OSTC services with dependency injection. The config provider and Ostc are both
 * singletons, so the container hands out one instance of each.
 */
using SOLRATIA.dakota.Common.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SOLRATIA.dakota.Extensions;

namespace SOLRATIA.dakota.Ostc;

public class OstcDiModule : DiModule
{
  public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
  {
    // As a singleton, every consumer resolved from this container shares the same configuration
    // state and Changed event.
    services.AddSingleton<IOstcConfigProvider, OstcConfigProvider>();
    services.AddSingleton<Ostc>();
  }
}
