/*
 * Builds report folder paths by joining a base directory supplied by a subclass with a folder
 * name.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace Ixtetor.Galralin.Reporting
{
    public abstract class ReportDirectoryManagerBase : IReportDirectoryManager
    {
        [NotNull]
        public abstract Task<string> GetBaseDirectoryDirectoryAsync();

        /// <summary>
        /// A null or empty name falls back to "Reports", but a whitespace name does not. For
        /// example, base "/app" gives "/app/Reports". If reportDirectory is a rooted path,
        /// Path.Combine returns it unchanged.
        /// </summary>
        public async Task<string> GetReportDirectoryAsync([CanBeNull] string reportDirectory = "Reports")
        {
            if (string.IsNullOrEmpty(reportDirectory))
            {
                reportDirectory = "Reports";
            }

            return System.IO.Path.Combine(await GetBaseDirectoryDirectoryAsync(), reportDirectory);
        }
    }
}
