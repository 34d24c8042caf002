/*
 * Four state ratings, Good = 0, Acceptable = 1, NeedsRepair = 2 and Na = 3. The first three use
 * prefixed LanguageResources keys, while Na uses the bare "Na" key also used by
 * OptionalGeneralConditionOptions.
 */
#pragma warning disable 1591
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;
using System.Resources;

namespace NorreRo.CLV.Models {

    public enum OptionalGeneralStateOptions {

        [LocalizedDescription("OptionalGeneralStateOptions_Good", typeof(LanguageResources))]
        Good,

        [LocalizedDescription("OptionalGeneralStateOptions_Acceptable", typeof(LanguageResources))]
        Acceptable,

        [LocalizedDescription("OptionalGeneralStateOptions_NeedsRepair", typeof(LanguageResources))]
        NeedsRepair,

        [LocalizedDescription("Na", typeof(LanguageResources))]
        Na
    }
}
#pragma warning restore 1591
