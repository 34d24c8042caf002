/*
 * A yes, no or not-applicable answer, each member labelled through StringValue.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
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
