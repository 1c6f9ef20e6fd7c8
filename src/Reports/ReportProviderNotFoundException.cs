/*
 * Reports a missing provider for an output type. It names the type in the message and stores its
 * full and assembly-qualified names in Data, so outputType must not be null.
 */
using System;

namespace Ixtetor.Galralin.Reporting.Reports
{
    [Serializable]
    public class ReportProviderNotFoundException : Exception
    {
        public ReportProviderNotFoundException(Type outputType)
            : base($"Report provider for outputType '{outputType.FullName}' not found ")
        {
            Data["OutputTypeName"] = outputType.FullName;
            Data["OutputType"] = outputType.AssemblyQualifiedName;
        }
    }
}
