/*
 * Base for modules that register services into a shared collection, given configuration.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.Common.DependencyInjection;

public abstract class DiModule
{
    public abstract void RegisterServices(IServiceCollection services, IConfiguration configuration);
}
