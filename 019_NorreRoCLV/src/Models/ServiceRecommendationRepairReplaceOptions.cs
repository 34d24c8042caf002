/*
 * Three service choices, Repair = 0, Replace = 1 and Na = 2, each tagged with an ExtraDescription
 * key ending in _0. Unlike the other Na options, this key is prefixed with the type name.
 */
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {
    public enum ServiceRecommendationRepairReplaceOptions {
        [ExtraDescription("ServiceRecommendationRepairReplaceOptions_Repair_0", typeof(LanguageResources))]
        Repair,
        [ExtraDescription("ServiceRecommendationRepairReplaceOptions_Replace_0", typeof(LanguageResources))]
        Replace,
        [ExtraDescription("ServiceRecommendationRepairReplaceOptions_Na_0", typeof(LanguageResources))]
        Na
    }
}
