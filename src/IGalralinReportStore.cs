/*
 * Declares the persistence layer for report definitions and their streams. Lookups take the
 * normalized name, while inserts and updates take both the raw and the normalized name, plus the
 * provider, input and output type names as separate strings rather than a GalralinReportInfo.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.IO;

namespace Ixtetor.Galralin.Reporting;

public interface IGalralinReportStore
{
    /// <summary>
    /// Expects a name already passed through IGalralinReportNormalizer.
    /// </summary>
    Task<GalralinReportInfo> FindAsync(string normalizedName, CancellationToken cancellationToken = default);
    Task<string[]> GetPermissionsAsync(string reportProviderTypeName, CancellationToken cancellationToken = default);
    Task<IReadOnlyList<GalralinReportGroup>> GetGroupsAsync(bool includeEmpty = false, CancellationToken cancellationToken = default);
    Task<(IReadOnlyList<GalralinReportInfo> Reports, long TotalCount)> GetListAsync(int? skipCount = null, int? maxResultCount = null, bool includeDetails = false, CancellationToken cancellationToken = default);
    /// <summary>
    /// Follows the same normalized-name rule as FindAsync and returns the definition paired with
    /// its stream.
    /// </summary>
    Task<(GalralinReportInfo Report, Stream Stream)> GetAsync(string normalizedName, CancellationToken cancellationToken = default);
    /// <summary>
    /// Both name and normalizedName are passed, so the caller supplies the normalization instead of
    /// the store.
    /// </summary>
    Task InsertAsync(string name, string reportProviderTypeName, string inputTypeName, string outputTypeName, string normalizedName, Stream stream, CancellationToken cancellationToken = default);
    Task UpdateAsync(string name, string reportProviderTypeName, string inputTypeName, string outputTypeName, string normalizedName, Stream stream, CancellationToken cancellationToken = default);
}
