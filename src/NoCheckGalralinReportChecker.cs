/*
 * A fallback checker whose permission check finishes at once and leaves the definitions list
 * untouched, so every definition passed in stays in the list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.SimpleStateChecking;

namespace Ixtetor.Galralin.Reporting
{
    [Dependency(TryRegister = true)]
    public class NoCheckGalralinReportChecker : IGalralinReportChecker, ITransientDependency
    {
        public Task CheckPermissionsAsync<T>([NotNull] IServiceProvider serviceProvider, [NotNull] List<T> definitions) where T : IGalralinReport, IHasSimpleStateCheckers<T>
        {
            return Task.CompletedTask;
        }
    }
}
