/*
 * Pass = 0, Fail = 1 and NA = 2. As with PassFail, a default-initialized field reads as Pass, and
 * each member has its own PassFailNA_ LanguageResources key.
 */
#pragma warning disable 1591
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {

    /// <summary>
    /// Pass/Fail Options
    /// </summary>
    public enum PassFailNA {
        [LocalizedDescription("PassFailNA_Pass", typeof(LanguageResources))]
        Pass,

        [LocalizedDescription("PassFailNA_Fail", typeof(LanguageResources))]
        Fail,

        [LocalizedDescription("PassFailNA_NA", typeof(LanguageResources))]
        NA
    }
}
#pragma warning restore 1591
