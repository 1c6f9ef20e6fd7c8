/*
 * Gets or sets the current GalralinReportingContextInfo for the reporting context.
 */
namespace Ixtetor.Galralin.Reporting
{
    public interface IGalralinReportingContextAccessor
    {
        GalralinReportingContextInfo Current { get; set; }
    }
}
