/*
 * Whether packages are touching or singulated, or not applicable, each with a StringValue label.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   public enum PackageSplittingOption
   {
      [StringValue("Touching")]
      Touching,
      [StringValue("Singulated")]
      Singulated,
      [StringValue("N/A")]
      Na,
   }
}
