/*
 * Checks how the reporting module wires its services and runs providers, in containers built from
 * two test modules. One module gives only the module's fallback services. In the other, the
 * application supplies its own store and provider resolver. The tests cover which implementations
 * the container returns and which of them are shared instances. They run reports by provider type,
 * by output type and from JSON through a generated adapter. They also check the reporting
 * context's provider flag around a provider call and the static type helpers.
 */
using System;
using System.Threading.Tasks;
using Ixtetor.Galralin.Json;
using Ixtetor.Galralin.Reporting.Reports;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Ixtetor.Galralin.Reporting.Tests
{
    public class ReportProviderTests
    {
        [Fact]
        public void Start_gives_the_module_services_and_keeps_the_application_s_own()
        {
            var services = GalralinApplication.Create<ReportingTestModule>();

            Assert.IsType<GalralinReportManager>(services.GetRequiredService<IGalralinReportManager>());
            var store = Assert.IsType<NullGalralinReportStore>(services.GetRequiredService<IGalralinReportStore>());
            // A second resolve must return the same store instance, so the store is not registered
            // as transient.
            Assert.Same(store, services.GetRequiredService<IGalralinReportStore>());
            Assert.IsType<UpperInvariantGalralinReportNormalizer>(services.GetRequiredService<IGalralinReportNormalizer>());
            Assert.IsType<NoCheckGalralinReportChecker>(services.GetRequiredService<IGalralinReportChecker>());
            var directoryManager = Assert.IsType<DefaultReportDirectoryManager>(services.GetRequiredService<IReportDirectoryManager>());
            Assert.Same(directoryManager, services.GetRequiredService<IReportDirectoryManager>());
            Assert.IsType<GalralinReportingContext>(services.GetRequiredService<IGalralinReportingContext>());
            // The accessor must be the static AsyncLocal-backed instance itself, not a new object,
            // so every consumer reads the same context.
            Assert.Same(GalralinReportingContextAsyncLocal.Instance, services.GetRequiredService<IGalralinReportingContextAccessor>());
            var providerManager = Assert.IsType<GalralinReportProviderManager>(services.GetRequiredService<IGalralinReportProviderManager>());
            // Both provider properties must already be filled when the manager is resolved, set on
            // it after it is created.
            Assert.NotNull(providerManager.LazyServiceProvider);
            Assert.NotNull(providerManager.ServiceProvider);
            Assert.IsType<NullGalralinReportProviderResolver>(services.GetRequiredService<IGalralinReportProviderResolver>());

            // Here the application registers its own store and resolver; the module's fallbacks
            // must not replace them.
            var applicationServices = GalralinApplication.Create<ApplicationServicesTestModule>();
            Assert.IsType<RecordingReportStore>(applicationServices.GetRequiredService<IGalralinReportStore>());
            Assert.IsType<SalesReportProviderResolver>(applicationServices.GetRequiredService<IGalralinReportProviderResolver>());
        }

        [Fact]
        public async Task Runs_a_report_by_provider_type()
        {
            var services = GalralinApplication.Create<ApplicationServicesTestModule>();
            var manager = services.GetRequiredService<IGalralinReportProviderManager>();

            // Passing the provider class runs that provider directly; the input's Year of 2026
            // must come back in the result.
            var result = Assert.IsType<SalesResult>(await manager.GetByReportProviderTypeAsync(typeof(SalesReportProvider), new SalesInput { Year = 2026 }));
            Assert.Equal(2026, result.Year);

            // A null input gives a null result rather than an exception. Exactly one Warning must
            // be logged through the ILogger, which this module resolves to a RecordingLogger.
            Assert.Null(await manager.GetByReportProviderTypeAsync(typeof(SalesReportProvider), null));
            Assert.Equal(new[] { LogLevel.Warning }, ((RecordingLogger)services.GetRequiredService<ILogger>()).Levels);

            // A type that is not a report provider, here the input class, must throw
            // GalralinException.
            await Assert.ThrowsAsync<GalralinException>(() => manager.GetByReportProviderTypeAsync(typeof(SalesInput), new SalesInput()));
        }

        [Fact]
        public async Task Runs_a_report_from_json()
        {
            var services = GalralinApplication.Create<ReportingTestModule>();
            var reportProvider = services.GetRequiredService<SalesReportProvider>();

            dynamic adapter = GalralinReportProviderHelper.CreateAdapterInstance(reportProvider, services.GetRequiredService<IJsonSerializer>());

            // The helper must build an instance of the three-argument JSON adapter, not the
            // provider itself.
            Assert.Equal(typeof(GalralinReportProviderJsonAdapter<,,>), adapter.GetType().GetGenericTypeDefinition());
            // The key "year" must map to Year, so 2025 comes back. With no JSON, GetAsync and the
            // synchronous Get must both give a result whose Year is 0.
            Assert.Equal(2025, ((SalesResult)await adapter.GetAsync("{\"year\":2025}")).Year);
            Assert.Equal(0, ((SalesResult)await adapter.GetAsync()).Year);
            Assert.Equal(0, ((SalesResult)adapter.Get()).Year);
        }

        [Fact]
        public async Task Fallback_resolver_finds_no_provider_by_output_type()
        {
            var manager = GalralinApplication.Create<ReportingTestModule>().GetRequiredService<IGalralinReportProviderManager>();

            // With the fallback resolver, lookup by output type must fail and carry the output
            // type's full name in the exception's Data under "OutputTypeName".
            var exception = await Assert.ThrowsAsync<ReportProviderNotFoundException>(() => manager.GetByOutputTypeAsync(typeof(SalesResult), new SalesInput()));
            Assert.Equal(typeof(SalesResult).FullName, exception.Data["OutputTypeName"]);
            // The input-type lookup and the generic GetAsync must fail the same way, because they
            // too go through the output type.
            await Assert.ThrowsAsync<ReportProviderNotFoundException>(() => manager.GetInputTypeByOutputTypeAsync(typeof(SalesResult)));
            await Assert.ThrowsAsync<ReportProviderNotFoundException>(() => manager.GetAsync<SalesInput, SalesResult>(new SalesInput()));
        }

        [Fact]
        public async Task Application_resolver_runs_a_report_by_output_type()
        {
            var manager = GalralinApplication.Create<ApplicationServicesTestModule>().GetRequiredService<IGalralinReportProviderManager>();

            // The application's resolver must map SalesResult back to SalesInput, and both ways of
            // running by output type must return the input's Year.
            Assert.Equal(typeof(SalesInput), await manager.GetInputTypeByOutputTypeAsync(typeof(SalesResult)));
            Assert.Equal(2024, ((SalesResult)await manager.GetByOutputTypeAsync(typeof(SalesResult), new SalesInput { Year = 2024 })).Year);
            Assert.Equal(2023, (await manager.GetAsync<SalesInput, SalesResult>(new SalesInput { Year = 2023 })).Year);
        }

        [Fact]
        public async Task Provider_calls_are_marked_and_adapters_are_not_proxied()
        {
            var services = GalralinApplication.Create<ReportingTestModule>();
            var context = services.GetRequiredService<IGalralinReportingContext>();

            // The flag must be false before the provider call, true during it (the result records
            // this) and false again afterward, so marking a call as a provider call is undone once
            // the call ends.
            Assert.False(context.IsReportProvider);
            Assert.True((await services.GetRequiredService<SalesReportProvider>().GetAsync(new SalesInput())).WasReportProvider);
            Assert.False(context.IsReportProvider);

            // The adapter must be resolved as its exact class, with no proxy subclass around it.
            Assert.Equal(typeof(SalesReportAdapter), services.GetRequiredService<SalesReportAdapter>().GetType());
        }

        [Fact]
        public void Provider_type_helpers()
        {
            Assert.True(GalralinReportProviderHelper.IsReportProvider<SalesReportProvider>());
            Assert.False(GalralinReportProviderHelper.IsReportProvider(typeof(SalesInput)));
            // GetArgTypes must return the provider's input and output types as a pair, in that
            // order.
            Assert.Equal((typeof(SalesInput), typeof(SalesResult)), GalralinReportProviderHelper.GetArgTypes(typeof(SalesReportProvider)));

            var adapterType = GalralinReportProviderHelper.GetAdapterType<SalesReportProvider, SalesInput, SalesResult>();
            Assert.Equal(typeof(GalralinReportProviderJsonAdapter<SalesReportProvider, SalesInput, SalesResult>), adapterType);
            // The original provider type must be recovered from both the adapter type and the
            // proxy type below. The resolved provider must be a generated subclass, not
            // SalesReportProvider itself.
            Assert.Equal(typeof(SalesReportProvider), GalralinReportProviderHelper.GetOriginalReportProviderType(adapterType));
            var proxyType = GalralinApplication.Create<ReportingTestModule>().GetRequiredService<SalesReportProvider>().GetType();
            Assert.NotEqual(typeof(SalesReportProvider), proxyType);
            Assert.Equal(typeof(SalesReportProvider), GalralinReportProviderHelper.GetOriginalReportProviderType(proxyType));

            // The assembly scan must list the concrete provider. It must leave out the open
            // generic GenericReportProvider<> and InternalReportProvider.
            var reportProviders = GalralinReportProviderHelper.GetReportProviders(typeof(SalesReportProvider).Assembly);
            Assert.Contains(typeof(SalesReportProvider), reportProviders);
            Assert.DoesNotContain(typeof(GenericReportProvider<>), reportProviders);
            Assert.DoesNotContain(typeof(InternalReportProvider), reportProviders);

            // The name must be the assembly-qualified name of the ISalesReportProvider interface,
            // not of the class. InternalReportProvider must have no name.
            Assert.Equal(typeof(ISalesReportProvider).AssemblyQualifiedName, GalralinReportProviderHelper.GetName(typeof(SalesReportProvider)));
            Assert.Null(GalralinReportProviderHelper.GetName(typeof(InternalReportProvider)));
        }
    }
}
