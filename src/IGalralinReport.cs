/*
 * Describes a report definition: its identifiers, display and localization data, required
 * permission, active flag, and the provider, input and output type names.
 */
namespace Ixtetor.Galralin.Reporting;

public interface IGalralinReport
{
    string Name { get; }

    string DisplayName { get; }
    
    string LocalizationResourceName { get; }

    string Icon { get; }

    string PermissionName { get; }

    string NormalizedName { get; }

    bool IsActive { get; }
    string ReportProviderTypeName { get; }

    
    string DefaultReportName { get; }
    string InputTypeName { get; }
    string OutputTypeName { get; }
}
