/*
 * Registers the AutoMapper map between SSTRCustomer and SSTRSpecDataCustomer, so values with the
 * same property names copy in both directions.
 */
using System.Xml.Serialization;

using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Specification;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.SSTR.MappingProfiles
{
    public class SSTRMappingProfile : TypedProfile<SSTRCertificate>
    {
        public SSTRMappingProfile()
        {
            // ReverseMap adds the opposite direction, so one call covers both
            // specification-to-customer and customer-to-specification copies.
            CreateMap<SSTRCustomer, SSTRSpecDataCustomer>()
                .ReverseMap();
        }
    }
}
