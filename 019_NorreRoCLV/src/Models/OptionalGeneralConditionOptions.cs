/*
 * The same three ratings as GeneralConditionOptions plus Na = 3. Na's description key is the bare
 * "Na", which OptionalGeneralStateOptions shares, so changing that resource changes both.
 */
#pragma warning disable 1591
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {

    public enum OptionalGeneralConditionOptions {

        [LocalizedDescription("OptionalGeneralConditionOptions_Good", typeof(LanguageResources))]
        Good,

        [LocalizedDescription("OptionalGeneralConditionOptions_Acceptable", typeof(LanguageResources))]
        Acceptable,

        [LocalizedDescription("OptionalGeneralConditionOptions_Poor", typeof(LanguageResources))]
        Poor,

        [LocalizedDescription("Na", typeof(LanguageResources))]
        Na
    }
}
#pragma warning restore 1591
