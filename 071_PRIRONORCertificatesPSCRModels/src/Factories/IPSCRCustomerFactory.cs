/*
 * Builds a PSCR customer from a Device record returned by the ArmService layer.
 */
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.PSCR.Models.Factories
{
    public interface IPSCRCustomerFactory
    {
        PSCRCustomer CreateCustomer(Device device);
    }
}
