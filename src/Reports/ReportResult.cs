/*
 * A base report output that stamps the local time when it is created. IsEmpty is nullable, so null
 * means unset rather than false.
 */
using System;
using System.Text.Json.Serialization;
using Ixtetor.Galralin.Data;
using Ixtetor.Galralin.ObjectExtending;

namespace Ixtetor.Galralin.Reporting.Reports
{
    public class ReportResult : ExtensibleObject, IReportResult
    {
        public DateTime CurrentTime { get; set; } = DateTime.Now;
        public string User { get; set; }

        public bool? IsEmpty { get; set; }

        public ReportResult()
        {
        }
    }
}
