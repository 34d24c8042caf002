using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    /// <summary>
    /// Gives a two-way choice between Static and Dynamic. Static is value 0 and therefore the enum
    /// default.
    /// </summary>
    public enum StaticDynamicOption
    {
        [StringValue("Static")]
        Static,
        [StringValue("Dynamic")]
        Dynamic
    }
}
