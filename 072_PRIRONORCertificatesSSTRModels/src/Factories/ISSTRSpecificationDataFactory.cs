/*
 * Declares the factory for SSTR specification data. It builds an empty customer block,
 * specification data for a given device and name, or specification data rebuilt from a stored
 * Specification record.
 */
using Castle.Core.Internal;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.SSTR.Models.Specification;

namespace PRIRONOR.Certificates.SSTR.Models.Factories
{
    public interface ISSTRSpecificationDataFactory
    {
        SSTRSpecDataCustomer CreateCustomerData();

        SSTRSpecificationData CreateSpecificationData(ISSTRDevice device, string name);

        SSTRSpecificationData CreateSpecificationData(Common.ArmService.Specification specification);
    }
}
