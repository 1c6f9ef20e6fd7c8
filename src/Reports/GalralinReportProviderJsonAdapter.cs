/*
 * The concrete three-parameter adapter, which reads its input from JSON through the injected
 * IJsonSerializer. GalralinReportProviderHelper.CreateAdapterInstance builds it by reflection from
 * a provider and a serializer, and relies on this constructor's parameter order.
 */
using JetBrains.Annotations;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.Json;

namespace Ixtetor.Galralin.Reporting.Reports
{
    public class GalralinReportProviderJsonAdapter<T,TReportInput, TReportResult> :
        GalralinReportProviderAdapter<T,TReportInput, TReportResult> 
        where T : IGalralinReportProvider<TReportInput, TReportResult>
        where TReportInput : IReportInput
        where TReportResult : IReportResult
    {
        [NotNull]
        protected IJsonSerializer JsonSerializer { get; }

        public GalralinReportProviderJsonAdapter(T reportProvider, IJsonSerializer jsonSerializer) 
            : base(reportProvider)
        {
            JsonSerializer = jsonSerializer;
        }

        protected override TReportInput DeserializeInput(string input)
        {
            return JsonSerializer.Deserialize<TReportInput>(input, true);
        }
    }
}
