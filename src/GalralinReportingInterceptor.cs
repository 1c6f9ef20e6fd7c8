/*
 * Wraps calls on intercepted report providers so that, for the duration of each call, the ambient
 * reporting context reports IsReportProvider as true. The previous flags are restored afterwards.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.DynamicProxy;

namespace Ixtetor.Galralin.Reporting
{
    public class GalralinReportingInterceptor : GalralinInterceptor, ITransientDependency
    {
        private readonly IServiceScopeFactory _serviceScopeFactory;

        public GalralinReportingInterceptor(IServiceScopeFactory serviceScopeFactory)
        {
            _serviceScopeFactory = serviceScopeFactory;
        }

        public override async Task InterceptAsync(IGalralinMethodInvocation invocation)
        {
            // A service scope is created for every call, even when ShouldIntercept declines, and
            // is disposed once the call completes.
            using (var scope = _serviceScopeFactory.CreateScope())
            {
                if (!ShouldIntercept(invocation))
                {
                    await invocation.ProceedAsync();
                    return;
                }

                // The context is transient, but the accessor behind it is the shared AsyncLocal
                // singleton, so the flag is visible to all code awaited within ProceedAsync.
                var context = scope.ServiceProvider.GetRequiredService<IGalralinReportingContext>();
                using (context.SetAsReportProvider())
                {
                    await invocation.ProceedAsync();
                }
            }

        }

        /// <summary>
        /// An overridable filter; by default every invocation is wrapped.
        /// </summary>
        protected virtual bool ShouldIntercept(IGalralinMethodInvocation invocation)
        {
            return true;
        }
    }
}
