/*
 * Holds shared report name constants: a general name and a default name for new reports.
 */
namespace Ixtetor.Galralin.Reporting;

public static class GalralinReportingConsts
{
    public const string GeneralName = "General";

    public const string NewReportName = "NewReport";
}
