/*
 * Creates PSCR specification data, either new for a device and name or from a stored Specification
 * record, plus empty customer data.
 */
using PRIRONOR.Certificates.PSCR.Models.Specification;

namespace PRIRONOR.Certificates.PSCR.Models.Factories
{
    public interface IPSCRSpecificationDataFactory
    {
        PSCRSpecDataCustomer CreateCustomerData();
        PSCRSpecificationData CreateSpecificationData(IPSCRDevice device, string name);

        /// <summary>
        /// This overload rebuilds data from an already stored record.
        /// </summary>
        PSCRSpecificationData CreateSpecificationData(Common.ArmService.Specification specification);
    }
}
