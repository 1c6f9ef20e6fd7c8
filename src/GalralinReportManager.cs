/*
 * Serves as the entry point for reports, passing each call to the injected IGalralinReportStore.
 * Calls that take a report name first run it through IGalralinReportNormalizer, so lookups and
 * writes use the same normalized key. Group, list and permission queries pass straight through
 * unchanged. The class holds no state beyond its two dependencies.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting
{
    public class GalralinReportManager : IGalralinReportManager, ITransientDependency
    {
        protected IGalralinReportStore ReportStore { get; }
        protected IGalralinReportNormalizer ReportNormalizer { get; }
        
        public GalralinReportManager(IGalralinReportStore reportStore, IGalralinReportNormalizer reportNormalizer)
        {
            ReportStore = reportStore;
            ReportNormalizer = reportNormalizer;
        }

        /// <summary>
        /// Callers pass the raw name. With UpperInvariantGalralinReportNormalizer, "Sales" and
        /// "sales" both look up "SALES".
        /// </summary>
        public virtual Task<GalralinReportInfo> FindAsync(string name, CancellationToken cancellationToken = default)
        {
            return ReportStore.FindAsync(ReportNormalizer.NormalizeName(name), cancellationToken);
        }

        /// <summary>
        /// The provider type name is passed to the store unchanged, without normalization.
        /// </summary>
        public Task<string[]> GetPermissionsAsync(string reportProviderTypeName, CancellationToken cancellationToken = default)
        {
            return ReportStore.GetPermissionsAsync(reportProviderTypeName, cancellationToken);
        }

        public virtual Task<IReadOnlyList<GalralinReportGroup>> GetGroupsAsync(bool includeEmpty = false, CancellationToken cancellationToken = default)
        {
            return ReportStore.GetGroupsAsync(includeEmpty, cancellationToken);
        }

        public virtual Task<(IReadOnlyList<GalralinReportInfo>, long)> GetListAsync(int? skipCount = null, int? maxResultCount = null, bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            return ReportStore.GetListAsync(skipCount, maxResultCount, includeDetails, cancellationToken);
        }

        public virtual Task<(GalralinReportInfo, Stream)> GetAsync(string name, CancellationToken cancellationToken = default)
        {
            return ReportStore.GetAsync(ReportNormalizer.NormalizeName(name), cancellationToken);
        }

        /// <summary>
        /// The NormalizedName on reportInfo is ignored and recomputed from Name. Only the name, the
        /// three type names, the normalized name and the stream reach the store, so DisplayName,
        /// Icon, PermissionName and DefaultReportName are not passed on.
        /// </summary>
        public virtual Task InsertAsync(GalralinReportInfo reportInfo, Stream stream, CancellationToken cancellationToken = default)
        {
            string normalizedName = ReportNormalizer.NormalizeName(reportInfo.Name);
            return ReportStore.InsertAsync(reportInfo.Name, reportInfo.ReportProviderTypeName, reportInfo.InputTypeName,reportInfo.OutputTypeName, normalizedName, stream, cancellationToken);
        }

        /// <summary>
        /// Uses the same field mapping as InsertAsync, so inserts and updates agree on the
        /// normalized key for a given Name.
        /// </summary>
        public virtual Task UpdateAsync(GalralinReportInfo reportInfo, Stream stream, CancellationToken cancellationToken = default)
        {
            string normalizedName = ReportNormalizer.NormalizeName(reportInfo.Name);
            return ReportStore.UpdateAsync(reportInfo.Name, reportInfo.ReportProviderTypeName, reportInfo.InputTypeName, reportInfo.OutputTypeName, normalizedName, stream, cancellationToken);
        }
    }
}
