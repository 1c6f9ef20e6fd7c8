/*
 * Declares resolution of a provider type from a report output type.
 */
using System;
using System.Threading.Tasks;

namespace Ixtetor.Galralin.Reporting.Reports
{
    public interface IGalralinReportProviderResolver
    {
        Task<Type> ResolveProviderTypeByOutputTypeAsync(Type outputType);
    }
}
