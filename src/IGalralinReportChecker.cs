/*
 * Declares an asynchronous permission check over report definitions that also carry simple state
 * checkers, with a service provider passed alongside the list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixtetor.Galralin.SimpleStateChecking;

namespace Ixtetor.Galralin.Reporting
{
    public interface IGalralinReportChecker
    {
        Task CheckPermissionsAsync<T>(
            IServiceProvider serviceProvider,
            List<T> definitions)
            where T : IGalralinReport, IHasSimpleStateCheckers<T>;
    }
}
