/*
 * Gives a Yes, No or Na answer, with Na shown as "N/A" through StringValue.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum YesNoNaOption
    {
        [StringValue("Yes")]
        Yes,
        [StringValue("No")]
        No,
        [StringValue("N/A")]
        Na,
    }
}
