/*
 * AutoMapper profile that pairs PPMCustomer and PPMSpecDataCustomer in both directions. Members
 * are matched by name, so a member added on only one side is not copied.
 */
using AutoMapper;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Specification;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.PPM.MappingProfiles
{
    public class PPMMappingProfile : TypedProfile<PPMCertificate>
    {
        public PPMMappingProfile()
        {
            //Customer data
            CreateMap<PPMCustomer, PPMSpecDataCustomer>().ReverseMap();
        }
    }
}
