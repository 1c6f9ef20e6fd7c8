// A stand-in for the Ixtetor.Galralin framework, which is not to be had: modules and the host's
// application start, which registers each module's classes and builds the container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.DynamicProxy;
using Ixtetor.Galralin.Modularity;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Ixtetor.Galralin.Modularity
{
    public abstract class GalralinModule
    {
        public virtual void PreConfigureServices(ServiceConfigurationContext context)
        {
        }

        public virtual void ConfigureServices(ServiceConfigurationContext context)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DependsOnAttribute : Attribute
    {
        public Type[] DependedTypes { get; }

        public DependsOnAttribute(params Type[] dependedTypes)
        {
            DependedTypes = dependedTypes;
        }
    }

    public class ServiceConfigurationContext
    {
        public IServiceCollection Services { get; }

        public ServiceConfigurationContext(IServiceCollection services)
        {
            Services = services;
        }
    }
}

namespace Ixtetor.Galralin
{
    public static class GalralinApplication
    {
        private static readonly ProxyGenerator ProxyGenerator = new ProxyGenerator();

        /// <summary>
        /// Configures the startup module and all it depends on, dependencies first, and gives the
        /// built container.
        /// </summary>
        public static IServiceProvider Create<TStartupModule>()
            where TStartupModule : GalralinModule
        {
            var moduleTypes = new List<Type>();
            AddModuleType(typeof(TStartupModule), moduleTypes);
            var modules = moduleTypes.Select(type => (GalralinModule)Activator.CreateInstance(type)).ToList();

            var services = new ServiceCollection();
            services.AddLogging();
            var context = new ServiceConfigurationContext(services);

            foreach (var module in modules)
            {
                module.PreConfigureServices(context);
            }

            var registeredAssemblies = new HashSet<Assembly>();
            foreach (var module in modules)
            {
                if (registeredAssemblies.Add(module.GetType().Assembly))
                {
                    RegisterAssembly(services, module.GetType().Assembly);
                }

                module.ConfigureServices(context);
            }

            return services.BuildServiceProvider();
        }

        private static void AddModuleType(Type moduleType, List<Type> moduleTypes)
        {
            if (moduleTypes.Contains(moduleType))
            {
                return;
            }

            foreach (var dependsOn in moduleType.GetCustomAttributes<DependsOnAttribute>())
            {
                foreach (var dependedType in dependsOn.DependedTypes)
                {
                    AddModuleType(dependedType, moduleTypes);
                }
            }

            moduleTypes.Add(moduleType);
        }

        private static void RegisterAssembly(IServiceCollection services, Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(type => type.IsClass && !type.IsAbstract && !type.IsGenericType))
            {
                if (typeof(ISingletonDependency).IsAssignableFrom(type))
                {
                    RegisterType(services, type, ServiceLifetime.Singleton);
                }
                else if (typeof(ITransientDependency).IsAssignableFrom(type))
                {
                    RegisterType(services, type, ServiceLifetime.Transient);
                }
            }
        }

        /// <summary>
        /// Registers the class as itself and as each of its interfaces beside the lifetime markers;
        /// the interfaces resolve to the class's own registration.
        /// </summary>
        private static void RegisterType(IServiceCollection services, Type type, ServiceLifetime lifetime)
        {
            var registredContext = new OnServiceRegistredContext(type);
            foreach (var registrationAction in services.GetRegistrationActions())
            {
                registrationAction(registredContext);
            }

            var interceptorTypes = registredContext.Interceptors.ToArray();
            var tryRegister = type.GetCustomAttribute<DependencyAttribute>()?.TryRegister ?? false;
            var descriptors = type.GetInterfaces()
                .Where(serviceType => serviceType != typeof(ITransientDependency) && serviceType != typeof(ISingletonDependency))
                .Select(serviceType => ServiceDescriptor.Describe(serviceType, provider => provider.GetRequiredService(type), lifetime))
                .Prepend(ServiceDescriptor.Describe(type, provider => CreateInstance(provider, type, interceptorTypes), lifetime));

            foreach (var descriptor in descriptors)
            {
                if (tryRegister)
                {
                    services.TryAdd(descriptor);
                }
                else
                {
                    services.Add(descriptor);
                }
            }
        }

        private static object CreateInstance(IServiceProvider serviceProvider, Type type, Type[] interceptorTypes)
        {
            object instance;
            if (interceptorTypes.Length == 0)
            {
                instance = ActivatorUtilities.CreateInstance(serviceProvider, type);
            }
            else
            {
                var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
                var arguments = constructor.GetParameters()
                    .Select(parameter => serviceProvider.GetRequiredService(parameter.ParameterType))
                    .ToArray();
                var interceptors = interceptorTypes
                    .Select(interceptorType => (IInterceptor)new CastleGalralinInterceptorAdapter((GalralinInterceptor)serviceProvider.GetRequiredService(interceptorType)))
                    .ToArray();
                instance = ProxyGenerator.CreateClassProxy(type, arguments, interceptors);
            }

            foreach (var property in type.GetProperties().Where(property => property.GetSetMethod() != null))
            {
                if (property.PropertyType == typeof(IGalralinLazyServiceProvider))
                {
                    property.SetValue(instance, new GalralinLazyServiceProvider(serviceProvider));
                }
                else if (property.PropertyType == typeof(IServiceProvider))
                {
                    property.SetValue(instance, serviceProvider);
                }
            }

            return instance;
        }
    }
}
