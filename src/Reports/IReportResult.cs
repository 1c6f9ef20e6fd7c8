/*
 * Declares common report result data: user, current time, an optional empty flag, and extra
 * properties.
 */
using System;
using Ixtetor.Galralin.Data;

namespace Ixtetor.Galralin.Reporting.Reports;

public interface IReportResult : IHasExtraProperties
{
    string User { get; set; }
    DateTime CurrentTime { get; set; }
    bool? IsEmpty { get; set; }
}
