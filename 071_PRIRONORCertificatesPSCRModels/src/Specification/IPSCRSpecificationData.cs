/*
 * Specification data contract that carries customer fields and records the stored Specification it
 * was loaded from.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PSCR.Models.Specification
{
    public interface IPSCRSpecificationData: ISpecificationData
    {
        PSCRSpecDataCustomer CustomerData { get; set; }

        void StoreLastSpecification(Common.ArmService.Specification specification);
    }
}
