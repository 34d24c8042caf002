/*
 * Declares AutoMapper maps from the input eccentricity, error-of-indication and repeatability
 * tests, and from error-of-indication readings, to the matching GWP model types, all created in
 * the constructor.
 */
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.ACC.Profiles
{
    public class GwpMappingProfile : TypedProfile<GwpData>
    {
        public GwpMappingProfile()
        {
            CreateMap<EccentricityTest, GwpToleranceEccentricityTest>();
            CreateMap<ErrorOfIndicationTest, GwpErrorOfIndicationTest>();
            CreateMap<RepeatabilityTest, GwpToleranceRepeatabilityTest>();
            CreateMap<ErrorOfIndicationReading, GwpErrorOfIndicationReading>();
        }
    }
}
