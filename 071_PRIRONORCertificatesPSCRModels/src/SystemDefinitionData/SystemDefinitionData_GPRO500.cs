/*
 * System definition for the GPRO500 model, adding an application-questionnaire text to the shared
 * base fields.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemDefinitionData_GPRO500 : SystemDefinitionDataBase
    {
        public SystemDefinitionData_GPRO500()
        {  }
    
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    
        public string ApplicationQuestionnaire { get; set; }
    }
}
