/*
 * Supplies AppDomain.CurrentDomain.BaseDirectory as the root that ReportDirectoryManagerBase joins
 * with a report folder name. The returned task is already complete.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting
{
    [Dependency(TryRegister = true)]
    public class DefaultReportDirectoryManager : ReportDirectoryManagerBase, ISingletonDependency
    {
        [NotNull]
        public override Task<string> GetBaseDirectoryDirectoryAsync()
        {
            return Task.FromResult(AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
