using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Specification;

namespace PRIRONOR.Certificates.PCC.Contracts
{
    public interface IPCCSpecificationData : ISpecificationData
    {
        PCCSpecDataCustomer CustomerData { get; set; }

        void StoreLastSpecification(Common.ArmService.Specification specification);
    }
}
