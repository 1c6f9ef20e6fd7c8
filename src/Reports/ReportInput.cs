/*
 * An empty input whose public parameterless constructor lets the adapter's CreateInput build it.
 */
using Ixtetor.Galralin.ObjectExtending;

namespace Ixtetor.Galralin.Reporting.Reports
{
    public class ReportInput : IReportInput
    {
        public ReportInput()
        {

        }
    }
}
