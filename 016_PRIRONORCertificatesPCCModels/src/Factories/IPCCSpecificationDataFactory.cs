using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Specification;

namespace PRIRONOR.Certificates.PCC.Factories
{
    public interface IPCCSpecificationDataFactory
    {
        PCCSpecDataCustomer CreateCustomerData();

        PCCSpecificationData CreateSpecificationData(IPCCDevice device, string name);

        PCCSpecificationData CreateSpecificationData(Common.ArmService.Specification specification);
    }
}
