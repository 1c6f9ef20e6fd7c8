/*
 * Adapters that give report providers a common calling shape. The base class routes the
 * parameterless GetAsync to GetInternalAsync, and Get blocks on GetAsync. The two-parameter
 * adapter forwards to a provider that takes no input. The three-parameter adapter either
 * deserializes a string input or, on the parameterless path, builds a default input. The
 * non-generic base is the type that GalralinReportingCoreModule adds to DynamicProxyIgnoreTypes.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.Threading;

namespace Ixtetor.Galralin.Reporting.Reports
{
    public abstract class GalralinReportProviderAdapterBase
    {
    }

    public abstract class GalralinReportProviderAdapterBase<TReportResult> : GalralinReportProviderAdapterBase, IGalralinReportProvider<TReportResult>
        where TReportResult : IReportResult
    {
        [NotNull]
        protected abstract Task<TReportResult> GetInternalAsync();

        /// <summary>
        /// Blocks the caller on GetAsync through AsyncHelper.RunSync, so overriding GetAsync also
        /// changes what Get returns.
        /// </summary>
        public virtual TReportResult Get()
        {
            return AsyncHelper.RunSync(GetAsync);
        }
        
        public virtual Task<TReportResult> GetAsync()
        {
            return GetInternalAsync();
        }
    }


    public class GalralinReportProviderAdapter<T,TReportResult> :
        GalralinReportProviderAdapterBase<TReportResult> 
        where T : IGalralinReportProvider<TReportResult>
        where TReportResult : IReportResult
    {
        [NotNull]
        protected T ReportProvider { get; }

        public GalralinReportProviderAdapter(T reportProvider)
        {
            ReportProvider = reportProvider;
        }

        protected override Task<TReportResult> GetInternalAsync()
        {
            return ReportProvider.GetAsync();
        }
    }
    
    public abstract class GalralinReportProviderAdapter<T,TReportInput, TReportResult> :
        GalralinReportProviderAdapterBase<
            TReportResult> , IGalralinReportProvider<TReportInput, TReportResult>
        where T : IGalralinReportProvider<TReportInput, TReportResult>
        where TReportInput : IReportInput
        where TReportResult : IReportResult
    {
        [NotNull]
        protected abstract TReportInput DeserializeInput(string input);

        [NotNull]
        protected T ReportProvider { get; }

        public GalralinReportProviderAdapter(T reportProvider)
        {
            ReportProvider = reportProvider;
        }

        /// <summary>
        /// Runs DeserializeInput first, so a parse error surfaces before the provider is called.
        /// </summary>
        public virtual async Task<TReportResult> GetAsync(string input)
        {
            var data = DeserializeInput(input);
            return await ReportProvider.GetAsync(data);
        }
        
        /// <summary>
        /// Get and the parameterless GetAsync end up here. This method builds an input with
        /// CreateInput and passes it through the explicit interface member to the provider.
        /// </summary>
        protected override Task<TReportResult> GetInternalAsync()
        {
            return ((IGalralinReportProvider<TReportInput, TReportResult>)this).GetAsync(CreateInput());
        }

        protected virtual TReportInput CreateInput()
        {
            // Activator.CreateInstance needs TReportInput to have a public parameterless
            // constructor, as ReportInput does; without one, this throws at call time.
            return (TReportInput)Activator.CreateInstance(typeof(TReportInput));
        }

        /// <summary>
        /// Because this member is explicit, it is reached only through the interface, as
        /// GetInternalAsync's cast does. It passes the input straight to the provider.
        /// </summary>
        Task<TReportResult> IGalralinReportProvider<TReportInput, TReportResult>.GetAsync(TReportInput input)
        {
            return ReportProvider.GetAsync(input);
        }
    }
}
