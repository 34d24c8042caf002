/*
 * System definition record for the 2800SI model, adding an analyzer location string to the base
 * list of system parts.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData
{
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class SystemDefinitionData_2800SI : SystemDefinitionDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
        public string AnalyzerLocation { get; set; }
    }
}
