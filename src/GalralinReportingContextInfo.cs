/*
 * An immutable snapshot of the four reporting flags. GalralinReportingContext creates a new
 * instance for every change instead of editing one, so a restored parent scope keeps its original
 * values.
 */
namespace Ixtetor.Galralin.Reporting
{
    public class GalralinReportingContextInfo
    {
        public bool IsDesigner { get; }
        
        public bool IsViewer { get; }
        
        public bool IsInitialLoad { get; }
        
        public bool IsReportProvider { get; }

        public GalralinReportingContextInfo(bool isDesigner, bool isViewer, bool isInitialLoad, bool isReportProvider)
        {
            IsDesigner = isDesigner;
            IsViewer = isViewer;
            IsInitialLoad = isInitialLoad;
            IsReportProvider = isReportProvider;
        }
    }
}
