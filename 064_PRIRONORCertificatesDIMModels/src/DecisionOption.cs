/*
 * Gives three decision choices, Perform As Left, Complete and Suspend, each with its display text
 * in a StringValue attribute.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum DecisionOption
    {
        [StringValue("Perform As Left")]
        PerformAsLeft,
        [StringValue("Complete")]
        Complete,
        [StringValue("Suspend")]
        Suspend,
    }
}
