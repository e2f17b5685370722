/*
 * Registers ProgrammStart with the dependency injection container through a DiModule override that
 * receives the service collection.
 */
using SOLRATIA.dakota.Common.DependencyInjection;
using SOLRATIA.dakota.Konstanten;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.ProgrammStart
{
    public class ProgrammStartDiModule : DiModule
    {
        /// <inheritdoc />
        public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
        {
            // As a singleton, ProgrammStart is created on first resolution and then shared for the
            // provider's lifetime.
            services.AddSingleton<ProgrammStart>();
        }
    }
}
