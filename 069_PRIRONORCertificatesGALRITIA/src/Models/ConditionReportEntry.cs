using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.GALRITIA.Specification;

namespace PRIRONOR.Certificates.GALRITIA.Models
{
    /// <summary>
    /// One pass/fail line of the condition checklist. EntryKey is expected to come from
    /// GALRITIAEntryKeys for the matching ReportType.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ConditionReportEntry
    {
        public ConditionReportEntry()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay
        {
            get
            {
                return this.GetDebuggerDisplay();
            }
        }
        public string EntryKey { get; set; }

        public ConditionReportType ReportType { get; set; }

        public bool IsConditionGood { get; set; }
    }
}
