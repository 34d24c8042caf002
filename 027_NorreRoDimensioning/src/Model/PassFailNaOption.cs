/*
 * A result of Pass, Fail or not applicable, labelled through StringValue attributes.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   public enum PassFailNaOption
   {
      [StringValue("Pass")]
      Pass,
      [StringValue("Fail")]
      Fail,
      [StringValue("N/A")]
      Na,
   }
}
