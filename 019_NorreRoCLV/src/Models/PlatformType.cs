using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models
{
    /// <summary>
    /// Single deck versus multi-axle weighing.
    /// </summary>
    public enum PlatformType {
        [LocalizedDescription("PlatformType_SinglePlatform", typeof(LanguageResources))]
        SinglePlatform,
        [LocalizedDescription("PlatformType_MultiAxle", typeof(LanguageResources))]
        MultiAxle,
        // The test selection's name for any layout that is not a single platform.
        DoublePlatform = MultiAxle
    }
}
