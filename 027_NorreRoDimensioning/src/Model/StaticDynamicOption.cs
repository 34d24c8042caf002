/*
 * Two-way choice between static and dynamic, each member labelled with StringValue.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   public enum StaticDynamicOption
   {
      [StringValue("Static")]
      Static,
      [StringValue("Dynamic")]
      Dynamic,
   }
}
