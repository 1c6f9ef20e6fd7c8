/*
 * Reflection helpers that recognise report provider types and wrap them for string input.
 * GetArgTypes pulls the input and output types from the provider interface. GetAdapterType closes
 * GalralinReportProviderJsonAdapter over the provider, input and output types.
 * CreateAdapterInstance chains these two to build an adapter around a live provider.
 * GetOriginalReportProviderType walks back from a proxy or adapter to the provider type, and
 * GetName finds the interface that names a provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Serialization;
using JetBrains.Annotations;
using Ixtetor.Galralin.Collections;
using Ixtetor.Galralin.Json;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.Reflection;
using Ixtetor.Galralin.Reporting.Reports;

namespace Ixtetor.Galralin.Reporting
{
    public static class GalralinReportProviderHelper
    {
        public static bool IsReportProvider<T>()
        {
            return IsReportProvider(typeof(T));
        }

        /// <summary>
        /// True for any type that implements the open generic IGalralinReportProvider&lt;,&gt;.
        /// </summary>
        public static bool IsReportProvider(Type type)
        {
            return ReflectionHelper.IsAssignableToGenericType(type, typeof(IGalralinReportProvider<,>));
        }

        public static Type GetAdapterType<TReportProviderType, TInputType, TOutputType>()
        {
            return GetAdapterType(typeof(TReportProviderType), typeof(TInputType), typeof(TOutputType));
        }
        
        /// <summary>
        /// For example, a provider SalesReport implementing IGalralinReportProvider&lt;SalesInput,
        /// SalesResult&gt; yields GalralinReportProviderJsonAdapter&lt;SalesReport, SalesInput,
        /// SalesResult&gt;. MakeGenericType throws if the arguments break the adapter's
        /// constraints.
        /// </summary>
        public static Type GetAdapterType([NotNull] Type reportProviderType, [NotNull] Type inputType, [NotNull] Type outputType)
        {
            return typeof(GalralinReportProviderJsonAdapter<,,>)
                .MakeGenericType(reportProviderType, inputType, outputType);
        }


        public static object CreateAdapterInstance([NotNull] object reportProvider,
            [NotNull] IJsonSerializer jsonSerializer)
        {
            Check.NotNull(reportProvider, nameof(reportProvider));
            Check.NotNull(jsonSerializer, nameof(jsonSerializer));

            // Uses the runtime type, so a proxy's type is what gets inspected and closed into the
            // adapter.
            var reportProviderType = reportProvider.GetType();

            var (inputType, outputType) = GetArgTypes(reportProviderType);

            var adapterType = GetAdapterType(reportProviderType, inputType, outputType);

            // The arguments must match the (provider, serializer) constructor that
            // GalralinReportProviderJsonAdapter declares.
            return Activator.CreateInstance(adapterType,reportProvider, jsonSerializer);

        }

        /// <summary>
        /// Returns the first IGalralinReportProvider&lt;,&gt; found; the order of GetInterfaces is not
        /// fixed.
        /// </summary>
        public static (Type InputType, Type OutputType) GetArgTypes(Type reportType)
        {
            foreach (var interfaceType in reportType.GetInterfaces())
            {
                if (interfaceType.IsGenericType)
                {
                    if (interfaceType.GetGenericTypeDefinition() == typeof(IGalralinReportProvider<,>))
                    {
                        var types = interfaceType.GetGenericArguments();
                        if (types.Length == 2)
                        {
                            return (types[0], types[1]);
                        }
                    }
                }
            }

            // Reached when no implemented interface is the two-argument provider interface. The
            // message includes both assembly-qualified names.
            throw new GalralinException("Could not find type of the report args. Ensure that given type implements the " + typeof(IGalralinReportProvider<,>).AssemblyQualifiedName + " interface. Given report type: " + reportType.AssemblyQualifiedName);
        }

        public static Type GetOriginalReportProviderType(Type reportProviderType)
        {
            // A Castle proxy type derives from the proxied class, so its base type is the real
            // implementation.
            if (reportProviderType.Namespace == "Castle.Proxies")
            {
                reportProviderType = reportProviderType.BaseType;
            }

            // For an adapter, the first generic argument is the wrapped provider type. For
            // example, GalralinReportProviderJsonAdapter<SalesReport, SalesInput, SalesResult>
            // gives SalesReport.
            if (ReflectionHelper.IsAssignableToGenericType(reportProviderType, typeof(GalralinReportProviderAdapter<,,>)))
            {
                return reportProviderType.GetGenericArguments()[0];
            }

            return reportProviderType;
        }

        public static IEnumerable<Type> GetReportProviders(Assembly assembly)
        {
            // Only public, non-generic types that pass IsReportProvider are returned.
            return assembly
                .GetTypes()
                .Where(x => x.IsPublic && !x.IsGenericType)
                .Where(IsReportProvider);
        }

        /// <summary>
        /// Returns the assembly-qualified name of the first non-generic interface that itself
        /// extends a provider interface, searching interfaces recursively; returns null when none
        /// qualifies. For example, SalesReport : ISalesReport, where ISalesReport :
        /// IGalralinReportProvider&lt;SalesInput, SalesResult&gt;, yields ISalesReport's name. When
        /// several interfaces qualify, the order of GetInterfaces decides which one wins.
        /// </summary>
        public static string GetName(Type reportProviderType)
        {
            if (reportProviderType.IsInterface && !reportProviderType.IsGenericType)
            {
                if (reportProviderType.GetInterfaces().Any(x => IsReportProvider(x)))
                {
                    return reportProviderType.AssemblyQualifiedName;
                }
            }

            // On an interface, GetInterfaces lists its inherited interfaces, so the recursion
            // stops at interfaces that have no further bases.
            foreach (var interfaceType in reportProviderType.GetInterfaces())
            {
                var name = GetName(interfaceType);
                if (name != null)
                {
                    return name;
                }
            }

            return null;
        }
    }
}
