namespace Ixtetor.Galralin.Reporting.Reports
{
    /// <summary>
    /// Marker for report inputs; ReportInput is the base that providers' inputs derive from.
    /// </summary>
    public interface IReportInput
    {
    }
}
