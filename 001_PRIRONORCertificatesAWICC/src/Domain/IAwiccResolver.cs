/*
 * Declares how an AWICC model is resolved from a certificate id, a customer and a device.
 */
using PRIRONOR.Certificates.AWICC.Domain.CustomerData;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;

namespace PRIRONOR.Certificates.AWICC.Domain
{
   public interface IAwiccResolver
   {
      AwiccModel ResolveAwiccModel(string certificateId, CustomerModel customer, AwDevice device);
   }
}
