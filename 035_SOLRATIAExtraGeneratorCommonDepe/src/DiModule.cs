/*
 * Abstract base for modules that add service registrations to a dependency injection collection,
 * reading application configuration.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;

namespace SOLRATIA.ExtraGenerator.Common.DependencyInjection
{
    public abstract class DiModule
    {
         /// <summary>
         /// Returns nothing, so each override's effect is what it adds to services.
         /// </summary>
         public abstract void RegisterServices(
             IServiceCollection services,
             IConfiguration configuration);
    }
}
