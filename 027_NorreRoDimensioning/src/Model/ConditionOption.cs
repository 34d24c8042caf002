/*
 * Site conditions that can be recorded as affecting a dimensioning system, each member paired with
 * a display label via StringValue.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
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
      Other,
   }
}
