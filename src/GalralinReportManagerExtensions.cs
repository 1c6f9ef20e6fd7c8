/*
 * Convenience wrappers over IGalralinReportManager. One reads a report's content into a byte
 * array; the other blocks on the group query.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Ixtetor.Galralin.Threading;

namespace Ixtetor.Galralin.Reporting
{
    public static class GalralinReportManagerExtensions
    {
        /// <summary>
        /// Reads the whole report stream into memory and disposes it; a missing stream yields null
        /// bytes rather than an exception.
        /// </summary>
        public static async Task<(GalralinReportInfo, byte[])> GetAllBytesAsync([NotNull] this IGalralinReportManager manager, string name, CancellationToken cancellationToken = default)
        {
            var (report, stream) = await manager.GetAsync(name,cancellationToken);
            if (stream == null)
            {
                return (report, null);
            }

            // The using block disposes the stream even if reading it throws or is cancelled.
            using (stream)
            {
                var bytes= await stream.GetAllBytesAsync(cancellationToken);
                return (report, bytes);
            }
        }

        /// <summary>
        /// Blocks the calling thread through AsyncHelper.RunSync and passes no cancellation token.
        /// </summary>
        public static IReadOnlyList<GalralinReportGroup> GetGroups([NotNull] this IGalralinReportManager manager,  bool includeEmpty = false)
        {
            return AsyncHelper.RunSync(() => manager.GetGroupsAsync(includeEmpty));
        }
    }
}
