/*
 * Lists the splitting choices Touching and Singulated, plus Na shown as "N/A", each labelled
 * through StringValue.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum PackageSplittingOption
    {
        [StringValue("Touching")]
        Touching,
        [StringValue("Singulated")]
        Singulated,
        [StringValue("N/A")]
        Na,
    }
}
