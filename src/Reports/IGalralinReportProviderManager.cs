/*
 * Declares the entry points for running report providers, selected by output type, by provider
 * type or by generic input and result types, plus lookup of the input type for an output type.
 */
using System;
using System.Threading.Tasks;

namespace Ixtetor.Galralin.Reporting.Reports
{
    public interface IGalralinReportProviderManager
    {
        Task<Type> GetInputTypeByOutputTypeAsync(Type outputType);
        Task<IReportResult> GetByOutputTypeAsync(Type outputType, IReportInput input);
        Task<IReportResult> GetByReportProviderTypeAsync(Type reportProviderType, IReportInput input);
        Task<TReportResult> GetAsync<TReportInput, TReportResult>(TReportInput input);
    }
}
