/*
 * Registers ExtraGeneratorService and VerarbeitenService as singletons, so each resolution from
 * the same container returns one shared instance of each; the configuration argument is not read.
 */
using SOLRATIA.dakota.Common.DependencyInjection;

using SOLRATIA.ExtraGenerator.Generator;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.FunktionenCore;

public class VerarbeitenDiModule : DiModule
{
    public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
    {
        services.AddSingleton<ExtraGeneratorService>();
        services.AddSingleton<VerarbeitenService>();
    }
}
