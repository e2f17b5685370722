/*
 * Registers StammdatenUpdate as the transient implementation of IStammdatenUpdate, so each
 * resolution creates a new instance; the configuration argument is not read.
 */
using SOLRATIA.dakota.Common.DependencyInjection;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.FunktionenCore;
public class StammdatenUpdateDiModule : DiModule
{
    public override void RegisterServices(IServiceCollection services, IConfiguration configuration) =>
        services.AddTransient<IStammdatenUpdate, StammdatenUpdate>();
}
