/*
 * Installation-site environment criteria for the 2800SI model: the inherited criteria list plus
 * free-text comments. Registered on the base class through XmlInclude.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.InstallationSiteEnvironmentCriteriaData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class InstallationSiteEnvironmentCriteriaData_2800SI : InstallationSiteEnvironmentCriteriaDataBase
    {
        public InstallationSiteEnvironmentCriteriaData_2800SI()
        {  }
    
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    
        public string Comments { get; set; }
    }
}
