/*
 * Specification data contract adding the device type and customer contact to the common
 * specification.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DCSR.Models;

namespace PRIRONOR.Certificates.DCSR.Interfaces
{
    public interface IDcsrSpecificationData : ISpecificationData
    {
        DeviceType DeviceType { get; set; }
        CustomerContactInfo CustomerContactInfo { get; set; }
    }

}
