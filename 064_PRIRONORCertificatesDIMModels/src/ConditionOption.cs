/*
 * Lists the condition choices, each with StringValue display text. The last one, Other, covers any
 * condition not named by the four before it.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum ConditionOption
    {
        [StringValue("High Speed Conveyor")]
        HighSpeedConveyor,
        [StringValue("Sorting")]
        Sorting,
        [StringValue("Mezzanie")]
        Mezzanie,
        [StringValue("High Wind Impact")]
        HighWindImpact,
        [StringValue("Other")]
        Other
    }
}
