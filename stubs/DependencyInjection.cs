// A stand-in for the Ixtetor.Galralin framework, which is not to be had: the container's markers,
// the lazy service provider and the registration hook, over Microsoft.Extensions.DependencyInjection.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Ixtetor.Galralin.Collections;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.DynamicProxy;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.DependencyInjection
{
    public interface ITransientDependency
    {
    }

    public interface ISingletonDependency
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DependencyAttribute : Attribute
    {
        /// <summary>
        /// Adds a service only where none is registered for it yet.
        /// </summary>
        public bool TryRegister { get; set; }
    }

    public interface IServiceProviderAccessor
    {
        IServiceProvider ServiceProvider { get; }
    }

    public interface IGalralinLazyServiceProvider : IServiceProvider
    {
        T LazyGetRequiredService<T>();

        /// <summary>
        /// The registered service, else the factory's value; either is kept once resolved.
        /// </summary>
        T LazyGetService<T>(Func<IServiceProvider, object> factory);
    }

    public class GalralinLazyServiceProvider : IGalralinLazyServiceProvider
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ConcurrentDictionary<Type, object> _resolvedServices = new ConcurrentDictionary<Type, object>();

        public GalralinLazyServiceProvider(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public T LazyGetRequiredService<T>()
        {
            return (T)_resolvedServices.GetOrAdd(typeof(T), type => _serviceProvider.GetRequiredService(type));
        }

        public T LazyGetService<T>(Func<IServiceProvider, object> factory)
        {
            return (T)_resolvedServices.GetOrAdd(typeof(T), type => _serviceProvider.GetService(type) ?? factory(_serviceProvider));
        }

        public object GetService(Type serviceType)
        {
            return _serviceProvider.GetService(serviceType);
        }
    }

    public interface IOnServiceRegistredContext
    {
        Type ImplementationType { get; }

        TypeList<GalralinInterceptor> Interceptors { get; }
    }

    public class OnServiceRegistredContext : IOnServiceRegistredContext
    {
        public Type ImplementationType { get; }

        public TypeList<GalralinInterceptor> Interceptors { get; } = new TypeList<GalralinInterceptor>();

        public OnServiceRegistredContext(Type implementationType)
        {
            ImplementationType = implementationType;
        }
    }
}

namespace Ixtetor.Galralin.Collections
{
    public class TypeList<TBaseType> : List<Type>
    {
        /// <summary>
        /// Adds the type once.
        /// </summary>
        public void TryAdd<T>()
            where T : TBaseType
        {
            if (!Contains(typeof(T)))
            {
                Add(typeof(T));
            }
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class GalralinServiceCollectionRegistrationExtensions
    {
        private static readonly ConditionalWeakTable<IServiceCollection, List<Action<IOnServiceRegistredContext>>> RegistrationActions =
            new ConditionalWeakTable<IServiceCollection, List<Action<IOnServiceRegistredContext>>>();

        /// <summary>
        /// The callback is called for each class that the application start registers.
        /// </summary>
        public static void OnRegistered(this IServiceCollection services, Action<IOnServiceRegistredContext> registrationAction)
        {
            GetRegistrationActions(services).Add(registrationAction);
        }

        internal static List<Action<IOnServiceRegistredContext>> GetRegistrationActions(this IServiceCollection services)
        {
            return RegistrationActions.GetValue(services, _ => new List<Action<IOnServiceRegistredContext>>());
        }
    }
}
