using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Specification;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.PCC.MappingProfiles
{
    /// <summary>
    /// Mapping used by StoreSpecificationData and PCCCustomer.ApplySpecification.
    /// </summary>
    public class PCCMappingProfile : TypedProfile<PCCCertificate>
    {
        public PCCMappingProfile()
        {
            // ReverseMap allows copying both ways, between certificate customer and specification
            // customer.
            CreateMap<PCCCustomer, PCCSpecDataCustomer>().ReverseMap();
        }
    }
}
