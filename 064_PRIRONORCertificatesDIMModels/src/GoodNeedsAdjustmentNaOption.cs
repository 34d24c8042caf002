/*
 * Gives a two-way rating, Good or Needs Adjustment, plus Na shown as "N/A", each labelled through
 * StringValue.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum GoodNeedsAdjustmentNaOption
    {
        [StringValue("Good")]
        Good,
        [StringValue("Needs Adjustment")]
        NeedsAdjustment,
        [StringValue("N/A")]
        Na,
    }
}
