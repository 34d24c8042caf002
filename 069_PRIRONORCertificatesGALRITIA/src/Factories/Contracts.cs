/*
 * Factories the certificate uses to build its customer, device and specification objects from
 * ArmService data, or from a device plus a name, and to create an empty customer section for the
 * specification.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.Certificates.GALRITIA.Models;
using PRIRONOR.Certificates.GALRITIA.Specification;

namespace PRIRONOR.Certificates.GALRITIA.Factories
{
    public interface IPHIRCustomerFactory
    {
        GALRITIACustomer CreateCustomer(Common.ArmService.Device device);
    }

    public interface IPHIRDeviceFactory
    {
        GALRITIADevice CreateDevice(Common.ArmService.Device device);
    }

    public interface IPHIRSpecificationDataFactory
    {
        GALRITIASpecDataCustomer CreateCustomerData();
        GALRITIASpecification CreateSpecificationData(IPHIRDevice device, string name);
        GALRITIASpecification CreateSpecificationData(Common.ArmService.Specification specification);
    }
}
