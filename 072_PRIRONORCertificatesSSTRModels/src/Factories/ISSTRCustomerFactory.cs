/*
 * Declares how an SSTR customer is built from a Device record.
 */
using AutoMapper;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Specification;

namespace PRIRONOR.Certificates.SSTR.Models.Factories
{
    public interface ISSTRCustomerFactory
    {
        /// <summary>
        /// The Device passed in is the only input, so the customer takes its starting values from
        /// it.
        /// </summary>
        SSTRCustomer CreateCustomer(Device device);
    }
}
