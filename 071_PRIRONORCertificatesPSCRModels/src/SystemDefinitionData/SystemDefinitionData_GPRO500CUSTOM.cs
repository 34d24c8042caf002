/*
 * System definition for the GPRO500CUSTOM model, adding a nullable commissioning date to the
 * shared base fields. The date stays null until set. There is also an application-questionnaire
 * text.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemDefinitionData_GPRO500CUSTOM : SystemDefinitionDataBase
    {
        public SystemDefinitionData_GPRO500CUSTOM()
        {  }
    
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    
        public DateTime? TargetCommissioningDate { get; set; }

        public string ApplicationQuestionnaire { get; set; }
    }
}
