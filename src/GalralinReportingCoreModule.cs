/*
 * Configures core reporting services. Before services are configured, it adds the adapter base
 * type to DynamicProxyIgnoreTypes, which the interceptor registrar consults. It also hooks every
 * later registration so that report providers receive the reporting interceptor. It then registers
 * the AsyncLocal context accessor, unless another accessor is already registered.
 */
using Ixtetor.Galralin.DynamicProxy;
using Ixtetor.Galralin.Json;
using Ixtetor.Galralin.Localization;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.Reporting.Reports;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Ixtetor.Galralin.Reporting
{
    [DependsOn(
        typeof(GalralinJsonAbstractionsModule),
        typeof(GalralinLocalizationAbstractionsModule)
    )]
    public class GalralinReportingCoreModule : GalralinModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            DynamicProxyIgnoreTypes.Add<GalralinReportProviderAdapterBase>();

            context.Services.OnRegistered(GalralinReportingInterceptorRegistrar.RegisterIfNeeded);
        }

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
           // Registers the existing singleton Instance instead of letting the container construct
           // one.
           context.Services.TryAddSingleton<IGalralinReportingContextAccessor>(GalralinReportingContextAsyncLocal.Instance);
        }
    }
}
