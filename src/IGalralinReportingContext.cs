/*
 * Exposes four reporting mode flags and a Change method that takes new values for all four and
 * returns an IDisposable.
 */
using System;

namespace Ixtetor.Galralin.Reporting
{
    public interface IGalralinReportingContext
    {
        bool IsDesigner { get; }
        bool IsViewer { get; }
        bool IsInitialLoad { get; }
        bool IsReportProvider { get; }

        IDisposable Change(bool isDesigner, bool isViewer, bool isInitialLoad, bool isReportProvider);
    }
}
