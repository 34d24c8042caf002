/*
 * A four-level rating with StringValue labels whose last member, Na, carries the label "N/A"
 * rather than its own name.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   public enum GoodAcceptablePoorNaOption
   {
      [StringValue("Good")]
      Good,
      [StringValue("Acceptable")]
      Acceptable,
      [StringValue("Poor")]
      Poor,
      [StringValue("N/A")]
      Na,
   }
}
