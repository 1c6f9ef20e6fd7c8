/*
 * Runs report providers chosen either by output type or by provider type. Output-type calls ask
 * IGalralinReportProviderResolver for a provider type, then read that provider's input and output
 * argument types through GalralinReportProviderHelper.GetArgTypes. Because these types are only
 * known at run time, the generic GetByReportProviderTypeAsync is closed over them by reflection
 * and invoked. The Result of the returned Task is then read back by reflection as an
 * IReportResult. All services come from LazyServiceProvider, so it must be set before any call.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Ixtetor.Galralin;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting.Reports
{
    public partial class GalralinReportProviderManager : IGalralinReportProviderManager, IServiceProviderAccessor, ITransientDependency
    {
        public IGalralinLazyServiceProvider LazyServiceProvider { get; set; }
        
        public IServiceProvider ServiceProvider { get; set; }

        protected IGalralinReportProviderResolver ReportProviderResolver => LazyServiceProvider.GetRequiredService<IGalralinReportProviderResolver>();
        
        protected ILoggerFactory LoggerFactory => LazyServiceProvider.LazyGetRequiredService<ILoggerFactory>();

        protected ILogger Logger => LazyServiceProvider.LazyGetService<ILogger>(
            provider => LoggerFactory?.CreateLogger(GetType().FullName) ?? NullLogger.Instance);

        /// <summary>
        /// Caches the generic definition of GetByReportProviderTypeAsync. The
        /// IsGenericMethodDefinition filter skips the public non-generic overload of the same name,
        /// and the private overload is excluded by BindingFlags.Public.
        /// </summary>
        private static readonly MethodInfo GetByReportProviderTypeMethodInfo =
            typeof(GalralinReportProviderManager)
                .GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .First(m => m.Name == nameof(GetByReportProviderTypeAsync) && m.IsGenericMethodDefinition);

        public virtual async Task<Type> GetInputTypeByOutputTypeAsync(Type outputType)
        {
            var providerType = await ReportProviderResolver.ResolveProviderTypeByOutputTypeAsync(outputType);
            // A null provider type means no provider serves this output type, and it is reported
            // as ReportProviderNotFoundException.
            if (providerType == null) {
                throw new ReportProviderNotFoundException(outputType);
            }

            return GalralinReportProviderHelper.GetArgTypes(providerType).InputType;
        }

        public virtual async Task<IReportResult> GetByOutputTypeAsync(Type outputType, IReportInput input)
        {
            var providerType = await ReportProviderResolver.ResolveProviderTypeByOutputTypeAsync(outputType);
            if (providerType == null) {
                throw new ReportProviderNotFoundException(outputType);
            }

            return await GetByReportProviderTypeAsync(providerType, input);
        }

        /// <summary>
        /// Resolves the provider by the result type, as GetByOutputTypeAsync does.
        /// </summary>
        public virtual async Task<TReportResult> GetAsync<TReportInput, TReportResult>(TReportInput input)
        {
            // An input that does not implement IReportInput throws InvalidCastException here,
            // before any provider lookup takes place.
            return (TReportResult)await GetByOutputTypeAsync(typeof(TReportResult), (IReportInput)input);
        }

        public virtual async Task<IReportResult> GetByReportProviderTypeAsync(Type reportProviderType, IReportInput input)
        {
            var (inputType, outputType) = GalralinReportProviderHelper.GetArgTypes(reportProviderType);

            return await GetByReportProviderTypeAsync(reportProviderType, inputType, outputType, input);
        }

        public virtual async Task<TReportResult> GetByReportProviderTypeAsync<T, TReportInput, TReportResult>(TReportInput input)
            where T : IGalralinReportProvider<TReportInput, TReportResult>
            where TReportInput : IReportInput
            where TReportResult : IReportResult
        {
            var reportProvider = LazyServiceProvider.LazyGetRequiredService<T>();

            // A null input is logged as a warning and yields default instead of calling the
            // provider.
            if (input == null)
            {
                Logger.LogWarning("GetByReportProviderType: NoInput. {reportProviderName}", typeof(T).Name);
                return default;
            }

            return await reportProvider.GetAsync(input);
        }

        private async Task<IReportResult> GetReportResultAsync(Task task, Type outputType)
        {
            return await GetResultAsync(task, outputType) as IReportResult;
        }

        private async Task<IReportResult> GetByReportProviderTypeAsync(Type reportProviderType, Type inputType, Type outputType, IReportInput input)
        {
            // Closes the cached definition over the runtime types. For example, a provider P
            // implementing IGalralinReportProvider<InA, OutB> gives
            // GetByReportProviderTypeAsync<P, InA, OutB>, and types that break the generic
            // constraints make MakeGenericMethod throw ArgumentException. Invoke returns the Task
            // without awaiting it.
            var task = (Task)GetByReportProviderTypeMethodInfo
                .MakeGenericMethod(reportProviderType, inputType, outputType)
                .Invoke(this, new object[] { input });

            return await GetReportResultAsync(task, outputType);
        }

        private static async Task<object> GetResultAsync(Task task, Type resultType)
        {
            // Awaiting first passes provider exceptions on and ensures Result is ready without
            // blocking.
            await task;
            // The runtime task is a Task<TReportResult> that is only known as Task, so Result is
            // found by name on its actual type.
            var resultProperty = task.GetType().GetProperty(
                nameof(Task<object>.Result),
                BindingFlags.Instance | BindingFlags.Public
            );

            Check.NotNull(resultProperty, nameof(resultProperty));
            return resultProperty.GetValue(task);
        }
    }
}
