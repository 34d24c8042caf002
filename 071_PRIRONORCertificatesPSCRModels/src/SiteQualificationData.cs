using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteEnvironmentCriteriaData;
using PRIRONOR.CastleWindsor.Extensions;
using Castle.Core;
using System; // Serializable
using System.Diagnostics; // DebuggerDisplay

namespace PRIRONOR.Certificates.PSCR.Models
{
    /// <summary>
    /// This groups the two site-check sections. Neither one is wired by the container, so each must
    /// be assigned explicitly.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class SiteQualificationData
    {
        /// <summary>
        /// This text is shown only by the debugger.
        /// </summary>
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// The Installation Site Criteria data.
        /// </summary>
        /// <value>The installation site criteria data.</value>
        [DoNotWire, DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public InstallationSiteCriteriaDataBase InstallationSiteCriteriaData { get; set; }

        /// <summary>
        /// The Installation Site Environment Criteria data.
        /// </summary>
        /// <value>The installation site environment criteria data.</value>
        /// <returns>The installation site environment data.</returns>
        [DoNotWire, DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public InstallationSiteEnvironmentCriteriaDataBase InstallationSiteEnvironmentCriteriaData { get; set; }
    }
}
