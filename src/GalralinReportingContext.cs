/*
 * Exposes the four reporting flags of the current ambient scope and opens new scopes. Values are
 * read from and written to the shared IGalralinReportingContextAccessor, so every instance sees
 * the same current scope within the flowing execution context. When no scope is open, each flag
 * reads false.
 */
using System;
using JetBrains.Annotations;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting
{
    public class GalralinReportingContext : IGalralinReportingContext, ITransientDependency
    {
        [NotNull]
        private readonly IGalralinReportingContextAccessor _reportContextAccessor;
        
        public bool IsDesigner => _reportContextAccessor.Current?.IsDesigner ?? false;

        public bool IsViewer => _reportContextAccessor.Current?.IsViewer ?? false;

        public bool IsInitialLoad => _reportContextAccessor.Current?.IsInitialLoad ?? false;
        public bool IsReportProvider => _reportContextAccessor.Current?.IsReportProvider ?? false;

        public GalralinReportingContext(IGalralinReportingContextAccessor reportContextAccessor)
        {
            _reportContextAccessor = reportContextAccessor;
        }

        public IDisposable Change(bool isDesigner, bool isViewer, bool isInitialLoad, bool isReportProvider)
        {
            return SetCurrent(isDesigner,isViewer,isInitialLoad, isReportProvider);
        }

        /// <summary>
        /// Replaces the current info outright and returns a disposable that restores the previous
        /// info, which may be null. Nested scopes must be disposed innermost first; otherwise an
        /// outer scope's value is left behind.
        /// </summary>
        private IDisposable SetCurrent(bool isDesigner, bool isViewer, bool isInitialLoad, bool isReportProvider)
        {
            var parentScope = _reportContextAccessor.Current;
            _reportContextAccessor.Current = new GalralinReportingContextInfo(isDesigner,isViewer,isInitialLoad, isReportProvider);
            // The static lambda receives everything through its state tuple, so it captures
            // nothing.
            return new DisposeAction<(IGalralinReportingContextAccessor ReportContextAccessor, GalralinReportingContextInfo ParentScope)>(static (state) =>
            {
                var (reportContextAccessor, parentScope) = state;
                reportContextAccessor.Current = parentScope;
            }, (_reportContextAccessor, parentScope));
        }
    }
}
