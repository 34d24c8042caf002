/*
 * Three condition ratings, Good = 0, Acceptable = 1 and Poor = 2, each with a LanguageResources
 * key for its localized description; OptionalGeneralConditionOptions adds Na to the same three.
 */
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {
    public enum GeneralConditionOptions {
        [LocalizedDescription("GeneralConditionOptions_Good", typeof(LanguageResources))]
        Good,
        [LocalizedDescription("GeneralConditionOptions_Acceptable", typeof(LanguageResources))]
        Acceptable,
        [LocalizedDescription("GeneralConditionOptions_Poor", typeof(LanguageResources))]
        Poor
    }
}
