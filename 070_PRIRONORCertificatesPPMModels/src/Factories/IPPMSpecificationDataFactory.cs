/*
 * Contract for producing PPM specification data and specification customer data.
 */
namespace PRIRONOR.Certificates.PPM.Models.Factories
{
    using PRIRONOR.Certificates.Common.ArmService;
    using PRIRONOR.Certificates.PPM.Specification;

    public interface IPPMSpecificationDataFactory
    {
        PPMSpecDataCustomer CreateCustomerData();

        /// <summary>
        /// The overloads take two sources: a device with a name, or an existing Specification.
        /// </summary>
        PPMSpecificationData CreateSpecificationData(PRIRONOR.Certificates.PPM.Models.Contracts.IPPMDevice device, string name);

        PPMSpecificationData CreateSpecificationData(Specification specification);
    }
}
