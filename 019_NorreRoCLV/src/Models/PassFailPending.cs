/*
 * Pass = 0, Fail = 1 and Pending = 2. A default-initialized field is Pass, not Pending, so an
 * undecided result must be set to Pending explicitly.
 */
#pragma warning disable 1591
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {

    /// <summary>
    /// Pass/Fail Options
    /// </summary>
    public enum PassFailPending {
        [LocalizedDescription("PassFailPending_Pass", typeof(LanguageResources))]
        Pass,
        [LocalizedDescription("PassFailPending_Fail", typeof(LanguageResources))]
        Fail,
        [LocalizedDescription("PassFailPending_Pending", typeof(LanguageResources))]
        Pending
    }
}
#pragma warning restore 1591
