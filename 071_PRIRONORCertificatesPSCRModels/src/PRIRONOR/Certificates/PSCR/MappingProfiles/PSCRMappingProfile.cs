/*
 * Registers a mapping from PSCRCustomer to PSCRSpecDataCustomer, and with ReverseMap the opposite
 * direction, so customer fields copy either way.
 */
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Specification;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.PSCR.MappingProfiles
{
    public class PSCRMappingProfile : TypedProfile<PSCRCertificate>
    {
        public PSCRMappingProfile()
        {
            CreateMap<PSCRCustomer, PSCRSpecDataCustomer>().ReverseMap();
        }
    }
}
