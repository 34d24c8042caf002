/*
 * Enumerates device classes; IIIS is the only member and has value 0.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
   public enum AwDeviceClass
   {
      IIIS
   }
}
