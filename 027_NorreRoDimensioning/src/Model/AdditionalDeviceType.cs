/*
 * Lists the kinds of extra equipment that can accompany a dimensioning system, each member
 * carrying a display label through its StringValue attribute.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
   public enum AdditionalDeviceType
   {
      [StringValue("DIM Display")]
      DimDisplay,
      [StringValue("Scale Base")]
      ScaleBase,
      [StringValue("Scale Indicator")]
      ScaleIndicator,
      [StringValue("Computer")]
      Computer,
      [StringValue("Remote Display")]
      RemoteDisplay,
      [StringValue("Other")]
      Other,
   }
}
