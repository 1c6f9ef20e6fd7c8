/*
 * Exercises the report manager against a recording store and against the fallback store. It also
 * covers the display name, icon, group, JSON and cache-key rules of report definitions, the
 * nesting of reporting-context scopes, the report directory manager and the connection-string name
 * helper. Each test builds its own container from a test module, so the stores and contexts of one
 * test are not seen by another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ixtetor.Galralin.Localization;
using Ixtetor.Galralin.Reporting.Data;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Ixtetor.Galralin.Reporting.Tests
{
    public class ReportTests
    {
        [Fact]
        public async Task Report_manager_hands_the_store_normalized_names()
        {
            var services = GalralinApplication.Create<ApplicationServicesTestModule>();
            var manager = services.GetRequiredService<IGalralinReportManager>();
            var report = new GalralinReportInfo("Sales", "Provider", "Input", "Output");

            // Four store calls in order: find, insert, update and read bytes. Both "Sales" and
            // "sales" must reach the store as "SALES", so the manager normalizes the name to upper
            // case before each call.
            await manager.FindAsync("Sales");
            await manager.InsertAsync(report, Stream.Null);
            await manager.UpdateAsync(report, Stream.Null);
            var (found, bytes) = await manager.GetAllBytesAsync("sales");

            var store = (RecordingReportStore)services.GetRequiredService<IGalralinReportStore>();
            Assert.Equal(new[] { "SALES", "SALES", "SALES", "SALES" }, store.Names);
            // The found report and the bytes {1, 2, 3} are what the recording store returns for
            // "SALES".
            Assert.Equal("SALES", found.Name);
            Assert.Equal(new byte[] { 1, 2, 3 }, bytes);
            // The last stream the store received must no longer be readable once the update
            // returns.
            Assert.False(store.LastStream.CanRead);
            // The permission names, the single group named "True" for the argument true, and the
            // total count of 5 for the arguments (2, 3) are the recording store's answers as the
            // manager passes them on.
            Assert.Equal(new[] { "Provider" }, await manager.GetPermissionsAsync("Provider"));
            Assert.Equal("True", Assert.Single(manager.GetGroups(true)).Name);
            Assert.Equal(5, (await manager.GetListAsync(2, 3)).TotalCount);
        }

        [Fact]
        public async Task Fallback_store_finds_nothing_and_keeps_nothing()
        {
            var manager = GalralinApplication.Create<ReportingTestModule>().GetRequiredService<IGalralinReportManager>();
            var report = new GalralinReportInfo("Sales", "Provider", "Input", "Output");

            // The fallback store must accept inserts and updates without error but keep nothing. A
            // later find therefore gives null, the byte read gives (null, null), and the list is
            // empty with a count of 0.
            await manager.InsertAsync(report, Stream.Null);
            await manager.UpdateAsync(report, Stream.Null);
            Assert.Null(await manager.FindAsync("Sales"));
            Assert.Equal((null, null), await manager.GetAllBytesAsync("Sales"));
            Assert.Empty(manager.GetGroups());
            var (reports, totalCount) = await manager.GetListAsync();
            Assert.Empty(reports);
            Assert.Equal(0, totalCount);
        }

        [Fact]
        public void Display_names_follow_the_display_name_and_resource()
        {
            var report = new GalralinReportInfo("Sales") { DisplayName = "Monthly sales", LocalizationResourceName = "Reports" };
            // With both a display name and a resource, the result is a LocalizableString named
            // "Monthly sales" in resource "Reports".
            var localized = Assert.IsType<LocalizableString>(report.GetDisplayName());
            Assert.Equal(("Monthly sales", "Reports"), (localized.Name, localized.ResourceName));

            report.DisplayName = null;
            // With no display name but a resource, the localizable name falls back to "Report:"
            // plus the report's name.
            Assert.Equal("Report:Sales", Assert.IsType<LocalizableString>(report.GetDisplayName()).Name);

            report.DisplayName = "Monthly sales";
            report.LocalizationResourceName = null;
            // With no resource, the result is a FixedLocalizableString holding the report's Name
            // "Sales", not the display name "Monthly sales".
            Assert.Equal("Sales", Assert.IsType<FixedLocalizableString>(report.GetDisplayName()).Value);

            // Groups follow the same two rules: "Report:General" with a resource, and the plain
            // name "General" without one.
            var group = new GalralinReportGroup("General") { DisplayName = null, LocalizationResourceName = "Reports" };
            Assert.Equal("Report:General", Assert.IsType<LocalizableString>(group.GetDisplayName()).Name);
            group.LocalizationResourceName = null;
            Assert.Equal("General", Assert.IsType<FixedLocalizableString>(group.GetDisplayName()).Value);
        }

        [Fact]
        public void Icons_groups_json_and_cache_keys()
        {
            // With no icon the default is "th". An icon of "fa-chart" gives "chart", because the
            // "fa-" prefix is removed. A group without an icon gives null.
            Assert.Equal("th", new GalralinReportInfo("Sales").GetIconOrDefault());
            Assert.Equal("chart", new GalralinReportInfo("Sales") { Icon = "fa-chart" }.GetIconOrDefault());
            Assert.Null(new GalralinReportGroup("General").GetIconOrNull());

            // The six arguments set the name, provider, input and output type names, normalized
            // name and default report name. AddReport returns the group itself, so calls can be
            // chained.
            var report = new GalralinReportInfo("Sales", "Provider", "Input", "Output", "SALES", "Default");
            var group = new GalralinReportGroup("General");
            Assert.Same(group, group.AddReport(report));
            Assert.Same(report, Assert.Single(group.Reports));

            // A System.Text.Json round trip must keep the names. The cache key is "n:" followed by
            // the normalized name, so "SALES" gives "n:SALES".
            var copy = JsonSerializer.Deserialize<GalralinReportInfo>(JsonSerializer.Serialize(report));
            Assert.Equal(("Sales", "Provider", "SALES", "Default"), (copy.Name, copy.ReportProviderTypeName, copy.NormalizedName, copy.DefaultReportName));
            Assert.Equal("n:SALES", GalralinReportInfoCacheItem.CalculateCacheKey(copy.NormalizedName));
        }

        [Fact]
        public void Context_scopes_change_one_flag_and_unwind_in_order()
        {
            var context = GalralinApplication.Create<ReportingTestModule>().GetRequiredService<IGalralinReportingContext>();
            // Tuples read as (designer, viewer, initial load, report provider); a fresh context
            // has all four false.
            Assert.Equal((false, false, false, false), Flags(context));

            // Each scope changes only its own flag, and disposing it restores the values it
            // replaced. Leaving the provider scope turns off only the provider flag: (true, true,
            // true, false).
            using (context.SetAsDesigner())
            {
                using (context.SetAsViewer())
                {
                    using (context.StartInitialLoad())
                    {
                        using (context.SetAsReportProvider())
                        {
                            Assert.Equal((true, true, true, true), Flags(context));
                        }

                        Assert.Equal((true, true, true, false), Flags(context));
                    }

                    // SetAsDesigner(false) turns the designer flag off inside the viewer scope;
                    // the initial-load flag is already back to false. Leaving restores (true,
                    // true, false, false).
                    using (context.SetAsDesigner(false))
                    {
                        Assert.Equal((false, true, false, false), Flags(context));
                    }

                    Assert.Equal((true, true, false, false), Flags(context));
                }

                // Change sets all four flags at once. On dispose only the outer designer scope is
                // left, giving (true, false, false, false), and then all four flags are false
                // again.
                using (context.Change(false, false, true, true))
                {
                    Assert.Equal((false, false, true, true), Flags(context));
                }

                Assert.Equal((true, false, false, false), Flags(context));
            }

            Assert.Equal((false, false, false, false), Flags(context));
        }

        private static (bool, bool, bool, bool) Flags(IGalralinReportingContext context)
        {
            return (context.IsDesigner, context.IsViewer, context.IsInitialLoad, context.IsReportProvider);
        }

        [Fact]
        public async Task Report_folders_lie_under_the_application_base_directory()
        {
            var manager = GalralinApplication.Create<ReportingTestModule>().GetRequiredService<IReportDirectoryManager>();
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The default report folder is "Reports" under the base directory. Null and an empty
            // string both give that default, and "Custom" gives a "Custom" folder there. The
            // synchronous and asynchronous forms must agree.
            var reports = Path.Combine(baseDirectory, "Reports");

            Assert.Equal(baseDirectory, await manager.GetBaseDirectoryDirectoryAsync());
            Assert.Equal(baseDirectory, manager.GetBaseDirectoryDirectory());
            Assert.Equal(reports, await manager.GetReportDirectoryAsync());
            Assert.Equal(reports, await manager.GetReportDirectoryAsync(null));
            Assert.Equal(reports, manager.GetReportDirectory(""));
            Assert.Equal(Path.Combine(baseDirectory, "Custom"), manager.GetReportDirectory("Custom"));
        }

        [Fact]
        public async Task No_check_checker_leaves_the_definitions()
        {
            var services = GalralinApplication.Create<ReportingTestModule>();
            var definitions = new List<GalralinReportInfo> { new GalralinReportInfo("Sales"), new GalralinReportInfo("Stock") };
            var before = definitions.ToList();

            // After the check the list must hold the same two definitions in the same order, so
            // this checker removes nothing.
            await services.GetRequiredService<IGalralinReportChecker>().CheckPermissionsAsync(services, definitions);

            Assert.Equal(before, definitions);
        }

        [Fact]
        public void Reporting_connection_string_name()
        {
            // A null name gives "Reporting"; any other name gets "_Rpt" appended, so "Default"
            // gives "Default_Rpt".
            Assert.Equal("Reporting", GalralinReportingConnectionStringHelper.GetReportingConnectioString(null));
            Assert.Equal("Default_Rpt", GalralinReportingConnectionStringHelper.GetReportingConnectioString("Default"));
        }
    }
}
