/*
 * Normalizes the name to Unicode form C, then upper-cases it invariantly, so "sales" and "Sales"
 * both give "SALES". A null name stays null.
 */
using JetBrains.Annotations;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting
{
    public class UpperInvariantGalralinReportNormalizer : IGalralinReportNormalizer, ITransientDependency
    {
        [CanBeNull]
        public virtual string NormalizeName([CanBeNull] string name)
        {
            return name?.Normalize().ToUpperInvariant();
        }
    }
}
