/*
 * Synchronous forms of the directory manager's methods, with the same "Reports" default and
 * fallback. Each one blocks the calling thread through AsyncHelper.RunSync until the async call
 * finishes.
 */
using JetBrains.Annotations;
using Ixtetor.Galralin.Threading;

namespace Ixtetor.Galralin.Reporting
{
    public static class ReportDirectoryManagerExtensions
    {
        [NotNull]
        public static string GetReportDirectory([NotNull]this IReportDirectoryManager manager,
            [CanBeNull] string reportDirectory = "Reports")
        {
            return AsyncHelper.RunSync(() => manager.GetReportDirectoryAsync(reportDirectory));
        }

        [NotNull]
        public static string GetBaseDirectoryDirectory([NotNull]this IReportDirectoryManager manager)
        {
            return AsyncHelper.RunSync(manager.GetBaseDirectoryDirectoryAsync);
        }
    }
}
