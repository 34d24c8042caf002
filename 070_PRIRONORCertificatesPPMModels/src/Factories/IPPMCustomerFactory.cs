/*
 * Contract for mapping an ArmService Device onto the PPM customer model.
 */
namespace PRIRONOR.Certificates.PPM.Models.Factories
{
    using PRIRONOR.Certificates.Common.ArmService;

    public interface IPPMCustomerFactory
    {
        PPMCustomer CreateCustomer(Device device);
    }
}
