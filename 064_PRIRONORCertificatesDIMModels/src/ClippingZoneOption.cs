/*
 * Names six clipping-zone outcomes: four for falling outside the DIM area on the left, far, right
 * or near side, and two for breaking the height limits. Each outcome carries display text in a
 * StringValue attribute.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum ClippingZoneOption
    {
        /// <summary>
        /// Members take values 0 to 5 in declaration order, so inserting or reordering them shifts
        /// every later number.
        /// </summary>
        [StringValue("Outside DIM Area - Left")]
        OutsideDimAreaLeft,
        [StringValue("Outside DIM Area - Far")]
        OutsideDimAreaFar,
        [StringValue("Outside DIM Area - Right")]
        OutsideDimAreaRight,
        [StringValue("Outside DIM Area - Near")]
        OutsideDimAreaNear,
        [StringValue("Below Minimum Allowable Height")]
        BelowMinimumAllowableHeight,
        [StringValue("Above Maximum Allowable Height")]
        AboveMaximumAllowableHeight,
    }
}
