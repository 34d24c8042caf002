/*
 * Four wiring condition ratings, Good = 0, Frayed = 1, Corroded = 2 and Cut = 3, each with a
 * LanguageResources key for display; warning 1591 for missing XML comments is switched off around
 * the file.
 */
#pragma warning disable 1591
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {

    public enum LoadCellWiringConditionOptions {

        [LocalizedDescription("LoadCellWiringConditionOptions_Good", typeof(LanguageResources))]
        Good,

        [LocalizedDescription("LoadCellWiringConditionOptions_Frayed", typeof(LanguageResources))]
        Frayed,

        [LocalizedDescription("LoadCellWiringConditionOptions_Corroded", typeof(LanguageResources))]
        Corroded,

        [LocalizedDescription("LoadCellWiringConditionOptions_Cut", typeof(LanguageResources))]
        Cut
    }
}
#pragma warning restore 1591
