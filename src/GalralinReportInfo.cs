/*
 * Describes one stored report: its name and normalized lookup name, its provider, input and output
 * type names, its display and permission data, and its state checkers. The constructors chain from
 * the most complete down to the protected one, and each adds fields. Every path therefore starts
 * active, with an empty checker list.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using JetBrains.Annotations;
using Ixtetor.Galralin.SimpleStateChecking;

namespace Ixtetor.Galralin.Reporting
{
    [Serializable]
    public class GalralinReportInfo : IGalralinReport, IHasSimpleStateCheckers<GalralinReportInfo>
    {
        [NotNull]
        public string Name { get; protected set; }

        [NotNull]
        public string NormalizedName { get; protected set; }
        
        public bool IsActive { get; set; }

        [CanBeNull]
        public string DisplayName { get; set; }

        [CanBeNull]
        public string LocalizationResourceName { get; set; }

        [CanBeNull]
        public string Icon { get; set; }
        [CanBeNull]
        public string PermissionName { get; set; }

        [NotNull]
        public string ReportProviderTypeName { get; protected set; }

        [NotNull]
        public string DefaultReportName { get; protected set; }

        [NotNull]
        public string InputTypeName { get; protected set; }

        [NotNull]
        public string OutputTypeName { get; protected set; }

        /// <summary>
        /// The property is get-only, so the list created in the protected constructor stays for the
        /// object's lifetime. Checkers are added to that list rather than replacing it.
        /// </summary>
        public List<ISimpleStateChecker<GalralinReportInfo>> StateCheckers { get; }

        /// <summary>
        /// Runs first on every constructor path, so IsActive defaults to true.
        /// </summary>
        protected GalralinReportInfo()
        {
            IsActive = true;
            StateCheckers = new List<ISimpleStateChecker<GalralinReportInfo>>();
        }

        /// <summary>
        /// DisplayName starts equal to Name, so GetDisplayName uses it as a localization key
        /// whenever a resource name is also set.
        /// </summary>
        public GalralinReportInfo([NotNull]string name)
            : this()
        {
            Check.NotNull(name, nameof(name));

            Name = name;
            DisplayName = name;
        }

        /// <summary>
        /// This constructor leaves NormalizedName and DefaultReportName unset; only the JSON
        /// constructor assigns them.
        /// </summary>
        public GalralinReportInfo([NotNull]string name, [NotNull]string reportProviderTypeName, [NotNull]string inputTypeName, [NotNull]string outputTypeName)
            : this(name)
        {
            Check.NotNull(reportProviderTypeName, nameof(reportProviderTypeName));
            Check.NotNull(inputTypeName, nameof(inputTypeName));
            Check.NotNull(outputTypeName, nameof(outputTypeName));

            ReportProviderTypeName = reportProviderTypeName;
            InputTypeName = inputTypeName;
            OutputTypeName = outputTypeName;
        }

        /// <summary>
        /// System.Text.Json uses this constructor when deserializing and matches its parameters to
        /// the properties of the same names.
        /// </summary>
        [JsonConstructor]
        public GalralinReportInfo([NotNull]string name, [NotNull]string reportProviderTypeName, [NotNull]string inputTypeName, [NotNull]string outputTypeName,
          [NotNull]string normalizedName, [NotNull]string defaultReportName)

            : this(name, reportProviderTypeName, inputTypeName, outputTypeName)
        {
            // Check.NotNull's result is assigned directly, so the guard and the assignment happen
            // in one step.
            NormalizedName = Check.NotNull(normalizedName, nameof(normalizedName));
            DefaultReportName = Check.NotNull(defaultReportName, nameof(defaultReportName));
        }
    }
}
