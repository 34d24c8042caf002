/*
 * Carries a static eccentricity DTO together with a conveyor number; it holds no logic.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto
{
    public sealed class StaticEccentricityValidationDto
    {
        public int ConveyorNumber { get; set; }

        public StaticEccentricityDto Dto { get; set; }
    }
}
