/*
 * Gives a Pass, Fail or Na result. Pass is value 0, and each member carries StringValue display
 * text.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum PassFailNaOption
    {
        [StringValue("Pass")]
        Pass,
        [StringValue("Fail")]
        Fail,
        [StringValue("N/A")]
        Na,
    }
}
