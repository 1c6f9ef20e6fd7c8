/*
 * Each helper opens a new scope that changes one flag and copies the other three from the current
 * values. Flags set by outer scopes therefore stay in force until the returned object is disposed.
 */
using System;

namespace Ixtetor.Galralin.Reporting
{
    public static class GalralinReportingContextExtensions
    {
        public static IDisposable SetAsDesigner(this IGalralinReportingContext context, bool value = true)
        {
            return context.Change(value, context.IsViewer, context.IsInitialLoad, context.IsReportProvider);
        }

        public static IDisposable SetAsViewer(this IGalralinReportingContext context, bool value = true)
        {
            return context.Change(context.IsDesigner, value, context.IsInitialLoad, context.IsReportProvider);
        }

        public static IDisposable SetAsReportProvider(this IGalralinReportingContext context, bool value = true)
        {
            return context.Change(context.IsDesigner, context.IsViewer, context.IsInitialLoad, value);
        }

        /// <summary>
        /// Always sets IsInitialLoad to true. The initial load ends when the returned scope is
        /// disposed.
        /// </summary>
        public static IDisposable StartInitialLoad(this IGalralinReportingContext context)
        {
            return context.Change(context.IsDesigner, context.IsViewer, true, context.IsReportProvider);
        }
    }
}
