/*
 * Turns the naming fields of a report or report group into an ILocalizableString and strips icon
 * prefixes. Both GetDisplayName overloads apply the same three cases. A display name together with
 * a resource name is used as a localization key. A resource name without a display name uses the
 * key "Report:" plus Name. Anything without a resource name shows Name as fixed text.
 */
using JetBrains.Annotations;
using Ixtetor.Galralin.Localization;

namespace Ixtetor.Galralin.Reporting
{
    public static class GalralinReportExtensions
    {
        public static ILocalizableString GetDisplayName(this IGalralinReport report)
        {
            if (
                !string.IsNullOrWhiteSpace(report.DisplayName) &&
                !string.IsNullOrWhiteSpace(report.LocalizationResourceName)
            )
            {
                return LocalizableString.Create(report.DisplayName, report.LocalizationResourceName);
            }

            // This case is reached only when DisplayName is blank. For example, Name "Sales" with
            // resource "Reports" looks up the key "Report:Sales" in "Reports". GalralinReportInfo
            // and GalralinReportGroup copy Name into DisplayName when built from a name, so
            // DisplayName must be cleared afterwards for this case to apply.
            if (
                string.IsNullOrWhiteSpace(report.DisplayName) &&
                !string.IsNullOrWhiteSpace(report.LocalizationResourceName)
            )
            {
                return LocalizableString.Create($"Report:{report.Name}", report.LocalizationResourceName);
            }

            // Without a resource name, DisplayName is ignored even when it is set, and Name is
            // shown untranslated.
            return new FixedLocalizableString(report.Name);
        }

        public static string GetIconOrDefault([NotNull]this IGalralinReport report)
        {
            // Example: "fa-chart" becomes "chart"; a null icon gives "th".
            return report.Icon?.RemovePreFix("fa-", "fa fa-") ?? "th";
        }

        public static string GetIconOrNull([NotNull]this GalralinReportGroup reportGroup)
        {
            // Unlike GetIconOrDefault, a null group icon stays null instead of becoming "th".
            return reportGroup.Icon?.RemovePreFix("fa-", "fa fa-");
        }

        public static ILocalizableString GetDisplayName(this GalralinReportGroup reportGroup)
        {
            if (
                !string.IsNullOrWhiteSpace(reportGroup.DisplayName) &&
                !string.IsNullOrWhiteSpace(reportGroup.LocalizationResourceName)
            )
            {
                return LocalizableString.Create(reportGroup.DisplayName, reportGroup.LocalizationResourceName);
            }

            if (
                string.IsNullOrWhiteSpace(reportGroup.DisplayName) &&
                !string.IsNullOrWhiteSpace(reportGroup.LocalizationResourceName)
            )
            {
                // Groups use the same "Report:" key prefix as reports, so a group and a report
                // with the same Name share one key.
                return LocalizableString.Create($"Report:{reportGroup.Name}", reportGroup.LocalizationResourceName);
            }

            return new FixedLocalizableString(reportGroup.Name);
        }
    }
}
