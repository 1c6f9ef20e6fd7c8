/*
 * Holds the layout name constant "Main" for reporting code to share.
 */
namespace Ixtetor.Galralin.Reporting;

public static class GalralinReportLayouts
{
    public const string Main = "Main";
}
