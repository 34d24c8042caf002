/*
 * Three-level rating whose labels differ from the member names only in spacing and in Na, which
 * shows as "N/A".
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   /// <summary>
   /// Good, Needs Adjustment, N/A
   /// </summary>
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
