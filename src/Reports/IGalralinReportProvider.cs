/*
 * Defines report provider contracts: one yields a result with no input, the other takes a
 * contravariant input, so a provider for a base input type also accepts derived inputs.
 */
using System.Threading.Tasks;

namespace Ixtetor.Galralin.Reporting.Reports
{
    /// <summary>
    /// Marker that both generic provider interfaces extend.
    /// </summary>
    public interface IGalralinReportProvider
    {
    }

    public interface IGalralinReportProvider<TReportResult> : IGalralinReportProvider
        where TReportResult : IReportResult
    {
        Task<TReportResult> GetAsync();
    }

    public interface IGalralinReportProvider<in TReportInput, TReportResult> : IGalralinReportProvider
        where TReportInput : IReportInput
        where TReportResult : IReportResult
    {
        Task<TReportResult> GetAsync(TReportInput input);
    }
}
