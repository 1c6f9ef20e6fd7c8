/*
 * Hooked into service registration by GalralinReportingCoreModule. For each registered
 * implementation that is a report provider and is not in DynamicProxyIgnoreTypes, it adds
 * GalralinReportingInterceptor through TryAdd.
 */
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.DynamicProxy;

namespace Ixtetor.Galralin.Reporting
{
    public static class GalralinReportingInterceptorRegistrar
    {
        public static void RegisterIfNeeded(IOnServiceRegistredContext context)
        {
            if (ShouldIntercept(context.ImplementationType))
            {
                context.Interceptors.TryAdd<GalralinReportingInterceptor>();
            }
        }

        private static bool ShouldIntercept(System.Type type)
        {
            return !DynamicProxyIgnoreTypes.Contains(type, true) &&
                   GalralinReportProviderHelper.IsReportProvider(type);
        }
    }
}
