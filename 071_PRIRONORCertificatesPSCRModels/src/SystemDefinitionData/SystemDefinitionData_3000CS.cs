/*
 * System definition for the 3000CS model, adding an analyzer-location text to the shared base
 * fields.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemDefinitionData_3000CS : SystemDefinitionDataBase
    {
        public SystemDefinitionData_3000CS()
        {  }
    
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    
        public string AnalyzerLocation { get; set; }
    }

}
