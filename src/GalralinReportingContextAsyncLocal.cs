/*
 * A process-wide accessor that keeps the current reporting info in an AsyncLocal. A value set in
 * one async flow is seen by the code it awaits or starts, but not by unrelated flows.
 */
using System.Threading;

namespace Ixtetor.Galralin.Reporting
{
    public class GalralinReportingContextAsyncLocal : IGalralinReportingContextAccessor
    {
        public static GalralinReportingContextAsyncLocal Instance { get; } = new GalralinReportingContextAsyncLocal();

        public GalralinReportingContextInfo Current
        {
            get =>  _currentScope.Value;
            set => _currentScope.Value = value;
        }

        private readonly AsyncLocal<GalralinReportingContextInfo> _currentScope;

        /// <summary>
        /// The constructor is private, so the static Instance is the only object;
        /// GalralinReportingCoreModule registers that instance.
        /// </summary>
        private GalralinReportingContextAsyncLocal()
        {
            _currentScope = new AsyncLocal<GalralinReportingContextInfo>();
        }
    }
}
