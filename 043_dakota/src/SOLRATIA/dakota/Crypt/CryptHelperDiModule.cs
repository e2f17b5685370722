/*
 * Registers CryptHelper as transient, so each resolution gets its own instance with its own cancel
 * flag and event subscribers.
 */
using SOLRATIA.dakota.Common.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.Crypt;

public class CryptHelperDiModule : DiModule
{
  public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
  {
    services.AddTransient<CryptHelper>();
  }
}
