/*
 * Installation-site criteria for the GPRO500 model, which uses only the inherited criteria list
 * and has no comments field.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class InstallationSiteCriteriaData_GPRO500 : InstallationSiteCriteriaDataBase
    {
        public InstallationSiteCriteriaData_GPRO500()
        {  }
    
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    }
}
