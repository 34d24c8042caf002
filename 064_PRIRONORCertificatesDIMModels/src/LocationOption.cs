/*
 * Lists the position choices Left, Center and Right. None comes first, so it takes the underlying
 * value 0 and is the enum default.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum LocationOption
    {
        [StringValue("None")]
        None,
        [StringValue("Left")]
        Left,
        [StringValue("Center")]
        Center,
        [StringValue("Right")]
        Right
    }
}
