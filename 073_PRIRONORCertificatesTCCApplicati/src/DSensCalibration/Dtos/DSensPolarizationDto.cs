/*
 * Pairs the DMM and Sensor measurements taken at one polarization value with their formatted
 * calculations.
 */
namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos
{
    public record DSensPolarizationDto(
        DSensMeasurementsDto DMM,
        DSensMeasurementsDto Sensor,
        decimal PolarizationValue,
        DSensPolarizationCalculationsDto Calculations);
}
