/*
 * Install types Portable = 0, Temporary = 1 and Permanent = 2, each tagged with an
 * ExtraDescription key ending in _0 in LanguageResources.
 */
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {
    public enum InstallType {
        [ExtraDescription("InstallType_Portable_0", typeof(LanguageResources))]
        Portable,
        [ExtraDescription("InstallType_Temporary_0", typeof(LanguageResources))]    
        Temporary,
        [ExtraDescription("InstallType_Permanent_0", typeof(LanguageResources))]    
        Permanent
    }
}
