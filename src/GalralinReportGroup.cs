/*
 * A named, optionally localized bucket of GalralinReportInfo entries that also carries permission,
 * module and icon fields. GalralinReportExtensions reads its naming and icon fields for display.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Ixtetor.Galralin.Localization;

namespace Ixtetor.Galralin.Reporting
{
    public class GalralinReportGroup
    {
        [NotNull]
        public string Name { get; protected set; }

        [CanBeNull]
        public string DisplayName { get; set; }
        
        [CanBeNull]
        public string LocalizationResourceName { get; set; }

        [CanBeNull]
        public string PermissionName { get; set; }

        [CanBeNull]
        public string ModuleName { get; set; }
        
        [CanBeNull]
        public string Icon { get; set; }

        [NotNull]
        public ICollection<GalralinReportInfo> Reports { get; set; }

        /// <summary>
        /// Creates the Reports list so the collection starts non-null on every constructor path.
        /// This protected form leaves Name unset.
        /// </summary>
        protected GalralinReportGroup()
        {
            Reports = new List<GalralinReportInfo>();
        }

        public GalralinReportGroup([NotNull]string name) : this()
        {
            Check.NotNull(name, nameof(name));

            Name = name;
            DisplayName = name;
        }

        /// <summary>
        /// Appends without checking for duplicates and returns the same group so calls can be
        /// chained.
        /// </summary>
        public GalralinReportGroup AddReport(GalralinReportInfo report)
        {
            Reports.Add(report);
            return this;
        }
    }
}
