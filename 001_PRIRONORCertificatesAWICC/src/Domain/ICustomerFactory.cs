/*
 * Declares creation of a customer model from an ArmService device.
 */
using PRIRONOR.Certificates.AWICC.Domain.CustomerData;
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.AWICC.Domain
{
   public interface ICustomerFactory
   {
      CustomerModel Create(Device armDevice);
   }
}
