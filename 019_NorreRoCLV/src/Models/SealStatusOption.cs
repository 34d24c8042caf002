/*
 * Seal status codes numbered by position, so each value is one less than its name's suffix:
 * SealStatusInitial_1 = 0 up to SealStatusAudit_5 = 4. Each member has a LanguageResources key
 * built from the type and member name, and warning 1591 is switched off for the file.
 */
#pragma warning disable 1591
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {
    /// <summary>
    /// Seal Status Options
    /// </summary>
    public enum SealStatusOption {
        [LocalizedDescription("SealStatusOption_SealStatusInitial_1", typeof(LanguageResources))]
        SealStatusInitial_1,
        [LocalizedDescription("SealStatusOption_SealStatusIntact_2", typeof(LanguageResources))]
        SealStatusIntact_2,
        [LocalizedDescription("SealStatusOption_SealStatusBroken_3", typeof(LanguageResources))]
        SealStatusBroken_3,
        [LocalizedDescription("SealStatusOption_SealStatusMissing_4", typeof(LanguageResources))]
        SealStatusMissing_4,
        [LocalizedDescription("SealStatusOption_SealStatusAudit_5", typeof(LanguageResources))]
        SealStatusAudit_5
    }
}
#pragma warning restore 1591
