/*
 * A resolver that never finds a provider: every output type, including null, resolves to a null
 * type.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting.Reports
{
    [Dependency(TryRegister = true)]
    public class NullGalralinReportProviderResolver : IGalralinReportProviderResolver, ISingletonDependency
    {

        public Task<Type> ResolveProviderTypeByOutputTypeAsync(Type outputType)
        {
            return Task.FromResult<Type>(null);
        }
    }
}
