/*
 * Installation-site criteria for the 2800SI model: the inherited criteria list plus free-text
 * comments. Registered on the base class through XmlInclude.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class InstallationSiteCriteriaData_2800SI : InstallationSiteCriteriaDataBase
    {
        public InstallationSiteCriteriaData_2800SI()
        {  }
    
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    
        public string Comments { get; set; }
    }
}
