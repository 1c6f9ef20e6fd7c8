/*
 * Declares name-based report management: finding a report, listing groups and paged reports,
 * reading a definition together with its content stream, and inserting or updating a definition
 * with its stream. Its methods take plain names and whole GalralinReportInfo objects, whereas
 * IGalralinReportStore takes normalized names and separate type-name strings.
 */
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Ixtetor.Galralin.Reporting;

public interface IGalralinReportManager
{
    Task<string[]> GetPermissionsAsync(string reportProviderTypeName, CancellationToken cancellationToken = default);
    Task<GalralinReportInfo> FindAsync(string name, CancellationToken cancellationToken = default);
    Task<IReadOnlyList<GalralinReportGroup>> GetGroupsAsync(bool includeEmpty = false, CancellationToken cancellationToken = default);
    /// <summary>
    /// Paging is optional: both counts default to null, and TotalCount is returned alongside the
    /// page.
    /// </summary>
    Task<(IReadOnlyList<GalralinReportInfo> Reports, long TotalCount)> GetListAsync(int? skipCount = null, int? maxResultCount = null, bool includeDetails = false, CancellationToken cancellationToken = default);
    Task<(GalralinReportInfo Report, Stream Stream)> GetAsync(string name, CancellationToken cancellationToken = default);
    Task InsertAsync(GalralinReportInfo reportInfo, Stream stream, CancellationToken cancellationToken = default);
    Task UpdateAsync(GalralinReportInfo reportInfo, Stream stream, CancellationToken cancellationToken = default);
}
