/*
 * Declares lookups for a report directory, which defaults to "Reports", and for a base directory.
 */
using System.Threading.Tasks;

namespace Ixtetor.Galralin.Reporting;

public interface IReportDirectoryManager
{
    Task<string> GetReportDirectoryAsync(string reportDirectory = "Reports");
    Task<string> GetBaseDirectoryDirectoryAsync();
}
