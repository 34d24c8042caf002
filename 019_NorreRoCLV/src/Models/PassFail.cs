/*
 * Two outcomes with no explicit values, Pass = 0 and Fail = 1, so a default-initialized PassFail
 * field reads as Pass.
 */
#pragma warning disable 1591
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {
    /// <summary>
    /// Pass/Fail Options
    /// </summary>
    public enum PassFail {
        [LocalizedDescription("PassFail_Pass", typeof(LanguageResources))]
        Pass,
        [LocalizedDescription("PassFail_Fail", typeof(LanguageResources))]
        Fail
    }
}
#pragma warning restore 1591
