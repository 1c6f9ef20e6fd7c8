/*
 * Runs one report from start to end. It builds the container from the example module, resolves the
 * amounts provider, and wraps that provider in a JSON adapter made by the report provider helper.
 * It then feeds the adapter the first command-line argument as JSON, or an empty object when there
 * is none, and prints the result as camel-case JSON. The provider sums and counts the amounts. It
 * also records in the result's extra properties whether the reporting context marked the call as a
 * report provider call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ixtetor.Galralin;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.Json;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.Reporting;
using Ixtetor.Galralin.Reporting.Reports;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.Reporting.Example
{
    /// <summary>
    /// DependsOn makes the application start configure the reporting core module ahead of this one,
    /// so the reporting services this program resolves are in the container.
    /// </summary>
    [DependsOn(typeof(GalralinReportingCoreModule))]
    public class ExampleModule : GalralinModule
    {
    }

    public class AmountsInput : ReportInput
    {
        /// <summary>
        /// Starts as an empty list, so input JSON without an amounts entry gives a total of 0, a
        /// count of 0 and an empty result.
        /// </summary>
        public List<decimal> Amounts { get; set; } = new List<decimal>();
    }

    public class AmountsResult : ReportResult
    {
        public decimal Total { get; set; }

        public int Count { get; set; }
    }

    /// <summary>
    /// Totals and counts the amounts it is given.
    /// </summary>
    public class AmountsReportProvider : IGalralinReportProvider<AmountsInput, AmountsResult>, ITransientDependency
    {
        private readonly IGalralinReportingContext _reportingContext;

        public AmountsReportProvider(IGalralinReportingContext reportingContext)
        {
            _reportingContext = reportingContext;
        }

        /// <summary>
        /// Example: amounts [2.5, 1.5] give Total 4.0, Count 2 and IsEmpty false; an empty list
        /// gives Total 0, Count 0 and IsEmpty true.
        /// </summary>
        public virtual Task<AmountsResult> GetAsync(AmountsInput input)
        {
            var result = new AmountsResult
            {
                Total = input.Amounts.Sum(),
                Count = input.Amounts.Count,
                IsEmpty = input.Amounts.Count == 0
            };
            // Reads the context flag while the call is running, so the printed JSON shows whether
            // this call ran marked as a report provider call.
            result.ExtraProperties["IsReportProvider"] = _reportingContext.IsReportProvider;
            return Task.FromResult(result);
        }
    }

    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var serviceProvider = GalralinApplication.Create<ExampleModule>();
            var reportProvider = serviceProvider.GetRequiredService<AmountsReportProvider>();
            // The adapter is dynamic because its generic type is built at run time from the
            // provider's type, so the GetAsync call below is bound at run time.
            dynamic adapter = GalralinReportProviderHelper.CreateAdapterInstance(reportProvider, serviceProvider.GetRequiredService<IJsonSerializer>());

            object result = await adapter.GetAsync(args.Length > 0 ? args[0] : "{}");
            // Serializes by the result's runtime type, so Total and Count are written along with
            // the base result's properties.
            Console.WriteLine(JsonSerializer.Serialize(result, result.GetType(), new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase }));
        }
    }
}
