/*
 * Test fixtures for the reporting module. A two-module chain pulls in the reporting core and then
 * registers the application's own report store, provider resolver and logger. A sales provider
 * echoes the input year and what the reporting context says about being a report provider, and a
 * JSON adapter wraps that provider. The resolver maps SalesResult to the sales provider and every
 * other type to null. The store and logger record what they receive so tests can inspect the calls
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.Json;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.Reporting.Reports;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Ixtetor.Galralin.Reporting.Tests
{
    /// <summary>
    /// Adds no services of its own; it carries the dependency on the core reporting module so that
    /// modules depending on it bring the core in too.
    /// </summary>
    [DependsOn(typeof(GalralinReportingCoreModule))]
    public class ReportingTestModule : GalralinModule
    {
    }

    /// <summary>
    /// An application that hands in its own store, resolver and logger.
    /// </summary>
    [DependsOn(typeof(ReportingTestModule))]
    public class ApplicationServicesTestModule : GalralinModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // Each of these three is a singleton, so every resolution from one container gets the
            // same recording instance, and a test can read Names, LastStream or Levels after the
            // code under test has run.
            context.Services.AddSingleton<IGalralinReportStore, RecordingReportStore>();
            context.Services.AddSingleton<IGalralinReportProviderResolver, SalesReportProviderResolver>();
            // Only the non-generic ILogger is registered here; requests for ILogger<T> are not
            // affected by this line.
            context.Services.AddSingleton<ILogger, RecordingLogger>();
        }
    }

    public class SalesInput : ReportInput
    {
        public int Year { get; set; }
    }

    public class SalesResult : ReportResult
    {
        public int Year { get; set; }

        public bool WasReportProvider { get; set; }
    }

    public interface ISalesReportProvider : IGalralinReportProvider<SalesInput, SalesResult>
    {
    }

    public class SalesReportProvider : ISalesReportProvider, ITransientDependency
    {
        private readonly IGalralinReportingContext _reportingContext;

        public SalesReportProvider(IGalralinReportingContext reportingContext)
        {
            _reportingContext = reportingContext;
        }

        public virtual Task<SalesResult> GetAsync(SalesInput input)
        {
            // IsReportProvider is read when GetAsync runs, so the result shows what the context
            // reported during that call, not at construction.
            return Task.FromResult(new SalesResult { Year = input.Year, WasReportProvider = _reportingContext.IsReportProvider });
        }
    }

    /// <summary>
    /// Takes the concrete SalesReportProvider rather than ISalesReportProvider, so the container
    /// must be able to resolve the class itself.
    /// </summary>
    public class SalesReportAdapter : GalralinReportProviderJsonAdapter<SalesReportProvider, SalesInput, SalesResult>, ITransientDependency
    {
        public SalesReportAdapter(SalesReportProvider reportProvider, IJsonSerializer jsonSerializer)
            : base(reportProvider, jsonSerializer)
        {
        }
    }

    /// <summary>
    /// Open generic over any IReportInput; it always returns an empty SalesResult whatever the
    /// input.
    /// </summary>
    public class GenericReportProvider<TReportInput> : IGalralinReportProvider<TReportInput, SalesResult>
        where TReportInput : IReportInput
    {
        public Task<SalesResult> GetAsync(TReportInput input) => Task.FromResult(new SalesResult());
    }

    /// <summary>
    /// Not public, unlike the other providers; it returns an empty SalesResult.
    /// </summary>
    internal class InternalReportProvider : IGalralinReportProvider<SalesInput, SalesResult>
    {
        public Task<SalesResult> GetAsync(SalesInput input) => Task.FromResult(new SalesResult());
    }

    public class SalesReportProviderResolver : IGalralinReportProviderResolver
    {
        public Task<Type> ResolveProviderTypeByOutputTypeAsync(Type outputType)
        {
            // The check is exact type equality: typeof(SalesResult) yields
            // typeof(SalesReportProvider), while typeof(ReportResult) or any subclass of
            // SalesResult yields null.
            return Task.FromResult(outputType == typeof(SalesResult) ? typeof(SalesReportProvider) : null);
        }
    }

    /// <summary>
    /// Records the names it is given; its answers echo the arguments.
    /// </summary>
    public class RecordingReportStore : IGalralinReportStore
    {
        /// <summary>
        /// Normalized names from FindAsync, GetAsync, InsertAsync and UpdateAsync, kept in call
        /// order with duplicates.
        /// </summary>
        public List<string> Names { get; } = new List<string>();

        /// <summary>
        /// Set only by GetAsync, which replaces it on each call with a new three-byte stream and
        /// returns that same instance.
        /// </summary>
        public MemoryStream LastStream { get; private set; }

        public Task<GalralinReportInfo> FindAsync(string normalizedName, CancellationToken cancellationToken = default)
        {
            Names.Add(normalizedName);
            return Task.FromResult(new GalralinReportInfo(normalizedName));
        }

        public Task<string[]> GetPermissionsAsync(string reportProviderTypeName, CancellationToken cancellationToken = default)
        {
            // Echoes the type name back as the single permission.
            return Task.FromResult(new[] { reportProviderTypeName });
        }

        public Task<IReadOnlyList<GalralinReportGroup>> GetGroupsAsync(bool includeEmpty = false, CancellationToken cancellationToken = default)
        {
            // The group name is the flag as text, "True" or "False".
            return Task.FromResult<IReadOnlyList<GalralinReportGroup>>(new[] { new GalralinReportGroup(includeEmpty.ToString()) });
        }

        public Task<(IReadOnlyList<GalralinReportInfo> Reports, long TotalCount)> GetListAsync(int? skipCount = null, int? maxResultCount = null, bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            // TotalCount is skip plus max, so 10 and 20 give 30. Both arguments must have values,
            // since .Value throws InvalidOperationException on null.
            return Task.FromResult<(IReadOnlyList<GalralinReportInfo>, long)>((new GalralinReportInfo[0], skipCount.Value + maxResultCount.Value));
        }

        public Task<(GalralinReportInfo Report, Stream Stream)> GetAsync(string normalizedName, CancellationToken cancellationToken = default)
        {
            Names.Add(normalizedName);
            LastStream = new MemoryStream(new byte[] { 1, 2, 3 });
            return Task.FromResult<(GalralinReportInfo, Stream)>((new GalralinReportInfo(normalizedName), LastStream));
        }

        /// <summary>
        /// Only the normalized name is recorded; the stream and the other arguments are ignored.
        /// </summary>
        public Task InsertAsync(string name, string reportProviderTypeName, string inputTypeName, string outputTypeName, string normalizedName, Stream stream, CancellationToken cancellationToken = default)
        {
            Names.Add(normalizedName);
            return Task.CompletedTask;
        }

        public Task UpdateAsync(string name, string reportProviderTypeName, string inputTypeName, string outputTypeName, string normalizedName, Stream stream, CancellationToken cancellationToken = default)
        {
            Names.Add(normalizedName);
            return Task.CompletedTask;
        }
    }

    public class RecordingLogger : ILogger
    {
        public List<LogLevel> Levels { get; } = new List<LogLevel>();

        /// <summary>
        /// Returns no scope object.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state) => null;

        /// <summary>
        /// Every level counts as enabled, so every Log call reaches Levels.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // Only the level is kept; the message, state and exception are dropped.
            Levels.Add(logLevel);
        }
    }
}
