/*
 * The three outcomes that can be chosen for a system, each with a StringValue display label.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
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
