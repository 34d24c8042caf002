/*
 * Names the places an object can fall outside the measurable region, which are the four sides of
 * the DIM area and two height limits, each with a display label through StringValue.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   public enum ClippingZoneOption
   {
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
