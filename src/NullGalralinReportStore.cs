/*
 * A store that holds nothing: lookups find nothing, listings are empty, and writes complete
 * without effect. Behind GalralinReportManager, FindAsync yields null, and GetAllBytesAsync yields
 * a null report with null bytes.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting
{
    [Dependency(TryRegister = true)]
    public partial class NullGalralinReportStore : IGalralinReportStore, ISingletonDependency
    {
        /// <summary>
        /// Returns null rather than throwing, whatever name is passed.
        /// </summary>
        public Task<GalralinReportInfo> FindAsync(string normalizedName, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<GalralinReportInfo>(null);
        }

        /// <summary>
        /// Returns a null array, not an empty one, so callers must check for null before iterating.
        /// </summary>
        public Task<string[]> GetPermissionsAsync(string reportProviderTypeName, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<string[]>(null);
        }

        /// <summary>
        /// Both tuple members are null, so GetAllBytesAsync returns (null, null) without reading
        /// anything.
        /// </summary>
        public Task<(GalralinReportInfo, Stream)> GetAsync(string normalizedName, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<(GalralinReportInfo, Stream)>((null, null));
        }

        /// <summary>
        /// Returns an empty list whether or not includeEmpty is set.
        /// </summary>
        public Task<IReadOnlyList<GalralinReportGroup>> GetGroupsAsync(bool includeEmpty = false, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<IReadOnlyList<GalralinReportGroup>>(ImmutableList<GalralinReportGroup>.Empty);
        }

        /// <summary>
        /// Returns an empty list with a count of 0, whatever the paging arguments.
        /// </summary>
        public Task<(IReadOnlyList<GalralinReportInfo>, long)> GetListAsync(int? skipCount = null, int? maxResultCount = null, bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<(IReadOnlyList<GalralinReportInfo>, long)>((ImmutableList<GalralinReportInfo>.Empty,0));
        }

        /// <summary>
        /// Nothing is stored, so inserts and updates do nothing.
        /// </summary>
        public Task InsertAsync(string name, string reportProviderTypeName, string inputTypeName, string outputTypeName, string normalizedName, Stream stream, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        public Task UpdateAsync(string name, string reportProviderTypeName, string inputTypeName, string outputTypeName, string normalizedName, Stream stream, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }
    }
}
