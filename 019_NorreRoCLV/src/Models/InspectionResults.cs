/*
 * Three inspection outcomes with no explicit values: InspectionResultVerified_V = 0,
 * InspectionResultWarning_W = 1 and InspectionResultRejected_R = 2. Each maps to a
 * LanguageResources key that repeats the type and member name.
 */
#pragma warning disable 1591
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {

    public enum InspectionResults {

        [LocalizedDescription("InspectionResults_InspectionResultVerified_V", typeof(LanguageResources))]
        InspectionResultVerified_V,

        [LocalizedDescription("InspectionResults_InspectionResultWarning_W", typeof(LanguageResources))]
        InspectionResultWarning_W,

        [LocalizedDescription("InspectionResults_InspectionResultRejected_R", typeof(LanguageResources))]
        InspectionResultRejected_R
    }
}
#pragma warning restore 1591
