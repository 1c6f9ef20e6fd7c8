/*
 * Maps a connection string name to its reporting counterpart, e.g. "Orders" becomes "Orders_Rpt"
 * and null becomes "Reporting".
 */
namespace Ixtetor.Galralin.Reporting.Data;

public static class GalralinReportingConnectionStringHelper
{
    public static string GetReportingConnectioString(string connectionStringName) {
        if (connectionStringName == null) {
            return "Reporting";
        }
        return connectionStringName + "_Rpt";
    }
}
