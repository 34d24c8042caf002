/*
 * Specification contract with a customer data block, kept out of container property injection by
 * DoNotWire, and a method that stores the last Specification.
 */
using Castle.Core;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Specification;

namespace PRIRONOR.Certificates.PPM.Models.Contracts
{
    public interface IPPMSpecificationData : ISpecificationData
    {
        [DoNotWire]
        PPMSpecDataCustomer CustomerData { get; set; }

        void StoreLastSpecification(PRIRONOR.Certificates.Common.ArmService.Specification specification);
    }
}
