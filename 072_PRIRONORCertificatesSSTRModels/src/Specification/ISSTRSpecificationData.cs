/*
 * Describes SSTR specification data, which carries a customer block and remembers the record it
 * came from.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.SSTR.Models.Specification
{
    public interface ISSTRSpecificationData : ISpecificationData
    {
        SSTRSpecDataCustomer CustomerData { get; set; }

        /// <summary>
        /// The record kept here is reused by SSTRSpecificationData.Save, which writes back into
        /// that same object.
        /// </summary>
        void StoreLastSpecification(Certificates.Common.ArmService.Specification specification);
    }
}
