// A stand-in for the Ixtetor.Galralin framework, which is not to be had: interceptors, run through
// Castle DynamicProxy class proxies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Castle.DynamicProxy;

namespace Ixtetor.Galralin.DynamicProxy
{
    public abstract class GalralinInterceptor
    {
        public abstract Task InterceptAsync(IGalralinMethodInvocation invocation);
    }

    public interface IGalralinMethodInvocation
    {
        Task ProceedAsync();
    }

    public static class DynamicProxyIgnoreTypes
    {
        private static readonly HashSet<Type> IgnoredTypes = new HashSet<Type>();

        public static void Add<T>()
        {
            lock (IgnoredTypes)
            {
                IgnoredTypes.Add(typeof(T));
            }
        }

        public static bool Contains(Type type, bool includeDerivedTypes = true)
        {
            lock (IgnoredTypes)
            {
                return includeDerivedTypes
                    ? IgnoredTypes.Any(ignoredType => ignoredType.IsAssignableFrom(type))
                    : IgnoredTypes.Contains(type);
            }
        }
    }

    /// <summary>
    /// Runs a Castle call through a GalralinInterceptor; a task-returning call completes only after
    /// the interceptor has, with the real result.
    /// </summary>
    internal class CastleGalralinInterceptorAdapter : IInterceptor
    {
        private static readonly MethodInfo WaitForResultMethod = typeof(CastleGalralinInterceptorAdapter)
            .GetMethod(nameof(WaitForResultAsync), BindingFlags.NonPublic | BindingFlags.Static);

        private readonly GalralinInterceptor _interceptor;

        public CastleGalralinInterceptorAdapter(GalralinInterceptor interceptor)
        {
            _interceptor = interceptor;
        }

        public void Intercept(IInvocation invocation)
        {
            var methodInvocation = new CastleGalralinMethodInvocation(invocation);
            var interception = _interceptor.InterceptAsync(methodInvocation);
            var returnType = invocation.Method.ReturnType;

            if (returnType == typeof(Task))
            {
                invocation.ReturnValue = interception;
            }
            else if (returnType.IsGenericType && returnType.GetGenericTypeDefinition() == typeof(Task<>))
            {
                invocation.ReturnValue = WaitForResultMethod
                    .MakeGenericMethod(returnType.GetGenericArguments()[0])
                    .Invoke(null, new object[] { interception, methodInvocation });
            }
            else
            {
                interception.GetAwaiter().GetResult();
                invocation.ReturnValue = methodInvocation.ReturnValue;
            }
        }

        private static async Task<T> WaitForResultAsync<T>(Task interception, CastleGalralinMethodInvocation methodInvocation)
        {
            await interception;
            return await (Task<T>)methodInvocation.ReturnValue;
        }
    }

    internal class CastleGalralinMethodInvocation : IGalralinMethodInvocation
    {
        private readonly IInvocation _invocation;

        // Captured at once, so that proceeding after an await still reaches the target.
        private readonly IInvocationProceedInfo _proceedInfo;

        public object ReturnValue { get; private set; }

        public CastleGalralinMethodInvocation(IInvocation invocation)
        {
            _invocation = invocation;
            _proceedInfo = invocation.CaptureProceedInfo();
        }

        public Task ProceedAsync()
        {
            _proceedInfo.Invoke();
            ReturnValue = _invocation.ReturnValue;
            return ReturnValue as Task ?? Task.CompletedTask;
        }
    }
}
